using System;
using System.Data;

namespace serverlib.Kiosks.SystemCommands
{
    public static partial class UtilityFunctions
    {
        /// <summary>
        /// Queues the command for every kiosk (tbl_kiosk_syscmd), in one transaction. A failure is
        /// handed back in myExc and gives false.
        /// </summary>
        private static bool ApplyCmdToKioskIds(int[] KioskIds, int SysCmdId, DateTime ExecuteAfter, ref Exception myExc)
        {
            // Any exception, including one from opening the connection, is stored in myExc and
            // turned into false rather than passed on.
            try
            {
                using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
                {
                    dbc.Open();
                    // All inserts share one transaction, so a failure part-way leaves no kiosk
                    // queued, because disposing the transaction without Commit writes none of the
                    // rows.
                    using (IDbTransaction dbt = dbc.BeginTransaction())
                    {
                        // An empty KioskIds commits nothing and still returns true. A duplicate id
                        // queues the command twice for that kiosk.
                        foreach (int kid in KioskIds)
                            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_kiosk_syscmd (kiosk_id, syscmd_id, PerformUpdateAfter) VALUES (?, ?, ?)",
                                kid, SysCmdId, ExecuteAfter);
                        dbt.Commit();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // myExc is only written on failure. On success it keeps whatever the caller passed
                // in.
                myExc = ex;
                return false;
            }
        }
    }

    public partial class CmdItem
    {
        private void Load(int SysCmdID)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT * FROM tbl_syscmd WHERE syscmd_id = ?", SysCmdID))
                {
                    // A missing id throws rather than leaving the item with default values.
                    if (dt.Rows.Count < 1) throw new Exception("No system command exists with the id specified (" + SysCmdID.ToString() + ")");
                    Fill(dt.Rows[0]);
                }
            }
        }

        internal void Fill(DataRow dr)
        {
            this.id = Convert.ToInt32(dr["syscmd_id"]);
            // NULL text columns become empty strings, so desc, file and cmnd are never null after
            // Fill.
            this.desc = dr["syscmd_desc"] == DBNull.Value ? string.Empty : Convert.ToString(dr["syscmd_desc"]);
            this.file = dr["syscmd_file"] == DBNull.Value ? string.Empty : Convert.ToString(dr["syscmd_file"]);
            this.cmnd = dr["syscmd_command"] == DBNull.Value ? string.Empty : Convert.ToString(dr["syscmd_command"]);
            // A NULL isShipped reads as false.
            this.IsShipped = dr["isShipped"] != DBNull.Value && Convert.ToBoolean(dr["isShipped"]);
            // A NULL site_id marks a server-wide command, and SiteId is then 0, so test
            // IsServerWideCmd rather than SiteId.
            this.IsServerWideCmd = dr["site_id"] == DBNull.Value;
            this.SiteId = this.IsServerWideCmd ? 0 : Convert.ToInt32(dr["site_id"]);
        }
    }

    public partial class CmdCollection
    {
        /// <summary>
        /// Loads the commands: of every site when AllSites, otherwise those of the site plus the
        /// server-wide ones (left out when SiteCommandsOnly).
        /// </summary>
        public void Load(int SiteId, bool AllSites, bool SiteCommandsOnly)
        {
            // Clearing both lists makes Load a full reload, and any removals not yet saved are
            // dropped.
            _collection.Clear();
            _deleted.Clear();
            // For example, SiteId 5 without SiteCommandsOnly gives " WHERE site_id = ? OR site_id
            // IS NULL". AllSites ignores both SiteId and SiteCommandsOnly.
            string where = AllSites ? string.Empty
                : " WHERE site_id = ?" + (SiteCommandsOnly ? string.Empty : " OR site_id IS NULL");
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // The value list must match the placeholders: none with AllSites, one otherwise.
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT * FROM tbl_syscmd" + where + " ORDER BY syscmd_desc", AllSites ? new object[0] : new object[] { SiteId }))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        CmdItem ci = new CmdItem();
                        ci.Fill(dr);
                        _collection.Add(ci);
                    }
                }
            }
        }
    }

    public partial class KioskCmdCollection
    {
        /// <summary>
        /// Loads the kiosk's commands that have not completed yet.
        /// </summary>
        private void Load(int KioskId)
        {
            _collection.Clear();
            _deleted.Clear();
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                // Completed rows are left out, and the inner join drops queue rows whose command
                // is gone from tbl_syscmd.
                using (DataTable dt = Database.UtilityFunctions.GetDataTableWithValues(dbc, "SELECT ks.KioskSyscmdId, ks.syscmd_id, ks.PerformUpdateAfter, ks.SrvDownloadedAt, s.syscmd_desc "
                    + "FROM tbl_kiosk_syscmd ks INNER JOIN tbl_syscmd s ON ks.syscmd_id = s.syscmd_id WHERE ks.SrvCompletedAt IS NULL AND ks.kiosk_id = ?"
                    + " ORDER BY ks.PerformUpdateAfter", KioskId))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        KioskCmdItem kci = new KioskCmdItem();
                        kci.KioskSyscmdId = Convert.ToInt32(dr["KioskSyscmdId"]);
                        kci.CmdId = Convert.ToInt32(dr["syscmd_id"]);
                        kci.KioskId = KioskId;
                        // NULL times become DateTime.MinValue, so MinValue means not set or not
                        // downloaded yet.
                        kci.ExecuteAfter = dr["PerformUpdateAfter"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["PerformUpdateAfter"]);
                        kci.DownloadedAt = dr["SrvDownloadedAt"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["SrvDownloadedAt"]);
                        kci.Description = dr["syscmd_desc"] == DBNull.Value ? string.Empty : Convert.ToString(dr["syscmd_desc"]);
                        _collection.Add(kci);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the changes to the kiosk's queue in one transaction: the commands removed from
        /// the collection are dropped, the ones added are queued; then the queue is read again.
        /// </summary>
        public void Save(Users.Roles.UserToken ut)
        {
            // The permission is checked against the kiosk's project before any connection is
            // opened.
            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.EditKioskSystemCommands, Projects.UtilityFunctions.GetProjectIdFromKioskId(_KioskId), Users.Roles.RoleAccessType.Project))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to set System Commands on this Kiosk.");

            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // Matching on kiosk_id as well keeps the deletes to this kiosk's rows.
                    foreach (KioskCmdItem kci in _deleted)
                        Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_kiosk_syscmd WHERE KioskSyscmdId = ? AND kiosk_id = ?", kci.KioskSyscmdId, _KioskId);
                    // Only items with KioskSyscmdId 0 are inserted. Rows that were loaded are
                    // never rewritten.
                    foreach (KioskCmdItem kci in _collection)
                        if (kci.KioskSyscmdId == 0)
                            Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_kiosk_syscmd (kiosk_id, syscmd_id, PerformUpdateAfter) VALUES (?, ?, ?)", _KioskId, kci.CmdId, kci.ExecuteAfter);
                    dbt.Commit();
                }
            }
            // The reload picks up the ids the new rows were given and empties _deleted, so saving
            // again does not repeat the same work.
            Load(_KioskId);
        }
    }
}
