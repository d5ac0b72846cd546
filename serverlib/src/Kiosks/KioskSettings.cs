using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data;
using CS_Utility_Lib.Database;
using serverlib.Sites;
using serverlib.Users.Roles;
using serverlib.ContentUpdate;
using serverlib.CustomData;
using serverlib.Database;
using serverlib.Projects;
using serverlib.Reports.KioskHeartbeats;
using System.Text.RegularExpressions;

namespace serverlib.Kiosks
{
    public partial class KioskSettings
    {
        private int _kiosk_id;
        private int _project_ID;
        private string _kiosk_name;
        private string _unit_name;
        private string _proj_desc;
        private int _cur_rel_ID;
        private int _download_rel_ID;
        private DateTime _last_update;
        private short _active;
        private string _phone_num;
        private DateTime _Install_Date;
        private DateTime _Timestamp;
        private string _ip_address;
        private DateTime _last_stats_transfer_ts;
        private DateTime _last_survey_transfer_ts;
        public KioskServerAccess KioskServerAccess
        {
            get { return this._kiosk_server_access; }
            set
            {
                if (value == null)
                {
                    this._kiosk_server_access = new KioskServerAccess(0);
                    return;
                }
                this._kiosk_server_access = value;
            }
        }
        private KioskServerAccess _kiosk_server_access;
        private int? _server_cmd_delta;
        private int _Cur_KioskRevId;
        private int _Dl_KioskRevId;
        private int _Cur_SiteRevId;
        private int _Dl_SiteRevId;

