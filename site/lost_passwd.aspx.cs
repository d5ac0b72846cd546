/*
 * Lets a user ask for a password reset by username, sending them back to the login page when
 * resets are turned off. The send button passes the typed name to ResetUserPassword and shows its
 * returned message, with an "Error: " prefix on failure. Cancel also returns to login.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class lost_passwd : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!serverlib.Users.UserSettings.PasswordResetsAllowed())
        {
            // Redirect without an endResponse argument ends the request, so the form is never
            // shown.
            Response.Redirect("~/login.aspx");
        }
    }
    protected void txtUsername_PreRender(object sender, EventArgs e)
    {
        // Selecting the whole text on focus lets a retyped name replace the old one.
        txtUsername.Attributes.Add("onfocus", "this.select();");
    }

    protected void btn_send_Click(object sender, EventArgs e)
    {
        String message = String.Empty;
        // The out message is shown whether the reset succeeds or fails.
        bool ok = serverlib.Users.UserSettings.ResetUserPassword(txtUsername.Text, out message);
        if (!ok)
        {
            lblLogonMessage.Text = "Error: " + message;
        }
        else
        {
            lblLogonMessage.Text = message;
        }

    }

    protected void btn_cancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/login.aspx");
    }

}
