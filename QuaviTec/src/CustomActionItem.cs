/*
 * Runs one data migration chosen by a CUSTOMACTIONTYPE value instead of a fixed SQL statement.
 * Execute reads source rows through CreateDB.Callbacks.Database.ExecuteQuery and turns each row
 * into RowDataInsertAction, RowDataUpdate or SetLocalVarAction items in a local ActionItemList. It
 * then runs that list with one ExecuteList call, so all reads in a branch finish before any of its
 * writes run. A failed read throws before the list executes, and an empty result runs an empty
 * list. The kiosk-specific branch chains rows through the $$$IDENTITY$$$ token and a local
 * variable named release_id.
 */
using CreateDB; 
using System;
using System.Data;

namespace QuaviTec
{
    class CustomActionItem : ActionItem
    {
        private bool _InfiniteTimeout;
        private string _ItemDesc;
        /// <summary>
        /// Set by the constructor or through Cat; decides which branch Execute runs.
        /// </summary>
        private CUSTOMACTIONTYPE _cat;

        public bool InfiniteTimeout
        {
            get
            { 
                return _InfiniteTimeout; 
            } 
            set 
            { 
                _InfiniteTimeout = value; 
            }
        }

        public string ItemDesc
        {
            get 
            { 
                return _ItemDesc; 
            }
            set 
            { 
                _ItemDesc = value; 
            }
        }
        /// <summary>
        /// Read by Execute's switch. Each of the seven CUSTOMACTIONTYPE members has a case; a cast
        /// value outside the enum matches none, and Execute then does nothing.
        /// </summary>
        internal CUSTOMACTIONTYPE Cat { get { return _cat; } set { _cat = value; } }

        /// <summary>
        /// The work happens in Execute, so SQL stays empty and OpType marks the item as a custom
        /// action for the code that runs it.
        /// </summary>
        public CustomActionItem(bool InfiniteCommandTimeout, string ActionDescription, CUSTOMACTIONTYPE cat)
        {
            Cat = cat;

            OpType = OPTYPE.OPTYPE_CUSTOMACTION;
            SQL = String.Empty;
        }

        public override void Execute()
        {
            // Collects every write of the chosen branch so none of them runs until the branch has
            // finished reading.
            ActionItemList ItemsForExecution = new ActionItemList();
            Exception Error = null;

            switch (Cat)
            {
                case CUSTOMACTIONTYPE.CAT_400_CREATEDEVICEFORKIOSK:
                    //IN: foreach kiosk in tbl_kiosk
                    //  OUT: insert a new device and set tbl_kiosk.device_id to it
                    try
                    {
                        DataTable dt = null;
                        // A false return means the read failed: the reported exception is
                        // rethrown, or a generic one is thrown if none was reported, so no items
                        // are built from a missing table. The same check follows every query
                        // below.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select kiosk_id from tbl_kiosk", 30, out dt, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Each kiosk gets a fresh device row whose GUID comes from the
                                // database new-id function text. The update right after it sets
                                // device_id from $$$IDENTITY$$$ rather than a literal, so the
                                // insert and update must stay adjacent and in this order. E.g.
                                // kiosks 3 and 5 queue insert, update where kiosk_id=3, insert,
                                // update where kiosk_id=5.
                                ItemsForExecution.Add(new RowDataInsertAction("tblDevice", new string[] { "vcDeviceGuid", "ISiteID" }, new string[] { Utils.Database.GetDBNewUIIDFunc(), "1" }));
                                ItemsForExecution.Add(new RowDataUpdate("tbl_kiosk", "device_id", "$$$IDENTITY$$$", "kiosk_id=" + dr["kiosk_id"].ToString()));
                            }
                            ItemsForExecution.ExecuteList();
                            dt = null;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    break;

                case CUSTOMACTIONTYPE.CAT_400_CREATETBLROLEPERMSITE1:
                    //IN: foreach user_id in tbl_user
                    //  OUT: insert into tbl_roleperm(user_id, site_id, perms_bitval) values
                    try
                    {
                        DataTable tbl_user = null;
                        // No filter is applied, so every user in tbl_user gets a row.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select user_id from tbl_user", 30, out tbl_user, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in tbl_user.Rows)
                            {
                                // One tbl_roleperm row per user, with site_id fixed at 1 and
                                // perms_bitval at 0. user_id goes in unquoted as the column's
                                // text. No check for an existing row is made, so a second run
                                // queues another row per user.
                                ItemsForExecution.Add(new RowDataInsertAction("tbl_roleperm", new string[] { "user_id", "site_id", "perms_bitval" }, new string[] { (string)(dr["user_id"].ToString()), "1", "0" }));
                            }
                            ItemsForExecution.ExecuteList();
                            tbl_user = null;
                        }
                        
                    }
                    catch
                    {
                        throw;
                    }

                    break;

                case CUSTOMACTIONTYPE.CAT_400_CREATEADMINFORPROJMGMTUSERS:
                    //  IN: select user_id from tbl_user where projmgmt = 1
                    //  OUT: insert into tbl_roleperm (user_id, role_id) values
                    try
                    {
                        DataTable tbl_user = null;
                        // Only users with projmgmt = 1 are read, so they each get a role_id 1 row
                        // and other users get none here.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select user_id from tbl_user where projmgmt = 1", 30, out tbl_user, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in tbl_user.Rows)
                            {
                                ItemsForExecution.Add(new RowDataInsertAction("tbl_roleperm", new string[] { "user_id", "role_id" }, new string[] { dr["user_id"].ToString(), "1" }));
                            }
                            ItemsForExecution.ExecuteList();
                            tbl_user = null;
                        }
                        
                    }
                    catch
                    {
                        throw;
                    }


