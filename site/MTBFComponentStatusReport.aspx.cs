/*
 * Shows current and historical MTBF component data for the scope chosen by
 * GlobalProperties.cPageMode: kiosk, project, site or group. On the first request, Page_Load
 * writes a header naming that scope and then calls btnViewReport_Click directly. That handler
 * fetches both arrays from the matching serverlib.MTBF class, passing the shared database
 * connection and user token, sets the two grid captions and binds both grids. While the current
 * grid binds, gvCurrent_RowDataBound flags each row as Error or Warning by comparing its current
 * time with its thresholds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using serverlib.MTBF;
using System.Data.SqlClient;

public partial class MTBFComponentStatusReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup runs only on the initial request; on postbacks this method does nothing.
        if (!IsPostBack)
        {
            switch (GlobalProperties.cPageMode)
            {
                case GlobalProperties.PageModes.Kiosk:
                    htp.Text = GlobalProperties.GetKioskHeaderString();
                    // In kiosk mode any column headed "Serial" is made visible; the other modes
                    // leave every column as the markup defines it.
                    foreach (System.Web.UI.WebControls.DataControlField dcf in gvCurrent.Columns)
                    {
                        if (dcf.HeaderText == "Serial")
                        {
                            dcf.Visible = true;
                        }
                    }
                    break;
                case GlobalProperties.PageModes.Project:
                    // The name is HTML-encoded because htp.Text also carries literal bold markup
                    // that must render as HTML.
                    htp.Text = "<b>Project: </b>" + HttpUtility.HtmlEncode(serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID));
                    break;
                case GlobalProperties.PageModes.Site:
                    htp.Text = "<b>Site: </b>" + HttpUtility.HtmlEncode(serverlib.Sites.UtilityFunctions.GetSiteNameFromSiteId(GlobalProperties.cSiteID));
                    break;
                case GlobalProperties.PageModes.Group:
                    // This cast assumes the page always runs under the lornetix master page.
                    lornetix o = (lornetix)this.Master;
                    o.SwitchleftNav_group();
                    htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
                    break;
            }
            // Calling the click handler directly fills both grids on first load without a button
            // press.
            btnViewReport_Click(this, EventArgs.Empty);
        }
    }

    protected void btnViewReport_Click(object sender, EventArgs e)
    {
        // Both arrays stay null if the page mode matches no case, and binding null then shows both
        // grids with no rows.
        MTBF_Kiosk_Comp[] k = null;
        MTBF_Comp_Hist[] h = null;
        switch (GlobalProperties.cPageMode)
        {
            case GlobalProperties.PageModes.Kiosk:
                k = serverlib.MTBF.Kiosk.GetMTBFComponents(GlobalProperties.cKioskID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                h = serverlib.MTBF.Kiosk.GetMTBFCompAvgHist(GlobalProperties.cKioskID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                this.lblCurrent.Text = "Current MTBF Data";
                this.lblHistorical.Text = "Historical MTBF DATA for Kiosk";
                break;
            case GlobalProperties.PageModes.Project:
                k = serverlib.MTBF.Project.GetMTBFComponents(GlobalProperties.cProjectID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                h = serverlib.MTBF.Project.GetMTBFCompAvgHist(GlobalProperties.cProjectID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                this.lblCurrent.Text = "Current Average MTBF Data for Project";
                this.lblHistorical.Text = "Historical MTBF DATA for Project";
                break;
            case GlobalProperties.PageModes.Site:
                k = serverlib.MTBF.Site.GetMTBFComponents(GlobalProperties.cSiteID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                h = serverlib.MTBF.Site.GetMTBFCompAvgHist(GlobalProperties.cSiteID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                this.lblCurrent.Text = "Current Average MTBF Data for Site";
                this.lblHistorical.Text = "Historical MTBF DATA for Site";
                break;
            case GlobalProperties.PageModes.Group:
                k = serverlib.MTBF.Group.GetMTBFComponents(GlobalProperties.cGroupID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                h = serverlib.MTBF.Group.GetMTBFCompAvgHist(GlobalProperties.cGroupID, GlobalProperties.cDBConn, GlobalProperties.cUsertoken);
                this.lblCurrent.Text = "Current Average MTBF Data for Group";
                this.lblHistorical.Text = "Historical MTBF DATA for Group";
                break;
        }
        // The current grid binds first, so its row handler runs before the historical grid is
        // touched.
        this.gvCurrent.DataSource = k;
        this.gvCurrent.DataBind();
        this.gvHistorical.DataSource = h;
        this.gvHistorical.DataBind();
    }

    protected void btnGetCSV_Click(object sender, EventArgs e)
    {
    }

    protected void gvCurrent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            Label l = (Label)e.Row.FindControl("lblCurrStat");
            // This cast holds in every mode because each of the four branches fills k with
            // MTBF_Kiosk_Comp items.
            MTBF_Kiosk_Comp m = (MTBF_Kiosk_Comp)e.Row.DataItem;
            // Error takes precedence over Warning, and a threshold of zero or less turns its check
            // off. For example, with ErrTime 100 and WarnTime 50, CurrentTime 120 gives Error, 70
            // gives Warning, and 40 leaves the label and colours as the markup set them.
            if (m.ErrTime > 0 && m.CurrentTime > m.ErrTime)
            {
                l.Text = "Error";
                e.Row.BackColor = System.Drawing.Color.Red;
                e.Row.ForeColor = System.Drawing.Color.White;
            }
            else if (m.WarnTime > 0 && m.CurrentTime > m.WarnTime)
            {
                l.Text = "Warning";
                e.Row.BackColor = System.Drawing.Color.Yellow;
            }
        }
    }
}
