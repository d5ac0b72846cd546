/* 
 * Description: This class is part of the code update to support moving and renaming of kiosks.
 *              This change tracks all kiosk actions including moves and renames for 
 *              historical tracking, audits, and potential reverts. This class records
 *              action history tables for kiosks.
 */
 
using System;
using System.Linq;
using System.Data;

using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Kiosks;

using CS_Utility_Lib.Database;

namespace serverlib.Kiosks
{
    /// <summary>
    /// Records a single action in the history table for a specific kiosk
    /// </summary>
    public class KioskHistory
    {
        /// <summary>
        /// Enum.GetName turns a member into its own name, so Record_Download stores the text
        /// Download in the action column, a move stores Move, and so on. Renaming a member changes
        /// the text written to new history rows.
        /// </summary>
        public enum KioskHistoryEventType{ None, Move, Rename, RevChanged, Download };

        /// <summary>
        /// Snapshot of one kiosk's names and its six release references: a current and a download
        /// release for each of site, project and kiosk. Each reference is held as a tbl_release ID
        /// plus that row's Rev_No text. The Record methods build one snapshot for the state before
        /// an action and a clone edited to the state after it, and Record_Kiosk writes both sides
        /// into a single history row.
        /// </summary>
        public class Kiosk_Revisions
        {
            /// <summary>
            /// Set only by the constructor. Record_Kiosk writes the old snapshot's value as the
            /// history row's kiosk_id.
            /// </summary>
            public int kiosk_id;
            /// <summary>
            /// An empty string, not null, is the marker Load checks. Only a name that is still
            /// empty is taken from tbl_kiosk, so a caller may preset a name and Load keeps it.
            /// </summary>
            public string kiosk_name = string.Empty;
            public string unit_name = string.Empty;
            /// <summary>
            /// Unlike the other strings this starts as null and is filled only by Load or by the
            /// caller. Compare ignores it; Clone copies it.
            /// </summary>
            public string project_name;      // Only if owned by a project.

            /// <summary>
            /// Zero marks an ID as unset. Load fills only zero IDs from tbl_kiosk, then looks up
            /// Rev_No only for the IDs that are non-zero after that.
            /// </summary>
            public int site_current_ID;
            public int site_download_ID;
            public int project_current_ID;
            public int project_download_ID;
            public int kiosk_current_ID;
            public int kiosk_download_ID;

            /// <summary>
            /// Rev_No text for the matching ID above. It is null until Load or a caller sets it,
            /// and Load sets it to empty when the ID is zero or the release lookup finds nothing.
            /// </summary>
            public string site_current_No;
            public string site_download_No;
            public string project_current_No;
            public string project_download_No;
            public string kiosk_current_No;
            public string kiosk_download_No;

            /// <summary>
            /// Only the id is set, so every ID is zero and both names are empty, which lets Load
            /// fill all of them.
            /// </summary>
            public Kiosk_Revisions(int kiosk_id)
            {
                this.kiosk_id = kiosk_id;
            }

            /// <summary>
            /// Compares every ID, every Rev_No and both names. project_name is not part of it, so
            /// two snapshots that differ only in project compare equal. Strings use ==, so null and
            /// empty count as different.
            /// </summary>
            public bool Compare(Kiosk_Revisions r)
            {
                return (r.kiosk_id               == this.kiosk_id               &&
                        r.site_current_ID        == this.site_current_ID        &&
                        r.site_download_ID       == this.site_download_ID       &&
                        r.project_current_ID     == this.project_current_ID     &&
                        r.project_download_ID    == this.project_download_ID    &&
                        r.kiosk_current_ID       == this.kiosk_current_ID       &&
                        r.kiosk_download_ID      == this.kiosk_download_ID      &&
                        r.site_current_No        == this.site_current_No        &&
                        r.site_download_No       == this.site_download_No       &&
                        r.project_current_No     == this.project_current_No     &&
                        r.project_download_No    == this.project_download_No    &&
                        r.kiosk_current_No       == this.kiosk_current_No       &&
                        r.kiosk_download_No      == this.kiosk_download_No      &&
                        r.kiosk_name             == this.kiosk_name             &&
                        r.unit_name              == this.unit_name              
                       );
            }

