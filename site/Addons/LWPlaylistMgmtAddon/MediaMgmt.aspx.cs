/*
 * Runs a media management screen in which a MultiView shows one of five views: media files in a
 * folder tree, ads, playlists, an error message, or a prompt to create a business. Page_Load
 * checks that the site has a business and loads the site resource paths into session. It then
 * reopens the tab stored in Session and, on first load only, builds the folder tree. Folder and
 * file handlers change disk and Session. Page_PreRender then rebuilds the file grid for the folder
 * whose tree Node is kept in Session. Across postbacks and redirects, state lives in Session, with
 * ViewState used for the ad sort. ShowErrorMessage and kbtnReturnError_Click form a pair: the
 * first switches to the error view and remembers the previous tab, and the second goes back to it.
 */
#region Namespaces

using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Infragistics.WebUI.UltraWebNavigator;

using Synobex.PlaylistMgmt;
using Synobex.BO.BaseNS;
using Synobex.BO.CatalogNS;
using Synobex.BO.CopyNS;
using Synobex.BO.BusinessNS;
using Synobex.CommonUtilities.AddonUtilLib;
using Synobex.BusinessMgmt;

#endregion

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write Session access, which nearly every
/// handler below relies on for its tab, folder and site-path state.
/// </summary>
public class Addons_LWPlaylistMgmtAddon_MediaMgmt : System.Web.UI.Page, IRequiresSessionState
{
    #region Private Const

    /// <summary>
    /// Session key names. The value under SelectedNode is an UltraWebTree Node object rather than a
    /// path string, and SetCurrentDir turns its Tag back into a path.
    /// </summary>
    private const string conSessionPlaylistId = "PlaylistID";
    private const string conSessionAdSortExp = "AdSortExpression";
    private const string conSessionAdSortDir = "AdSortDirection";
    private const string conSessionCopySortExp = "CopySortExpression";
    private const string conSessionCopySortDir = "CopySortDirection";
    private const string conSessionDirTreeNode = "SelectedNode";
    /// <summary>
    /// Holds the view index to return to from the error view; SetActiveTab and ShowErrorMessage
    /// maintain it.
    /// </summary>
    private const string conSessionLastTabIdx = "LastTabIdx";
    private const string conSessionFileName = "MediaFileName";
    private const string conSessionBusExist = "BusinessExistForSite";
    /// <summary>
    /// These three keys cache the site resource settings. SetSiteResources tests only the
    /// local-path key and then reads all three, so they must always be written together.
    /// </summary>
    private const string conSessionSiteResourcesServer = "SRServer";
    private const string conSessionSiteResourcesURLBasePath = "SRBasePath";
    private const string conSessionSiteResourcesLocalPath = "SRLocalPath";

    /// <summary>
    /// The query-string key and the session key have the same name. In NavHidden and SetLeftNav the
    /// query string takes precedence over the session.
    /// </summary>
    private const string conQSNavHidden = "LeftNavHidden";
    private const string conSessionNavHidden = "LeftNavHidden";

    /// <summary>
    /// ClearChildSessionVars removes these keys on every load where a business exists.
    /// </summary>
    private const string conSessionUploadTreeNode = "UploadNode";
    private const string conSessionCopyId = "CopyId";
    private const string conSessionUWTEnabled = "MediaUWTEnabled";
    private const string conSessionSrcFileName = "MediaSrcFileName";
    private const string conSessionMediaTabIdx = "MediaEditTabIdx";
    private const string conSessionMediaLastTabIdx = "MediaEditLastTabIdx";
    private const string conMediaMgmtPage = "MediaMgmt.aspx";
    private const string conMediaMgmtPageNoNav = "MediaMgmt.aspx?LeftNavHidden=true";
    /// <summary>
    /// {0} is a playlist catalog id or "new"; {1} is the playlist root catalog id read in
    /// GetPlaylistsIntoDataview.
    /// </summary>
    private const string conPlaylistCreatePage = "../MediaManagement/PlaylistCreate.aspx?LeftNavHidden=true&id={0}&parentCat={1}";
    private const string conPlaylistViewPage = "PlaylistView.aspx";
    private const string conPlaylistDeletePage = "PlaylistDeleteConfirm.aspx";

    /// <summary>
    /// {0} is an ad id or "new".
    /// </summary>
    private const string conAdEditPage = "../MediaManagement/AdCreate.aspx?LeftNavHidden=true&id={0}";
    /// <summary>
    /// Two name/value pairs. The callers pass "lCopyId" with an id or "new", then "sFileName" with
    /// a site-relative path.
    /// </summary>
    private const string conCopyEditPage = "CopyEdit.aspx?LeftNavHidden=true&{0}={1}&{2}={3}";

    private const string con_edit = "edit";
    private const string con_delete = "delete";
    /// <summary>
    /// Column names of the DataTable built in BindGridView. File name plus copy id together form
    /// its primary key.
    /// </summary>
    private const string conCopyId = "Copy ID";
    private const string conResourceType = "Resource Type";
    private const string conFileName = "File Name";
    /// <summary>
    /// This page size is applied to the ads grid as well as the playlists grid.
    /// </summary>
    private const int m_conPlaylistPgSz = 10;
    private const int m_conCopyIDColIdx = 0;
    private const int m_conFileNameColIdx = 1;
    /// <summary>
    /// gvCopies_OnRowCreated puts the edit and delete image buttons in these cells. Cells 0 to 2
    /// get the view tooltip and the click-to-view script.
    /// </summary>
    private const int m_conEditColIdx = 3;
    private const int m_conDeleteColIdx = 4;
    /// <summary>
    /// Session key for the current MultiView index; Page_Load reads it on every request to choose
    /// the view.
    /// </summary>
    private const string m_conSessionTabIdx = "MediaMgmtVwIdx";
    private const string m_conSessionMediaRowIdx = "MediaRowIdx";
    private const string m_conViewCopyStr = "Click to View media";
    private const string m_conEditCopyStr = "Click to Edit media";
    private const string m_conDeleteCopyStr = "Click to Delete media";
    private const string m_conErrorAddName = "Must specify a folder name to add folder.";
    private const string m_conErrorDelEmpty = "Folder must be empty to delete it.";

    #endregion

    #region Controls

