using System;
using System.Data;
using System.Data.Odbc;

namespace Synobex.PlaylistMgmt
{
    /// <summary>
    /// An ad: a product (table tProd) of its owner, a vendor, named by its display name, that shows a
    /// copy (table tAd: the copy, its description, play time, whether it plays full screen, whether
    /// kiosks log its plays and with what text, the address it leads to). Playlists hold ads as
    /// their products.
    /// </summary>
    public class Ad
    {
        internal const string SelectSQL = "SELECT a.lProdId, a.lCopyId, c.vcFilePath, a.vcDesc, p.vcName AS vcDisplayName, p.lBusId, b.vcName AS vcOwner, " +
            "a.lDuration, a.bLogEnabled, a.vcLogText, a.vcActionURL, a.bFullScreenOverride FROM tAd a INNER JOIN tProd p ON p.lProdId = a.lProdId " +
            "INNER JOIN tBus b ON b.lBusId = p.lBusId INNER JOIN tCopy c ON c.lCopyId = a.lCopyId";

        private readonly string m_LanguageID;

        public string DBConnection { get; set; }
        public long AdID { get; private set; }
        public long CopyID { get; set; }

        /// <summary>
        /// The path of the ad's copy as it was read.
        /// </summary>
        public string CopyFilePath { get; private set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int VendorID { get; set; }

        /// <summary>
        /// The name of the vendor VendorID names, as it was read (the business's name is what is stored).
        /// </summary>
        public string Owner { get; set; }
        public long Duration { get; set; }
        public bool IsLogEnabled { get; set; }
        public string LogText { get; set; }
        public string ActionURL { get; set; }
        public bool IsFullScreenOverride { get; set; }

        /// <summary>
        /// A new ad (AdID 0).
        /// </summary>
        public Ad()
        {
        }

        /// <summary>
        /// The stored ad, whose place in its playlists of the given language SetDisplayOrder sets;
        /// NoDataFoundException when there is none with that id.
        /// </summary>
        public Ad(string DBConnStr, long AdID, string LanguageID)
        {
            DBConnection = DBConnStr;
            m_LanguageID = LanguageID;
            Load(SynobexDatabase.GetRow(DBConnStr, "There is no ad with the id " + AdID + ".", SelectSQL + " WHERE a.lProdId = ?", AdID));
        }

        internal Ad(string DBConnStr, DataRow Row)
        {
            DBConnection = DBConnStr;
            Load(Row);
        }

        private void Load(DataRow Row)
        {
            AdID = Convert.ToInt64(Row["lProdId"]);
            CopyID = Convert.ToInt64(Row["lCopyId"]);
            CopyFilePath = Convert.ToString(Row["vcFilePath"]);
            Description = Convert.ToString(Row["vcDesc"]);
            DisplayName = Convert.ToString(Row["vcDisplayName"]);
            VendorID = Convert.ToInt32(Row["lBusId"]);
            Owner = Convert.ToString(Row["vcOwner"]);
            Duration = Convert.ToInt64(Row["lDuration"]);
            IsLogEnabled = Convert.ToInt32(Row["bLogEnabled"]) != 0;
            LogText = Convert.ToString(Row["vcLogText"]);
            ActionURL = Convert.ToString(Row["vcActionURL"]);
            IsFullScreenOverride = Convert.ToInt32(Row["bFullScreenOverride"]) != 0;
        }

        /// <summary>
        /// Stores a new ad (its product and its details, together) or the changes of a stored one.
        /// </summary>
        public bool SaveAd()
        {
            using (OdbcConnection dbc = SynobexDatabase.Open(DBConnection))
            using (OdbcTransaction dbt = dbc.BeginTransaction())
            {
                object[] details = { CopyID, Description, Duration, IsLogEnabled ? 1 : 0, LogText, ActionURL, IsFullScreenOverride ? 1 : 0, AdID };
                if (AdID > 0)
                {
                    serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE tProd SET lBusId = ?, vcName = ?, dtUpdDT = NOW() WHERE lProdId = ?", VendorID, DisplayName, AdID);
                    serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE tAd SET lCopyId = ?, vcDesc = ?, lDuration = ?, bLogEnabled = ?, vcLogText = ?, vcActionURL = ?, " +
                        "bFullScreenOverride = ? WHERE lProdId = ?", details);
                }
                else
                {
                    serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tProd (lBusId, vcName, dtUpdDT) VALUES (?, ?, NOW())", VendorID, DisplayName);
                    details[details.Length - 1] = Convert.ToInt64(serverlib.Database.UtilityFunctions.GetLastIdentity(dbt));
                    serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tAd (lCopyId, vcDesc, lDuration, bLogEnabled, vcLogText, vcActionURL, bFullScreenOverride, lProdId) " +
                        "VALUES (?, ?, ?, ?, ?, ?, ?, ?)", details);
                }
                dbt.Commit();
                AdID = (long)details[details.Length - 1];
            }
            return true;
        }

        /// <summary>
        /// Sets the ad's place in its playlists of the language it was read in.
        /// </summary>
        public void SetDisplayOrder(int DisplayOrder)
        {
            SynobexDatabase.Execute(DBConnection, false, "UPDATE tCatProd SET iDisplayOrder = ? WHERE lProdId = ? AND lCatId IN (SELECT lCatId FROM tCat WHERE vcLangCode = ?)",
                DisplayOrder, AdID, m_LanguageID);
        }
    }
}