            /// <summary>
            /// With compareOnlyIds true, only the six release IDs are checked; kiosk_id, the names
            /// and the Rev_No strings are ignored. With false, this is the full Compare.
            /// </summary>
            public bool Compare(Kiosk_Revisions r, bool compareOnlyIds)
            {
                if (compareOnlyIds)
                {
                    return (r.site_current_ID == this.site_current_ID &&
                            r.site_download_ID == this.site_download_ID &&
                            r.project_current_ID == this.project_current_ID &&
                            r.project_download_ID == this.project_download_ID &&
                            r.kiosk_current_ID == this.kiosk_current_ID &&
                            r.kiosk_download_ID == this.kiosk_download_ID);
                }
                else
                {
                    return Compare(r);
                }
            }

            /// <summary>
            /// project_name is copied too, so the rename and nullable rev-change paths record the
            /// kiosk's own project as the new one; Record_MoveKiosk then sets the new project.
            /// </summary>
            public Kiosk_Revisions Clone()
            {
                // Field-by-field copy. All fields are ints or strings, so the clone can be edited
                // without affecting the source.
                Kiosk_Revisions k_new = new Kiosk_Revisions(this.kiosk_id);

                k_new.site_current_ID     = this.site_current_ID;
                k_new.site_download_ID    = this.site_download_ID;
                k_new.project_current_ID  = this.project_current_ID;
                k_new.project_download_ID = this.project_download_ID;
                k_new.kiosk_current_ID    = this.kiosk_current_ID;
                k_new.kiosk_download_ID   = this.kiosk_download_ID;
                k_new.site_current_No     = this.site_current_No;
                k_new.site_download_No    = this.site_download_No;
                k_new.project_current_No  = this.project_current_No;
                k_new.project_download_No = this.project_download_No;
                k_new.kiosk_current_No    = this.kiosk_current_No;
                k_new.kiosk_download_No   = this.kiosk_download_No;
                k_new.kiosk_name          = this.kiosk_name;
                k_new.unit_name           = this.unit_name;
                k_new.project_name        = this.project_name;

                return k_new;
            }

