/*
 * Reads and changes the MTBF components of a single kiosk, stored in tbl_kiosk_mtbf, and moves
 * retired ones into tbl_kiosk_mtbf_history. Each public method first looks up the kiosk's project
 * and checks the user token against it: view permission for reads, edit permission for writes.
 * Otherwise it throws TokenPermissionException. Reads open the connection only if it is not
 * already open and close it only in that case. Writes go through Utils.ExecuteSQLTransaction or an
 * explicit transaction. Removing or replacing a component first copies its current row into
 * history, so past lifetimes stay queryable after the live row is deleted or reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using serverlib;
using serverlib.Users.Roles;
using serverlib.Users;

namespace serverlib.MTBF
{
	/// <summary>
	/// Static operations keyed by kiosk id; permission is always checked for the project that owns
	/// the kiosk, not for the kiosk itself.
	/// </summary>
	public class Kiosk
	{
        #region MTBF 

        /// <summary>
        /// Gets the overview of the MTBF status for this kiosk
        /// </summary>
        /// <exception cref="TokenPermissionException"></exception>
        public static DataTable GetMTBFDeviceOverview(Int32 KioskId, Boolean includeHistoryItems, IDbConnection dbc, UserToken ut)
        {
            // The project id comes from a lookup on the kiosk id, and that lookup runs on dbc
            // before any permission decision can be made.
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbc), RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

            // The literal "KioskId" becomes the column name in the view query's WHERE clause.
            return Shared.GetMTBFDeviceOverview("KioskId", KioskId, includeHistoryItems, dbc);
        }

        /// <summary>
        /// Returns a MTBF_Kiosk_Comp array of the current MTBF components for the specified device
        /// </summary>
        public static MTBF.MTBF_Kiosk_Comp[] GetMTBFComponents(Int32 KioskId, IDbConnection dbConn, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbConn), RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

			// wasClosed records whether this method opened the connection, so a connection the
			// caller passed in already open is left open on return.
			bool wasClosed = false;
			if (dbConn.State != ConnectionState.Open)
			{
				dbConn.Open();
				wasClosed = true;
			}

			// The inner join supplies the display name; a component whose mtbf_name_id has no row
			// in tbl_mtbf_names is left out of the result.
			String query = String.Format("SELECT tbl_kiosk_mtbf.*, tbl_mtbf_names.mtbf_name FROM tbl_kiosk_mtbf "
											+ "INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id "
											+ "WHERE kiosk_id={0};", KioskId);
				
			DataTable CompDT = Utils.GetDataTable(query, dbConn);

			List<MTBF_Kiosk_Comp> retObjs = new List<MTBF_Kiosk_Comp>(CompDT.Rows.Count);
			//Load all existing rows, convert them to objects
			foreach (DataRow dr in CompDT.Rows)
			{
				MTBF_Kiosk_Comp tempObj = new MTBF_Kiosk_Comp();
				tempObj.CompId = Convert.ToInt32(dr["kiosk_mtbf_id"]);
				tempObj.Name = Convert.ToString(dr["mtbf_name"]);
				tempObj.Description = Convert.ToString(dr["mtbf_desc"]);
				tempObj.CurrentTime = Convert.ToInt64(dr["mtbf_time"]);
				tempObj.WarnTime = Convert.ToInt64(dr["mtbf_warn_time"]);
				tempObj.ErrTime = Convert.ToInt64(dr["mtbf_err_time"]);
				// Serial is read with 'as', so a database NULL becomes a null string instead of
				// going through Convert.
				tempObj.Serial = dr["serial"] as String;
				// client_managed is stored numerically; Convert.ToBoolean maps any nonzero value
				// to true.
				tempObj.ClientManaged = Convert.ToBoolean(dr["client_managed"]);
				tempObj.Timestamp = Convert.ToDateTime(dr["timestamp"]);
				retObjs.Add(tempObj);
			}

			if (wasClosed)
				dbConn.Close();

			return retObjs.ToArray();
		}

		/// <summary>
		/// Summarises retired entries of this kiosk per component name: min, average and max
		/// mtbf_time; a component that was never retired produces no row.
		/// </summary>
		public static MTBF.MTBF_Comp_Hist[] GetMTBFCompAvgHist(Int32 KioskId, IDbConnection dbConn, UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbConn), RoleAccessType.Project))
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

			bool wasClosed = false;
			if (dbConn.State != ConnectionState.Open)
			{
				dbConn.Open();
				wasClosed = true;
			}

			String query = "SELECT tbl_mtbf_names.mtbf_name, MIN(mtbf_time) as MinTime, AVG(mtbf_time) as AvgTime, MAX(mtbf_time) as MaxTime "
						   + "FROM tbl_kiosk_mtbf_history "
						   + "INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf_history.mtbf_name_id = tbl_mtbf_names.mtbf_name_id "
						   + "WHERE kiosk_id={0} GROUP BY tbl_mtbf_names.mtbf_name";

			query = String.Format(query, KioskId);

			DataTable CompDT = Utils.GetDataTable(query, dbConn);

			List<MTBF_Comp_Hist> retObjs = new List<MTBF_Comp_Hist>(CompDT.Rows.Count);
			//Load all existing rows, convert them to objects
			foreach (DataRow dr in CompDT.Rows)
			{
				MTBF_Comp_Hist tempObj = new MTBF_Comp_Hist();
				tempObj.Name = Convert.ToString(dr["mtbf_name"]);
				tempObj.MinTime = Convert.ToInt64(dr["MinTime"]);
				// If the database returns a fractional average, Convert.ToInt64 rounds to nearest
				// with ties to even, e.g. 10.5 gives 10 and 11.5 gives 12.
				tempObj.AVGTime = Convert.ToInt64(dr["AvgTime"]);
				tempObj.MaxTime = Convert.ToInt64(dr["MaxTime"]);
				retObjs.Add(tempObj);
			}

			if (wasClosed)
				dbConn.Close();

			return retObjs.ToArray();
		}

        /// <summary>
        /// Upsert: a non-null CompId updates that row, null inserts a new row of type CompType. On
        /// update CompType and mtbf_time are left untouched, and the kiosk_id condition means a
        /// CompId of another kiosk changes nothing.
        /// </summary>
        public static void UpdateMTBFComp(Int32 KioskId, IDbConnection dbConn, Int32 CompType, MTBF.MTBF_Kiosk_Comp Comp, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbConn), RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

            List<TransactionCommand> cmds = new List<TransactionCommand>();
            if (Comp.CompId != null)
            {
                // The description is put between quotes here, while the serial is passed to
                // SmartFixStr with true and no quotes are added here; Convert.ToByte writes the
                // flag as 1 or 0.
                cmds.Add((String)String.Concat("UPDATE tbl_kiosk_mtbf SET mtbf_desc='", UtilityFunctions.SmartFixStr(Comp.Description, false), "',mtbf_warn_time=", Comp.WarnTime,
                    ", mtbf_err_time=", Comp.ErrTime, ", serial=", UtilityFunctions.SmartFixStr(Comp.Serial, true), ", client_managed=", Convert.ToByte(Comp.ClientManaged),
                    " WHERE kiosk_mtbf_id=", Comp.CompId, " AND kiosk_id=", KioskId, ";"));
            }
            else
            {
                // A new component starts with mtbf_time 0 and a timestamp of the current UTC time
                // in the sortable "s" format; that timestamp later becomes in_service_ts in
                // history.
                cmds.Add((String)String.Concat("INSERT INTO tbl_kiosk_mtbf (kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_warn_time, mtbf_err_time, serial, client_managed,timestamp) VALUES (",
                    KioskId, ",", CompType, ",0,'", UtilityFunctions.SmartFixStr(Comp.Description, false), "',", Comp.WarnTime, ",", Comp.ErrTime, ",", UtilityFunctions.SmartFixStr(Comp.Serial, true), ",",
                    Convert.ToByte(Comp.ClientManaged), ",'", DateTime.UtcNow.ToString("s"), "')"));
            }
            Utils.ExecuteSQLTransaction(cmds.ToArray(), dbConn);
        }

        /// <summary>
        /// Retires a component. The copy into history stamps mtbf_ts with now and in_service_ts
        /// with the row's timestamp. The copy must precede the delete, or there is nothing left to
        /// copy. Both commands are handed to ExecuteSQLTransaction together.
        /// </summary>
        public static void RemoveEntry(Int32 kMTBFid, IDbConnection dbConn, UserToken ut, Int32 KioskId)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbConn), RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

             Utils.ExecuteSQLTransaction(new List<TransactionCommand>() { 
                 (String)("INSERT INTO tbl_kiosk_mtbf_history (kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_ts, serial, in_service_ts) "+
                 "(SELECT kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, '" + DateTime.UtcNow.ToString("s") + "', serial, timestamp "+
                 "FROM tbl_kiosk_mtbf WHERE kiosk_mtbf_id="+kMTBFid+" AND kiosk_id="+KioskId+");"), 
                 (String)("DELETE FROM tbl_kiosk_mtbf WHERE kiosk_mtbf_id="+kMTBFid+" AND kiosk_id="+KioskId+";")
             }.ToArray(), dbConn);
        }

        /// <summary>
        /// Moves current mtbf entry to history and sets time to 0
        /// </summary>
        /// <param name="kMTBFid">The id of the MTBF component to reset</param>
        public static void ReplaceEntry(Int32 kMTBFid, IDbConnection dbConn, UserToken ut, Int32 KioskId)
        {
            // Replaces the component but keeps its existing serial.
            ReplaceEntry(kMTBFid, dbConn, ut, KioskId, false);
        }

		/// <summary>
		/// Replaces the entry.
		/// </summary>
		/// <param name="kMTBFid">The k MTBF id.</param>
		/// <param name="dbConn">The db conn.</param>
		/// <param name="ut">The ut.</param>
		/// <param name="KioskId">The kiosk id.</param>
		/// <param name="updateSerial">if set to <c>true</c> [update serial].</param>
		/// <param name="newSerial">The new serial.</param>
		public static void ReplaceEntry(Int32 kMTBFid, IDbConnection dbConn, UserToken ut, Int32 KioskId, Boolean updateSerial, String newSerial = null)
		{
			// Copies the current row into history, then resets mtbf_time to 0 and timestamp to
			// now, so the in-service period starts over with the same row id.
			if (!ut.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId, dbConn), RoleAccessType.Project))
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

			bool wasClosed = false;
			if (dbConn.State != ConnectionState.Open)
			{
				dbConn.Open();
				wasClosed = true;
			}

			// BeginTransaction needs the open connection; if anything throws before Commit,
			// disposing the transaction leaves the history copy and the reset uncommitted
			// together.
			using (var t = dbConn.BeginTransaction())
			{
				Utils.ExecuteNonQuery(("INSERT INTO tbl_kiosk_mtbf_history (kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_ts, serial, in_service_ts) " +
					"(SELECT kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, '" + DateTime.UtcNow.ToString("s") + "', serial, timestamp " +
					"FROM tbl_kiosk_mtbf WHERE kiosk_mtbf_id=" + kMTBFid + " AND kiosk_id=" + KioskId + ");"), t);
				// Only with updateSerial is the serial overwritten, and newSerial may be null, as
				// its default is.
				if (updateSerial)
				{
					Utils.ExecuteNonQuery(("UPDATE tbl_kiosk_mtbf SET mtbf_time=0, serial=" + UtilityFunctions.SmartFixStr(newSerial, true) + ",timestamp='" + DateTime.UtcNow.ToString("s") + "' WHERE kiosk_mtbf_id=" + kMTBFid + " AND kiosk_id=" + KioskId + ";"), t);
				}
				else
				{
					Utils.ExecuteNonQuery(("UPDATE tbl_kiosk_mtbf SET mtbf_time=0, timestamp='" + DateTime.UtcNow.ToString("s") + "' WHERE kiosk_mtbf_id=" + kMTBFid + " AND kiosk_id=" + KioskId + ";"), t);
				}
				t.Commit();
			}

			if (wasClosed)
				dbConn.Close();
        }
        #endregion
    }

    /// <summary>
    /// Holds the overview query shared by the kiosk-level and project-level classes, which differ
    /// only in the id column they filter on.
    /// </summary>
    static class Shared
    {
        public static DataTable GetMTBFDeviceOverview(String IdColumn, Int32 Id, Boolean includeHistoryItems, IDbConnection dbc)
        {
            Boolean wasClosed;
            // The assignment inside the condition both records and tests whether the connection
            // was closed; the finally block then closes it only in that case, even when the query
            // throws.
            if (wasClosed = dbc.State != ConnectionState.Open) dbc.Open();
            try
            {
                // Example: ("KioskId", 7, false) gives "SELECT * FROM vw_mtbf_unified WHERE
                // KioskId=7 AND OutTS IS NULL ORDER BY Name ASC, InTS DESC". With history items
                // the OutTS filter is dropped, and within a name the newest InTS comes first.
                String query = String.Format("SELECT * FROM vw_mtbf_unified WHERE {0}={1}{2} ORDER BY Name ASC, InTS DESC",IdColumn, Id, includeHistoryItems ? "" : " AND OutTS IS NULL");
                DataTable binDT = Utils.GetDataTable(query, dbc);
                return binDT;
            }
            finally
            {
                if (wasClosed)
                    dbc.Close();
            }
        }  
    }
}
