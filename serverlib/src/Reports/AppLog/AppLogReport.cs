using System;
using System.Collections.Generic;
using System.Data;
using serverlib.Users.Roles;
using serverlib.Database;
using UtilityFunctions = serverlib.Database.UtilityFunctions;
using CS_Utility_Lib.Database;

namespace serverlib.Reports.AppLog
{
    /// <summary>
    /// Every public method checks the user token first and throws TokenPermissionException on
    /// denial, before any kiosk IDs are loaded.
    /// </summary>
    public static class AppLogReport
    {
        #region UtilityFunctions
        /// <summary>
        /// Get the name of the field based off the enum for kiosk timezone type
        /// </summary>
        /// <param name="ktt">The <see cref="KioskTimezoneType"/></param>
        /// <param name="convertInputToUTC"><c>true</c> if the search input should be converted to a UTC time</param>
        private static string GetFieldNameForKTT(KioskTimezoneType ktt, out bool convertInputToUTC)
        {
            // Check all of the combinations
            switch (ktt)
            {
                // Local timestamps are searched as given, with no conversion of the input dates.
                case KioskTimezoneType.KioskLocalTime:
                    convertInputToUTC = false;
                    return "log_ts_local";
                // UTC timestamps need the input dates converted to UTC so that both sides of the
                // comparison use the same clock.
                case KioskTimezoneType.KioskUTCTime:
                    convertInputToUTC = true;
                    return "log_ts_utc";

                // Any other value throws, so an enum member added later fails here until it is
                // mapped to a column.
                default:
                    throw new InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
            }
        }

        /// <summary>
        /// Get all of the log grup names from the data base for the passed in kiosks
        /// </summary>
        /// <param name="KIDS">The array of IDs of kiosks we are interested in</param>
        /// <param name="dbc">The <see cref="IDbConnection"/> that we will be using</param>
        /// <returns>A string array of the different group names for the defined apps</returns>
        private static string[] GetAppLogGroups(int[] KIDS, IDbConnection dbc)
        {
            // check the parent objets
            if (KIDS.Length < 1)
            {
                // With no kiosk IDs the IN list would be empty, which is invalid SQL, so an empty
                // array is returned without querying.
                return new string[0];
            }
            
            // create the query
            string query = string.Format("SELECT DISTINCT group_name FROM tbl_app_log WHERE kiosk_id IN ({0}) ORDER BY group_name", UtilityFunctions.ConvertIntArrayToCS(KIDS));
			// Names are collected in the order the query returns them.
			List<string> groups = new List<string>();

			// Query the data base
            using (DataTable dt = Utils.GetDataTable(query, dbc))
			{
				// Only the first column, group_name, is read; DISTINCT and ORDER BY in the query
				// already give one sorted entry per group.
				foreach (DataRow dr in dt.Rows)
				{
					// Add this item to the pot
					groups.Add(dr[0].ToString());
				}
			}

            // return the results
            return groups.ToArray();
        }

