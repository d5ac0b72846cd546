/*
 * Code-behind for the login page. Each load sets up the lost-password button, tries an automatic
 * sign-in with a key from a request header or a config setting, and redirects to the landing page
 * once GlobalProperties holds a user token. The login button checks NoBot first, then
 * authenticates the typed credentials and requires site access before storing the auth result and
 * its site, project and kiosk ids. The NoBot challenge handler sets the same message label the
 * login button uses.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

using serverlib;
using serverlib.Users.Roles;
using serverlib.Database;
using serverlib.Configuration;

public partial class login : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
        // Library-version and SSL checks run only on the first request, not on postbacks.
        if (!IsPostBack) {
            GlobalProperties.CheckLibVersions();
            GlobalProperties.CheckSSLStatus();
        }
        
        txtUsername.Focus();
        // The button group shifts left to make room when the lost-password button is shown: 110px
        // with it, 240px without.
        if (serverlib.Users.UserSettings.PasswordResetsAllowed()) {
            logonbuttons.Style["left"] = "110px";
            lostpasswordbutton.Enabled = true;
            lostpasswordbutton.Visible = true;
        } else {
            logonbuttons.Style["left"] = "240px";
            lostpasswordbutton.Enabled = false;
            lostpasswordbutton.Visible = false;
        }

        string httpAuthKey = Request.Headers["DORMERO_SERVER_API_KEY"]; //prefer header over config file
        if (string.IsNullOrEmpty(httpAuthKey))
        {
            // Used only when the header is missing or empty; an empty setting leaves the key
            // empty, so no automatic sign-in is tried.
            httpAuthKey = SysConfig.GetIniString(string.Empty, "debug_auto_login", string.Empty);
        }

        // Only tried while no user token exists, so a signed-in session is not authenticated
        // again.
        if (GlobalProperties.cUsertoken == null && !string.IsNullOrEmpty(httpAuthKey))
        {
            var authRes = Security.AuthenticateUser(httpAuthKey, GlobalProperties.cDBConn);

            // A null result leaves the stored auth result unchanged, and the page falls through to
            // the normal login form.
            if (authRes != null)
            {
                GlobalProperties.cAuthResult = authRes;
            }
        }
        
        if (GlobalProperties.cUsertoken != null) {
            // This reads cAuthResult, so it assumes an auth result is stored whenever a user token
            // is. With no SiteId item the token's DefaultSiteID is used; a SiteId item of 7 gives
            // cSiteID 7.
            GlobalProperties.cSiteID = GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.SiteId) == null ? GlobalProperties.cAuthResult.UserToken.DefaultSiteID : (int)GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.SiteId);
            if (GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.ProjectId) != null)
                GlobalProperties.cProjectID = (int)GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.ProjectId);
            if (GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.KioskId) != null)
                GlobalProperties.cKioskID = (int)GlobalProperties.cAuthResult.GetAdditionalDataItem(AuthResultDataItems.KioskId);

            // Response.Redirect with one argument ends the response, so nothing below runs after
            // it.
            Response.Redirect(GlobalProperties.GetLandingPage());
        }

        // The pooling warning is worked out only on the first GET; postbacks keep the panel's
        // earlier state.
        if (IsPostBack) return;

        // query the db connection driver info from the application driver name and check if pooling is turned on
        var drivername = serverlib.Database.Settings.GetDatabaseDriverName();
        if (serverlib.Database.UtilityFunctions.IsDriverPooled(drivername) == false)
        {
            //A The ODBC driver you are using (SQL SERVER) does not have connection pooling turned on.  This can be a HUGE performance issue.
            pnlPoolingWarn.Visible = true;
            lblPoolingWarn.Text = "WARNING: The ODBC driver you are using (" + drivername + ")" + " does not have connection pooling turned on.  This can be a HUGE performance issue.";
        }
    }
    protected void btn_login_Click(object sender, EventArgs e) {
        // A failed bot check returns without a message of its own; the label text comes from
        // NoBot1_GenerateChallengeAndResponse.
        if (!NoBot1.IsValid())
        {
            return;
        }
        
        AuthResult auth = Security.AuthenticateUser(txtUsername.Text, txtPassword.Text, GlobalProperties.cDBConn);
        if ((auth == null) || (auth.UserToken == null)) {
            lblLogonMessage.Text = "Invalid Logon or Password.";
        } else {
            // verify at least 1 site is accessible
            DataTable t = MainMenu.GetSiteListDT(auth.UserToken, false, GlobalProperties.cDBConn);
            // A valid login is refused when no sites are listed, unless the token allows Server
            // access for the 0, 0 arguments.
            if ((t.Rows.Count == 0) && !auth.UserToken.DoesTokenAllow(0, 0, RoleAccessType.Server)) {
                lblLogonMessage.Text = "Account has expired.";
            } else {
                GlobalProperties.cAuthResult = auth;
                // Same site, project and kiosk selection as the automatic sign-in in Page_Load;
                // project and kiosk ids are only overwritten when present.
                GlobalProperties.cSiteID = auth.GetAdditionalDataItem(AuthResultDataItems.SiteId) == null ? auth.UserToken.DefaultSiteID : (int)auth.GetAdditionalDataItem(AuthResultDataItems.SiteId);

                if (auth.GetAdditionalDataItem(AuthResultDataItems.ProjectId) != null)
                    GlobalProperties.cProjectID = (int)auth.GetAdditionalDataItem(AuthResultDataItems.ProjectId);

                if (auth.GetAdditionalDataItem(AuthResultDataItems.KioskId) != null)
                    GlobalProperties.cKioskID = (int)auth.GetAdditionalDataItem(AuthResultDataItems.KioskId);


                Response.Redirect(GlobalProperties.GetLandingPage());
            }
        }
    }
    protected void btn_lostpasswd_Click(object sender, EventArgs e) {
        Response.Redirect("~/lost_passwd.aspx");
    }
    protected void txtUsername_PreRender(object sender, EventArgs e) {
        // use javascript to auto-select the all the text i the username box when it gets the focus
        txtUsername.Attributes.Add("onfocus", "this.select();");
    }
    protected void txtPassword_PreRender(object sender, EventArgs e) {
        // use javascript to auto-select the all the text i the passwd box when it gets the focus
        txtPassword.Attributes.Add("onfocus", "this.select();");
    }
    protected void NoBot1_GenerateChallengeAndResponse(object sender, NoBotEventArgs e) {
        NoBotState state;
        // The bool result is ignored; only the output state chooses the message.
        NoBot1.IsValid(out state);
        switch (state) {
            case NoBotState.Success:
                lblLogonMessage.Text = string.Empty;
                break;
            case NoBotState.InvalidAddressTooActive:
                lblLogonMessage.Text = "Too many requests from your IP address.  Please try again later.";
                break;
            // Any other state, such as a failed response or a too-fast submit, gets the generic
            // message.
            default:
                lblLogonMessage.Text = "Error while logging in.  Please try again.";
                break;
        }
    }
}
