/*
 * Shows one event log entry on a mobile page: it looks up a cached DataTable by the "eldid" query
 * value, takes the row at the "elidx" index, and writes that row's fields, HTML-encoded, into the
 * page's literals. Each property re-reads the query string and cache on every access and throws if
 * a value is missing, unparsable or out of range, or if the table is no longer cached.
 */
using System;

public class m_EventLogDetail : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Literal litDate;
    protected System.Web.UI.WebControls.Literal litTime;
    protected System.Web.UI.WebControls.Literal litType;
    protected System.Web.UI.WebControls.Literal litSource;
    protected System.Web.UI.WebControls.Literal litEventID;
    protected System.Web.UI.WebControls.Literal litDesc;

    public new m_LORNETIXMobile Master
    {
        get
        {
            return (m_LORNETIXMobile)base.Master;
        }
    }

    private string DataID
    {
        get
        {
            string dataid = Request.QueryString["eldid"];
            if (String.IsNullOrEmpty(dataid))
                throw new Exception("No data id specified.");
            return dataid;
        }
    }

    private int EventIndex
    {
        get
        {
            int index;
            if (!int.TryParse(Request.QueryString["elidx"], out index))
                throw new Exception("Invalid event index specified.");
            // Reading cDataSet here throws first when the cache entry is gone; for a 5-row table
            // only indexes 0 through 4 pass.
            if (index >= cDataSet.Rows.Count || index < 0)
                throw new IndexOutOfRangeException("Event index is out of range.");
            return index;
        }
    }


    private System.Data.DataTable cDataSet
    {
        get
        {
            // For eldid=abc the key becomes "m_EventLogView.cDataSet::abc".
            System.Data.DataTable cDataSet = Cache.Get("m_EventLogView.cDataSet::" + DataID) as System.Data.DataTable;
            if (cDataSet == null)
                throw new Exception("Data seems to have expired.");
            return cDataSet;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        System.Data.DataRow row = cDataSet.Rows[EventIndex];

        litDate.Text = Server.HtmlEncode(((System.DateTime)row["TimeGenerated"]).ToShortDateString());
        litTime.Text = Server.HtmlEncode(((System.DateTime)row["TimeGenerated"]).ToShortTimeString());
        // The stored int is cast to EventLogEntryType so its enum name is shown; an int with no
        // named member prints as the number.
        litType.Text = Server.HtmlEncode(((System.Diagnostics.EventLogEntryType)((int)row["EntryType"])).ToString());
        litSource.Text = Server.HtmlEncode(row["Source"].ToString());
        litEventID.Text = Server.HtmlEncode(row["EventID"].ToString());
        litDesc.Text = Server.HtmlEncode(row["Message"].ToString());

        Master.Body.Attributes["class"] = "kioskevent";        
        Master.TopBannerTitle = "Event Log Entry";
    }
}
