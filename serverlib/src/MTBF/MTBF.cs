/*
 * Defines the data carriers for MTBF components: a per-kiosk component record that can be loaded
 * by id, and a per-name min/average/max history summary.
 */
using System;
using System.Data;
using CS_Utility_Lib.Attributes.Database;
using CS_Utility_Lib.Database;
using serverlib.Users.Roles;
using serverlib.Database;
using serverlib.Kiosks;

namespace serverlib.MTBF {
    /// <summary>
    /// One MTBF component; the group and site readers fill it as an averaged entry with CompId
    /// null, while GetById fills it from one stored row.
    /// </summary>
    public class MTBF_Kiosk_Comp {
        #region Public Properties
        /// <summary>
        /// CompId, Name and CurrentTime can be set only inside this assembly; the other fields are
        /// publicly settable, as AddMTBFComp reads them from its input.
        /// </summary>
        public int? CompId { get; internal set; }
        public string Name { get; internal set; }
        public Int64 CurrentTime { get; internal set; }
        public Int64 WarnTime { get; set; }
        public Int64 ErrTime { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public bool ClientManaged { get; set; }
        public DateTime Timestamp { get; set; }
        #endregion

        #region static functions
        /// <summary>
        /// Returns a default object rather than null when no row matches, so a miss shows as CompId
        /// being null.
        /// </summary>
        public static MTBF_Kiosk_Comp GetById(int CompId, IDbConnection dbConn) {
            MTBF_Kiosk_Comp retComp = new MTBF_Kiosk_Comp();

            bool opened = false;
            if (dbConn.State != ConnectionState.Open) {
                dbConn.Open();
                opened = true;
            }

            string sel = string.Format("SELECT tbl_kiosk_mtbf.*, tbl_mtbf_names.mtbf_name FROM tbl_kiosk_mtbf INNER JOIN tbl_mtbf_names ON " +
                                       "tbl_kiosk_mtbf.mtbf_name_id = tbl_mtbf_names.mtbf_name_id WHERE kiosk_mtbf_id={0};", CompId);
            DataTable dr = CS_Utility_Lib.Database.Utils.GetDataTable(sel, dbConn);
            if (dr.Rows.Count > 0) {
                retComp.CompId = Convert.ToInt32(dr.Rows[0]["kiosk_mtbf_id"]);
                retComp.Name = Convert.ToString(dr.Rows[0]["mtbf_name"]);
                retComp.CurrentTime = Convert.ToInt64(dr.Rows[0]["mtbf_time"]);
                retComp.Description = Convert.ToString(dr.Rows[0]["mtbf_desc"]);
                retComp.ErrTime = Convert.ToInt64(dr.Rows[0]["mtbf_err_time"]);
                retComp.WarnTime = Convert.ToInt64(dr.Rows[0]["mtbf_warn_time"]);
                // 'as string' yields null for a DBNull serial, whereas Convert.ToString gives an
                // empty string and the numeric, boolean and date conversions throw on DBNull.
                retComp.Serial = dr.Rows[0]["serial"] as string;
                retComp.ClientManaged = Convert.ToBoolean(dr.Rows[0]["client_managed"]);
                retComp.Timestamp = Convert.ToDateTime(dr.Rows[0]["timestamp"]);
            }

            if (opened) {
                dbConn.Close();
            }

            return retComp;
        }
        #endregion // static functions
    }

    /// <summary>
    /// Per-name summary filled by GetMTBFCompAvgHist with the smallest, mean and largest mtbf_time
    /// from history rows; setters are assembly-internal.
    /// </summary>
    public class MTBF_Comp_Hist {
        #region Public Properties
        public string Name { get; internal set; }
        public Int64 MinTime { get; internal set; }
        public Int64 AVGTime { get; internal set; }
        public Int64 MaxTime { get; internal set; }
        #endregion
    }
}//end namespace
