/*
 * Shows one "return to menu" link picked by the page mode, or a custom link when a label is set.
 * On click it works out the menu page for that mode, lets Click subscribers change or cancel the
 * target, then redirects. PageMode lives in ViewState so it survives postbacks, and it falls back
 * to GlobalProperties.cPageMode when unset. Page_Load and the click handler each switch on the
 * same modes, so a new mode needs a case in both.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class CtrlReturnToMenu : System.Web.UI.UserControl, IPostBackEventHandler
{
    protected LinkButton lb_returntokioskmenu;
    protected LinkButton lb_returntoprojmenu;
    protected LinkButton lb_returntogrpmenu;
    protected LinkButton lb_returntositemenu;
    protected HtmlGenericControl lbl;
    protected LinkButton lb_returntocustom;
    protected HtmlGenericControl returntocustom;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    public event EventHandler<CtrlReturnToMenuClickEventArgs> Click;

    public string CustomLabel
    {
        get { return lbl.InnerText; }
        set { lbl.InnerText = value; }
    }

    [Obsolete("The left arrow has been deprecated and will never show.", false)]
    public bool ShowLeftArrow
    {
        // Always reports false and discards any value set, so existing markup that sets it still
        // compiles and runs.
        get { return false; }
        set { }
    }

    public GlobalProperties.PageModes PageMode
    {
        get
        {
            object pageMode = ViewState["PageMode"];
            // A missing entry, or one of another type, falls back to the global mode instead of
            // failing the cast below.
            if (pageMode == null || !(pageMode is GlobalProperties.PageModes))
            {
                pageMode = GlobalProperties.cPageMode;
            }
            return (GlobalProperties.PageModes)pageMode;
        }
        set { ViewState["PageMode"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        switch (PageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                lb_returntokioskmenu.Visible = true;
                lb_returntoprojmenu.Visible = false;
                lb_returntositemenu.Visible = false;
                lb_returntogrpmenu.Visible = false;

                Visible = true;
                break;
            case GlobalProperties.PageModes.Project:
                lb_returntokioskmenu.Visible = false;
                lb_returntoprojmenu.Visible = true;
                lb_returntositemenu.Visible = false;
                lb_returntogrpmenu.Visible = false;

                Visible = true;
                break;
            case GlobalProperties.PageModes.Site:
                lb_returntokioskmenu.Visible = false;
                lb_returntoprojmenu.Visible = false;
                lb_returntositemenu.Visible = true;
                lb_returntogrpmenu.Visible = false;

                Visible = true;
                break;
            case GlobalProperties.PageModes.Group:
                lb_returntokioskmenu.Visible = false;
                lb_returntoprojmenu.Visible = false;
                lb_returntositemenu.Visible = false;
                lb_returntogrpmenu.Visible = true;

                Visible = true;
                break;
            // A mode with no case hides every link and the control itself, unless a custom label
            // below turns it back on.
            default:
                lb_returntokioskmenu.Visible = false;
                lb_returntoprojmenu.Visible = false;
                lb_returntositemenu.Visible = false;
                lb_returntogrpmenu.Visible = false;
                returntocustom.Visible = false;
                Visible = false;
                break;
        }

        // A non-empty CustomLabel overrides the mode result. For example, in Site mode with
        // CustomLabel "Back", all four menu links hide and only returntocustom shows. In the
        // default mode it also makes the hidden control visible again.
        if (!string.IsNullOrEmpty(CustomLabel))
        {
            lb_returntokioskmenu.Visible = false;
            lb_returntoprojmenu.Visible = false;
            lb_returntositemenu.Visible = false;
            lb_returntogrpmenu.Visible = false;
            returntocustom.Visible = true;
            Visible = true;
        }
    }

    public void RaisePostBackEvent(string eventArgument)
    {
    }

    /// <summary>
    /// Builds the menu URL for the current mode and passes it to subscribers in mutable event args
    /// before redirecting.
    /// </summary>
    protected void lb_returntomenu_Click(object sender, EventArgs e)
    {
        string path;

        switch (PageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                path = ResolveClientUrl("~/kioskmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Project:
                path = ResolveClientUrl("~/projectmgmt.aspx");
                break;
            case GlobalProperties.PageModes.Site:
                path = ResolveClientUrl("~/sitemgmt.aspx");
                break;
            case GlobalProperties.PageModes.Group:
                path = ResolveClientUrl("~/groupview.aspx");
                break;
            default:
                path = null;
                break;
        }

        // When the mode has no menu page, the URI is null, so no redirect happens unless a handler
        // supplies one.
        var uri = string.IsNullOrEmpty(path) ? null : new Uri(path, UriKind.Relative);
        var args = new CtrlReturnToMenuClickEventArgs(uri);

        // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it between
        // the check and the call.
        var handler = Click;
        if (handler != null)
        {
            handler(this, args);
        }

        // Handlers may replace NavigateURL or set it to null, and null skips the redirect.
        if (args.NavigateURL != null)
        {
            // The single-argument Response.Redirect ends the current response, so nothing after
            // this runs.
            Response.Redirect(args.NavigateURL.ToString());
        }
    }
}

/// <summary>
/// Carries the target URL as a settable property so Click handlers can redirect elsewhere or cancel
/// navigation.
/// </summary>
public class CtrlReturnToMenuClickEventArgs : EventArgs
{
    private Uri _url;

    public Uri NavigateURL
    {
        get { return _url; }
        set { _url = value; }
    }

    public CtrlReturnToMenuClickEventArgs(Uri navURL)
    {
        _url = navURL;
    }
}