            /// <summary>
            /// Fills the snapshot with two queries: first the kiosk's names and release IDs from
            /// tbl_kiosk, then the Rev_No for each non-zero ID from tbl_release. Values the caller
            /// already set are kept, except project_name, which is overwritten on every call.
            /// </summary>
            public void Load(IDbConnection dbConn)
            {
                string sSQL;

                sSQL  = "SELECT kiosk_name, unit_name, cur_rel_ID, download_rel_ID, " +
                        "Cur_KioskRevId, Dl_KioskRevId, Cur_SiteRevId, Dl_SiteRevId " +
                        "FROM tbl_kiosk " +
                        "WHERE kiosk_id=" + kiosk_id;

                // Set before the tbl_kiosk query and regardless of its result, so project_name is
                // filled even when no kiosk row is found.
                this.project_name = Projects.UtilityFunctions.GetProjectNameFromID(Projects.UtilityFunctions.GetProjectIdFromKioskId(kiosk_id));

                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(sSQL, dbConn);

                // If the kiosk id matches no row, the IDs, names and Rev_No fields are all left as
                // they were.
                if (dt.Rows.Count == 1)
                {
                    // A preset non-zero ID is kept. For example, a caller that set site_current_ID
                    // to 12 keeps 12 even when tbl_kiosk holds 7.
                    site_current_ID = site_current_ID == 0 ? (int)dt.Rows[0]["Cur_SiteRevId"] : site_current_ID;
                    site_download_ID = site_download_ID == 0 ? (int)dt.Rows[0]["Dl_SiteRevId"] : site_download_ID;
                    project_current_ID = project_current_ID == 0 ? (int)dt.Rows[0]["cur_rel_ID"] : project_current_ID;
                    project_download_ID = project_download_ID == 0 ? (int)dt.Rows[0]["download_rel_ID"] : project_download_ID;
                    kiosk_current_ID = kiosk_current_ID == 0 ? (int)dt.Rows[0]["Cur_KioskRevId"] : kiosk_current_ID;
                    kiosk_download_ID = kiosk_download_ID == 0 ? (int)dt.Rows[0]["Dl_KioskRevId"] : kiosk_download_ID;
                    kiosk_name = kiosk_name == string.Empty ? (string)dt.Rows[0]["kiosk_name"] : kiosk_name;
                    unit_name = unit_name == string.Empty ? (string)dt.Rows[0]["unit_name"] : unit_name;

                    // Builds one derived table per non-zero ID, each with a leading comma. For
                    // example, site_current_ID 5 and kiosk_current_ID 9, with the rest zero, give
                    // ", (SELECT Rev_No AS site_current_No FROM tbl_release WHERE ID=5) AS t1,
                    // (SELECT Rev_No AS kiosk_current_No FROM tbl_release WHERE ID=9) AS t5".
                    string str = (site_current_ID    != 0 ? ", (SELECT Rev_No AS site_current_No FROM tbl_release WHERE ID=" + site_current_ID + ") AS t1" : string.Empty) +
                                 (site_download_ID   != 0 ? ", (SELECT Rev_No AS site_download_No FROM tbl_release WHERE ID=" + site_download_ID + ") AS t2" : string.Empty) +
                                 (project_current_ID != 0 ? ", (SELECT Rev_No AS project_current_No FROM tbl_release WHERE ID=" + project_current_ID + ") AS t3" : string.Empty) +
                                 (project_download_ID != 0 ? ", (SELECT Rev_No AS project_download_No FROM tbl_release WHERE ID=" + project_download_ID + ") AS t4" : string.Empty) +
                                 (kiosk_current_ID   != 0 ? ", (SELECT Rev_No AS kiosk_current_No FROM tbl_release WHERE ID=" + kiosk_current_ID + ") AS t5" : string.Empty) +
                                 (kiosk_download_ID  != 0 ? ", (SELECT Rev_No AS kiosk_download_No FROM tbl_release WHERE ID=" + kiosk_download_ID + ") AS t6" : string.Empty);

                    // Physical/Logical error
                    if (str.Length == 0)
                    {
                        // Reached when all six IDs are zero. There is no release to look up, so
                        // every Rev_No is set to empty.
                        this.site_current_No     = string.Empty;
                        this.site_download_No    = string.Empty;
                        this.project_current_No  = string.Empty;
                        this.project_download_No = string.Empty;
                        this.kiosk_current_No    = string.Empty;
                        this.kiosk_download_No   = string.Empty;
                        return;
                    }

                    // Substring(1) drops the leading comma. The derived tables listed after FROM
                    // are cross-joined, so the result has one column per non-zero ID.
                    sSQL = "SELECT * FROM " + str.Substring(1);

                    dt = CS_Utility_Lib.Database.Utils.GetDataTable(sSQL, dbConn);
                    // A cross join is empty when any of its tables is empty. So a single ID with
                    // no tbl_release row blanks all six numbers, including those whose IDs do
                    // exist.
                    if (dt.Rows.Count == 0)
                    {
                        this.site_current_No     = string.Empty;
                        this.site_download_No    = string.Empty;
                        this.project_current_No  = string.Empty;
                        this.project_download_No = string.Empty;
                        this.kiosk_current_No    = string.Empty;
                        this.kiosk_download_No   = string.Empty;
                        return;
                    }

                    // Columns exist only for the IDs that were non-zero, and the others are set to
                    // empty. A result with more than one row leaves all the numbers as they were.
                    if (dt.Rows.Count == 1)
                    { 
                        if(dt.Columns.Contains("site_current_No"))
                        {
                            this.site_current_No = (string)dt.Rows[0]["site_current_No"];
                        }
                        else
                        {
                            this.site_current_No = string.Empty;
                        }

                        if(dt.Columns.Contains("site_download_No"))
                        {
                            this.site_download_No = (string)dt.Rows[0]["site_download_No"];
                        }
                        else
                        {
                            this.site_download_No = string.Empty;
                        }

                        if(dt.Columns.Contains("project_current_No"))
                        {
                            this.project_current_No = (string)dt.Rows[0]["project_current_No"];
                        }
                        else
                        {
                            this.project_current_No = string.Empty;
                        }

                        if(dt.Columns.Contains("project_download_No"))
                        {
                            this.project_download_No = (string)dt.Rows[0]["project_download_No"];
                        }
                        else
                        {
                            this.project_download_No = string.Empty;
                        }

                        if(dt.Columns.Contains("kiosk_current_No"))
                        {
                            this.kiosk_current_No = (string)dt.Rows[0]["kiosk_current_No"];
                        }
                        else
                        {
                            this.kiosk_current_No = string.Empty;
                        }

                        if(dt.Columns.Contains("kiosk_download_No"))
                        {
                            this.kiosk_download_No = (string)dt.Rows[0]["kiosk_download_No"];
                        }
                        else
                        {
                            this.kiosk_download_No = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the two snapshots exactly as given, with no comparison, under the action
        /// Download.
        /// </summary>
        public static void Record_Download(Kiosk_Revisions oldRev, Kiosk_Revisions newRev, IDbConnection dbConn)
        {
            string action = Enum.GetName(typeof(KioskHistoryEventType),KioskHistoryEventType.Download);
            Record_Kiosk(action, oldRev, newRev, dbConn);
        }

        /// <summary>
        /// Writes a RevChanged row from snapshots the caller built. The caller's old snapshot is
        /// changed in place: its names and project are replaced by the new ones. No comparison is
        /// made, so a row is written even when nothing differs.
        /// </summary>
        public static void Record_RevChanged(Kiosk_Revisions oldRev, Kiosk_Revisions newRev, IDbConnection dbConn)
        {
            // From the viewpoint of the Kiosk Detail UI, If the rev changed the name also changed because
            // the drop down does not include the name in the query for performance reasons. But the 
            // name must accurately reflect the new name, when recorded.
            oldRev.kiosk_name   = newRev.kiosk_name;
            oldRev.unit_name    = newRev.unit_name;
            oldRev.project_name = newRev.project_name;

            string action = Enum.GetName(typeof(KioskHistoryEventType), KioskHistoryEventType.RevChanged);
            Record_Kiosk(action, oldRev, newRev, dbConn);
        }

        /// <summary>
        /// This function is provided for backwards compatibility with source code written prior
        /// of the non static version of the routine. 
        /// </summary>
        public static void Record_RevChanged(int kiosk_id, int new_cur_rev_id_site, int new_download_rev_id_site, 
                                             int new_cur_rev_id_project, int new_download_rev_id_project, 
                                             int new_cur_rev_id_kiosk, int new_download_rev_id_kiosk, 
                                             IDbConnection dbConn)
        {
             // Each int becomes a nullable with a value, so all six IDs count as supplied and
             // replace the stored ones. A zero ID is recorded with an empty Rev_No.
             Record_RevChanged(kiosk_id, 
                               new int?(new_cur_rev_id_site), 
                               new int?(new_download_rev_id_site), 
                               new int?(new_cur_rev_id_project), 
                               new int?(new_download_rev_id_project), 
                               new int?(new_cur_rev_id_kiosk), 
                               new int?(new_download_rev_id_kiosk), 
                               dbConn);
        }

        /// <summary>
        /// Same as above with nullable rev ids. Null will cause the rev ID to remain unchanged.
        /// This routine is also intended to be called internally from the Move and Rename UI code to 
        /// ensure that actions are propagated to the kiosk action and history tables. This ensures that 
        /// the action will be reapplied on all site moves of a given site when propagated to the site
        /// level. 
        /// </summary>
        public static void Record_RevChanged(int kiosk_id, int? new_cur_rev_id_site, int? new_download_rev_id_site,
                                                      int? new_cur_rev_id_project, int? new_download_rev_id_project,
                                                      int? new_cur_rev_id_kiosk, int? new_download_rev_id_kiosk,
                                                      IDbConnection dbc)
        {
            // The old snapshot is the kiosk's stored state and the new one starts as a copy of it,
            // so any null argument leaves that ID and its Rev_No unchanged.
            Kiosk_Revisions oldRev = new Kiosk_Revisions(kiosk_id);
            oldRev.Load(dbc);

            Kiosk_Revisions newRev = oldRev.Clone();

            // Load up the values that have been provided
            if (new_cur_rev_id_site.HasValue)
            {
                // Each supplied ID gets its Rev_No from a separate lookup; an ID of 0 gives an
                // empty number without a query.
                string rev = GetRevNoFromRevId(new_cur_rev_id_site.Value, dbc);
                newRev.site_current_ID = new_cur_rev_id_site.Value;
                newRev.site_current_No = rev;
            }

            if (new_download_rev_id_site.HasValue)
            {
                string rev = GetRevNoFromRevId(new_download_rev_id_site.Value, dbc);
                newRev.site_download_ID = new_download_rev_id_site.Value;
                newRev.site_download_No = rev;
            }

            if (new_cur_rev_id_project.HasValue)
            {
                string rev = GetRevNoFromRevId(new_cur_rev_id_project.Value, dbc);
                newRev.project_current_ID = new_cur_rev_id_project.Value;
                newRev.project_current_No = rev;
            }

            if (new_download_rev_id_project.HasValue)
            {
                string rev = GetRevNoFromRevId(new_download_rev_id_project.Value, dbc);
                newRev.project_download_ID = new_download_rev_id_project.Value;
                newRev.project_download_No = rev;
            }

            if (new_cur_rev_id_kiosk.HasValue)
            {
                string rev = GetRevNoFromRevId(new_cur_rev_id_kiosk.Value, dbc);
                newRev.kiosk_current_ID = new_cur_rev_id_kiosk.Value;
                newRev.kiosk_current_No = rev;
            }

            if (new_download_rev_id_kiosk.HasValue)
            {
                string rev = GetRevNoFromRevId(new_download_rev_id_kiosk.Value, dbc);
                newRev.kiosk_download_ID = new_download_rev_id_kiosk.Value;
                newRev.kiosk_download_No = rev;
            }

            string action = Enum.GetName(typeof(KioskHistoryEventType), KioskHistoryEventType.RevChanged);
            // Uses the full Compare, so a changed Rev_No string counts as a difference even when
            // the IDs match. A row is written only when something differs.
            if (!oldRev.Compare(newRev))
            {
                Record_Kiosk(action, oldRev, newRev, dbc);
            }
        }

        /// <summary>
        /// Loads the stored state, copies it, and replaces only the kiosk and unit names before
        /// recording a Rename row. There is no comparison, so passing the current names still
        /// writes a row. Because Load reads the names from tbl_kiosk, calling this after tbl_kiosk
        /// already holds the new names records them on both sides.
        /// </summary>
        public static void Record_RenameKiosk(int kiosk_id, string new_kiosk_name, string new_unit_name, IDbConnection dbc)
        {
            Kiosk_Revisions oldRev = new Kiosk_Revisions(kiosk_id);
            oldRev.Load(dbc);

            Kiosk_Revisions newRev = oldRev.Clone();

            newRev.kiosk_name = new_kiosk_name;
            newRev.unit_name  = new_unit_name;

            string action = Enum.GetName(typeof(KioskHistoryEventType), KioskHistoryEventType.Rename);
            Record_Kiosk(action, oldRev, newRev, dbc);
        }

        /// <summary>
        /// Records a Move. The project-level IDs, their Rev_No values and the project name change,
        /// while the site and kiosk revisions stay as loaded. If new_project_id does not match
        /// exactly one tbl_project row, nothing is recorded.
        /// </summary>
        public static void Record_MoveKiosk(int kiosk_id, int new_project_id, int new_downloadRelease_id_project, 
                                              int new_currentRelease_id_project, IDbConnection dbc)
        {
            string sSQL;
            DataTable dt;

            sSQL  = "SELECT tbl_project.project AS new_project " +
                    "FROM   tbl_project " +
                    "WHERE  tbl_project.project_id=" + new_project_id;

            dt = CS_Utility_Lib.Database.Utils.GetDataTable(sSQL, dbc);
            if (dt.Rows.Count == 1)
            {
                string new_project = string.Empty;

                if (dt.Columns.Contains("new_project"))
                { 
                    // ToString is used rather than a cast, so a null project column gives an empty
                    // string.
                    new_project = dt.Rows[0]["new_project"].ToString();
                }

                // Looked up before Load runs; a release ID of 0 gives an empty Rev_No.
                string newCurrentRev_project = GetRevNoFromRevId(new_currentRelease_id_project, dbc);
                string newDownloadRev_project = GetRevNoFromRevId(new_downloadRelease_id_project, dbc);

                Kiosk_Revisions oldRev = new Kiosk_Revisions(kiosk_id);

                // The old side is read from tbl_kiosk as it currently stands. If tbl_kiosk already
                // holds the new project release IDs, both sides of the row show them.
                oldRev.Load(dbc);

                Kiosk_Revisions newRev = oldRev.Clone();
                newRev.project_current_ID  = new_currentRelease_id_project;
                newRev.project_download_ID = new_downloadRelease_id_project;
                newRev.project_current_No  = newCurrentRev_project;
                newRev.project_download_No = newDownloadRev_project;
                // Replaces the project name that Load found, so the old side shows the previous
                // project and the new side shows the target.
                newRev.project_name        = new_project;

                string action = Enum.GetName(typeof(KioskHistoryEventType), KioskHistoryEventType.Move);
                Record_Kiosk(action, oldRev, newRev, dbc);
            }
        }

        /// <summary>
        /// Zero means no release and returns an empty string without running a query. Any other
        /// value returns the Rev_No of the tbl_release row with that ID.
        /// </summary>
        private static string GetRevNoFromRevId(int rev_id, IDbConnection dbc)
        {
            if(rev_id == 0)
            {
                return string.Empty;
            }

            string sSQL = "SELECT Rev_No FROM tbl_release WHERE ID=" + rev_id;
            return (string)CS_Utility_Lib.Database.Utils.GetDataObject(sSQL, dbc);
        }

        /// <summary>
        /// This function actually records the action in the database. It should never be called in the presence of multiple simultaneous actions on the same
        /// kiosk even if those actions are independent from the UI perspective (i.e. two UIs open.) They must be interlocked using semaphores (monitors) in
        /// the UI level.
        /// </summary>
        public static void Record_Kiosk(string action, Kiosk_Revisions old_revs, Kiosk_Revisions new_revs, IDbConnection dbc)
        {
            // It seems that these IDs will already be integers so INTO String can be foregone.
            string sAction = CS_Utility_Lib.Utils.MSDBFixStr(action);

            // Old-side values come from old_revs and new-side values from new_revs. Each goes
            // through MSDBFixStr before being placed between single quotes in the INSERT.
            string s_old_project          = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.project_name);
            string s_old_kiosk_name       = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.kiosk_name);
            string s_old_unit_name        = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.unit_name);
            string s_old_cur_rev_site     = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.site_current_No);
            string s_old_download_rev_site= CS_Utility_Lib.Utils.MSDBFixStr(old_revs.site_download_No);
            string s_old_cur_rev_project  = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.project_current_No);
            string s_old_download_rev_project  = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.project_download_No);
            string s_old_cur_rev_kiosk    = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.kiosk_current_No);
            string s_old_download_rev_kiosk = CS_Utility_Lib.Utils.MSDBFixStr(old_revs.kiosk_download_No);

