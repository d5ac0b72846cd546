/*
 * Site-level statistics category rules. SiteCategory binds CategoryBase to the
 * tbl_kiosk_stats_cat_acl_site link table keyed by site_id, loads its data on construction, and
 * checks the caller's EditStatsCategoryRules permission on the site before saving. Static methods
 * list a site's categories as CategorySummary values and its rules as RuleSummary values, each
 * built row by row from a joined query. Another static method removes one rule's site link
 * together with its ACL in a single transaction, after the same permission check.
 */
using System;
using System.Collections.Generic;
using System.Data;

using serverlib.Database;
using serverlib.Users.Roles;

using CS_Utility_Lib.Database;

using serverlib.Kiosks; 

namespace serverlib.Statistics.Categories
{
    /// <summary>
    /// Category id and name pair, one per distinct category returned by GetCategoriesForSite.
    /// </summary>
    public struct CategorySummary
    {
        private int _CategoryID;
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        private string _CategoryName;
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }
    }

    /// <summary>
    /// One rule row from GetRulesForSite: the site's link to an ACL, the category behind that ACL,
    /// how often the category is used on the site's kiosks, and whether the ACL is waiting for
    /// processing.
    /// </summary>
    public struct RuleSummary
    {
        private int _SiteID;
        public int SiteID
        {
            get { return _SiteID; }
            set { _SiteID = value; }
        }

        private int _ACLID;
        public int ACLID
        {
            get { return _ACLID; }
            set { _ACLID = value; }
        }

        private string _RuleDescription;
        public string RuleDescription
        {
            get { return _RuleDescription; }
            set { _RuleDescription = value; }
        }

        private int _CategoryID;
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        private string _CategoryName;
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        /// <summary>
        /// Count of stats detail rows for the site's kiosks that are tagged with this rule's
        /// category. It is counted per category, so two rules with the same category report the
        /// same number.
        /// </summary>
        private long _RuleUseCount;
        public long RuleUseCount
        {
            get { return _RuleUseCount; }
            set { _RuleUseCount = value; }
        }

        /// <summary>
        /// True when the ACL's acl_update_guid and process_acl_guid differ, or when only one of
        /// them is set.
        /// </summary>
        private bool _SvcProcessing;
        public bool ServiceProcessing
        {
            get { return _SvcProcessing; }
            set { _SvcProcessing = value; }
        }
    }

    public class SiteCategory : CategoryBase
    {
        #region Section: Constructors
        /// <summary>
        /// Constructor (from scratch)
        /// </summary>
        /// <param name="siteID">ID of the site you want to add this ACL for</param>
        public SiteCategory(int siteID)
            : this(siteID, 0)
        {
        }

        /// <summary>
        /// Constructor (ACLID)
        /// </summary>
        /// <param name="siteID">ID of the site you want to add this ACL for</param>
        /// <param name="aclID">ID of the existing ACL</param>
        public SiteCategory(int siteID, int aclID)
            : base(siteID, aclID)
        {
            // Both must be set before the Load call below, because the base query is built from
            // them.
            _tbl_link = "tbl_kiosk_stats_cat_acl_site";
            _tbl_link_owner_id = "site_id";
            // Loads at once, so the object holds the stored link row, or an empty name and
            // CategoryACL(0) when no row matches.
            Load();
        }
        #endregion

        #region Section: Load/Save
        /// <summary>
        /// Load member data from the database
        /// </summary>
        public void Load()
        {
            // Exposes the base Load publicly; the constructor's Load call runs this method.
            base.Load();
        }

        /// <summary>
        /// Save member data to the database
        /// </summary>
        /// <exception cref="TokenPermissionException"/>
        public void Save(UserToken ut)
        {
            // Security check
            if (!ut.DoesTokenAllow(RolePerms.EditStatsCategoryRules, _owner_id, RoleAccessType.Site))
                throw new TokenPermissionException();

            // Reached only after the permission check above; a token without rule-editing rights
            // on this site throws before anything is written.
            base.Save();
        }
        #endregion

        #region Section: Static Get(Category/Rule) Methods
        public static CategorySummary[] GetCategoriesForSite(int SiteID)
        {
            // GROUP BY merges several rules that share one category into a single entry, and the
            // result is ordered by category name.
            string sqlSelect = "SELECT tbl_kiosk_stats_category.stats_cat_id AS ID, tbl_kiosk_stats_category.stats_cat_name AS Name" +
                " FROM tbl_kiosk_stats_cat_acl_site INNER JOIN tbl_kiosk_stats_cat_acl_main ON tbl_kiosk_stats_cat_acl_site.acl_id = tbl_kiosk_stats_cat_acl_main.acl_id" +
                " INNER JOIN tbl_kiosk_stats_category ON tbl_kiosk_stats_cat_acl_main.stats_cat_id = tbl_kiosk_stats_category.stats_cat_id" +
                " WHERE (tbl_kiosk_stats_cat_acl_site.site_id = " + SiteID + ")" +
                " GROUP BY tbl_kiosk_stats_category.stats_cat_id, tbl_kiosk_stats_category.stats_cat_name ORDER BY tbl_kiosk_stats_category.stats_cat_name";

            System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlSelect, serverlib.Database.UtilityFunctions.GetDBConnection());

            List<CategorySummary> list = new List<CategorySummary>(dt.Rows.Count);

            foreach (DataRow r in dt.Rows)
            {
                CategorySummary s = new CategorySummary();
                s.CategoryID = Convert.ToInt32(r["ID"]);
                s.CategoryName = Convert.ToString(r["Name"]);
                list.Add(s);
            }

            return list.ToArray();
        }

        public static RuleSummary[] GetRulesForSite(int SiteID)
        {
            // (m) Cache of the kiosk IDs in this site
            int[] kioskIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteID, true);
            // A site with no kiosks gives an empty list, so NULL is used instead. IN (NULL)
            // matches nothing, which makes use_cnt 0 and keeps the SQL valid.
            string kioskClause = serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kioskIDs);
            if (string.IsNullOrEmpty(kioskClause)) kioskClause = "NULL";

            // (m) Run Query
            string sqlSelect = "SELECT tkscas.acl_id, tkscas.rule_desc, tkscas.site_id, tksc.stats_cat_id," +
                " tksc.stats_cat_name " +
                ", (SELECT COUNT(tksd.kiosk_stats_det_id) AS Cnt FROM tbl_kiosk_stats_det tksd" +
                " INNER JOIN tbl_kiosk_stats_det_cat tksdc ON tksd.kiosk_stats_det_id = tksdc.kiosk_stats_det_id" +
                " INNER JOIN tbl_kiosk_stats_category tksc1 ON tksdc.stats_cat_id = tksc1.stats_cat_id" +
                " WHERE (tksd.kiosk_id IN (" + kioskClause + "))" +
                " AND (tksdc.stats_cat_id = tksc.stats_cat_id)) AS use_cnt" +
                ", (SELECT (1) AS val FROM tbl_kiosk_stats_cat_acl_main tkscam2" +
                " WHERE (tkscam2.acl_id = tkscas.acl_id)" +
                " AND ((tkscam2.acl_update_guid IS NOT NULL AND tkscam2.process_acl_guid IS NULL)" +
                " OR (tkscam2.acl_update_guid IS NULL AND tkscam2.process_acl_guid IS NOT NULL)" +
                " OR (tkscam2.acl_update_guid <> tkscam2.process_acl_guid))) AS svc_processing" +

                 " FROM tbl_kiosk_stats_cat_acl_site tkscas" +
                " INNER JOIN tbl_kiosk_stats_cat_acl_main tkscam ON tkscas.acl_id = tkscam.acl_id" +
                " INNER JOIN tbl_kiosk_stats_category tksc ON tkscam.stats_cat_id = tksc.stats_cat_id" +
                " WHERE (tkscas.site_id = " + SiteID + ")" +
                " ORDER BY tkscas.rule_desc, tksc.stats_cat_name";

            System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sqlSelect, serverlib.Database.UtilityFunctions.GetDBConnection());

            // (m) Build the array
            List<RuleSummary> list = new List<RuleSummary>(dt.Rows.Count);

            foreach (DataRow r in dt.Rows)
            {
                RuleSummary s = new RuleSummary();
                s.ACLID = Convert.ToInt32(r["acl_id"]);
                s.CategoryID = Convert.ToInt32(r["stats_cat_id"]);
                s.CategoryName = Convert.ToString(r["stats_cat_name"]);
                s.RuleDescription = Convert.ToString(r["rule_desc"]);
                s.SiteID = Convert.ToInt32(r["site_id"]);
                // use_cnt comes from COUNT, which yields 0 rather than NULL when nothing matches,
                // so it converts directly.
                s.RuleUseCount = Convert.ToInt64(r["use_cnt"]);
                // The svc_processing subquery returns 1 when the guids differ or exactly one is
                // null, and no row, read as NULL, otherwise. That includes both guids being null,
                // since <> on nulls is not true. NULL maps to false.
                s.ServiceProcessing = r["svc_processing"] != null && r["svc_processing"] != DBNull.Value && Convert.ToInt64(r["svc_processing"]) > 0;

                list.Add(s);
            }

            return list.ToArray();
        }
        #endregion

        #region Section: Delete Methods
        /// <summary>
        /// Delete a site category and, if it has no more relations, category itself
        /// </summary>
        /// <param name="siteID">The site ID from which you're deleting</param>
        /// <param name="aclID">the ACL to delete</param>
        public static void DeleteCategory(int siteID, int aclID, UserToken ut)
        {
            // Security check
            if (!ut.DoesTokenAllow(RolePerms.EditStatsCategoryRules, siteID, RoleAccessType.Site))
                throw new TokenPermissionException();

            // Attempt transaction delete
            int[] kioskIDs = Sites.UtilityFunctions.GetKioskIdsForSiteId(siteID, true);
            string kioskClause = serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(kioskIDs);
            if (string.IsNullOrEmpty(kioskClause)) kioskClause = "NULL";

            List<TransactionCommand> transactionCommands = new List<TransactionCommand>();
            // The site link row is removed and the ACL's own delete statements from
            // CategoryACL.GetDeleteSQL are appended, and all of them run as one transaction.
            transactionCommands.Add("DELETE FROM tbl_kiosk_stats_cat_acl_site WHERE site_id = " + siteID + " AND acl_id = " + aclID);

            transactionCommands.AddRange(CategoryACL.GetDeleteSQL(aclID));

            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(transactionCommands.ToArray(), serverlib.Database.UtilityFunctions.GetDBConnection());
        }
        #endregion

        #region Section: Miscellaneous Helper Methods
        /// <summary>
        /// Public forwarders to the base lookups. GetCategoryIDFromName inserts the category when
        /// the name is new; GetCategoryNameFromID returns null for an unknown id.
        /// </summary>
        public static int GetCategoryIDFromName(string name)
        {
            return CategoryBase.GetCategoryIDFromName(name);
        }

        public static string GetCategoryNameFromID(int ID)
        {
            return CategoryBase.GetCategoryNameFromID(ID);
        }
        #endregion
    }
}
