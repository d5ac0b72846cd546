using System;

using serverlib.Reports;
using serverlib.Reports.SessionStats;

namespace serverlib.Feeds
{
    public partial class Feed
    {
        /// <summary>
        /// One item per kiosk with its browsing sessions of the last 24 hours: count, total and
        /// average length.
        /// </summary>
        private void StatsSessionFeed(int[] idArr)
        {
            // An empty kiosk list yields an error and no items.
            if (idArr.Length == 0)
            {
                AddError("No kiosks");
                return;
            }

            // The window is the 24 hours up to now in server local time, matching the report's
            // time zone type and the item heading.
            DateTime end = DateTime.Now;
            DateTime start = end.AddDays(-1);

            TableMaker itemData = new TableMaker();
            itemData.tagTable = tagTable;
            itemData.tagTdHead = tagTdHead;
            itemData.etagTdHead = etagTdHead;

            foreach (int kid in idArr)
            {
                SessionStatsReport ssr = SessionStatsReport.GetKioskReport(ut, kid, start, end, KioskTimezoneType.ServerLocalTime);

                string nameAddon = string.Empty;
                string kioskTag = null, locationTag = null;
                // The name and location are added only when the lookup succeeds and the mode is
                // not StatsSession_K.
                if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(kid, ref kioskTag, ref locationTag) && FeedMode.StatsSession_K != mode)
                    nameAddon = " (" + kioskTag + " | " + locationTag + ')';

                FeedItem fi = new FeedItem();
                fi.head = "-- " + end.ToString() + nameAddon + " --";
                fi.userData = kid.ToString();
                fi.body = cdataBegin;

                itemData.Begin();
                itemData.ItemHead("Sessions (24h)");
                itemData.ItemData(ssr.SessionCount);
                itemData.NextRow();
                // Length rows are left out when there were no sessions.
                if (ssr.SessionCount > 0)
                {
                    itemData.ItemHead("Total Length");
                    itemData.ItemData(ssr.TtlSessionLengthString);
                    itemData.NextRow();
                    itemData.ItemHead("Avg Length");
                    itemData.ItemData(ssr.AvgSessionLengthString);
                }
                fi.body += itemData.End();
                fi.body += cdataEnd;

                items.Add(fi);
            }
        }
    }
}