    protected LinkButton btnSwitchToNavigation;
    protected LinkButton btnSwitchToTreeView;
    protected Addons_DeviceManager_kbutton kbtnCopiesExpand;
    protected ctrl_headertextpanel lblHeaderDetail;
    protected Addons_DeviceManager_tabcontrol ktabCopies;
    protected Addons_DeviceManager_tabcontrol ktabAds;
    protected Addons_DeviceManager_tabcontrol ktabPlaylists;
    protected Addons_DeviceManager_tabcontrol ktabReports;
    protected Panel pnlTabs;
    protected UltraWebTree uwtDirectories;
    protected Panel pnlTree;
    protected Label lblAddFolder;
    protected TextBox tbAddFolder;
    protected Addons_DeviceManager_kbutton kbtnAddFolder;
    protected Addons_DeviceManager_kbutton kbtnDeleteFolder;
    protected Label lblBlank;
    protected Panel pnlEdit;
    protected Panel pnlLeft;
    protected GridView gvCopies;
    protected Label lblMsgBox4pnlCopies;
    protected Addons_DeviceManager_kbutton kbtnCreateNewCopy;
    protected Panel pnlCopies;
    protected HtmlTable tblCopies;
    protected View Vw_Copies;
    protected UltraWebTree uwtAdCategory;
    protected Panel pnlAdTree;
    protected Panel pnlAdLeft;
    protected GridView gvAds;
    protected Label lblMsgBox4Ads;
    protected Addons_DeviceManager_kbutton kbtnCreateNewAd;
    protected Panel pnlAds;
    protected HtmlTable tblAds;
    protected View Vw_Ads;
    protected UltraWebTree uwtCatProd;
    protected Panel pnlPlaylistTree;
    protected Panel pnlPlaylistLeft;
    protected GridView gvPlaylists;
    protected Label lblMsgBox4Playlist;
    protected Addons_DeviceManager_kbutton kbtnCreateNewPlaylist;
    protected Panel pnlPlaylist;
    protected HtmlTable tblPlaylist;
    protected View Vw_Playlists;
    protected Label lblErrorMsg;
    protected Addons_DeviceManager_kbutton kbtnReturnError;
    protected View Vw_ErrorMessage;
    protected Label lblCreateBusiness;
    protected View Vw_CreateBusiness;
    protected LinkButton LB_ProofOfPlayReport1;
    protected LinkButton LB_ProofOfPlayReport2;
    protected View Vw_PlaylistReports;
    protected MultiView MV_MAIN;

    #endregion

    #region Tabs enum
    /// <summary>
    /// The values 0 to 4 are cast straight to MultiView.ActiveViewIndex, so they must follow the
    /// order of the views in the MultiView. GoBack is only ever stored in Session. It marks a setup
    /// failure after which the error view's return button leaves the page.
    /// </summary>
    private enum Tabs
    {
        GoBack = -1,
        Copies = 0,
        Ads = 1,
        Playlists = 2,
        Error = 3,
        CreateBusiness = 4
    }
    #endregion

    #region Properties
    protected DefaultProfile Profile
    { get { return (DefaultProfile)Context.Profile; } }

    protected ASP.global_asax ApplicationInstance
    { get { return (ASP.global_asax)Context.ApplicationInstance; } }

    /// <summary>
    /// Typed access to the master page. Page_Load uses it to find ScriptManager1, and SetLeftNav
    /// uses it to set LeftNavHidden.
    /// </summary>
    public new lornetix Master
    {
        get { return (lornetix)base.Master; }
    }

    private string CssClass
    { get { return m_sCssClass; } }

    private string DBConnString
    { get { return m_sDBConnStr; } }

    private string AdOrderByClause
    {
        get { return m_sAdOrderByClause; }
        set { m_sAdOrderByClause = value; }
    }

    private string CopyOrderByClause
    {
        get { return m_sCopyOrderByClause; }
        set { m_sCopyOrderByClause = value; }
    }

    private string SubDir
    {
        get { return m_sSubDir; }
        set { m_sSubDir = value; }
    }

    private string CurrentDirectory
    {
        get { return m_sCurrentDir; }
        set { m_sCurrentDir = value; }
    }

    /// <summary>
    /// Converts GlobalProperties.cSiteID again on every access.
    /// </summary>
    private int SiteID
    {
        get { return Convert.ToInt32(GlobalProperties.cSiteID); }
    }

    /// <summary>
    /// Set on every request by BusinessExistCheck. Page_PreRender reads it to decide whether to
    /// restore the folder listing.
    /// </summary>
    private Boolean BusExist
    {
        get { return m_bBusExist; }
        set { m_bBusExist = value; }
    }

    /// <summary>
    /// Counts every row GridView creates, header included.
    /// </summary>
    private int MediaRowIdx
    {
        get { return m_iMediaRowIdx; }
        set { m_iMediaRowIdx = value; }
    }

    /// <summary>
    /// Counts data rows only and becomes each row's edit/delete CommandArgument. BindGridView
    /// resets both counters before binding.
    /// </summary>
    private int MediaDataRowIdx
    {
        get { return m_iMediaDataRowIdx; }
        set { m_iMediaDataRowIdx = value; }
    }

    private DirectoryInfo SiteDirInfo
    {
        get { return m_diSiteDirInfo; }
        set { m_diSiteDirInfo = value; }
    }

    private string SiteResourcesServer
    {
        get { return m_sSiteResourcesServer; }
        set { m_sSiteResourcesServer = value; }
    }

    private string SiteResourcesURLBasePath
    {
        get { return m_sSiteResourcesURLBasePath; }
        set { m_sSiteResourcesURLBasePath = value; }
    }

    private string SiteResourcesLocalPath
    {
        get { return m_sSiteResourcesLocalPath; }
        set { m_sSiteResourcesLocalPath = value; }
    }

    /// <summary>
    /// The query string wins, then the session, and the default is true. Convert.ToBoolean accepts
    /// only "true" or "false" in any case and throws a FormatException on other text.
    /// </summary>
    protected Boolean NavHidden
    {
        get
        {
            Boolean bHidden = true;

            if (Request.QueryString[conQSNavHidden] != null)
            {
                bHidden = Convert.ToBoolean(Request.QueryString[conQSNavHidden]);
            }
            else if (Session[conSessionNavHidden] != null)
            {
                bHidden = Convert.ToBoolean(Session[conSessionNavHidden].ToString());
            }
            return bHidden;
        }
    }

    #endregion

