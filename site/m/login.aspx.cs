/*
 * Runs the mobile login page: each load may first log out and unregister the posted device, then
 * tries to authenticate by device id and, failing that, by the typed user name and password. On
 * success the token and its default site are stored in GlobalProperties, the state cookie is
 * loaded and the browser is sent to the site list. Password logins also try to enroll the device.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Users.Roles;
using serverlib.Mobile;
public partial class m_Login : System.Web.UI.Page
{
    private bool DoLogOut
    {
        get
        {
            bool result;
            // A missing or non-boolean form value makes TryParse fail, so the request is treated
            // as no logout.
            if (!bool.TryParse(Request.Form["doLogout"], out result))
                return false;
            return result;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Master.TopBannerTitle = "Server Login";

        // This runs before AutenticateUser, so the login attempt below starts without the old
        // user's token.
        if (DoLogOut && GlobalProperties.cUsertoken != null
            && !string.IsNullOrEmpty(Master.MobileDeviceId))
        {
            // unregister this device and clear out the user's token
            serverlib.Mobile.MobileDevice.UnregisterDevice(GlobalProperties.cUsertoken,
                Master.MobileDeviceId, GlobalProperties.cDBConn);
            GlobalProperties.cUsertoken = null;
        }

        if (!AutenticateUser())
        {
            // A first visit with empty fields can fail, so only postbacks show the alert.
            if (IsPostBack)
                GlobalProperties.AddStartupAlert(this,
                    "Invalid Logon or Password.");
            return;
        }

        Master.LoadStateCookie();
        // Response.Redirect ends the response here, so nothing after it runs.
        Response.Redirect("~/m/SiteList.aspx?clearhistory=true");
    }
    private bool AutenticateUser()
    {
        UserToken usertoken;

        // attempt to authenticate as mobile device
        // if unsucessful, authenticate user
        if (!serverlib.Security.AuthenticateMobileDevice(Master.MobileDeviceId,
            GlobalProperties.cDBConn, out usertoken))
        {
            if (!serverlib.Security.AuthenticateUser(txtUser.Text, txtPass.Text,
                GlobalProperties.cDBConn, out usertoken))
                return false; // username/pass was bad

            // now see if we need to register this device
            if (!string.IsNullOrEmpty(Master.MobileDeviceId))
            {
                // Enrollment refusals are only logged as warnings, and the user still logs in with
                // the password token.
                try
                {
                    // enroll this device
                    MobileDevice.RegisterDevice(usertoken, Master.MobileDeviceId,
                        GlobalProperties.cDBConn);
                }
                catch (MobileDevice.OutOfDevicesException)
                {
                    GlobalProperties.LogEvent(string.Format(
                        "User '{0}' tried to register a mobile device, but has reached their limit.",
                        usertoken.UserName), System.Diagnostics.EventLogEntryType.Warning);
                }
                catch (TokenPermissionException)
                {
                    GlobalProperties.LogEvent(string.Format(
                        "User '{0}' tried to register a mobile device, but does not have permission.",
                        usertoken.UserName), System.Diagnostics.EventLogEntryType.Warning);
                }
            }
        }

        // set the user and select a default site
        GlobalProperties.cUsertoken = usertoken;
        // Each successful login replaces any previously selected site with the user's default.
        GlobalProperties.cSiteID = usertoken.DefaultSiteID;
        return true;
    }
}
