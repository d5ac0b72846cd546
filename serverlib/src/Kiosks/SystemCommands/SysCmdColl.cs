using System;
using System.IO;
using System.Data;
using System.Collections;

namespace serverlib.Kiosks.SystemCommands
{
    /// <summary>
    /// Contains a single command item.
    /// </summary>
    public partial class CmdItem
    {
        private int id;
        private string desc;
        private string cmnd;
        private string file;
        private bool _isShipped;
        private bool _isServerWideCmd;
        private int _siteId;

        /// <summary>
        /// Initializes a new instance of the CmdItem class.
        /// </summary>
        public CmdItem()
        {
            this.id = 0;
            this.desc = string.Empty;
            this.cmnd = string.Empty;
            this.file = string.Empty;
            this.IsShipped = false;
            this.IsServerWideCmd = false;
            this.SiteId = 0;
        } // END constructor

        /// <summary>
        /// Initializes a new instance of the CmdItem class, loading values from the system command table.
        /// </summary>
        /// <param name="SysCmdID">The SysCmdId of the command to load.</param>
        public CmdItem(int SysCmdID) : this() { Load(SysCmdID); }

        /// <summary>
        /// Finalizes the current instance of CmdItem.
        /// </summary>
        ~CmdItem()
        {
            this.id = 0;
            this.desc = null;
            this.cmnd = null;
            this.file = null;
        } // END destructor

        public int CmdId { get { return this.id; } set { this.id = value; } }
        public string Description { get { return this.desc; } set { this.desc = value; } }
        public string Command { get { return this.cmnd; } set { this.cmnd = value; } }
        public string Filename { get { return this.file; } set { this.file = value; } }

        public int SiteId { get { return _siteId; } set { _siteId = value; } }
        public bool IsShipped { get { return _isShipped; } set { _isShipped = value; } }
        public bool IsServerWideCmd { get { return _isServerWideCmd; } set { _isServerWideCmd = value; } }

        /// <summary>
        /// Throws unless the user may configure the command: a command of a site needs that site's
        /// permission; a server-wide one needs the server permission and that of the site worked in.
        /// </summary>
        private static void CheckConfigPermission(Users.Roles.UserToken ut, bool ServerWide, int CmdSiteId, int SiteId)
        {
            if (ServerWide)
            {
                if (!ut.DoesTokenAllow(Users.Roles.RolePerms.ConfigAllSysCmds, 0, Users.Roles.RoleAccessType.Server))
                    throw new Users.Roles.TokenPermissionException("You do not have permission to configure server-wide system commands.");
            }

            if (!ut.DoesTokenAllow(Users.Roles.RolePerms.ConfigSiteSysCmds, (ServerWide) ? SiteId : CmdSiteId, Users.Roles.RoleAccessType.Site))
                throw new Users.Roles.TokenPermissionException("You do not have permissions to configure system commands on this Site.");
        }

        /// <summary>
        /// Deletes a command from the system.
        /// </summary>
        /// <param name="ut">The UserToken of the current user.</param>
        /// <param name="SysCmdID">The SysCmdId of the command to delete.</param>
        /// <param name="SiteId">The SiteID of the command to delete.</param>
        /// <param name="SysCmdDir">The directory where the command file will be stored.</param>
        public static void Delete(Users.Roles.UserToken ut, int SiteId, int SysCmdID, string SysCmdDir)
        {
            CmdItem myCmd = new CmdItem(SysCmdID);
         
            CheckConfigPermission(ut, myCmd.IsServerWideCmd, myCmd.SiteId, SiteId);

            string sql = "delete from tbl_syscmd where syscmd_id = " + SysCmdID.ToString();
            if (!SysCmdDir.EndsWith(@"\")) SysCmdDir += @"\";
            string file = SysCmdDir + myCmd.Filename;

            using (IDbConnection myConn = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                myConn.Open();
                using (IDbTransaction myTran = myConn.BeginTransaction())
                {
                    try
                    {
                        CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, myTran);
                        if (File.Exists(file)) File.Delete(file);
                        myTran.Commit();
                    }
                    catch (Exception)
                    {
                        myTran.Rollback();
                        throw;
                    }
                } // END using
            }
        } // END Delete()

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="ut">The UserToken of the current user.</param>
        /// <param name="Description">The description of the command.</param>
        /// <param name="Filename">The filename of the command.</param>
        /// <param name="Command">The command to run.</param>
        /// <returns>The CmdItem, populated if successful.</returns>
        /// <remarks>After creating this command, you must still upload the file.</remarks>
        public static CmdItem CreateNew(Users.Roles.UserToken ut, int SiteId, string Description, string Filename, string Command, bool ServerWide, int SiteID)
        {
            CheckConfigPermission(ut, ServerWide, SiteID, SiteId);

            string sql = "insert into tbl_syscmd (syscmd_desc, syscmd_file, syscmd_command, site_id, isShipped) values ('" + serverlib.Database.UtilityFunctions.SmartFixStr(Description, false) + "', '" + serverlib.Database.UtilityFunctions.SmartFixStr(Filename, false) + "', '" + serverlib.Database.UtilityFunctions.SmartFixStr(Command, false) + "', ";
            sql += ((ServerWide) ? "NULL" : SiteID.ToString()) + ", 0)";

            System.Data.Odbc.OdbcConnection myConn = serverlib.Database.UtilityFunctions.GetDBConnection();
            myConn.Open();
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, myConn);
            object newKey = serverlib.Database.UtilityFunctions.GetLastIdentity(ref myConn);
            myConn.Close();
            myConn = null;

            CmdItem newCmd = new CmdItem(Convert.ToInt32(newKey));
            return newCmd;
        } // END CreateNew

