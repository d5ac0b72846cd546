/*
 * Shows a site's file manager, but only to users whose token grants site-config editing for the
 * current site. On first load, it maps the site's URL base path to a disk folder and checks that
 * the folder exists and that the process identity's ACL rights cover it. If so, the file-manager
 * control gets that path as its root. If not, the control is hidden and an error message is shown
 * instead. HasFolderWritePermission does the ACL check by pooling the rights of every rule whose
 * account the current Windows principal belongs to.
 */
using System;
using System.IO.Compression;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using serverlib.Users.Roles;
using serverlib.Sites;


public class FileManager : Page, System.Web.SessionState.IRequiresSessionState {
    protected ctrl_headertextpanel htp;
    protected CtrlReturnToMenu rtm;
    protected includes_CtrlFileManager_CtrlFileManager fmFiles;
    protected Literal litError;

    /// <summary>
    /// Typed view of the request's profile; the cast throws if the profile is of another class.
    /// </summary>
    protected new DefaultProfile Profile {
        get {
            return (DefaultProfile) Context.Profile;
        }
    }

    protected new ASP.global_asax ApplicationInstance {
        get {
            return (ASP.global_asax) Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Typed master page, used below to hide the left navigation and restyle the header panel.
    /// </summary>
    public new lornetix Master
    {
        get { return (lornetix)base.Master; }
    }

    protected void Page_Load(object sender, EventArgs e) {

        // The site-edit permission is checked on every request, postbacks included, before any
        // folder on disk is touched.
        if (!GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditSiteConfig, GlobalProperties.cSiteID, RoleAccessType.Site))
            throw new TokenPermissionException();

        // The folder checks run only on the first load, not on postbacks.
        if (IsPostBack) { return; }

        SiteSettings ss = new SiteSettings(GlobalProperties.cSiteID, GlobalProperties.cDBConn);

        //check to make sure that directory exists and can be written to.
        if (string.IsNullOrWhiteSpace(ss.URLBasePath) ||
            !Directory.Exists(Request.MapPath(ss.URLBasePath)) ||
            !HasFolderWritePermission(Request.MapPath(ss.URLBasePath))) {
            // Returning here skips the site-name header and the master-page layout changes, so the
            // error shows in the default layout.
            fmFiles.Visible = false;
            litError.Visible = true;
            litError.Text = "This web application does not have the proper permissions to manage files for this site.";
            return;
        } else {
            // The control receives the virtual path, not the mapped disk path that was checked.
            fmFiles.RootPath = ss.URLBasePath;
        }

        // The name is HTML-encoded because the text already carries raw markup.
        htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID, GlobalProperties.cDBConn));

        // FindControl returns null if the master has no "rightheader" control, which would make
        // the next line throw.
        Panel rightHeader = (Panel)Master.FindControl("rightheader");
        rightHeader.CssClass = "rightheader";
        Master.LeftNavHidden = true;
    }


    /// <summary>
    /// Returns false rather than throwing when the ACL cannot be read.
    /// </summary>
    public static bool HasFolderWritePermission(string destDir) {
        try {
            bool add = false;
            bool readAndExecute = false;
            bool synchronize = false;
            bool write = false;
            bool read = false;
            bool readWriteModify = false;
            bool readWrite = false;

            DirectoryInfo di = new DirectoryInfo(destDir);
            DirectorySecurity security = di.GetAccessControl();
            AuthorizationRuleCollection acl = security.GetAccessRules(true, true, typeof(NTAccount));

            // Rules are matched against the identity the request thread runs under, which can
            // differ from the signed-in site user.
            WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);

            foreach (AuthorizationRule rule in acl) {
                FileSystemAccessRule fsRule = rule as FileSystemAccessRule;
                if (fsRule != null) {
                    var winIdentity = rule.IdentityReference as NTAccount;
                    if (winIdentity == null)
                        continue;

                    if (principal.IsInRole(winIdentity.Value)) {
                        // Each flag turns true when any bit of that right's mask appears in a
                        // matching rule. For example, a rule granting only ReadData (1) sets both
                        // read and readAndExecute.
                        add |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.AppendData) > 0;
                        readAndExecute |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.ReadAndExecute) > 0;
                        synchronize |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.Synchronize) > 0;
                        write |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.Write) > 0;
                        read |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.Read) > 0;
                        readWriteModify |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.Modify) > 0;
                        readWrite |= ((int)fsRule.FileSystemRights & (int)FileSystemRights.ReadAndExecute + (int)FileSystemRights.Write + (int)FileSystemRights.Synchronize) > 0;
                    }
                }
            }
            // The seven rights may come from different rules and groups, but all of them must be
            // present.
            return (add && readAndExecute && synchronize && write && read && readWriteModify && readWrite);
        }
        catch (UnauthorizedAccessException) {
            return false;
        }
        catch (PlatformNotSupportedException) {
            // Where the platform keeps no NTFS rights (Mono on Linux) the ACL cannot be read either.
            return false;
        }
    }
}
