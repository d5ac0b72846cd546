/*
 * Handles the page for creating a new group. Every request styles the master page header and shows
 * the groups navigation view. On the first load, the type list is filled from the GroupItemType
 * enum. Saving creates the group with the chosen type and adds it as an item of the group held in
 * GlobalProperties.cGroupID. It then appends the new ID to the navigation trail and redirects to
 * groupview.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Linq;
using serverlib;
using System.Web.Configuration;
using Groups = serverlib.Groups;
using System.Web.SessionState;

public class creategroup : Page, IRequiresSessionState
{
    protected Label lbl_title;
    protected Label lbl_titledetail;
    protected TextBox txtGroupName;
    protected DropDownList ddlGrpType;
    protected Addons_DeviceManager_kbutton btnSave;
    protected Addons_DeviceManager_kbutton btnCancel;

    protected void Page_Load(object sender, EventArgs e)
    {
        Panel rightheader = (Panel)Master.FindControl("rightheader");
        rightheader.CssClass = "rightheader_newgroup";
        MultiView mv_navigation = (MultiView)Master.FindControl("mv_leftnavigation");
        View view = (View)mv_navigation.FindControl("groupsView");

        mv_navigation.SetActiveView(view);

        // Filling the controls only on the first load keeps postbacks from clearing the typed name
        // and the chosen type.
        if (!IsPostBack)
        {
            this.txtGroupName.Text = string.Empty;
            BindTypeList();
        }
    }
    private void BindTypeList()
    {
        this.ddlGrpType.Items.Clear();        
        // The cast to int[] holds only while the enum's underlying type is int.
        int[] ids = (int[])Enum.GetValues(typeof(Groups.GroupItemType));
        for (int i = 0; i < ids.Length; i++ )
        {
            // The text is the member name and the value is its number, so a member worth 3 gets
            // value "3", which Enum.Parse in btnSave_Click turns back into the member.
            this.ddlGrpType.Items.Add(new ListItem(Enum.GetName(typeof(Groups.GroupItemType), ids[i]), ids[i].ToString()));
        }

        this.ddlGrpType.SelectedIndex = 0;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Groups.GroupItemType itemType = (Groups.GroupItemType)Enum.Parse(typeof(Groups.GroupItemType), ddlGrpType.SelectedValue);
        Groups.GroupSettings group = Groups.GroupSettings.CreateGroup(GlobalProperties.cUsertoken, GlobalProperties.cSiteID, txtGroupName.Text, itemType);

        //Add the newly created group to the 'currently selected group'.
        Groups.GroupSettings parentGroupSettings = new Groups.GroupSettings(GlobalProperties.cGroupID);
        // The parent entry is typed Groups because it points to a group; the chosen itemType
        // belongs to the new group itself.
        parentGroupSettings.AddItem(new Groups.GroupItem(group.GroupID, Groups.GroupItemType.Groups));
        parentGroupSettings.SaveSettings(GlobalProperties.cUsertoken);

        //Add it to the navigation trail.
        GlobalProperties.cGroupTrail = GlobalProperties.cGroupTrail.Concat(new int[] { group.GroupID }).ToArray();

        Response.Redirect("~/groupview.aspx?resettab=true");
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/groupview.aspx");
    }
}
