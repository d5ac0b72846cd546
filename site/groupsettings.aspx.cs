/*
 * Code-behind for the page that edits the current group named by GlobalProperties.cGroupID. On
 * first load it shows the group name in the header, fills the revision dropdown and then selects
 * the stored values. Saving writes the name and chosen revision back through GroupSettings and
 * returns to the group view. Deleting removes a non-site group and drops the last entry of the
 * group trail.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class groupsettings : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        /* update header text */
        System.Web.UI.WebControls.Panel hdr = (System.Web.UI.WebControls.Panel)Master.FindControl("rightheader");
        hdr.CssClass = "rightheader_GroupSettings";
 
        lornetix master = (lornetix)Master;
        master.SwitchleftNav_group();

        // Filling only on first load keeps the user's edits and selection across postbacks, so
        // btnSave_Click reads what was chosen rather than freshly reloaded values.
        if (!IsPostBack)
        {
            htp.Text = "<b>Group: </b>" + HttpUtility.HtmlEncode(serverlib.Groups.UtilityFunctions.GetGroupNameFromID(GlobalProperties.cGroupID));
            BindRevList();
            PopulateForm();
        }
    }

    private void PopulateForm()
    {
        serverlib.Groups.GroupSettings cGS = new serverlib.Groups.GroupSettings(GlobalProperties.cGroupID);

        this.txtGroupName.Text = cGS.GroupName;
        // This needs BindRevList to have run first, because setting a value that is not in the
        // list throws.
        this.ddlDLRev.SelectedValue = cGS.GroupDownloadRevision.ToString();
    }

    private void BindRevList()
    {
        ddlDLRev.Items.Clear();

        DataTable dtRevList = serverlib.ContentUpdate.UtilityFunctions.GetGroupRevListDT(GlobalProperties.cGroupID);

        ListItem cli;
        foreach (DataRow dr in dtRevList.Rows)
        {
            cli = new ListItem(Convert.ToString(dr["DispName"]), Convert.ToString(dr["ID"]));
            // The first data row and any row flagged as a base revision are shown bold red with an
            // asterisk, so a first row "Rev A" shows as "Rev A*".
            if (ddlDLRev.Items.Count < 1 || Convert.ToInt32(dr["is_base_revision"]) > 0)
            {
                cli.Attributes.Add("style", "font-weight: bold; color: red;");
                cli.Text += "*";
            }

            ddlDLRev.Items.Add(cli);
        }

        // The placeholder is inserted after the loop so the Count check above sees only data rows;
        // leaving it selected saves revision 0.
        ddlDLRev.Items.Insert(0, new ListItem("Select a Revision", "0"));
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        serverlib.Groups.GroupSettings cGS = new serverlib.Groups.GroupSettings(GlobalProperties.cGroupID);

        cGS.GroupName = txtGroupName.Text;
        cGS.GroupDownloadRevision = Convert.ToInt32(ddlDLRev.SelectedValue);

        cGS.SaveSettings(GlobalProperties.cUsertoken);

        Response.Redirect("~/groupview.aspx");
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/groupview.aspx");
    }

    protected void btnDelGrpHid_Click(object sender, EventArgs e)
    {
        if (serverlib.Sites.UtilityFunctions.IsGroupIdSiteGroup(GlobalProperties.cGroupID)) return; //make sure this group is really a non-site group
        // For a site group the early return above skips both the delete and the redirect, so the
        // page simply reloads.
        serverlib.Groups.GroupSettings.DeleteGroup(GlobalProperties.cGroupID, GlobalProperties.cUsertoken);

        //now update the grouptrail to exclude the deleted group
        GlobalProperties.cGroupTrail = GlobalProperties.cGroupTrail.Take(GlobalProperties.cGroupTrail.Length - 1).ToArray();

        Response.Redirect("~/groupview.aspx?resettab=true");
    }
}
