using System;
using System.Data;            
using System.Web.UI.WebControls;

using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

using serverlib.Reports;
using serverlib.Kiosks;

using Infragistics.WebUI.UltraWebChart;
using serverlib.Reports.KioskHeartbeats;

public partial class kiosk_heartbeat_det_chart : System.Web.UI.Page
{
	public enum ReportModes
	{
		[StringValue("Memory Load %")] PercentMemoryLoad = 1,	
		[StringValue("Handle Count")] HandleCount = 2,
		[StringValue("Pages Viewed")] PagesServed,
		[StringValue("Page Errors")] ErrorPages,
		[StringValue("Restricted Pages")] RestrictedPages,
		[StringValue("Pages Printed")] PagesPrinted,
		[StringValue("Script Errors")] ScriptErrors,
		[StringValue("Free Disk Space")] DrivesFree,
		[StringValue("Combined Page Stats")] PageCombo,
        [StringValue("DormeRo Mem. Usage")] KioSwapUsed
    }

	private bool rptmQueried = false;

	#region Helper Properties

	/// <summary>
	/// Gets the Profile for a specific user (whoever is logged in).  This allows us to store variables
	/// specific to a user.  Please use this instead of Session b/c this will be persistent.
	/// </summary>
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
	}

	/// <summary>
	/// Typed reference to the Global.asax. This allows use of custom functions and properties within the class.
	/// </summary>
	protected new ASP.global_asax ApplicationInstance
	{
		get	{ return (ASP.global_asax)Context.ApplicationInstance; }
	}

	protected string getHBDateTimeFieldName()
	{
		return HeartbeatReport.GetFieldNameForKTT((KioskTimezoneType)Convert.ToInt32(ddlTimestampType.SelectedValue));
	}

	public ReportModes ReportMode
	{
		get
		{
			// Gets the last chosen report mode from the cookie and attempts to
			// populate the report mode drop down list with the last used mode.
			if( !IsPostBack && !rptmQueried )
			{
				rptmQueried = true;
				string lastReportMode = GlobalProperties.cUsertoken["kiosk_heartbeat_chart_ReportMode"];
				int lastVal;
				if( Int32.TryParse( lastReportMode, out lastVal ) && 
					Enum.IsDefined( typeof(ReportModes), lastVal ) )
				{
					// FindByValue uses the raw saved string, so a value such as "03" passes
					// TryParse but finds no item; IndexOf then returns -1, which clears the
					// selection.
					ddlReportMode.SelectedIndex = 
						ddlReportMode.Items.IndexOf( 
							ddlReportMode.Items.FindByValue( lastReportMode ) );
				}
			}
			// On the first GET the saved value is applied before the selection is read, so
			// BindModeList must already have filled the list and set index 0; an unparsable or
			// undefined saved value leaves that default. The rptmQueried flag makes this happen
			// once per request even though ReportMode is read many times.
			return (ReportModes)Convert.ToInt32(ddlReportMode.SelectedValue );
		}
	}

	#endregion

	#region Event Handling

	protected void Page_Load(object sender, System.EventArgs e)
	{
		// set right header CSS style
		System.Web.UI.WebControls.Panel PanelRight = (System.Web.UI.WebControls.Panel) Master.FindControl("rightheader");
		// Assumes the master page has a "rightheader" panel; without it this line throws.
		PanelRight.CssClass = "rightheader_heartbeatdetchart";

		if( !IsPostBack )
		{
			GlobalProperties.PopulateDateTimezoneTypeCombo( ddlTimestampType, KioskTimezoneType.KioskLocalTime | KioskTimezoneType.ServerLocalTime, GlobalProperties.KioskTimezoneTypeDDLDefault );

			// Make a datatable of the kiosk heartbeat options
			BindModeList();

			// Get kiosk name to display on admin screens
			string kioskName = null;
			string registrationId = null;
			string lastKnownIpAddress = null;
			if( UtilityFunctions.GetKioskNameFromID( GlobalProperties.cSelectedKioskID, ref kioskName, ref registrationId, ref lastKnownIpAddress) )
			{
				htp1.Visible = true;
				htp1.Text = GlobalProperties.GetKioskHeaderString();
			}
			else
			{
				htp1.Visible = false;
			}

			// Only the success of the lookup is used; the returned name, id and address are
			// discarded.
			kioskName = registrationId = lastKnownIpAddress = null;
			// Set the date pickers to today (the pickers do not persist any values - but 
			// maintain the script needed for this to work).
			dpStartDate.Value = DateTime.Now.Date;
			dpEndDate.Value   = DateTime.Now.Date;
		}

		// This next line is a necessity due to the nature of the iFrame creation
		// with respect to the DateTime control.  A client side script has been added to force PostBack with each change made
		// all of the other controls will be able to use the defaults in their Properties window to pick up the appropriate behavior.
		if( dpEndDate.Value < dpStartDate.Value )
			dpEndDate.Value = dpStartDate.Value;

		// get date range
		DateTime startDate = dpStartDate.Value;  // report start date
		// The range covers whole days: midnight of the start day to the last millisecond of the
		// end day.
		DateTime dtStart = new DateTime( startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, 0 ); // report start date and time
		DateTime stopDate = dpEndDate.Value; // report end date
		DateTime dtEnd = new DateTime( stopDate.Year, stopDate.Month, stopDate.Day, 23, 59, 59, 999 ); // report end date and time

		DataTable dtHeartbeats = HeartbeatReport.GetHeartbeatsAndDetailsForKioskDS
			(
				GlobalProperties.cUsertoken, //kiosk usertoken
				GlobalProperties.cSelectedKioskID, // kiosk ID we're going to get data from
				dtStart,     //start date/time
				dtEnd,        //end date/time
				true, //include archive
				(KioskTimezoneType) Convert.ToInt32(ddlTimestampType.SelectedValue)
			);

		// data used for chart
		// First, initialize placeholder variables
		string drive1 = null;  // name of first drive to show
		string drive2 = null;  // name of second drive to show
		string drive3 = null;  // name of third drive to show
		DataTable dtGraphData = new DataTable();	// a datatable that will exactly reflect the chart arrangement to used by the chart.
		dtGraphData.Columns.Add( "Date", typeof(DateTime) ); // x-axis value

		// add columns based on the ReportMode
		if( ReportMode != ReportModes.DrivesFree && ReportMode != ReportModes.PageCombo )
		{
			// y-axis data value
			dtGraphData.Columns.Add( "Value", typeof( double ) );
		}
		else if( ReportMode == ReportModes.DrivesFree )
		{
			// examine all datarows in the dataset until all of the three drives are populated in our drive1-3 variables (if they are
			// available to be populated.
			foreach( DataRow dr in dtHeartbeats.Rows )
			{
				// Stops as soon as all three drive names are found; names come from the first row
				// that carries each one, so a drive renamed later in the range keeps its first
				// name as the series label.
				if( !String.IsNullOrEmpty( drive1 ) && !String.IsNullOrEmpty( drive2 ) && !String.IsNullOrEmpty( drive3 ) )
					break;

				if( String.IsNullOrEmpty( drive1 ) )
					if( dr["drive_1"] != null && dr["drive_1"] != DBNull.Value )
						drive1 = Convert.ToString( dr["drive_1"] );
				if( String.IsNullOrEmpty( drive2 ) )
					if( dr["drive_2"] != null && dr["drive_2"] != DBNull.Value )
						drive2 = Convert.ToString( dr["drive_2"] );
				if( String.IsNullOrEmpty( drive3 ) )
					if( dr["drive_3"] != null && dr["drive_3"] != DBNull.Value )
						drive3 = Convert.ToString( dr["drive_3"] );
			}

            // With no drive name in any row, one series labelled "C:" is still created so the
            // table has a value column to plot (all zeros when empty).
            if(String.IsNullOrEmpty(drive1))
                drive1 = "C:";

			// y-axis data values
			if( !String.IsNullOrEmpty( drive1 ) )
				dtGraphData.Columns.Add( drive1, typeof( double ) );
			// Drive names become column names, so two drives reported with the same name would add
			// a duplicate column and throw.
			if( !String.IsNullOrEmpty( drive2 ) )
				dtGraphData.Columns.Add( drive2, typeof( double ) );
			if( !String.IsNullOrEmpty( drive3 ) )
				dtGraphData.Columns.Add( drive3, typeof( double ) );
		} else if( ReportMode == ReportModes.PageCombo ) {
			// y-axis data values
			dtGraphData.Columns.Add( "Pages Viewed", typeof( double ) );
			dtGraphData.Columns.Add( "Page Errors", typeof( double ) );
			dtGraphData.Columns.Add( "Restricted Pages", typeof( double ) );
		}

		foreach( DataRow dr in dtHeartbeats.Rows )
		{
			DataRow gRow = dtGraphData.NewRow();
			// The x value comes from the timestamp field that matches the selected timestamp type,
			// so the rows and the dtStart/dtEnd markers must use the same clock.
			gRow["Date"] = (dr[getHBDateTimeFieldName()]);

			// Find the right column name for the report (based on report mode).
			string columnName = null;
			string columnName2 = null;
			string columnName3 = null;

			switch( ReportMode )
			{
				case ReportModes.PercentMemoryLoad:				
					columnName = "memory_load";
					break;
				case ReportModes.HandleCount:
					columnName = "handle_count";
					break;
				case ReportModes.PagesPrinted:
					columnName = "print_pages";
					break;
				case ReportModes.ScriptErrors:
					columnName = "script_errors";
					break;
				case ReportModes.PagesServed:
					columnName = "pages";
					break;
				case ReportModes.ErrorPages:
					columnName = "error_pages";
					break;
				case ReportModes.RestrictedPages:
					columnName = "restrict_pages";
					break;
				case ReportModes.DrivesFree:
					columnName = "drive_1_free";
					columnName2 = "drive_2_free";
					columnName3 = "drive_3_free";
					break;
				case ReportModes.PageCombo:
					columnName = "pages";
					columnName2 = "error_pages";
					columnName3 = "restrict_pages";
					break;
                case ReportModes.KioSwapUsed:
                    columnName = "swap_kio_used";
                    break;
			}

			// y-axis data values
			if( ReportMode != ReportModes.DrivesFree && ReportMode != ReportModes.PageCombo )
			{
				// If there is a valid data value, set it in the row; otherwise, mark 0
				gRow["Value"] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
					|| dr[columnName] == null || dr[columnName] == DBNull.Value
					? 0
					: Convert.ToDouble( dr[columnName] ) );
			}
			else if( ReportMode == ReportModes.DrivesFree )
			{
				if( !String.IsNullOrEmpty( drive1 ) )
					gRow[drive1] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
						|| dr[columnName] == null || dr[columnName] == DBNull.Value
						? 0
						: Convert.ToDouble( dr[columnName] ) );
				if( !String.IsNullOrEmpty( drive2 ) )
					gRow[drive2] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
						|| dr[columnName2] == null || dr[columnName2] == DBNull.Value
						? 0
						: Convert.ToDouble( dr[columnName2] ) );
				if( !String.IsNullOrEmpty( drive3 ) )
					gRow[drive3] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
						|| dr[columnName3] == null || dr[columnName3] == DBNull.Value
						? 0
						: Convert.ToDouble( dr[columnName3] ) );
			}
			else if( ReportMode == ReportModes.PageCombo )
			{
				gRow["Pages Viewed"] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
					|| dr[columnName] == null || dr[columnName] == DBNull.Value
					? 0
					: Convert.ToDouble( dr[columnName] ) );
				gRow["Page Errors"] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
					|| dr[columnName2] == null || dr[columnName2] == DBNull.Value
					? 0
					: Convert.ToDouble( dr[columnName2] ) );
				gRow["Restricted Pages"] = ( dr["heartbeat_id"] == null || dr["heartbeat_id"] == DBNull.Value || (int)dr["heartbeat_id"] == 0
					|| dr[columnName3] == null || dr[columnName3] == DBNull.Value
					? 0
					: Convert.ToDouble( dr[columnName3] ) );
			}

			dtGraphData.Rows.Add( gRow );
			gRow = null;
		}

		dtHeartbeats.Dispose();
		dtHeartbeats = null;

		// Sort the ascending dataset and push it to our chart source object
		dtGraphData.DefaultView.Sort = "Date ASC";
		// ToTable copies the rows in sorted order; the start and end marker checks below rely on
		// row 0 being the earliest and the last row the latest.
		dtGraphData = dtGraphData.DefaultView.ToTable();

		// Be sure that our chart shows as much of a period as it can while not overlapping
		// eariler and later dates

		// If the table has no heartbeats, or if the first row occurs
		// after the start, add a 0 row at the start time.
		if( dtGraphData.Rows.Count < 1 || ( (DateTime)dtGraphData.Rows[0]["Date"] ) > dtStart )
		{
			// First, add a row at the starting point
			DataRow startRow = dtGraphData.NewRow();
			startRow["Date"] = dtStart;
			if( ReportMode != ReportModes.DrivesFree && ReportMode != ReportModes.PageCombo )
			{
				startRow["Value"] = 0;
			}
			else if( ReportMode == ReportModes.DrivesFree )
			{
				if( !String.IsNullOrEmpty( drive1 ) )
					startRow[drive1] = 0;
				if( !String.IsNullOrEmpty( drive2 ) )
					startRow[drive2] = 0;
				if( !String.IsNullOrEmpty( drive3 ) )
					startRow[drive3] = 0;
			}
			else if( ReportMode == ReportModes.PageCombo )
			{
				startRow["Pages Viewed"] = 0;
				startRow["Page Errors"] = 0;
				startRow["Restricted Pages"] = 0;
			}
			dtGraphData.Rows.InsertAt( startRow, 0 );
			startRow = null;
		}

		// If there are no heartbeats at all in the interval, mark some zeros at the
		// beginning and end.
		// Second, add an ending row - but only if it is not the same day that we're running now (don't want the graph to look like it
		// advanced forward in time).
		if( dtEnd.Date >= DateTime.Today )
			dtEnd = DateTime.Now;
		
		// Rows[Count - 1] always exists here because the start row above is inserted whenever the
		// table is empty.
		if( ( (DateTime)dtGraphData.Rows[dtGraphData.Rows.Count - 1]["Date"] ) < dtEnd )
		{
			DataRow endRow = dtGraphData.NewRow();
			endRow["Date"] = dtEnd;
			if( ReportMode != ReportModes.DrivesFree && ReportMode != ReportModes.PageCombo )
			{
				endRow["Value"] = 0;
			}
			else if( ReportMode == ReportModes.DrivesFree )
			{
				if( !String.IsNullOrEmpty( drive1 ) )
					endRow[drive1] = 0;
				if( !String.IsNullOrEmpty( drive2 ) )
					endRow[drive2] = 0;
				if( !String.IsNullOrEmpty( drive3 ) )
					endRow[drive3] = 0;
			}
			else if( ReportMode == ReportModes.PageCombo )
			{
				endRow["Pages Viewed"] = 0;
				endRow["Page Errors"] = 0;
				endRow["Restricted Pages"] = 0;
			}
			dtGraphData.Rows.Add( endRow );
			endRow = null;
		}

		// Set titles
		// First, set the top title
		ucMainChart.TitleTop.Text = StringEnum.GetStringValue( ReportMode ) + " vs. Time: "
			+ dtStart.ToShortDateString()
			+ " - "
			+ dtEnd.ToShortDateString();

		//Second, set the var label text based on graph configuration
		if( dtStart.Date == dtEnd.Date )
		{
			ucMainChart.TitleTop.Text = StringEnum.GetStringValue( ReportMode ) + " vs. Time: "
				+ dtStart.ToShortDateString();

			// set quickbar intervals.
			ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:" + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern + ">";
			ucMainChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
			ucMainChart.Axis.X.TickmarkInterval = 1;
		}
		else
		{
			// Counts days inclusively, e.g. 3rd to 5th gives 3; up to 12 days gets one tick every
			// that many hours (3 days: every 3 hours, 24 ticks), longer ranges get one tick per
			// day.
			if( ( dtEnd.Date - dtStart.Date ).Days + 1 <= 12 )
			{
				// Shortens the month part of the culture's month-day pattern to a number and joins
				// parts with the date separator, e.g. "MMMM dd" becomes "M/dd" in a culture using
				// "/".
				ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:"
					+ System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthDayPattern.Replace( "MMMM", "M" ).Replace( "MMM", "M" ).Replace( " ", System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator )
					+ " "
					+ System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern
					+ ">";
				ucMainChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Hours;
				ucMainChart.Axis.X.TickmarkInterval = ( dtEnd.Date - dtStart.Date ).Days + 1;
			}
			else
			{
				ucMainChart.Axis.X.Labels.ItemFormatString = "<DATA_VALUE:" + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + ">";
				ucMainChart.Axis.X.TickmarkIntervalType = AxisIntervalType.Days;
				ucMainChart.Axis.X.TickmarkInterval = 1;
			}
		}

        // More than two columns means a second drive was found besides Date and the first drive,
        // so a legend is only shown when there is more than one series to tell apart.
        if((ReportMode == ReportModes.DrivesFree && dtGraphData.Columns.Count > 2) ||
			( ReportMode == ReportModes.PageCombo ) )
		{
			ucMainChart.Legend.Visible = true;
			ucMainChart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
		}
		else
		{
			ucMainChart.Legend.Visible = false;
			ucMainChart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
		}

		// Set the palette (if we need to)
		ucMainChart.Data.DataSource = dtGraphData;
		ucMainChart.Data.DataBind();

		ColorAppearance colorPalette = ucMainChart.ColorModel;
		colorPalette.CustomPalette = new System.Drawing.Color[] {
													System.Drawing.ColorTranslator.FromHtml("#2c5a5a"),
													System.Drawing.ColorTranslator.FromHtml("#d11b1b"),
													System.Drawing.ColorTranslator.FromHtml("#3c3c3c"),
													System.Drawing.ColorTranslator.FromHtml("#5b8c8c")
												};
	}

	private void BindModeList()
	{
		DataTable modes = new DataTable();
		modes.Columns.Add( "Text", typeof(string) );
		modes.Columns.Add( "Value", typeof(int) );

		// Each enum member becomes one list item whose value is its integer, which is what
		// ReportMode and the saved setting parse back.
		string[] names = Enum.GetNames( typeof(ReportModes) );
		foreach( string s in names )
		{
			DataRow row = modes.NewRow();
			ReportModes modeObj = (ReportModes)Enum.Parse( typeof(ReportModes), s );
			row["Text"] = StringEnum.GetStringValue( modeObj );
			row["Value"] = (int)modeObj;
			modes.Rows.Add( row );

			row = null;
		}

		names = null;
		modes.DefaultView.Sort = "Text ASC";
		modes = modes.DefaultView.ToTable();


		ddlReportMode.Items.Clear();		
		ddlReportMode.DataSource = modes;
		ddlReportMode.DataBind();
		// Selecting index 0 picks the first mode alphabetically by display text, not the lowest
		// enum value, because of the sort above.
		ddlReportMode.SelectedIndex = 0;
	}

	// set time stamp
	protected void ddlTimestampType_SelectedIndexChanged( object sender, System.EventArgs e )
	{
		// Saves the timestamp type as the default for the next time the combo is populated.
		GlobalProperties.KioskTimezoneTypeDDLDefault = (KioskTimezoneType)Convert.ToInt32( ddlTimestampType.SelectedValue );
	}
	protected void ddlReportMode_SelectedIndexChanged( object sender, EventArgs e )
	{
		// If we have a postback, then we changed the report mode.  Save this change to the cookie!
		if( IsPostBack )
		{
			// Stored as the integer string of the enum value; the getter validates it with
			// Enum.IsDefined before use.
			GlobalProperties.cUsertoken["kiosk_heartbeat_chart_ReportMode"] = ddlReportMode.SelectedValue;
		}
	}
	#endregion
}
