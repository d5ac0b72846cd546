/*
 * Lets users with server-level or site-level rights list, create, edit and delete the custom
 * commands their kiosks can run. Permission checks set the user's level, and that level limits
 * which commands load, which scopes are offered and whether delete is shown. Creating a command
 * takes two postbacks. The save button runs client script that submits the SlickUpload control.
 * The upload-complete handler then moves the file into the data_transfer folder and calls the save
 * handler with the new file name. Editing an existing command saves directly, with no upload.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.IO;
using Krystalware.SlickUpload.Providers;
using serverlib.Users.Roles;

/// <summary>
/// A simple page which handles allows the user to change custom commands their kiosks can use.
/// </summary>
public partial class syscmdconfig : System.Web.UI.Page
{
    /// <summary>
    /// Values of the scope dropdown items, compared against its selected value to set
    /// IsServerWideCmd.
    /// </summary>
    private const string c_szServerWideCommand = "server";
    private const string c_szSiteOnlyCommand = "site";

    /// <summary>
    /// Server outranks Site, and None blocks listing and uploading.
    /// </summary>
    public enum UserAdminLevel { Server, Site, None };

    #region ViewState Acessors/Setters
    /// <summary>
    /// Gets/sets the admin level of the logged in user
    /// </summary>
    /// <returns></returns>
    /// <remarks></remarks>
    private UserAdminLevel AdminLevel
    {
        // Tries the all-commands permission at server scope first, then the site-commands
        // permission for the current site, and the first match decides the level.
        get {
            if (ViewState["IsServerAdmin"] == null || ViewState["IsServerAdmin"].GetType() != typeof(RoleAccessType))
            {
                if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ConfigAllSysCmds, 0, RoleAccessType.Server))
                    ViewState["IsServerAdmin"] = UserAdminLevel.Server;
                else if (GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.ConfigSiteSysCmds, GlobalProperties.cSiteID, RoleAccessType.Site))
                    ViewState["IsServerAdmin"] = UserAdminLevel.Site;
                else
                    ViewState["IsServerAdmin"] = UserAdminLevel.None;
            }
            return (UserAdminLevel)ViewState["IsServerAdmin"];
        }
    }

    /// <summary>
    /// Zero means the "Add New Command" entry, and it is also the value used when ViewState holds
    /// nothing or a non-int.
    /// </summary>
    private int SelectedSysCmdId
    {
        get {
            if (ViewState["SelectedSysCmdId"] == null || ViewState["SelectedSysCmdId"].GetType() != typeof(int))
                ViewState["SelectedSysCmdId"] = 0;
            return Convert.ToInt32(ViewState["SelectedSysCmdId"]);
        }
        set { ViewState["SelectedSysCmdId"] = value; }
    }

    /// <summary>
    /// Kept in ViewState between postbacks, so the item must be serializable. Returns null when
    /// nothing of that type is stored.
    /// </summary>
    private serverlib.Kiosks.SystemCommands.CmdItem SelectedCmdItem
    {
        get {
            if (ViewState["SelectedCmdItem"] == null || ViewState["SelectedCmdItem"].GetType() != typeof(serverlib.Kiosks.SystemCommands.CmdItem))
                return null;
            return (serverlib.Kiosks.SystemCommands.CmdItem)ViewState["SelectedCmdItem"];
        }
        set { ViewState["SelectedCmdItem"] = value; }
    }
    #endregion //Viewstate Acessors

    /// <summary>
    /// Carries the name of the moved upload from SlickUpload1_UploadComplete into
    /// btnSaveCommand_Click. The create path needs this type to tell an upload-driven save from an
    /// ordinary one.
    /// </summary>
    private class btnSaveEventArgs : EventArgs
    {
        private string _szTargetFilename;
        
        /// <summary>
        /// The filename of the target file after the upload has completed.
        /// </summary>
        public string SzTargetFilename { get { return _szTargetFilename; } set { _szTargetFilename = value; } }

        public btnSaveEventArgs(string theTargetFn)
        {
            SzTargetFilename = theTargetFn;
        }
    }

    /// <summary>
    /// Fired when the return to site menu is clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void lb_returntomenu_Click(object sender, System.EventArgs e)
    {
        Response.Redirect("~/sitemgmt.aspx");
    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Assumes the master page has a Panel with id "rightheader". Otherwise the cast result is
        // null and the next line throws.
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_customcommandconfig";

        // add slickupload IClientID constant
        if (!ClientScript.IsClientScriptBlockRegistered("SlickUploadCancel"))
        {
            // startUpload alerts and stops when no file is chosen. It submits the upload only if
            // the "EditCommmandProps" validation group passes, so an upload is needed before a new
            // command can be saved.
            string scriptStr = "<script type=\"text/javascript\">" +
                               "function cancelUpload() { " +
                               "   kw.get(\"" + SlickUpload1.ClientID + "\").cancel();" +
                               "}" +
                               "function startUpload() " +
                               "{" +
                               "	if (kw.get(\"" + SlickUpload1.ClientID + "\").get_Files().length == 0) " +
                               "   { " +
                               "      alert('Please select a file to upload.');" +
                               "      return;" +
                               "	} " +
                               "	if (Page_ClientValidate(\"EditCommmandProps\")) " +
                               "      kw.get(\"" + SlickUpload1.ClientID + "\").submit(false);" +
                               "}" +
                               "</script>";
            // The key checked above keeps the block from being registered twice.
            ClientScript.RegisterClientScriptBlock(typeof(System.String), "SlickUploadCancel", scriptStr, false);
        }

        if (!IsPostBack)
        {
            this.GridLabel.Text = "<h2>Modify custom commands available to be issued to kiosks.</h2>";
            // The site name is HTML-encoded so it shows as text inside the label's markup.
            htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
            BindCommandList();
        }
    }

    private void BindCommandList()
    {
        DataTable cmddt = null;

        // Users without either permission get an empty list, and the dropdown keeps whatever it
        // held.
        if (AdminLevel == UserAdminLevel.None) return;

        serverlib.Kiosks.SystemCommands.CmdCollection theCmdCollection = new serverlib.Kiosks.SystemCommands.CmdCollection();
        // The last flag is true whenever the user is below server level.
        theCmdCollection.Load(GlobalProperties.cSiteID, false, (AdminLevel != UserAdminLevel.Server));
        cmddt = theCmdCollection.getCommandsDT();
        
        ddlSiteCommands.Items.Clear();
        
        // Value "0" is the sentinel that PopulateEditCommand and btnSaveCommand_Click treat as
        // creating a new command.
        ddlSiteCommands.Items.Add(new ListItem("Add New Command", "0"));

        for (int adsel = 0; adsel < cmddt.Rows.Count; adsel++)
        {
            ListItem theItem = new ListItem(cmddt.Rows[adsel]["Description"].ToString(), cmddt.Rows[adsel]["CmdId"].ToString());
            // A null ServerWide cell counts as site-only, so no suffix is added.
            if (cmddt.Rows[adsel]["ServerWide"] != DBNull.Value && Convert.ToBoolean(cmddt.Rows[adsel]["ServerWide"]))
                theItem.Text = theItem.Text + " [Server-Wide]";
            ddlSiteCommands.Items.Add(theItem);
            theItem = null;
        }

        cmddt = null;
    }
    /// <summary>
    /// Occurs when the SelectCommand button is clicked. Loads the selected command's properties and shows 
    ///  them on the edit panel.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void btnSelectCommand_Click(object sender, System.EventArgs e)
    {
        // Reselecting the same existing command is ignored. Choosing "Add New Command" always
        // resets the editor, even when it is already selected.
        if (SelectedSysCmdId == Convert.ToInt32(ddlSiteCommands.SelectedValue) && Convert.ToInt32(ddlSiteCommands.SelectedValue) != 0)
            return;

        this.uploadResult.Text = string.Empty;

        SelectedSysCmdId = Convert.ToInt32(ddlSiteCommands.SelectedValue);
        
        if (SelectedSysCmdId == 0)
            SelectedCmdItem = null;
        else 
            SelectedCmdItem = new serverlib.Kiosks.SystemCommands.CmdItem(SelectedSysCmdId);

        // Server-wide commands can be deleted only by server admins, and site commands by either
        // admin level.
        btnDelCmd.Visible = (SelectedCmdItem != null && ((SelectedCmdItem.IsServerWideCmd && AdminLevel == UserAdminLevel.Server) ||
            (!SelectedCmdItem.IsServerWideCmd && AdminLevel != UserAdminLevel.None)));

        MV_Main.SetActiveView(vwEditCommand);
        // SetActiveView raises Activate only when the view changes, so the call is made directly
        // to refresh the fields every time.
        this.vwEditCommand_Activate(vwEditCommand, EventArgs.Empty);
    }

    /// <summary>
    /// Occurs when the save command button is clicked.  Commits changes to command data to the 
    ///  database.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void btnSaveCommand_Click(object sender, System.EventArgs e)
    {
        // Reached from SlickUpload1_UploadComplete with a btnSaveEventArgs, because the button's
        // client click runs startUpload and cancels the normal postback.
        if (SelectedSysCmdId == 0)
        {   //We are creating a new command
            string szTargetFn = string.Empty;
            try
            {
                if (!(e is btnSaveEventArgs))
                    throw new Exception("EventArgs to btnSaveCommand_Click is not a btnSaveEventArgs even though SelectedSysCmdId is 0.");
                
                szTargetFn = ((btnSaveEventArgs)e).SzTargetFilename;

                SelectedCmdItem = serverlib.Kiosks.SystemCommands.CmdItem.CreateNew(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, txtCmdDesc.Text, szTargetFn, ddlExecuteType.SelectedValue, (ddlCommandScope.SelectedValue == c_szServerWideCommand), GlobalProperties.cSiteID);
            }
            catch (Exception ex)
            {
                GlobalProperties.AddStartupAlert(this, "An error occurred while creating the command: " + ex.Message);
                return;
            }
        }
        else
        {   //We are saving changes to a command
            SelectedCmdItem.Description = txtCmdDesc.Text;
            SelectedCmdItem.Filename = string.Empty;

            SelectedCmdItem.Command = ddlExecuteType.SelectedValue;
            SelectedCmdItem.IsServerWideCmd = (ddlCommandScope.SelectedValue == c_szServerWideCommand);
            // Only site-only commands get their SiteId set to the current site.
            if (!SelectedCmdItem.IsServerWideCmd)
                SelectedCmdItem.SiteId = GlobalProperties.cSiteID;
            try
            {
                SelectedCmdItem.Save(GlobalProperties.cUsertoken, GlobalProperties.cSiteID);
            }
            catch (Exception ex)
            {
                GlobalProperties.AddStartupAlert(this, "An error occurred while saving the command: " + ex.Message);
                return;
            }
        }

        BindCommandList();
        // Selects the saved command in the rebuilt list by its CmdId, or the first entry if it is
        // not there.
        ddlSiteCommands.SelectedIndex = ddlSiteCommands.Items.FindByValue(SelectedCmdItem.CmdId.ToString()) != null ? ddlSiteCommands.Items.IndexOf(ddlSiteCommands.Items.FindByValue(SelectedCmdItem.CmdId.ToString())) : 0;
        // After a create, SelectedSysCmdId is still 0, so this loads the new command. After an
        // edit the ids already match, so the call returns early.
        btnSelectCommand_Click(btnSaveCommand, EventArgs.Empty);
        GlobalProperties.AddStartupAlert(this, "Command saved successfully!");
    }

    /// <summary>
    /// Cancels view command, reverting to master MV
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void btnCancelCmd_Click(object sender, System.EventArgs e)
    {
        // Resets both the dropdown and the ViewState selection, so the next select starts fresh.
        // An ActiveViewIndex of -1 shows no view.
        ddlSiteCommands.SelectedIndex = 0;
        SelectedSysCmdId = 0;
        SelectedCmdItem = null;
        MV_Main.ActiveViewIndex = -1;
    }

    /// <summary>
    /// Occurs when the View Command view is activated.  Populates fields with information from
    ///  selected command.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void vwEditCommand_Activate(object sender, System.EventArgs e)
    {
        PopulateEditCommand();
    }

    protected void vwEditCommand_Deactivate(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Occurs when the Hidden delete button is clicked.  The delete button is wrapped with javascript
    /// that allows it to prompt; this actually contains the code to delete the command.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    /// <remarks></remarks>
    protected void btnDelCmdHid_Click(object sender, System.EventArgs e)
    {
        // The folder path is passed along with the id, matching the folder uploads are moved into.
        // The redirect then reloads the page with fresh ViewState.
        serverlib.Kiosks.SystemCommands.CmdItem.Delete(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, SelectedSysCmdId, Server.MapPath("~/data_transfer/dormero_lornetix_syscmd"));

        Response.Redirect("~/syscmdconfig.aspx");
    }

    /// <summary>
    /// Populates the command properties with the information from the selected command,
    ///  if the selected command is 0 (Create New) the fields will be sparse.
    /// </summary>
    /// <remarks></remarks>
    private void PopulateEditCommand()
    {
        // The scope list is rebuilt on each populate, so only server admins are offered the
        // server-wide option.
        ddlCommandScope.Items.Clear();
        ddlCommandScope.Items.Add(new ListItem("Current Site Only", c_szSiteOnlyCommand));
        if (AdminLevel == UserAdminLevel.Server)
            ddlCommandScope.Items.Add(new ListItem("All Sites on this Server", c_szServerWideCommand));
        // These defaults apply to new commands and stay in place when an existing command's values
        // cannot be selected.
        ddlExecuteType.SelectedValue = "cmd";
        ddlCommandScope.SelectedValue = c_szSiteOnlyCommand;

        rfvCmdDesc.Enabled = true;

        if (SelectedSysCmdId == 0)
        {
            SlickUpload1.Visible = true;
            uploadFileList.Visible = true;
            uploadResult.Visible = true;
            lblFilename.Visible = true;
            // Returning false stops the ordinary postback, and the upload submission performs the
            // save instead.
            btnSaveCommand.OnClientClick = "startUpload(); return false;";

            txtCmdDesc.Text = string.Empty;
        }
        else
        {
            uploadFileList.Visible = false;
            uploadResult.Visible = false;
            lblFilename.Visible = false;
            SlickUpload1.Visible = false;
            btnSaveCommand.OnClientClick = string.Empty;

            txtCmdDesc.Text = SelectedCmdItem.Description;
            ddlCommandScope.SelectedValue = (SelectedCmdItem.IsServerWideCmd ? c_szServerWideCommand : c_szSiteOnlyCommand);

            if (!string.IsNullOrEmpty(SelectedCmdItem.Command))
            {
                // Setting SelectedValue to a value that is not in the list throws. The error is
                // swallowed, so "cmd" stays selected.
                try
                {
                    ddlExecuteType.SelectedValue = SelectedCmdItem.Command;
                }
                catch
                {
                }
            }
        }
    }

    protected void SlickUpload1_UploadComplete(object sender, Krystalware.SlickUpload.Controls.UploadStatusEventArgs e)
    {   //We're gonna store the uploaded file in /data_transfer/dormero_lornetix_syscmd
        if (AdminLevel == UserAdminLevel.None) return;

        // Only the first uploaded file is used.
        Krystalware.SlickUpload.UploadedFile upfile = (Krystalware.SlickUpload.UploadedFile)e.UploadedFiles[0];

        string sourceFilename = upfile.LocationInfo["fileName"].ToString();
        // Without the temporary file there is nothing to move, so no command is created.
        if (!File.Exists(sourceFilename)) return;

        //Slickupload doesn't put the extension on the file, so we'll have to do that here
        string fn = upfile.LocationInfo["fileName"].ToString() + Path.GetExtension(upfile.ClientName);
        FileInfo uploadedfile = new FileInfo(fn);
        // The temporary file name keeps the client's extension, so temp file "abc123" uploaded as
        // "tool.exe" becomes "abc123.exe" in the target folder.
        string targetFilename = Server.MapPath("~/data_transfer/dormero_lornetix_syscmd") + "\\" + uploadedfile.Name;

        // File.Move throws if the target already exists.
        File.Move(sourceFilename, targetFilename);

        //For The User
        uploadResult.Text = "Upload Result: " + e.Status.State.ToString();
        if (e.Status.State == Krystalware.SlickUpload.Status.UploadState.Failed)
            uploadResult.Text = uploadResult.Text + ". Reason: " + e.Status.Reason;

        if (e.Status.State != Krystalware.SlickUpload.Status.UploadState.Failed)
        {   // No point in showing the filelist on errors
            uploadFileList.DataSource = e.UploadedFiles;
            uploadFileList.DataBind();
        }

        // Sender is null here, and the save runs whatever the reported upload state was.
        btnSaveCommand_Click(null, new btnSaveEventArgs(uploadedfile.Name));        
    }
}
