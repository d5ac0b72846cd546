/*
 * Lets a signed-in user pick a mobile user and view or change whether that user gets push
 * notifications for status changes, scoped to the current site, group, project or kiosk. First
 * load fills the header with the current scope's name and binds the user list. Choosing a user
 * loads that user's settings for the scope into the checkbox and shows the settings panel. Saving
 * writes the checkbox back for the same scope. All three handlers branch on
 * GlobalProperties.cPageMode and throw for any other mode, so reads and writes use the same scope
 * id.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using System.Net.Mail;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;

using serverlib.Sites;
using serverlib.Mobile;

/// <summary>
/// IRequiresSessionState gives the page read and write access to session state during each request.
/// </summary>
public class MobilePushNotifications : System.Web.UI.Page, IRequiresSessionState
{
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu rtm;
    protected DropDownList ddlUsers;
    protected CheckBox chkStatusChanges;
    protected Addons_DeviceManager_kbutton btnSave;
    protected Panel pnlSettings;

    /// <summary>
    /// These shadow the base members with typed casts so the code can reach the profile and
    /// application members directly.
    /// </summary>
    protected new DefaultProfile Profile { get { return (DefaultProfile)this.Context.Profile; } }
    protected new ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)this.Context.ApplicationInstance; } }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Setup runs only on the first request, because rebinding the list on a postback would
        // reset the user's selection before the change and save handlers read it.
        if (IsPostBack) return;
        // If the master page has no control named "rightheader", FindControl returns null and the
        // next line throws a NullReferenceException.
        var p = (Panel)Master.FindControl("rightheader");
        p.BackImageUrl = "~/images/RH_Pushnotifications.jpg";
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                htp.Text = $"<b>Site: </b>{HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn))}";
                break;
            case GlobalProperties.PageModes.Group:
                htp.Text = $"<b>Group: </b>{HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID, GlobalProperties.cDBConn))}";
                break;
            case GlobalProperties.PageModes.Project:
                htp.Text = $"<b>Project: </b>{HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID, GlobalProperties.cDBConn))}";
                break;
            case GlobalProperties.PageModes.Kiosk:
                htp.Text = $"<b>Kiosk: </b>{serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID, GlobalProperties.cDBConn)}";
                break;
            default:
                throw new Exception();
        }
        // Each item shows the user's name, and its value holds the numeric UserId that the other
        // handlers parse.
        ddlUsers.DataTextField = "UserName";
        ddlUsers.DataValueField = "UserId";
        ddlUsers.DataSource = MobileDevice.GetSiteMobileUsers(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.ShowInactiveProjSite, GlobalProperties.cDBConn);
        ddlUsers.DataBind();
        // The placeholder is inserted after DataBind, because binding would clear it. Its value
        // equals its text, which is not a number.
        ddlUsers.Items.Insert(0, "[Select a User]");
        ddlUsers.SelectedIndex = 0;
    }

    protected void ddlUsers_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        int userId;
        // When the placeholder is chosen, "[Select a User]" fails to parse, so the panel is hidden
        // and no settings are loaded.
        if (!int.TryParse(ddlUsers.SelectedValue, out userId))
        {
            pnlSettings.Visible = false;
            return;
        }
        MobileDevice.MobileNotificationSettings settings;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                settings = MobileDevice.MobileNotificationSettings.GetSiteSettings(userId, GlobalProperties.cSiteID, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                settings = MobileDevice.MobileNotificationSettings.GetGroupSettings(userId, GlobalProperties.cGroupID, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                settings = MobileDevice.MobileNotificationSettings.GetProjectSettings(userId, GlobalProperties.cProjectID, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Kiosk:
                settings = MobileDevice.MobileNotificationSettings.GetKioskSettings(userId, GlobalProperties.cSelectedKioskID, GlobalProperties.cDBConn);
                break;
            default:
                throw new Exception();
        }
        // StatusChanges is the only setting shown on the page.
        chkStatusChanges.Checked = settings.StatusChanges;
        pnlSettings.Visible = true;
    }

    protected void btnSave_Click(object sender, System.EventArgs e)
    {
        // int.Parse throws a FormatException if the selected value is not numeric, such as the
        // placeholder's value.
        int userId = int.Parse(ddlUsers.SelectedValue);
        // A new settings object is built, and only StatusChanges is set from the page. Any other
        // fields keep their default values when passed to the setters.
        var settings = new MobileDevice.MobileNotificationSettings();
        settings.StatusChanges = chkStatusChanges.Checked;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Site:
                // Each setter takes the current user's token separately from the target userId, so
                // the acting user and the edited user can differ.
                MobileDevice.MobileNotificationSettings.SetSiteSettings(GlobalProperties.cUsertoken, userId, GlobalProperties.cSiteID, settings, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Group:
                MobileDevice.MobileNotificationSettings.SetGroupSettings(GlobalProperties.cUsertoken, userId, GlobalProperties.cGroupID, settings, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Project:
                MobileDevice.MobileNotificationSettings.SetProjectSettings(GlobalProperties.cUsertoken, userId, GlobalProperties.cProjectID, settings, GlobalProperties.cDBConn);
                break;
            case GlobalProperties.PageModes.Kiosk:
                MobileDevice.MobileNotificationSettings.SetKioskSettings(GlobalProperties.cUsertoken, userId, GlobalProperties.cSelectedKioskID, settings, GlobalProperties.cDBConn);
                break;
            default:
                throw new Exception();
        }
        // The confirmation is added as a startup alert, so it appears when the page renders after
        // the save.
        GlobalProperties.AddStartupAlert(this, "Notification settings updated successfully.");
    }
}
