/*
 * Gives project-wide MTBF figures and adds one component to every kiosk of a project. Permission
 * is checked directly against the project id: view permission for reads and edit permission for
 * the add. Current and historical values are grouped by component name over kiosks with active=1
 * only. The overview goes through Shared with the "ProjectId" column. The nested UtilityFunctions
 * lists active kiosks that have no MTBF rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib;
using serverlib.Users.Roles;
using serverlib.Users;

namespace serverlib.MTBF
{
	public class Project
    {
        #region MTBF 

        /// <summary>
        /// Retrieves the MTBF component overview
        /// </summary>
        /// <exception cref="TokenPermissionException"></exception>
        public static DataTable GetMTBFDeviceOverview(Int32 ProjectId, Boolean includeHistoryItems, IDbConnection dbc, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, ProjectId, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

            // Same view query as the kiosk version, filtered on the ProjectId column of the view.
            return Shared.GetMTBFDeviceOverview("ProjectId", ProjectId, includeHistoryItems, dbc);
        }

        /// <summary>
        /// Returns a MTBF_Kiosk_Comp array of the current MTBF components for the specified project
        /// </summary>
        public static MTBF.MTBF_Kiosk_Comp[] GetMTBFComponents(Int32 ProjectId, IDbConnection dbConn, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, ProjectId, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

			bool wasClosed = false;
			if (dbConn.State != ConnectionState.Open)
			{
				dbConn.Open();
				wasClosed = true;
			}

            // One row per component name, averaging current, warn and error times over active
            // kiosks. For example, kiosks at 100 and 300 give mtbf_time 200.
            String query = "SELECT tbl_mtbf_names.mtbf_name, AVG(tbl_kiosk_mtbf.mtbf_time) as mtbf_time, AVG(tbl_kiosk_mtbf.mtbf_warn_time) as mtbf_warn_time, "
                + " AVG(tbl_kiosk_mtbf.mtbf_err_time) as mtbf_err_time FROM tbl_kiosk_mtbf INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf.kiosk_id = tbl_kiosk.kiosk_id "
                + " INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id WHERE tbl_kiosk.active=1"
                + " AND project_id={0} GROUP BY tbl_mtbf_names.mtbf_name;";
            query = String.Format(query,ProjectId);

            DataTable CompDT = Utils.GetDataTable(query,dbConn);

            List<MTBF_Kiosk_Comp> retObjs = new List<MTBF_Kiosk_Comp>(CompDT.Rows.Count);
            //Load all existing rows, convert them to objects
            foreach (DataRow dr in CompDT.Rows)
            {
                MTBF_Kiosk_Comp tempObj = new MTBF_Kiosk_Comp();
                // An averaged row is not a single component, so CompId is null and Description
                // empty, while Serial, ClientManaged and Timestamp keep the object's defaults.
                tempObj.CompId = null;
                tempObj.Name = Convert.ToString(dr["mtbf_name"]);
                tempObj.Description = String.Empty;
                tempObj.CurrentTime = Convert.ToInt64(dr["mtbf_time"]);
                tempObj.WarnTime = Convert.ToInt64(dr["mtbf_warn_time"]);
                tempObj.ErrTime = Convert.ToInt64(dr["mtbf_err_time"]);
                retObjs.Add(tempObj);
            }
            
			if (wasClosed)
				dbConn.Close();
			
			return retObjs.ToArray();
        }

		public static MTBF.MTBF_Comp_Hist[] GetMTBFCompAvgHist(Int32 ProjectId, IDbConnection dbConn, UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.ViewProjectMTBFKioskCompStatus, ProjectId, RoleAccessType.Project))
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

			bool wasClosed = false;
			if (dbConn.State != ConnectionState.Open)
			{
				dbConn.Open();
				wasClosed = true;
			}

			// History is summarised only for kiosks that are active now, so retired entries of
			// deactivated kiosks are excluded.
			String query = "SELECT tbl_mtbf_names.mtbf_name, MIN(mtbf_time) as MinTime, AVG(mtbf_time) as AvgTime, MAX(mtbf_time) as MaxTime "
						   + "FROM tbl_kiosk_mtbf_history INNER JOIN tbl_kiosk ON tbl_kiosk_mtbf_history.kiosk_id = tbl_kiosk.kiosk_id "
						   + "INNER JOIN tbl_mtbf_names ON tbl_kiosk_mtbf_history.mtbf_name_id = tbl_mtbf_names.mtbf_name_id "
						   + "WHERE tbl_kiosk.active=1 AND project_id={0} GROUP BY tbl_mtbf_names.mtbf_name";
			
			query = String.Format(query, ProjectId);

			DataTable CompDT = Utils.GetDataTable(query, dbConn);

			List<MTBF_Comp_Hist> retObjs = new List<MTBF_Comp_Hist>(CompDT.Rows.Count);
			//Load all existing rows, convert them to objects
			foreach (DataRow dr in CompDT.Rows)
			{
				MTBF_Comp_Hist tempObj = new MTBF_Comp_Hist();
				tempObj.Name = Convert.ToString(dr["mtbf_name"]);
				tempObj.MinTime = Convert.ToInt64(dr["MinTime"]);
				tempObj.AVGTime = Convert.ToInt64(dr["AvgTime"]);
				tempObj.MaxTime = Convert.ToInt64(dr["MaxTime"]);
				retObjs.Add(tempObj);
			}

			if (wasClosed)
				dbConn.Close();

			return retObjs.ToArray();
		}

        public static void AddMTBFComp(Int32 ProjectId, IDbConnection dbConn, Int32 CompType, MTBF.MTBF_Kiosk_Comp Comp, UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectMTBFKioskComponents, ProjectId, RoleAccessType.Project))
                throw new TokenPermissionException("The user token provided does not have permission to perform this action.");

            // Unlike the other queries here, the kiosk list is fetched without dbConn.
            Int32[] KioskIds = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, false);

            List<TransactionCommand> cmds = new List<TransactionCommand>();
            // The INSERT text is built once with a {0} placeholder for the kiosk id; every kiosk
            // receives the same type, description, limits, serial, flag and timestamp, and
            // mtbf_time 0.
            String insPre = "INSERT INTO tbl_kiosk_mtbf (kiosk_id, mtbf_name_id, mtbf_time, mtbf_desc, mtbf_warn_time, mtbf_err_time,serial,client_managed,timestamp) VALUES ({0},"
                + CompType + ",0,'" + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Description, false) + "'," + Comp.WarnTime + "," + Comp.ErrTime + "," + serverlib.Database.UtilityFunctions.SmartFixStr(Comp.Serial, true) + ","
                + Convert.ToByte(Comp.ClientManaged).ToString() + ",'" + DateTime.UtcNow.ToString("s") + "')";
            // One INSERT per kiosk, all sent in one ExecuteSQLTransaction call; a project with no
            // kiosks yields an empty command array.
            foreach (Int32 KioskId in KioskIds)
                cmds.Add((String)String.Format(insPre, KioskId));

            Utils.ExecuteSQLTransaction(cmds.ToArray(), dbConn);
        }
        
        public class UtilityFunctions
        {
            /// <summary>
            /// Retrieves all of the device ids (of all device types) for the specified project id that have no MTBF entries
            /// </summary>
            public static Int32[] GetActiveKioskIdsForProjIdSansMTBFEntries(int ProjId, IDbConnection dbc)
            {
                // The LEFT JOIN keeps kiosks that have no MTBF rows, and COUNT of the joined id is
                // 0 only for them, so HAVING returns exactly those; active > 0 limits it to active
                // kiosks.
                String sql = "SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk " +
                             "LEFT JOIN tbl_kiosk_mtbf ON tbl_kiosk_mtbf.kiosk_id = tbl_kiosk.kiosk_id " +
                             " WHERE project_ID = " + ProjId.ToString() + " AND tbl_kiosk.active > 0 " +
                             " GROUP by tbl_kiosk.kiosk_id " +
                             " HAVING (Count(tbl_kiosk_mtbf.kiosk_mtbf_id) = 0);";
                
                // dbc is passed on as given and not opened here, and the DataTable is disposed
                // once its ids are copied into the array.
                using (DataTable SrcDT = Utils.GetDataTable(sql, dbc))
                {
                    List<Int32> retVal = new List<int>();
                    for (int i = 0; i < SrcDT.Rows.Count; i++)
                        retVal.Add(Convert.ToInt32(SrcDT.Rows[i]["kiosk_id"]));
                
                    return retVal.ToArray();
                }
            }
        }
        #endregion

    }
}
