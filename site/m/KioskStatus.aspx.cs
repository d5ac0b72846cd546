/*
 * Shows the status of the selected kiosk and lets a user reset it. On first load it stores the
 * referring URL in view state, puts the kiosk name and unit in the master banner, and builds an
 * HTML list from the "ks" status and the history reasons loaded for "ksid". The reset button
 * clears the kiosk status and sends the user back to that stored URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using serverlib;
using serverlib.Kiosks;
using serverlib.Reports.FailureStatus;
using serverlib.Users.Roles;
using serverlib.FailureMgr;

public partial class m_KioskStatus : System.Web.UI.Page {
    /// <summary>
    /// Kept in view state because the referrer from the first request must survive postbacks. If
    /// nothing is stored yet, it stores and returns the current referrer.
    /// </summary>
    private Uri ResetRedirectUrl {
        get {
            Uri url = ViewState["ResetRedirectUrl"] as Uri;
            if (url == null) {
                url = Request.UrlReferrer;
                ViewState["ResetRedirectUrl"] = url;
            }
            return url;
        }
        set { ViewState["ResetRedirectUrl"] = value; }
    }

    /// <summary>
    /// Returns null when "ksid" is missing or is not an integer.
    /// </summary>
    private int? KioskStatusId {
        get {
            string qryKsid = Request.QueryString["ksid"];
            int ksid;
            if (!int.TryParse(qryKsid, out ksid)) {
                return null;
            }
            return ksid;
        }
    }

    /// <summary>
    /// Returns null unless "ks" parses to an integer that is a defined FailStatusType value.
    /// </summary>
    private FailStatusType? KioskStatus {
        get {
            string qryKioskStatus = Request.QueryString["ks"];
            int ks;
            if (!int.TryParse(qryKioskStatus, out ks)) {
                return null;
            }
            if (!Enum.IsDefined(typeof(FailStatusType), ks)) {
                return null;
            }
            return (FailStatusType)ks;
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            // Set only on the first request, before any postback from this page.
            this.ResetRedirectUrl = Request.UrlReferrer;
            Master.Body.Attributes.Add("class", "kioskdash");
            string settingName, settingValue;
            serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, GlobalProperties.cDBConn, out settingName, out settingValue);
            Master.TopBannerTitle = String.Format("<table style='margin-top:-10px;'><tr><td>Kiosk:</td><td>{0}</td></tr><tr><td>Unit:</td><td>{1}</td></tr></table>", HttpUtility.HtmlEncode(settingName), HttpUtility.HtmlEncode(settingValue));

            DataTable reasonsTable = HistoryReport.GetHistoryReasonsDT(UserToken.ServiceToken, GlobalProperties.cSelectedKioskID, KioskStatusId.Value, GlobalProperties.cDBConn);
            StringBuilder sb = new StringBuilder();
            string statusClass;
            // Error maps to the "err" CSS class and warning to "warn"; every other status maps to
            // "ok".
            switch (KioskStatus.Value) {
                case FailStatusType.StatusKioskError: statusClass = "err"; break;
                case FailStatusType.StatusKioskWarning: statusClass = "warn"; break;
                default: statusClass = "ok"; break;
            }
            sb.AppendFormat("<li class='{0}'><div class='c'><span class='l'>Status:</span></div>{1}</li>", statusClass, serverlib.Kiosks.UtilityFunctions.GetFailStatusDescription(KioskStatus.Value));
            foreach (DataRow row in reasonsTable.Rows) {
                // Rows with fail_hardoccur above zero show only the short description. Other rows
                // add the encoded count, for example "Door (3)".
                sb.AppendFormat("<li>{0}{1}</li>", HttpUtility.HtmlEncode(Convert.ToString(row["failtype_desc_short"])), Convert.ToInt32(row["fail_hardoccur"]) > 0 ? string.Empty : " (" + HttpUtility.HtmlEncode(Convert.ToString(row["fail_count"])) + ")");
            }
            this.litReasons.Text = sb.ToString();
        }
    }

    protected void btnReset_Click(object sender, EventArgs e) {
        serverlib.Kiosks.UtilityFunctions.ResetKioskStatus(UserToken.ServiceToken, GlobalProperties.cSelectedKioskID, true, GlobalProperties.cDBConn);
        // Passing true ends the response after the redirect.
        Response.Redirect(this.ResetRedirectUrl.ToString(), true);
    }
}