                    break;

                case CUSTOMACTIONTYPE.CAT_400_CREATENONADMINUSERS:
                    //  IN: select * from tbl_project_to_owner
                    //  OUT: insert into tbl_roleperm(user_id, project_id, role_id) values
                    try
                    {
                        DataTable tbl_Proj = null;
                        // Every column is read, but only user_id and project_id are used.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select * from tbl_project_to_owner", 30, out tbl_Proj, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in tbl_Proj.Rows)
                            {
                                // Each owner pair becomes one row with role_id fixed at 4; e.g.
                                // user 12 owning project 40 queues values 12, 40, 4.
                                ItemsForExecution.Add(
                                    new RowDataInsertAction("tbl_roleperm", 
                                        new string[] { "user_id", "project_id", "role_id" }, 
                                        new string[] { dr["user_id"].ToString(), 
                                                       dr["project_id"].ToString(), 
                                                       "4" }
                                    ));
                            }
                            ItemsForExecution.ExecuteList();

                            tbl_Proj = null;
                        }
                        
                    }
                    catch
                    {
                        throw;
                    }


                    break;

                case CUSTOMACTIONTYPE.CAT_400_CREATEPROJECTRELEASEITEMS:
                    // foreach (row in tbl_release) do begin
                    // insert into tbl_project_release (release_id, project_id) values (tbl_release.ID, tbl_release.project_id)
                    try
                    {
                        DataTable tbl_Rel = null;
                        // Each release gets a tbl_project_release row that copies its own ID and
                        // project_id. E.g. ID 9 with project_id 2 queues release_id 9, project_id
                        // 2.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select * from tbl_release", 30, out tbl_Rel, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in tbl_Rel.Rows)
                            {
                                ItemsForExecution.Add(
                                    new RowDataInsertAction("tbl_project_release",
                                        new string[] { "release_id", "project_id" },
                                        new string[] { dr["ID"].ToString(), 
                                                       dr["project_id"].ToString() }
                                    ));
                            }
                            ItemsForExecution.ExecuteList();
                            tbl_Rel = null;
                        }
                        
                    }
                    catch
                    {
                        throw;
                    }


                    break;

                case CUSTOMACTIONTYPE.CAT_400_CREATEKIOSKSPECIFICRELEASEITEMS:
                    //insert a release into tbl_release in order to create a release_id
                    //insert into tbl_kiosk_release (release_id, kiosk_id) values ($$$IDENTITY$$$ ,tbl_component_special.kiosk_id)
                    //foreach row in tbl_component_special where kiosk_id = tbl_component_special.kiosk_id do begin
                    //insert into tbl_release_det (id, description, filename, full_server_url, command, client_path) values (release_id, tbl_component_special.description, tbl_component_special.filename, tbl_component_special.server_url, tbl_component_special.command, tbl_component_special.client_path)
                    //update tbl_kiosk set dl_kioskrevid = release_id where  kiosk_id = tbl_component_special.kiosk_id
                    try
                    {
                        DataTable tbl_compspec = null;
                        // Distinct gives one pass per kiosk even when a kiosk has several
                        // component rows. Its detail rows are fetched separately inside the loop.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select distinct kiosk_id from tbl_component_special", 30, out tbl_compspec, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow kiosk in tbl_compspec.Rows)
                            {
                                // The release row is stamped with the current local time in the
                                // sortable "s" pattern. Features appends the kiosk id with no
                                // separator; e.g. kiosk 7 gives 'Kiosk-Specific Files for Kiosk
                                // ID7'.
                                ItemsForExecution.Add(new RowDataInsertAction("tbl_release", 
                                                                         new string[] { "Rev_No", "Rel_Date", "Features" }, 
                                                                         new string[] { "'r1'", "'" + DateTime.Now.ToString("s") + "'", "'Kiosk-Specific Files for Kiosk ID" + kiosk["kiosk_id"].ToString() + "'" }
                                                    ));
                                // Captures the new release's identity into release_id before the
                                // next insert. Later items then read the release id through GETVN
                                // instead of $$$IDENTITY$$$, which the following insert can
                                // change.
                                ItemsForExecution.Add(new SetLocalVarAction("release_id", "$$$IDENTITY$$$"));
                                // Links the kiosk to the release just inserted. It must stay after
                                // the release insert with no other insert between them, so the
                                // identity token still refers to that release.
                                ItemsForExecution.Add(new RowDataInsertAction("tbl_kiosk_release",
                                                                new string[] { "release_id", "kiosk_id" }, 
                                                                new string[] { "$$$IDENTITY$$$", kiosk["kiosk_id"].ToString() }
                                                    ));
                                DataTable ExtraReleaseData = null;
                                // This read runs while the list is still being built. It targets
                                // existing tbl_component_special rows, so nothing queued so far
                                // affects it; kiosk_id is spliced in as bare text.
                                if (!CreateDB.Callbacks.Database.ExecuteQuery("Select * from tbl_component_special where kiosk_id = " + kiosk["kiosk_id"].ToString(),
                                    30, out ExtraReleaseData, out Error))
                                {
                                    if (Error != null)
                                    {
                                        throw Error;
                                    }
                                    else
                                    {
                                        throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                                    }
                                }
                                else
                                {
                                    foreach (DataRow RelDataDetail in ExtraReleaseData.Rows)
                                    {
                                        // Each component row becomes one tbl_release_det row keyed
                                        // by the stored release_id. Its text columns are formatted
                                        // by DBifyString, and server_url feeds full_server_url.
                                        ItemsForExecution.Add(new RowDataInsertAction("tbl_release_det", 
                                                                                 new string[] { "id", "description", "filename", "full_server_url", "command", "client_path" }, 
                                                                                 new string[] { Utils.GETVN("release_id"), 
                                                                                                  Utils.Database.DBifyString(RelDataDetail["description"].ToString()),
                                                                                                  Utils.Database.DBifyString(RelDataDetail["filename"].ToString()),
                                                                                                  Utils.Database.DBifyString(RelDataDetail["server_url"].ToString()),
                                                                                                  Utils.Database.DBifyString(RelDataDetail["command"].ToString()),                                                                                
                                                                                                  Utils.Database.DBifyString(RelDataDetail["client_path"].ToString()) }
                                                      ));
                                        
                                    }
                                }
                                // Queued after the detail rows. Per kiosk, the order is release,
                                // variable capture, link, details, then this dl_kioskrevid update.
                                ItemsForExecution.Add(new RowDataUpdate("tbl_kiosk", "dl_kioskrevid", Utils.GETVN("release_id"), "kiosk_id = " + kiosk["kiosk_id"].ToString()));
                            }
                        }
                        // Sits outside the else but is reached only after a successful outer read,
                        // since a failed read throws. All kiosks' items run in this single call.
                        ItemsForExecution.ExecuteList();
                        tbl_compspec = null;
                    }
                    catch
                    {
                        throw;
                    }


                    break;

                case CUSTOMACTIONTYPE.CAT_400_HASHMD5USERPASS:
                    //IN: foreach row in tbl_user
                    //    OUT: update tbl_user set password = MD5_New_Hash(tbl_user.salt + tbl_user.password) where user_id = tbl_user.user_id
                    
                    try
                    {
                        DataTable tbl_user = null;
                        // Reads salt and password together so each user's new value is computed
                        // locally in one pass.
                        if (!CreateDB.Callbacks.Database.ExecuteQuery("select user_id, salt, password from tbl_user", 30, out tbl_user, out Error))
                        {
                            if (Error != null)
                            {
                                throw Error;
                            }
                            else
                            {
                                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in tbl_user.Rows)
                            {
                                // The stored password becomes MD5_HashA of the salt followed by
                                // the current password, quoted as a literal; e.g. salt "ab" and
                                // password "pw" hash "abpw". The hash is taken of whatever is
                                // stored now, so a second run hashes the earlier hash.
                                ItemsForExecution.Add(new RowDataUpdate("tbl_user", "password", "'" + CS_Utility_Lib.EZCrypto.Crypto.MD5_HashA(dr["salt"].ToString() + dr["password"].ToString()) + "'", "user_id = " + dr["user_id"].ToString()));
                            }
                            ItemsForExecution.ExecuteList();
                            tbl_user = null;
                        }
                        
                    }
                    catch
                    {
                        throw;
                    }
                    break;
            }
        }
    }
}
