/*
 * Builds a page that reports the current database's table sizes, its log sizes when on MSSQL, and
 * its SQL version, and offers the data as a CSV download. On the first request, Page_Load calls
 * RunReport to query the data and then ShowReport to bind it to grids. Both tables are kept in
 * ViewState so that the CSV button's postback can reuse them without querying again. Any failure
 * during loading swaps in empty tables and shows a no-session message instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Reports.DatabaseInformation;
using CS_Utility_Lib.Database;
using CS_Utility_Lib;
using serverlib.Database;

public partial class database_information : System.Web.UI.Page
{
    #region Properties

    /// <summary>
    /// Hides the base Profile and returns the context profile cast to the default profile type, or
    /// null if the cast fails.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return Context.Profile as System.Web.Profile.DefaultProfile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // A direct cast, so it throws if the running application instance is not the
            // global_asax type.
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    #endregion

    /// <summary>
    /// Kept in ViewState so the log-size rows survive postbacks and are still there when the CSV
    /// button is clicked.
    /// </summary>
    private DataTable dtLogSize
    {
        get
        {
            return (ViewState["gvStatsDataLog"] as DataTable);
        }
        set
        {
            ViewState["gvStatsDataLog"] = value;
        }
    }
    private DataTable dtTableSizes
    {
        get
        {
            return (ViewState["gvStatsDataTables"] as DataTable);
        }
        set
        {
            ViewState["gvStatsDataTables"] = value;
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel myPanel = (Panel)Master.FindControl("rightheader");
        myPanel.CssClass = "rightheader_databaseInfo";

        // On postback the grids keep their state and the tables come from ViewState, so the report
        // is not queried again.
        if (Page.IsPostBack)
            return;
       
        this.Ctrl_headertextpanel1.Visible = false;
        ((lornetix)Master).LeftNavHidden = true;


        // Try catch for if session time out. Just show empty if it is.
        try
        {
            RunReport();
            ShowReport();
        }
        catch (Exception)
        {
            // Empty tables replace anything partly loaded, so a later CSV click works with no rows
            // instead of stale data.
            dtTableSizes = new DataTable();
            dtLogSize = new DataTable();

            this.lblNoSessionData.Visible = true;
            this.btnGetCSV.Visible = false;
        }
    }

    private void RunReport()
    {
        // Only the default branch queries anything, so the listed setup and registry modes leave
        // both tables unset.
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.ClientSetup:
                break;
            case GlobalProperties.PageModes.RegisterLORNETIX:
                break;
            case GlobalProperties.PageModes.Registry:
                break;
            case GlobalProperties.PageModes.Registry64:
                break;
            default:
                // Log sizes are only queried on MSSQL, and any other database type leaves
                // dtLogSize null, which the CSV handler checks for.
                dtTableSizes = KioskDatabaseInformation.GetDatabaseTableSizesReport(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MSSQL)
                {
                    dtLogSize = KioskDatabaseInformation.GetDatabaseLogSizeReport(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                }
                else 
                {
                    dtLogSize = null;
                }
                lb_version.Text = "SQL Version: " + KioskDatabaseInformation.GetDatabaseVersion(GlobalProperties.cUsertoken, GlobalProperties.cDBConn);
                // Sort by table name.
                DataView dv = dtTableSizes.DefaultView;
                // Sorting the DefaultView carries through to both the grid binding and the CSV
                // export, since both read the DefaultView.
                dv.Sort = "name";
                if (Settings.DataBaseType != LORNETIXDatabaseType.DB_MYSQL41)
                {
                    // Only show info for current database.
                    DataRow[] rowsToDelete;
                    // Select collects every matching row into an array first, so rows can be
                    // removed without changing the collection being read. For example, if the
                    // connection's database is Sales, rows for master or tempdb are dropped.
                    rowsToDelete = this.dtLogSize.Select("[Database Name] <> '" + GlobalProperties.cDBConn.Database + "'");
                    for (int i = 0; i < rowsToDelete.Length; i++)
                    {
                        this.dtLogSize.Rows.Remove(rowsToDelete[i]);
                    }
                }
                break;
        }
    }

    private void ShowReport()
    {
        // The grids are only bound in Unknown page mode, even though RunReport fills the tables
        // for every non-listed mode.
        if (GlobalProperties.cPageMode == GlobalProperties.PageModes.Unknown)
        {
            if (Settings.DataBaseType == LORNETIXDatabaseType.DB_MYSQL41)
            {
                gvDatabaseLogSizesMSSQL.Visible = false;
                gvDatabaseSizesMSSQL.Visible = false;
                gvDatabaseSizesMySQL.Visible = true;

                gvDatabaseSizesMySQL.DataSource = dtTableSizes.DefaultView;
                gvDatabaseSizesMySQL.DataBind();
                // Grid visibility follows the no-session label, so the grid is hidden whenever
                // that message is shown.
                gvDatabaseSizesMySQL.Visible = !this.lblNoSessionData.Visible;

            }
            else
            {
                gvDatabaseLogSizesMSSQL.Visible = true;
                gvDatabaseSizesMSSQL.Visible = true;
                gvDatabaseSizesMySQL.Visible = false;

                // Refresh log files
                DataTable dt = dtLogSize.Copy();
                // Works on a copy, so removing the status column only affects the display and the
                // stored table keeps it for the CSV.
                dt.Columns.Remove("status");
                gvDatabaseLogSizesMSSQL.DataSource = dt.DefaultView;
                gvDatabaseLogSizesMSSQL.DataBind();

                gvDatabaseSizesMSSQL.DataSource = dtTableSizes.DefaultView;
                gvDatabaseSizesMSSQL.DataBind();
                gvDatabaseSizesMSSQL.Visible = !this.lblNoSessionData.Visible;

            }

        }
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
        String strTabs = CS_Utility_Lib.Database.Utils.DatatableToCSV(dtTableSizes.DefaultView.ToTable(), true);// dtTableSizes
        String strLogs = dtLogSize != null ? CS_Utility_Lib.Database.Utils.DatatableToCSV(dtLogSize.DefaultView.ToTable(), true) : "";// dtLogSize
        Response.Clear();
        Response.Buffer = true;
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment;filename=databaseInformation_Server.csv");
        Response.Charset = "";
        // Logs are written before tables, so one file holds both blocks, with the log block empty
        // when no log data exists.
        Response.Output.Write(strLogs);
        Response.Output.Write(strTabs);
        // Ends the response so no page markup is appended after the CSV text.
        Response.End();
    }
}
