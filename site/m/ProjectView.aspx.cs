/*
 * Lists the current project's kiosks on a mobile page. On first load it sets the banner from the
 * project name and binds the shared kiosk table to the list. Each bound row becomes an item with
 * kiosk and unit names, last heartbeat and a link to the kiosk view. Changing pages rebinds the
 * same table.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib;

public partial class m_ProjectView : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //Set the page banner title
            String prjname = serverlib.Projects.UtilityFunctions.GetProjectNameFromID(GlobalProperties.cProjectID, GlobalProperties.cDBConn);
            // The project name is HTML-encoded before it goes into the banner.
            Master.TopBannerTitle = string.Format("Project: '{0}'", Server.HtmlEncode(prjname));
            BindKioskList();
        }
    }

    private void BindKioskList()
    {
        DataTable dt = GlobalProperties.MobileProperties.cKioskList;

        lKioskList.DataSource = dt;
        lKioskList.DataBind();
    }

    protected void lKioskList_ListItemDataBound(m_controls_List sender, m_controls_List.ListItemDataBoundEventArgs e)
    {
        //Title
        e.ListItem.Title = string.Format("<b>Kiosk: </b>{0}<br /><b>Unit: </b>{1}", DataBinder.Eval(e.DataItem, "KioskName"), DataBinder.Eval(e.DataItem, "UnitName"));

        //Text
        e.ListItem.Text = string.Format("<b>Last Heartbeat:</b><br />{0}", DataBinder.Eval(e.DataItem, "Last_HB"));

        //Nav link
        e.ListItem.NavigateURL = string.Format("~/m/KioskView.aspx?sid={0}&pid={1}&kid={2}", GlobalProperties.cSiteID,
                                           GlobalProperties.cProjectID, DataBinder.Eval(e.DataItem, "KioskID"));
    }

    protected void lKioskList_PageIndexChanged(object sender, EventArgs e)
    {
        // The same cached table is bound again for the new page index.
        BindKioskList();
    }
}
