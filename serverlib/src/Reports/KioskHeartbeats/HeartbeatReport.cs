using System;
using System.Data;

using CS_Utility_Lib.Database;

using serverlib.Kiosks;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Users.Roles;
using serverlib.Users;
using serverlib.Database;

namespace serverlib.Reports.KioskHeartbeats
{
    /// <summary>
    /// This class exposes functions pertaining to the retrieval of heatbeat data for individual kiosks
    /// </summary>
    public class HeartbeatReport
    {
        /// <summary>
        /// Maps the timezone choice to the heartbeat column used to filter and order the range; any
        /// other value throws, so a new KioskTimezoneType member needs a case here.
        /// </summary>
        public static string GetFieldNameForKTT(KioskTimezoneType ktt)
        {
            switch (ktt)
            {
                case KioskTimezoneType.KioskLocalTime:
                    return "kiosk_timestamp_local";
                case KioskTimezoneType.ServerLocalTime:
                    return "server_timestamp";
                default:
                    throw new System.InvalidTimeZoneException("An unsupported datetime timezone type was passed to the method");
            }
        }

        /// <summary>
        /// Overloads without a timezone type default to server local time.
        /// </summary>
        public static DataTable GetHeartbeatsForKioskDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, bool InsertNulls)
        {
            return GetHeartbeatsForKioskDS(ut, KioskID, StartDate, EndDate, InsertNulls, KioskTimezoneType.ServerLocalTime);
        }

        public static DataTable GetHeartbeatsForKioskDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, bool InsertNulls, IDbConnection dbc)
        {
            return GetHeartbeatsForKioskDS(ut, KioskID, StartDate, EndDate, InsertNulls, KioskTimezoneType.ServerLocalTime, dbc);
        }

        public static DataTable GetHeartbeatsForKioskDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, bool InsertNulls, KioskTimezoneType ktt)
        {
            // The connection is opened here and disposed after the table is filled, so callers
            // passing their own connection must open it themselves.
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetHeartbeatsForKioskDS(ut, KioskID, StartDate, EndDate, InsertNulls, ktt, dbc);
            }
        }

        /// <summary>
        /// Retrieves a dataset of heartbeats received by a certain kiosk
        /// </summary>
        /// <param name="ut">The User Token</param>
        /// <param name="KioskID">The ID of the kiosk to retrieve heartbeats for</param>
        /// <param name="StartDate">The Start Date of the range of heartbeats to retrieve</param>
        /// <param name="EndDate">The End Date of the range of heartbeats to retrieve</param>
        /// <param name="InsertNulls">If True, empty rows are inserted for time where heartbeat is missing</param>
        /// <returns>Datatable containning all the heartbeats retrieved</returns>
        public static DataTable GetHeartbeatsForKioskDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, bool InsertNulls, KioskTimezoneType ktt, IDbConnection dbc)
        {
            // The permission check resolves the kiosk's project first, so an unknown kiosk ID
            // fails here before any heartbeat query runs.
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHeartbeats, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            DataTable dtHBs = null;

            string strSQL =
                SQLStrings.GetHeartbeatsForKioskSQL(StartDate, EndDate, KioskID, ktt);

            try
            {
                dtHBs = Utils.GetDataTable(strSQL, dbc);

                // Only the two-argument InsertNullRows is used, so gap rows are measured against
                // the current time and server_timestamp regardless of the timezone type.
                if (InsertNulls)
                {
                    InsertNullRows(ref dtHBs);
                }

                return dtHBs;

            }
            finally
            {
                dtHBs = null;
            }
        }

        /// <summary>
        /// The kiosk's heartbeats in the range with every column of tbl_heartbeat, newest first; with
        /// InsertNulls a row without heartbeat_id stands for each gap in which heartbeats were missed.
        /// </summary>
        public static DataTable GetHeartbeatsAndDetailsForKioskDS(UserToken ut, int KioskID, DateTime StartDate, DateTime EndDate, bool InsertNulls, KioskTimezoneType ktt)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHeartbeats, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                DataTable dtHBs = Utils.GetDataTable(SQLStrings.GetHeartbeatsAndDetailsForKioskSQL(StartDate, EndDate, KioskID, ktt), dbc);
                if (InsertNulls)
                {
                    InsertNullRows(ref dtHBs);
                }
                return dtHBs;
            }
        }

        /// <summary>
        /// Returns a dataset containing the details of individual heartbeats
        /// </summary>
        /// <param name="ut">The token to use for the request</param>
        /// <param name="HBID">The heartbeat ID to retrive details about</param>
        /// <returns>Dataset containing the details about the spec'd heartbeat ID</returns>
        public static DataTable GetHeartbeatDetailsDS(UserToken ut, int HBID)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return GetHeartbeatDetailsDS(ut, HBID, dbc);
            }
        }

        public static DataTable GetHeartbeatDetailsDS(UserToken ut, int HBID, IDbConnection dbc)
        {
            // Permission is resolved from heartbeat to kiosk to project, so details for a
            // heartbeat are visible only to users allowed on that kiosk's project.
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHeartbeats, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(serverlib.Kiosks.UtilityFunctions.GetKioskIDFromHBID(HBID)), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            DataTable dtHBs = null;

            // HBID is an int, so concatenating it cannot inject text into the query.
            string strSQL = "SELECT tbl_kiosk_timezone.timezone_disp_name, tbl_heartbeat.* " +
                "FROM tbl_heartbeat LEFT OUTER JOIN tbl_kiosk_timezone ON tbl_heartbeat.kiosk_timezone_id = tbl_kiosk_timezone.kiosk_timezone_id " +
                " WHERE heartbeat_id = " + HBID.ToString();

            try
            {
                dtHBs = Utils.GetDataTable(strSQL, dbc);

                return dtHBs;

            }
            finally
            {
                dtHBs = null;
            }
        }

        /// <summary>
        /// The WMI values a heartbeat carried (class, property, value), in the order they were sent.
        /// </summary>
        public static DataTable GetHeartbeatWMIDetailsDT(UserToken ut, int HBID)
        {
            return GetHeartbeatRowsDT(ut, serverlib.Kiosks.UtilityFunctions.GetKioskIDFromHBID(HBID),
                "SELECT c.wmi_class_name, p.property_name, a.value FROM tbl_heartbeat_addlinfo a " +
                "LEFT OUTER JOIN tbl_heartbeat_wmi_classname c ON a.hb_wmi_class_id = c.hb_wmi_class_id " +
                "LEFT OUTER JOIN tbl_heartbeat_propertyname p ON a.hb_property_id = p.hb_property_id " +
                "WHERE a.heartbeat_id = ? ORDER BY a.hb_addlinfo_id", HBID);
        }

        /// <summary>
        /// The monitored devices a heartbeat reported (id, name, status bits, type).
        /// </summary>
        public static DataTable GetDeviceListForHeartbeatID(UserToken ut, int HBID)
        {
            return GetHeartbeatRowsDT(ut, serverlib.Kiosks.UtilityFunctions.GetKioskIDFromHBID(HBID),
                "SELECT d.hb_mon_dev_id, n.device_name, d.device_status, d.device_type FROM tbl_heartbeat_mon_devices d " +
                "LEFT OUTER JOIN tbl_heartbeat_mon_devices_name n ON d.hb_dev_name_id = n.hb_dev_name_id " +
                "WHERE d.heartbeat_id = ? ORDER BY d.hb_mon_dev_id", HBID);
        }

        /// <summary>
        /// The name-value pairs one monitored device of a heartbeat reported.
        /// </summary>
        public static DataTable GetDeviceDetailsForHBDevID(UserToken ut, int HBDevID)
        {
            return GetHeartbeatRowsDT(ut, serverlib.Kiosks.UtilityFunctions.GetKioskIDFromHBDevID(HBDevID),
                "SELECT vn.hb_mon_dev_valname, v.hb_mon_dev_value FROM tbl_heartbeat_mon_devices_vals v " +
                "LEFT OUTER JOIN tbl_heartbeat_mon_devices_valnames vn ON v.hb_mon_dev_valname_id = vn.hb_mon_dev_valname_id " +
                "WHERE v.hb_mon_dev_id = ? ORDER BY v.hb_mon_dev_val_id", HBDevID);
        }

        /// <summary>
        /// Reads rows belonging to one heartbeat of the kiosk, when the token may view that kiosk's
        /// heartbeats (the same check as GetHeartbeatDetailsDS).
        /// </summary>
        private static DataTable GetHeartbeatRowsDT(UserToken ut, int KioskID, string SQL, int ID)
        {
            if (!ut.DoesTokenAllow(RolePerms.ViewKioskHeartbeats, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskID), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for viewing this report.");
            }

            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return serverlib.Database.UtilityFunctions.GetDataTableWithValues(dbc, SQL, ID);
            }
        }

        /// <summary>
        /// Will insert filler rows into the table of heartbeats to include notice of times which no heart beats were received
        /// </summary>
        /// <param name="StartDate">The date-time of the start of the interval being reported on</param>
        /// <param name="EndDate">The date-time of the end of the interval being reported on</param>
        /// <param name="tblIn">The table to insert the filler rows into</param>
        private static void InsertNullRows(DateTime StartDate, DateTime EndDate, ref DataTable tblIn)
        {
            // An empty or null table is left unchanged; the code below reads the last row and
            // would fail on an empty one.
            if (tblIn == null || tblIn.Rows.Count < 1)
            {
                return;
            }

            // Rows are expected newest first, so the last row is the oldest; a row at StartDate is
            // appended when the oldest heartbeat is later than StartDate, giving the loop a gap to
            // detect before it.
            if (tblIn.Rows[tblIn.Rows.Count - 1]["server_timestamp"] == null ||
                tblIn.Rows[tblIn.Rows.Count - 1]["server_timestamp"] == DBNull.Value ||
                Convert.ToDateTime(tblIn.Rows[tblIn.Rows.Count - 1]["server_timestamp"]) > StartDate)
            {
                DataRow dr = tblIn.NewRow();
                dr["server_timestamp"] = StartDate;
                dr["kiosk_timestamp_local"] = StartDate;
                // The appended start row borrows the interval of the oldest real row so the gap
                // check below has a value to use.
                dr["heartbeat_interval"] = Convert.ToInt32(tblIn.Rows[tblIn.Rows.Count-1]["heartbeat_interval"]);
                tblIn.Rows.Add(dr);
                dr = null;
            }

            // The first row is compared with EndDate; every other row with the newer row just
            // above it.
            for (int i = 0; i < tblIn.Rows.Count; i++)
            {
                DateTime TLHB;
                if (i == 0)
                {
                    TLHB = EndDate;
                }
                else
                {
                    TLHB = (DateTime)tblIn.Rows[i-1]["server_timestamp"];
                }

                DateTime TCurrHB = (DateTime)tblIn.Rows[i]["server_timestamp"];
                int HBI = Convert.ToInt32(tblIn.Rows[i]["heartbeat_interval"]);

                DateTime TMaxNextHB = CalcMaxNextHBTime(TCurrHB, HBI);

                // When the newer time is past the latest expected arrival, a filler row is
                // inserted above the current row at that deadline; i-- revisits the same row so
                // one gap can gain a filler per missed interval.
                if (TLHB > TMaxNextHB)
                {
                    DataRow dr = tblIn.NewRow();
                    dr["server_timestamp"] = TMaxNextHB;
                    if (tblIn.Rows[i]["kiosk_timestamp_local"] != null && tblIn.Rows[i]["kiosk_timestamp_local"] != DBNull.Value)
                    {
                        dr["kiosk_timestamp_local"] = CalcMaxNextHBTime((DateTime)tblIn.Rows[i]["kiosk_timestamp_local"], HBI);
                    }
                    dr["heartbeat_interval"] = HBI;
                    tblIn.Rows.InsertAt(dr, i);
                    dr = null;
                    i--;
                }
            }

        }

        /// <summary>
        /// Rows must be sorted newest first; the first row is compared with the current time so a
        /// kiosk that has gone silent shows a trailing gap.
        /// </summary>
        private static void InsertNullRows(ref DataTable tblIn)
        {
            for (int i = 0; i < tblIn.Rows.Count; i++)
            {
                DateTime TLHB;
                if (i == 0)
                {
                    DateTime DT = DateTime.Now;
                    TLHB = DT;
                }
                else
                {
                    TLHB = (DateTime)tblIn.Rows[i - 1]["server_timestamp"];
                }

                // A null server_timestamp or heartbeat_interval makes these conversions throw.
                DateTime TCurrHB = (DateTime)tblIn.Rows[i]["server_timestamp"];
                int HBI = Convert.ToInt32(tblIn.Rows[i]["heartbeat_interval"]);

                DateTime TMaxNextHB = CalcMaxNextHBTime(TCurrHB, HBI);

                if (TLHB > TMaxNextHB)
                {
                    DataRow dr = tblIn.NewRow();
                    dr["server_timestamp"] = TMaxNextHB;
                    if (tblIn.Rows[i]["kiosk_timestamp_local"] != null && tblIn.Rows[i]["kiosk_timestamp_local"] != DBNull.Value)
                    {
                        dr["kiosk_timestamp_local"] = CalcMaxNextHBTime((DateTime)tblIn.Rows[i]["kiosk_timestamp_local"], HBI);
                    }
                    // up_time on the filler row holds the count of missed heartbeats, not an
                    // uptime.
                    dr["up_time"] = CalcMissedHeartbeats(TCurrHB, TLHB, HBI);

                    // After inserting above row i, i++ moves back onto the row just checked so the
                    // next pass compares the following row with it; each gap therefore gets one
                    // filler row.
                    tblIn.Rows.InsertAt(dr, i);
                    i++;
                }
            }

        }

        /// <summary>
        /// Calculates a feasible expiration timeframe for a new heartbeat to be received, which will factor the heartbeat interval and delay settings
        /// </summary>
        /// <param name="LastHB">The date-time of the last hearbeat received</param>
        /// <param name="HBInterval">The projected/recorded heartbeat interval</param>
        /// <returns>The maximum time a new heartbeat should be considered late</returns>
        internal static DateTime CalcMaxNextHBTime(DateTime LastHB, int HBInterval)
        {
            // Grace is 10% of the interval but at least 3 minutes. Example: interval 15 gives
            // grace 3 and a deadline 18 minutes after LastHB; interval 60 gives grace 6 and 66
            // minutes.
            decimal MissedHBCoeff = new decimal(0.1) * HBInterval;

            if (MissedHBCoeff < 3)
            {
                MissedHBCoeff = 3;
            }

            MissedHBCoeff += HBInterval;
            return LastHB.AddMinutes((double)MissedHBCoeff);
        }

        /// <summary>
        /// This function calculates the number of heartbeats missed between a pair of heartbeats
        /// </summary>
        /// <param name="LastHeartbeat">The datetime of the last heartbeat received</param>
        /// <param name="NextHeartbeat">The datetime of the most recent heartbeat received</param>
        /// <param name="HeartbeatInterval">The default heartbeat interval set for the kiosk</param>
        private static int CalcMissedHeartbeats(DateTime LastHeartbeat, DateTime NextHeartbeat, int HeartbeatInterval)
        {
            try
            {
                // Returns -1 when the pair is out of order.
                if (LastHeartbeat > NextHeartbeat)
                    return -1;

                //Calculate the total number of minutes in the interval
                int HBDiff = Decimal.ToInt32(
                    Decimal.Truncate(
                        (decimal)TimeSpan.FromTicks(Convert.ToInt64(Math.Abs(NextHeartbeat.Ticks - LastHeartbeat.Ticks))).TotalMinutes
                    )
                );

                //Calculate the delay "Fudge factor"
                decimal MissedHBCoeff = new decimal(0.1) * HeartbeatInterval;

                //If the delay is below 3 minutes, assume 3 minutes (to ensure short intervals)
                if (MissedHBCoeff < 3)
                {
                    MissedHBCoeff = 3;
                }

                //Calculate average heartbeat time (interval length + fudge factor)
                MissedHBCoeff += HeartbeatInterval;

                //Calculate the number of missed heartbeats
                decimal HBNum = HBDiff / MissedHBCoeff;
                //In light of negative time calculations for some reason, prevent overflow from decimal--->integer cast
                if (HBNum > Int32.MaxValue)
                {
                    // Clamping keeps the decimal-to-int conversion from throwing; any other
                    // exception also yields -1.
                    HBNum = Int32.MaxValue;
                }

                return Decimal.ToInt32(Decimal.Truncate(HBNum));
            }
            catch (Exception)
            {
                //Handle possible overflow issues
                return -1;
            }
        }


    }


}