        /// <summary>
        /// Gets the DateTime the kiosk settings entry in the database was inserted or updated.
        /// </summary>
        public DateTime Timestamp { get { return this._Timestamp; } }
        /// <summary>
        /// Gets the Kiosk ID.
        /// </summary>
        public int KioskID { get { return this._kiosk_id; } }
        /// <summary>
        /// Gets the Kiosk's project ID.
        /// </summary>
        public int ProjectID { get { return this._project_ID; } }
        /// <summary>
        /// Gets or sets the name of the kiosk.  CANNOT be null.  Maximum length is 50 characters.
        /// </summary>
        public string KioskName { get { return this._kiosk_name; } set { this._kiosk_name = value; } }
        /// <summary>
        /// Gets or sets the unit name of the kiosk.  CANNOT be null. Maximum length is 50 characters.
        /// </summary>
        public string UnitName { get { return this._unit_name; } set { this._unit_name = value; } }
        /// <summary>
        /// Gets or sets the description of the kiosk, may be null. Maximum length is 50 characters.
        /// </summary>
        public string KioskDescription { get { return this._proj_desc; } set { this._proj_desc = value; } }
        /// <summary>
        /// Gets or sets the ID of the kiosk's current project release (revision).
        /// </summary>
        public int CurrentProjectReleaseID 
        {
            get { return this._cur_rel_ID; }
            set 
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.ProjectIdLinkedToReleaseId(this._project_ID, value))
                    throw new Exception("The project revision id is not valid for this kiosk's project.");
                this._cur_rel_ID = value; 
            }
        }
        /// <summary>
        /// Gets or sets the ID of the kiosk's download project release (revision).
        /// </summary>
        public int DownloadProjectReleaseID 
        {
            get { return this._download_rel_ID; }
            set 
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.ProjectIdLinkedToReleaseId(this._project_ID, value))
                    throw new Exception("The project revision id is not valid for this kiosk's project.");
                this._download_rel_ID = value; 
            }
        }
        /// <summary>
        /// Gets or sets the current kiosk release (revision) id.  0 signifies no current kiosk release.
        /// </summary>
        public int CurrentKioskReleaseID
        {
            get { return this._Cur_KioskRevId; }
            set
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.KioskIdLinkedToReleaseId(this._kiosk_id, value))
                    throw new Exception("The kiosk revision id is not valid for this kiosk.");
                this._Cur_KioskRevId = value;
            }
        }
        /// <summary>
        /// Gets or sets the download kiosk release (revision) id.  0 signifies no download kiosk release.
        /// </summary>
        public int DownloadKioskReleaseID
        {
            get { return this._Dl_KioskRevId; }
            set
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.KioskIdLinkedToReleaseId(this._kiosk_id, value))
                    throw new Exception("The kiosk revision id is not valid for this kiosk.");
                this._Dl_KioskRevId = value;
            }
        }
        /// <summary>
        /// Gets or sets the current site release (revision) id.  0 signifies no current site release.
        /// </summary>
        public int CurrentSiteReleaseID
        {
            get { return this._Cur_SiteRevId; }
            set
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.SiteIdLinkedToReleaseId(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(this._project_ID), value))
                    throw new Exception("The site revision id is not valid for this kiosk's site.");
                this._Cur_SiteRevId = value;
            }
        }
        /// <summary>
        /// Gets or sets the download site release (revision) id.  0 signifies no download site release.
        /// </summary>
        public int DownloadSiteReleaseID
        {
            get { return this._Dl_SiteRevId; }
            set
            {
                if (value != 0 && !serverlib.ContentUpdate.UtilityFunctions.SiteIdLinkedToReleaseId(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(this._project_ID), value))
                    throw new Exception("The site revision id is not valid for this kiosk's site.");
                this._Dl_SiteRevId = value;
            }
        }
        /// <summary>
        /// Gets the DateTime structure of the last time the kiosk's settings were updated.
        /// </summary>
        public DateTime LastUpdateTime { get { return this._last_update; } }
        /// <summary>
        /// Gets or sets whether or not the kiosk settings are active.  If false, you will not see this entry in any sort of GUI management.
        /// </summary>
        public bool IsActive
        { 
            get 
            {
                if (this._active > 0)
                    return true;
                return false;
            }
            set 
            {
                this._active = (value) ? Convert.ToInt16(1) : Convert.ToInt16(0);
            }
        }
        /// <summary>
        /// Gets or sets the kiosk's telephone number.
        /// </summary>
        public string PhoneNumber { get { return this._phone_num; } set { this._phone_num = value; } }
        /// <summary>
        /// Gets or sets the DateTime structure containing the kiosk install date.
        /// </summary>
        public DateTime InstallDate { get { return this._Install_Date; } set { this._Install_Date = value; } }
        /// <summary>
        /// This property is no longer used!  Setting or getting it will have no effect!
        /// </summary>
        [Obsolete("This property is no longer supported", true)]
        public bool UploadPause { get { return false; } set { } }
        /// <summary>
        /// This property is no longer used!  Setting or getting it will have no effect!
        /// </summary>
        [Obsolete("This property is no longer supported", true)]
        public bool UploadNull { get { return false; } set { } }
        /// <summary>
        /// If not null, the property specifies the ip address used by the kiosk when connecting to the content server.
        /// </summary>
        public string IPAddress { get { return this._ip_address; } set { this._ip_address = value; } }
        /// <summary>
        /// The DateTime time stamp of the moment last time this kiosk sent standard event logs to the server.
        /// </summary>
        public DateTime LastStatsTransfer { get { return this._last_stats_transfer_ts; } }
        /// <summary>
        /// The DateTime time stamp of the moment last time this kiosk sent survey data to the server.
        /// </summary>
        public DateTime LastSurveyTransfer { get { return this._last_survey_transfer_ts; } }
        /// <summary>
        /// The Kiosk Server Command Execution interval.  0 indicates that servercommands for this kiosk are disabled.
        /// </summary>
        public int ServerCommandInterval 
        {
            get
            {
                if (!this._server_cmd_delta.HasValue || this._server_cmd_delta.Value <= 0)
                    return 0;
                return this._server_cmd_delta.Value;
            }
            set
            {
                this._server_cmd_delta = (value >= 1) ? new int?(value) : new int?();
            }
        }
        /// <summary>
        /// Gets the PlatformId of the selected kiosk.
        /// </summary>
        public KioskPlatform Platform { get; private set; }

        public KioskSettings(int KID)
        {
            this._kiosk_id = KID;
            LoadSettings();
        }
        public KioskSettings(int KID, IDbConnection dbc)
        {
            this._kiosk_id = KID;
            LoadSettings(dbc);
        }

        /// <summary>
        /// Creates a new kiosk settings entry and returns a new KioskSettings object for this entry. NOTE 2: Kiosk Name Cannot take more than
        /// 50 characters in length. NOTE 3: Kiosk Name Cannot be null and must contain at least one character that is not
        /// whitespace.
        /// </summary>
        /// <param name="ut">UserToken of a user that has permissions to access the data supplied.</param>
        /// <param name="ProjectID">Kiosk's project ID.</param>
        /// <param name="Kiosk_Name">Kiosk Name.</param>
        /// <param name="Unit_Name">Unit Name.</param>
        /// <returns></returns>
        public static KioskSettings CreateKiosk(UserToken ut, int ProjectID, string Kiosk_Name, string Unit_Name)
        {
            return CreateKiosk(ut, ProjectID, Kiosk_Name, Unit_Name, (string)null);
        }

        /// <summary>
        /// Loads the kiosk settings.
        /// </summary>
        public void LoadSettings()
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                this.LoadSettings(dbc);
            }
        }
        /// <summary>
        /// Loads the kiosk settings into the object (requires that KioskId is set).
        /// </summary>
        /// <param name="dbc">IDbConnection used to communicate with the database.</param>
        public void LoadSettings(IDbConnection dbc)
        {
            DataTable dt = null;
            try
            {
                dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetKioskSettingsSelectSQL(this._kiosk_id), dbc);
                if (dt.Rows.Count < 1) throw new Exception("No kiosk exists with the id specified (" + this._kiosk_id.ToString() + ")");
                if (dt.Rows.Count > 1) throw new Exception("More than one kiosk exists with the id specified (" + this._kiosk_id.ToString() + ")");
                this._project_ID = Convert.ToInt32(dt.Rows[0]["project_ID"]);
                this._kiosk_name = (string)dt.Rows[0]["kiosk_name"];
                this._unit_name = (string)dt.Rows[0]["unit_name"];
                if (dt.Rows[0]["proj_desc"] != null && dt.Rows[0]["proj_desc"] != DBNull.Value)
                    this._proj_desc = (string)dt.Rows[0]["proj_desc"];
                else
                    this._proj_desc = null;
                this._cur_rel_ID = Convert.ToInt32(dt.Rows[0]["cur_rel_ID"]);
                this._download_rel_ID = Convert.ToInt32(dt.Rows[0]["download_rel_ID"]);
                this._Cur_KioskRevId = Convert.ToInt32(dt.Rows[0]["Cur_KioskRevId"]);
                this._Dl_KioskRevId = Convert.ToInt32(dt.Rows[0]["Dl_KioskRevId"]);
                this._Cur_SiteRevId = Convert.ToInt32(dt.Rows[0]["Cur_SiteRevId"]);
                this._Dl_SiteRevId = Convert.ToInt32(dt.Rows[0]["Dl_SiteRevId"]);
                if (dt.Rows[0]["last_update"] != null && dt.Rows[0]["last_update"] != DBNull.Value)
                    this._last_update = (DateTime)dt.Rows[0]["last_update"];
                else
                    this._last_update = DateTime.MinValue;
                this._active = Convert.ToInt16(dt.Rows[0]["active"]);
                if (dt.Rows[0]["phone_num"] != null && dt.Rows[0]["phone_num"] != DBNull.Value)
                    this._phone_num = (string)dt.Rows[0]["phone_num"];
                else
                    this._phone_num = null;
                if (dt.Rows[0]["Install_Date"] != null && dt.Rows[0]["Install_Date"] != DBNull.Value)
                    this._Install_Date = (DateTime)dt.Rows[0]["Install_Date"];
                else
                    this._Install_Date = DateTime.MinValue;
                if (dt.Rows[0]["Timestamp"] != null && dt.Rows[0]["Timestamp"] != DBNull.Value)
                    this._Timestamp = (DateTime)dt.Rows[0]["Timestamp"];
                else
                    this._Timestamp = DateTime.MinValue;
                if (dt.Rows[0]["ip_address"] != null && dt.Rows[0]["ip_address"] != DBNull.Value)
                    this._ip_address = (string)dt.Rows[0]["ip_address"];
                else
                    this._ip_address = null;
                if (dt.Rows[0]["last_stats_transfer_ts"] != null && dt.Rows[0]["last_stats_transfer_ts"] != DBNull.Value)
                    this._last_stats_transfer_ts = (DateTime)dt.Rows[0]["last_stats_transfer_ts"];
                else
                    this._last_stats_transfer_ts = DateTime.MinValue;
                if (dt.Rows[0]["last_survey_transfer_ts"] != null && dt.Rows[0]["last_survey_transfer_ts"] != DBNull.Value)
                    this._last_survey_transfer_ts = (DateTime)dt.Rows[0]["last_survey_transfer_ts"];
                else
                    this._last_survey_transfer_ts = DateTime.MinValue;
                if (dt.Rows[0]["kiosk_server_access"] == null || dt.Rows[0]["kiosk_server_access"] == DBNull.Value)
                    this._kiosk_server_access = new KioskServerAccess(0);
                else
                    this._kiosk_server_access = new KioskServerAccess(Convert.ToInt64(dt.Rows[0]["kiosk_server_access"]));
                if (dt.Rows[0]["server_cmd_delta"] == null || dt.Rows[0]["server_cmd_delta"] == DBNull.Value)
                    this.ServerCommandInterval = 0;
                else
                    this.ServerCommandInterval = Convert.ToInt32(dt.Rows[0]["server_cmd_delta"]);
                this.Platform = (KioskPlatform)Convert.ToInt32(dt.Rows[0]["platform_id"]);
            }
            finally
            {
                if (dt != null)
                {
                    try { dt.Dispose(); }
                    catch (Exception) { }
                    dt = null;
                }
            }
        }
        /// <summary>
        /// Saves the kiosk settings.
        /// </summary>
        /// <param name="ut">User Token to provide; user must have edit permissions on the kiosk.</param>
        public void SaveSettings(UserToken ut)
        {
            using (IDbConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                this.SaveSettings(ut, dbc);
            }
        }
        /// <summary>
        /// Saves the kiosk settings.
        /// </summary>
        /// <param name="ut">User Token to provide; user must have edit permissions on the kiosk.</param>
        /// <param name="dbc">IDbConnection used to communicate with the database.</param>
        public void SaveSettings(UserToken ut, IDbConnection dbc)
        {
            if (ut.DoesTokenAllow(RolePerms.EditKiosksFull, this._project_ID, RoleAccessType.Project) == false)
                throw new Users.Roles.TokenPermissionException("The user token provided does not provide the necessary priveleges for editing this kiosk.");
            string s1 = null, s2 = null;
            UtilityFunctions.GetKioskNameFromID(this.KioskID, ref s1, ref s2);
            if (string.Compare(this.KioskName, s1, true) != 0 || string.Compare(this.UnitName, s2, true) != 0)
            {
                if (UtilityFunctions.KioskNameUnitNameExists(serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(this._project_ID), this._kiosk_name, this._unit_name, false))
                    throw new KioskNameUnitNameExistsException("The specified kiosk name/unit name combo is already in use.");
                KioskHistory.Record_RenameKiosk(this.KioskID, this.KioskName, this.UnitName, dbc);
            }
            KioskHistory.Kiosk_Revisions kr1 = new KioskHistory.Kiosk_Revisions(this.KioskID);
            kr1.Load(dbc);
            string s = SQLStrings.GetKioskSettingsUpdateSQL(this._kiosk_id, this._kiosk_name, this._unit_name, this._proj_desc, this._cur_rel_ID, this._download_rel_ID,
                this._Cur_KioskRevId, this._Dl_KioskRevId, this._Cur_SiteRevId, this._Dl_SiteRevId, this._active, this._phone_num, this._Install_Date, this._ip_address,
                this._kiosk_server_access.LongValue, this._server_cmd_delta);
            CS_Utility_Lib.Database.Utils.ExecuteNonQuery(s, dbc);
            KioskHistory.Kiosk_Revisions kr2 = new KioskHistory.Kiosk_Revisions(this.KioskID);
            kr2.Load(dbc);
            if (kr1.Compare(kr2, true) == false)
                KioskHistory.Record_RevChanged(kr1, kr2, dbc);
        }
        /// <summary>
        /// Deletes this kiosk.
        /// </summary>
        /// <param name="ut"></param>
        public void DeleteKiosk(UserToken ut)
        {
            KioskSettings.DeleteKiosk(ut, this._kiosk_id);
        }
        /// <summary>
        /// Changes a kiosk's parent project.
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskId">Kiosk Id of the kiosk that will change projects.</param>
        /// <param name="NewProjID">The new project's Id.</param>
        public static void ChangeProject(UserToken ut, int KioskId, int NewProjID)
        {
            KioskSettings.ChangeProject(ut, KioskId, NewProjID, 0, 0);
        }
        /// <summary>
        /// Changes a kiosk's parent project.
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskId">Kiosk Id of the kiosk that will change projects.</param>
        /// <param name="NewProjID">The new project's Id.</param>
        /// <param name="NewProjCurrRelID">New current release ID for the kiosk.</param>
        /// <param name="NewProjDLRelID">New download release ID for the kiosk.</param>
        /// <returns></returns>
        public static void ChangeProject(UserToken ut, int KioskId, int NewProjID, int NewProjCurrRelID, int NewProjDLRelID)
        {
            KioskSettings.ChangeProject(ut, new int[] { KioskId }, NewProjID, NewProjCurrRelID, NewProjDLRelID);
        }
        /// <summary>
        /// Changes kiosk's a parent project.
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskIds">Kiosk Ids of the kiosks that will change projects.</param>
        /// <param name="NewProjID">The new project's Id.</param>
        /// <param name="NewProjCurrRelID">New current release ID for the kiosk.</param>
        /// <param name="NewProjDLRelID">New download release ID for the kiosk.</param>
        /// <returns></returns>
        public static void ChangeProject(UserToken ut, int[] KioskIds, int NewProjID, int NewProjCurrRelID, int NewProjDLRelID)
        {
            int? nullableprojid = NewProjID;
            KioskSettings.ChangeProject(ut, KioskIds, nullableprojid, NewProjCurrRelID, NewProjDLRelID);
        }
        /// <summary>
        /// Changes a kiosk's parent project.  No current or download releases are selected!!
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskId">Kiosk Id of the kiosk that will change projects.</param>
        /// <param name="NewProjID">The new project's Id; null to infer new project.</param>
        public static void ChangeProject(UserToken ut, int KioskId, int? NewProjID)
        {
            KioskSettings.ChangeProject(ut, new int[] { KioskId }, NewProjID, 0, 0);
        }
        /// <summary>
        /// Changes kiosk's a parent project.  No current or download releases are selected!!
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskIds">Kiosk Ids of the kiosks that will change projects.</param>
        /// <param name="NewProjID">The new project's Id; null to infer new project.</param>
        public static void ChangeProject(UserToken ut, int[] KioskIds, int? NewProjID)
        {
            KioskSettings.ChangeProject(ut, KioskIds, NewProjID, 0, 0);
        }
        /// <summary>
        /// Changes kiosk's a parent project.  No current or download releases are selected!!
        /// </summary>
        /// <param name="ut">UserToken providing the barebones of a current user.</param>
        /// <param name="KioskIds">Kiosk Ids of the kiosks that will change projects.</param>
        /// <param name="NewProjID">The new project's Id.</param>
        /// <param name="NewProjCurrRelID">New current release ID for the kiosk.</param>
        /// <param name="NewProjDLRelID">New download release ID for the kiosk.</param>
        private static void ChangeProject(UserToken ut, int[] KioskIds, int? NewProjID, int NewProjCurrRelID, int NewProjDLRelID)
        {
            List<int[]> moves = new List<int[]>();
            int newprojid, newprojcurrid, newprojdlid, siteid;
            int oldsiteid, oldprojid;
            int? tmpprojid;
            string[] tmps;
            CS_Utility_Lib.Database.TransactionCommand tc;
            List<TransactionCommand> tcl = new List<TransactionCommand>();
            foreach (int kid in KioskIds)
            {
                KioskSettings ks = new KioskSettings(kid);
                oldprojid = ks.ProjectID;
                oldsiteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(oldprojid);
                if (NewProjID.HasValue)
                {
                    newprojid = NewProjID.Value;
                    newprojcurrid = NewProjCurrRelID;
                    newprojdlid = NewProjDLRelID;
                    siteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(newprojid);
                }
                else
                {
                    // check the project regex names of the site to find a new (default) project
                    siteid = oldsiteid;
                    tmpprojid = GetDefaultProjId(siteid, ks.KioskName, ks.UnitName);
                    if (tmpprojid.HasValue == false) continue;
                    newprojid = tmpprojid.Value;
                    newprojcurrid = 0;
                    newprojdlid = 0;
                    if (oldprojid == newprojid) continue;
                }
                if (oldsiteid != siteid)
                    throw new Exception("The kiosk's current project and the new project cannot have different owner sites.");
                if (ut.DoesTokenAllow(RolePerms.EditKiosksFull, oldprojid, RoleAccessType.Project) == false)
                    throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for moving a kiosk from this project.");
                if (ut.DoesTokenAllow(RolePerms.EditKiosksFull, newprojid, RoleAccessType.Project) == false)
                    throw new TokenPermissionException("The user token provided does not provide the necessary priveleges for moving a kiosk to this project.");
                if (UtilityFunctions.KioskNameUnitNameExists(siteid, ks.KioskName, ks.UnitName, true))
                    throw new KioskNameUnitNameExistsException("The specified kiosk name/unit name combo is already in use.");
                tmps = SQLStrings.GetKioskSettingsMoveSQL(newprojid, kid, newprojcurrid, newprojdlid);
                foreach (String t in tmps)
                {
                    tc = new CS_Utility_Lib.Database.TransactionCommand(t);
                    tc.CommandType = TransactionCommandTypes.ExecuteNonQuery;
                    tcl.Add(tc);
                }
                moves.Add(new int[] { kid, newprojid, newprojdlid, newprojcurrid });
            }
            using (OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                foreach (int[] mv in moves)
                {
                    KioskHistory.Record_MoveKiosk(mv[0], mv[1], mv[2], mv[3], dbc);
                }
                CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(tcl.ToArray(), dbc);
            }
        }

        public static string GetRemoteConnectString(int kioskID)
        {
            KioskSettings ks = new KioskSettings(kioskID);
            int siteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ks.ProjectID);
            SiteSettings ss = new SiteSettings(siteid);
            string rcs = ss.ManagementUrlFormat;
            if (string.IsNullOrEmpty(rcs)) return null;
            CustomKioskData ckd = new CustomKioskData(kioskID);
            int count = 3; // allow nested keys (up to 3 deep)
            MatchCollection mc = _rx_remconnstr.Matches(rcs);
            while (mc.Count > 0 && count > 0)
            {
                --count;
                for (int i = mc.Count - 1; i >= 0; --i)
                {
                    Match m = mc[i];
                    string key = m.Value.Substring(4, m.Length - 5);
                    CustomDataItem cdi = ckd[key];
                    string val = (((cdi != null) ? cdi.Data : null) ?? string.Empty);
                    rcs = rcs.Remove(m.Index, m.Length);
                    rcs = rcs.Insert(m.Index, val);
                }
                mc = _rx_remconnstr.Matches(rcs);
            }
            if (rcs.Contains("%a"))
            {
                string ipaddr = ks.IPAddress;
                if (string.IsNullOrEmpty(ipaddr))
                {
                    int? hbid = UtilityFunctions.GetLastHeartbeatIDForKioskID(kioskID);
                    if (hbid.HasValue && hbid.HasValue)
                    {
                        DataTable dt = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatDetailsDS(serverlib.Users.Roles.UserToken.ServiceToken, hbid.Value);
                        if (dt.Rows.Count > 0 && dt.Rows[0]["last_ipaddress"] != null
                            && dt.Rows[0]["last_ipaddress"] != DBNull.Value && dt.Rows[0]["last_ipaddress"].ToString().Length > 0)
                            ipaddr = dt.Rows[0]["last_ipaddress"].ToString();
                    }
                }
                if (!string.IsNullOrEmpty(ipaddr))
                    rcs = rcs.Replace("%a", ipaddr);
            }
            if (rcs.Contains("%cn"))
            {
                string computerName = null;
                int? hbid = UtilityFunctions.GetLastHeartbeatIDForKioskID(kioskID);
                if (hbid.HasValue && hbid.HasValue)
                {
                    DataTable dt = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatDetailsDS(serverlib.Users.Roles.UserToken.ServiceToken, hbid.Value);
                    if (dt.Rows.Count > 0 && dt.Rows[0]["computer_name"] != null
                        && dt.Rows[0]["computer_name"] != DBNull.Value && dt.Rows[0]["computer_name"].ToString().Length > 0)
                        computerName = dt.Rows[0]["computer_name"].ToString();
                }
                if (!string.IsNullOrEmpty(computerName))
                    rcs = rcs.Replace("%cn", computerName);
            }
            if (rcs.Contains("%sn"))
            {
                string siteName = serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(siteid);
                if (siteName != null)
                    rcs = rcs.Replace("%sn", siteName);
            }
            if (rcs.Contains("%pn"))
            {
                string projName = serverlib.Projects.UtilityFunctions.GetProjectNameFromID(ks.ProjectID);
                if (projName != null)
                    rcs = rcs.Replace("%pn", projName);
            }
            if (ks.KioskName != null)
                rcs = rcs.Replace("%kn", ks.KioskName);
            if (ks.UnitName != null)
                rcs = rcs.Replace("%un", ks.UnitName);
            return rcs;
        }

        #region "private static members"
        /// <summary>
        /// Attempts to retrieve a default project id based on the regex statements in the project table.  It'll return null
        /// if no definitions are found.
        /// </summary>
        /// <param name="siteId">Site ID to base search from.</param>
        /// <param name="kn">Kiosk Name to determine if match is found.</param>
        /// <param name="un">Unit Name to determine if match is found.</param>
        /// <returns>Returns null on failure to find any other definitions.  Otherwise, the project_id found from the definition set.</returns>
        private static int? GetDefaultProjId(int siteId, string kn, string un)
        {
            using (OdbcConnection dbc = serverlib.Database.UtilityFunctions.GetDBConnection())
            {
                string q = "SELECT project_id,kiosk_name_regex,unit_name_regex FROM tbl_project WHERE (site_id = " + siteId.ToString() + ") ORDER BY Project";
                DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(q, dbc);
                if (dt == null) return null;
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        if (dr["project_id"] == null || dr["project_id"] == DBNull.Value) continue;
                        int pid = Convert.ToInt32(dr["project_id"]);
                        if ((dr["kiosk_name_regex"] == null || dr["kiosk_name_regex"] == DBNull.Value || dr["kiosk_name_regex"].ToString().Length < 1) &&
                            (dr["unit_name_regex"] == null || dr["unit_name_regex"] == DBNull.Value || dr["unit_name_regex"].ToString().Length < 1))
                            continue;
                        if (dr["kiosk_name_regex"] != null && dr["kiosk_name_regex"] != DBNull.Value && (dr["kiosk_name_regex"] as string).Length > 0)
                        {
                            string kr = dr["kiosk_name_regex"] as string;
                            Regex rx = new Regex(kr);
                            if (rx.IsMatch(kn) == false) continue;
                        }
                        if (dr["unit_name_regex"] != null && dr["unit_name_regex"] != DBNull.Value && (dr["unit_name_regex"] as string).Length > 0)
                        {
                            string ur = dr["unit_name_regex"] as string;
                            Regex rx = new Regex(ur);
                            if (rx.IsMatch(un) == false) continue;
                        }
                        return pid;
                    }
                    catch (Exception) { }
                }
                return null;
            }
        }
        private static readonly Regex _rx_remconnstr = new Regex("{kp:.*?}", RegexOptions.Compiled);
        #endregion
    }
    /// <summary>
    /// Attribute for KioskPlatform enum to identify what platforms will support the given feature.  If an enum field doesn't have
    /// this attribute assigned, it will be assumed that it is not supported by any platform.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class KioskPlatformSupportedAttribute : Attribute
    {
        private List<KioskPlatform> kpa;
        public int[] GetPlatformIdArray()
        {
            int[] kpas = new int[this.kpa.Count];
            for (int i = 0; i < this.kpa.Count; ++i)
                kpas[i] = (int)this.kpa[i];
            return kpas;
        }
        public KioskPlatformSupportedAttribute(KioskPlatform iekp)
        {
            this.kpa = new List<KioskPlatform>();
            this.kpa.Add(iekp);
        }
        public KioskPlatformSupportedAttribute(params KioskPlatform[] iekp)
        {
            this.kpa = new List<KioskPlatform>();
            foreach (KioskPlatform kp in iekp)
            {
                if (this.kpa.Contains(kp) == false)
                    this.kpa.Add(kp);
            }
        }
        /// <summary>
        /// Determines if a given platform will support the feature.
        /// </summary>
        /// <param name="kp">The KioskPlatform to check support for.</param>
        /// <returns>True if supported, otherwise false.</returns>
        public bool IsSupported(KioskPlatform kp)
        {
            return this.kpa.Contains(kp);
        }
        /// <summary>
        /// Determines if any given platform will support the feature.
        /// </summary>
        /// <param name="iekp">The enumerable collection of KioskPlatform to check support for; returns true if any is supported, else false.</param>
        /// <returns>True if supported [by one], otherwise false.</returns>
        public bool IsSupported(IEnumerable<KioskPlatform> iekp)
        {
            foreach (KioskPlatform kp in iekp)
            {
                if (this.kpa.Contains(kp))
                    return true;
            }
            return false;
        }
    }
    public class KioskServerAccess
    {
        [Flags]
        public enum KioskServerFeatures : long
        {
            [StringValue("All Functions")]
            AllFunctions = 1,
            [StringValue("Send Heartbeats")]
            Heartbeat = 2,
            [StringValue("Send Standard Event Logs")]
            EventStandard = 4,
            [StringValue("Send Urgent Event Logs")]
            EventUrgent = 8,
            [StringValue("Perform Content Updates")]
            ContentUpdate = 16,
            [StringValue("Perform File Audits")]
            FileAudit = 32,
            [StringValue("Send Statistics Data")]
            StatisticsStandard = 64,
            [StringValue("Execute Server Commands")]
            ServerCommands = 128,
            [StringValue("Application Logging")]
            AppLogs = 256,
        }

        private BitField _value;

        internal long LongValue { get { return this._value.Value; } set { this._value = new BitField(value); } }

        public bool this[KioskServerFeatures ksf] { get { return this._value[(long)ksf] == false; } set { this._value[(long)ksf] = (value == false); } }

        internal KioskServerAccess(long value)
        {
            this._value = new BitField(value);
        }

        public void AllowFeature(KioskServerFeatures ksf)
        {
            this[ksf] = true;
        }
        public void BlockFeature(KioskServerFeatures ksf)
        {
            this[ksf] = false;
        }
        public bool FeatureAllowed(KioskServerFeatures ksf)
        {
            return this[ksf];
        }
    }
}
