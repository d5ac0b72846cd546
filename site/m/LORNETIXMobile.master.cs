/*
 * Serves as the master page for the mobile console and rejects any request whose app mode is None
 * before the page is initialised. On the first, non-postback request after sign-in, OnInit reads
 * the sid, gid, pid and kid query values into the shared GlobalProperties, checking each against
 * the site list or the current site. SaveViewState writes those ids and the request URL to an
 * AppState cookie, and LoadStateCookie checks and restores them, then may redirect back to the
 * saved URL. A device id posted in the form is kept in a cookie so that later requests without the
 * field still return it.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Data;
using serverlib;

public partial class m_LORNETIXMobile : MasterPage {
    /// <summary>
    /// Reads and writes the Title of the top banner control directly.
    /// </summary>
    public string TopBannerTitle {
        get {
            return tbTop.Title;
        }
        set {
            tbTop.Title = value;
        }
    }

    /// <summary>
    /// The posted field wins over the cookie, and each time it is posted the 30-day cookie is
    /// renewed; this returns null when neither the field nor the cookie exists.
    /// </summary>
    public string MobileDeviceId {
        get {
            string id = Request.Form["hfDeviceId"];
            if (!string.IsNullOrEmpty(id)) {
                SetDeviceIdCookie(id);
                return id;
            }

            string cookieId = Request.Cookies["hfDeviceId"] != null ? Request.Cookies["hfDeviceId"].Value : null;
            return cookieId;
        }
    }

    public HtmlControl Body {
        get {
            return eleBody;
        }
    }

    /// <summary>
    /// Returns sid only if it parses and equals a site_id in cSiteList, so "sid=abc" or an unlisted
    /// id gives null and OnInit leaves cSiteID as it was.
    /// </summary>
    private int? SiteID {
        get {
            int sid;
            if (!int.TryParse(Request.QueryString["sid"], out sid))
                return null;

            foreach (DataRow dr in GlobalProperties.MobileProperties.cSiteList.Rows) {
                if ((int)dr["site_id"] == sid)
                    return sid;
            }

            return null;
        }
    }

    /// <summary>
    /// Unlike the other ids, a missing or foreign gid does not give null but falls back to the
    /// group of cSiteID; for example, gid=7 on site 3 while cSiteID is 5 yields the group of site
    /// 5.
    /// </summary>
    private int? GroupID {
        get {
            int gid;
            if (!int.TryParse(Request.QueryString["gid"], out gid))
                return serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn);

            int groupSiteId = serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(gid, GlobalProperties.cDBConn);
            if (groupSiteId != GlobalProperties.cSiteID) {
                return serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn);
            }

            return gid;
        }
    }

    /// <summary>
    /// Keeps pid only when its project's site equals the current cSiteID, otherwise null.
    /// </summary>
    private int? ProjectID {
        get {
            int pid;
            if (!int.TryParse(Request.QueryString["pid"], out pid))
                return null;

            int projectSiteId = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(pid, GlobalProperties.cDBConn);
            if (projectSiteId != GlobalProperties.cSiteID) {
                return null;
            }

            return pid;
        }
    }

    /// <summary>
    /// Keeps kid only when the site returned for the kiosk, cast to int, equals the current
    /// cSiteID.
    /// </summary>
    private int? KioskID {
        get {
            int kid;
            if (!int.TryParse(Request.QueryString["kid"], out kid))
                return null;

            int kioskSiteId = (int)serverlib.Sites.UtilityFunctions.GetSiteIdFromKioskId(kid, GlobalProperties.cDBConn);
            if (kioskSiteId != GlobalProperties.cSiteID) {
                return null;
            }

            return kid;
        }
    }

    /// <summary>
    /// The check comes before base.OnInit, so a rejected request throws before the base
    /// initialisation runs.
    /// </summary>
    protected override void OnInit(EventArgs e) {
        if (GlobalProperties.MobileProperties.cAppMode == GlobalProperties.MobileProperties.MobileAppMode.None) {
            throw new Exception("The DormeRo Server Mobile Console can only be accessed by the DormeRo Server Mobile application.");
        }

        base.OnInit(e);

        // SiteID is applied first on purpose: the GroupID, ProjectID and KioskID getters compare
        // against GlobalProperties.cSiteID, so they are checked against the newly chosen site.
        // Nothing is chosen before sign-in (the login page): there is no site list or site yet.
        if (!IsPostBack && GlobalProperties.cUsertoken != null) {
            // Each property is read twice, for HasValue and then Value, so its parse and any
            // database lookup run twice.
            if (this.SiteID.HasValue)
                GlobalProperties.cSiteID = this.SiteID.Value;
            if (this.GroupID.HasValue)
                GlobalProperties.MobileProperties.cGroupID = this.GroupID.Value;
            if (this.ProjectID.HasValue)
                GlobalProperties.cProjectID = this.ProjectID.Value;
            if (this.KioskID.HasValue)
                GlobalProperties.cSelectedKioskID = this.KioskID.Value;
        }
    }

    protected void Page_Load(object sender, EventArgs e) {
        // The fixed key keeps the startup script to one registration per request: a first load
        // calls NewPostbackCount and a postback calls IncrementPostbackCount.
        if (!Page.ClientScript.IsStartupScriptRegistered("{81D43C1F-9EE6-417b-A6E8-9A552D6D5E2C}")) {
            string js = (IsPostBack)
                ? "IncrementPostbackCount();"
                : "NewPostbackCount();";
            Page.ClientScript.RegisterStartupScript(typeof(string), "{81D43C1F-9EE6-417b-A6E8-9A552D6D5E2C}", js, true);
        }

        if (!IsPostBack) {
            // The script tag is set only on the first load, and any app mode other than the two
            // listed throws.
            switch (GlobalProperties.MobileProperties.cAppMode) {
                case GlobalProperties.MobileProperties.MobileAppMode.Android:
                    jsAppScript.Text = string.Format("<script src='includes/{0}' type='text/javascript'></script>", "AndroidApp.js");
                    break;
                case GlobalProperties.MobileProperties.MobileAppMode.None:
                    jsAppScript.Text = string.Format("<script src='includes/{0}' type='text/javascript'></script>", "GenericApp.js");
                    break;
                default:
                    throw new Exception("Unsupported app mode specified.");
            }
        }
    }

    /// <summary>
    /// Writing the cookie here, late in the page cycle, records the ids as they stand after the
    /// page's handlers have run.
    /// </summary>
    protected override object SaveViewState() {
        SetStateCookie();
        return base.SaveViewState();
    }

    private void SetDeviceIdCookie(string id) {
        System.Web.HttpCookie c = new System.Web.HttpCookie("hfDeviceId", id);
        // Thirty days counted from the current UTC time.
        c.Expires = DateTime.UtcNow.AddDays(30);
        Response.Cookies.Add(c);
    }

    private void SetStateCookie() {
        // No Expires is set, so this is a session cookie holding the URL and the four ids as
        // strings.
        System.Web.HttpCookie c = new System.Web.HttpCookie("AppState");
        c.Values.Add("ReqUrl", Request.Url.ToString());
        c.Values.Add("SiteID", GlobalProperties.cSiteID.ToString());
        c.Values.Add("GroupID", GlobalProperties.MobileProperties.cGroupID.ToString());
        c.Values.Add("ProjectID", GlobalProperties.cProjectID.ToString());
        c.Values.Add("KioskID", GlobalProperties.cSelectedKioskID.ToString());
        Response.Cookies.Add(c);
    }

    /// <summary>
    /// Does nothing without an AppState cookie; the site is restored first because the group,
    /// project and kiosk checks below compare against cSiteID.
    /// </summary>
    public void LoadStateCookie() {
        System.Web.HttpCookie c = Request.Cookies["AppState"];
        if (c == null) {
            return;
        }

        int testId;
        // A saved site is applied only if it is still in cSiteList.
        if (!string.IsNullOrEmpty(c.Values["SiteID"]) && int.TryParse(c.Values["SiteID"], out testId)
            && IsListedSite(testId)) {
            GlobalProperties.cSiteID = testId;
        }
        // An id of 0 is no choice (the state cookie is written before anything is chosen).
        if (!string.IsNullOrEmpty(c.Values["GroupID"]) && int.TryParse(c.Values["GroupID"], out testId) && testId > 0
            && serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(testId, GlobalProperties.cDBConn) == GlobalProperties.cSiteID) {
            GlobalProperties.MobileProperties.cGroupID = testId;
        }
        if (!string.IsNullOrEmpty(c.Values["ProjectID"]) && int.TryParse(c.Values["ProjectID"], out testId) && testId > 0
            && serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(testId, GlobalProperties.cDBConn) == GlobalProperties.cSiteID) {
            GlobalProperties.cProjectID = testId;
        }
        if (!string.IsNullOrEmpty(c.Values["KioskID"]) && int.TryParse(c.Values["KioskID"], out testId) && testId > 0
            && (int)serverlib.Sites.UtilityFunctions.GetSiteIdFromKioskId(testId, GlobalProperties.cDBConn) == GlobalProperties.cSiteID) {
            GlobalProperties.cSelectedKioskID = testId;
        }

        System.Uri returnUri;
        if (GlobalProperties.cUsertoken != null && !string.IsNullOrEmpty(c.Values["ReqUrl"])
            && Uri.TryCreate(c.Values["ReqUrl"], UriKind.Absolute, out returnUri)
            && string.Equals(returnUri.GetLeftPart(UriPartial.Authority), Request.Url.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase)
            && returnUri != Request.Url) {
            Response.Redirect(returnUri.ToString(), true);
        }
    }

    /// <summary>
    /// A linear scan of cSiteList that returns false when the list has no rows.
    /// </summary>
    private bool IsListedSite(int sid) {
        foreach (DataRow dr in GlobalProperties.MobileProperties.cSiteList.Rows) {
            if ((int)dr["site_id"] == sid)
                return true;
        }
        return false;
    }
}
