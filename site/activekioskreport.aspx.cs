/*
 * Builds the active-kiosk license report from the current user token and database connection on
 * every page load, then copies its totals, per-period counts, user text, timestamp and company
 * names into the page labels.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ActiveKioskReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        serverlib.Reports.License.ActiveKiosksReport activekiosk = new serverlib.Reports.License.ActiveKiosksReport(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
        // A total of 12 with 3 silent kiosks shows as "12 (3 never communicated)".
        lblTotal.Text = activekiosk.Total + " (" + activekiosk.NullCount + " never communicated)";
        lblUser.Text = activekiosk.UserInfo;
        lblday.Text = activekiosk.Oneday.ToString();
        lblweek.Text = activekiosk.Oneweek.ToString();
        lblmonth.Text = activekiosk.Onemonth.ToString();
        lblsixmonths.Text = activekiosk.Sixmonths.ToString();
        lblyear.Text = activekiosk.Oneyear.ToString();
        lbltime.Text = activekiosk.TimeStamp.ToString();
        // Each name is HTML-encoded before being appended, because Label text is rendered as raw
        // markup and the names are joined with literal line breaks.
        foreach (string CmpName in activekiosk.CompanyNameList)
            lblcmp.Text += Server.HtmlEncode(CmpName) + "<br/>";
    }
}