    #region Overridden Methods
    protected override void OnInit(EventArgs e)
    {

        // The addon stylesheet is registered before the base init runs.
        CommonAddonsUtil.LoadAddonCss();

        base.OnInit(e);
    }
    #endregion

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // An exception anywhere in this load, including a missing site setting or a missing
        // content folder, lands in the catch block and shows the error view.
        try
        {
            // Both labels are cleared first, so later handlers in the same request can set a fresh
            // message.
            lblMsgBox4pnlCopies.Text = "";
            lblMsgBox4Ads.Text = "";

            // Register client-side script files
            ScriptManager sm = (ScriptManager)Master.FindControl("ScriptManager1");
            // The script reference is added on every request, postbacks included; the grids'
            // tooltip and row-click attributes call functions by name in the page's script.
            ScriptReference sr = new ScriptReference("addons/lwplaylistmgmtaddon/pagehelpers.js");
            sm.Scripts.Add(sr);

            // apply css class to header and right panel
            if (!Page.IsPostBack)
                CommonAddonsUtil.AssignCSSToRightHeader(CssClass);

            // BusExist decides which branch runs below and whether PreRender lists files.
            BusinessExistCheck();

            if (BusExist)
            {
                SetLeftNav();
                ClearChildSessionVars();
                SetSiteResources();

                // The tab is chosen in order: the current-tab key, then the last media tab, and
                // otherwise Copies, which is then stored under both keys. For example, a stored
                // current tab of 2 reopens Playlists.
                bool boolSetActiveTab = false;
                if (Session[m_conSessionTabIdx] != null && Session[m_conSessionTabIdx].ToString() != string.Empty)
                {
                    SetActiveTab(Convert.ToInt32(Session[m_conSessionTabIdx]), false);
                    boolSetActiveTab = true;
                }

                if (!boolSetActiveTab && Session[conSessionMediaLastTabIdx] != null && Session[conSessionMediaLastTabIdx].ToString() != string.Empty)
                {
                    SetActiveTab(Convert.ToInt32(Session[conSessionMediaLastTabIdx]), false);
                    boolSetActiveTab = true;
                }

                if (!boolSetActiveTab)
                {
                    SetActiveTab(Convert.ToInt32(Tabs.Copies), false);
                    Session[m_conSessionTabIdx] = Session[conSessionMediaLastTabIdx] = (int)Tabs.Copies;
                }

                // The folder tree is built only on first load. On postbacks, only the add-folder
                // and delete-folder handlers rebuild it.
                if (!IsPostBack)
                {
                    if (Session[conSessionFileName] != null)
                        Session.Remove(conSessionFileName);

                    BindCopies();
                }
            }
            else
            {
                // Without a business, the CreateBusiness view (index 4) is shown, and that index
                // is stored so later loads stay on it.
                SetActiveTab(Convert.ToInt32(Tabs.CreateBusiness), false);

                Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;

                lblCreateBusiness.Text = "There is no business found in database. Please create a business first.";

            }

            if (!Page.IsPostBack)
            {
                // The upload message appears only when the query string has MediaUploaded and also
                // a LeftNavHidden that parses to true. It is shown on the Copies or Ads view.
                if (MV_MAIN.ActiveViewIndex == (int)Tabs.Copies || MV_MAIN.ActiveViewIndex == (int)Tabs.Ads)
                {
                    if (Request.QueryString["MediaUploaded"] != null && Convert.ToBoolean(Request.QueryString[conQSNavHidden].ToString()))
                    {
                        lblMsgBox4pnlCopies.Text = "Media uploaded successfully.";
                    }
                }
            }

        }
        catch (Exception ex)
        {
            ShowErrorMessage(ex.Message);
        }
    }

    /// <summary>
    /// PreRender runs after all event handlers. A folder picked, created or deleted earlier in the
    /// request is therefore already in Session when the grid is rebuilt here.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        if (BusExist)
        {
            RestoreState();
        }

    }

    /// <summary>
    /// Each data row of the ads and playlists grids gets an onclick that posts back "Select$&lt;row
    /// index&gt;" to its grid, which raises that grid's SelectedIndexChanged. The script is built
    /// inside Render because registering a postback argument for event validation, the third
    /// argument, is allowed only while rendering.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        for (int rowID = 0; rowID < gvAds.Rows.Count; rowID++)
        {
            if (gvAds.Rows[rowID].RowType == DataControlRowType.DataRow)
                gvAds.Rows[rowID].Attributes.Add("onclick", ClientScript.GetPostBackClientHyperlink(this.gvAds, "Select$" + gvAds.Rows[rowID].RowIndex, true));
        }


        for (int rowID = 0; rowID < gvPlaylists.Rows.Count; rowID++)
        {
            if (gvPlaylists.Rows[rowID].RowType == DataControlRowType.DataRow)
                gvPlaylists.Rows[rowID].Attributes.Add("onclick", ClientScript.GetPostBackClientHyperlink(this.gvPlaylists, "Select$" + gvPlaylists.Rows[rowID].RowIndex, true));
        }

        base.Render(writer);
    }





    #endregion

    #region View Events

    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {

    }

    #region Reports View

    protected void Vw_PlaylistReports_Activate(object sender, EventArgs evt)
    {       
    }

    #endregion // end of View_Proof_Of_Play_Report

    #endregion

    #region Method

    /// <summary>
    /// Loads the site-type businesses for the current site; whether inactive ones count depends on
    /// GlobalProperties.ShowInactiveProjSite. A null or empty collection means no business.
    /// </summary>
    private void BusinessExistCheck()
    {

        BusinessCollection busCollection = BusinessMgmtUIHelper.GetSiteBusinesses(
            DBConnString,
            (long)GlobalProperties.cSiteID,
            Business.TypeEnum.Site,
            GlobalProperties.ShowInactiveProjSite);

        BusExist = (busCollection != null) && (busCollection.Count > 0);
    }

    /// <summary>
    /// Pick up DB connection settings for building connections strings.
    /// </summary>
    private static string GetDBConnectionString()
    {
        // Build connection string using Kiosk server properties
        SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
        // The connection string uses SQL login credentials taken from the serverlib database
        // settings.
        sb.DataSource = serverlib.Database.Settings.DataBaseServer;
        sb.InitialCatalog = serverlib.Database.Settings.DataBaseName;
        sb.UserID = serverlib.Database.Settings.DataBaseUser;
        sb.Password = serverlib.Database.Settings.DataBasePassword;

        // SqlConnectionStringBuilder quotes any value that contains separators such as ';', so the
        // parts cannot spill into other keys.
        return sb.ConnectionString;
    }



    /// <summary>
    /// Decides whether the left navigation is hidden, with the query string first, then the
    /// session, and true as the default. btnSwitchToNavigation shows when the navigation is hidden
    /// and kbtnCopiesExpand shows when it is visible.
    /// </summary>
    void SetLeftNav()
    {
        bool bLeftNavHidden = true;
        bool bQueryStringOk = false;
        bool bSessionOk = false;

        if (Request.QueryString[conQSNavHidden] != null)
        {
            bLeftNavHidden = Convert.ToBoolean(Request.QueryString[conQSNavHidden]);
            bQueryStringOk = true;
        }
        else if (Session[conSessionNavHidden] != null)
        {
            // The session value stays as it is when it is the source, so it is only written below
            // when it came from the query string or the default.
            bLeftNavHidden = Convert.ToBoolean(Session[conSessionNavHidden].ToString());
            bSessionOk = true;
        }

        btnSwitchToNavigation.Visible = bLeftNavHidden;
        kbtnCopiesExpand.Visible = !bLeftNavHidden;

        // Check whether the session variable is set
        if (!bSessionOk) { Session[conSessionNavHidden] = bLeftNavHidden; }

        // Hide the Left Navigation - ONLY check the Query-String (Master Page default value is true)
        // This if statement checks to see whether the Hidden property is already set (from the Query-String) as this takes precedence
        if (!bQueryStringOk) { Master.LeftNavHidden = bLeftNavHidden; }


    }


    /// <summary>
    /// Marks the stored Node as selected. If the tree has no selection yet, it makes that Node the
    /// selection. It then turns the selected node's Tag into a physical path with ConstructPath.
    /// Without a stored node, CurrentDirectory keeps its previous value.
    /// </summary>
    private void SetCurrentDir()
    {
        // set the current directory if a node has been selected previously
        if (Session[conSessionDirTreeNode] != null)
        {
            Node uwtNode = (Node)Session[conSessionDirTreeNode];
            uwtNode.Selected = true;
            if (uwtDirectories.SelectedNode == null)
                uwtDirectories.SelectedNode = uwtNode;

            CurrentDirectory = ConstructPath(((Leaf)uwtDirectories.SelectedNode).Tag.ToString());
        }
    }

    private void SetSubDir(DirectoryInfo diSelected)
    {
        // Keeps the part of the path after "\<site id>\". For example, site 5 and
        // "D:\res\5\Content\a" give an index of 6, and the substring from 6+2+1=9 gives
        // "Content\a". Without a match the result is empty.
        int iSiteIdIdx = diSelected.FullName.IndexOf(string.Format(@"\{0}\", GlobalProperties.cSiteID.ToString()));

        if (iSiteIdIdx >= 0)
        {
            SubDir = diSelected.FullName.Substring(iSiteIdIdx + 2 + GlobalProperties.cSiteID.ToString().Length);
        }
        else
        {
            SubDir = string.Empty;
        }
    }



    /// <summary>
    /// Rebuilds the file grid for the folder stored in Session on each request, provided a folder
    /// has been stored.
    /// </summary>
    private void RestoreState()
    {
        if (Session[conSessionDirTreeNode] != null)
        {
            // set current directory
            SetCurrentDir();
            // set sub directory
            SetSubDir(new DirectoryInfo(CurrentDirectory));
            // update media content
            BindGridView(new DirectoryInfo(CurrentDirectory));
        }
    }

    /// <summary>
    /// Removes session values that belong to child pages, so each visit to this page starts them
    /// fresh.
    /// </summary>
    private void ClearChildSessionVars()
    {
        if (Session[conSessionUploadTreeNode] != null)
            Session.Remove(conSessionUploadTreeNode);

        if (Session[conSessionCopyId] != null)
            Session.Remove(conSessionCopyId);

        if (Session[conSessionUWTEnabled] != null)
            Session.Remove(conSessionUWTEnabled);

        if (Session[conSessionSrcFileName] != null)
            Session.Remove(conSessionSrcFileName);

        if (Session[conSessionMediaTabIdx] != null)
            Session.Remove(conSessionMediaTabIdx);
    }

    /// <summary>
    /// On first use per session, reads the host and URL base path from the site settings and maps
    /// the URL to a physical folder. It caches all three values and reuses them later.
    /// </summary>
    private void SetSiteResources()
    {
        if (Session[conSessionSiteResourcesLocalPath] != null)
        {
            SiteResourcesServer = Session[conSessionSiteResourcesServer].ToString();
            SiteResourcesURLBasePath = Session[conSessionSiteResourcesURLBasePath].ToString();
            SiteResourcesLocalPath = Session[conSessionSiteResourcesLocalPath].ToString();
        }
        else
        {
            serverlib.Sites.SiteSettings oSiteSettings = new serverlib.Sites.SiteSettings(GlobalProperties.cSiteID);
            // If either setting is missing, the current-tab key gets the GoBack marker and the
            // exception is caught in Page_Load. The error view's return button then sees GoBack
            // and redirects to ReturnPage, the site settings page.
            if(string.IsNullOrEmpty(oSiteSettings.FileServerHost) || string.IsNullOrEmpty(oSiteSettings.URLBasePath))
            {
                Session[m_conSessionTabIdx] = (int)Tabs.GoBack;
                Session["ReturnPage"] = "~/SiteSettings.aspx";
                throw new Exception("Please set the FileServerHost and URLBasePath in Site settings.");
            }

            SiteResourcesServer = oSiteSettings.FileServerHost;
            SiteResourcesURLBasePath = oSiteSettings.URLBasePath;
            SiteResourcesLocalPath = Request.MapPath(oSiteSettings.URLBasePath);

            Session[conSessionSiteResourcesServer] = SiteResourcesServer;
            Session[conSessionSiteResourcesURLBasePath] = SiteResourcesURLBasePath;
            Session[conSessionSiteResourcesLocalPath] = SiteResourcesLocalPath;
        }
    }


    private string ConstructTag(string sDirPath)
    {
        // The tag is the physical path from the URL base folder onward, using backslashes. For
        // example, with base "/res", "D:\web\res\Content\a" gives the tag "\res\Content\a". A path with
        // the platform's other separator ('/') is read with backslashes first.
        sDirPath = sDirPath.Replace(Path.DirectorySeparatorChar, '\\');
        // Substring starts at the first occurrence of the base folder. If that folder is absent,
        // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
        return sDirPath.Substring(sDirPath.IndexOf(SiteResourcesURLBasePath.Replace("/", @"\")));
    }

    /// <summary>
    /// Inverse of ConstructTag: it removes the base folder, in backslash form, from the tag and
    /// puts the local path in front. For example, base "/res", local "D:\web\res" and tag
    /// "\res\Content\a" give "D:\web\res\Content\a". Replace removes every occurrence, not just the
    /// first.
    /// </summary>
    private string ConstructPath(string sNodeTag)
    {
        return string.Format(@"{0}{1}", SiteResourcesLocalPath, sNodeTag.Replace(SiteResourcesURLBasePath.Replace("/", @"\"), string.Empty));
    }
    #endregion

    #region Playlist Events
    /// <summary>
    /// Binds the playlists grid and records Playlists as the current tab.
    /// </summary>
    protected void Vw_Playlists_Activate(object sender, EventArgs e)
    {
        BindPlaylists();
        Session[m_conSessionTabIdx] = (int)Tabs.Playlists;

    }
    private void BindPlaylists()
    {
        lblMsgBox4Playlist.Text = "";

        GetPlaylistsIntoDataview();
    }

    protected void kbtnCreateNewPlaylist_Click(object sender, EventArgs e)
    {
        // playlistView_ParentCatId is an instance field, so it holds a value only in a request
        // where GetPlaylistsIntoDataview has already run.
        Response.Redirect(string.Format(conPlaylistCreatePage, "new", playlistView_ParentCatId));
    }

    /// <summary>
    /// Loads the current user's playlists for this site. When there are none, the grid binds to
    /// null and shows empty while the label shows a message.
    /// </summary>
    protected void GetPlaylistsIntoDataview()
    {
        DataSet dsPlaylists = null;

        PlaylistManager pm = new PlaylistManager(DBConnString, (long)SiteID, (long)GlobalProperties.cUsertoken.UserID);

        if (pm.Count > 0)
        {
            dsPlaylists = pm.GetDataSet();
        }
        else
        {
            lblMsgBox4Playlist.Text = "No playlist found.";
        }

        // Save catalog Ids to redirect to create playlist page later
        playlistView_ParentCatId = pm.MediaPlaylistRootCat;

        gvPlaylists.PageSize = m_conPlaylistPgSz;

        // With lCatId as the key, SelectedDataKey in gvPlaylists_SelectedIndexChanged returns the
        // playlist's catalog id.
        gvPlaylists.DataKeyNames = new String[] { "lCatId" };

        gvPlaylists.DataSource = dsPlaylists;
        gvPlaylists.DataBind();
    }



    protected void gvPlaylists_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {

    }

    protected void gvPlaylists_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The row click added in Render selects the row; its catalog id then opens the playlist
        // editor.
        Response.Redirect(string.Format(conPlaylistCreatePage, gvPlaylists.SelectedDataKey.Value.ToString(), playlistView_ParentCatId));
    }

    protected void gvPlaylists_OnRowCreated(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The last two cells of each row get no tooltip.
            for (int i = 0; i < e.Row.Cells.Count - 2; i++)
            {
                e.Row.Cells[i].Attributes.Add("onmouseover", "LWShowTooltip('Click to Edit Playlist', 150)");
                e.Row.Cells[i].Attributes.Add("onmouseout", "LWHideTooltip()");
            }
        }
    }

    protected void uwtCatProd_NodeSelectionChanged(object sender, WebTreeNodeEventArgs e)
    {

    }

    #endregion

    #region Ad Events

    /// <summary>
    /// Binds the ads grid and records Ads under both the current-tab and last-media-tab keys.
    /// </summary>
    protected void Vw_Ads_Activate(object sender, EventArgs e)
    {
        BindAds();
        Session[m_conSessionTabIdx] = (int)Tabs.Ads;
        Session[conSessionMediaLastTabIdx] = (int)Tabs.Ads;
    }
    private void BindAds()
    {
        // The ad sort starts as description ascending when none is stored yet. The paging handler
        // reuses these ViewState values.
        if (ViewState[conSessionAdSortExp] == null)
        {
            ViewState[conSessionAdSortDir] = "ASC";
            ViewState[conSessionAdSortExp] = "vcdesc";
        }
        AdOrderByClause = ViewState[conSessionAdSortExp] + " " + ViewState[conSessionAdSortDir];

        Ads oAds = new Ads(DBConnString, 0L, 0L, "EN");

        gvAds.DataSource = oAds;
        gvAds.DataBind();

        // Rows holds only the data rows on the current page, so a count of zero means nothing was
        // bound.
        if (gvAds.Rows.Count == 0)
            lblMsgBox4Ads.Text = "No Ads found.";
    }

    protected void kbtnCreateNewAd_Click(object sender, EventArgs e)
    {
        // Storing the current view means that coming back to this page reopens the Ads tab.
        // Passing true to Redirect ends the response at once.
        Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;
        Response.Redirect(string.Format(conAdEditPage, "new"), true);
    }

    /// <summary>
    /// Loads ads through the property-based API using AdOrderByClause. The sort and paging handlers
    /// set that clause first.
    /// </summary>
    protected void GetAdsIntoDataview()
    {
        Ads ads = new Ads();
        ads.DBConnection = DBConnString;

        ads.LanguageID = "EN";
        ads.DeviceID = 0;
        ads.CatalogID = 0;

        ads.OrderByClause = AdOrderByClause;
        ads.Load();

        int pageSize = m_conPlaylistPgSz;

        gvAds.PageSize = pageSize;
        gvAds.DataSource = ads;
        gvAds.DataBind();
    }

    /// <summary>
    /// Clicking the same column again flips ASC to DESC. Any other case gives ASC. For example,
    /// last "vcdesc ASC" and a click on vcdesc give DESC; another click gives ASC; a click on a
    /// different column gives ASC. Both values are saved for paging.
    /// </summary>
    private string GetAdsSortDirection(string column)
    {
        // By default, set the sort direction to ascending.
        string sortDirection = "ASC";

        // Retrieve the last column that was sorted.
        string sortExpression = ViewState[conSessionAdSortExp] as string;

        if (sortExpression != null)
        {
            // Check if the same column is being sorted.
            // Otherwise, the default value can be returned.
            if (sortExpression == column)
            {
                string lastDirection = ViewState[conSessionAdSortDir] as string;
                if ((lastDirection != null) && (lastDirection == "ASC"))
                {
                    sortDirection = "DESC";
                }
            }
        }
        else
        {
            sortDirection = "ASC";
        }
        // Save new values in ViewState.

        ViewState[conSessionAdSortDir] = sortDirection;
        ViewState[conSessionAdSortExp] = column;

        return sortDirection;
    }
    protected void gvAds_Sorting(object sender, GridViewSortEventArgs e)
    {
        AdOrderByClause = e.SortExpression + " " + GetAdsSortDirection(e.SortExpression);

        GetAdsIntoDataview();
    }

    protected void gvAds_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The order is rebuilt from ViewState because AdOrderByClause does not survive between
        // requests.
        AdOrderByClause = ViewState[conSessionAdSortExp] + " " + ViewState[conSessionAdSortDir];

        GetAdsIntoDataview();

        // The page index is set after loading, and the grid is bound again so it shows the
        // requested page.
        gvAds.PageIndex = e.NewPageIndex;
        gvAds.DataBind();
    }
    protected void gvAds_OnRowCreated(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            // Unlike the playlists grid, every cell of an ad row gets the tooltip.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("onmouseover", "LWShowTooltip('Click to Edit Ad', 110)");
                e.Row.Cells[i].Attributes.Add("onmouseout", "LWHideTooltip()");
            }
        }

    }

    protected void gvAds_SelectedIndexChanged(object sender, EventArgs e)
    {
        Response.Redirect(string.Format(conAdEditPage, gvAds.SelectedDataKey.Value));
    }

    #endregion

    #region Copy Events

    /// <summary>
    /// Only records the tab. The file grid is bound by Page_Load and PreRender, not here.
    /// </summary>
    protected void Vw_Copies_Activate(object sender, EventArgs e)
    {
        Session[m_conSessionTabIdx] = (int)Tabs.Copies;
        Session[conSessionMediaLastTabIdx] = (int)Tabs.Copies;
    }

    /// <summary>
    /// When no folder has been chosen yet, the root node is stored, so PreRender has a folder to
    /// list.
    /// </summary>
    private void BindCopies()
    {
        BindDirTree();
        if (Session[conSessionDirTreeNode] == null)
            Session[conSessionDirTreeNode] = uwtDirectories.Nodes[0];
    }

    /// <summary>
    /// The tree root is the physical folder behind "&lt;URL base path&gt;/Content". A missing root
    /// sets the GoBack marker and throws, and the error view's return button then leaves the page.
    /// </summary>
    private void BindDirTree()
    {
        string sSiteId = GlobalProperties.cSiteID.ToString();
        DirectoryInfo diRootDir = new DirectoryInfo(Request.MapPath(string.Format("{0}/Content", SiteResourcesURLBasePath)));

        // clear nodes
        uwtDirectories.ClearAll();

        if (diRootDir.Exists)
        {
            uwtDirectories.Nodes.Add(CreateFolderTree(diRootDir));
        }
        else
        {
            Session[m_conSessionTabIdx] = (int)Tabs.GoBack;
            throw new Exception(string.Format("Could not found root directory ('{0}') <br/>for the content/media files.", diRootDir.FullName));
        }

        // set tree level images for visual difference for nodes
        for (int k = 0; k < 50; k++)
            uwtDirectories.Levels[k].LevelImage = "icon-folder.gif";

        uwtDirectories.DataBind();
        uwtDirectories.InitialExpandDepth = 1;
    }

    /// <summary>
    /// Builds one node per folder, recursively. The text is cut to 7 characters, the tooltip holds
    /// the full name and the Tag holds the path from ConstructTag. If a subfolder throws, the loop
    /// stops, so that folder and its later siblings are left out. An access error also puts its
    /// message in the error label.
    /// </summary>
    private Node CreateFolderTree(DirectoryInfo diRootDir)
    {
        Node nodeFolder = new Node();
        nodeFolder.Text = returntruncdDirName(diRootDir.Name, 7);
        nodeFolder.ToolTip = diRootDir.Name;
        nodeFolder.Expanded = true;
        nodeFolder.Tag = ConstructTag(diRootDir.FullName);

        foreach (DirectoryInfo diDir in diRootDir.GetDirectories())
        {
            try
            {
                nodeFolder.Nodes.Add(CreateFolderTree(diDir));
            }
            catch (UnauthorizedAccessException ex)
            {
                lblErrorMsg.Text = ex.Message;
                break;
            }
            catch (Exception)
            {
                // do nothing
                break;
            }
        }
        return nodeFolder;
    }

    /// <summary>
    /// Names longer than len are cut and get "..." added. For example, "Documents" with 7 gives
    /// "Documen...".
    /// </summary>
    private string returntruncdDirName(string dirname, int len)
    {
        string trunc = dirname;
        if (trunc.Length > len)
        {
            trunc = trunc.Substring(0, len) + "...";
        }
        return trunc;
    }

    private void BindGridView(DirectoryInfo diDirs)
    {
        string sCopyPath = string.Empty;
        CopyCollection colCopies;
        // GetFiles is called outside the try block, so a failure here goes to the caller.
        FileInfo[] fiFileArray = diDirs.GetFiles();

        try
        {
            // The path is made relative to the site with forward slashes. For example, local
            // "D:\web\res" and folder "D:\web\res\Content\a" give "/Content/a". The filter matches
            // "/Content/a/x.jpg" but not "/Content/a/b/x.jpg". Single quotes are doubled for the
            // SQL literal.
            sCopyPath = diDirs.FullName.Replace(SiteResourcesLocalPath, string.Empty).Trim().Replace(@"\", @"/");
            string sExpr = string.Format("vcFilePath LIKE '{0}/%' AND vcFilePath NOT LIKE '{0}/%/%'", sCopyPath.Replace("'", "''"));
            colCopies = new CopyCollection(DBConnString, sExpr);
        }
        catch (Synobex.BO.CustomExceptions.NoDataFoundException)
        {
            colCopies = null;
        }
        catch (Exception)
        {
            colCopies = null;
            lblMsgBox4pnlCopies.Text = string.Format("Unable to get list of media at this time.", diDirs.Name);
        }

        // The empty message appears only when there are no files and no copy records. Grid rows
        // come from files alone, so copy records with no file in this folder are not listed.
        if (fiFileArray.Length == 0 && colCopies == null)
        {
            lblMsgBox4pnlCopies.Text = string.Format("No media found in '{0}'.", diDirs.Name);
        }

        // The counters are reset before DataBind, so the numbering in gvCopies_OnRowCreated starts
        // at 0.
        MediaDataRowIdx = MediaRowIdx = 0;
        DataTable dtFiles = new DataTable("File List");
        dtFiles.Columns.Add(conCopyId, Type.GetType("System.String"));
        dtFiles.Columns.Add(conFileName, Type.GetType("System.String"));
        dtFiles.Columns.Add(conResourceType, Type.GetType("System.String"));
        // The composite key means a duplicate file name and copy id pair makes Rows.Add throw.
        dtFiles.PrimaryKey = new DataColumn[] { dtFiles.Columns[conFileName], dtFiles.Columns[conCopyId] };



        if (fiFileArray != null && fiFileArray.Length > 0)
        {
            int i = 0;
            foreach (FileInfo fiFile in fiFileArray)
            {
                DataRow dr = dtFiles.NewRow();

                Copy oCopy = null;

                if (colCopies != null)
                    oCopy = colCopies.Items.Find(oCopy2Find => oCopy2Find.FilePath == string.Format("{0}/{1}", sCopyPath, fiFile.Name));

                if (oCopy != null)
                {
                    dr[conCopyId] = oCopy.ID.ToString();
                    dr[conResourceType] = oCopy.ResourceType.Description;
                }
                else
                {
                    // This literal is how the edit handler, which lowercases it, and the delete
                    // handler, which compares it exactly, recognise files without a record.
                    dr[conCopyId] = "Not Associated";
                    dr[conResourceType] = fiFile.Extension;
                }

                dr[conFileName] = fiFile.Name;
                dtFiles.Rows.Add(dr);
                i++;
            }
        }

        gvCopies.DataSource = dtFiles;
        gvCopies.DataBind();

    }

    /// <summary>
    /// RowCreated also runs when GridView rebuilds its rows from ViewState on a postback. That
    /// rebuild recreates these dynamic image buttons so their Command events can fire. The page is
    /// new on each request, so the counters start at 0 each time. Each data row's CommandArgument
    /// is therefore its index in gvCopies.Rows.
    /// </summary>
    protected void gvCopies_OnRowCreated(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i <= 2; i++)
            {
                e.Row.Cells[i].Attributes.Add("onmouseover", string.Format("LWShowTooltip('{0}', 115)", m_conViewCopyStr));
                e.Row.Cells[i].Attributes.Add("onmouseout", "LWHideTooltip()");
            }

            // Create Edit Link
            ImageButton imgEdit = new ImageButton();
            imgEdit.ImageUrl = "images/edit_icon.png";
            imgEdit.Command += new CommandEventHandler(btnEdit_Click);
            imgEdit.CommandArgument = MediaDataRowIdx.ToString();

            e.Row.Cells[m_conEditColIdx].Controls.Add(imgEdit);
            e.Row.Cells[m_conEditColIdx].Attributes.Add("onmouseover", string.Format("LWShowTooltip('{0}', 110)", m_conEditCopyStr));
            e.Row.Cells[m_conEditColIdx].Attributes.Add("onmouseout", "LWHideTooltip()");

            imgEdit = null;

            // Create Delete Link
            imgEdit = new ImageButton();
            imgEdit.ImageUrl = "images/delete_icon.png";
            imgEdit.Command += new CommandEventHandler(btnDelete_Click);
            imgEdit.CommandArgument = MediaDataRowIdx.ToString();

            e.Row.Cells[m_conDeleteColIdx].Controls.Add(imgEdit);
            e.Row.Cells[m_conDeleteColIdx].Attributes.Add("onmouseover", string.Format("LWShowTooltip('{0}', 125)", m_conDeleteCopyStr));
            e.Row.Cells[m_conDeleteColIdx].Attributes.Add("onmouseout", "LWHideTooltip()");

            MediaDataRowIdx++;
        }
        MediaRowIdx++;
    }

    protected void gvCopies_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label lblFileName = (Label)e.Row.FindControl("lblFileName");
            // CurrentDirectory is the folder PreRender or the delete handler set before binding.
            // For example, "/Content/a" and "x.jpg" give "/Content/a/x.jpg", with backslashes and
            // quotes escaped for the single-quoted script string.
            string sSiteSpecificPath = CurrentDirectory.Replace(SiteResourcesLocalPath, string.Empty).Trim().Replace(@"\", @"/");
            string sFileName = lblFileName.Text;

            string sFilePath = string.Format("{0}/{1}", sSiteSpecificPath, sFileName);

            for (int rowID = 0; rowID <= 2; rowID++)
                e.Row.Cells[rowID].Attributes.Add("onclick", string.Format("openChild('CopyView.aspx?{0}&{1}={2}', 'MediaView', '{3}')",
                    "LeftNavHidden=true", "sFileName", sFilePath.Replace(@"\", @"\\").Replace("'", @"\'"), "scrollbars=1"));
        }
    }

    protected void kbtnCreateNewCopy_Click(object sender, EventArgs e)
    {
        Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;
        // Opens the copy editor with "new" and an empty file name.
        Response.Redirect(string.Format(conCopyEditPage, "lCopyId",
            "new",
            "sFileName", string.Empty), true);
    }

    protected void btnEdit_Click(object sender, CommandEventArgs e)
    {
        string sMediaRowIdx = e.CommandArgument.ToString();
        if (sMediaRowIdx.Length > 0)
        {
            Int32 iMediaRowIdx = -1;

            // The row index comes from the CommandArgument set in gvCopies_OnRowCreated. The label
            // reading "not associated", in any case, is mapped to "new" so the editor creates a
            // record for the file.
            if (Int32.TryParse(sMediaRowIdx, out iMediaRowIdx) && iMediaRowIdx >= 0)
            {
                Label lblFileName = (Label)gvCopies.Rows[iMediaRowIdx].FindControl("lblFileName");
                string sSiteSpecificPath = CurrentDirectory.Replace(SiteResourcesLocalPath, string.Empty).Trim().Replace(@"\", @"/");
                string sFileName = lblFileName.Text;

                string sFilePath = string.Format("{0}/{1}", sSiteSpecificPath, sFileName);

                lblFileName = (Label)gvCopies.Rows[iMediaRowIdx].FindControl("lblCopyID");
                string sCopyId = lblFileName.Text.ToLower() == "not associated" ? "new" : lblFileName.Text;

                Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;
                Response.Redirect(string.Format(conCopyEditPage, "lCopyId",
                    sCopyId,
                    "sFileName", sFilePath), true);
            }
        }
    }

    protected void btnDelete_Click(object sender, CommandEventArgs e)
    {
        string sMediaRowIdx = e.CommandArgument.ToString();


        if (sMediaRowIdx.Length > 0)
        {
            Int32 iMediaRowIdx = -1;

            if (Int32.TryParse(sMediaRowIdx, out iMediaRowIdx))
            {
                int iCopyId = -1;
                Label lblCopyId = (Label)gvCopies.Rows[iMediaRowIdx].FindControl("lblCopyID");
                Copy oCopy;

                // The database record is deleted first. If that fails, the handler returns and the
                // file stays on disk. Rows without a numeric id skip straight to deleting the
                // file.
                if (lblCopyId.Text != "Not Associated" && Int32.TryParse(lblCopyId.Text, out iCopyId))
                {
                    try
                    {
                        oCopy = new Copy(DBConnString, (long)GlobalProperties.cUsertoken.UserID, (long)iCopyId);
                        oCopy.Delete();
                    }
                    catch (Exception)
                    {
                        lblMsgBox4pnlCopies.Text = "Unable to delete.";
                        return;
                    }
                }

                // get current dir and sub dir
                SetCurrentDir();
                SetSubDir(new DirectoryInfo(CurrentDirectory));

                Label lblFileName = (Label)gvCopies.Rows[iMediaRowIdx].FindControl("lblFileName");
                // Rebuilds the physical path from the local root. For example, local "D:\web\res"
                // and current "D:\web\res\Content\a" give "\Content\a", and the file path is
                // "D:\web\res\Content\a\x.jpg". An empty relative part becomes a single "\".
                string sSiteSpecificPath = CurrentDirectory.Replace(SiteResourcesLocalPath, string.Empty).Trim();
                string sFileName = lblFileName.Text;
                string sFilePath = string.Format(@"{0}{1}{2}", SiteResourcesLocalPath,
                    string.IsNullOrEmpty(sSiteSpecificPath) ? @"\" : string.Format(@"{0}\", sSiteSpecificPath), sFileName);

                FileInfo fiFile = new FileInfo(sFilePath);

                try
                {
                    //	Delete the file
                    fiFile.Delete();
                    lblMsgBox4pnlCopies.Text = string.Format("'{0}' deleted successfully.", sFilePath);
                    BindGridView(new DirectoryInfo(CurrentDirectory));
                }
                catch (Exception)
                {
                    lblMsgBox4pnlCopies.Text = "Unable to delete.";
                }

            }
            else
            {
                ShowErrorMessage("Invalid selection.");
                return;
            }
        }
        else
        {
            ShowErrorMessage("Invalid selection.");
        }
    }
    #endregion

    #region Media Management Events

    protected void kbtnAddFolder_Click(object sender, EventArgs e)
    {
        // The Copies tab is stored first, so an error view here returns to Copies.
        Session[m_conSessionTabIdx] = (int)Tabs.Copies;

        if (tbAddFolder.Text.Length > 0)
        {
            SetCurrentDir();

            DirectoryInfo diCurrentDir = new DirectoryInfo(CurrentDirectory);

            string sNewDirName = tbAddFolder.Text;

            try
            {
                // The name is resolved against the selected folder, and anything that lands
                // outside it is rejected. For example, with parent "D:\web\res\Content\a\", "b"
                // passes, but "..\b" resolves to "D:\web\res\Content\b" and fails. A rooted name
                // such as "C:\x" also fails, because Path.Combine returns it unchanged.
                string sParentPath = diCurrentDir.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string sNewDirPath = Path.GetFullPath(Path.Combine(sParentPath, sNewDirName));
                if (!sNewDirPath.StartsWith(sParentPath, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("Folder name must refer to a folder inside the selected folder.");

                diCurrentDir = diCurrentDir.CreateSubdirectory(sNewDirName);
                // The tree is rebuilt to include the new folder, which is then found by its tag
                // and stored as the selection, so PreRender lists it.
                BindDirTree();

                Session[conSessionDirTreeNode] = uwtDirectories.Find(ConstructTag(diCurrentDir.FullName));
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
        }
        else
        {
            ShowErrorMessage(m_conErrorAddName);
        }
    }

    protected void kbtnDeleteFolder_Click(object sender, EventArgs e)
    {
        SetCurrentDir();

        DirectoryInfo diCurrentDir = new DirectoryInfo(CurrentDirectory);
        DirectoryInfo diParentDir = diCurrentDir.Parent;
        DirectoryInfo diRootDir = new DirectoryInfo(Request.MapPath(string.Format("{0}/Content", SiteResourcesURLBasePath)));
        // The Content root is compared with trailing separators trimmed and case ignored, and it
        // is never deleted.
        if (string.Equals(diCurrentDir.FullName.TrimEnd(Path.DirectorySeparatorChar), diRootDir.FullName.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
        {
            Session[m_conSessionTabIdx] = (int)Tabs.Copies;
            ShowErrorMessage("The root folder cannot be deleted.");
            return;
        }
        DirectoryInfo[] aDirs = diCurrentDir.GetDirectories();
        FileInfo[] aFiles = diCurrentDir.GetFiles();

        // Only a folder with no files and no subfolders is deleted. Its parent then becomes the
        // selected folder in the rebuilt tree.
        if (aDirs.Length == 0 && aFiles.Length == 0)
        {
            diCurrentDir.Delete();
            BindDirTree();
            Session[conSessionDirTreeNode] = uwtDirectories.Find(ConstructTag(diParentDir.FullName).ToString());
            lblMsgBox4pnlCopies.Text = "Folder deleted.";
        }
        else
        {
            Session[m_conSessionTabIdx] = (int)Tabs.Copies;
            ShowErrorMessage(m_conErrorDelEmpty);
        }
    }

    protected void uwtDirectories_NodeSelectionChanged(object sender, WebTreeNodeEventArgs e)
    {
        // Only stores the node; PreRender later in this request lists its files.
        Session[conSessionDirTreeNode] = e.Node;
    }

    protected void btnSwitchToNavigation_Click(object sender, EventArgs e)
    {
        // Shows the navigation and reloads the page on the same tab.
        Session[conSessionNavHidden] = false;
        Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;
        Response.Redirect(conMediaMgmtPage, true);
    }

    protected void kbtnExpand_Click(object sender, EventArgs e)
    {

        // Hide the Left Navigation
        Session[conSessionNavHidden] = true;
        Session[m_conSessionTabIdx] = MV_MAIN.ActiveViewIndex;
        Response.Redirect(conMediaMgmtPageNoNav, true);
    }

    #endregion

    #region Error Events
    protected void kbtnReturnError_Click(object sender, EventArgs e)
    {
        // GoBack as the last tab while the error view is current means a setup failure, so the
        // page is left for ReturnPage or the dashboard. Otherwise the last tab is restored. The
        // session values are unboxed straight to Tabs, which works because the enum's underlying
        // type is int.
        if ((Tabs)Session[conSessionLastTabIdx] == Tabs.GoBack && (Tabs)Session[m_conSessionTabIdx] == Tabs.Error)
        {
            // Redirect to Synobex Dashboard
            if (Session["ReturnPage"] == null || string.IsNullOrEmpty(Session["ReturnPage"].ToString()))
                Response.Redirect("~/main.aspx");
            else
                Response.Redirect(Session["ReturnPage"].ToString());
        }
        else
        {
            Session[m_conSessionTabIdx] = Session[conSessionLastTabIdx];
            SetActiveTab((Tabs)Session[m_conSessionTabIdx], false);
        }
    }
    #endregion

    #region Error Display Method

    /// <summary>
    /// For example, if SetSiteResources stored GoBack and threw, GoBack is copied to the last-tab
    /// key and the current tab becomes Error. SetActiveTab then leaves the GoBack value in place,
    /// so the return button leaves the page.
    /// </summary>
    private void ShowErrorMessage(string Message)
    {
        lblErrorMsg.Text = Message;
        Session[conSessionLastTabIdx] = Session[m_conSessionTabIdx];
        Session[m_conSessionTabIdx] = (int)Tabs.Error;
        SetActiveTab((Tabs)Session[m_conSessionTabIdx], false);
    }

    #endregion

    #region Create Business View Method

    protected void Vw_CreateBusiness_Activate(object sender, EventArgs e)
    {

        // Hides the tab panel and replaces the text that Page_Load set.
        pnlTabs.Visible = false;

        StringBuilder sbMsg = new StringBuilder(string.Empty);
        sbMsg.Append("No businesses exist for the site.<br />")
            .Append("Create atleast one business with the Business Management add-on.");
        lblCreateBusiness.Text = sbMsg.ToString();
    }

    protected void btnToBusMgmt_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/BusinessManagement/busmgmt.aspx");
    }

    #endregion

    #region General Methods

    private void SetHeaderDetail()
    {
        StringBuilder sbDetail = new StringBuilder(string.Empty);
        sbDetail.Append("<b>Site:</b> ")
                .Append(HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)))
                .Append("<br/>Manage the Media details for the site.");

        lblHeaderDetail.Text = sbDetail.ToString();
    }

    private void SetActiveTab(Tabs View2Activate, Boolean LoadWithClearForm)
    {
        // Records the view being left as the tab to return to, except when GoBack sits there while
        // the current tab is Error, so that marker survives until the return button reads it.
        if (Session[conSessionLastTabIdx] != null)
        {
            if ((Tabs)Session[conSessionLastTabIdx] != Tabs.GoBack || (Tabs)Session[m_conSessionTabIdx] != Tabs.Error)
                Session[conSessionLastTabIdx] = MV_MAIN.ActiveViewIndex;
        }

        // Resetting to -1 first makes the assignment below a change of index even when the same
        // view is asked for again.
        MV_MAIN.ActiveViewIndex = -1;

        MV_MAIN.ActiveViewIndex = (int)View2Activate;

        SetHeaderDetail();
    }

    private void SetActiveTab(int View2Activate, Boolean LoadWithClearForm)
    {
        // The int is turned into Tabs without checking it against the enum's defined values.
        SetActiveTab((Tabs)Enum.ToObject(typeof(Tabs), View2Activate), LoadWithClearForm);
    }

    #endregion Methods

    private int m_iResourceServerID = 2;
    private string m_sCssClass = string.Format("{0}_MediaManagement", "rightheader");
    /// <summary>
    /// The connection string is built once per page instance, when the page object is created.
    /// </summary>
    private string m_sDBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
    private string m_sAdOrderByClause = string.Empty;
    private string m_sCopyOrderByClause = string.Empty;
    private string m_sSubDir = string.Empty;
    private string m_sCurrentDir = string.Empty;
    private Boolean m_bBusExist = false;
    private int m_iMediaRowIdx = 0;
    private int m_iMediaDataRowIdx = 0;

    private DirectoryInfo m_diSiteDirInfo;

    private long playlistView_CatId;
    /// <summary>
    /// Like every field here, this resets on each request and is set only by
    /// GetPlaylistsIntoDataview.
    /// </summary>
    private long playlistView_ParentCatId;

    private string m_sSiteResourcesServer = string.Empty;
    private string m_sSiteResourcesURLBasePath = string.Empty;
    private string m_sSiteResourcesLocalPath = string.Empty;
}
