public class Addons_LWPlaylistMgmtAddon_CopyEdit : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// Byte limit used when the httpRuntime maxRequestLength setting can't be read or is zero;
    /// 4096000 shows in the size note as 4MBs.
    /// </summary>
    private const int conDefaultMaxFileLen = 4096000;
    private const string conMediaMgmtRootPage = "MediaMgmt.aspx";
    private const string conMediaEditPage = "CopyEdit.aspx?LeftNavHidden=true&{0}={1}&{2}={3}";
    /// <summary>
    /// Session key for the tree node the user last clicked; uwtDirectories_NodeSelectionChanged
    /// sets it, and RestoreState and SetCurrentDir read it.
    /// </summary>
    private const string conSessionDirTreeNode = "SelectedNode";
    /// <summary>
    /// Session key for the node used as the upload and save folder; RestoreState, UploadFile,
    /// DefaultProperties and kbtnSave all take the folder from here, so it must hold a tree node
    /// whose Tag is a resource path.
    /// </summary>
    private const string conSessionUploadTreeNode = "UploadNode";
    /// <summary>
    /// The copy id and file name in session take precedence over the query string in GetCopyId and
    /// GetFileName, so a stored value sticks; ClearSessionVars removes the copy id, but nothing
    /// here removes the file name.
    /// </summary>
    private const string conSessionCopyId = "CopyId";
    private const string conSessionFileName = "MediaFileName";
    private const string conSessionUWTEnabled = "MediaUWTEnabled";
    private const string conQSCopyId = "lCopyId";
    private const string conQSFileName = "sFileName";
    /// <summary>
    /// Query-string value that, like "0" and "-1", opens the page for a new copy.
    /// </summary>
    private const string conNewId = "new";
    /// <summary>
    /// Cache keys for the site's file server host, its URL base path and the mapped local folder;
    /// SetSiteResources fills all three together but tests only the local path key.
    /// </summary>
    private const string conSessionSiteResourcesServer = "SRServer";
    private const string conSessionSiteResourcesURLBasePath = "SRBasePath";
    private const string conSessionSiteResourcesLocalPath = "SRLocalPath";
    private const string conSessionNavHidden = "LeftNavHidden";
    
    protected System.Web.UI.WebControls.Label lblHeaderDetail;
    
    protected Addons_DeviceManager_tabcontrol ktabReturnToMediaMgmt;
    
    protected System.Web.UI.WebControls.HiddenField hdnSelectionSet;
    
    protected Infragistics.WebUI.UltraWebNavigator.UltraWebTree uwtDirectories;
    
    protected System.Web.UI.WebControls.Panel pnlTree;
    
    protected System.Web.UI.WebControls.Panel pnlLeft;
    
    protected System.Web.UI.WebControls.Label lblCopyIdLbl;
    
    protected System.Web.UI.WebControls.Label lblCopyId;
    
    protected System.Web.UI.WebControls.Label lblCopySrc;
    
    protected System.Web.UI.WebControls.FileUpload fuCopySrc;
    
    protected System.Web.UI.WebControls.TextBox txtCopySrcReadonly;
    
    protected System.Web.UI.WebControls.RequiredFieldValidator valFileUpload;
    
    protected System.Web.UI.WebControls.Label lblCopyDest2;
    
    protected System.Web.UI.WebControls.Label lblCopyDest;
    
    protected System.Web.UI.WebControls.TextBox txtServerPath;
    
    protected System.Web.UI.WebControls.Label lblCopyDestInfo;
    
    protected System.Web.UI.WebControls.Label lblResourceType;
    
    protected System.Web.UI.WebControls.DropDownList ddlResourceType;
    
    protected System.Web.UI.WebControls.CustomValidator valDDLResourceType;
    
    protected System.Web.UI.WebControls.Label lblBusiness;
    
    protected System.Web.UI.WebControls.DropDownList ddlBusiness;
    
    protected System.Web.UI.WebControls.CustomValidator valBusiness;
    
    protected System.Web.UI.WebControls.Label lblDuration;
    
    protected System.Web.UI.WebControls.TextBox txtDuration;
    
    protected System.Web.UI.WebControls.CompareValidator valCompareDuration;
    
    protected System.Web.UI.WebControls.Label lblWidth;
    
    protected System.Web.UI.WebControls.TextBox txtWidth;
    
    protected System.Web.UI.WebControls.CompareValidator valCompareWidth;
    
    protected System.Web.UI.WebControls.Label lblHeight;
    
    protected System.Web.UI.WebControls.TextBox txtHeight;
    
    protected System.Web.UI.WebControls.CompareValidator valCompareHeight;
    
    protected Addons_DeviceManager_kbutton kbtnSave;
    
    protected Addons_DeviceManager_kbutton kbtnCancel;
    
    protected Addons_DeviceManager_kbutton kbtnDelete;
    
    protected System.Web.UI.HtmlControls.HtmlGenericControl spanKbtnDeletePanel;
    
    protected System.Web.UI.WebControls.Label lblNote;
    
    protected System.Web.UI.HtmlControls.HtmlTable tblCopies;
    
    protected System.Web.UI.WebControls.View Vw_CopyDetail;
    
    protected System.Web.UI.WebControls.Label lblErrorMsg;
    
    protected Addons_DeviceManager_kbutton kbtnReturnError;
    
    protected System.Web.UI.WebControls.View Vw_ErrorMessage;
    
    protected System.Web.UI.WebControls.View Vw_Return;
    
    protected System.Web.UI.WebControls.MultiView MV_MAIN;
    
    /// <summary>
    /// True while the folder tree is used to choose an upload target; SetUWTEnabledState mirrors it
    /// in session and GetTreeOrPath reads it back.
    /// </summary>
    private bool m_bUWTEnabled;
    
    /// <summary>
    /// Set by DefaultProperties when height and width were read from an image file, so RestoreState
    /// keeps those values instead of the stored copy's.
    /// </summary>
    private bool m_bDimensionsSet;
    
    private System.IO.DirectoryInfo m_diSiteDirInfo;
    
    private const string m_conSessionBusExist = "BusinessExistForSite";
    
    /// <summary>
    /// Session key for the MultiView index to show on the next request; GetActiveTab consumes and
    /// removes it.
    /// </summary>
    private const string m_conSessionTabIdx = "MediaEditTabIdx";
    
    /// <summary>
    /// Flag that an error is being shown; SetTab switches to the error view while it is present.
    /// </summary>
    private const string m_conSessionCopyError = "CopyError";
    
    /// <summary>
    /// Tab index saved by ShowErrorMessage before it switches to the error view.
    /// </summary>
    private const string m_conSessionLastTabIdx = "MediaEditLastTabIdx";
    
    /// <summary>
    /// Maximum upload size in bytes; GetMaxFileLen replaces it on every load.
    /// </summary>
    private int m_iMaxFileLen = conDefaultMaxFileLen;
    
    private int m_iResourceServerID = 2;
    
    /// <summary>
    /// -1 means a new copy; GetCopyId sets a positive id for an existing record.
    /// </summary>
    private int m_lCopyId = -1;
    
    /// <summary>
    /// Resolves to "rightheader_CopyEdit", the CSS class Page_Load puts on the master page's
    /// rightheader panel.
    /// </summary>
    private string m_sCssClass = string.Format("{0}_CopyEdit", "rightheader");
    
    /// <summary>
    /// Evaluated by the field initializer, so the connection string is fetched once for each page
    /// instance, that is, once per request.
    /// </summary>
    private string m_DBConnStr = Synobex.CommonUtilities.AddonUtilLib.CommonAddonsUtil.GetDBConnStringUsingKioServerLib();
    
    private string m_sSubDir = string.Empty;
    
    private string m_sFileName = string.Empty;
    
    private string m_sCurrentDir = string.Empty;
    
    private string m_sSiteResourcesServer = string.Empty;
    
    private string m_sSiteResourcesURLBasePath = string.Empty;
    
    private string m_sSiteResourcesLocalPath = string.Empty;
    
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Typed access to the master page; Page_Load finds the rightheader panel through it.
    /// </summary>
    public new lornetix Master {
        get {
            return ((lornetix)(base.Master));
        }
    }
    
    /// <summary>
    /// Write-only setter paired with the protected CopyId getter; only GetCopyId assigns it.
    /// </summary>
    private int CopyId_priv {
        set {
            this.m_lCopyId = value;
        }
    }
    
    private bool UWTEnabled_priv {
        set {
            this.m_bUWTEnabled = value;
        }
    }
    
    private string FileName {
        get {
            return this.m_sFileName;
        }
        set {
            this.m_sFileName = value;
        }
    }
    
    private string CssClass {
        get {
            return this.m_sCssClass;
        }
    }
    
    private string DBConnStr {
        get {
            return this.m_DBConnStr;
        }
    }
    
    private string SubDir {
        get {
            return this.m_sSubDir;
        }
        set {
            this.m_sSubDir = value;
        }
    }
    
    private string CurrentDirectory {
        get {
            return this.m_sCurrentDir;
        }
        set {
            this.m_sCurrentDir = value;
        }
    }
    
    private System.IO.DirectoryInfo SiteDirInfo {
        get {
            return this.m_diSiteDirInfo;
        }
        set {
            this.m_diSiteDirInfo = value;
        }
    }
    
    private string SiteResourcesServer {
        get {
            return this.m_sSiteResourcesServer;
        }
        set {
            this.m_sSiteResourcesServer = value;
        }
    }
    
    private string SiteResourcesURLBasePath {
        get {
            return this.m_sSiteResourcesURLBasePath;
        }
        set {
            this.m_sSiteResourcesURLBasePath = value;
        }
    }
    
    private string SiteResourcesLocalPath {
        get {
            return this.m_sSiteResourcesLocalPath;
        }
        set {
            this.m_sSiteResourcesLocalPath = value;
        }
    }
    
    private bool DimensionsSet {
        get {
            return this.m_bDimensionsSet;
        }
        set {
            this.m_bDimensionsSet = value;
        }
    }
    
    private int MaxFileLength {
        get {
            return this.m_iMaxFileLen;
        }
        set {
            this.m_iMaxFileLen = value;
        }
    }
    
    protected bool UWTEnabled {
        get {
            return this.m_bUWTEnabled;
        }
    }
    
    protected int CopyId {
        get {
            return this.m_lCopyId;
        }
    }
    
    /// <summary>
    /// Adds the add-on stylesheet link to the page head before the base init runs, so the link is
    /// present on every request, postbacks included.
    /// </summary>
    protected override void OnInit(System.EventArgs e) {
        System.Web.UI.WebControls.Literal stylesheet = new System.Web.UI.WebControls.Literal();
        stylesheet.Text = "<link href=\"addon.css\" rel=\"stylesheet\" type=\"text/css\" />";
        this.Page.Header.Controls.Add(stylesheet);
        base.OnInit(e);
    }
    
    /// <summary>
    /// Each Get call copies one piece of state from session or the query string into fields.
    /// GetCopyId must run before GetHeaderDetail and LoadCopyDetails, which branch on CopyId, and
    /// GetFileName must run before LoadCopyDetails and the resource type binding.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        System.Web.UI.WebControls.Panel p = ((System.Web.UI.WebControls.Panel)(this.Master.FindControl("rightheader")));
        p.CssClass = this.CssClass;
        // Site paths are read first because the tree binding, ConstructPath and ConstructTag all
        // depend on them.
        this.SetSiteResources();
        this.GetActiveTab();
        this.GetCopyId();
        this.GetFileName();
        this.GetTreeOrPath();
        this.GetHeaderDetail();
        this.GetMaxFileLen();
        // Drop-downs and the tree are bound only on the first GET; on postbacks the controls keep
        // their bound items from page state.
        if ((this.Page.IsPostBack == false)) {
            this.BindResourceTypesDDL();
            this.BindBusinessDDL();
            this.BindDirTree();
        }
        this.LoadCopyDetails();
        // Height, width and duration are hidden on every request; RestoreState, which runs later
        // in PreRender, shows them again through DefaultProperties when the chosen file's type
        // supports them.
        bool[] Properties = new bool[3];
        Properties[(int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Duration)] = true;
        Properties[(int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Height)] = true;
        Properties[(int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Width)] = true;
        this.DisableProperties(Properties);
    }
    
    /// <summary>
    /// Runs after the click handlers, so RestoreState sees any session changes they made. It also
    /// turns off validation on the inner link buttons of the return tab, cancel and delete, so
    /// those can post back while required fields are empty or invalid.
    /// </summary>
    protected void Page_PreRender(object sender, System.EventArgs e) {
        this.RestoreState();
        ((System.Web.UI.WebControls.LinkButton)(this.ktabReturnToMediaMgmt.Controls[0])).CausesValidation = false;
        ((System.Web.UI.WebControls.LinkButton)(this.kbtnCancel.Controls[0])).CausesValidation = false;
        ((System.Web.UI.WebControls.LinkButton)(this.kbtnDelete.Controls[0])).CausesValidation = false;
    }
    
    protected void MV_MAIN_ActiveViewChanged(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// A stored index is used once and then removed; any value other than MediaEdit (0) or Error
    /// (1) falls back to MediaEdit. Without a stored index, a first GET shows MediaEdit and stores
    /// that index, while a postback keeps the MultiView's own index. A stored value that is not an
    /// integer makes int.Parse throw.
    /// </summary>
    private void GetActiveTab() {
        if (((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] != null) 
                    && (string.IsNullOrEmpty(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx].ToString()) == false))) {
            this.MV_MAIN.ActiveViewIndex = int.Parse(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx].ToString());
            this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx);
            if ((Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs)this.MV_MAIN.ActiveViewIndex == Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.MediaEdit) {
            }
            else if ((Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs)this.MV_MAIN.ActiveViewIndex == Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.Error) {
            }
            else {
                this.MV_MAIN.ActiveViewIndex = ((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.MediaEdit));
            }
        }
        else if ((this.Page.IsPostBack == false)) {
            this.MV_MAIN.ActiveViewIndex = ((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.MediaEdit));
            this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] = this.MV_MAIN.ActiveViewIndex;
        }
    }
    
    /// <summary>
    /// Combines the server, catalog, user and password from the server library's database settings
    /// into a SQL Server connection string through SqlConnectionStringBuilder.
    /// </summary>
    private static string GetDBConnectionString() {
        System.Data.SqlClient.SqlConnectionStringBuilder sb = new System.Data.SqlClient.SqlConnectionStringBuilder();
        sb.DataSource = serverlib.Database.Settings.DataBaseServer;
        sb.InitialCatalog = serverlib.Database.Settings.DataBaseName;
        sb.UserID = serverlib.Database.Settings.DataBaseUser;
        sb.Password = serverlib.Database.Settings.DataBasePassword;
        return sb.ToString();
    }
    
    /// <summary>
    /// Session wins over the query string, so a positive id in session is reused on every postback.
    /// From the query string, "new", "0" and "-1" give -1 and store nothing; any other value, for
    /// example lCopyId=57, sets 57 and stores "57" in session. With neither source, the page treats
    /// the copy as new.
    /// </summary>
    private void GetCopyId() {
        if (((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId] != null) 
                    && (int.Parse(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId].ToString()) > 0))) {
            this.CopyId_priv = System.Convert.ToInt32(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId]);
        }
        else if ((this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSCopyId] != null)) {
            if (((this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSCopyId] == Addons_LWPlaylistMgmtAddon_CopyEdit.conNewId) 
                        || (this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSCopyId] == "0")
                        || (this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSCopyId] == "-1"))) {
                this.CopyId_priv = -1;
            }
            else {
                this.CopyId_priv = System.Convert.ToInt32(this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSCopyId]);
                this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId] = this.CopyId.ToString();
            }
        }
        else {
            this.CopyId_priv = -1;
        }
    }
    
    /// <summary>
    /// Follows the same precedence as GetCopyId. A query value such as "/logos/a.png" loses one
    /// leading slash and becomes "logos/a.png" before it is stored; an empty query value leaves
    /// FileName empty and stores nothing.
    /// </summary>
    private void GetFileName() {
        if (((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionFileName] != null) 
                    && (this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionFileName].ToString() != string.Empty))) {
            this.FileName = this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionFileName].ToString();
        }
        else if ((this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSFileName] != null)) {
            if ((this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSFileName] == string.Empty)) {
                this.FileName = string.Empty;
            }
            else {
                this.FileName = this.Request.QueryString[Addons_LWPlaylistMgmtAddon_CopyEdit.conQSFileName];
                this.FileName = this.FileName.StartsWith("/") ? this.FileName.Substring(1) : this.FileName;
                this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionFileName] = this.FileName;
            }
        }
        else {
            this.FileName = string.Empty;
        }
    }
    
    /// <summary>
    /// Restores the flag only when a session value exists; otherwise the field keeps its default of
    /// false until RestoreState sets it.
    /// </summary>
    private void GetTreeOrPath() {
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUWTEnabled] != null)) {
            this.UWTEnabled_priv = System.Convert.ToBoolean(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUWTEnabled].ToString());
        }
    }
    
    /// <summary>
    /// Requires a selected tree node. Its Tag, a resource path such as
    /// "\Resources\12\Content\Logos", joined with FileName "logo.png" gives
    /// "\Resources\12\Content\Logos\logo.png" in the path box. Tree-related labels show in tree
    /// mode, and lblCopyDest2 shows otherwise.
    /// </summary>
    private void SetTreeOrPath() {
        this.lblCopyDest.Visible = this.UWTEnabled;
        this.lblCopyDestInfo.Visible = this.UWTEnabled;
        this.lblNote.Visible = this.UWTEnabled;
        this.lblCopyDest2.Visible = (this.UWTEnabled == false);
        this.txtServerPath.Text = (((Infragistics.WebUI.UltraWebNavigator.Leaf)(this.uwtDirectories.SelectedNode)).Tag.ToString() + ("\\" + this.FileName));
    }
    
    /// <summary>
    /// Keeps the field and session in step, so GetTreeOrPath restores the same mode on the next
    /// request.
    /// </summary>
    private void SetUWTEnabledState(bool bNew) {
        this.UWTEnabled_priv = bNew;
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUWTEnabled] = bNew;
    }
    
    /// <summary>
    /// The site name is HTML-encoded because the label text is emitted as markup next to the
    /// literal tags; the second line depends on whether CopyId names an existing record.
    /// </summary>
    private void GetHeaderDetail() {
        System.Text.StringBuilder sMsg = new System.Text.StringBuilder(string.Empty);
        sMsg.Append("<b>Site:</b> ").Append(Server.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID)));
        if ((this.CopyId > 0)) {
            sMsg.Append("&nbsp;&nbsp;&nbsp;&nbsp;<br /> ").Append("Manage the details of the copy.");
        }
        else {
            sMsg.Append("<br/>Create a new copy for this site.");
        }
        this.lblHeaderDetail.Text = sMsg.ToString();
    }
    
    /// <summary>
    /// For a new copy it also clears the copy id, error flag and tab index from session;
    /// GetActiveTab has already read the tab index by this point. A known file name swaps the
    /// upload control and tree for a read-only box. Without a file name the delete panel is hidden,
    /// since DeleteFile has nothing to remove.
    /// </summary>
    private void LoadCopyDetails() {
        if ((this.CopyId == -1)) {
            this.ClearSessionVars();
            this.lblCopyId.Text = "New";
        }
        else {
            this.lblCopyId.Text = this.CopyId.ToString();
        }

        if (this.FileName != string.Empty) {
            fuCopySrc.Visible = false;
            uwtDirectories.Visible = false;
            txtCopySrcReadonly.Visible = true;
            txtCopySrcReadonly.Text = this.FileName;
            lblCopySrc.Text = "Selected File:";
        } else {
            // Default panel deletion off
            spanKbtnDeletePanel.Visible = false;
        }
    }
    
    /// <summary>
    /// Without a clicked node, the tree's root becomes the upload folder. Otherwise
    /// CurrentDirectory and SubDir are derived from the clicked node, and that node is copied to
    /// the upload key.
    /// </summary>
    private void RestoreState() {
        Infragistics.WebUI.UltraWebNavigator.Node selectedNode;
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionDirTreeNode] == null)) {
            this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode] = this.uwtDirectories.Nodes[0];
        }
        else {
            this.SetCurrentDir();
            this.SetSubDir(new System.IO.DirectoryInfo(this.CurrentDirectory));
            this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode] = this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionDirTreeNode];
        }

        // With no chosen file, the tree is used to pick an upload folder; with a file,
        // DefaultProperties fills or reveals the property boxes for its type.
        if( FileName.Length <= 0 )
            SetUWTEnabledState(true);
        else
            DefaultProperties();

        // An existing copy's stored height and width fill the boxes only when DefaultProperties
        // did not read them from the image; duration always comes from the record.
        if( CopyId > 0 ) {
            Synobex.BO.CopyNS.Copy theCopy = new Synobex.BO.CopyNS.Copy( DBConnStr, GlobalProperties.cUsertoken.UserID, CopyId );
        
            if( theCopy != null ) {
                if( DimensionsSet == false ) {
                    txtHeight.Text = theCopy.Height.ToString();
                    txtWidth.Text = theCopy.Width.ToString();
                }
            
                txtDuration.Text = theCopy.Duration.ToString();
            }
        }

        // The tree's selection is set from the upload key, so SetTreeOrPath, which reads
        // SelectedNode, has a node to work with.
        selectedNode = ((Infragistics.WebUI.UltraWebNavigator.Node)(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode]));
        this.uwtDirectories.SelectedNode = selectedNode;
        this.SetTreeOrPath();
    }
    
    /// <summary>
    /// Marks the stored node as selected and, if the tree has no selection yet, selects it;
    /// CurrentDirectory then becomes the local folder for the selected node's Tag through
    /// ConstructPath.
    /// </summary>
    private void SetCurrentDir() {
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionDirTreeNode] != null)) {
            Infragistics.WebUI.UltraWebNavigator.Node currNode = ((Infragistics.WebUI.UltraWebNavigator.Node)(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionDirTreeNode]));
            currNode.Selected = true;
            if ((this.uwtDirectories.SelectedNode == null)) {
                this.uwtDirectories.SelectedNode = currNode;
            }
            this.CurrentDirectory = this.ConstructPath(((Infragistics.WebUI.UltraWebNavigator.Leaf)(this.uwtDirectories.SelectedNode)).Tag.ToString());
        }
    }
    
    /// <summary>
    /// Takes the part of the path after the site id folder. With site id 12 and
    /// "C:\web\Resources\12\Content\Logos", the search for "\12\" finds index i, and the substring
    /// starts at i + 2 + 2, giving "Content\Logos". With no such folder in the path, SubDir is
    /// empty.
    /// </summary>
    private void SetSubDir(System.IO.DirectoryInfo diSelected) {
        int i = diSelected.FullName.IndexOf(string.Format("\\{0}\\", GlobalProperties.cSiteID.ToString()));
        if ((i >= 0)) {
            this.SubDir = diSelected.FullName.Substring((i + (2 + GlobalProperties.cSiteID.ToString().Length)));
        }
        else {
            this.SubDir = string.Empty;
        }
    }

    /// <summary>
    /// When the local path key is set, reads all three site paths from session. Otherwise it loads
    /// them from the site settings, maps the URL base path to a local folder and caches all three.
    /// Later changes to the site settings are not picked up while these keys remain in session.
    /// </summary>
    private void SetSiteResources() {
        if (Session[conSessionSiteResourcesLocalPath] != null) {
            SiteResourcesServer = Session[conSessionSiteResourcesServer].ToString();
            SiteResourcesURLBasePath = Session[conSessionSiteResourcesURLBasePath].ToString();
            SiteResourcesLocalPath = Session[conSessionSiteResourcesLocalPath].ToString();
        } else {
            serverlib.Sites.SiteSettings settings = new serverlib.Sites.SiteSettings(GlobalProperties.cSiteID);
            SiteResourcesServer = settings.FileServerHost;
            SiteResourcesURLBasePath = settings.URLBasePath;
            SiteResourcesLocalPath = this.Request.MapPath(settings.URLBasePath);
            Session[conSessionSiteResourcesServer] = SiteResourcesServer;
            Session[conSessionSiteResourcesURLBasePath] = SiteResourcesURLBasePath;
            Session[conSessionSiteResourcesLocalPath] = SiteResourcesLocalPath;
        }
    }
    
    /// <summary>
    /// Turns a node Tag into a local folder. With base path "/Resources/12", local path
    /// "C:\web\Resources\12" and Tag "\Resources\12\Content\Logos", the "\Resources\12" part is
    /// removed and "\Content\Logos" is appended, giving "C:\web\Resources\12\Content\Logos".
    /// Replace removes every occurrence, not only the leading one.
    /// </summary>
    private string ConstructPath(string sNodeTag) {
        return string.Format("{0}{1}",
            SiteResourcesLocalPath,
            sNodeTag.Replace(SiteResourcesURLBasePath.Replace("/", "\\"), string.Empty));
    }
    
    /// <summary>
    /// Works the opposite way to ConstructPath, keeping the path from the backslash form of the URL
    /// base path onward, so "C:\web\Resources\12\Content" becomes "\Resources\12\Content". If the
    /// path does not contain the base path, IndexOf returns -1 and Substring throws.
    /// </summary>
    private string ConstructTag(string sDirPath) {
        sDirPath = sDirPath.Replace(System.IO.Path.DirectorySeparatorChar, '\\');
        return sDirPath.Substring(sDirPath.IndexOf(SiteResourcesURLBasePath.Replace("/", "\\")));
    }
    
    /// <summary>
    /// Each true entry, indexed by the Property enum, hides that property's label and hides and
    /// disables its box; false entries leave the property as it is.
    /// </summary>
    private void DisableProperties(bool[] bProps) {
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Height))]) {
            this.lblHeight.Visible = false;
            this.txtHeight.Visible = this.txtHeight.Enabled = false;
        }
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Width))]) {
            this.lblWidth.Visible = false;
            this.txtWidth.Visible = this.txtWidth.Enabled = false;
        }
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Duration))]) {
            this.lblDuration.Visible = false;
            this.txtDuration.Visible = this.txtDuration.Enabled = false;
        }
    }
    
    /// <summary>
    /// Each flagged entry shows its controls again; callers in this class pass all three flags, so
    /// every height, width and duration label and box ends up visible and enabled.
    /// </summary>
    private void EnableProperties(bool[] bProps) {
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Height))]) {
            this.lblHeight.Visible = true;
            this.txtHeight.Visible = this.txtHeight.Enabled = true;
        }
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Width))]) {
            this.lblWidth.Visible = true;
            this.lblDuration.Visible = true;
        }
        if (bProps[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Duration))]) {
            this.txtWidth.Visible = this.txtWidth.Enabled = true;
            this.txtDuration.Visible = this.txtDuration.Enabled = true;
        }
    }
    
    /// <summary>
    /// Copies only non-empty boxes into the copy, so a blank box keeps the copy's current value.
    /// Convert.ToInt64 throws on non-numeric text, and kbtnSave's catch turns that into zeroed
    /// properties.
    /// </summary>
    private void GetPropertyValues(ref Synobex.BO.CopyNS.Copy theCopy) {
        if ((string.IsNullOrEmpty(this.txtHeight.Text) == false)) {
            theCopy.Height = System.Convert.ToInt64(this.txtHeight.Text);
        }
        if ((string.IsNullOrEmpty(this.txtWidth.Text) == false)) {
            theCopy.Width = System.Convert.ToInt64(this.txtWidth.Text);
        }
        if ((string.IsNullOrEmpty(this.txtDuration.Text) == false)) {
            theCopy.Duration = System.Convert.ToInt64(this.txtDuration.Text);
        }
    }
    
    /// <summary>
    /// Reads maxRequestLength from the httpRuntime section in kilobytes and multiplies it by 1000,
    /// so 4096 gives 4096000 bytes. Any failure while reading the section leaves 0, which falls
    /// back to conDefaultMaxFileLen.
    /// </summary>
    private void GetMaxFileLen() {
        int iMaxLen = 0;
        try {
            System.Configuration.ConfigurationSection csHTTPRuntime = ((System.Configuration.ConfigurationSection)(System.Configuration.ConfigurationManager.GetSection("system.web/httpRuntime")));
            System.Configuration.ElementInformation eiHTTPRuntime = csHTTPRuntime.ElementInformation;
            System.Configuration.PropertyInformation pi = eiHTTPRuntime.Properties["maxRequestLength"];
            iMaxLen = System.Convert.ToInt32(pi.Value.ToString());
            iMaxLen = (iMaxLen * 1000);
        }
        catch {
        }
        if ((iMaxLen == 0)) {
            iMaxLen = conDefaultMaxFileLen;
        }
        this.MaxFileLength = iMaxLen;
        // Integer division rounds down: 10240 KB gives 10240000 bytes and a note of 10MBs.
        this.lblNote.Text = string.Format("<b>NOTE:</b> File size must be less than {0}MBs", (iMaxLen / 1000000).ToString());
    }
    
    protected void Vw_CopyDetail_Activate(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// Item values are resource type IDs and texts are descriptions; later code finds items by the
    /// texts "Image", "Mpeg" and "Video", so those descriptions must exist in the collection.
    /// </summary>
    private void BindResourceTypesDDL() {
        Synobex.BO.CopyNS.ResourceTypeCollection rtCollection = new Synobex.BO.CopyNS.ResourceTypeCollection(DBConnStr);
        this.ddlResourceType.DataSource = rtCollection;
        this.ddlResourceType.DataTextField = "Description";
        this.ddlResourceType.DataValueField = "ID";
        this.ddlResourceType.DataBind();
        
        // Existing content - initialize selected resource type
        if ((this.CopyId > 0)) {
            // An existing copy's type is fixed: the drop-down shows it and is disabled.
            Synobex.BO.CopyNS.Copy copy = new Synobex.BO.CopyNS.Copy(this.DBConnStr, GlobalProperties.cUsertoken.UserID, this.CopyId);
            ddlResourceType.SelectedValue = copy.ResourceType.ID.ToString();
            ddlResourceType.Enabled = false;
        } else if ((FileName.Length > 0)) {
            // New content - Get extension (file name).
            int ext = FileName.LastIndexOf(".");

            // Default selection to resource type that applies
            if( ext >= 0 && FileName.Length > ext +1 ) {
                // The extension includes the dot and is lower-cased, so "Clip.WMV" yields ".wmv"
                // and selects the "Mpeg" item; an unlisted extension leaves the list enabled at
                // its first item. The check above needs at least one character after the last dot,
                // so "name." is skipped.
                switch (this.FileName.Substring(ext).ToLower())
                {
                    // allowed
                    case ".ico":
                    case ".gif":
                    case ".jpg":
                    case ".jpeg":
                    case ".bmp":
                    case ".png":
                        ddlResourceType.SelectedValue = ddlResourceType.Items.FindByText("Image").Value;
                        ddlResourceType.Enabled = false;
                        break;
                    case ".avi":
                    case ".wmv":
                    case ".mpg":
                    case ".mpeg":
                        ddlResourceType.SelectedValue = ddlResourceType.Items.FindByText("Mpeg").Value;
                        ddlResourceType.Enabled = false;
                        break;
                    case ".fsv":
                    case ".swf":
                        ddlResourceType.SelectedValue = ddlResourceType.Items.FindByText("Video").Value;
                        ddlResourceType.Enabled = false;
                        break;
                }
            }
        } else {
            // New content, prompt user to select resource
            ddlResourceType.Items.Insert(0, "Select resource type" );
        }
    }
    
    /// <summary>
    /// Lists the site's vendor businesses and includes inactive ones according to
    /// GlobalProperties.ShowInactiveProjSite. An existing copy preselects its business; a new one
    /// gets a "Select business" first item, whose value equals its text. With no businesses, the
    /// page switches to the error view.
    /// </summary>
    private void BindBusinessDDL() {
        Synobex.BO.BusinessNS.BusinessCollection businesses = Synobex.BusinessMgmt.BusinessMgmtUIHelper.GetSiteBusinesses(
            DBConnStr, GlobalProperties.cSiteID, Synobex.BO.BusinessNS.Business.TypeEnum.Vendor, GlobalProperties.ShowInactiveProjSite);

        if( businesses.Count > 0 ) {
            this.ddlBusiness.DataSource = businesses;
            this.ddlBusiness.DataTextField = "Name";
            this.ddlBusiness.DataValueField = "ID";
            this.ddlBusiness.DataBind();
            
            // Existing content - initialize selected business
            if ((this.CopyId > 0)) {
                Synobex.BO.CopyNS.Copy copy = new Synobex.BO.CopyNS.Copy(this.DBConnStr, GlobalProperties.cUsertoken.UserID, this.CopyId);
                ddlBusiness.SelectedValue = copy.Business.ID.ToString();
            } else {
                this.ddlBusiness.Items.Insert(0, "Select business");
            }
        } else {
            ShowErrorMessage("No businesses associated with site.");
        }
    }

    /// <summary>
    /// Builds the file's full path from the upload node and FileName, then branches on the
    /// extension. Images are opened to read height and width, which are then shown and marked as
    /// set; if the file can't be opened as an image, the boxes stay hidden and DimensionsSet is
    /// unchanged. Video extensions reveal all three boxes for manual entry and clear DimensionsSet
    /// so RestoreState can fill in stored dimensions. Other extensions change nothing.
    /// </summary>
    private void DefaultProperties()
    {
        if ((this.FileName != string.Empty)) {
            Infragistics.WebUI.UltraWebNavigator.Node selectedNode = ((Infragistics.WebUI.UltraWebNavigator.Node)(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode]));
            string nodePath = string.Format("{0}\\{1}", this.ConstructPath(((Infragistics.WebUI.UltraWebNavigator.Leaf)(selectedNode)).Tag.ToString()), this.FileName);
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(nodePath);
            switch (fileInfo.Extension.ToLower()) {
                    // allowed
                case ".ico":
                case ".gif":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                case ".png":
                    // get height & width
                    try {
                        using (System.Drawing.Bitmap imgProp = new System.Drawing.Bitmap(fileInfo.FullName)) {
                            this.txtHeight.Text = imgProp.Height.ToString();
                            this.txtWidth.Text = imgProp.Width.ToString();
                        }
                        this.lblHeight.Visible = true;
                        this.lblWidth.Visible = true;
                        this.txtHeight.Visible = true;
                        this.txtWidth.Visible = true;
                        this.DimensionsSet = true;
                    }
                    catch (System.Exception) {
                    }
                    break;
                case ".avi":
                case ".wmv":
                case ".mpg":
                case ".mpeg":
                    // enable duration, allow ability to enter height, width dimensions
                    try {
                        bool[] Properties = new bool[3];
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Height))] = true;
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Width))] = true;
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Duration))] = true;
                        this.EnableProperties(Properties);
                        this.DimensionsSet = false;
                    }
                    catch (System.Exception) {
                    }
                    break;
                case ".fsv":
                case ".swf":
                    // enable duration, allow ability to enter height, width dimensions
                    try {
                        bool[] Properties = new bool[3];
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Height))] = true;
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Width))] = true;
                        Properties[((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Property.Duration))] = true;
                        this.EnableProperties(Properties);
                        this.DimensionsSet = false;
                    } catch (System.Exception) {
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The tree has one root, the site's Content folder; for example, base path "/Resources/12"
    /// maps "/Resources/12/Content" to a local folder. ClearAll drops earlier nodes before the root
    /// is added.
    /// </summary>
    private void BindDirTree() {
        string sSiteID = GlobalProperties.cSiteID.ToString();
        
        System.IO.DirectoryInfo diRoot = new System.IO.DirectoryInfo(Request.MapPath(string.Format("{0}/Content", SiteResourcesURLBasePath)));

        this.uwtDirectories.ClearAll();
        this.uwtDirectories.Nodes.Add(this.CreateFolderTree(diRoot));

        // Gives each of the first 50 tree levels the folder icon.
        for( int i = 0; i < 50; i++ ) {
            this.uwtDirectories.Levels[i].LevelImage = "icon-folder.gif";
        }
        
        this.uwtDirectories.DataBind();
        this.uwtDirectories.InitialExpandDepth = 1;
    }
    
    /// <summary>
    /// Recurses depth-first and creates one node per folder, with Text set to the folder name and
    /// Tag to its resource path from ConstructTag. A failure on a subfolder stops the loop, so that
    /// folder's later siblings are left out; an access failure also puts its message into
    /// lblErrorMsg. A failure while listing the starting folder's own subfolders is not caught here
    /// and reaches the caller.
    /// </summary>
    private Infragistics.WebUI.UltraWebNavigator.Node CreateFolderTree(System.IO.DirectoryInfo diRootDir) {
        Infragistics.WebUI.UltraWebNavigator.Node newNode = new Infragistics.WebUI.UltraWebNavigator.Node();
        newNode.Text = diRootDir.Name;
        newNode.Expanded = true;
        newNode.Tag = this.ConstructTag(diRootDir.FullName);
        
        System.IO.DirectoryInfo[] diSubDirs = diRootDir.GetDirectories();
        foreach( System.IO.DirectoryInfo diSubDir in diSubDirs ) {
            try {
                newNode.Nodes.Add(this.CreateFolderTree(diSubDir));
            }
            catch( System.UnauthorizedAccessException authE ) {
                this.lblErrorMsg.Text = authE.Message;
                break;
            }
            catch( System.Exception ) {
                break;
            }
        }
        return newNode;
    }
    
    /// <summary>
    /// Only records the clicked node; RestoreState turns it into the upload folder during PreRender
    /// of the same request.
    /// </summary>
    protected void uwtDirectories_NodeSelectionChanged(object sender, Infragistics.WebUI.UltraWebNavigator.WebTreeNodeEventArgs e) {
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionDirTreeNode] = e.Node;
    }
    
    /// <summary>
    /// Saves the copy record. For a new copy with no chosen file, it first uploads the posted file
    /// into the selected folder. Success redirects to MediaMgmt.aspx with MediaUploaded=true and
    /// ends the response; any failure shows the error view and the page stays open.
    /// </summary>
    protected void kbtnSave_Click(object sender, System.EventArgs e) {
        bool bSuccess = true;
        Synobex.BO.CopyNS.Copy theCopy = null;
        
        // The save and UploadFile read the folder from this key, so it is set from the tree's
        // current selection first.
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode] = this.uwtDirectories.SelectedNode;
        if( this.CopyId > 0 ) {
            theCopy = new Synobex.BO.CopyNS.Copy( this.DBConnStr, GlobalProperties.cUsertoken.UserID, this.CopyId );
        }
        else {
            string sNodeTag = ((Infragistics.WebUI.UltraWebNavigator.Leaf)(this.uwtDirectories.SelectedNode)).Tag.ToString();
            theCopy = new Synobex.BO.CopyNS.Copy( this.DBConnStr, GlobalProperties.cUsertoken.UserID );
            // For a new copy, the stored path is relative to the base path and uses forward
            // slashes: Tag "\Resources\12\Content\Logos" with base "/Resources/12" gives
            // "/Content/Logos", and file "logo.png" then makes "/Content/Logos/logo.png".
            string sFilePath = sNodeTag.Replace(SiteResourcesURLBasePath.Replace("/", "\\"), string.Empty).Replace("\\", "/");
            theCopy.FilePath = string.Format("{0}/{1}", sFilePath, (string.IsNullOrEmpty(FileName) ? this.fuCopySrc.FileName : FileName));

            if ((FileName == string.Empty)) {
                // upload file
                try {
                    this.UploadFile();
                    // After a successful upload, the posted name becomes FileName and is stored in
                    // session, so the property step below and later requests treat it as the
                    // chosen file.
                    FileName = this.fuCopySrc.FileName;
                    Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionFileName] = FileName;

                }
                catch( System.Exception ex ) {
                    ShowErrorMessage(ex.Message);
                    bSuccess = false;
                }
            }
        }
        
        // Save copy.
        if ((bSuccess == true)) {
            //ResourceServer
            Synobex.BO.CopyNS.ResourceServer resServer = null;
            // The resource server is looked up by its full URL, host plus base path. Single quotes
            // are doubled because the value goes inside a quoted SQL string literal. One match is
            // reused; no match raises NoDataFoundException, which creates and saves a new http
            // server record; several matches leave it null.
            string sSiteResourceUrl = string.Format("{0}{1}", SiteResourcesServer, SiteResourcesURLBasePath);
            string sSqlStr = string.Format("vcUrl = '{0}'", sSiteResourceUrl.Replace("'", "''"));
            try {
                Synobex.BO.CopyNS.ResourceServerCollection col = new Synobex.BO.CopyNS.ResourceServerCollection(this.DBConnStr, sSqlStr);
                if ((col.Count == 1)) {
                    resServer = col[0];
                }
            }
            catch (Synobex.BO.CustomExceptions.NoDataFoundException) {
                resServer = new Synobex.BO.CopyNS.ResourceServer(this.DBConnStr, GlobalProperties.cUsertoken.UserID);
                resServer.LoadObjectProperties("http", sSiteResourceUrl, null, null);
                resServer.Save();
            }
            theCopy.ResourceServer = resServer;
            // The selected business value is parsed as the business id.
            theCopy.Business = new Synobex.BO.BusinessNS.Business(this.DBConnStr, GlobalProperties.cUsertoken.UserID, long.Parse(this.ddlBusiness.SelectedValue));
            
            if (FileName != string.Empty) {
                Infragistics.WebUI.UltraWebNavigator.Node selectedNode = ((Infragistics.WebUI.UltraWebNavigator.Node)(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode]));
                string nodePath = string.Format("{0}\\{1}", this.ConstructPath(((Infragistics.WebUI.UltraWebNavigator.Leaf)(selectedNode)).Tag.ToString()), FileName);
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(nodePath);
                try {
                    // With a known file, the extension decides type and dimensions. Images take
                    // height and width from the file itself and get the "Image" type. The listed
                    // video extensions take the typed values with the "Mpeg" or "Video" type.
                    // Anything else uses the typed values with the drop-down's selected type.
                    switch (fileInfo.Extension.ToLower()) {
                            // allowed
                        case ".ico":
                        case ".gif":
                        case ".jpg":
                        case ".jpeg":
                        case ".bmp":
                        case ".png":
                            // get height & width
                            using (System.Drawing.Bitmap imgProp = new System.Drawing.Bitmap(fileInfo.FullName)) {
                                theCopy.Height = imgProp.Height; 
                                theCopy.Width = imgProp.Width;
                            }
                            theCopy.ResourceType = new Synobex.BO.CopyNS.ResourceType(DBConnStr, GlobalProperties.cUsertoken.UserID, long.Parse( this.ddlResourceType.Items.FindByText("Image").Value ) );
                            break;
                        case ".avi":
                        case ".wmv":
                        case ".mpg":
                        case ".mpeg":
                            GetPropertyValues(ref theCopy);
                            theCopy.ResourceType = new Synobex.BO.CopyNS.ResourceType(DBConnStr, GlobalProperties.cUsertoken.UserID, System.Convert.ToInt64( this.ddlResourceType.Items.FindByText("Mpeg").Value ) );
                            break;
                        case ".fsv":
                        case ".swf":
                            GetPropertyValues(ref theCopy);
                            theCopy.ResourceType = new Synobex.BO.CopyNS.ResourceType(DBConnStr, GlobalProperties.cUsertoken.UserID, System.Convert.ToInt64( this.ddlResourceType.Items.FindByText("Video").Value ) );
                            break;
                        default:
                            GetPropertyValues(ref theCopy);
                            theCopy.ResourceType = new Synobex.BO.CopyNS.ResourceType(DBConnStr, GlobalProperties.cUsertoken.UserID, System.Convert.ToInt64(this.ddlResourceType.SelectedValue) );
                            break;
                    }
                }
                catch {
                    // Any failure above, such as an unreadable image, non-numeric text or a
                    // missing drop-down item, zeroes the dimensions and duration and falls back to
                    // the selected type.
                    theCopy.Height = 0;
                    theCopy.Width = 0;
                    theCopy.Duration = 0;
                    theCopy.ResourceType = new Synobex.BO.CopyNS.ResourceType(DBConnStr, GlobalProperties.cUsertoken.UserID, long.Parse(this.ddlResourceType.SelectedValue) );
                }
            }
            
            try {
                // Only after the record saves does the page leave tree mode and record the current
                // selection as the upload folder.
                theCopy.Save();
                this.SetUWTEnabledState(false);
                this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode] = this.uwtDirectories.SelectedNode;
            }
            catch( System.Exception ex ) {
                bSuccess = false;
                ShowErrorMessage(ex.Message);
            }
        }
        if ((bSuccess == true)) {
            // Passing true ends the response here, so PreRender does not run for this request.
            this.Response.Redirect(string.Format("{0}?{1}", conMediaMgmtRootPage, string.Format("LeftNavHidden={0}&MediaUploaded=true", Session[conSessionNavHidden].ToString())), true);
        }
    }
    
    
    /// <summary>
    /// Cancel takes the same path as returning from the view: it keeps the folder, clears session
    /// state and redirects.
    /// </summary>
    protected void kbtnCancel_Click(object sender, System.EventArgs e) {
        Vw_Return_Activate(sender, e);
    }
    
    /// <summary>
    /// Deletes the record first when one exists, then the file. A failure while deleting the record
    /// shows the error view, but the file delete still runs, and only a successful file delete
    /// redirects.
    /// </summary>
    protected void kbtnDelete_Click(object sender, System.EventArgs e) {
        // Delete copy;
        if( CopyId > 0 )
            DeleteCopy();

        // return to Media Manager page
        DeleteFile();
    }
    
    /// <summary>
    /// Throws an exception with a user-facing message on every rejection, and kbtnSave shows that
    /// message in the error view. The size check uses the configured byte limit; a post with zero
    /// bytes writes nothing and throws nothing.
    /// </summary>
    private void UploadFile() {
        // if file is too big, throw exception
        if( fuCopySrc.PostedFile.ContentLength > MaxFileLength) {
            throw new System.Exception("The file is larger than the maximum file size set by the system administrator.");
        }
        // check existance of file
        if( fuCopySrc.PostedFile.ContentLength > 0 ) {
            SetSiteResources();
            Infragistics.WebUI.UltraWebNavigator.Node selectedNode = ((Infragistics.WebUI.UltraWebNavigator.Node)(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionUploadTreeNode]));
            string nodePath = this.ConstructPath(((Infragistics.WebUI.UltraWebNavigator.Leaf)(selectedNode)).Tag.ToString());
            
            string sPostedFileName = fuCopySrc.PostedFile.FileName;
            string sFileName = string.Empty;
            string sFilePath = string.Empty;
            bool bFileExists = false;
            System.IO.FileInfo fileInfo = null;
            
            // Keeps the text after the last backslash and then after the last slash, so
            // "C:\Users\me\pic.png" and "dir/pic.png" both give "pic.png". An empty name is
            // rejected (index -1 + 1 = 0, which is not below length 0), and so is a name ending in
            // a backslash.
            if ((sPostedFileName.LastIndexOf("\\") + 1) < sPostedFileName.Length) {
                sFileName = sPostedFileName.Substring((sPostedFileName.LastIndexOf("\\") + 1));
                sFileName = sFileName.Substring(sFileName.LastIndexOf("/") + 1);
                sFilePath = string.Format("{0}\\{1}", nodePath, sFileName);
                // After full-path resolution, the joined path must stay inside the upload folder,
                // and the name must not carry a refused extension.
                if (!IsInsideFolder(nodePath, sFilePath) || !IsAllowedUploadExtension(sFileName)) {
                    throw new System.Exception("Invalid upload file name format.");
                }
            }
            else {
                throw new System.Exception("Invalid upload file name format.");
            }
            
            fileInfo = new System.IO.FileInfo(sFilePath);
            bFileExists = fileInfo.Exists;
            
            // Existing files are refused rather than overwritten.
            if (bFileExists) {
                throw new System.Exception("File already exists on server.");
            }
            fuCopySrc.PostedFile.SaveAs(sFilePath);
        }
    }
    
    /// <summary>
    /// Loads the record by id and deletes it; failures go to the error view without stopping
    /// kbtnDelete_Click.
    /// </summary>
    private void DeleteCopy() {
        Synobex.BO.CopyNS.Copy theCopy = new Synobex.BO.CopyNS.Copy(this.DBConnStr, GlobalProperties.cUsertoken.UserID, this.CopyId);
        try {
            theCopy.Delete();
        }
        catch( System.Exception ex ) {
            ShowErrorMessage(ex.Message);
        }
    }
    
    /// <summary>
    /// Deletes FileName from the folder of the tree's current selection, after checking that the
    /// joined path resolves inside that folder; a name such as "..\x.txt" fails the check.
    /// FileInfo.Delete raises no error for a missing file. Success redirects to MediaMgmt.aspx; an
    /// empty FileName or any failure shows the error view.
    /// </summary>
    private void DeleteFile() {
        if ((this.FileName == string.Empty)) {
            ShowErrorMessage("No file to delete.");
            return;
        }
        bool bSuccess = true;
        string sFolderPath = ConstructPath(((Infragistics.WebUI.UltraWebNavigator.Leaf)(this.uwtDirectories.SelectedNode)).Tag.ToString());
        string nodePath = string.Format("{0}\\{1}", sFolderPath, FileName);
        try {
            if (!IsInsideFolder(sFolderPath, nodePath)) {
                throw new System.Exception("Invalid file name.");
            }
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(nodePath);
            fileInfo.Delete();
        }
        catch( System.Exception ex ) {
            bSuccess = false;
            ShowErrorMessage(ex.Message);
        }
        if (bSuccess == true) {
            this.Response.Redirect(string.Format("{0}?{1}", conMediaMgmtRootPage, string.Format("LeftNavHidden={0}", Session[conSessionNavHidden].ToString())), true);
        }
    }
    
    private static bool IsAllowedUploadExtension(string sFileName) {
        // Any media type may be uploaded (other extensions take the chosen resource type); only
        // files the web server would run, or read as its settings, are refused in the content tree
        // (Windows drops trailing dots and spaces from a file name, so they are dropped here too).
        switch (System.IO.Path.GetExtension(sFileName.TrimEnd('.', ' ')).ToLower()) {
            case ".aspx":
            case ".asmx":
            case ".ashx":
            case ".asax":
            case ".ascx":
            case ".master":
            case ".axd":
            case ".svc":
            case ".soap":
            case ".rem":
            case ".xamlx":
            case ".xoml":
            case ".asp":
            case ".cshtml":
            case ".vbhtml":
            case ".config":
                // Returning false makes UploadFile reject the name with the invalid-format
                // message.
                return false;
            default:
                return true;
        }
    }
    
    private static bool IsInsideFolder(string sFolder, string sPath) {
        // The full path separates with a backslash on Windows and with '/' where the runtime maps the
        // backslashes the code joins (Mono), so either may follow the folder.
        string sBase = System.IO.Path.GetFullPath(sFolder).TrimEnd('\\', '/');
        string sFull = System.IO.Path.GetFullPath(sPath);
        // The character after the folder must be a separator. With folder "C:\a\b", "C:\a\b\x.png"
        // passes, while "C:\a\bc\x.png" and "C:\a\b" itself fail even though they share the
        // prefix; the comparison ignores case, as Windows paths do.
        return sFull.Length > sBase.Length && (sFull[sBase.Length] == '\\' || sFull[sBase.Length] == '/')
            && sFull.StartsWith(sBase, System.StringComparison.OrdinalIgnoreCase);
    }
    
    /// <summary>
    /// Copies the upload folder node back to the clicked-node key, so a later RestoreState in this
    /// session starts from that folder. It then clears the copy id, error and tab keys and
    /// redirects with LeftNavHidden parsed as a boolean.
    /// </summary>
    protected void Vw_Return_Activate(object sender, System.EventArgs e) {
        if( Session[conSessionUploadTreeNode] != null )
            Session[conSessionDirTreeNode] = Session[conSessionUploadTreeNode];
        ClearSessionVars();
        this.Response.Redirect(string.Format("{0}?LeftNavHidden={1}", conMediaMgmtRootPage, System.Convert.ToBoolean(Session[conSessionNavHidden].ToString())), true);
    }
    
    /// <summary>
    /// Removes only the copy id, error flag and tab index; the file name, tree nodes, tree mode and
    /// site paths stay in session.
    /// </summary>
    private void ClearSessionVars() {
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId] != null)) {
            this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.conSessionCopyId);
        }
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionCopyError] != null)) {
            this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionCopyError);
        }
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] != null)) {
            this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx);
        }
    }
    
    /// <summary>
    /// Clears the error text and flag before SetTab runs, so SetTab takes its no-error branch and
    /// shows the MediaEdit view.
    /// </summary>
    protected void kbtnReturnError_Click(object sender, System.EventArgs e) {
        this.lblErrorMsg.Text = string.Empty;
        this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionCopyError);
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] = this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionLastTabIdx];

        this.SetTab();
        this.Session.Remove(Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionLastTabIdx);
    }
    
    /// <summary>
    /// Saves the current tab index under the last-tab key, and then SetTab switches to the error
    /// view. Callers keep running after it returns, so it does not stop a handler on its own.
    /// </summary>
    private void ShowErrorMessage(string Message) {
        this.lblErrorMsg.Text = Message;
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionCopyError] = true;
        this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionLastTabIdx] = this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx];
        
        this.SetTab();
    }
    
    /// <summary>
    /// The chosen index is written to session and then read back into the MultiView, so
    /// GetActiveTab shows the same view on the next request. With the error flag present the index
    /// is Error; otherwise it is MediaEdit.
    /// </summary>
    private void SetTab() {
        if ((this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionCopyError] != null)) {
            this.MV_MAIN.ActiveViewIndex = ((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.Error));
            this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] = this.MV_MAIN.ActiveViewIndex;
        }
        else {
            this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx] = ((int)(Addons_LWPlaylistMgmtAddon_CopyEdit.Tabs.MediaEdit));
        }
        this.MV_MAIN.ActiveViewIndex = int.Parse(this.Session[Addons_LWPlaylistMgmtAddon_CopyEdit.m_conSessionTabIdx].ToString());
    }
    
    /// <summary>
    /// Indices into the bool[3] arrays passed to DisableProperties and EnableProperties.
    /// </summary>
    private enum Property 
    {
        Duration = 0,
        Height = 1,
        Width = 2,
    }
    
    /// <summary>
    /// Used directly as MV_MAIN.ActiveViewIndex, so each value must match its view's position in
    /// the MultiView.
    /// </summary>
    private enum Tabs 
    {
        MediaEdit = 0,
        Error = 1,
    }
}
