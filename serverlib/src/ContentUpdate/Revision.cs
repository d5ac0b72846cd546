/*
 * Models content revisions (releases) owned by a group, a kiosk or a project, and the collection
 * of file-change rows that belongs to each revision. Each owner class records which link table and
 * columns tie it to a release and which tables hold current and download revision ids. It checks
 * that the link exists, then loads its change items. Create inserts a tbl_release row and its link
 * row, then constructs the object, which re-reads both. RevisionChangeItemCollection tracks
 * current items and removed saved items in memory until SaveItems writes every change to
 * tbl_release_det in one transaction.
 */
namespace serverlib.ContentUpdate
{
    using serverlib.Database;
    using serverlib.Users;
    using serverlib.Users.Roles;
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Odbc;
    using CS_Utility_Lib;

    /// <summary>
    /// Revision owned by a group. A group that is a site group is treated as a site: its permission
    /// checks and revision-tracking columns differ from those of an ordinary group.
    /// </summary>
    public class GroupRevision : Revision
    {
        /// <summary>
        /// Opens its own connection and transaction through the _Init chain below.
        /// </summary>
        public GroupRevision(int GID, int RevID)
        {
            this._Init(GID, RevID);
        }

        /// <summary>
        /// Caller supplies an open connection; a transaction is started on it and committed after
        /// loading.
        /// </summary>
        public GroupRevision(int GID, int RevID, IDbConnection dbc)
        {
            this._Init(GID, RevID, dbc);
        }

        /// <summary>
        /// Caller supplies the transaction, which is neither committed nor disposed here.
        /// </summary>
        public GroupRevision(int GID, int RevID, IDbTransaction dbt)
        {
            this._Init(GID, RevID, dbt);
        }

        private void _Init(int GID, int RevID)
        {
            // The connection is disposed when loading ends; the object keeps no connection
            // afterwards.
            using (IDbConnection connection = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                connection.Open();
                this._Init(GID, RevID, connection);
            }
        }

        private void _Init(int GID, int RevID, IDbConnection dbc)
        {
            // Commit runs only if loading succeeded; on an exception the transaction is disposed
            // without being committed.
            using (IDbTransaction transaction = dbc.BeginTransaction())
            {
                this._Init(GID, RevID, transaction);
                transaction.Commit();
            }
        }

        private void _Init(int GID, int RevID, IDbTransaction dbt)
        {
            // These four names match the table and columns that Create inserts into when it links
            // a group to a new release.
            this.MapTableName = "tbl_group_release";
            this.MapIDFieldName = "group_release_id";
            this.MapOwnerIDFieldName = "group_id";
            this.MapRevIDFieldName = "release_id";
            this.revid = RevID;
            this.ownerid = GID;
            // A group id and release id that are not paired in the link table are rejected before
            // any items are read. This is why Create must insert the link row before it constructs
            // the object.
            if (!UtilityFunctions.GroupIdLinkedToReleaseId(this.ownerid, this.revid, dbt))
            {
                throw new Exception("The specified group release id does not exist.");
            }
            // Site groups take their current and download revision ids from tbl_kiosk columns.
            // Ordinary groups use tbl_kiosk_grouprev and tbl_group instead.
            if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(this.ownerid, dbt))
            {
                this.CurRevTableName = "tbl_kiosk";
                this.CurRevFieldName = "Cur_SiteRevId";
                this.DlRevTableName = "tbl_kiosk";
                this.DlRevFieldName = "Dl_SiteRevId";
            }
            else
            {
                this.CurRevTableName = "tbl_kiosk_grouprev";
                this.CurRevFieldName = "Cur_GroupRevId";
                this.DlRevTableName = "tbl_group";
                this.DlRevFieldName = "Dl_GroupRevId";
            }
            // Change items are read inside the same transaction as the revision, so both come from
            // one consistent read.
            this.changeitems = new RevisionChangeItemCollection(RevID, dbt);
            this.Load(dbt);
        }

