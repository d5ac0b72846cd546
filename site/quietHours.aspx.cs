/*
 * Lets a user view and edit the quiet-hours schedules of the current site, group, project or
 * kiosk. The schedule collection is cached in ViewState across postbacks, so adds and removes made
 * through the editor view change only that cached copy until Save All calls SaveSchedules. A row
 * click posts back as a GridView select, which loads that schedule into the editor control and
 * switches the MultiView. Save, delete and cancel then rebind the list and return to it. Cancel
 * All drops the cached copy so the next read builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using serverlib.Scheduling.QuietHours;
using serverlib.Scheduling;
using serverlib;

public partial class QuietHoursConfig : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	/// <summary>
	/// Built on first use and kept under one ViewState key, so every postback works on the same
	/// edited collection; assigning null clears the key, and the next get constructs a new object
	/// for the current mode.
	/// </summary>
	private QuietHoursBase cQuietHours
	{
		get
		{
			if (ViewState["QuietHoursConfig_cQuietHours"] as QuietHoursBase != null)
				return ViewState["QuietHoursConfig_cQuietHours"] as QuietHoursBase;

			QuietHoursBase _cQuietHours = null;
			// Each mode lists the schedules of its own level: site, group, project or kiosk.
			switch (GlobalProperties.cPageMode)
			{
				case GlobalProperties.PageModes.Site:
				// Unknown modes fall through to the site-level collection.
				default:
					_cQuietHours = new SiteQuietHours(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, GlobalProperties.cDBConn);
					break;
				case GlobalProperties.PageModes.Group:
					((lornetix)this.Master).SwitchleftNav_group();
					_cQuietHours = new GroupQuietHours(GlobalProperties.cUsertoken, GlobalProperties.cGroupID, GlobalProperties.cDBConn);
					break;
				case GlobalProperties.PageModes.Project:
					_cQuietHours = new ProjectQuietHours(GlobalProperties.cUsertoken, GlobalProperties.cProjectID, GlobalProperties.cDBConn);
					break;
				case GlobalProperties.PageModes.Kiosk:
					_cQuietHours = new KioskQuietHours(GlobalProperties.cUsertoken, GlobalProperties.cKioskID, GlobalProperties.cDBConn);
					break;
			}
			ViewState["QuietHoursConfig_cQuietHours"] = _cQuietHours;
			return _cQuietHours;
		}
		set { ViewState["QuietHoursConfig_cQuietHours"] = value; }
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		// The header style is set on every request, but the list is bound here only on the first
		// request; later rebinds happen in the button handlers.
		Panel rHeader = Master.FindControl("rightheader") as Panel;
		rHeader.CssClass = "rightheader_quiethours";

		if (!IsPostBack)
		{
			gvList.DataSource = cQuietHours;
			gvList.DataBind();

			switch (GlobalProperties.cPageMode)
			{
				case GlobalProperties.PageModes.Site:
				default:
					htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
					// The fallback case also points the return-to-menu control at the site menu.
					if (GlobalProperties.cPageMode != GlobalProperties.PageModes.Site)
						rtm.PageMode = GlobalProperties.PageModes.Site;
					break;
				case GlobalProperties.PageModes.Group:
					htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
					break;
				case GlobalProperties.PageModes.Project:
					htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
					break;
				case GlobalProperties.PageModes.Kiosk:
					htp.Text = GlobalProperties.GetKioskHeaderString();
					break;
			}
		}
	}

	protected override void Render(HtmlTextWriter writer)
	{
		foreach (GridViewRow row in gvList.Rows)
		{
			if (row.RowType == DataControlRowType.DataRow)
			{
				// Clicking anywhere on a data row posts back the GridView's Select command for
				// that row index, for example Select$2 for the third row, which raises
				// gvList_SelectedIndexChanged; the true argument registers the postback for event
				// validation, which ASP.NET allows only during rendering.
				row.Attributes.Add("onclick", ClientScript.GetPostBackClientHyperlink(gvList, "Select$" + row.RowIndex, true));
			}
		}

		base.Render(writer);
	}

	protected void gvList_SelectedIndexChanged(object sender, EventArgs e)
	{
		GridViewRow row = gvList.SelectedRow;

		HiddenField hfId = row.FindControl("hfId") as HiddenField;
		// The row's hidden field holds the schedule's Guid; the Guid constructor throws if the
		// value is not in Guid format.
		Guid id = new Guid(hfId.Value);

		Schedule schedule = cQuietHours[id];

		scSchedConf.Value = schedule.ToScheduleBase();
		mvMain.SetActiveView(vwSchConf);
	}

	protected void btnSaveSched_Click(object sender, EventArgs e)
	{
		Schedule schedule = Schedule.FromScheduleBase(scSchedConf.Value);
		// Changes only the ViewState copy; nothing reaches the database until Save All.
		cQuietHours.Add(schedule);
		// Reuses the cancel handler to clear the editor, rebind the list and show the list view.
		btnCancelSched_Click(sender, e);
	}

	protected void btnCancelSched_Click(object sender, EventArgs e)
	{
		scSchedConf.Value = null;

		gvList.DataSource = cQuietHours;
		gvList.DataBind();

		mvMain.SetActiveView(vwList);
	}

	protected void btnDeleteSched_Click(object sender, EventArgs e)
	{
		Schedule schedule = Schedule.FromScheduleBase(scSchedConf.Value);
		// Removal uses a schedule rebuilt from the editor's current value, not the selected row
		// itself.
		cQuietHours.Remove(schedule);
		btnCancelSched_Click(sender, e);
	}

	protected void btnSaveAll_Click(object sender, EventArgs e)
	{
		cQuietHours.SaveSchedules(GlobalProperties.cDBConn);
		btnCancelAll_Click(sender, e);
	}

	protected void btnCancelAll_Click(object sender, EventArgs e)
	{
		// Clearing the cache makes the getter on the next line build a new collection, which
		// discards any unsaved adds and removes.
		cQuietHours = null;

		gvList.DataSource = cQuietHours;
		gvList.DataBind();
	}

	protected void btnAddSchedule_Click(object sender, EventArgs e)
	{
		// A null value leaves the editor without an existing schedule, so saving from it adds a
		// new one.
		scSchedConf.Value = null;
		mvMain.SetActiveView(vwSchConf);
	}
}
