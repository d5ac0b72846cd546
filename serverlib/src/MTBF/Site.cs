/*
 * Site-level counterpart of the group MTBF code: reads MTBF names, averaged component values,
 * history summaries and unified-view rows for a site, and inserts or deletes component data. Every
 * public method checks the UserToken against a site-scoped permission before database work and
 * throws TokenPermissionException on failure. The component and history readers find a site's
 * kiosks by joining tbl_kiosk to tbl_project on the project's site_id in one query, rather than
 * fetching kiosk ids first. When a method opens the passed connection itself, it closes it again,
 * leaving a caller-opened connection open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CS_Utility_Lib.Attributes.Database;
using CS_Utility_Lib.Database;
using serverlib.Users.Roles;
using serverlib.Kiosks;
using serverlib.Database;

namespace serverlib.MTBF {
    /// <summary>
    /// Holds site-scoped MTBF operations, all static.
    /// </summary>
    public class Site {
        #region Public Properties
        private List<MTBF_Name> List { get; set; }
        #endregion

        #region Server Common Functions

        #endregion

        #region Static Functions
        /// <summary>
        /// Checks EditSiteMTBFKioskComponents, then delegates to Shared, passing the string
        /// "SiteId", the id, the history flag and the connection.
        /// </summary>
        public static System.Data.DataTable GetMTBFDeviceOverview(int SiteId, bool includeHistoryItems, IDbConnection dbc, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteMTBFKioskComponents, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }
            return Shared.GetMTBFDeviceOverview("SiteId", SiteId, includeHistoryItems, dbc);
        }

        /// <summary>
        /// Lists every MTBF name stored for the site in tbl_mtbf_names as NameId and Name pairs; a
        /// site with none gives an empty array.
        /// </summary>
        public static MTBF_Name[] GetMTBFNamesForSite(int SiteId, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteMTBFKioskComponents, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            string sel = string.Format("SELECT * FROM tbl_mtbf_names WHERE site_id={0};", SiteId);
            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
            List<MTBF_Name> names = new List<MTBF_Name>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows) {
                MTBF_Name comp = new MTBF_Name();
                comp.NameId = Convert.ToInt32(dr["mtbf_name_id"]);
                comp.Name = Convert.ToString(dr["mtbf_name"]);
                names.Add(comp);
            }

            if (opened) {
                dbConn.Close();
            }

            return names.ToArray();
        }

        /// <summary>
        /// Exact lookup of one name within the site; returns null when nothing matches and the
        /// first row when several share the name. The finally block closes a connection opened
        /// here, also on the early null return.
        /// </summary>
        public static MTBF_Name GetMTBFNameFromName(int SiteId, string name, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteMTBFKioskComponents, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }
            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }
            try {
                // The name passes through SmartFixStr with true and is placed without added
                // quotes, while SiteId is formatted in as a number.
                string sel = string.Format("SELECT * FROM tbl_mtbf_names WHERE site_id={0} AND mtbf_name={1};", SiteId, serverlib.Database.UtilityFunctions.SmartFixStr(name, true));
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
                if (dt.Rows.Count == 0) {
                    return null;
                }

                MTBF_Name comp = new MTBF_Name();
                comp.NameId = Convert.ToInt32(dt.Rows[0]["mtbf_name_id"]);
                comp.Name = Convert.ToString(dt.Rows[0]["mtbf_name"]);

                return comp;
            } finally {
                if (opened) {
                    dbConn.Close();
                }
            }
        }

        /// <summary>
        /// Averages current MTBF values per name over the site's kiosks in one query: kiosks are
        /// tied to the site through their project's site_id, and only rows with tbl_kiosk.active=1
        /// count. Project activity is not part of this filter.
        /// </summary>
        public static MTBF_Kiosk_Comp[] GetMTBFComponents(int SiteId, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteMTBFKioskCompStatus, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            string sel = @"SELECT tbl_mtbf_names.mtbf_name, AVG(tbl_kiosk_mtbf.mtbf_time) as mtbf_time, AVG(tbl_kiosk_mtbf.mtbf_warn_time) as mtbf_warn_time, " +
                         @" AVG(tbl_kiosk_mtbf.mtbf_err_time) as mtbf_err_time " +
                         @"FROM tbl_kiosk_mtbf INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf.kiosk_id = tbl_kiosk.kiosk_id " +
                         @"INNER JOIN tbl_project ON tbl_kiosk.project_id = tbl_project.project_id " +
                         @"INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id " +
                         @"WHERE tbl_kiosk.active=1 AND tbl_project.site_id={0} " +
                         @"GROUP BY tbl_mtbf_names.mtbf_name;";
            sel = string.Format(sel, SiteId);
            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
            List<MTBF_Kiosk_Comp> comps = new List<MTBF_Kiosk_Comp>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows) {
                MTBF_Kiosk_Comp comp = new MTBF_Kiosk_Comp();
                // CompId is null since each entry aggregates several rows.
                comp.CompId = null;
                comp.Name = Convert.ToString(dr["mtbf_name"]);
                comp.Description = string.Empty;
                comp.CurrentTime = Convert.ToInt64(dr["mtbf_time"]);
                comp.WarnTime = Convert.ToInt64(dr["mtbf_warn_time"]);
                comp.ErrTime = Convert.ToInt64(dr["mtbf_err_time"]);
                comps.Add(comp);
            }

            if (opened) {
                dbConn.Close();
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Applies the same site and active-kiosk filter as GetMTBFComponents to
        /// tbl_kiosk_mtbf_history, giving MIN, AVG and MAX of mtbf_time per name.
        /// </summary>
        public static MTBF_Comp_Hist[] GetMTBFCompAvgHist(int SiteId, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteMTBFKioskCompStatus, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            string sel = @"SELECT tbl_mtbf_names.mtbf_name, MIN(mtbf_time) as MinTime, AVG(mtbf_time) as AvgTime, MAX(mtbf_time) as MaxTime " +
                         @"FROM tbl_kiosk_mtbf_history INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf_history.kiosk_id = tbl_kiosk.kiosk_id " +
                         @"INNER JOIN tbl_project ON tbl_kiosk.project_id = tbl_project.project_id " +
                         @"INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf_history.mtbf_name_id = tbl_mtbf_names.mtbf_name_id " +
                         @"WHERE tbl_kiosk.active=1 AND tbl_project.site_id={0} " +
                         @"GROUP BY tbl_mtbf_names.mtbf_name";
            sel = string.Format(sel, SiteId);
            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
            List<MTBF_Comp_Hist> comps = new List<MTBF_Comp_Hist>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows) {
                MTBF_Comp_Hist comp = new MTBF_Comp_Hist();
                comp.Name = Convert.ToString(dr["mtbf_name"]);
                comp.MinTime = Convert.ToInt64(dr["MinTime"]);
                comp.AVGTime = Convert.ToInt64(dr["AvgTime"]);
                comp.MaxTime = Convert.ToInt64(dr["MaxTime"]);
                comps.Add(comp);
            }

            if (opened) {
                dbConn.Close();
            }

            return comps.ToArray();
        }

        /// <summary>
        /// Returns unified-view rows for one name and site whose Serial contains szSerial anywhere,
        /// newest InTS first. An empty szSerial gives the pattern '%%', which matches every
        /// non-null Serial.
        /// </summary>
        public static DataTable GetMTBFCompsByNameAndSerial(int NameID, string szSerial, int SiteId, int? MonthsToShow, IDbConnection dbConn, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.ViewSiteMTBFKioskCompStatus, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            string sel = @"SELECT * FROM vw_mtbf_unified where NameId = {0} and SiteId = {1} and Serial like '%" +serverlib.Database.UtilityFunctions.SmartFixStr(szSerial, false)+ "%'";
            sel = string.Format(sel, NameID, SiteId);

            if (MonthsToShow != null) {
                // Months become seconds at 30.42 days each: MonthsToShow 3 gives 91.26 days, so
                // the clause reads ' and CurrentTime < 7884864'. A null MonthsToShow adds no time
                // limit.
                TimeSpan days = TimeSpan.FromDays(((int)MonthsToShow) * 30.42);
                sel += string.Format(" and CurrentTime < {0}", days.TotalSeconds);
            }
            
            // The order clause goes last, after the optional time filter.
            sel += " ORDER BY InTS desc";

            DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);

            if (opened) {
                dbConn.Close();
            }

            return dt;
        }

        /// <summary>
        /// Deletes one name only when it belongs to siteID, since both ids must match. It takes no
        /// connection argument and runs as a one-statement transaction on a connection from
        /// GetDBConnection.
        /// </summary>
        public static void DeleteNamesForSite(int siteID,int NameId, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditMTBFComponentTypes, siteID, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }

            List<TransactionCommand> trans = new List<TransactionCommand>();
            trans.Add("DELETE FROM tbl_mtbf_names WHERE site_id = " + siteID + " AND mtbf_name_id = " + NameId);
            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(trans.ToArray(), serverlib.Database.UtilityFunctions.GetDBConnection());
        }

        /// <summary>
        /// Inserts the same component into tbl_kiosk_mtbf for each kiosk from GetKioskIdsForSiteId,
        /// one INSERT per kiosk in one transaction. The template matches the group version:
        /// CompType as mtbf_name_id, mtbf_time 0 and one UTC timestamp for all rows.
        /// </summary>
        public static void AddMTBFComp(int SiteId, IDbConnection dbConn, int CompType, MTBF_Kiosk_Comp Comp, UserToken ut) {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteMTBFKioskComponents, SiteId, RoleAccessType.Site)) {
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
            }
            int[] KioskIds = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, false);

            List<TransactionCommand> trans = new List<TransactionCommand>();
            string ins = @"INSERT INTO tbl_kiosk_mtbf " +
                         @"(kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_warn_time, mtbf_err_time,serial,client_managed,timestamp) " +
                         @"VALUES ({0}," + CompType + ",0,'" + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Description, false) +
                         @"',"+Comp.WarnTime+"," + Comp.ErrTime+"," + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Serial, true) + @"," + Convert.ToByte(Comp.ClientManaged).ToString() + ",'" + DateTime.UtcNow.ToString("s") + "')";
            foreach (int kioskId in KioskIds) {
                trans.Add(string.Format(ins, kioskId));
            }

            CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(trans.ToArray(), dbConn);
        }
        #endregion // Static

        /// <summary>
        /// Helpers that take no UserToken and perform no permission check.
        /// </summary>
        public class UtilityFunctions {
            /// <summary>
            /// Gets the ids of active kiosks without any mtbf data
            /// </summary>
            public static int[] GetActiveKioskIdsForSiteIdSansMTBFEntries(int SiteId, IDbConnection dbc) {
                // The LEFT JOIN keeps kiosks with no tbl_kiosk_mtbf rows as one row with a NULL
                // kiosk_mtbf_id, whose COUNT is 0, so HAVING keeps exactly those. A kiosk with two
                // MTBF rows counts 2 and is dropped; one with none counts 0 and is returned. Kiosk
                // and project must both be active. This method neither opens nor closes dbc.
                string sel = "SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID " +
                             "LEFT JOIN tbl_kiosk_mtbf ON tbl_kiosk_mtbf.kiosk_id = tbl_kiosk.kiosk_id  " +
                             "WHERE tbl_project.site_id = " + SiteId.ToString() + " AND tbl_kiosk.active > 0 AND tbl_project.active > 0  " +
                             "GROUP by tbl_kiosk.kiosk_id  HAVING (Count(tbl_kiosk_mtbf.kiosk_mtbf_id) = 0);";
                // using disposes the DataTable once the ids are copied into the list.
                using (DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbc)) {
                    List<int> retVal = new List<int>();
                    for (int i = 0; i < dt.Rows.Count; i++) {
                        retVal.Add(Convert.ToInt32(dt.Rows[i]["kiosk_id"]));
                    }
                    return retVal.ToArray();
                }
            }
        }
    }
}