        public override void Save(UserToken ut)
        {
            // Site groups are checked for EditSiteRevisions on the owning site. Other groups are
            // checked for EditGroupContent on the group itself. The base save runs only after the
            // check passes.
            if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(this.ownerid))
            {
                if (!ut.DoesTokenAllow(RolePerms.EditSiteRevisions, serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(this.ownerid), RoleAccessType.Site))
                {
                    throw new TokenPermissionException("The user token provided does not have the necessary permissions for saving this revision.");
                }
            }
            else if (!ut.DoesTokenAllow(RolePerms.EditGroupContent, this.ownerid, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for saving this revision.");
            }
            base.Save(ut);
        }

        public override void Delete(UserToken ut)
        {
            // Same permission split as Save: the site-level right for site groups, the group right
            // otherwise.
            if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(this.ownerid))
            {
                if (!ut.DoesTokenAllow(RolePerms.EditSiteRevisions, serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(this.ownerid), RoleAccessType.Site))
                {
                    throw new TokenPermissionException("The user token provided does not have the necessary permissions for deleting this revision.");
                }
            }
            else if (!ut.DoesTokenAllow(RolePerms.EditGroupContent, this.ownerid, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for deleting this revision.");
            }
            base.Delete(ut);
        }

        /// <summary>
        /// Makes a new release for a group after the same permission check as Save. It returns a
        /// fully loaded GroupRevision, or throws TokenPermissionException before touching the
        /// database.
        /// </summary>
        public static GroupRevision Create(UserToken ut, int GroupId)
        {
            if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(GroupId))
            {
                if (!ut.DoesTokenAllow(RolePerms.EditSiteRevisions, serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(GroupId), RoleAccessType.Site))
                {
                    throw new TokenPermissionException("The user token provided does not have the necessary permissions for creating a revision in this site.");
                }
            }
            else if (!ut.DoesTokenAllow(RolePerms.EditGroupContent, GroupId, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for creating a revision in this group.");
            }
            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            // The LastUpdate text is built from the local clock in sortable ISO form, for example
            // 2001-02-03T04:05:06. The user id is embedded as an integer.
            OdbcCommand cmd = new OdbcCommand("INSERT INTO tbl_release (LastUpdate, user_id) VALUES('" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "', " + ut.UserID.ToString() + ")", dbc);
            dbc.Open();
            try
            {
                cmd.ExecuteNonQuery();
                // The identity is read on the same open connection as the insert, so it refers to
                // the tbl_release row just added.
                int relid = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbc));
                cmd.Dispose();
                cmd = null;
                // The link row ties the new release id to the group. The constructor on the next
                // line depends on it and throws without it.
                cmd = new OdbcCommand("INSERT INTO tbl_group_release (group_id, release_id) VALUES(" + GroupId.ToString() + ", " + relid.ToString() + ")", dbc);
                cmd.ExecuteNonQuery();
                // The constructor opens its own connection, so the new object is loaded
                // independently of dbc, which is closed in finally.
                return new GroupRevision(GroupId, relid);
            }
            finally
            {
                dbc.Close();
            }
        }
    }

    /// <summary>
    /// Revision owned by a single kiosk. Permission is granted through the kiosk's project rather
    /// than through the kiosk itself.
    /// </summary>
    public class KioskRevision : Revision
    {
        /// <summary>
        /// Unlike GroupRevision, this class has no connection or transaction overloads. The link
        /// check and the item load each open their own connection.
        /// </summary>
        public KioskRevision(int KID, int RevID)
        {
            
            this.MapTableName = "tbl_kiosk_release";
            this.MapIDFieldName = "kiosk_release_id";
            this.MapOwnerIDFieldName = "kiosk_id";
            this.MapRevIDFieldName = "release_id";
            // Both the current and the download revision ids live on tbl_kiosk, in kiosk-specific
            // columns.
            this.CurRevTableName = "tbl_kiosk";
            this.CurRevFieldName = "Cur_KioskRevId";
            this.DlRevTableName = "tbl_kiosk";
            this.DlRevFieldName = "Dl_KioskRevId";
            
            this.revid = RevID;
            this.ownerid = KID;

            // Throws if the kiosk and release are not linked in tbl_kiosk_release.
            if (!UtilityFunctions.KioskIdLinkedToReleaseId(this.ownerid, this.revid))
            {
                throw new Exception("The specified kiosk release id does not exist.");
            }
            
            this.changeitems = new RevisionChangeItemCollection(RevID);
            this.Load();
        }

        /// <summary>
        /// Checks EditProjectKioskRevisions on the project that owns the kiosk. It then inserts a
        /// release, takes its identity on the same connection, links it to the kiosk and loads the
        /// result.
        /// </summary>
        public static KioskRevision Create(UserToken ut, int KioskId)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for creating a revision in this kiosk's project.");
            }
            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand cmd = new OdbcCommand("INSERT INTO tbl_release (LastUpdate, user_id) VALUES('" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "', " + ut.UserID.ToString() + ")", dbc);
            dbc.Open();
            try
            {
                cmd.ExecuteNonQuery();
                int relid = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbc));
                cmd.Dispose();
                cmd = null;
                cmd = new OdbcCommand("INSERT INTO tbl_kiosk_release (kiosk_id, release_id) VALUES(" + KioskId.ToString() + ", " + relid.ToString() + ")", dbc);
                cmd.ExecuteNonQuery();
                // Construction re-validates the link that the previous insert created.
                return new KioskRevision(KioskId, relid);
            }
            finally
            {
                dbc.Close();
            }
        }

        public override void Save(UserToken ut)
        {
            // The project id is looked up from the kiosk each time, so the check follows the
            // kiosk's current project.
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(this.ownerid), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for saving this revision.");
            }
            base.Save(ut);
        }

        public override void Delete(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(this.ownerid), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for deleting this revision.");
            }
            base.Delete(ut);
        }
    }

    /// <summary>
    /// Revision owned by a project. Its revision-tracking columns are on tbl_kiosk, the same table
    /// KioskRevision uses but different columns.
    /// </summary>
    public class ProjectRevision : Revision
    {
        public ProjectRevision(int PID, int RevID)
        {

            this.MapTableName = "tbl_project_release";
            this.MapIDFieldName = "project_release_id";
            this.MapOwnerIDFieldName = "project_id";
            this.MapRevIDFieldName = "release_id";
            this.CurRevTableName = "tbl_kiosk";
            this.CurRevFieldName = "cur_rel_id";
            this.DlRevTableName = "tbl_kiosk";
            this.DlRevFieldName = "download_rel_id";
            
            this.revid = RevID;
            this.ownerid = PID;

            // Throws if the project and release are not linked in tbl_project_release.
            if (!UtilityFunctions.ProjectIdLinkedToReleaseId(this.ownerid, this.revid))
            {
                throw new Exception("The specified project release id does not exist.");
            }
           
            this.changeitems = new RevisionChangeItemCollection(RevID);
            this.Load();
        }

        /// <summary>
        /// Same sequence as the other Create methods: permission check, tbl_release insert,
        /// identity on the same connection, tbl_project_release link, then load.
        /// </summary>
        public static ProjectRevision Create(UserToken ut, int ProjectId)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for creating a revision in this project.");
            }
            OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand cmd = new OdbcCommand("INSERT INTO tbl_release (LastUpdate, user_id) VALUES('" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "', " + ut.UserID.ToString() + ")", dbc);
            dbc.Open();
            try
            {
                cmd.ExecuteNonQuery();
                int relid = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbc));
                cmd.Dispose();
                cmd = null;
                cmd = new OdbcCommand("INSERT INTO tbl_project_release (project_id, release_id) VALUES(" + ProjectId.ToString() + ", " + relid.ToString() + ")", dbc);
                cmd.ExecuteNonQuery();
                return new ProjectRevision(ProjectId, relid);
            }
            finally
            {
                dbc.Close();
            }
        }

        public override void Save(UserToken ut)
        {
            // The permission is checked directly against the owning project id.
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, this.ownerid, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for saving this revision.");
            }
            base.Save(ut);
        }

        public override void Delete(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, this.ownerid, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for deleting this revision.");
            }
            base.Delete(ut);
        }
    }

    public class RevisionLockedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the Exception class.
        /// </summary>
        public RevisionLockedException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the Exception class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RevisionLockedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// In-memory list of one revision's file-change items, plus a list of removed items that
    /// already exist in the database. SaveItems uses the second list to know which rows to delete.
    /// Nothing is written until SaveItems is called.
    /// </summary>
    public class RevisionChangeItemCollection
    {
        /// <summary>
        /// Holds only items whose RevisionItemID is above zero. Unsaved items removed from
        /// ItemArray are dropped without a trace.
        /// </summary>
        private ArrayList DelItemArray;
        private int _revid;
        private ArrayList ItemArray;

        /// <summary>
        /// Returns the new index. A non-zero id already present is rejected. A client directory and
        /// file name already present is also rejected. Items with id 0 skip the id check, so any
        /// number of unsaved items may be added as long as their paths differ.
        /// </summary>
        public int Add(RevisionChangeItem newitem)
        {
            if ((newitem.RevisionItemID != 0) && (this.IndexOf(newitem.RevisionItemID) > -1))
            {
                throw new Exception("An item with that id already exists at index " + this.IndexOf(newitem.RevisionItemID).ToString());
            }
            // The path check uses IndexOf in client mode: case-insensitive, with backslashes
            // trimmed. For example, an existing "Data\" with app.exe blocks a new "\data" with
            // APP.EXE.
            if (this.IndexOf(newitem.ClientDirectory, newitem.FileName, true) > -1)
            {
                throw new Exception("An item with that Client Directory and File Name already exists at index " + this.IndexOf(newitem.ClientDirectory, newitem.FileName, true));
            }
            return this.ItemArray.Add(newitem);
        }

        public void RemoveAt(int index)
        {
            // Only items already stored (id above zero) are remembered for deletion; new items
            // just disappear from the list.
            if (((RevisionChangeItem) this.ItemArray[index]).RevisionItemID > 0)
            {
                this.DelItemArray.Add(this.ItemArray[index]);
            }
            this.ItemArray.RemoveAt(index);
        }

        /// <summary>
        /// Counts items whose client directory equals clientpath, ignoring case. Unlike IndexOf,
        /// backslashes are not trimmed, so "Data" and "Data\" are counted as different paths.
        /// </summary>
        public int ClientDestPathCount(string clientpath)
        {
            if (this.ItemArray.Count == 0)
            {
                return 0;
            }
            int num = 0;
            for (int i = 0; i < this.ItemArray.Count; i++)
            {
                if (string.Compare(((RevisionChangeItem) this.ItemArray[i]).ClientDirectory, clientpath, true) == 0)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Builds a display table with one row per item. The Index column holds the item's position
        /// in the collection, so a row can be mapped back to this[i] even after sorting.
        /// </summary>
        public DataTable GetFileListDT()
        {
            DataTable table = null;
            try
            {
                table = new DataTable("File List");
                table.Columns.Add("Index", typeof(int));
                table.Columns.Add("Path", typeof(string));
                table.Columns.Add("Rev", typeof(string));
                table.Columns.Add("Action", typeof(string));
                table.Columns.Add("Alpha", typeof(string));
                table.Columns.Add("Beta", typeof(string));
                table.Columns.Add("RelQA", typeof(string));
                for (int i = 0; i < this.Count; i++)
                {
                    DataRow row = table.NewRow();
                    row["Index"] = i;
                    // A slash is added only when the web path lacks one. "files/app" with x.exe
                    // gives "files/app/x.exe", and "files/app/" gives the same result.
                    row["Path"] = this[i].WebServerFilePath + (this[i].WebServerFilePath.EndsWith("/") ? string.Empty : "/") + this[i].FileName;
                    row["Rev"] = this[i].FileRevision;
                    row["Action"] = UtilityFunctions.GetUpdateCommandDesc(this[i].FileAction);
                    // Each QA user id is turned into a name with a separate lookup per row. An id
                    // of 0 is passed as loaded.
                    row["Alpha"] = serverlib.Users.UtilityFunctions.GetUserNameFromId(this[i].AlphaQAUID);
                    row["Beta"] = serverlib.Users.UtilityFunctions.GetUserNameFromId(this[i].BetaQAUID);
                    row["RelQA"] = serverlib.Users.UtilityFunctions.GetUserNameFromId(this[i].ReleaseQAUID);
                    table.Rows.Add(row);
                }
                // Only the DefaultView is sorted by path; the Rows collection keeps collection
                // order.
                table.DefaultView.Sort = "Path ASC";
                return table;
            }
            finally
            {
                try
                {
                    table.Dispose();
                }
                catch
                {
                }
                table = null;
            }
        }

        /// <summary>
        /// Returns the first position whose id matches, or -1. Because unsaved items all have id 0,
        /// IndexOf(0) finds the first unsaved item.
        /// </summary>
        public int IndexOf(int RevisionItemId)
        {
            for (int i = 0; i < this.ItemArray.Count; i++)
            {
                if (((RevisionChangeItem) this.ItemArray[i]).RevisionItemID == RevisionItemId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Matches the file name ignoring case. It then compares either the client directory with
        /// backslashes trimmed or the web server path with slashes trimmed, and returns the first
        /// match or -1. For example, with IsClient false, "/files/app/" matches a stored
        /// "files/app".
        /// </summary>
        public int IndexOf(string DirPath, string FileName, bool IsClient)
        {
            for (int i = 0; i < this.ItemArray.Count; i++)
            {
                if (string.Compare(((RevisionChangeItem) this.ItemArray[i]).FileName, FileName, true) == 0)
                {
                    if (IsClient)
                    {
                        string str2 = ((RevisionChangeItem) this.ItemArray[i]).ClientDirectory.Trim(new char[] { '\\' });
                        if (string.Compare(str2, DirPath.Trim(new char[] { '\\' }), true) != 0)
                        {
                            continue;
                        }
                    }
                    if (!IsClient)
                    {
                        string str3 = ((RevisionChangeItem) this.ItemArray[i]).WebServerFilePath.Trim(new char[] { '/' });
                        if (string.Compare(str3, DirPath.Trim(new char[] { '/' }), true) != 0)
                        {
                            continue;
                        }
                    }
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The three constructors differ only in how LoadItems gets its database access: its own
        /// connection, a supplied connection, or a supplied transaction.
        /// </summary>
        public RevisionChangeItemCollection(int RevisionId)
        {
            this._revid = RevisionId;
            this.ItemArray = new ArrayList();
            this.DelItemArray = new ArrayList();
            this.LoadItems();
        }

        public RevisionChangeItemCollection(int RevisionId, IDbConnection dbc)
        {
            this._revid = RevisionId;
            this.ItemArray = new ArrayList();
            this.DelItemArray = new ArrayList();
            this.LoadItems(dbc);
        }

        public RevisionChangeItemCollection(int RevisionId, IDbTransaction dbt)
        {
            this._revid = RevisionId;
            this.ItemArray = new ArrayList();
            this.DelItemArray = new ArrayList();
            this.LoadItems(dbt);
        }

        public void LoadItems()
        {
            using (IDbConnection connection = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                connection.Open();
                this.LoadItems(connection);
            }
        }

        /// <summary>
        /// Starts a transaction on the caller's open connection and commits it after reading.
        /// </summary>
        public void LoadItems(IDbConnection dbc)
        {
            using (IDbTransaction transaction = dbc.BeginTransaction())
            {
                this.LoadItems(transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Replaces the contents from the database. It clears both lists first, so any unsaved
        /// additions and pending deletions are discarded.
        /// </summary>
        public void LoadItems(IDbTransaction dbt)
        {
            this.ItemArray.Clear();
            this.DelItemArray.Clear();
            // Selects the rows whose ID column equals the revision id. The subquery adds
            // queue_count, the number of tbl_chksum_queue rows that reference each row's
            // Change_ID.
            DataTable table = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT *,(SELECT COUNT(chksum_queue_id) FROM tbl_chksum_queue WHERE release_det_id = tbl_release_det.Change_ID) AS queue_count FROM tbl_release_det WHERE ID = " + this._revid.ToString(), dbt);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                string serverUrl = string.Empty;
                if (table.Rows[i]["server_url"] != DBNull.Value)
                {
                    serverUrl = (string) table.Rows[i]["server_url"];
                }
                // A null filelength becomes -1. SaveItems turns a negative size back into NULL, so
                // a missing length survives a load-and-save round trip.
                long iFileLength = -1L;
                if (table.Rows[i]["filelength"] != DBNull.Value)
                {
                    iFileLength = Convert.ToInt64(table.Rows[i]["filelength"]);
                }
                string sChecksum = string.Empty;
                if (table.Rows[i]["checksum"] != DBNull.Value)
                {
                    sChecksum = (string) table.Rows[i]["checksum"];
                }
                // The row's Change_ID and ID columns are passed as the first two constructor
                // arguments below.
                int iRevId = Convert.ToInt32(table.Rows[i]["Change_ID"]);
                int iRevItemId = Convert.ToInt32(table.Rows[i]["ID"]);
                string sFilePath = string.Empty;
                if (table.Rows[i]["Local_Rev"] != DBNull.Value)
                {
                    sFilePath = (string) table.Rows[i]["Local_Rev"];
                }
                string sFileDescription = string.Empty;
                if (table.Rows[i]["Description"] != DBNull.Value)
                {
                    sFileDescription = (string) table.Rows[i]["Description"];
                }
                // Null QA and user ids default to 0.
                int iAlphaUID = 0;
                if (table.Rows[i]["QA_Init_Alpha_user_id"] != DBNull.Value)
                {
                    iAlphaUID = Convert.ToInt32(table.Rows[i]["QA_Init_Alpha_user_id"]);
                }
                int iBetaUID = 0;
                if (table.Rows[i]["QA_Init_Beta_user_id"] != DBNull.Value)
                {
                    iBetaUID = Convert.ToInt32(table.Rows[i]["QA_Init_Beta_user_id"]);
                }
                int iRelQAUID = 0;
                if (table.Rows[i]["QA_Init_Rel_user_id"] != DBNull.Value)
                {
                    iRelQAUID = Convert.ToInt32(table.Rows[i]["QA_Init_Rel_user_id"]);
                }
                int iUserId = 0;
                if (table.Rows[i]["user_id"] != DBNull.Value)
                {
                    iUserId = Convert.ToInt32(table.Rows[i]["user_id"]);
                }
                string sFileName = string.Empty;
                if (table.Rows[i]["Filename"] != DBNull.Value)
                {
                    sFileName = (string) table.Rows[i]["Filename"];
                }
                string clientDirectory = string.Empty;
                if (table.Rows[i]["client_path"] != DBNull.Value)
                {
                    clientDirectory = (string) table.Rows[i]["client_path"];
                }
                // A null command, or text that names no UpdateCommand string value (compared
                // ignoring case), falls back to Copy.
                UpdateCommand iAction = UpdateCommand.Copy;
                if ((table.Rows[i]["command"] != DBNull.Value) && System.StringEnum.IsStringDefined(typeof(UpdateCommand), (string) table.Rows[i]["command"], true))
                {
                    iAction = (UpdateCommand) System.StringEnum.Parse(typeof(UpdateCommand), (string) table.Rows[i]["command"], true);
                }
                // The queue count defaults to 0, and a missing LastUpdate defaults to
                // DateTime.MinValue.
                int iQueuePos = serverlib.Database.UtilityFunctions.GetRowValInt32(row, "queue_count", 0);
                DateTime lastUpdated = serverlib.Database.UtilityFunctions.GetRowValDateTime(row, "LastUpdate", DateTime.MinValue);
                this.ItemArray.Add(new RevisionChangeItem(iRevId, iRevItemId, sFilePath, sFileDescription, iAlphaUID, iBetaUID, iRelQAUID, lastUpdated, iUserId, sFileName, serverUrl, clientDirectory, iAction, sChecksum, iQueuePos, (FileSize) iFileLength));
            }
        }

        /// <summary>
        /// Writes the collection to tbl_release_det in one transaction: removed items are deleted,
        /// new ones (id 0) inserted, the rest updated; a new item with a local file is queued in
        /// tbl_chksum_queue for checksumming. Ids and queue counts are reloaded afterwards.
        /// </summary>
        public void SaveItems(UserToken ut)
        {
            // One connection and one transaction cover the deletes, inserts, updates and the
            // reload. If any statement throws, the transaction is disposed without Commit.
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    // Queue rows that reference an item are deleted before the item's
                    // tbl_release_det row.
                    foreach (RevisionChangeItem item in this.DelItemArray)
                    {
                        serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_chksum_queue WHERE release_det_id = ?", item.RevisionItemID);
                        serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "DELETE FROM tbl_release_det WHERE Change_ID = ?", item.RevisionItemID);
                    }
                    foreach (RevisionChangeItem item in this.ItemArray)
                    {
                        // A negative size, such as the -1 LastItems uses for null, is stored as
                        // NULL. An empty checksum is also stored as NULL.
                        object length = item.FileSize.Value < 0 ? (object)DBNull.Value : item.FileSize.Value;
                        object checksum = string.IsNullOrEmpty(item.CheckSum) ? (object)DBNull.Value : item.CheckSum;
                        // full_server_url is rebuilt from the web path and file name with the same
                        // single-slash rule as GetFileListDT.
                        string serverUrl = item.WebServerFilePath + (item.WebServerFilePath.EndsWith("/") ? string.Empty : "/") + item.FileName;
                        // The value order follows the column lists of both the UPDATE and the
                        // INSERT. The revision id goes into ID, and LastUpdate and user_id are
                        // always taken from now and the saving token.
                        object[] vals = new object[] { this._revid, item.FileRevision, item.Description, item.AlphaQAUID, item.BetaQAUID, item.ReleaseQAUID,
                            DateTime.Now, ut.UserID, item.FileName, item.WebServerFilePath, item.ClientDirectory, StringEnum.GetStringValue(item.FileAction),
                            serverUrl, checksum, length };
                        if (item.RevisionItemID > 0)
                        {
                            // The update needs one more parameter than the insert: the item id for
                            // the WHERE Change_ID clause, appended at the end.
                            object[] upd = new object[vals.Length + 1];
                            vals.CopyTo(upd, 0);
                            upd[vals.Length] = item.RevisionItemID;
                            serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "UPDATE tbl_release_det SET ID = ?, Local_Rev = ?, Description = ?, QA_Init_Alpha_user_id = ?, QA_Init_Beta_user_id = ?, QA_Init_Rel_user_id = ?, LastUpdate = ?, user_id = ?, Filename = ?, server_url = ?, client_path = ?, command = ?, full_server_url = ?, checksum = ?, filelength = ? WHERE Change_ID = ?", upd);
                            continue;
                        }
                        serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_release_det (ID, Local_Rev, Description, QA_Init_Alpha_user_id, QA_Init_Beta_user_id, QA_Init_Rel_user_id, LastUpdate, user_id, Filename, server_url, client_path, command, full_server_url, checksum, filelength) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", vals);
                        // Only newly inserted items with a local file path are queued. The
                        // identity is read right after the insert on the same transaction, so the
                        // queue row points at that new detail row.
                        if (!string.IsNullOrEmpty(item.LocalFilePathUsedForInternalUseOnlyOthersNeedNotApply))
                            serverlib.Database.UtilityFunctions.ExecuteWithValues(dbc, dbt, false, "INSERT INTO tbl_chksum_queue (release_det_id, local_file_path) VALUES (?, ?)",
                                Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(dbt)), item.LocalFilePathUsedForInternalUseOnlyOthersNeedNotApply);
                    }
                    // Reloading before commit picks up the ids assigned to new rows and clears
                    // DelItemArray. Because of that, a later save does not repeat these deletes.
                    this.LoadItems(dbt);
                    dbt.Commit();
                }
            }
        }


        public int Count =>
            this.ItemArray.Count;

        public int RevisionID =>
            this._revid;

        /// <summary>
        /// The getter returns null for a null slot and otherwise casts. An out-of-range index
        /// throws from ArrayList.
        /// </summary>
        public RevisionChangeItem this[int index]
        {
            get
            {
                if (this.ItemArray[index] == null)
                {
                    return null;
                }
                return (RevisionChangeItem) this.ItemArray[index];
            }
            set
            {
                // Replacement is allowed only with an item that has the same id, so a stored slot
                // cannot be swapped for a different row. Two unsaved items both have id 0, so one
                // may replace the other.
                if (value.RevisionItemID != ((RevisionChangeItem) this.ItemArray[index]).RevisionItemID)
                {
                    throw new Exception("You cannot set this value if the RevisionChangeItem.RevisionItemID values don't match.");
                }
                this.ItemArray[index] = value;
            }
        }
    }
}