        /// <summary>
        /// Get the main body of a group report
        /// </summary>
        private static DataTable GetAppLogReport(int[] KIDS, string LogGroup, DateTime sd, DateTime ed, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // check the parameters
            if (KIDS.Length < 1)
            {
                // No kiosks gives null rather than an empty table, so callers of the report
                // methods must allow for a null result.
                return null;
            }

            // get the names of all of the fields in the database that we are interested in
            bool bConvertInputToUTC;
            // This also decides whether sd and ed are converted to UTC before being turned into
            // strings.
            string sTargetField = GetFieldNameForKTT(ktt, out bConvertInputToUTC);

            // check if we need to convert the start and end dates into UTC (if the user is in the corrent state)
            string sUTCStart = UtilityFunctions.GetStandardISODateTimeString(sd, UtilityFunctions.ISODateTimeMode.BeginingofDay, bConvertInputToUTC);
            // The start date is widened to the beginning of its day and the end date to the end of
            // its day, so a range with sd equal to ed covers one whole day.
            string sUTCEnd = UtilityFunctions.GetStandardISODateTimeString(ed, UtilityFunctions.ISODateTimeMode.EndofDay, bConvertInputToUTC);

            // Build up the query, we need to wrap the column names in quotes so that the ADO connection can auto detect the types
            string qapp;
            // SQL Server quotes identifiers with brackets and other databases with backticks; the
            // data names below become column aliases inside these quotes.
            string quote = (int)Settings.DataBaseType == (int)LORNETIXDatabaseType.DB_MSSQL ? "[" : "`";
            string unquote = (int)Settings.DataBaseType == (int)LORNETIXDatabaseType.DB_MSSQL ? "]" : "`";
            // SQL Server joins strings with +, the other database type with CONCAT, so the Kiosk
            // column reads as "kiosk_name::unit_name" on both.
            string ksqln = (int)Settings.DataBaseType == (int)LORNETIXDatabaseType.DB_MSSQL ? "(tbl_kiosk.kiosk_name + '::' + tbl_kiosk.unit_name) AS Kiosk" : "CONCAT(tbl_kiosk.kiosk_name,'::', tbl_kiosk.unit_name) AS Kiosk";

            // check which group we are querying for
            string subquery = LogGroup == null ? string.Empty : " AND tal.group_name = ?";

            // convert the list of KIDS to a CS
            string checkACSKIDchunk = UtilityFunctions.ConvertIntArrayToCS(KIDS);

            // form the outer shell
            qapp = "SELECT DISTINCT tbl_app_log_data_name.app_log_data_name_id, tbl_app_log_data_name.data_name FROM tbl_app_log_data_name INNER JOIN tbl_app_log_data ON tbl_app_log_data_name.app_log_data_name_id = tbl_app_log_data.app_log_data_name_id INNER JOIN tbl_app_log tal ON tbl_app_log_data.app_log_id = tal.app_log_id WHERE tal.kiosk_id IN ({0}){1}";
            // The group filter goes in as a ? parameter (ODBC binds by position), not as text, and is
            // left out entirely when LogGroup is null so that every group is included.
            qapp = string.Format(qapp, checkACSKIDchunk, subquery);

            // Query the data base
            using (DataTable dtQueryResult = GetLogGroupDataTable(qapp, LogGroup, dbc))
            {
                // create a new query to get the report
                qapp = string.Format("SELECT {0}, tal.{1} AS Time, tal.log_message AS Message, tal.log_ts_sort AS SORT", ksqln, sTargetField);

                // add the wrapped names
                int nLogDataNameId;
                // These are reused across loop passes and reassigned on each row.
                string sName;
                // Each distinct data name becomes one extra column, filled by a subquery per log
                // row; rows without a value for that name get null there.
                foreach (DataRow dr in dtQueryResult.Rows)
                {
                    // get the values
                    nLogDataNameId = System.Convert.ToInt32(dr["app_log_data_name_id"]);
                    // Values of this name will become a quoted column alias in the report query.
                    sName = dr["data_name"].ToString();

                    // escape the quotes in the name based on what kind of considerations are needed for the database
                    if ((int)Settings.DataBaseType == (int)LORNETIXDatabaseType.DB_MSSQL)
                    {
                        // A closing bracket inside a name is doubled so it cannot end the quoted
                        // alias early, for example "a]b" becomes "a]]b".
                        sName = sName.Replace("]", "]]");
                    }
                    else
                    {
                        // A backtick inside a name is doubled for the same reason, for example
                        // "a`b" becomes "a``b".
                        sName = sName.Replace("`", "``");
                    }

                    // append the name
                    qapp += string.Format(", (SELECT tald.data_value FROM tbl_app_log_data tald WHERE tald.app_log_id = tal.app_log_id AND tald.app_log_data_name_id = {0}) AS {2}{1}{3}", nLogDataNameId, sName, quote, unquote);
                }

                // Finish the header and create the inner
                qapp += " FROM tbl_app_log tal INNER JOIN " + "tbl_kiosk ON tal.kiosk_id = tbl_kiosk.kiosk_id ";
                // The date bounds are put into the SQL as quoted strings built from sd and ed,
                // while the group is bound as a parameter by GetLogGroupDataTable.
                qapp += string.Format("WHERE tal.kiosk_id IN ({0}) AND tal.{1} BETWEEN '{2}' AND '{3}'{4}", checkACSKIDchunk, sTargetField, sUTCStart, sUTCEnd, subquery);

                // return the report
                return GetLogGroupDataTable(qapp, LogGroup, dbc);
            }
        }

        /// <summary>
        /// Run a query that may filter on the log group, passing the group name as a parameter
        /// </summary>
        private static DataTable GetLogGroupDataTable(string query, string LogGroup, IDbConnection dbc)
        {
            // The command is disposed here, but the connection is not; it stays open and belongs
            // to the caller.
            using (IDbCommand cmd = dbc.CreateCommand())
            {
                cmd.CommandText = query;
                // Only add the parameter when the query has the group filter, which is exactly
                // when LogGroup is not null.
                if (LogGroup != null)
                {
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "@LogGroup";
                    p.DbType = DbType.String;
                    p.Value = LogGroup;
                    cmd.Parameters.Add(p);
                }

                DataTable dt = new DataTable();
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    // The DataTable is filled and the reader closed before returning, so no open
                    // reader is left on the connection.
                    dt.Load(reader);
                }
                return dt;
            }
        }
        #endregion UtilityFunctions

        /// <summary>
        /// Get all of the log grup names from the data base for the defined site
        /// </summary>
        /// <param name="SiteId">The ID of the site we are targeting</param>
        /// <param name="ut">The <see cref="UserToken"/> used to authenticate the user</param>
        /// <param name="dbc">The <see cref="IDbConnection"/> that we will be using</param>
        /// <returns>A string array of the different group names for the defined apps</returns>
		static public string[] GetSiteAppLogGroups(int SiteId, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewSiteAppLogReport, SiteId, RoleAccessType.Site ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this site
            int[] KIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true, dbc);

