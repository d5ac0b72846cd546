/*
 * Reads a statistics category ACL from its main, domain and page tables into the base class's mode
 * and domain list, so the inherited URL check can run against it. Each constructor loads at once.
 * The parameterless Load opens its own connection and Load(IDbConnection) opens the given one if
 * it is closed. Both begin a transaction, pass it to Load(IDbTransaction), which does all the
 * reads, then commit, or roll back and rethrow on error.
 */
using System;
using System.Linq;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.DormeRo.ACL;

namespace serverlib.Statistics.Categories.ACL
{
    public class StatsCategoryACL : DormeRoACLBase
    {
        private int _acl_id;
        /// <summary>
        /// Stays 0 when no main row exists, and URLAllowed treats 0 as deny-all.
        /// </summary>
        private int _stats_cat_id;

        public int ACLID { get { return _acl_id; } }

        public int StatisticsCategoryID { get { return _stats_cat_id; } }

        public StatsCategoryACL(int aclID)
        {
            _acl_id = aclID;
            _stats_cat_id = 0;
            this.Load();
        }

        public StatsCategoryACL(int aclID, IDbConnection dbc)
        {
            _acl_id = aclID;
            _stats_cat_id = 0;
            this.Load(dbc);
        }

        public StatsCategoryACL(int aclID, IDbTransaction dbt)
        {
            _acl_id = aclID;
            _stats_cat_id = 0;
            this.Load(dbt);
        }

        public override void Load()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    try
                    {
                        // The work is read-only, so the commit only ends the transaction.
                        this.Load(dbt);
                        dbt.Commit();
                    }
                    catch (Exception)
                    {
                        dbt.Rollback();
                        throw;
                    }
                }
            }
        }

        public void Load(IDbConnection dbc)
        {
            // The connection is closed at the end only if it was opened here.
            bool bClose = (dbc.State != ConnectionState.Open);
            if (bClose) dbc.Open();

            try
            {
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    try
                    {
                        this.Load(dbt);
                        dbt.Commit();
                    }
                    catch (Exception)
                    {
                        dbt.Rollback();
                        throw;
                    }
                }
            }
            finally
            {
                if (bClose) dbc.Close();
            }
        }

        public void Load(IDbTransaction dbt)
        {
            // Clearing first lets a reload replace the entries instead of appending duplicates.
            this.DomainPageList.Clear();
            // Reset so a missing main row leaves the ACL marked as not found.
            _stats_cat_id = 0;

            // get main ACL info
            string strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_main WHERE acl_id = " + _acl_id;
            DataTable dt = Utils.GetDataTable(strSQL, dbt);
            
            // With no main row, ACLMode keeps its earlier value, but the 0 category id makes
            // URLAllowed deny.
            if (dt.Rows.Count < 1) return;
            _stats_cat_id = Convert.ToInt32(dt.Rows[0]["stats_cat_id"]);
            // Enum.Parse accepts the stored text as either a member name or its numeric value, and
            // throws on text it cannot map.
            this.ACLMode = (DormeRoACLModes)Enum.Parse(typeof(DormeRoACLModes), dt.Rows[0]["acl_type"].ToString());

            // get all domain info
            strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_dom WHERE acl_id = " + _acl_id + " ORDER BY sort ASC, dom_name ASC";
            // Sorting by sort, then name, fixes the order in which base.URLAllowed tries domains,
            // and the first match decides.
            dt = Utils.GetDataTable(strSQL, dbt);
            // With no domain rows the list stays empty: AllowList then denies every URL and
            // RevokeList allows every URL.
            if (dt.Rows.Count < 1) return;

            foreach (DataRow dr in dt.Rows)
            {
                DormeRoACLDomainEntry newdom = new DormeRoACLDomainEntry();
                newdom.DomainName = Convert.ToString(dr["dom_name"]);
                newdom.PageACLMode = (DormeRoACLModes)Enum.Parse(typeof(DormeRoACLModes), dr["dom_type"].ToString());

                // get all page entries for this domain
                strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_pg WHERE acl_dom_id = " + dr["acl_dom_id"] + " ORDER BY sort ASC, page_name ASC";
                // One page query runs per domain, on the same transaction.
                DataTable dtpgs = Utils.GetDataTable(strSQL, dbt);
                foreach (DataRow drpg in dtpgs.Rows)
                {
                    newdom.PageEntries.Add(Convert.ToString(drpg["page_name"]));
                }

                this.DomainPageList.Add(newdom);
            }
        }

        public override bool URLAllowed(string strURL)
        {
            // An ACL whose main row was not found denies every URL, whatever its mode.
            if (_stats_cat_id == 0) return false;
            return base.URLAllowed(strURL);
        }
    }
}
