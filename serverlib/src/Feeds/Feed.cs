/*
 * Turns an encoded feed id into a list of feed items. GetUT decrypts the id into a data id, user
 * id and mode. CalcDataNameAndIdArr then picks the kiosk ids (one kiosk, or those of a project,
 * site or group) and a display name. Init routes the ids to the heartbeat, status or stats-session
 * routine. The heartbeat and status routines merge per-kiosk rows into one table sorted newest
 * first. Each row becomes a FeedItem whose body is a CDATA-wrapped HTML table built with
 * TableMaker. Problems are reported as error items, except for a missing user token, which throws.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Odbc;

using serverlib.Users.Roles;
using serverlib.Database;


namespace serverlib.Feeds
{
    /// <summary>
    /// Creates a feed from the information provided in the id.
    /// </summary>
    public partial class Feed
    {
        /// <summary>
        /// The CDATA markers wrap each HTML body so its markup can sit inside the feed's XML
        /// without escaping.
        /// </summary>
        const string cdataBegin = "<![CDATA[";
        const string cdataEnd = "]]>";
        /// <summary>
        /// Tag pairs for header cells: the red bold pair marks section titles in the outer table,
        /// and the purple pair marks field names in the inner tables. Both tables share tagTable.
        /// </summary>
        const string tagTdTitleHead = "<td><font color='red'><b>";
        const string etagTdTitleHead = "</b></font></td> ";
        const string tagTdHead = "<td><font color='purple'>";
        const string etagTdHead = "</font></td> ";
        const string tagTable = "<table cellpadding='2' cellspacing='6' border='0'>";

        // Output
        public FeedCollection items;

        // Info, Outputs from GetUT
        public FeedMode mode;
        /// <summary>
        /// Set by GetUT from the decrypted id. It is a kiosk, project, site or group id, depending
        /// on mode.
        /// </summary>
        public int dataId;
        /// <summary>
        /// Set by CalcDataNameAndIdArr. It stays null for modes outside its switch, or when a kiosk
        /// name lookup fails.
        /// </summary>
        public string dataName;
        /// <summary>
        /// Token for the decrypted user, passed to every report query below.
        /// </summary>
        UserToken ut;

        /// <summary>
        /// Base for the status image paths. After Init it always ends with '/'.
        /// </summary>
        string resolvedClientUrl;

        /// <summary>
        /// Initializes feed's user token info
        /// </summary>
        /// <param name="feed_guid"></param>
        private void GetUT(string feed_guid)
        {
            // userID starts at 0 and is filled by reference, together with the dataId and mode
            // fields.
            int userID = 0;
            UtilityFunctions.DecryptFeedStr(feed_guid, ref dataId, ref userID, ref mode);
            ut = new UserToken(userID);
        }


        /// <summary>
        /// The id parameter is only used for the name lookups, while the kiosk id lists come from
        /// the dataId field. Init passes dataId, so both refer to the same entity. Modes not listed
        /// leave idArr and dataName unchanged.
        /// </summary>
        private void CalcDataNameAndIdArr(int id, ref int[] idArr)
        {
            string ktag = null, ltag = null;
            switch (mode)
            {
                default:
                    break;
                case FeedMode.Heartbeat_K:
                case FeedMode.StatusChange_K:
                case FeedMode.StatsSession_K:
                    // A kiosk-level feed covers just that one kiosk. dataName is set only if the
                    // kiosk name lookup succeeds.
                    idArr = new int[] { dataId };
                    if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(id, ref ktag, ref ltag))
                        dataName = "Kiosk: " + ktag + " | " + ltag;
                    break;
                case FeedMode.Heartbeat_P:
                case FeedMode.StatusChange_P:
                case FeedMode.StatsSession_P:
                    // Project, site and group modes ask their own utilities for the member kiosk
                    // ids, and prefix the name with the entity type.
                    idArr = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(dataId, false);
                    dataName = "Project: " + serverlib.Projects.UtilityFunctions.GetProjectNameFromID(id);
                    break;
                case FeedMode.Heartbeat_S:
                case FeedMode.StatusChange_S:
                case FeedMode.StatsSession_S:
                    idArr = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(dataId, false);
                    dataName = "Site: " + serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(id);
                    break;
                case FeedMode.Heartbeat_G:
                case FeedMode.StatusChange_G:
                case FeedMode.StatsSession_G:
                    idArr = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(dataId, false);
                    dataName = "Group: " + serverlib.Groups.UtilityFunctions.GetGroupNameFromID(id);
                    break;
            }
        }

        /// <summary>
        /// Treats sec as seconds since the Unix epoch. The parsed DateTime has an unspecified kind,
        /// which ToLocalTime treats as UTC. So sec = 3600 gives 1:00 AM UTC on the epoch day,
        /// shifted to the server's zone and formatted with the current culture.
        /// </summary>
        private string ConvertSecondsToLocalTime(int sec)
        {

            DateTime dt = DateTime.ParseExact("1/1/1970 12:00 AM", "M/d/yyyy h:mm tt", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            dt = dt.AddSeconds(sec);
            DateTime localDt = dt.ToLocalTime();
            return localDt.ToString();
        }

        /// <summary>
        /// With no base URL, resolvedClientUrl becomes "/", so image paths come out root-relative,
        /// such as "/images/status_normal.gif".
        /// </summary>
        public Feed(string id)
        {
            Init(id, string.Empty);
        }

        /// <summary>
        /// tildeResolved is the base URL for image paths. A trailing slash is added if it is
        /// missing, and it must not be null because EndsWith is called on it.
        /// </summary>
        public Feed(string id, string tildeResolved)
        {
            Init(id, tildeResolved);
        }

        private void Init(string id, string tildeResolved)
        {
            resolvedClientUrl = tildeResolved;
            if (!resolvedClientUrl.EndsWith("/"))
                resolvedClientUrl += '/';

            // GetUT must run first, because it sets mode and dataId, which the later steps read.
            GetUT(id);
            if (ut == null)
                throw new TokenPermissionException("Could not get a valid user token for feed");

            // The collection is created before any AddError call can append to it.
            items = new FeedCollection();

            int[] idArr = null;
            // idArr stays null for modes outside the switch. Those modes reach the final else
            // branch and never use it.
            CalcDataNameAndIdArr(dataId, ref idArr);

            // The Heartbeat modes are heartbeat feeds, the StatusChange modes are status feeds and
            // the StatsSession modes are stats feeds, each covering kiosk, project, site and group.
            // Any other value yields a single error item.
            if (mode >= FeedMode.Heartbeat_K && mode <= FeedMode.Heartbeat_G)
                HeartbeatFeed(idArr);
            else if (mode >= FeedMode.StatusChange_K && mode <= FeedMode.StatusChange_G)
                StatusFeed(idArr);
            else if (mode >= FeedMode.StatsSession_K && mode <= FeedMode.StatsSession_G)
                StatsSessionFeed(idArr);
            else
                AddError("Invalid id");
        }

        /// <summary>
        /// Appends one item with a fixed head and err as a plain body, with no CDATA wrapping.
        /// </summary>
        private void AddError(string err)
        {
            FeedItem fi = new FeedItem();
            fi.head = "An Error Occured";
            fi.body = err;
            items.Add(fi);
        }

        private void HeartbeatFeed(int[] idArr)
        {
            // A project, site or group with no kiosks yields a single error item.
            if (idArr.Length == 0)
            {
                AddError("No kiosks");
                return;
            }

            DataTable dt = null;

            // Get fifteen entries max for feed - but don't overflow feed for too many kiosks.
            int max = 15;
            // The per-kiosk row cap shrinks as kiosks grow. For 1 kiosk the cap is 15 - 0 = 15,
            // for 10 kiosks it is 15 - 7 = 8, and for 20 kiosks it is 15 - 14 = 1, raised to 5.
            max -= (int)(idArr.Length * 0.7);
            if (max < 5)
                max = 5;

            int id_kid = -1;

            foreach (int k in idArr)
            {
                // get data for a particular kiosk
                DataTable tmpDT = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatsForKioskDS(
                    ut,
                    k,
                    DateTime.Now,
                    DateTime.Now, 
                    true);
                // One failed query ends the whole feed with an error item. Rows from earlier
                // kiosks are discarded.
                if (tmpDT == null)
                {
                    AddError("Could not get data from database");
                    return;
                }

                // clone the table for data from all kiosks
                if (dt == null)
                {
                    // Clone copies only the schema. The added "kid" column records which kiosk
                    // each merged row came from.
                    dt = tmpDT.Clone();
                    dt.Columns.Add("kid", typeof(int));
                    id_kid = dt.Columns.IndexOf("kid");
                }

                // Copy the rows
                int j = 0;
                foreach (DataRow r in tmpDT.Rows)
                {
                    dt.ImportRow(r);
                    // Tags the row just imported, which is always the last row of dt.
                    dt.Rows[dt.Rows.Count - 1][id_kid] = k;

                    // The check comes after the import, so up to max + 1 rows are taken per kiosk.
                    // With max 5, rows j = 0 through 5 are imported.
                    if (j == max)
                        break;
                    ++j;
                }
            }

            // Sort by date - need a table for this...
            dt.DefaultView.Sort = "server_timestamp DESC";
            // ToTable materializes the sorted view, so the loop below visits rows newest first.
            dt = dt.DefaultView.ToTable();


            //  ids used in feeds
            int id_heartbeatid = dt.Columns.IndexOf("heartbeat_id");
            // Only heartbeat_id is checked. The other columns are read below by index without
            // checks.
            if (id_heartbeatid == -1)
            {
                AddError("DataTable is not valid - aborting");
                return;
            }
            int id_timestamp = dt.Columns.IndexOf("server_timestamp");
            int id_upTime = dt.Columns.IndexOf("up_time");
            int id_pagesServed = dt.Columns.IndexOf("pages");
            // others used...
            int id_memoryLoad = -1;
            int id_memoryUsed = -1;
            int id_memoryTotal = -1;
            int id_workingSetCur = -1;
            int id_workingSetPeak = -1;
            int id_virtualUsed = -1;
            int id_virtualTotal = -1;
            int id_cpuIdle = -1;
            int id_cpuKernel = -1;
            int id_cpuUser = -1;
            int id_handleCount = -1;
            int id_gdiObjects = -1;
            int id_lastPageTime = -1;
            int id_lastErrorUrl = -1;
            int id_lastPageUrl = -1;
            int id_errorPages = -1;
            int id_restrictPages = -1;
            int id_printPages = -1;
            int id_scriptErrors = -1;
            int id_activeTime = -1;

            int heartbeatId = 0;
            int pagesNum = 0;
            int upTimeNum = 0;
            bool bfirst = false;
            double percCpuIdle, percCpuKernel, percCpuUser, percTimeSum, percCpu;

            TableMaker itemBody = new TableMaker();
            itemBody.tagTable = tagTable;
            itemBody.tagTdHead = tagTdTitleHead;
            itemBody.etagTdHead = etagTdTitleHead;

            TableMaker itemData = new TableMaker();
            itemData.tagTable = tagTable;
            itemData.tagTdHead = tagTdHead;
            itemData.etagTdHead = etagTdHead;

            foreach (DataRow r in dt.Rows)
            {
                // A null heartbeat id marks a missed-heartbeat row. The pages count is read only
                // for real heartbeats.
                if (serverlib.Database.UtilityFunctions.GetRowVal(r, id_heartbeatid) != null)
                {
                    heartbeatId = (int)r[id_heartbeatid];  
                    pagesNum = (int)r[id_pagesServed];
                }
                else
                {
					// -1 selects the missed-heartbeat branch below.
					heartbeatId = -1;  
				}
                upTimeNum = (int)r[id_upTime];
                DateTime serverTime = (DateTime)r[id_timestamp];
                int kid = (int)r[id_kid];

                string nameAddon = string.Empty;
                FeedItem nFi = new FeedItem();

                string kioskTag = null, locationTag = null;
                // The kiosk name is added to heads for multi-kiosk feeds only. A single-kiosk feed
                // is already identified by dataName.
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(kid, ref kioskTag, ref locationTag) &&
                    FeedMode.Heartbeat_K != mode)
                {
                    nameAddon = " (" + kioskTag + " | " + locationTag + ')';
                }

                if (heartbeatId != -1)
                {
                    nFi.head = "--" + ' ' + serverTime.ToString() + nameAddon + ' ' + "--";
                    nFi.userData = heartbeatId.ToString();

                    DataTable hbDetails = serverlib.Reports.KioskHeartbeats.HeartbeatReport.GetHeartbeatDetailsDS(
                        ut,
                        heartbeatId
                        );

                    // If the details query returns null, the item is still added with its head,
                    // but its body stays unset.
                    if (hbDetails != null)
                    {

                        if (!bfirst)
                        {
							bfirst = true;
							id_memoryLoad = hbDetails.Columns.IndexOf("memory_load");
							id_memoryUsed = hbDetails.Columns.IndexOf("memory_used");
							id_memoryTotal = hbDetails.Columns.IndexOf("memory_total");
							id_workingSetCur = hbDetails.Columns.IndexOf("ws_current");
							id_workingSetPeak = hbDetails.Columns.IndexOf("ws_peak");
							id_virtualUsed = hbDetails.Columns.IndexOf("virt_used");
							id_virtualTotal = hbDetails.Columns.IndexOf("virt_total");
							id_cpuIdle = hbDetails.Columns.IndexOf("CPU_idle");
							id_cpuKernel = hbDetails.Columns.IndexOf("CPU_kernel");
							id_cpuUser = hbDetails.Columns.IndexOf("CPU_user");
							id_handleCount = hbDetails.Columns.IndexOf("handle_count");
							id_gdiObjects = hbDetails.Columns.IndexOf("GDI_objects");
							id_lastPageTime = hbDetails.Columns.IndexOf("last_page_time");
							id_lastErrorUrl = hbDetails.Columns.IndexOf("last_error_URL");
							id_lastPageUrl = hbDetails.Columns.IndexOf("last_page_URL");
							id_errorPages = hbDetails.Columns.IndexOf("error_pages");
							id_restrictPages = hbDetails.Columns.IndexOf("restrict_pages");
							id_printPages = hbDetails.Columns.IndexOf("print_pages");
							id_scriptErrors = hbDetails.Columns.IndexOf("script_errors");
							id_activeTime = hbDetails.Columns.IndexOf("active_time");
                        }



                        // Only the first detail row is used. The outer table (itemBody) holds the
                        // section titles, and each section's inner table (itemData) is restarted
                        // with Begin and nested into one outer cell through End.
                        DataRow d = hbDetails.Rows[0];
                        nFi.body = cdataBegin;
                        itemBody.Begin();

                        itemBody.ItemHead("Memory");
                        itemBody.NextRow();
						itemData.Begin();
							itemData.ItemHead("Load");
							itemData.ItemData(((int)d[id_memoryLoad]).ToString() + '%');
							itemData.NextRow();

							itemData.ItemHead("Used");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_memoryUsed], true));
							itemData.ItemHead("Total");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_memoryTotal], true));
							itemData.NextRow();

							itemData.ItemHead("Working Set Cur");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_workingSetCur], false));
							itemData.ItemHead("Working Set Peak");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_workingSetPeak], false));
							itemData.NextRow();
	
							itemData.ItemHead("Virtual Used");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_virtualUsed], true));
							itemData.ItemHead("Virtual Total");
							itemData.ItemData(Globals.FormatFileSize((int)d[id_virtualTotal], true));
                        itemBody.ItemData(itemData.End());
						itemBody.NextRow();

                        // CPU
                        percCpuIdle = (int)d[id_cpuIdle];
                        percCpuKernel = (int)d[id_cpuKernel];
                        percCpuUser = (int)d[id_cpuUser];
                        percTimeSum = percCpuKernel + percCpuUser;
                        // CPU use is the busy share of sampled time. For idle 60, kernel 10 and
                        // user 30, the busy sum is 40, and 40 / (40 + 60) * 100 gives 40%.
                        percCpu = (percTimeSum / (percTimeSum + percCpuIdle)) * 100;

                        itemBody.ItemHead("Processor Usage");
                        itemBody.NextRow();
                        itemData.Begin();
                            itemData.ItemHead("CPU");
                            itemData.ItemData(Math.Round(percCpu, 2).ToString() + '%');
                        itemBody.ItemData(itemData.End());
						itemBody.NextRow();

                        itemBody.ItemHead("System Objects");
                        itemBody.NextRow();
                        itemData.Begin();
                            itemData.ItemHead("Handles");
                            itemData.ItemData((int)d[id_handleCount]);
                            itemData.ItemHead("GDI Obj");
                            itemData.ItemData((int)d[id_gdiObjects]);
                        itemBody.ItemData(itemData.End());
                        itemBody.NextRow();

                        itemBody.ItemHead("DormeRo Browsing");
                        itemBody.NextRow();
                        itemData.Begin();
                            // up time
                            itemData.ItemHead("Ttl Up Time");
                            itemData.ItemData(upTimeNum);
                            // pages served
                            itemData.ItemHead("Pages Served");
                            itemData.ItemData(pagesNum);
                            itemData.NextRow();

                            // last page time
                            itemData.ItemHead("Last Page Time");
                            // last_page_time is stored as epoch seconds and shown in server-local
                            // time.
                            itemData.ItemData(ConvertSecondsToLocalTime((int)d[id_lastPageTime]));
                            // last page URL
                            itemData.ItemHead("Last Page URL");
                            // URLs are HTML-encoded before they are placed inside the table
                            // markup.
                            itemData.ItemData(System.Net.WebUtility.HtmlEncode((string)d[id_lastPageUrl]));
                            itemData.NextRow();

                            // Error pages
                            itemData.ItemHead("Error Pages");
                            itemData.ItemData((int)d[id_errorPages]);
                            // URL of last error page
                            itemData.ItemHead("Last Error URL");
                            // A missing last-error URL falls back to an empty string before
                            // encoding.
                            itemData.ItemData(System.Net.WebUtility.HtmlEncode(serverlib.Database.UtilityFunctions.GetRowValString(
                                d, 
                                id_lastErrorUrl, 
                                string.Empty)));
                            itemData.NextRow();

                            // Blocked Pages
                            itemData.ItemHead("Blocked Pages");
                            itemData.ItemData((int)d[id_restrictPages]);
                            // Printed Pages
                            itemData.ItemHead("Printed Pages");
                            itemData.ItemData((int)d[id_printPages]);
                            itemData.NextRow();

                            // Script Errors
                            itemData.ItemHead("Script Errors");
                            itemData.ItemData((int)d[id_scriptErrors]);
                            itemData.ItemHead("Active Time");
                            itemData.ItemData((int)d[id_activeTime]);
                        itemBody.ItemData(itemData.End());
						
						nFi.body += itemBody.End();
                        nFi.body += cdataEnd;
                    }
                }
                else
                {
                    // For missed rows, up_time holds the number of missed heartbeats. A value of 3
                    // gives "-- Missed 3 Heartbeats --", 1 gives "-- Missed 1 Heartbeat --", and 0
                    // gives "-- Missed Heartbeat --", each with any kiosk name placed before the
                    // closing dashes.
                    nFi.head = "-- Missed " + (upTimeNum > 0 ? upTimeNum.ToString() + ' ' : string.Empty) + "Heartbeat";
                    if (upTimeNum > 1)
                        nFi.head += 's';
                    nFi.head += nameAddon + ' ' + "--";

                    // userData joins the missed count and the timestamp with a '.', because there
                    // is no heartbeat id to use.
                    nFi.userData = upTimeNum.ToString() + '.' + serverTime.ToString();
                    nFi.body = cdataBegin + "<font color='red'>should have been before:</font> " +
                            serverTime.ToString() + cdataEnd;
                }
                items.Add(nFi);
            }
        }

        /// <summary>
        /// Builds one item per status change in the last day, across all kiosks, newest first. It
        /// uses the same per-kiosk cap as HeartbeatFeed, which is also passed to the history query
        /// as a row limit.
        /// </summary>
        private void StatusFeed(int[] idArr)
        {
            if (idArr.Length == 0)
            {
                AddError("No kiosks");
                return;
            }

            DataTable dt = null;

            int max = 15;
            max -= (int)(idArr.Length * 0.7);
            if (max < 5)
                max = 5;

            int timeColId = -1;
            // The current time is captured once, so every kiosk's rows are compared against the
            // same instant.
            DateTime currTime = DateTime.Now;

            foreach (int k in idArr)
            {
                DataTable tmpDT = serverlib.Reports.FailureStatus.HistoryReport.GetHistoryDT(ut, k, max);
                if (tmpDT == null)
                {
                    AddError("Could not get data from database");
                    return;
                }

                if (dt == null)
                {
                    dt = tmpDT.Clone();
                    // The timestamp column index comes from the first table and is reused for
                    // later kiosks' tables.
                    timeColId = dt.Columns.IndexOf("status_timestamp");
                }

                int j = 0;
                foreach (DataRow r in tmpDT.Rows)
                {
                    // Keeps only changes from the last 24 hours. A change 30 hours old, plus one
                    // day, is still 6 hours in the past, so it is skipped. Skipped rows do not
                    // count toward j.
                    DateTime now = ((DateTime)r[timeColId]).AddDays(1);
                    if (now < currTime)
                        continue;

                    dt.ImportRow(r);

                    if (j == max)
                        break;
                    ++j;
                }
            }
            dt.DefaultView.Sort = "status_timestamp DESC";
            // Sorting and materializing yields all kiosks' changes newest first.
            dt = dt.DefaultView.ToTable();


            // ids of fields to grab
            int id_kiosk = dt.Columns.IndexOf("kiosk_id");
            int id_severity = dt.Columns.IndexOf("severity_level");
            int id_manual = dt.Columns.IndexOf("manual_change");
            int id_statushist = dt.Columns.IndexOf("statushist_id");

            // main feed loop
            int kioskId = 0;
            int severity = 0;
            int manual_change = 0;
            string nameAddon = string.Empty;
            string strike = "--";
            DateTime statusTime;

            TableMaker itemBody = new TableMaker();
            itemBody.tagTable = tagTable;
            itemBody.tagTdHead = tagTdTitleHead;
            itemBody.etagTdHead = etagTdTitleHead;

            TableMaker itemData = new TableMaker();
            itemData.tagTable = tagTable;
            itemData.tagTdHead = tagTdHead;
            itemData.etagTdHead = etagTdHead;
            foreach (DataRow r in dt.Rows)
            {
                kioskId = (int)r[id_kiosk];
                severity = (int)r[id_severity];
                // Convert.ToInt32 accepts manual_change stored as either a boolean or a numeric
                // column.
                manual_change = System.Convert.ToInt32(r[id_manual]);
                nameAddon = string.Empty;
                FeedItem fi = new FeedItem();

                string kioskTag = null, locationTag = null;
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(kioskId, ref kioskTag, ref locationTag) &&
                    FeedMode.StatusChange_K != mode)
                {
                    nameAddon = " (" + kioskTag + " | " + locationTag + ')';
                }

                statusTime = (DateTime)r[timeColId];


                fi.head = strike + ' ' + statusTime.ToString() + nameAddon + ' ' + strike;
                // userData carries the status-history id, which is also used below to look up the
                // reasons.
                fi.userData = r[id_statushist].ToString();
                fi.body = cdataBegin;

                itemData.Begin();

                itemData.ItemHead("Status");
                // Severity 2 selects the error icon, 1 the warning icon, and anything else the
                // normal icon. With base "/app/" and severity 1 this gives <img
                // src='/app/images/status_warning.gif' alt='Warning'>.
                itemData.ItemData("<img src='" +
                    resolvedClientUrl +
                    "images/" +
                    (severity == 2 ? "status_error.gif' alt='ERROR'" :
                    (severity == 1 ? "status_warning.gif' alt='Warning'" : "status_normal.gif' alt='Normal'")) +
                    '>'
                    );
                itemData.NextRow();

                itemData.ItemHead("Manual Change");
                itemData.ItemData(manual_change == 0 ? "No" : "Yes");
                itemData.NextRow();

                // Fetches the failure reasons for this status-history entry of this kiosk.
                DataTable tmpFD = serverlib.Reports.FailureStatus.HistoryReport.GetHistoryReasonsDT(
                    ut, 
                    kioskId,
                    (int)r[id_statushist]
                    );
                if (tmpFD != null)
                {
                    int failDesc = tmpFD.Columns.IndexOf("failtype_desc_short");
                    string fail = string.Empty;
                    foreach (DataRow j in tmpFD.Rows)
                    {
                        // Rows whose short description is null are left out of the list.
                        object o = serverlib.Database.UtilityFunctions.GetRowVal(j, failDesc);
                        if (o != null)
                        {
                            string tmpFailShortDesc = o.ToString();
                            fail += tmpFailShortDesc;

                            // Hard occurrences are listed without a count. Other reasons show
                            // fail_count in parentheses. Each reason ends with a <br> line break.
                            if (!Convert.ToBoolean(j["fail_hardoccur"]))
                                fail += " (" + j["fail_count"].ToString() + ")<br>";
                            else
                                fail += "<br>";

                        }
                    }

                    // The Reasons row is added only when at least one description was found.
                    if (fail != string.Empty)
                    {
                        itemData.ItemHead("Reasons");
                        itemData.ItemData(fail);
                    }
                }
                else
                    itemData.ItemData("None or Error");

                fi.body += itemData.End();
                fi.body += cdataEnd;
                
                items.Add(fi);
            }
        }
    }
}
