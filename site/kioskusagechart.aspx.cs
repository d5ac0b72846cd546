/*
 * Builds a kiosk usage bar chart for the current site, group, project or single kiosk over a
 * chosen date range. On first load it sets the date pickers to the last seven days and restores
 * the report mode, time mode and kiosk selection saved under user-token keys built from the kiosk
 * picker's page mode and container id. Running the report fetches a DataTable from the report
 * library, keeps it in ViewState, binds it to Chart1 and saves the current choices back. The CSV
 * button reuses that stored table, so it only produces output after a run on an earlier request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ASP;
using System.Web.UI.DataVisualization.Charting;
using CS_Utility_Lib.Database;

public class KioskUsageChart : System.Web.UI.Page
{
	#region Class Constants

	/// <summary>
	/// Put in front of every chart title format in RunReport.
	/// </summary>
	const string TITLEOFFSETSPACE = "  ";

	#endregion

	#region Controls

	protected ctrl_headertextpanel htp;
	protected CtrlReturnToMenu rtm;
	protected includes_CtrlDatePicker dpStartDate;
	protected includes_CtrlDatePicker dpEndDate;
	protected includes_CtrlKioskPicker_CtrlKioskPicker kpSelectedKiosks;
	protected Addons_DeviceManager_kbutton btnRunReport;
	protected Addons_DeviceManager_kbutton btnGetCSV;
	protected System.Web.UI.WebControls.DropDownList ddlTimeMode;
	protected System.Web.UI.WebControls.DropDownList ddlReportMode;
	protected System.Web.UI.DataVisualization.Charting.Chart Chart1;
	protected System.Web.UI.WebControls.GridView gvData;
	protected System.Web.UI.WebControls.Panel pnlData;

	#endregion

	#region Properties

	public new lornetix Master
	{
		get { return (lornetix)base.Master; }
	}


	/// <summary>
	/// Carried in the page's view state so the table from a run is still there on the later
	/// postback from the CSV button; null until the first run.
	/// </summary>
	DataTable cReportData
	{
		get { return ViewState["KioskUsageChart_cReportData"] as DataTable; }
		set { ViewState["KioskUsageChart_cReportData"] = value; }
	}



	/// <summary>
	/// Each page mode and container id gets its own key, so each context remembers its own
	/// selection. The getter splits on commas, so "3,7,12" gives {3, 7, 12}; a missing or empty
	/// value gives an empty array, and int.Parse throws on any token that is not an integer.
	/// </summary>
	private int[] lastSelectedKiosks
	{
		get
		{
			string name = string.Format("KioskUsageChart_lastSelectedKiosks_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			string stringOfKiosks = GlobalProperties.cUsertoken[name];

			if (string.IsNullOrEmpty(stringOfKiosks))
			{
				return new int[0];
			}

			string[] tokens = stringOfKiosks.Split(',');
			int[] kiosks = new int[tokens.Length];

			for (int x = 0; x < tokens.Length; x++)
			{
				kiosks[x] = int.Parse(tokens[x]);
			}

			return kiosks;
		}
		set
		{
			string name = string.Format("KioskUsageChart_lastSelectedKiosks_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			GlobalProperties.cUsertoken[name] = serverlib.Database.UtilityFunctions.ConvertIntArrayToCS(value);
		}
	}

	/// <summary>
	/// Falls back to index 0 when the stored text is missing, not an integer or outside the
	/// dropdown's items. With three items, a stored "5" gives 0. The index must match the cases in
	/// RunReport.
	/// </summary>
	private int lastReportMode
	{
		get
		{
			string name = string.Format("KioskUsageChart_lastReportMode_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			string stringOfReportMode = GlobalProperties.cUsertoken[name];

			if (string.IsNullOrEmpty(stringOfReportMode))
			{
				return 0;
			}

			int reportMode;

			if (!int.TryParse(stringOfReportMode, out reportMode))
			{
				return 0;
			}

			if (reportMode < 0 || reportMode > ddlReportMode.Items.Count - 1)
			{
				return 0;
			}

			return reportMode;
		}
		set
		{
			string name = string.Format("KioskUsageChart_lastReportMode_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			GlobalProperties.cUsertoken[name] = value.ToString();
		}
	}

	/// <summary>
	/// Falls back to the first item's value when nothing is stored or the stored value is no longer
	/// in the list. This keeps the SelectedValue assignment in Page_Load from getting a value the
	/// list lacks, which ASP.NET rejects with an exception.
	/// </summary>
	private string lastTimeMode
	{
		get
		{
			string name = string.Format("KioskUsageChart_lastTimeMode_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			string stringOfTimeMode = GlobalProperties.cUsertoken[name];

			if (string.IsNullOrEmpty(stringOfTimeMode))
			{
				return ddlTimeMode.Items[0].Value;
			}

			System.Web.UI.WebControls.ListItem foundLI = ddlTimeMode.Items.FindByValue(stringOfTimeMode);

			if (foundLI == null)
			{
				return ddlTimeMode.Items[0].Value;
			}

			return foundLI.Value;
		}
		set
		{
			string name = string.Format("KioskUsageChart_lastTimeMode_{0}_{1}",
													(int)kpSelectedKiosks.cPageMode,
													kpSelectedKiosks.cContainerId);

			GlobalProperties.cUsertoken[name] = value;
		}
	}
	#endregion

	#region Event Handlers

	protected void Page_Load(object sender, EventArgs e)
	{
		Panel rightHeader = (Panel)Master.FindControl("rightheader");
		rightHeader.CssClass = "rightheader_kioskusagechart";
		Master.LeftNavHidden = true;

		// Defaults and restored choices are applied only on the first request, so postbacks keep
		// what the user changed.
		if (!this.IsPostBack)
		{
			// With today as the 10th, the range runs from the 3rd to the 10th.
			dpStartDate.Value = DateTime.Today.AddDays(-7);
			dpEndDate.Value = DateTime.Today;

			ddlReportMode.SelectedIndex = lastReportMode;
			ddlTimeMode.SelectedValue = lastTimeMode;
			kpSelectedKiosks.SelectedIds = lastSelectedKiosks;


			switch (GlobalProperties.cPageMode)
			{
				case GlobalProperties.PageModes.Site:
					htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID,
																																		GlobalProperties.cDBConn));
					break;
				case GlobalProperties.PageModes.Group:
					htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID,
																																		GlobalProperties.cDBConn));
					break;
				case GlobalProperties.PageModes.Project:
					htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID,
																																		   GlobalProperties.cDBConn));
					break;
				case GlobalProperties.PageModes.Kiosk:
					htp.Text = "<b>Kiosk: </b>" + serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(GlobalProperties.cSelectedKioskID,
																																		GlobalProperties.cDBConn);
					break;
			}
		}

		// Registered on every load, postbacks included, because startup scripts are not carried
		// over between requests. The handler cancels the run button's click when the picker
		// reports no selected kiosks. Doubled braces are literal braces for string.Format.
		string script = string.Format("$('#{0}').click(function() {{ var mycountofstuff = CtrlKioskPickerGetSelectedCount('#{1}'); if (mycountofstuff > 0) return true; alert('You must select at least one kiosk to run this report.'); return false; }});", btnRunReport.GetInnerButtonClientId(), kpSelectedKiosks.ClientID);

		ClientScript.RegisterStartupScript(typeof(string), "KioskUsageChart_InitScript", script, true);
	}

	/// <summary>
	/// The raw rows are shown in the grid only when the application runs with debugging enabled.
	/// </summary>
	protected void btnRunReport_Click(object sender, EventArgs e)
	{
		RunReport();

		if (HttpContext.Current.IsDebuggingEnabled)
		{
			gvData.DataSource = cReportData;
			gvData.DataBind();
			pnlData.Visible = true;
		}
	}
	#endregion

	#region Utility Functions

	private void RunReport()
	{
		// Kiosk mode passes cKioskID and no picker selection. The other modes pass the picker's
		// SelectedIds together with their own site, group or project id.
		switch (GlobalProperties.cPageMode)
		{
			// The time mode dropdown's value must be an integer, because it is parsed and cast to
			// KioskTimezoneType.
			case GlobalProperties.PageModes.Site:
				cReportData = serverlib.Reports.KioskUsageChart.KioskUsageChart.GetSiteReport(GlobalProperties.cUsertoken,
																																			GlobalProperties.cSiteID,
																																			kpSelectedKiosks.SelectedIds,
																																			dpStartDate.Value,
																																			dpEndDate.Value,
																																			(serverlib.Reports.KioskTimezoneType)(int.Parse(ddlTimeMode.SelectedValue)),
																																			GlobalProperties.cDBConn);
				break;

			case GlobalProperties.PageModes.Group:
				cReportData = serverlib.Reports.KioskUsageChart.KioskUsageChart.GetGroupReport(GlobalProperties.cUsertoken,
																																			GlobalProperties.cGroupID,
																																			kpSelectedKiosks.SelectedIds,
																																			dpStartDate.Value,
																																			dpEndDate.Value,
																																			(serverlib.Reports.KioskTimezoneType)(int.Parse(ddlTimeMode.SelectedValue)),
																																			GlobalProperties.cDBConn);
				break;
			case GlobalProperties.PageModes.Project:
				cReportData = serverlib.Reports.KioskUsageChart.KioskUsageChart.GetProjectReport(GlobalProperties.cUsertoken,
																																			GlobalProperties.cProjectID,
																																			kpSelectedKiosks.SelectedIds,
																																			dpStartDate.Value,
																																			dpEndDate.Value,
																																			(serverlib.Reports.KioskTimezoneType)(int.Parse(ddlTimeMode.SelectedValue)),
																																			GlobalProperties.cDBConn);
				break;
			case GlobalProperties.PageModes.Kiosk:
				cReportData = serverlib.Reports.KioskUsageChart.KioskUsageChart.GetKioskReport(GlobalProperties.cUsertoken,
																																			GlobalProperties.cKioskID,
																																			dpStartDate.Value,
																																			dpEndDate.Value,
																																			(serverlib.Reports.KioskTimezoneType)(int.Parse(ddlTimeMode.SelectedValue)),
																																			GlobalProperties.cDBConn);
				break;
			default:
				throw new Exception("Invalid page mode.");
		}

		// Expression column used as the chart's X value. A row with kiosk_name "Lobby" and
		// unit_name "A" yields "Lobby :: A". Both source columns must exist in the returned table.
		cReportData.Columns.Add("KioskName", typeof (string), "kiosk_name + ' :: ' + unit_name");

		string valueColumn, seriesTitle, titleIntro;
		// The selected index picks the value column, axis title and title format, so the
		// dropdown's item order must match these three cases.
		switch (ddlReportMode.SelectedIndex)
		{
			case 0: valueColumn = "session_count"; seriesTitle = "Session Count"; titleIntro = TITLEOFFSETSPACE + "Total Session Count - {0} to {1}"; break;
			case 1: valueColumn = "page_count"; seriesTitle = "Page Count"; titleIntro = TITLEOFFSETSPACE + "Total Page Count - {0} to {1}"; break;
			case 2: valueColumn = "session_time_hours"; seriesTitle = "Active Hours"; titleIntro = TITLEOFFSETSPACE + "Total Session Time - {0} to {1}"; break;
			default: throw new Exception("Invalid report mode.");
		}

		btnGetCSV.Visible = true;
		Chart1.Visible = true;
		// Binds one point per row of the default view, with KioskName on the X axis and the chosen
		// count or hours column as the Y value.
		Chart1.Series["Series1"].Points.DataBind(cReportData.DefaultView, "KioskName", valueColumn, null);
		Chart1.ChartAreas["ChartArea1"].AxisY.Title = seriesTitle;
		// Fills {0} and {1} of the title format with the start and end dates in short date form.
		Chart1.Titles["Title1"].Text = string.Format(titleIntro, dpStartDate.Value.ToShortDateString(), dpEndDate.Value.ToShortDateString());

		// Choices are saved only after the chart is built, so a run that throws earlier leaves the
		// stored choices unchanged.
		lastReportMode = ddlReportMode.SelectedIndex;
		lastTimeMode = ddlTimeMode.SelectedValue;
		lastSelectedKiosks = kpSelectedKiosks.SelectedIds;
	}

	#endregion

	/// <summary>
	/// Streams the stored report table as a CSV download. Without a prior run it returns and the
	/// page renders normally. Response.End stops the request so no page markup is appended to the
	/// file.
	/// </summary>
	protected void btnGetCSV_Click(object sender, EventArgs e)
	{
		if (cReportData == null)
		{
			return;
		}

		Response.Clear();
		Response.Buffer = true;
		Response.ContentType = "application/vnd.ms-excel";
		Response.AddHeader("Content-Disposition", "attachment;filename=SessionStats.csv");
		Response.Charset = "";

		string csvString = CS_Utility_Lib.Database.Utils.DatatableToCSV(cReportData, true);

		Response.Output.Write(csvString);
		Response.End();
	}
}
