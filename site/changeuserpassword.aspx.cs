/*
 * Changes a user's password from a page that is closed when finished. The target user is the
 * numeric "uid" query value when one is given, otherwise the logged-in user, and the
 * current-password panel is shown only when there is no numeric uid. On submit, the validators run
 * and the target's settings are loaded. The current password is checked only when the target is
 * the logged-in user, then the change is made under the logged-in user's token. Results are shown
 * as startup alerts.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class changeuserpassword : System.Web.UI.Page
{
    private int UserId
    {
        get
        {
            // A non-numeric uid such as "abc" is ignored here and falls back to the logged-in
            // user.
            if (Request.QueryString["uid"] != null && CS_Utility_Lib.Utils.IsNumeric(Request.QueryString["uid"]))
                return Convert.ToInt32(Request.QueryString["uid"]);

            return GlobalProperties.cUsertoken.UserID;
        }
    }

    private bool ShowCurrPass
    {
        get
        {
            // This is the exact negation of the numeric-uid test in UserId, so the panel shows
            // whenever the target falls back to the logged-in user.
            return Request.QueryString["uid"] == null || !CS_Utility_Lib.Utils.IsNumeric(Request.QueryString["uid"]);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        pnlCurrPass.Visible = ShowCurrPass;
    }

    protected void btnSubmit_Click(object sender, ImageClickEventArgs e)
    {
        // Nothing is loaded or changed when any page validator fails.
        Validate(); if (!IsValid) return;

        serverlib.Users.UserSettings us = null;
        serverlib.Users.Roles.UserToken ut = null;

        try
        {
            us = new serverlib.Users.UserSettings(UserId);

            // Verify their logon, using their regular logon name; only users changing their own
            // password give it, another user's password is changed without it
            if (UserId == GlobalProperties.cUsertoken.UserID && ! serverlib.Security.AuthenticateUser(us.Logon, txtOldPass.Text, ref ut))
            {
                GlobalProperties.AddStartupAlert(this, "Current password is invalid.");
                return;
            }

            // Change the user's password
            serverlib.Users.UserSettings.ChangePassword(GlobalProperties.cUsertoken, UserId, txtNewPass.Text);
        }
        catch (serverlib.Users.Roles.TokenPermissionException)
        {
            // A permission exception gets its own message, while any other exception is logged
            // with full details and shown only a generic alert.
            GlobalProperties.AddStartupAlert(this, "You do not have permission to change this password.");
            return;
        }
        catch (Exception ex)
        {
            GlobalProperties.LogEvent("Error while changing user password.\r\nDetails:\r\n\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
            GlobalProperties.AddStartupAlert(this, "Unknown error while changing password.");
            return;
        }
        finally
        {
            us = null;
            ut = null;
        }

        GlobalProperties.AddStartupAlert(this, "Password Successfully Changed!!");
        // Reached only on success, because every failure path returns earlier.
        ClientScript.RegisterStartupScript(typeof(string), "CloseWindow", "window.close();", true);
    }

    protected void btnCancel_Click(object sender, ImageClickEventArgs e)
    {
        ClientScript.RegisterStartupScript(typeof(string), "CloseWindow", "window.close();", true);
    }
}