        /// <summary>
        /// Writes any changes to the command to the database.
        /// </summary>
        /// <param name="ut">The UserToken of the current user.</param>
        public void Save(Users.Roles.UserToken ut, int SiteId)
        {
            CheckConfigPermission(ut, this.IsServerWideCmd, this.SiteId, SiteId);

            if (this.CmdId == 0) throw new Exception("The Command item has not yet been created. CreateNew() must be called first.");
            string sql = "update tbl_syscmd set syscmd_desc = '" + serverlib.Database.UtilityFunctions.SmartFixStr(this.Description, false) + "', syscmd_command = '" + serverlib.Database.UtilityFunctions.SmartFixStr(this.Command, false) + "', site_id = " + ((IsServerWideCmd) ? "NULL" : this.SiteId.ToString()) + " where syscmd_id = " + this.CmdId.ToString();

            System.Data.Odbc.OdbcConnection myConn = serverlib.Database.UtilityFunctions.GetDBConnection();
            try
            {
                myConn.Open();
                CS_Utility_Lib.Database.Utils.ExecuteNonQuery(sql, myConn);
            }
            finally
            {
                if (myConn != null) ((IDisposable)myConn).Dispose();
            }
        } // END Save()
    } // END class CmdItem

    /// <summary>
    /// Contains a collection of SystemCommand objects.
    /// </summary>
    public partial class CmdCollection
    {
        private ArrayList _collection;
        private ArrayList _deleted;

        System.Data.Odbc.OdbcConnection dbConn = serverlib.Database.UtilityFunctions.GetDBConnection();

        /// <summary>
        /// Initializes a new instance of the CmdCollection class.
        /// </summary>
        public CmdCollection()
        {
            _collection = new ArrayList();
            _deleted = new ArrayList();
        }
        /// <summary>
        /// Finalizes the current instance of CmdCollection.
        /// </summary>
        ~CmdCollection()
        {
            _collection.Clear();
            _collection = null;
            _deleted.Clear();
            _deleted = null;
        }

        /// <summary>
        /// Returns the number of items currently in the collection.
        /// </summary>
        public int Count { get { return _collection.Count; } }

        /// <summary>
        /// Adds a CmdItem to the collection.
        /// </summary>
        /// <param name="newItem">The CmdItem to add.</param>
        /// <returns>The index of the item, if successful, otherwise -1.</returns>
        public int Add(CmdItem newItem)
        {
            int index = -1;

            index = _collection.IndexOf(newItem);
            if (index > -1) return index;
            return _collection.Add(newItem);
        }

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        public void RemoveAt(int index)
        {
            if (((CmdItem)_collection[index]).CmdId != 0) _deleted.Add((CmdItem)_collection[index]);
            _collection.RemoveAt(index);
        }

        public void Load() { Load(0, true, false); }

        public DataTable getCommandsDT()
        {
            DataTable myDT = new DataTable("KioskCmdCollection");
            DataRow myDR = null;
            CmdItem myCmd = null;

            myDT.Columns.Add("CmdId", typeof(int));
            myDT.Columns.Add("Description", typeof(string));
            myDT.Columns.Add("Command", typeof(string));
            myDT.Columns.Add("Filename", typeof(string));
            myDT.Columns.Add("ServerWide", typeof(bool));

            for (int i = 0; i < _collection.Count; i++)
            {
                myDR = myDT.NewRow();
                myCmd = (CmdItem)_collection[i];

                myDR["CmdId"] = myCmd.CmdId;
                myDR["Description"] = myCmd.Description;
                myDR["Command"] = myCmd.Command;
                myDR["Filename"] = myCmd.Filename;
                myDR["ServerWide"] = myCmd.IsServerWideCmd;

                myDT.Rows.Add(myDR);
                myDR = null;
            } // END for

            return myDT;
        } // END method
    } // END class CmdCollection
} // END namespace serverlib.Kiosks.SystemCommands
