/*
 * Lets server code queue a one-time browser alert: ShowAlert stores the text in a checkbox and
 * hidden field, and a script registered on each load polls them, shows the text, then clears both.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public class includes_CtrlClientAlert_CtrlClientAlert : System.Web.UI.UserControl
{
    protected System.Web.UI.WebControls.CheckBox chkShowAlert;
    protected System.Web.UI.WebControls.HiddenField hfAlertText;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)base.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)base.Context.ApplicationInstance; }
    }

    protected void Page_Load(
        object sender,              // @incoming
        EventArgs e)                // @incoming
    {
        RegisterAlertScript();
    }

    #region RegisterAlertScript
    private void RegisterAlertScript()
    {
        // Keying on ClientID gives each instance of the control its own function and poller, while
        // repeat registration for the same instance is skipped.
        string scriptKey = ClientID + "_AlertScript";
        if (Page.ClientScript.IsClientScriptBlockRegistered(scriptKey))
            return;

        StringBuilder sb = new StringBuilder();
        sb.AppendLine("function " + ClientID + "_AlertCheck(){");
        sb.AppendLine("var chk = document.getElementById('" + chkShowAlert.ClientID + "');");
        sb.AppendLine("if (chk == null)return;");
        sb.AppendLine("if (chk.checked != true)return;");
        sb.AppendLine("var hf = document.getElementById('" + hfAlertText.ClientID + "');");
        sb.AppendLine("if (hf == null)return;");
        sb.AppendLine("var txt = hf.value;");
        // Clearing the field and unchecking before alert stops the next poll from showing the same
        // text again.
        sb.AppendLine("hf.value = '';");
        sb.AppendLine("chk.checked = false;");
        sb.AppendLine("alert(txt);");
        sb.AppendLine("}");
        // The string form makes the browser evaluate this global function call every 500 ms for as
        // long as the page stays open.
        sb.AppendLine("setInterval('" + ClientID + "_AlertCheck()', 500);");

        Page.ClientScript.RegisterClientScriptBlock(typeof(string), scriptKey, sb.ToString(), true);
    }
    #endregion

    #region ShowAlert
    /// <summary>
    /// Only sets control state; the alert appears after the response renders and the next poll
    /// finds the box checked.
    /// </summary>
    public void ShowAlert(string alertText)
    {
        chkShowAlert.Checked = true;
        hfAlertText.Value = alertText;
    }
    #endregion
}
