using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;

namespace SELVITEC
{
    public static partial class Globals
    {
        public static partial class UtilityFunctions
        {
            #region "GetKioskId"

            /// <summary>
            /// Finds the kiosk by kiosk and unit name within the named site. A kiosk the server does
            /// not know yet is registered in that site, in the project GetDefaultProjId picks for its
            /// names, with the platform of the current request, when the site still takes new kiosks;
            /// it gets the default releases as a kiosk made in the console does. Without a site name the kiosk is only
            /// looked up by its names, and only when AllowEmptySiteNames is set.
            /// </summary>
            static public int GetKioskId(String SiteName, String KioskName, String UnitName)
            {
                OdbcConnection DBConn = Globals.GlobalDBConn;
                bool noSite = String.IsNullOrEmpty(SiteName);

                if (noSite && !Settings.AllowEmptySiteNames)
                {
                    throw new Exception("No site name was given for kiosk '" + KioskName + " - " + UnitName + "'.");
                }

                String query = "SELECT tbl_kiosk.kiosk_id FROM tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID"
                    + " INNER JOIN tbl_site ON tbl_project.site_id = tbl_site.site_id WHERE tbl_kiosk.kiosk_name = ? AND tbl_kiosk.unit_name = ?"
                    + (noSite ? String.Empty : " AND tbl_site.site_name = ?") + " ORDER BY tbl_kiosk.kiosk_id";
                Object o = Scalar(DBConn, null, query, noSite ? new Object[] { KioskName, UnitName } : new Object[] { KioskName, UnitName, SiteName });
                if (o != null && o != DBNull.Value) return Convert.ToInt32(o);

                if (noSite)
                {
                    throw new Exception("Kiosk '" + KioskName + " - " + UnitName + "' is not registered and no site name was given.");
                }

                o = Scalar(DBConn, null, "SELECT site_id FROM tbl_site WHERE site_name = ? ORDER BY site_id", SiteName);
                if (o == null || o == DBNull.Value)
                {
                    throw new Exception("The site '" + SiteName + "' does not exist on the server.");
                }
                int siteId = Convert.ToInt32(o);

                // the site's settings for new kiosks: the time until which they may be created,
                // and the number of kiosks it may hold
                var site = new serverlib.Sites.SiteSettings(siteId, DBConn);
                if (DateTime.UtcNow >= site.AutoKioskCreateAllowedDateMax)
                {
                    throw new Exception("The site '" + SiteName + "' does not allow new kiosks to register.");
                }
                if (serverlib.Sites.UtilityFunctions.GetAllowedKiosksRemaining(siteId, DBConn) < 1)
                {
                    throw new Exception("The site '" + SiteName + "' holds as many kiosks as it may.");
                }
                int projectId = GetDefaultProjId(siteId, KioskName, UnitName);

                using (OdbcTransaction trans = DBConn.BeginTransaction())
                {
                    Scalar(DBConn, trans, "INSERT INTO tblDevice (vcDeviceGuid, ISiteId) VALUES (?, ?)", Guid.NewGuid().ToString(), siteId);
                    int deviceId = Convert.ToInt32(Scalar(DBConn, trans, "SELECT @@IDENTITY"));
                    Scalar(DBConn, trans, "INSERT INTO tbl_kiosk (device_id, kiosk_name, unit_name, project_ID, cur_rel_ID, download_rel_ID, active, Timestamp, Install_Date,"
                        + " Cur_KioskRevId, Dl_KioskRevId, Cur_SiteRevId, Dl_SiteRevId, platform_id, proj_desc) VALUES (?, ?, ?, ?, 0, 0, 1, ?, ?, 0, 0, 0, 0, ?, ?)",
                        deviceId, KioskName, UnitName, projectId, DateTime.Now, DateTime.Now, (int)Globals.CurrentClientPlatform, String.Empty);
                    int kioskId = Convert.ToInt32(Scalar(DBConn, trans, "SELECT @@IDENTITY"));
                    trans.Commit();

                    // as for a kiosk made in the console: the site's and project's default releases
                    serverlib.Kiosks.UtilityFunctions.UpdateDefaultContentByKioskId(kioskId, DBConn);

                    LogEvent("Kiosk '" + KioskName + " - " + UnitName + "' was registered in site '" + SiteName + "' (kiosk id " + kioskId + ", project id " + projectId + ").", System.Diagnostics.EventLogEntryType.Information);
                    return kioskId;
                }
            }

            /// <summary>
            /// Called by GetDefaultProjId when the site names no default project: the site's first
            /// project (the one it was created with) takes the kiosk. A site without projects sets ex.
            /// </summary>
            static public int InvalidDefaultProject(ref Exception ex, int siteId)
            {
                Object o = Scalar(Globals.GlobalDBConn, null, "SELECT MIN(Project_ID) FROM tbl_project WHERE site_id = ?", siteId);
                if (o == null || o == DBNull.Value)
                {
                    ex = new Exception("Site id " + siteId + " has no project to place new kiosks in.");
                    return 0;
                }
                return Convert.ToInt32(o);
            }