            // call the shared method
            return GetAppLogGroups(KIDS, dbc);
		}

        /// <summary>
        /// Get all of the log grup names from the data base for the defined group
        /// </summary>
        /// <param name="GroupId">The ID of the group we are targeting</param>
        /// <param name="ut">The <see cref="UserToken"/> used to authenticate the user</param>
        /// <param name="dbc">The <see cref="IDbConnection"/> that we will be using</param>
        /// <returns>A string array of the different group names for the defined apps</returns>
		static public string[] GetGroupAppLogGroups(int GroupId, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewGroupAppLogReport, GroupId, RoleAccessType.Group ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this group
            int[] KIDS = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, true, dbc);

            // call the shared method
            return GetAppLogGroups(KIDS, dbc);
        }

        /// <summary>
        /// Get all of the log grup names from the data base for the defined project
        /// </summary>
        /// <param name="ProjectId">The ID of the project we are targeting</param>
        /// <param name="ut">The <see cref="UserToken"/> used to authenticate the user</param>
        /// <param name="dbc">The <see cref="IDbConnection"/> that we will be using</param>
        /// <returns>A string array of the different group names for the defined apps</returns>
		static public string[] GetProjectAppLogGroups(int ProjectId, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewProjectKioskAppLogReport, ProjectId, RoleAccessType.Project ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this project
			int[] KIDS = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, true, dbc);

            // call the shared method
            return GetAppLogGroups(KIDS, dbc);
        }

        /// <summary>
        /// Get all of the log grup names from the data base for the defined kiosk
        /// </summary>
        /// <param name="KioskId">The ID of the kiosk we are targeting</param>
        /// <param name="ut">The <see cref="UserToken"/> used to authenticate the user</param>
        /// <param name="dbc">The <see cref="IDbConnection"/> that we will be using</param>
        /// <returns>A string array of the different group names for the defined apps</returns>
		static public string[] GetKioskAppLogGroups(int KioskId, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewProjectKioskAppLogReport, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId( KioskId, dbc), RoleAccessType.Project ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosk we should use
			int[] KIDS = {KioskId};

            // call the shared method
            return GetAppLogGroups(KIDS, dbc);
        }

		/// <summary>
		/// ShowInactiveKiosks is not passed on; the kiosk lookup is always called with true.
		/// </summary>
		static public DataTable GetSiteAppLogReport( int SiteId, bool ShowInactiveKiosks, string LogGroup, DateTime sd, DateTime ed, KioskTimezoneType ktt, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewSiteAppLogReport, SiteId, RoleAccessType.Site ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this site
			int[] KIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId( SiteId, true, dbc );

			// call the shared method
			return GetAppLogReport( KIDS, LogGroup, sd, ed, ktt, dbc );
		}

		/// <summary>
		/// ShowInactiveKiosks is not passed on; the kiosk lookup is always called with true.
		/// </summary>
		static public DataTable GetGroupAppLogReport( int GroupId, bool ShowInactiveKiosks, string LogGroup, DateTime sd, DateTime ed, KioskTimezoneType ktt, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewGroupAppLogReport, GroupId, RoleAccessType.Group ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this group
			int[] KIDS = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId( GroupId, true, dbc );

			// call the shared method
			return GetAppLogReport( KIDS, LogGroup, sd, ed, ktt, dbc );
		}

		/// <summary>
		/// ShowInactiveKiosks is not passed on; the kiosk lookup is always called with true.
		/// </summary>
		static public DataTable GetProjectAppLogReport( int ProjectId, bool ShowInactiveKiosks, string LogGroup, DateTime sd, DateTime ed, KioskTimezoneType ktt, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewProjectKioskAppLogReport, ProjectId, RoleAccessType.Project ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosks for this project
			int[] KIDS = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId( ProjectId, true, dbc );

			// call the shared method
			return GetAppLogReport( KIDS, LogGroup, sd, ed, ktt, dbc );
		}

		/// <summary>
		/// Permission is checked against the project that owns the kiosk, using the project kiosk
		/// report permission.
		/// </summary>
		static public DataTable GetKioskAppLogReport( int KioskId, bool ShowInactiveKiosks, string LogGroup, DateTime sd, DateTime ed, KioskTimezoneType ktt, UserToken ut, IDbConnection dbc )
		{
			// check the permissions
			if ( !ut.DoesTokenAllow( RolePerms.ViewProjectKioskAppLogReport, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId( KioskId, dbc), RoleAccessType.Project ) )
			{
				// Access denied
				throw new TokenPermissionException("The user token provided does not have permission to perform this action.");
			}

			// Get the IDs of the kiosk we should use
			int[] KIDS = { KioskId };

			// call the shared method
			return GetAppLogReport( KIDS, LogGroup, sd, ed, ktt, dbc );
		}
    }
}