            string s_new_project          = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.project_name);
            string s_new_kiosk_name       = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.kiosk_name);
            string s_new_unit_name        = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.unit_name);
            string s_new_cur_rev_site     = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.site_current_No);
            string s_new_download_rev_site= CS_Utility_Lib.Utils.MSDBFixStr(new_revs.site_download_No);
            string s_new_cur_rev_project  = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.project_current_No);
            string s_new_download_rev_project  = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.project_download_No);
            string s_new_cur_rev_kiosk    = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.kiosk_current_No);
            string s_new_download_rev_kiosk = CS_Utility_Lib.Utils.MSDBFixStr(new_revs.kiosk_download_No);

            // Local time from DateTime.Now, formatted as a full date and time by
            // GetStandardISODateTimeString, goes into the timestamp column.
            string sDateTime = Database.UtilityFunctions.GetStandardISODateTimeString(DateTime.Now, Database.UtilityFunctions.ISODateTimeMode.FullDateTime, true);

            // Inserts one row per action. The 21 listed columns match the values below in order,
            // so adding a column needs a matching value at the same position.
            string sSQL = "INSERT INTO tbl_kiosk_history " + 
                          "( kiosk_id, action, old_project, old_kiosk_name, old_unit_name, old_cur_rev_no_site, " +
                            "old_download_rev_no_site, old_cur_rev_no_project, old_download_rev_no_project, old_cur_rev_no_kiosk, old_download_rev_no_kiosk, " +
                            "new_project, new_kiosk_name, new_unit_name, new_cur_rev_no_site, new_download_rev_no_site, new_cur_rev_no_project, new_download_rev_no_project, new_cur_rev_no_kiosk, new_download_rev_no_kiosk, " +
                            "timestamp) " +
                          "VALUES (" +
                            old_revs.kiosk_id + ", " +
                            "'" + sAction + "', " +
                            "'" + s_old_project + "', " +
                            "'" + s_old_kiosk_name + "', " +
                            "'" + s_old_unit_name + "', " + 
                            "'" + s_old_cur_rev_site + "', " +
                            "'" + s_old_download_rev_site + "', " +
                            "'" + s_old_cur_rev_project + "', " +
                            "'" + s_old_download_rev_project + "', " +
                            "'" + s_old_cur_rev_kiosk + "', " +
                            "'" + s_old_download_rev_kiosk + "', " +

                            "'" + s_new_project + "', " +
                            "'" + s_new_kiosk_name + "', " +
                            "'" + s_new_unit_name + "', " + 
                            "'" + s_new_cur_rev_site + "', " +
                            "'" + s_new_download_rev_site + "', " +
                            "'" + s_new_cur_rev_project + "', " +
                            "'" + s_new_download_rev_project + "', " +
                            "'" + s_new_cur_rev_kiosk + "', " +
                            "'" + s_new_download_rev_kiosk + "', " +
                            "'" + sDateTime + "')";
            
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sSQL, dbc);
        }
    }
}