            /// <summary>
            /// The kiosk's time zone, or KioskTimeZone.Empty when it cannot be read.
            /// </summary>
            static internal KioskTimeZone GetTimeZoneOrEmpty(int KID)
            {
                try { return GetTimeZoneForKioskID(KID); }
                catch (Exception) { return KioskTimeZone.Empty; }
            }

            /// <summary>
            /// Runs one statement with positional ? parameters (null values are sent as NULL) and
            /// returns the first column of the first row, or null.
            /// </summary>
            static internal Object Scalar(OdbcConnection conn, OdbcTransaction trans, String query, params Object[] values)
            {
                using (var cmd = new OdbcCommand(query, conn, trans))
                {
                    for (int n = 0; n < values.Length; n++)
                    {
                        cmd.Parameters.AddWithValue("@p" + n, NullToDBNull(values[n]));
                    }
                    return cmd.ExecuteScalar();
                }
            }

            /// <summary>
            /// The columns a table has, read once and cached for 10 minutes, so handlers store only
            /// the values the database they run on has room for.
            /// </summary>
            static internal DataColumnCollection TableColumns(OdbcConnection conn, OdbcTransaction trans, String table)
            {
                var dt = GetCacheVar("SELVITEC_Columns_" + table) as DataTable;
                if (dt == null)
                {
                    dt = new DataTable(table);
                    using (var cmd = new OdbcCommand("SELECT * FROM " + table + " WHERE 1 = 0", conn, trans))
                    using (var da = new OdbcDataAdapter(cmd))
                    {
                        da.FillSchema(dt, SchemaType.Source);
                    }
                    SetCacheVar("SELVITEC_Columns_" + table, dt, DateTime.Now.AddMinutes(10));
                }
                return dt.Columns;
            }

            /// <summary>
            /// Inserts one row with the given values as parameters, leaving out the columns the table
            /// does not have. With returnId the new row's identity is returned, else 0.
            /// </summary>
            static internal int InsertRow(OdbcConnection conn, OdbcTransaction trans, String table, IDictionary<String, Object> values, bool returnId)
            {
                var cols = TableColumns(conn, trans, table);
                var use = values.Where(v => cols.Contains(v.Key)).ToList();
                Scalar(conn, trans, "INSERT INTO " + table + " (" + String.Join(", ", use.Select(v => v.Key)) + ") VALUES ("
                    + String.Join(", ", use.Select(v => "?")) + ")", use.Select(v => v.Value).ToArray());
                return returnId ? Convert.ToInt32(Scalar(conn, trans, "SELECT @@IDENTITY")) : 0;
            }
            #endregion

            #region "LornetixGetInsertId"

            /// <summary>
            /// Returns the id of a name in its name table, inserting the name first when the table
            /// does not hold it yet.
            /// </summary>
            static public int LornetixGetInsertId(OdbcTransaction xTrans, LornetixGetInsertNameType xType, string xValue, int? id1 = null)
            {
                String table, idCol, nameCol;
                switch (xType)
                {
                    case LornetixGetInsertNameType.hb_mon_dev_device_name: table = "tbl_heartbeat_mon_devices_name"; idCol = "hb_dev_name_id"; nameCol = "device_name"; break;
                    case LornetixGetInsertNameType.hb_mon_dev_valname: table = "tbl_heartbeat_mon_devices_valnames"; idCol = "hb_mon_dev_valname_id"; nameCol = "hb_mon_dev_valname"; break;
                    case LornetixGetInsertNameType.hb_addlinfo_property_name: table = "tbl_heartbeat_propertyname"; idCol = "hb_property_id"; nameCol = "property_name"; break;
                    case LornetixGetInsertNameType.hb_wmi_class_name: table = "tbl_heartbeat_wmi_classname"; idCol = "hb_wmi_class_id"; nameCol = "wmi_class_name"; break;
                    case LornetixGetInsertNameType.kiosk_stats_category: table = "tbl_kiosk_stats_category"; idCol = "stats_cat_id"; nameCol = "stats_cat_name"; break;
                    case LornetixGetInsertNameType.app_log_data_name: table = "tbl_app_log_data_name"; idCol = "app_log_data_name_id"; nameCol = "data_name"; break;
                    default: throw new ArgumentException("Unknown name type.", "xType");
                }

                Object o = Scalar(xTrans.Connection, xTrans, "SELECT " + idCol + " FROM " + table + " WHERE " + nameCol + " = ?", xValue);
                if (o != null && o != DBNull.Value) return Convert.ToInt32(o);

                Scalar(xTrans.Connection, xTrans, "INSERT INTO " + table + " (" + nameCol + ") VALUES (?)", xValue);
                return Convert.ToInt32(Scalar(xTrans.Connection, xTrans, "SELECT @@IDENTITY"));
            }
            #endregion
        }
    }
}
