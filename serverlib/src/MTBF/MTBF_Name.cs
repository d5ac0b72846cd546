/*
 * Loads and saves one named record in tbl_mtbf_names that belongs to a site. Save checks the
 * caller's token for EditMTBFComponentTypes on that site, then issues an UPDATE when NameId is set
 * or an INSERT when it is null. GetById fills a new instance from one row and leaves the supplied
 * connection in the open or closed state it was given in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CS_Utility_Lib.Database;
using System.Data.SqlClient;
using serverlib.Users.Roles;

namespace serverlib.MTBF
{
    public class MTBF_Name
    {
        

        /* || Variables || Public: ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */

        public int? NameId { get; internal set; }

        public string Name { get; set; }

        /// <summary>
        /// Only the int constructor or GetById sets this, and Save needs it.
        /// </summary>
        private int? SiteId { get; set; }
        /* || ||||||||||||| || */


        public MTBF_Name()
        {
            // An instance built this way has no site, so Save throws unless it was loaded through
            // GetById.
            this.NameId = null;
            this.SiteId = null;
        }

        public MTBF_Name(int SiteId)
        {
            this.NameId = null;
            this.SiteId = SiteId;
        }

        public void Save(UserToken ut)
        {
            if (!SiteId.HasValue) throw new ArgumentNullException("SiteId", "SiteId cannot be null, was MTBF_Name(SiteId) called?");
            
            // Permission is checked against this record's own site.
            if (!ut.DoesTokenAllow(RolePerms.EditMTBFComponentTypes, this.SiteId.Value, RoleAccessType.Site))
                throw new TokenPermissionException();

            var SQL = new List<TransactionCommand>();
            {
                // insert / update
                if (NameId.HasValue)
                {
                    // An update changes only the name; site_id is left as stored.
                    SQL.Add("UPDATE tbl_mtbf_names SET " +
                        "mtbf_name='" + serverlib.Database.UtilityFunctions.SmartFixStr(Name, false) + "' " +
                        "WHERE mtbf_name_id=" + NameId.Value.ToString());
                }
                else
                {
                    SQL.Add("INSERT INTO tbl_mtbf_names (mtbf_name, site_id) VALUES(" +
                        "'" + serverlib.Database.UtilityFunctions.SmartFixStr(this.Name, false) + "', " +
                        this.SiteId.Value.ToString() + ")");
                }

                // The single statement runs as a transaction on a connection obtained from
                // GetDBConnection, not on any connection the caller holds.
                Utils.ExecuteSQLTransaction(SQL.ToArray(), serverlib.Database.UtilityFunctions.GetDBConnection());
            }

        }

        public static MTBF_Name GetById(int NameId, IDbConnection dbConn)
        {
            // When no row matches, the caller gets an instance with NameId null, not null.
            MTBF_Name ret = new MTBF_Name();
            bool bClose = false;
            if (dbConn.State != ConnectionState.Open)
            {
                dbConn.Open();
                // Records that the connection was opened here, so only then is it closed at the
                // end.
                bClose = true;
            }

            string SQL = string.Format("SELECT * FROM tbl_mtbf_names WHERE mtbf_name_id={0};", NameId);
            DataTable dt = Utils.GetDataTable(SQL, dbConn);

            if (dt.Rows.Count > 0)
            {
                ret.NameId = Convert.ToInt32(dt.Rows[0]["mtbf_name_id"]);
                ret.Name = Convert.ToString(dt.Rows[0]["mtbf_name"]);
                ret.SiteId = Convert.ToInt32(dt.Rows[0]["site_id"]);
            }

            if (bClose) dbConn.Close();
            return ret;
        }

    }
}
