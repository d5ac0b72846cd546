/*
 * Sends the browser to a menu or nav entry of an addon, chosen by the query string, after
 * recording that addon as the selected one. The "aid" value picks an addon from
 * GlobalProperties.Addons, and "mid" or "nid" picks an entry within it. Page_Load checks the
 * indexes, reads the entry's NavigateURL, updates the shared selection state, then redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Profile;
using CS_Utility_Lib;

public class navigateaddon : System.Web.UI.Page, IRequiresSessionState
{
    protected HtmlForm form1;

    #region Custom Properties
    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    #endregion
    #region Custom Properties
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    #endregion

    /// <summary>
    /// Gives -1 when "aid" is missing, empty or not numeric per Utils.IsNumeric, so "?aid=x" gives
    /// -1 and "?aid=3" gives 3.
    /// </summary>
    private Int32 AddonIndex
    {
        get
        {
            if (String.IsNullOrEmpty(Request.QueryString["aid"])) return -1;
            if (!Utils.IsNumeric(Request.QueryString["aid"])) return -1;

            return Convert.ToInt32(Request.QueryString["aid"]);
        }
    }

    /// <summary>
    /// Uses the same -1 rule for "mid".
    /// </summary>
    private Int32 MenuItemIndex
    {
        get
        {
            if (String.IsNullOrEmpty(Request.QueryString["mid"])) return -1;
            if (!Utils.IsNumeric(Request.QueryString["mid"])) return -1;

            return Convert.ToInt32(Request.QueryString["mid"]);
        }
    }

    /// <summary>
    /// Uses the same -1 rule for "nid".
    /// </summary>
    private Int32 NavItemIndex
    {
        get
        {
            if (String.IsNullOrEmpty(Request.QueryString["nid"])) return -1;
            if (!Utils.IsNumeric(Request.QueryString["nid"])) return -1;

            return Convert.ToInt32(Request.QueryString["nid"]);
        }
    }

    protected void Page_Load(Object sender, EventArgs e)
    {
        // validate addon index
        if (AddonIndex < 0) throw new Exception("Invalid addon index specified.");

        // validate addon menu/nav index
        if (MenuItemIndex < 0 && NavItemIndex < 0) throw new Exception("Invalid menu/nav index specified.");

        // resolve the requested entry before changing any selection, so an index
        // outside the addon or menu/nav lists leaves the current selection untouched
        var addon = GlobalProperties.Addons[AddonIndex];

        // A menu index wins over a nav index, so "mid=2&nid=5" opens menu item 2 and ignores nid.
        if (MenuItemIndex != -1)
        {
            var menuUrl = addon.MenuItems[MenuItemIndex].NavigateURL;
            GlobalProperties.Addons.SelectedIndex = AddonIndex;
            // Response.Redirect(string) ends the response by default, so nothing after it in this
            // request runs.
            Response.Redirect(menuUrl);
        }
        else
        {
            var navUrl = addon.NavMenuItems[NavItemIndex].NavigateURL;
            GlobalProperties.Addons.SelectedIndex = AddonIndex;
            // Only the nav branch records an item selection, and it does so on the addon just
            // selected.
            GlobalProperties.Addons[GlobalProperties.Addons.SelectedIndex].NavMenuItems.SelectedIndex = NavItemIndex;
            Response.Redirect(navUrl);
        }
    }
}
