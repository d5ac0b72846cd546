/*
 * Lets a user queue server commands either for one kiosk or for every kiosk in a site, group or
 * project, with the scope taken from GlobalProperties.cPageMode. On first load the page fills the
 * command-type list for that scope. In kiosk mode only, it also loads the kiosk's command
 * collection into ViewState and shows it in a grid. The kiosk button handlers change that stored
 * collection, save it with the user token and rebind the grid. The other scopes push a single
 * command through the library utilities and never touch the collection.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using serverlib.Kiosks.ServerCommands;
using Infragistics.WebUI.WebDataInput;

public class server_cmd_mgmt : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	#region Controls
	protected ctrl_headertextpanel htp;
	protected CtrlReturnToMenu rtm;
	protected GridView gvList;
	protected Addons_DeviceManager_kbutton btnNew;
	protected Addons_DeviceManager_kbutton btnDelete;
	protected Panel pnlCommandList;
	protected Label lblPushHead;
	protected DropDownList ddlCommandType;
	protected WebDateTimeEdit wdteExecDate;
	protected DropDownList ddlTimeMode;
	protected Addons_DeviceManager_kbutton btnAdd;
	protected Addons_DeviceManager_kbutton btnCancel;
	protected Panel pnlAddNew;
	#endregion Controls

	#region Properties
	protected System.Web.Profile.DefaultProfile Profile
	{
		get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
	}

	protected new ASP.global_asax ApplicationInstance
	{
		get
		{
			return (ASP.global_asax)this.Context.ApplicationInstance;
		}
	}

	/// <summary>
	/// Kept in ViewState so the loaded commands survive postbacks without reloading. It is set only
	/// in kiosk mode and stays null otherwise, so callers check the mode first.
	/// </summary>
	private ServerCommandCollection CurrentCollection
	{
		get { return ViewState["CurrentCollection"] as ServerCommandCollection; }
		set { ViewState["CurrentCollection"] = value; }
	}
	#endregion Properties

	#region Page Events
	protected void Page_Load(object sender, EventArgs e)
    {
		Panel p = (Panel)Master.FindControl("rightheader");
		p.CssClass = "rightheader_servercommandmgmt";

		// First request only; on postbacks the control values, panel visibility and collection
		// come back from view state.
		if (!this.IsPostBack)
		{
			wdteExecDate.Date = DateTime.Now;

			// Limits the date picker to the range the library reports.
			wdteExecDate.MinValue = serverlib.Globals.GetEpochMin();
			wdteExecDate.MaxValue = serverlib.Globals.GetEpochMax();

			this.BindCommandTypes();

			// Client check before the postback: when the selected command value equals 10, which
			// the prompt calls a device wipe, the user must type their user name. An empty,
			// cancelled or mismatched entry, compared case-insensitively, returns false and stops
			// the click. The name is JavaScript-encoded before it goes into the single-quoted
			// literal.
			this.btnAdd.OnClientClick = string.Format(
				"var wipeconfddl = document.getElementById('{0}'); if (wipeconfddl.options[wipeconfddl.selectedIndex].value == '{1}') {{ var wipeconfusr = prompt('Are you sure that you want issue a device wipe command?  This is irreversible.  Please type your DormeRo Server user name below to confirm.'); if (!wipeconfusr || wipeconfusr.toUpperCase() !== '{2}'.toUpperCase()) return false; }}",
				ddlCommandType.ClientID,
				10,
				HttpUtility.JavaScriptStringEncode(GlobalProperties.cUsertoken.UserName));

			// Site, group and project modes show only the add form with no cancel, since no
			// per-kiosk list is kept. Kiosk mode shows the list and hides the form until New is
			// pressed.
			switch (GlobalProperties.cPageMode)
			{
				case GlobalProperties.PageModes.Site:
					this.htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));

					this.pnlCommandList.Visible = false;
					this.pnlAddNew.Visible = true;
					this.btnCancel.Visible = false;

					break;

				case GlobalProperties.PageModes.Group:
					lornetix k = (lornetix)this.Master;
					k.SwitchleftNav_group();

					this.htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));

					this.pnlCommandList.Visible = false;
					this.pnlAddNew.Visible = true;
					this.btnCancel.Visible = false;

					break;

				case GlobalProperties.PageModes.Project:
					this.htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));

					this.pnlCommandList.Visible = false;
					this.pnlAddNew.Visible = true;
					this.btnCancel.Visible = false;

					break;

				case GlobalProperties.PageModes.Kiosk:
					this.htp.Text = GlobalProperties.GetKioskHeaderString();

					this.CurrentCollection = new ServerCommandCollection(GlobalProperties.cSelectedKioskID);

					this.BindGrid();

					this.pnlCommandList.Visible = true;
					this.pnlAddNew.Visible = false;
					this.btnCancel.Visible = true;

					this.lblPushHead.Text = "<h2>Create New Server Command</h2><br />";
					break;
			}
		}
	}
	#endregion Events

	#region Methods

	/// <summary>
	/// Sorting before binding fixes the row order; the indexes that Delete reads from the rows are
	/// positions in this sorted collection.
	/// </summary>
	private void BindGrid()
	{
		if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Kiosk)
			return;

		this.CurrentCollection.Sort();

		this.gvList.DataSource = this.CurrentCollection;
		this.gvList.DataBind();
	}

	/// <summary>
	/// Each scope asks the library for the commands allowed there, converts the array to a table
	/// and binds its Name and Value columns. The value later becomes the ServerCommandValues used
	/// by the add handler.
	/// </summary>
	private void BindCommandTypes()
	{
		this.ddlCommandType.Items.Clear();
		this.ddlCommandType.DataTextField = "Name";
		this.ddlCommandType.DataValueField = "Value";

		switch (GlobalProperties.cPageMode)
		{
			case GlobalProperties.PageModes.Site:			// Site support...
				this.ddlCommandType.DataSource = serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesDTFromArray(serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesForSite(GlobalProperties.cSiteID, false, GlobalProperties.cDBConn));
				break;
			case GlobalProperties.PageModes.Group:			// Group support...
				this.ddlCommandType.DataSource = serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesDTFromArray(serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesForGroup(GlobalProperties.cGroupID, false, GlobalProperties.cDBConn));
				break;
			case GlobalProperties.PageModes.Project:		// Project support...
				this.ddlCommandType.DataSource = serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesDTFromArray(serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesForProject(GlobalProperties.cProjectID, false, GlobalProperties.cDBConn));
				break;
			case GlobalProperties.PageModes.Kiosk:			// Kiosk support...
				
				this.ddlCommandType.DataSource = serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesDTFromArray(serverlib.Kiosks.ServerCommands.Utilities.GetServerCommandValuesForKiosk(GlobalProperties.cKioskID, false, GlobalProperties.cDBConn));
				break;
		}

		this.ddlCommandType.DataBind();
	}

	#endregion Methods

	#region Buttons

	protected void btnSelAll_Click(object sender, EventArgs e)
	{
		// Flips the header box and copies its new state to every row, so a second press clears all
		// selections.
		CheckBox chk = this.gvList.HeaderRow.FindControl("chkSelAll") as CheckBox;
		chk.Checked = !chk.Checked;

		for (int i = 0; i < this.gvList.Rows.Count; i++)
		{
			CheckBox chkRow = this.gvList.Rows[i].FindControl("chkCmdSel") as CheckBox;
			chkRow.Checked = chk.Checked;
		}
	}

	protected void btnDelete_Click(object sender, EventArgs e)
	{

		List<int> DelList = new List<int>();

		foreach (GridViewRow Row in this.gvList.Rows)
		{
			if (Row.RowType == DataControlRowType.DataRow)
			{
				CheckBox chk = Row.FindControl("chkCmdSel") as CheckBox;

				if (chk.Checked)
				{
					HiddenField hf = Row.FindControl("hfIdx") as HiddenField;
					DelList.Add(Convert.ToInt32(hf.Value));
				}
			}
		}

		// Sorting ascending and removing from the end keeps the remaining indexes valid. With rows
		// 1 and 3 selected, 3 goes first; removing 1 first would shift the old row 3 to 2 and
		// delete the wrong command.
		DelList.Sort();

		for (int i = DelList.Count - 1; i >= 0; i--)
			this.CurrentCollection.RemoveAt(DelList[i]);

		// Saves even when nothing was selected, then rebinds so the rows carry the new indexes.
		this.CurrentCollection.Save(GlobalProperties.cUsertoken);
		this.BindGrid();
	}

	protected void btnNew_Click(object sender, EventArgs e)
	{
		this.ddlCommandType.SelectedIndex = 0;
		// Index 1 is the default time option; index 0 means run now, as read in btnAdd_Click.
		this.ddlTimeMode.SelectedIndex = 1;
		this.wdteExecDate.Date = DateTime.Now;

		this.pnlAddNew.Visible = true;
	}

	protected void btnAdd_Click(object sender, EventArgs e)
	{
		// SelectedValue holds the integer bound from the Value column.
		ServerCommandValues newValue = (ServerCommandValues)Convert.ToInt32(this.ddlCommandType.SelectedValue);
		DateTime runDate = this.wdteExecDate.Date;
		bool runNow = this.ddlTimeMode.SelectedIndex == 0;

		string strAlert = null;

		// Non-kiosk modes push straight through the utilities; only kiosk mode edits the stored
		// collection, saves it and hides the form.
		switch (GlobalProperties.cPageMode)
		{
			case GlobalProperties.PageModes.Site:
				serverlib.Kiosks.ServerCommands.Utilities.PushCommandToSite(GlobalProperties.cSiteID, newValue, runDate, runNow, GlobalProperties.cUsertoken);
				strAlert = "Command successfully queued for all kiosks in this site.";
				break;
			case GlobalProperties.PageModes.Group:
				serverlib.Kiosks.ServerCommands.Utilities.PushCommandToGroup(GlobalProperties.cGroupID, newValue, runDate, runNow, GlobalProperties.cUsertoken);
				strAlert = "Command successfully queued for all kiosks in this group.";
				break;
			case GlobalProperties.PageModes.Project:
				serverlib.Kiosks.ServerCommands.Utilities.PushCommandToProject(GlobalProperties.cProjectID, newValue, runDate, runNow, GlobalProperties.cUsertoken);
				strAlert = "Command successfully queued for all kiosks in this project.";
				break;
			case GlobalProperties.PageModes.Kiosk:
				this.CurrentCollection.Add(newValue, runDate, runNow);
				this.CurrentCollection.Save(GlobalProperties.cUsertoken);

				this.pnlAddNew.Visible = false;

				this.BindGrid();

				strAlert = "Command successfully queued.";
				break;
		}
		
		// Resets the form to the same defaults as New and Cancel.
		this.ddlCommandType.SelectedIndex = 0;
		this.ddlTimeMode.SelectedIndex = 1;
		this.wdteExecDate.Date = DateTime.Now;

		// strAlert stays null if the mode matches none of the four cases.
		GlobalProperties.AddStartupAlert(this, strAlert);
	}

	protected void btnCancel_Click(object sender, EventArgs e)
	{
		// Hides the form without saving; the collection is unchanged.
		this.pnlAddNew.Visible = false;
		this.ddlCommandType.SelectedIndex = 0;
		this.ddlTimeMode.SelectedIndex = 1;
		this.wdteExecDate.Date = DateTime.Now;
	}

	#endregion Methods
}
