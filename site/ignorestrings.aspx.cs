/*
 * A web page that lists, adds and deletes ignore strings for the project in
 * GlobalProperties.cProjectID, acting with GlobalProperties.cUsertoken. Page_Load sends users
 * whose token lacks the EditIgnoreStrings project permission back to the project menu, and binds
 * the grid on first load. A MultiView switches between the grid view and an add-item view. Each
 * change builds a new serverlib.Projects.IgnoreStrings for the project, then rebinds the grid
 * through BindGridData.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using serverlib.Users;
using serverlib;
using serverlib.Projects;
using serverlib.Users.Roles;

public class IgnoreStrings : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lbl_titledetail;
    protected LinkButton lb_returntoprojmenu;
    protected GridView gv_IgnoreStrings;
    protected Addons_DeviceManager_kbutton btnNew;
    protected View vwGrid;
    protected Label Label1;
    protected Label Label2;
    protected TextBox txtNewItem;
    protected Addons_DeviceManager_kbutton btnSave;
    protected Addons_DeviceManager_kbutton btnCancel;
    protected Panel pnlAddItem;
    protected View vwAddItem;
    protected MultiView mv_IgnoreStrings;

    protected new System.Web.Profile.DefaultProfile Profile{ get { return ((System.Web.Profile.DefaultProfile)this.Context.Profile); } }
    protected new ASP.global_asax ApplicationInstance { get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); } }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the request, so the rest of this method does
        // not run for users without the permission.
        if (!GlobalProperties.cUsertoken.DoesTokenAllow(RolePerms.EditIgnoreStrings, GlobalProperties.cProjectID, RoleAccessType.Project))
            Response.Redirect("~/projectmgmt.aspx");

        Panel rh = (Panel)Master.FindControl("rightheader");
        rh.CssClass = "rightheader_ignorestrings";

        if (!IsPostBack)
        {
            // Binding only on the first request lets the grid keep its rows in view state across
            // postbacks, and the handlers below rebind after each change.
            BindGridData();
            mv_IgnoreStrings.SetActiveView(vwGrid);
        }
    }
    protected void lb_returntoprojmenu_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/projectmgmt.aspx");
    }
   
    protected void gv_IgnoreStrings_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        serverlib.Projects.IgnoreStrings _IgnoreStrings = new serverlib.Projects.IgnoreStrings(GlobalProperties.cProjectID);
        // The row's key is read from a hidden field named IgnoreStr_Id in the grid row, not from
        // DataKeys, and int.Parse throws if its value is empty or not a whole number.
        Control ctrl = gv_IgnoreStrings.Rows[e.RowIndex].FindControl("IgnoreStr_Id");
        int rowID = int.Parse(((HiddenField)ctrl).Value);

        _IgnoreStrings.DeleteIgnoreString(GlobalProperties.cUsertoken, rowID);

        BindGridData();
    }

    private void BindGridData()
    {
        serverlib.Projects.IgnoreStrings _IgnoreStrings = new serverlib.Projects.IgnoreStrings(GlobalProperties.cProjectID);
        DataTable bindDT = _IgnoreStrings.GetIgnoreStringDT(GlobalProperties.cUsertoken);
       
        gv_IgnoreStrings.DataSource = bindDT;
        gv_IgnoreStrings.DataBind();
    }
    protected void btnNew_Click(object sender, EventArgs e)
    {
        mv_IgnoreStrings.SetActiveView(vwAddItem);
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        serverlib.Projects.IgnoreStrings _IgnoreStrings = new serverlib.Projects.IgnoreStrings(GlobalProperties.cProjectID);

        // The text box contents are passed exactly as typed.
        _IgnoreStrings.AddIgnoreString(GlobalProperties.cUsertoken, txtNewItem.Text);
        BindGridData();

        mv_IgnoreStrings.SetActiveView(vwGrid);
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        mv_IgnoreStrings.SetActiveView(vwGrid);
    }

    protected void mv_IgnoreStrings_ActiveViewChanged(object sender, EventArgs e)
    {

        // Clearing the box whenever the add view becomes active makes each New click start with an
        // empty box, even after an earlier save.
        if (mv_IgnoreStrings.GetActiveView() == vwAddItem)
        {
            txtNewItem.Text = String.Empty;
        }
    }
}
