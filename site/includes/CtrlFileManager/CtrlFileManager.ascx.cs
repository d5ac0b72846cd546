/*
 * Wraps a Telerik RadFileExplorer so that viewing, uploading and deleting all share one root
 * folder, and passes its width and height through. Setting RootPath checks that the virtual path
 * maps to an existing folder and clears all three path lists if it does not. Reading RootPath cuts
 * the lists down to their first entry. On the first visible request, Page_Load requires a root and
 * turns on async upload.
 */
using System;
using System.IO;

public class includes_CtrlFileManager_CtrlFileManager : System.Web.UI.UserControl
{
    protected Telerik.Web.UI.RadFileExplorer RadFileExplorer1;
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected global::ASP.global_asax ApplicationInstance { get { return (global::ASP.global_asax)this.Context.ApplicationInstance; } }

    public string RootPath 
    {
        get
        {
            // Reading has a side effect: extra view paths are dropped, and upload and delete paths
            // are reset to that same single folder.
            if (this.RadFileExplorer1.Configuration.ViewPaths.Length > 1)
            {
                string[] dir = new string[] { this.RadFileExplorer1.Configuration.ViewPaths[0] };
                this.RadFileExplorer1.Configuration.ViewPaths = dir;
                this.RadFileExplorer1.Configuration.UploadPaths = dir;
                this.RadFileExplorer1.Configuration.DeletePaths = dir;
            }
            
            if (this.RadFileExplorer1.Configuration.ViewPaths.Length > 0)
                return this.RadFileExplorer1.Configuration.ViewPaths[0];
            else
                return string.Empty;
        }
        set 
        {
            string[] dir;
            // MapPath turns a virtual path such as "~/files" into a physical one only for the
            // existence check; the virtual value is what gets stored.
            string path = this.Request.MapPath(value);
            // A missing folder leaves empty arrays, so the getter returns an empty string and
            // Page_Load throws.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                dir = new string[] { };
            else
                dir = new string[] { value };
            this.RadFileExplorer1.Configuration.ViewPaths = dir;
            this.RadFileExplorer1.Configuration.UploadPaths = dir;
            this.RadFileExplorer1.Configuration.DeletePaths = dir;
        }
    }
    public System.Web.UI.WebControls.Unit Width 
    {
        get { return this.RadFileExplorer1.Width; }
        set { this.RadFileExplorer1.Width = value; }
    }
    public System.Web.UI.WebControls.Unit Height 
    {
        get { return this.RadFileExplorer1.Height; }
        set { this.RadFileExplorer1.Height = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the first request; later postbacks keep the settings already applied.
        // A hidden explorer (the page found no usable root folder) needs none.
        if (this.IsPostBack || !this.Visible)
            return;

        if (string.IsNullOrEmpty(this.RootPath))
            throw new ArgumentNullException("RootPath");

        this.RadFileExplorer1.Configuration.EnableAsyncUpload = true;

        this.RadFileExplorer1.AsyncUpload.TemporaryFolder = "~/tmpUploadedFiles";
        // The value is in bytes and lies below int.MaxValue.
        this.RadFileExplorer1.Configuration.MaxUploadFileSize = 2097151000;
        //режим копирования файлов
        this.RadFileExplorer1.EnableCopy = true;
    }
}
