/*
 * Lets a user view and edit failure alert settings for the scope named by the current page mode:
 * site, project, group or kiosk. On first load it builds a FailureMgr for that scope and keeps it
 * in ViewState across postbacks. It also fills the header and warning text and binds the manager's
 * summary table to the grid. Save copies each row's chosen status and threshold into the manager,
 * commits them, re-evaluates the kiosks at that level, then rebuilds the manager and rebinds.
 * Reset restores defaults and follows the same sequence.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using serverlib;
using CS_Utility_Lib;
using FailureMgr = serverlib.FailureMgr;
using FenmeVan;

public partial class failuremgr : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
	/// <summary>
	/// Header panel; Page_Load writes markup into its Text, so values placed there are HTML-encoded
	/// first.
	/// </summary>
	protected ctrl_headertextpanel htp;
	protected System.Web.UI.WebControls.Label lbl_title;
	protected System.Web.UI.WebControls.LinkButton lb_returntokioskmenu;
	protected System.Web.UI.WebControls.LinkButton lb_returntoprojmenu;
	protected System.Web.UI.WebControls.LinkButton lb_returntogrpmenu;
	protected System.Web.UI.WebControls.LinkButton lb_returntositemenu;
	protected System.Web.UI.WebControls.Label MacroMessage;
	protected System.Web.UI.WebControls.GridView gvFailItems;
	protected Addons_DeviceManager_kbutton btnSave;
	protected Addons_DeviceManager_kbutton btnResetDefaults;

	/// <summary>
	/// Gets the profile.
	/// </summary>
	/// <value>
	/// The profile.
	/// </value>
	protected new System.Web.Profile.DefaultProfile Profile {
		get {
			// Hides the base Profile with the default profile type, cast from the request context.
			return (System.Web.Profile.DefaultProfile)this.Context.Profile;
		}
	}


	/// <summary>
	/// Gets the application instance.
	/// </summary>
	/// <value>
	/// The application instance.
	/// </value>
	protected new global::ASP.global_asax ApplicationInstance {
		get {
			return (global::ASP.global_asax)this.Context.ApplicationInstance;
		}
	}


	#region Properties
	// Init in Page_Load
	private serverlib.FailureMgr.FailureMgr CurrFailMgr
	{
		get
		{
			// Yields null when ViewState is empty or holds another type, so any use before
			// SetCurrFailMgr has run on a first load would fail.
			if (ViewState["CurrFailMgr"] == null || ViewState["CurrFailMgr"].GetType() != typeof(serverlib.FailureMgr.FailureMgr))
				return null;
			return (serverlib.FailureMgr.FailureMgr)ViewState["CurrFailMgr"];
		}
		set
		{
			// ViewState carries the manager, with its edited values, to the next postback, so the
			// stored type must be serializable.
			ViewState["CurrFailMgr"] = value;
		}
	}
	/// <summary>
	/// Picks the alert level and matching id from the page mode; for a mode not listed here the
	/// stored manager is left unchanged.
	/// </summary>
	private void SetCurrFailMgr()
	{

		switch (GlobalProperties.cPageMode)
		{
			case GlobalProperties.PageModes.Site:

				CurrFailMgr = new serverlib.FailureMgr.FailureMgr(serverlib.FailureMgr.FailureAlertLevel.Site, GlobalProperties.cSiteID);
				break;

			case GlobalProperties.PageModes.Project:

				CurrFailMgr = new serverlib.FailureMgr.FailureMgr(serverlib.FailureMgr.FailureAlertLevel.Project, GlobalProperties.cProjectID);
				break;

			case GlobalProperties.PageModes.Group:
				// Group mode also switches the master page's left navigation to its group layout.
				lornetix master = (lornetix)Master;
				master.SwitchleftNav_group();
				CurrFailMgr = new serverlib.FailureMgr.FailureMgr(serverlib.FailureMgr.FailureAlertLevel.Group, GlobalProperties.cGroupID);
				break;

			case GlobalProperties.PageModes.Kiosk:
				CurrFailMgr = new serverlib.FailureMgr.FailureMgr(serverlib.FailureMgr.FailureAlertLevel.Kiosk, GlobalProperties.cSelectedKioskID);
				break;

		}

	}
	#endregion

	#region Event Handlers

	/// <summary>
	/// The header CSS class is set on every request; the rest runs only on the first load because
	/// the controls and manager keep their state in ViewState.
	/// </summary>
	protected void Page_Load(object sender, System.EventArgs e) {

		System.Web.UI.WebControls.Panel tempPanel = ((System.Web.UI.WebControls.Panel)Master.FindControl("rightheader"));
		tempPanel.CssClass = "rightheader_failuremgr";

		if (!IsPostBack)
		{
			switch (GlobalProperties.cPageMode)
			{
				case GlobalProperties.PageModes.Kiosk:
					lb_returntokioskmenu.Visible = true;
					// Only kiosk mode hides the macro warning, since its changes touch a single
					// kiosk.
					htp.Text = GlobalProperties.GetKioskHeaderString();
					htp.Text += @"<div class='desc'>Modifies Alerts specific to this kiosk.</div>";
					MacroMessage.Visible = false;
					break;

				case GlobalProperties.PageModes.Project:

					lb_returntoprojmenu.Visible = true;
					htp.Text = @"<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
					htp.Text += @"<div class='desc'>Modifies Alerts for any Kiosk in this Project.</div>";
					MacroMessage.Visible = true;
					break;

				case GlobalProperties.PageModes.Site:

					lb_returntositemenu.Visible = true;
					htp.Text = @"<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
					htp.Text += @"<div class='desc'>Modifies Alerts for any Kiosk in this Site.</div>";
					MacroMessage.Visible = true;
					break;

				case GlobalProperties.PageModes.Group:

					lb_returntogrpmenu.Visible = true;

					htp.Text = @"<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
					htp.Text += @"<div class='desc'>Modifies Alerts for any Kiosk in this Group.</div>";
					MacroMessage.Visible = true;
					break;

			}

			// Must run before the message below, which reads the manager's level and affected
			// kiosk count.
			SetCurrFailMgr();

			MacroMessage.ForeColor = System.Drawing.Color.Red;
			// With the count at 12, for example, the text reads "... (12 kiosks). ..."; the
			// level's string value is lower-cased to fit the sentence.
			MacroMessage.Text =
				"Note: This macro utility will make mass-changes to all kiosks in this " +
				StringEnum.GetStringValue(CurrFailMgr.fal).ToLower() +
				" (" +
				CurrFailMgr.GetAffectedKioskCount().ToString() +
				" kiosks). " +
				"If you would rather edit settings for an individual kiosk, select that kiosk and enter the failure alert manager.";

			BindFailGrid();
		}
	}

	/// <summary>
	/// Shared by all four return links; the target comes from the page mode, not from which link
	/// was clicked.
	/// </summary>
	protected void lb_returntomenu_Click(object sender, EventArgs e) {
		switch (GlobalProperties.cPageMode) {

			case GlobalProperties.PageModes.Site:
				Response.Redirect("~/sitemgmt.aspx");
				break;
			case GlobalProperties.PageModes.Project:

				Response.Redirect("~/projectmgmt.aspx");
				break;
			case GlobalProperties.PageModes.Group:
				Response.Redirect("~/groupview.aspx");
				break;
			case GlobalProperties.PageModes.Kiosk:
				Response.Redirect("~/kioskmgmt.aspx");
				break;
		}
	}

	#endregion

	#region Methods
	/// <summary>
	/// The summary table's rows drive gvFailItems_RowDataBound, which treats rows without a kiosk
	/// id as group headings.
	/// </summary>
	private void BindFailGrid() {
		// Set the data source
		gvFailItems.DataSource = this.CurrFailMgr.GetSummaryDT();

		// Bind
		gvFailItems.DataBind();
	}

	/// <summary>
	/// Records again the status of each kiosk the settings cover whose failures, under the
	/// thresholds and statuses now saved, give another status than the one last recorded.
	/// </summary>
	private void ReEvaluateCurrentStatus() {
		// One connection is reused for every kiosk and passed by reference to the load and
		// re-evaluate calls.
		OdbcConnection conn = (OdbcConnection)GlobalProperties.cDBConn;
		DatabaseTypes dbType = (DatabaseTypes)serverlib.Database.Settings.DataBaseType;
		// For each kiosk at this level, its fail types are loaded from the database and
		// re-evaluated against its current recorded status.
		foreach (int kioskId in CurrFailMgr.GetIntArrayOfKiosksForFailAlertLevel())
		{
			FailTypeCollection ftc = new FailTypeCollection(kioskId);
			ftc.Load(ref conn, dbType);
			ftc.ReEvaluate(ref conn, dbType, (KioskStatuses)serverlib.Kiosks.UtilityFunctions.GetCurrentKioskStatus(kioskId, conn));
		}
	}
	#endregion

	#region Grid Events
	protected void gvFailItems_RowDataBound(Object sender, GridViewRowEventArgs e) {
		// Header, footer and pager rows carry no data item and are left alone.
		if (e.Row.RowType != DataControlRowType.DataRow)
			return;

		// if group description row.. span it over the whole row
		if (((System.Data.DataRowView)e.Row.DataItem)["failalert_kiosk_id"] == null || ((System.Data.DataRowView)e.Row.DataItem)["failalert_kiosk_id"] == DBNull.Value)
		{
			// Replace the cell with a clean sheet control
			e.Row.Attributes.Add("onmouseover", "this.style.cursor='default';");
			// The cell count is captured before clearing, so the single replacement cell can span
			// every column of the heading row.
			int numCellCount = e.Row.Cells.Count;
			e.Row.Cells.Clear();

			e.Row.Cells.Add(new TableCell());
			e.Row.Cells[0].ColumnSpan = numCellCount;
			e.Row.Cells[0].Attributes.Add("align", "left");

			e.Row.Cells[0].BackColor = System.Drawing.Color.FromArgb(206, 218, 217);

			e.Row.Cells[0].Text = ((System.Data.DataRowView)e.Row.DataItem)["fail_group_desc"].ToString();

			return;
		}

		// Pre-Select the correct value
		DropDownList tempDDL = (DropDownList)e.Row.FindControl("ddlNewStatus");

		// If no item matches the stored status, FindByValue gives null, IndexOf gives -1 and the
		// list is left with no selection.
		tempDDL.SelectedIndex = tempDDL.Items.IndexOf(tempDDL.Items.FindByValue(((System.Data.DataRowView)e.Row.DataItem)["event_newstatus"].ToString()));

		// Add a tool-tip
		e.Row.Cells[0].Attributes.Add("onmouseover", "ShowTooltip('" + ((System.Data.DataRowView)e.Row.DataItem)["failtype_desc_full"].ToString().Replace("'", "\\'") + "','300','#F3F3F3');");
		// Pairs with the mouse-over tooltip, whose description has single quotes backslash-escaped
		// so it stays inside the quoted script argument.
		e.Row.Cells[0].Attributes.Add("onmouseout", "HideTooltip();");

	}

	protected void btnSave_Click(object sender, System.EventArgs e) {
		// Only rows whose hidden item id is numeric are written back; other rows are skipped.
		for (int i = 0; i < gvFailItems.Rows.Count; i++)
		{
			if (Utils.IsNumeric(((HiddenField)gvFailItems.Rows[i].FindControl("hfItemId")).Value))
			{
				int numItemId = Convert.ToInt32(((HiddenField)gvFailItems.Rows[i].FindControl("hfItemId")).Value);

				int numNewStatus = Convert.ToInt32(((DropDownList)gvFailItems.Rows[i].FindControl("ddlNewStatus")).SelectedValue);

				// Get the threshold value for this alert
				int threshold = Convert.ToInt32(((HiddenField)gvFailItems.Rows[i].FindControl("hfThreshold")).Value);

				// The threshold starts from the hidden stored value and is replaced only if the
				// edit box holds a number; a blank box with hidden 5 keeps 5.
				if (Utils.IsNumeric(((Infragistics.WebUI.WebDataInput.WebTextEdit)gvFailItems.Rows[i].FindControl("numThreshold")).Value.ToString()))
					threshold = ((Infragistics.WebUI.WebDataInput.WebNumericEdit)gvFailItems.Rows[i].FindControl("numThreshold")).ValueInt;


				// Update

				CurrFailMgr[numItemId].EventNewStatus = (FailureMgr.FailStatusType)numNewStatus;

				// Hard-occurrence items keep their count; only their new status is taken from the
				// row.
				if (!CurrFailMgr[numItemId].IsHardOccur)
					CurrFailMgr[numItemId].OccurCount = threshold;
			}
		}

		// Changes are committed before re-evaluation so kiosk statuses are judged against the
		// saved values.
		CurrFailMgr.CommitData(GlobalProperties.cUsertoken);

		// Update the current status now, to prevent lag
		ReEvaluateCurrentStatus();

		// Refresh
		SetCurrFailMgr();

		// Now bind the grid
		BindFailGrid();
	}

	/// <summary>
	/// Restores this scope's defaults under the current user's token, replacing whatever the grid
	/// shows.
	/// </summary>
	protected void btnResetDefaults_Click(object sender, System.EventArgs e) {
		// Revert the fail items down to default values
		CurrFailMgr.RestoreDefaults(GlobalProperties.cUsertoken);

		// Re-evaluates after the restore, then replaces the ViewState copy with a fresh manager
		// for the same scope and rebinds, so the grid shows the defaults.
		ReEvaluateCurrentStatus();

		// Refresh
		SetCurrFailMgr();

		// Rebind
		BindFailGrid();
	}

	#endregion;
}
