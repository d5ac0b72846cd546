/*
 * Serves a page for creating a new ad from a stored media item or editing an existing ad. Site
 * resource paths are resolved once per session and reused on every request. On first load the page
 * builds a folder tree of the site's Content directory, with each folder's media listed as file
 * nodes, and picks the create or edit view from the query string. Choosing a file node fills a
 * grid of matching media. Clicking a grid row reloads the page with id=new&newId=<copy id>, which
 * pre-fills the create form. Saving writes an Ad and returns to media management, while the
 * session carries the selected tree node and tab indexes between requests.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

using ASP;
using Infragistics.WebUI.UltraWebNavigator;
using Synobex.BusinessMgmt;
using Synobex.BO.CopyNS;
using Synobex.CommonUtilities.AddonUtilLib;
using Synobex.BO.CustomExceptions;
using Synobex.PlaylistMgmt;

using UtilityFunctions = serverlib.Sites.UtilityFunctions;
using BusinessMgmtUIHelper = Synobex.BusinessMgmt.BusinessMgmtUIHelper;
using CommonAddonsUtil = Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil;
using Synobex.BO.BusinessNS;

public partial class Addons_MediaManagement_AdCreate : System.Web.UI.Page, IRequiresSessionState
{
    #region --- Member Variables ---

    /// <summary>
    /// conAdCreatePage ends with '&amp;' so that query pairs can be appended directly, for example
    /// "AdCreate.aspx?LeftNavHidden=true&amp;id=new&amp;newId=42". The Session key strings must not
    /// clash with keys used by other pages in the same session.
    /// </summary>
    private const string conAddOnName = "MediaManagement",
        conMediaMgmtPage = "../LWPlaylistMgmtAddon/MediaMgmt.aspx",
        conAdCreatePage = "AdCreate.aspx?LeftNavHidden=true&",

        conNewAdMediaId = "newId",      // Key to media id in the request querystring for new ad
        conAdId = "id",                 // Key to ad id in the request querystring for update ad 
        conSessionLastTabIdx = "AdCreateLastTabIndex",      // Key to the last active tab index
        conActiveViewIndex = "AdCreateActiveViewIndex",     // Key to last selected View (aka tab) in the Session
        conSessionDirTreeNode = "AdCreateDirTreeNode",      // Key to the Selected directory node when treeview page loads

        conMediaId = "Media ID", conFileName = "File Name",
        conResourceType = "Resource Type", conWidth = "Width",
        conHeight = "Height", conDuration = "Duration",
        conSiteResourcesLocalPath   = "AdCreateSiteResourcesLocalPath",
        conSiteResourcesURLBasePath = "AdCreateSiteResourcesBasePath",
        conSiteResourcesServer      = "AdCreateSiteResourcesServer";

    // Column FileName and MediaId  
    private const int 
        conFileNameColIdx = (int)ColumnId.FILEPATH - 1,
        conMediaIdColIdx = (int)ColumnId.COPYID - 1; 
 
    /// <summary>
    /// The numeric values (Ads=0, AdsEdit=1, Return=2) are used directly as MV_MAIN view indexes,
    /// so their order must match the order of the views in MV_MAIN.
    /// </summary>
    private enum Tabs { Ads, AdsEdit, Return };
    /// <summary>
    /// Field initializers run once for every page instance, so the connection string is looked up
    /// on every request. m_CssClass evaluates to "rightheader_AdCreate".
    /// </summary>
    private string
        m_sDBConnStr = CommonAddonsUtil.GetDBConnStringUsingKioServerLib(),
        m_CssClass = string.Format("{0}_AdCreate", "rightheader");
    private string
        m_MediaId = string.Empty,
        m_SiteResourcesLocalPath = string.Empty,
        m_sSiteResourcesURLBasePath = string.Empty,
        m_SiteResourcesServer = string.Empty,
        m_SubDir = string.Empty,
        m_CurrentDir = string.Empty;
    /// <summary>
    /// An AdId of -1 means no existing ad, that is, create mode. SetHeaderDetail, BindDDL,
    /// SetMediaId and the save handler all test for this value.
    /// </summary>
    private int
        m_AdId = -1,
        m_ResourceServerID = 2;

    private System.IO.DirectoryInfo m_SiteDirInfo;
    /// <summary>
    /// Because NONE takes 0, COPYID is 1 and FILEPATH is 2, so the column index constants derived
    /// from them are 0 for media id and 1 for file name.
    /// </summary>
    public enum ColumnId { NONE, COPYID, FILEPATH, WIDTH, HEIGHT, DURATION }

    /// <summary>
    /// The Current Row Index on the outer loop
    /// </summary>
    private int m_UserRowIdx;

    /// <summary>
    /// The Current Row Index on the inner loop
    /// </summary>
    private int m_DataUserRowIdx;

    #endregion -- End of Member Variables -- 

    #region --- Properties ---

    /// <summary>
    /// Get the <see cref="System.Web.Profile.DefaultProfile"/> instance from the CURRENT HTTP Context.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }

    /// <summary>
    /// Get the handle to the current Application instance.
    /// </summary>
    protected global_asax ApplicationInstance
    { get { return (global_asax)Context.ApplicationInstance; } }

    private string AddOnName
    { get { return conAddOnName; } }

    private string DBConnString
    { get { return this.m_sDBConnStr; } }

    private string CssClass
    { get { return m_CssClass; } }

    /// <summary>
    /// Holds the current row index of the outer loop
    /// </summary>
    private int UserRowIdx
    {
        get { return m_UserRowIdx; }
        set { m_UserRowIdx = value; }
    }

    /// <summary>
    /// Holds the current row index of the inner loop
    /// </summary>
    private int DataUserRowIdx
    {
        get { return m_DataUserRowIdx; }
        set { m_DataUserRowIdx = value; }
    }

    private string MediaId
    {
        get { return m_MediaId; }
        set { m_MediaId = value; }
    }

    private int AdId
    {
        get { return m_AdId; }
        set { m_AdId = value; }
    }

    private string SiteResourcesLocalPath
    {
        get { return m_SiteResourcesLocalPath; }
        set { m_SiteResourcesLocalPath = value; }
    }

    private string SiteResourcesURLBasePath
    {
        get { return m_sSiteResourcesURLBasePath; }
        set { m_sSiteResourcesURLBasePath = value; }
    }

    private string SiteResourcesServer
    {
        get { return m_SiteResourcesServer; }
        set { m_SiteResourcesServer = value; }
    }

    private DirectoryInfo SiteDirInfo
    {
        get { return m_SiteDirInfo; }
        set { m_SiteDirInfo = value; }
    }

    private string SubDir
    {
        get { return m_SubDir; }
        set { m_SubDir = value; }
    }

    private string CurrentDirectory
    {
        get { return m_CurrentDir; }
        set { m_CurrentDir = value; }
    }

    #endregion -- End of Properties -- 

    /// <summary>
    /// The add-on stylesheet is registered before the base initialization runs.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        CommonAddonsUtil.LoadAddonCss();
        base.OnInit(e);
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on postbacks too, so the path properties are filled before any event handler
        // or PreRender reads them.
        SetSiteResources();

        if (!Page.IsPostBack)
        {
            CommonAddonsUtil.AssignCSSToRightHeader(CssClass);
            BindDirTree();

            // The tree node object itself is kept in Session. On a first visit it defaults to the
            // root Content folder node.
            if (Session[conSessionDirTreeNode] == null)
                    Session[conSessionDirTreeNode] = uwtDirectories.Nodes[0];
            // "[^0-9]" matches any non-digit, so the test passes only for an all-digit id. For
            // example, id=12 opens the edit view, while id=new&newId=7 opens the create view. An
            // empty id value also passes this test.
            if (Request.QueryString[conAdId] != null &&
                !Regex.IsMatch(Request.QueryString[conAdId], "[^0-9]") &&
                Request.QueryString[conNewAdMediaId] == null)
            {
                SetActiveTab(Tabs.AdsEdit, false);
            }
            else
            {
                SetActiveTab(Tabs.Ads, false);
            }
        }
    }

    /// <summary>
    /// The inner LinkButtons are cast from Controls[0], so each of these controls must hold a
    /// LinkButton as its first child. Turning validation off lets Return, Cancel and Delete post
    /// back without validating the form.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        ((LinkButton)ktabReturnToMediaMgmt.Controls[0]).CausesValidation = false;
        ((LinkButton)kbtnCancel.Controls[0]).CausesValidation = false;
        ((LinkButton)kbtnDelete.Controls[0]).CausesValidation = false;

        // Nothing here runs until a tree node has been stored in Session, which Page_Load does on
        // the first visit.
        if (Session[conSessionDirTreeNode] != null)
        {
            SetCurrentDir();
            SetSubDir(new DirectoryInfo(CurrentDirectory));

            // Folder nodes carry a folder icon and file nodes carry none, so a folder selection
            // asks the user for a file and a file selection asks for a media row.
            lblErrorMsg.Text = !IsSelectedNodeFile() ?
                "Please select the file from the tree view to create Ad." :
                "Please select the media from the following list to create Ad.";

            // This repeats the Page_Load test for edit mode: the tree and the grid are hidden and
            // only the ad data panel shows.
            if (Request.QueryString[conAdId] != null && 
                !Regex.IsMatch(Request.QueryString[conAdId], "[^0-9]") && 
                Request.QueryString[conNewAdMediaId] == null)
            {
                // Existing ad edit page
                lblErrorMsg.Text = "";
                pnlTree.Visible = false;
                pnlCopyGrid.Visible = false;
                pnlAdData.Visible = true;
            }
            else if (Request.QueryString[conAdId] != null && Request.QueryString[conNewAdMediaId] != null &&
                     Request.QueryString[conAdId] == "new" &&
                     !Regex.IsMatch(Request.QueryString[conNewAdMediaId], "[^0-9]"))
            {
                // New ad from selected media page 
                lblErrorMsg.Text = "";
                pnlCopyGrid.Visible = false;
                pnlAdData.Visible = true;
            }
        }
    }

    /// <summary>
    /// The cache test checks only the local-path key. The three keys are always written together in
    /// the else branch, so the other two are present whenever it is.
    /// </summary>
    private void SetSiteResources()
    {
        if (Session[conSiteResourcesLocalPath] != null)
        {
            SiteResourcesServer = Session[conSiteResourcesServer].ToString();
            SiteResourcesURLBasePath = Session[conSiteResourcesURLBasePath].ToString();
            SiteResourcesLocalPath = Session[conSiteResourcesLocalPath].ToString();
        }
        else
        {
            serverlib.Sites.SiteSettings oSS = 
                new serverlib.Sites.SiteSettings(GlobalProperties.cSiteID);

            SiteResourcesServer = oSS.FileServerHost;
            SiteResourcesURLBasePath = oSS.URLBasePath;

            // The local folder is the URL base path mapped through the web server, for example
            // "/res" becomes "D:\web\res". ConstructTag and ConstructPath convert between the two
            // forms.
            SiteResourcesLocalPath = Request.MapPath(oSS.URLBasePath);

            Session[conSiteResourcesServer] = SiteResourcesServer; 
            Session[conSiteResourcesURLBasePath] = SiteResourcesURLBasePath;
            Session[conSiteResourcesLocalPath] = SiteResourcesLocalPath; 
        }
    }

    /// <summary>
    /// Lists vendor businesses, with the ID as value and the Name as text.
    /// </summary>
    private void BindDDL()
    {
        ddlOwner.DataSource = BusinessMgmtUIHelper.GetSiteBusinesses(DBConnString, GlobalProperties.cSiteID,
            Business.TypeEnum.Vendor, GlobalProperties.ShowInactiveProjSite);
        ddlOwner.DataValueField = "ID";
        ddlOwner.DataTextField = "Name";
        ddlOwner.DataBind();

        // The placeholder is added only in create mode. It has no numeric value, so if it is still
        // selected at save time, Convert.ToInt32 throws and the save handler shows the message.
        if (AdId == -1)
        {
            ddlOwner.Items.Insert(0, new ListItem("Select a business"));
            ddlOwner.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Match copy ID from <see cref="CopyCollection"/> using <see cref="System.Predicate &lt;&gt;"/>
    /// </summary>
    /// <param name="oCopy">Copy object from copy collection</param>
    /// <returns>bool value whether the media is selected or not</returns>
    private bool FindMedia(Copy oCopy)
    {
        bool bSelectedCopy = false;
        if (oCopy.ID.ToString() == MediaId)
            bSelectedCopy = true;
        return bSelectedCopy;
    }

    /// <summary>
    /// Sets the media ID text-box and file-path text-box if the page is loaded with media ID in query-string.
    /// </summary>
    private void SetMediaId()
    {
        txtFilePath.Text = "(none selected)";

        if (AdId == -1 && Request.QueryString[conNewAdMediaId] != null &&
            !Regex.IsMatch(Request.QueryString[conNewAdMediaId], "[^0-9]"))
        {
            MediaId = Request.QueryString[conNewAdMediaId];
            CopyCollection oCopyCollection = new CopyCollection(DBConnString);
            Copy oCopy = oCopyCollection.Items.Find(FindMedia);

            if (oCopy != null)
            {
                txtCopyId.Text = oCopy.ID.ToString();
                txtFilePath.Text = string.Format("{0}{1}", SiteResourcesURLBasePath, oCopy.FilePath);
                ddlOwner.SelectedValue = oCopy.Business.ID.ToString();
            }
        }
    }

    /// <summary>
    /// For example, "15" gives 15, while "new", "abc" or a missing id give -1. A digit string
    /// beyond int range, such as "99999999999", makes int.Parse throw an OverflowException.
    /// </summary>
    private void SetAdId()
    {
        string sRequestAdvtId = Request.QueryString[conAdId] != null ?
                Request.QueryString[conAdId] : string.Empty;

        AdId = string.IsNullOrEmpty(sRequestAdvtId) || Regex.IsMatch(sRequestAdvtId, "[^0-9]") ||
                sRequestAdvtId == "new" ? -1 : int.Parse(sRequestAdvtId);
    }

    private string ConstructTag(string sDirPath)
    {
        // Keeps the path from the first occurrence of the URL base path, written with backslashes.
        // With base "/res", "D:\web\res\Content\a" becomes "\res\Content\a". If the base does not
        // occur, IndexOf returns -1 and Substring throws. A path with the platform's other separator
        // ('/') is read with backslashes first, so the tag has the same form everywhere.
        sDirPath = sDirPath.Replace(Path.DirectorySeparatorChar, '\\');
        return sDirPath.Substring(sDirPath.IndexOf(SiteResourcesURLBasePath.Replace("/", @"\")));
    }

    /// <summary>
    /// Reverses ConstructTag. With base "/res" and local path "D:\web\res", the tag
    /// "\res\Content\a" becomes "D:\web\res\Content\a". Replace removes every occurrence of the
    /// base segment, not only the first.
    /// </summary>
    private string ConstructPath(string sNodeTag)
    {
        if (string.IsNullOrEmpty(SiteResourcesLocalPath))
            SetSiteResources();

        return string.Format("{0}{1}", SiteResourcesLocalPath,
            sNodeTag.Replace(SiteResourcesURLBasePath.Replace("/", @"\"), string.Empty));
    }

    /// <summary>
    /// Returns false when no node is selected; otherwise a node without an ImageUrl counts as a
    /// file.
    /// </summary>
    private bool IsSelectedNodeFile()
    {
        bool bIsSelectedNodeFile = false;
        if (uwtDirectories.SelectedNode != null)
            bIsSelectedNodeFile = string.IsNullOrEmpty(uwtDirectories.SelectedNode.ImageUrl);
        return bIsSelectedNodeFile;
    }

    /// <summary>
    /// Gets an existing ad object and populate individual fields
    /// </summary>
    /// <param name="objAdvt">An existing Ad object to load</param>
    private void LoadAd(Ad objAdvt)
    {
        try
        {
            if (objAdvt == null)
                objAdvt = new Ad(DBConnString, AdId, "EN");

            lblAdEditId.Text = objAdvt.AdID.ToString();
            txtAdEditFilePath.Text = objAdvt.CopyFilePath;
            txtAdEditDescription.Text = objAdvt.Description;
            txtAdEditDuration.Text = objAdvt.Duration.ToString();
            chkAdEditFullScreenOverride.Checked = objAdvt.IsFullScreenOverride;
            chkAdEditLoggingEnabled.Checked = objAdvt.IsLogEnabled;
            txtAdEditLogText.Text = objAdvt.LogText;
        }
        catch (Exception exAd)
        {
            lblErrorMsgEditAd.Text = exAd.Message;
        }
    }

    #region --- Event Handlers ---

    /// <summary>
    /// SetMediaId can overwrite the owner the user picked with the media's own business. The index
    /// saved before the call is restored after it, so the user's choice wins. Without a newId in
    /// the query string, MediaId stays empty, long.Parse throws and the message is shown.
    /// </summary>
    protected void kbtnSave_Click(object sender, EventArgs e)
    {
        SetAdId();
        int iOwnerIdx = ddlOwner.SelectedIndex;
        SetMediaId();
        ddlOwner.SelectedIndex = iOwnerIdx;
        try
        {
            Ad objAdvt;
            if (AdId == -1)
                objAdvt = new Ad();
            else
                objAdvt = new Ad(DBConnString, AdId, "EN");

            objAdvt.DBConnection = DBConnString;
            objAdvt.CopyID = long.Parse(MediaId);
            objAdvt.Description = txtDescription.Text;
            objAdvt.IsLogEnabled = chkLoggingEnabled.Checked;
            objAdvt.LogText = txtLogText.Text;

            // A non-numeric or empty duration is stored as 0 instead of failing the save.
            try
            {
                objAdvt.Duration = Convert.ToInt32(txtDuration.Text);
            }
            catch (Exception)
            {
                objAdvt.Duration = 0;
            }

            objAdvt.ActionURL = "";
            objAdvt.DisplayName = txtFilePath.Text;
            objAdvt.Owner = ddlOwner.SelectedItem.Text; // name of the vendor
            objAdvt.VendorID = Convert.ToInt32(ddlOwner.SelectedValue);
            objAdvt.IsFullScreenOverride = chkFullScreenOverride.Checked;
            objAdvt.SaveAd();
            // Response.Redirect with true raises a ThreadAbortException. The catch below sees it,
            // but the runtime re-raises it at the end of the catch, so the redirect still ends the
            // request.
            Response.Redirect(conMediaMgmtPage, true);
        }
        catch (Exception exAd)
        {
            this.lblErrorMsg.Text = exAd.Message;
        }
    }

    protected void kbtnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect(conMediaMgmtPage, true);
    }

    protected void kbtnDelete_Click(object sender, EventArgs e)
    {
        Response.Redirect(conMediaMgmtPage, true); 
    }

    /// <summary>
    /// The ad id is read back from the label LoadAd filled. An empty or non-numeric label makes
    /// Convert.ToInt64 throw, and the message is shown.
    /// </summary>
    protected void kbtnAdEditSave_Click(object sender, EventArgs e)
    {
        try
        {
            Ad objAdvt = new Ad(DBConnString, Convert.ToInt64(lblAdEditId.Text), "EN");
            objAdvt.DBConnection = DBConnString;
            objAdvt.Description = txtAdEditDescription.Text;

            long vDuration = 0;
            // TryParse leaves 0 when the text is not a number.
            long.TryParse(txtAdEditDuration.Text, out vDuration);
            objAdvt.Duration = vDuration;
            objAdvt.IsFullScreenOverride = chkAdEditFullScreenOverride.Checked;
            objAdvt.IsLogEnabled = chkAdEditLoggingEnabled.Checked;
            objAdvt.LogText = txtAdEditLogText.Text;

            // The form is reloaded only when SaveAd reports success. On false, no message is set.
            if (objAdvt.SaveAd())
            {
                lblErrorMsgEditAd.Text = "Ad data saved.";
                LoadAd(objAdvt);
            }
        }
        catch (Exception exAdvt)
        {
            lblErrorMsgEditAd.Text = exAdvt.Message;
        }
    }

    protected void kbtnAdEditCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect(conMediaMgmtPage, true);
    }

    /// <summary>
    /// Records the active view in Session each time it changes.
    /// </summary>
    protected void MV_MAIN_ActiveViewChanged(object sender, EventArgs e)
    {
        this.Session[conActiveViewIndex] = this.MV_MAIN.ActiveViewIndex;
    }

    /// <summary>
    /// The order matters: owner items must exist before SetMediaId selects one, and AdId must be
    /// known because SetMediaId acts only when it is -1. Delete is offered only for an existing ad.
    /// </summary>
    protected void Vw_Main_Activate(object sender, EventArgs e)
    {
        BindDDL();
        SetAdId();
        SetMediaId();
        spanKbtnDeletePanel.Visible = AdId != -1;
    }

    protected void vwAdEdit_Activate(object sender, EventArgs e)
    {
        // Initialize the ad id (check the query string) and load the ad into the ad edit view.
        SetAdId();
        LoadAd(null);
    }

    /// <summary>
    /// Choosing the Return tab leaves the page just as Cancel does.
    /// </summary>
    protected void Vw_Return_Activate(object sender, EventArgs e)
    {
        kbtnCancel_Click(sender, e);
    }

    #endregion -- End of Event Fncs --

    #region --- Directory Tree View ---

    /// <summary>
    /// Rebuilds the whole tree from "&lt;base&gt;/Content" mapped to disk, for example
    /// "/res/Content" to "D:\web\res\Content". Only the first level starts expanded.
    /// </summary>
    private void BindDirTree()
    {
        string
            sRootDir = string.Format("{0}/Content", SiteResourcesURLBasePath);

            DirectoryInfo di = new DirectoryInfo(
                this.Request.MapPath(sRootDir));

        uwtDirectories.ClearAll();
        uwtDirectories.Nodes.Add(CreateFolderTree(di));
        uwtDirectories.DataBind();

        uwtDirectories.InitialExpandDepth = 1;
    }

    /// <summary>
    /// Recurses through subfolders before adding this folder's media, so subfolder nodes come
    /// before file nodes. The folder icon is what IsSelectedNodeFile uses to tell folders from
    /// files.
    /// </summary>
    private Node CreateFolderTree(DirectoryInfo diRootDir)
    {
        Node nodeDir = new Node();
        nodeDir.Text = diRootDir.Name;
        nodeDir.Expanded = true;
        nodeDir.Tag = ConstructTag(diRootDir.FullName);
        nodeDir.ImageUrl = "icon-folder.gif";

        foreach (DirectoryInfo diSubDir in diRootDir.GetDirectories())
        {
            try
            {
                // On any failure in a subfolder, the loop stops and later siblings are left out.
                // Access-denied messages are also shown in the error label.
                nodeDir.Nodes.Add(CreateFolderTree(diSubDir));
            }
            catch (UnauthorizedAccessException exUnAutho)
            {
                this.lblErrorMsg.Text = exUnAutho.Message;
                break;
            }
            catch (Exception)
            {
                break; 
            }
        }

        Nodes fileNodes = CopyFiles4FolderNode(diRootDir);
        if (fileNodes != null)
            nodeDir.Nodes.AddRange(fileNodes); 

        return nodeDir;
    }

    /// <summary>
    /// Builds the file nodes for the media stored directly in the given directory.
    /// </summary>
    /// <param name="diDirs">DirectorInfo object for which to search and find the files at a particular level</param>
    /// <returns>The file nodes, or null when the directory holds no media</returns>
    private Nodes CopyFiles4FolderNode(DirectoryInfo diDirs)
    {
        Nodes nodes = new Nodes();
        Node node;    

        string strFile = string.Empty;
        CopyCollection oCopyCollection;

        try
        {
            // Replace root directory path with an empty string so that only relative directories are passed on to select command
            strFile = diDirs.FullName.Replace(this.SiteResourcesLocalPath, "").Trim().Replace("\\", "/");
            // The pair of patterns matches "/Content/Ads/x.jpg" but not "/Content/Ads/sub/y.jpg".
            // Doubling quotes keeps a folder name with an apostrophe inside the SQL literal.
            string vcCommandText = string.Format("vcFilePath LIKE '{0}/%' AND vcFilePath NOT LIKE '{0}/%/%'", strFile.Replace("'", "''"));

            oCopyCollection = new CopyCollection(this.DBConnString, vcCommandText);
        }
        catch (Exception)
        {
            oCopyCollection = null;
        }

        if (oCopyCollection != null && oCopyCollection.Count > 0)
        {
            foreach (Copy oCopy in oCopyCollection.Items)
            {
                node = new Node();
                node.Text = oCopy.FileName;
                node.Expanded = false;
                // The file tag extends the folder tag, for example "\res\Content\Ads\x.jpg". No
                // ImageUrl is set, which marks the node as a file.
                node.Tag = string.Format("{0}\\{1}", ConstructTag(diDirs.FullName), oCopy.FileName);

                nodes.Add(node);
            }
        }
        else
        {
            nodes = null;
        }

        return nodes; 
    }

    /// <summary>
    /// The stored node is marked selected and used if the tree has none selected. The selected
    /// node's tag is then mapped back to a local path through ConstructPath.
    /// </summary>
    private void SetCurrentDir()
    {
        if (Session[conSessionDirTreeNode] != null)
        {
            Node currSesNode = (Node)Session[conSessionDirTreeNode];
            currSesNode.Selected = true;
            if (uwtDirectories.SelectedNode == null)
                uwtDirectories.SelectedNode = currSesNode;

            CurrentDirectory = ConstructPath(uwtDirectories.SelectedNode.Tag.ToString());
        }
    }

    /// <summary>
    /// For example, with site id 5 and "D:\web\res\Content\5\Ads\x", the index points at "\5\".
    /// Skipping 2 + 1 characters leaves "Ads\x". Without that segment, SubDir is empty.
    /// </summary>
    private void SetSubDir(DirectoryInfo diSelected) 
    {
        int sIdxSubDir = diSelected.FullName.IndexOf(string.Format(@"\{0}\", GlobalProperties.cSiteID.ToString()));

        if (sIdxSubDir >= 0)
            // Adding plus 2 to take care of the skipping of back-slash in both the beginning and end
            // Then subtract the site Id to remove it from not being the part of the actual sub-dir hierarchy
            SubDir = diSelected.FullName.Substring(sIdxSubDir + 2 + GlobalProperties.cSiteID.ToString().Length);
        else
            SubDir = string.Empty;
    }

    /// <summary>
    /// The node is stored in Session before the check, so a folder selection is remembered too.
    /// Only a file selection fills the grid.
    /// </summary>
    protected void uwtDirectories_NodeSelectionChanged(object sender, WebTreeNodeEventArgs e)
    {
        Session[conSessionDirTreeNode] = e.Node;
        if (IsSelectedNodeFile())
        {
            BindCopyGridView();
        }
    }

    #endregion -- End of Directory Tree View--

    #region CopyGrid

    /// <summary>
    /// With base "/res", the tag "\res\Content\Ads\x.jpg" becomes "/Content/Ads/x.jpg". A LIKE
    /// pattern with no wildcard matches that path exactly.
    /// </summary>
    private void BindCopyGridView()
    {
        string strDirPath = Convert.ToString(uwtDirectories.SelectedNode.Tag); // gets the currently Selected Path
        string sDir = strDirPath.Replace("\\", "/").Replace(SiteResourcesURLBasePath, string.Empty);
        string sQValue = string.Format("vcFilePath LIKE '{0}'", sDir.Replace("'", "''"));

        CopyCollection loCopyCollection;

        try
        {
            loCopyCollection = new CopyCollection(this.DBConnString, sQValue);
            // Both counters are reset before binding, because gvCopy_OnRowDataBound uses them to
            // index DataKeys.
            this.UserRowIdx = this.DataUserRowIdx = 0;

            System.Data.DataTable loDT = new System.Data.DataTable("File List");
            System.Type loType = System.Type.GetType("System.String");

            loDT.Columns.Add(conMediaId, loType);
            loDT.Columns.Add(conFileName, loType);
            loDT.Columns.Add(conResourceType, loType);
            loDT.Columns.Add(conWidth, loType);
            loDT.Columns.Add(conHeight, loType);
            loDT.Columns.Add(conDuration, loType);
            // The key is file name plus media id, so a repeated pair makes Rows.Add throw. The
            // general catch then leaves the grid empty.
            loDT.PrimaryKey = new System.Data.DataColumn[] { loDT.Columns[conFileName], loDT.Columns[conMediaId] };

            foreach (Copy oC in loCopyCollection.Items)
            {
                DataRow dr = loDT.NewRow();

                dr[conMediaId] = oC.ID.ToString(); // Copy Id
                // For example, "/Content/Ads/x.jpg" gives "x.jpg". A path with no '/' is kept
                // whole, because LastIndexOf returns -1.
                dr[conFileName] = oC.FilePath.Substring(oC.FilePath.LastIndexOf(@"/") + 1); // FilePath stores only the last path of the file
                dr[conResourceType] = oC.ResourceType.Description;
                dr[conWidth] = oC.Width;
                dr[conHeight] = oC.Height;
                dr[conDuration] = oC.Duration;

                loDT.Rows.Add(dr);
            }

            gvCopy.DataSource = loDT;
            this.pnlCopyGrid.Visible = true;
            this.pnlAdData.Visible = false;
        }
        catch (NoDataFoundException)
        {
            gvCopy.DataSource = null;
            loCopyCollection = null;
        }
        catch (Exception)
        {
            gvCopy.DataSource = null;
            loCopyCollection = null;
        }

        gvCopy.DataBind();
    }

    /// <summary>
    /// UserRowIdx counts every row, header included, while DataUserRowIdx counts only data rows.
    /// DataKeys is indexed by the latter, so it must start at 0 for each binding.
    /// </summary>
    protected void gvCopy_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string sMediaID = gvCopy.DataKeys[this.DataUserRowIdx].Value.ToString(); 

            foreach (TableCell tc in e.Row.Cells)
            {
                // Each cell reloads the page in create mode for that media, for example
                // "AdCreate.aspx?LeftNavHidden=true&id=new&newId=42".
                tc.Attributes.Add("onclick", string.Format("window.location='{0}'", conAdCreatePage + "id=new&newId=" + sMediaID ));
                tc.Attributes.Add("onmouseover", "LWShowTooltip('Click here to select this media.', 180)");
                tc.Attributes.Add("onmouseout", "LWHideTooltip()");
            }

            this.DataUserRowIdx++;
        }
        this.UserRowIdx++;
    }

    /// <summary>
    /// Sets the new page index for the copy-grid.
    /// </summary>
    /// <param name="sender">Object triggered this event.</param>
    /// <param name="e">Event handler's generated object including new page index.</param>
    protected void gvCopy_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid's data source is rebuilt from the selected node, so changing the page needs a
        // fresh bind.
        gvCopy.PageIndex = e.NewPageIndex;
        BindCopyGridView();
    }

    #endregion

    #region ---- Private Methods ----

    /// <summary>
    /// The second line depends on AdId at call time: -1 gives the create text, and any other value
    /// gives the modify text.
    /// </summary>
    private void SetHeaderDetail()
    {
        StringBuilder sb = new StringBuilder(string.Empty);

        sb.Append("<b>Site:</b> ").Append(
            UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));

        if (AdId == -1)
            sb.Append("<br/>Create a new ad for the site.");
        else
            sb.Append("<br/>Modify existing ad.");

        lblHeaderDetail.Text = sb.ToString();
    }

    /// <summary>
    /// Implement Last Tab Memory when the TAB is about to change
    /// </summary>
    /// <param name="View2Activate">
    /// <remarks><see cref="Tabs"/></remarks>
    /// <see cref="Tabs"/>
    /// </param>
    /// <param name="LoadWithClearForm"></param>
    private void SetActiveTab(Tabs View2Activate, bool LoadWithClearForm)
    {
        // SAVE the last tab value before changing it
        this.Session[conSessionLastTabIdx] = this.MV_MAIN.ActiveViewIndex;

        this.MV_MAIN.ActiveViewIndex = -1;
        this.MV_MAIN.ActiveViewIndex = (int)View2Activate;
        this.SetHeaderDetail();
    }

    #endregion ---- End of Private Methods ----

    /// <summary>
    /// Maps an int to Tabs. Enum.ToObject accepts values outside 0–2, and such a value is then used
    /// as the view index.
    /// </summary>
    private void SetActiveTab(int View2Activate, bool LoadWithClearForm)
    {
        this.SetActiveTab((Tabs)Enum.ToObject(typeof(Tabs), View2Activate), LoadWithClearForm);
    }
}
