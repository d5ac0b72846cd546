/*
 * Answers kiosk event-count queries and sends event and status-change notification mails, using
 * the first row of Globals.CurrentClientData together with lookups against tbl_kiosk, tbl_project
 * and tbl_site. Both mail paths get their recipients from GetEmailsForKiosk. That method merges
 * kiosk, project, site and group rules into one table. The mail paths then load the site's
 * SiteSettings for SMTP details and the server link, and send to each recipient through
 * serverlib.Globals.SendEmail. SMS rows get a short plain-text message and all other rows get
 * HTML. Smaller helpers count active sites, read the caller's address, and build a kiosk time zone
 * from heartbeat columns.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Net.Mail;
using FenmeVan;
using serverlib;
using serverlib.Sites;
using Database = CS_Utility_Lib.Database;

namespace SELVITEC
{

    public static partial class RemoteMonitoring
    {

        /// <summary>
        /// Reads the first client data row and replies with one stored event counter for the kiosk.
        /// The validation checks run in order: missing table, no rows, fewer than three columns, no
        /// Kiosk_Name, no Unit_name, then a kiosk id of 0. Each failed check reports its own
        /// message through EndResponse.ReturnError.
        /// </summary>
        public static void mon_kiosk_event_query()
        {
            int kioskId;
            bool isUrgent = false;
            const string msg_overrun = "Event Query failed because the xml data could not be parsed.";
            const string msg_noinfo = "Event Query failed because the recordset was empty.";
            const string msg_smallrecords = "Event Query failed because the recordset had less than the required number of columns.";
            const string msg_nokname = "Event Query failed because the recordset did not specify a kiosk name.";
            const string msg_nounitname = "Event Query failed because the recordset did not specify a unit name.";
            const string msg_invalidkioskid = "Event Query failed because an invalid kiosk id was retrieved from the database.";
            // Declared outside the try so the finally block can clear it.
            object eventCount = null;
            OdbcConnection DBConn = Globals.GlobalDBConn;

            try
            {
                if (Globals.CurrentClientData == null)
                {
                    EndResponse.ReturnError(msg_overrun);
                }
                if (Globals.CurrentClientData.Rows.Count < 1)
                {
                    EndResponse.ReturnError(msg_noinfo);
                }
                if (Globals.CurrentClientData.Columns.Count < 3)
                {
                    EndResponse.ReturnError(msg_smallrecords);
                }
                if (!Globals.CurrentClientData.Columns.Contains("Kiosk_Name"))
                {
                    EndResponse.ReturnError(msg_nokname);
                }
                if (!Globals.CurrentClientData.Columns.Contains("Unit_name"))
                {
                    EndResponse.ReturnError(msg_nounitname);
                }
                // The id is resolved from the client data. A result of 0 is treated as an unknown
                // kiosk.
                kioskId = Globals.UtilityFunctions.GetKioskIdFromClientData();
                if (kioskId == 0)
                {
                    EndResponse.ReturnError(msg_invalidkioskid);
                }
                // The Urgent column is optional. It counts as urgent only when its value is
                // greater than zero, so 0 or a negative value selects the normal counter.
                if (Globals.CurrentClientData.Columns.Contains("Urgent"))
                {
                    isUrgent = Convert.ToInt32(Globals.CurrentClientData.Rows[0]["Urgent"]) > 0;
                }
                // The Database column picks which counter column to read. For example, Urgent=1
                // and Database=3 reads max_urg_evt_3 from the kiosk's tbl_kiosk row.
                eventCount = Database.Utils.GetDataObject("SELECT " + evt_field_name(isUrgent, Convert.ToInt32(Globals.CurrentClientData.Rows[0]["Database"])) + " FROM tbl_kiosk WHERE kiosk_id = " + kioskId.ToString(), DBConn);
                // A missing row or a NULL column is answered as a count of zero rather than as an
                // error.
                if (eventCount == null || eventCount == DBNull.Value)
                {
                    eventCount = 0;
                }
                EndResponse.ReturnSuccess(Convert.ToInt32(eventCount));
            }
            catch (System.Threading.ThreadAbortException err)
            {
                // Rethrown so that an aborting thread is not caught by the general handler and
                // turned into an error reply.
                throw err;
            }
            catch (Exception err)
            {
                // Any other failure, such as a non-numeric Database value, is reported back with
                // the exception message.
                EndResponse.ReturnError(err.Message);
            }
            finally
            {
                eventCount = null;
                DBConn = null;
            }
        }

        /// <summary>
        /// Builds a counter column name from the urgency flag and an index. Only indexes 0 to 4
        /// produce a name. For example, (false, 0) gives max_evt_0 and (true, 4) gives
        /// max_urg_evt_4, while 5 or -1 return null.
        /// </summary>
        static string evt_field_name(Boolean IsUrgent, int EvtDatabase)
        {
            if (EvtDatabase < 0 || EvtDatabase > 4)
            {
                return null;
            }
            return "max_" + (IsUrgent ? "urg_" : string.Empty) + "evt_" + EvtDatabase.ToString();
        }

        /// <summary>
        /// Selects whether GetEmailsForKiosk returns every rule or only the rules flagged for
        /// status-change mail.
        /// </summary>
        enum EmailListType
        {
            StatusChange,
            All
        }

        /// <summary>
        /// Returns one table of recipient rules for a kiosk. Every row carries the same column
        /// layout, so callers can read sms_device, the match settings and the event-type flags
        /// without knowing which level the rule came from. The project and site ids are resolved
        /// before the try, so a failure there is not logged here and goes to the caller.
        /// </summary>
        static DataTable GetEmailsForKiosk(EmailListType edt, int Kiosk_ID)
        {
            OdbcConnection DBConn = Globals.GlobalDBConn;
            string sqlstr = null;
            int Project_ID = Globals.UtilityFunctions.GetProjectIdFromKioskId(Kiosk_ID);
            int Project_Site_ID = Globals.UtilityFunctions.GetSiteIdFromProjectId(Project_ID);
            DataTable retDT = null;
            try
            {
                // Cheeky method for obtaining a combined result of the emails at each level.
                // Build the 'select' for each level, then union them together.

                sqlstr = "SELECT ek.kiosk_id, ea.email_address, erk.sms_device, erk.hb_miss, erk.statuschg_email, erk.use_string_match, erk.substring_match, erk.event_type_error, erk.event_type_warning, erk.event_type_info" +
                                " FROM tbl_emailrules_kiosk erk INNER JOIN tbl_email_kiosk ek ON erk.email_kiosk_id = ek.email_kiosk_id INNER JOIN tbl_email_address ea ON ek.email_address_id = ea.email_address_id" +
                                " WHERE ek.kiosk_id = " + Kiosk_ID.ToString();
                // The status-change filter is added to each branch separately, because a WHERE
                // clause applies to only one SELECT of a UNION.
                if (edt == EmailListType.StatusChange)
                {
                    sqlstr += " and erk.statuschg_email = 1";
                }
                // The later branches select the kiosk id as a literal so their first column lines
                // up with ek.kiosk_id. UNION also drops rows that are identical in every column.
                // An address set up the same way at two levels therefore appears once, but it
                // appears twice if any flag differs.
                sqlstr += " UNION " +
                                "SELECT " + Kiosk_ID.ToString() + ", ea.email_address, erp.sms_device, erp.hb_miss, erp.statuschg_email, erp.use_string_match, erp.substring_match, erp.event_type_error, erp.event_type_warning, erp.event_type_info" +
                                " FROM tbl_emailrules_project erp INNER JOIN tbl_email_project ep ON erp.email_project_id = ep.email_project_id INNER JOIN tbl_email_address ea ON ep.email_address_id = ea.email_address_id" +
                                " WHERE ep.project_id = " + Project_ID.ToString();
                if (edt == EmailListType.StatusChange)
                {
                    sqlstr += " and erp.statuschg_email = 1";
                }
                sqlstr += " UNION " +
                                "SELECT " + Kiosk_ID.ToString() + ", ea.email_address, ers.sms_device, ers.hb_miss, ers.statuschg_email, ers.use_string_match, ers.substring_match, ers.event_type_error, ers.event_type_warning, ers.event_type_info" +
                                " FROM tbl_emailrules_site ers INNER JOIN tbl_email_site es ON ers.email_site_id = es.email_site_id INNER JOIN tbl_email_address ea ON es.email_address_id = ea.email_address_id" +
                                " WHERE es.site_id = " + Project_Site_ID.ToString();
                if (edt == EmailListType.StatusChange)
                {
                    sqlstr += " and ers.statuschg_email = 1";
                }

                // Group ids come from both the kiosk's groups and its project's groups and are
                // appended into one list. For example, kiosk groups [3, 7] and project groups [7]
                // give "3,7,7". The repeated id is harmless inside IN.
                var GroupIDS = new ArrayList();
                var t_ids = new ArrayList();
                ContentUpdate.GetGroupsEx(ContentUpdate.ContentModes.Kiosk, Kiosk_ID, ref GroupIDS, true);
                ContentUpdate.GetGroupsEx(ContentUpdate.ContentModes.Project, Project_ID, ref t_ids, true);
                GroupIDS.AddRange(t_ids);
                var str = "";
                foreach (int gid in GroupIDS)
                {
                    if (str.Length > 0) { str += "," ; }
                    str += gid.ToString();
                }
                // The group branch is added only when at least one group id exists, because an
                // empty IN () list is not valid SQL.
                if (!string.IsNullOrEmpty(str))
                {
                    sqlstr += " UNION " +
                                "SELECT " + Kiosk_ID.ToString() + ", ea.email_address, erg.sms_device, erg.hb_miss, erg.statuschg_email, erg.use_string_match, erg.substring_match, erg.event_type_error, erg.event_type_warning, erg.event_type_info" +
                                " FROM tbl_emailrules_group erg INNER JOIN tbl_email_group eg ON erg.email_group_id = eg.email_group_id INNER JOIN tbl_email_address ea ON eg.email_address_id = ea.email_address_id" +
                                " WHERE eg.group_id in (" + str + ")";
                    if (edt == EmailListType.StatusChange)
                    {
                        sqlstr += " and erg.statuschg_email = 1";
                    }
                }

                retDT = Database.Utils.GetDataTable(sqlstr, DBConn);
                return retDT;
                
            }
            catch (Exception err)
            {
                // Query errors are logged to the event log, and callers receive null, which they
                // treat as "no recipients".
                Globals.UtilityFunctions.LogEvent("An error occurred in GetEmailsForKiosk().\r\nDetails:\r\n" + err.ToString(), EventLogEntryType.Error);
                return null;
            }
            finally
            {
                if (retDT != null)
                {
                    retDT.Dispose();
                }
                retDT = null;
                sqlstr = null;
            }
        }



        /// <summary>
        /// Sends mail about the event in the current client data to each matching recipient of the
        /// kiosk. It returns true if at least one send succeeded, and false when there are no
        /// recipients or every recipient was skipped or failed. Exceptions are not caught here and
        /// reach the caller after the table is released.
        /// </summary>
        static bool send_event_emails(ref OdbcConnection dbConn, int KioskId)
        {
            DataTable KioskEmails = null;
            bool Sent = false;
            // Taken once so every mail in this batch reports the same server time.
            DateTime _serverNow = System.DateTime.Now;
            try
            {
                KioskEmails = GetEmailsForKiosk(EmailListType.All, KioskId);
                if (KioskEmails == null)
                {
                    return false;
                }

                foreach (DataRow row in KioskEmails.Rows)
                {
                    string EventType = string.Empty;
                    object proj_desc = null;

                    // A rule with use_string_match of 0 accepts every event. Otherwise its
                    // substring_match text must occur, ignoring case, in the event's Source or
                    // Description. For example, "disk" matches the Source "DiskMonitor".
                    if (Convert.ToInt32(row["use_string_match"]) == 0
                        || (Convert.ToInt32(row["use_string_match"]) != 0
                            && (Globals.CurrentClientData.Rows[0]["Source"].ToString().ToLower().Contains(row["substring_match"].ToString().ToLower())
                                || Globals.CurrentClientData.Rows[0]["Description"].ToString().ToLower().Contains(row["substring_match"].ToString().ToLower())
                                )
                            )
                        )
                    {
                        proj_desc = Database.Utils.GetDataObject("SELECT proj_desc FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                        // Event Type 1, 2 or 4 is checked against the rule's matching flag, and a
                        // flag of "0" skips this recipient. Any other type value skips every
                        // recipient, so no mail is sent for it.
                        switch (Convert.ToInt32(Globals.CurrentClientData.Rows[0]["Type"]))
                        {
                            case 1: //Error
                                if (row["event_type_error"].ToString() == "0") 
                                {
                                    continue; /*Skip*/
                                }
                                EventType = "an Error";
                                break;
                            case 2: //Warning
                                if (row["event_type_warning"].ToString() == "0")
                                {
                                    continue; /*Skip*/
                                }
                                EventType = "a Warning";
                                break;
                            case 4: //Info
                                if (row["event_type_info"].ToString() == "0")
                                {
                                    continue; /*Skip*/
                                }
                                EventType = "Information";
                                break;
                            default:
                                continue;
                        }
                        if (SendEventEmail(KioskId
                            , ref dbConn
                            , Convert.ToBoolean(row["sms_device"])
                            , EventType
                            , Globals.CurrentClientData.Rows[0]["Kiosk_Name"].ToString()
                            , Globals.CurrentClientData.Rows[0]["Unit_name"].ToString()
                            , proj_desc.ToString()
                            , Globals.CurrentClientData.Rows[0]["DateTime"].ToString()
                            , _serverNow
                            , Globals.CurrentClientData.Rows[0]["Source"].ToString()
                            , Globals.CurrentClientData.Rows[0]["Description"].ToString()
                            , row["email_address"].ToString()
                            , !Globals.CurrentClientData.Columns.Contains("kiosk_tzname") ? "local time" : Globals.CurrentClientData.Rows[0]["kiosk_tzname"].ToString()))
                        {
                            Sent = true;
                        }
                    }
                }
                return Sent;
            }
            finally
            {
                // Dispose is wrapped because KioskEmails is null when no recipient table was
                // returned. The empty catch absorbs the resulting exception.
                try
                {
                    KioskEmails.Dispose();
                }
                catch (Exception) { }
                KioskEmails = null;
            }
        }

        /// <summary>
        /// Composes and sends one event message to one address. It returns false without sending
        /// when the kiosk's project or site cannot be resolved, when the site has no SMTP server,
        /// or when any step throws. Otherwise it returns the result of SendEmail.
        /// </summary>
        static bool SendEventEmail(int KioskId
            , ref OdbcConnection dbConn
            , bool SMSDevice
            , string EventMsg
            , string KioskName
            , string UnitName
            , string KioskDescription
            , string KioskTime
            , DateTime ServerTime
            , string Source
            , string Description
            , string EmailAddress
            , string KioskTZ)
        {
            TimeZone OurTimeZone = TimeZone.CurrentTimeZone;
            string ServerTZ;
            try
            {
                // The server zone name follows daylight saving at the moment the event was
                // received. If the lookup fails, it falls back to the label "local time".
                if (OurTimeZone.IsDaylightSavingTime(ServerTime))
                {
                    ServerTZ = OurTimeZone.DaylightName;
                }
                else
                {
                    ServerTZ = OurTimeZone.StandardName;
                }
            }
            catch (Exception) { ServerTZ = "local time"; }

            try
            {

                object proj_id = Database.Utils.GetDataObject("SELECT project_id FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                int Project_ID;
                // A missing, NULL or non-numeric project id stops the send. Site ids are checked
                // the same way below.
                if (proj_id == null || proj_id == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(proj_id.ToString()))
                {
                    return false;
                }
                Project_ID = Convert.ToInt32(proj_id);

                object site_id = Database.Utils.GetDataObject("SELECT site_id FROM tbl_project WHERE (project_id = " + Project_ID.ToString() + ");", dbConn);
                int Site_ID;
                if (site_id == null || site_id == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(site_id.ToString()))
                {
                    return false;
                }
                Site_ID = Convert.ToInt32(site_id);

                serverlib.Sites.SiteSettings Settings = new SiteSettings(Site_ID, dbConn);

                object proj_NameObj = Database.Utils.GetDataObject("SELECT project FROM tbl_project WHERE (project_id = " + Project_ID.ToString() + ");", dbConn);
                string ProjectName;
                if (proj_NameObj != null && proj_NameObj != DBNull.Value)
                {
                    ProjectName = proj_NameObj.ToString();
                }
                else
                {
                    ProjectName = string.Empty;
                }

                if (Settings.SMTPServer.Length == 0)
                {
                    return false;
                }
                // With no configured sender, a default address is built on the SMTP server's host
                // name. This changes the Settings instance loaded for this call.
                if (Settings.FromEmailAddress.Length == 0)
                {
                    Settings.FromEmailAddress = "DormeRoServer@" + Settings.SMTPServer;
                }

                string MyServer;

                // The link to the server is added to the HTML body only when the site has a
                // ServerUrl.
                if (Settings.ServerUrl.Length == 0)
                    {
                        MyServer = string.Empty;
                    } 
                    else 
                    {
                        MyServer = "<br />\r\n<br />\r\nYou can access DormeRo Server at: <a href=\"" + Settings.ServerUrl + "\">" + Settings.ServerUrl + "</a><br />\r\n";
                    }

                string MessageText;
                string MessageSubject;

                

                bool RetVal = false;
                // SMS recipients get a short plain-text line with no HTML encoding.
                if (SMSDevice)
                {
                    MessageSubject = "DormeRo Event Message";
                    MessageText = "'" + KioskName + "' - '" + UnitName + "' in the '" + ProjectName + "' project in the '" + Settings.SiteName + "' site reported " + EventMsg + " on " + KioskTime + " (" + KioskTZ + ")";
                    RetVal = serverlib.Globals.SendEmail(EmailAddress, MessageSubject, MessageText, false, MailPriority.Normal, Settings);
                }
                else
                {
                    MessageSubject = EventMsg + " from '" + KioskName + "' - '" + UnitName + "'";
                    // Every value placed in the HTML body is HTML-encoded. The site name is
                    // included only when more than one site is active, and the kiosk description
                    // only when it is not empty. The description's newlines become <br /> after
                    // encoding, so the inserted tags survive.
                    MessageText = "<html><body>"
                                        + "Notified by DormeRo Kiosk '" + System.Web.HttpUtility.HtmlEncode(KioskName) + " - " + System.Web.HttpUtility.HtmlEncode(UnitName) + "' in the '" + System.Web.HttpUtility.HtmlEncode(ProjectName) + "' project" + (Globals.UtilityFunctions.GetActiveSiteCount(ref dbConn) > 1 ? " from the '" + System.Web.HttpUtility.HtmlEncode(Settings.SiteName) + "' site" : string.Empty) + "<br />" + ((string.IsNullOrEmpty(KioskDescription) ? string.Empty : "Kiosk Description: '" + System.Web.HttpUtility.HtmlEncode(KioskDescription) + "'<br />"))
                                        + "<br />The server has been notified of " + System.Web.HttpUtility.HtmlEncode(EventMsg) + "<br />"
                                        + "\r\nKiosk time: " + System.Web.HttpUtility.HtmlEncode(KioskTime) + " (" + System.Web.HttpUtility.HtmlEncode(KioskTZ) + ")<br />"
                                        + "\r\nServer time: " + ServerTime.ToString() + " (" + System.Web.HttpUtility.HtmlEncode(ServerTZ) + ")<br />"
                                        + "\r\n<br />"
                                        + "\r\nReporting Source: " + System.Web.HttpUtility.HtmlEncode(Source) + "<br />"
                                        + "\r\n" + System.Web.HttpUtility.HtmlEncode(Description).Replace('\n'.ToString(), "<br />") + MyServer
                                        + "</body></html>";
                    RetVal = serverlib.Globals.SendEmail(EmailAddress, MessageSubject, MessageText, true, MailPriority.Normal, Settings);
                }
                return RetVal;
            }
            catch (Exception) { return false; } //False---We could not send mail
            finally
            {
                OurTimeZone = null;
                ServerTZ = null;
            }
        }

        /// <summary>
        /// Mails every recipient flagged for status changes about a kiosk moving from OldStatus to
        /// NewStatus. The mail lists each failure that is not Good and each cleared failure. It
        /// returns silently when the project or site cannot be resolved or no recipient table is
        /// returned. Lookup exceptions reach the caller.
        /// </summary>
        internal static void SendStatusEmails(ref OdbcConnection dbConn, FailTypeCollection KioskStatus, KioskStatuses OldStatus, KioskStatuses NewStatus, FailTypeIDs[] ClearedFailures, int KioskId)
        {
            object site_id;
            int SiteID;

            object proj_id;
            int ProjID;

            object proj_name;
            object kiosk_name;
            object unit_name;
            object proj_desc;

            string Proj_Name;
            string Kiosk_Name;
            string Unit_Name;
            string Proj_Desc;

            string MyBody;
            string MySmsBody;

            string BadDesc;

            serverlib.Sites.SiteSettings Settings;

            DataTable KioskEmails = null;

            string MySubject;
            string MySmsSubject;
            try
            {
                // Each name and description is read with its own query. A NULL or missing value
                // becomes an empty string, so the message still builds.
                proj_id = Database.Utils.GetDataObject("SELECT project_id FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                if (proj_id == null || proj_id == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(proj_id.ToString()))
                {
                    return;
                }
                ProjID = Convert.ToInt32(proj_id);

                site_id = Database.Utils.GetDataObject("SELECT site_id FROM tbl_project WHERE (project_id = " + ProjID.ToString() + ");", dbConn);
                if (site_id == null || site_id == DBNull.Value || !CS_Utility_Lib.Utils.IsNumeric(site_id.ToString()))
                {
                    return;
                }
                SiteID = Convert.ToInt32(site_id);


                Settings = new SiteSettings(SiteID, dbConn);

                proj_name = Database.Utils.GetDataObject("SELECT project FROM tbl_project WHERE (project_id = " + ProjID.ToString() + ");", dbConn);
                if (proj_name != null && proj_name != DBNull.Value)
                {
                    Proj_Name = proj_name.ToString();
                }
                else
                {
                    Proj_Name = string.Empty;
                }

                kiosk_name = Database.Utils.GetDataObject("SELECT kiosk_name FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                if (kiosk_name != null && kiosk_name != DBNull.Value)
                {
                    Kiosk_Name = kiosk_name.ToString();
                }
                else
                {
                    Kiosk_Name = string.Empty;
                }

                unit_name = Database.Utils.GetDataObject("SELECT unit_name FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                if (unit_name != null && unit_name != DBNull.Value)
                {
                    Unit_Name = unit_name.ToString();
                }
                else
                {
                    Unit_Name = string.Empty;
                }

                proj_desc = Database.Utils.GetDataObject("SELECT proj_desc FROM tbl_kiosk WHERE (kiosk_id = " + KioskId.ToString() + ");", dbConn);
                if (proj_desc != null && proj_desc != DBNull.Value)
                {
                    Proj_Desc = proj_desc.ToString();
                }
                else
                {
                    Proj_Desc = string.Empty;
                }

                // Kiosk, unit, project and site names and the description are HTML-encoded. The
                // status names come from the enum values.
                MyBody = "<html><body>DormeRo Kiosk '" + System.Web.HttpUtility.HtmlEncode(Kiosk_Name) + " - " + System.Web.HttpUtility.HtmlEncode(Unit_Name) + "' in the '" + System.Web.HttpUtility.HtmlEncode(Proj_Name) + "' project" + (GetActiveSiteCount(ref dbConn) > 1 ? " from the '" + System.Web.HttpUtility.HtmlEncode(Settings.SiteName) + "' site" : string.Empty) + " has changed status from '" + OldStatus.ToString() + "' to '" + NewStatus.ToString() + "'.<br />" + ((string.IsNullOrEmpty(Proj_Desc) ? string.Empty : "Kiosk Description: '" + System.Web.HttpUtility.HtmlEncode(Proj_Desc) + "'<br />"))
                            + "<br />The status changed due to one or more of the causes: <br />";

                // Failures whose status is Good are left out. A failure with no short
                // description is listed by its id.
                foreach (FailType failure in KioskStatus)
                {
                    // A failure with no short description is listed by its id, for example the
                    // FailTypeIDs name.
                    if (failure.CurrentStatus != KioskStatuses.Good)
                    {
                        BadDesc = failure.ShortDescription;
                        if (string.IsNullOrEmpty(BadDesc))
                        {
                            BadDesc = failure.FailTypeId.ToString();
                        }
                        MyBody += System.Web.HttpUtility.HtmlEncode(BadDesc) + "<br />";
                    }
                }

                // Cleared failures are looked up by id in KioskStatus to get their description,
                // and each line is prefixed "(Cleared)".
                foreach (FailTypeIDs failtype in ClearedFailures)
                {
                    BadDesc = KioskStatus[failtype].ShortDescription;
                    if (string.IsNullOrEmpty(BadDesc))
                    {
                        BadDesc = failtype.ToString();
                    }
                    MyBody += "(Cleared) " + System.Web.HttpUtility.HtmlEncode(BadDesc) + "<br />";
                }

                MyBody += (Settings.ServerUrl == null || Settings.ServerUrl.Length == 0) ? string.Empty : "<br />You can access DormeRo Server at: <a href=\"" + Settings.ServerUrl + "\">" + Settings.ServerUrl + "</a><br /></body></html>";

                // The SMS text is plain, keeps no HTML, and states only the new status.
                MySmsBody = "Project: " + Proj_Name + "\r\nKiosk: " + Kiosk_Name + "\r\nUnit: " + Unit_Name + "\r\nKiosk status changed to: " + NewStatus.ToString();
                MySubject = "DormeRo Status Changed: " + Kiosk_Name + " - " + Unit_Name;
                MySmsSubject = "DormeRo Status Changed";

                KioskEmails = GetEmailsForKiosk(EmailListType.StatusChange, KioskId);
                if (KioskEmails == null)
                {
                    return;
                }

                foreach (DataRow row in KioskEmails.Rows)
                {
                    // Each send has its own try so that one failing address does not stop mail to
                    // the rest.
                    try
                    {
                        if (Convert.ToBoolean(row["sms_device"]))
                        {
                            serverlib.Globals.SendEmail(row["email_address"].ToString(), MySmsSubject, MySmsBody, false, MailPriority.Normal, Settings);
                        }
                        else
                        {
                            serverlib.Globals.SendEmail(row["email_address"].ToString(), MySubject, MyBody, true, MailPriority.Normal, Settings);
                        }
                    }
                    catch (Exception) { }
                }
                return;
            }
            finally
            {
                proj_id = null;
                site_id = null;
                proj_name = null;
                kiosk_name = null;
                unit_name = null;
                ProjID = 0;
                SiteID = 0;
                Proj_Name = null;
                Kiosk_Name = null;
                Unit_Name = null;
                proj_desc = null;
                Proj_Desc = null;
                MyBody = null;
                MySmsBody = null;
                MySubject = null;
                MySmsSubject = null;
                BadDesc = null;
                try
                {
                    // Dispose is wrapped because KioskEmails may still be null here, for example
                    // after an early return.
                    KioskEmails.Dispose();
                }
                catch (Exception) { }
                KioskEmails = null;
            }
        }

        /// <summary>
        /// Counts the sites whose active value is greater than zero. A NULL result or any query
        /// error gives 0, which hides the site name in the message bodies.
        /// </summary>
        static int GetActiveSiteCount(ref OdbcConnection DBConn)
        {
            object tObj = null;
            try
            {
                tObj = Database.Utils.GetDataObject("SELECT COUNT(site_id) FROM tbl_site WHERE active > 0", DBConn);
                if (tObj == null || tObj == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt32(tObj.ToString());
            }
            catch (Exception) { return 0; }
            finally
            {
                tObj = null;
            }
        }

        /// <summary>
        /// Returns the caller's REMOTE_ADDR server variable. Returns null when the variable is
        /// empty or missing, or when there is no current HTTP context and the access throws.
        /// </summary>
        private static string GetRequestIPAddress()
        {
            try
            {
                if (System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] == "" || System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] == null)
                {
                    return null;//Don't throw exception...not that important
                }
                else
                {
                    return System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }

            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Builds a time-zone record from the heartbeat's time_zone_name and time_zone_bias
        /// columns. Returns KioskTimeZone.Empty when either column is absent, and returns the
        /// stored record when CompareTo finds no difference.
        /// </summary>
        private static KioskTimeZone GetKioskTimeZoneFromHBData(int KID)
        {
            if (!(Globals.CurrentClientData.Columns.Contains("time_zone_name")
                && Globals.CurrentClientData.Columns.Contains("time_zone_bias")))
            {
                return KioskTimeZone.Empty;
            }

            KioskTimeZone ExistingTZ;
            try
            {
                // A failed lookup of the stored zone is treated as no stored zone, so the new
                // record is returned.
                ExistingTZ = Globals.UtilityFunctions.GetTimeZoneForKioskID(KID);
            }
            catch (Exception)
            {
                ExistingTZ = KioskTimeZone.Empty;
            }

            KioskTimeZone NewTz = new KioskTimeZone();
            NewTz.KioskID = KID;
            // The reported bias is negated. For example, a bias of 300 is stored as -300 minutes.
            // A missing value falls back to the server's current UTC offset, which is negated the
            // same way, so +120 is stored as -120.
            NewTz.KioskTimeZoneBias = -1 * Globals.UtilityFunctions.GetRowValInt32(Globals.CurrentClientData.Rows[0], "time_zone_bias", (int)(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes));
            // An id of 0 marks a record that has not been matched to a stored time-zone row.
            NewTz.KioskTimeZoneID = 0;
            NewTz.KioskTimeZoneSysID = Globals.UtilityFunctions.GetRowValString(Globals.CurrentClientData.Rows[0], "time_zone_name", string.Empty);
            NewTz.TimeZoneRecievedTime = DateTime.Now;
            try
            {
                // The offset built from the stored bias is passed alongside the reported name. Any
                // lookup failure leaves the zone marked unresolved.
                NewTz.TimeZoneInfo = KioskTimeZone.LookupTimeZoneInfo(NewTz.KioskTimeZoneSysID, TimeSpan.FromMinutes(NewTz.KioskTimeZoneBias));
                NewTz.TimeZoneResolved = true;
            }
            catch (Exception)
            {
                NewTz.TimeZoneResolved = false;
            }
            // A resolved zone replaces the reported name with the zone's Id and sets its display
            // name. Otherwise the raw reported name doubles as the display name.
            if (NewTz.TimeZoneResolved && NewTz.TimeZoneInfo != null)
            {
                NewTz.KioskTimeZoneSysID = NewTz.TimeZoneInfo.Id;
                NewTz.KioskTimeZoneDispName = NewTz.TimeZoneInfo.DisplayName;
            }
            else
            {
                NewTz.KioskTimeZoneDispName = NewTz.KioskTimeZoneSysID;
            }

            if (ExistingTZ.CompareTo(NewTz) == 0)
            {
                // Returning the stored record when nothing differs keeps its existing id and
                // received time.
                return ExistingTZ; //Nothing changed
            }
            return NewTz;
        }

    }
}
