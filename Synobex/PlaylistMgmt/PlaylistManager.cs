using System;
using System.Data;

namespace Synobex.PlaylistMgmt
{
    /// <summary>
    /// The playlists of a site: the catalogs under the site's catalog of media
    /// playlists, which is made in the user's name the first time the site's playlists are asked for.
    /// </summary>
    public class PlaylistManager
    {
        // The catalog types schema.sql gives these ids.
        internal const int MediaPlaylistsCatTypeId = 1;

        private readonly DataSet m_Playlists = new DataSet();

        public long MediaPlaylistRootCat { get; private set; }

        public PlaylistManager(string DBConnStr, long SiteId, long UserId)
        {
            object root = SynobexDatabase.Execute(DBConnStr, true, "SELECT MIN(lCatId) FROM tCat WHERE SiteId = ? AND lCatTypeId = ? AND lParentCatId IS NULL", SiteId, MediaPlaylistsCatTypeId);
            if (root == null || root == DBNull.Value)
                root = SynobexDatabase.Insert(DBConnStr, "INSERT INTO tCat (SiteId, lCatTypeId, vcDisplayName, vcDesc, lUpdUserId, dtUpdDT) VALUES (?, ?, 'Media Playlists', " +
                    "'The playlists of the site', ?, NOW())", SiteId, MediaPlaylistsCatTypeId, UserId);
            MediaPlaylistRootCat = Convert.ToInt64(root);
            m_Playlists.Tables.Add(SynobexDatabase.GetDataTable(DBConnStr, "SELECT c.lCatId, c.vcDisplayName AS DisplayName, c.vcDesc AS Description, " +
                "(SELECT COUNT(*) FROM tCatProd cp WHERE cp.lCatId = c.lCatId) AS Ads FROM tCat c WHERE c.lParentCatId = ? ORDER BY c.vcDisplayName", MediaPlaylistRootCat));
        }

        public int Count
        {
            get { return m_Playlists.Tables[0].Rows.Count; }
        }

        /// <summary>
        /// The playlists (one table: lCatId, DisplayName, Description and the number of Ads), by name.
        /// </summary>
        public DataSet GetDataSet()
        {
            return m_Playlists;
        }
    }
}
