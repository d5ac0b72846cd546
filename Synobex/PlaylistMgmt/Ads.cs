using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Synobex.PlaylistMgmt
{
    /// <summary>
    /// A list of ads, in the order OrderByClause gives on the columns lProdId, vcDesc,
    /// vcDisplayName, vcOwner, lDuration and vcFilePath: every ad, those of a playlist, those of the
    /// playlists distributed to a device (the device of a kiosk of a content distribution group the
    /// playlist is given to), or those a playlist does not hold yet.
    /// </summary>
    public class Ads : IEnumerable<Ad>
    {
        private readonly List<Ad> m_Ads = new List<Ad>();

        public string DBConnection { get; set; }
        public string LanguageID { get; set; }

        /// <summary>
        /// The device whose ads Load reads; 0 for any.
        /// </summary>
        public long DeviceID { get; set; }

        /// <summary>
        /// The playlist whose ads Load reads; 0 for any.
        /// </summary>
        public long CatalogID { get; set; }
        public string OrderByClause { get; set; }

        public Ads()
        {
        }

        public Ads(string DBConnStr)
        {
            DBConnection = DBConnStr;
        }

        /// <summary>
        /// The ads of the device and playlist (0: any) in the playlists of the given language.
        /// </summary>
        public Ads(string DBConnStr, long DeviceID, long CatalogID, string LanguageID)
            : this(DBConnStr)
        {
            this.DeviceID = DeviceID;
            this.CatalogID = CatalogID;
            this.LanguageID = LanguageID;
            Load();
        }

        /// <summary>
        /// Reads the ads of DeviceID and CatalogID (0: any) in the playlists of LanguageID.
        /// </summary>
        public void Load()
        {
            string where = string.Empty;
            List<object> values = new List<object>();
            if (CatalogID != 0)
            {
                where += " AND lProdId IN (SELECT cp.lProdId FROM tCatProd cp INNER JOIN tCat c ON c.lCatId = cp.lCatId WHERE cp.lCatId = ? AND c.vcLangCode = ?)";
                values.Add(CatalogID);
                values.Add(LanguageID);
            }
            if (DeviceID != 0)
            {
                where += " AND lProdId IN (SELECT cp.lProdId FROM tCatProd cp INNER JOIN tCat c ON c.lCatId = cp.lCatId INNER JOIN tCatGroup cg ON cg.lCatId = cp.lCatId " +
                    "INNER JOIN tbl_group_kiosk gk ON gk.group_id = cg.group_id INNER JOIN tbl_kiosk k ON k.kiosk_id = gk.kiosk_id WHERE k.device_id = ? AND c.vcLangCode = ?)";
                values.Add(DeviceID);
                values.Add(LanguageID);
            }
            Read(where, values.ToArray());
        }

        /// <summary>
        /// Reads the ads the playlist does not hold.
        /// </summary>
        public void GetAds2AssignPlaylist(long PlaylistID)
        {
            Read(" AND lProdId NOT IN (SELECT lProdId FROM tCatProd WHERE lCatId = ?)", PlaylistID);
        }

        private void Read(string Where, params object[] Values)
        {
            m_Ads.Clear();
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnection, "SELECT * FROM (" + Ad.SelectSQL + ") ads WHERE 1 = 1" + Where +
                " ORDER BY " + (string.IsNullOrEmpty(OrderByClause) ? "vcDesc" : OrderByClause), Values).Rows)
            {
                m_Ads.Add(new Ad(DBConnection, row));
            }
        }

        public IEnumerator<Ad> GetEnumerator()
        {
            return m_Ads.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
