// Controls declared in the page's markup (site/Addons/BusinessManagement/) that its code-behind uses.
public partial class Addons_BusinessManagement_LocationDetail
{
    protected global::ctrl_headertextpanel Head_panel1;
    protected global::System.Web.UI.WebControls.MultiView MV_MAIN;
    protected global::System.Web.UI.WebControls.Label lblLocId;
    protected global::System.Web.UI.WebControls.TextBox txtDesc;
    protected global::System.Web.UI.WebControls.TextBox txtContactName;
    protected global::System.Web.UI.WebControls.TextBox txtAddr1;
    protected global::System.Web.UI.WebControls.TextBox txtAddr2;
    protected global::System.Web.UI.WebControls.TextBox txtCity;
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.TextBox txtPostalCode;
    protected global::System.Web.UI.WebControls.TextBox txtPhone1;
    protected global::System.Web.UI.WebControls.TextBox txtPhone2;
    protected global::System.Web.UI.WebControls.TextBox txtFax;
    protected global::System.Web.UI.WebControls.TextBox txtEmail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanKbtnDeletePanel;
    protected global::System.Web.UI.WebControls.GridView gvRetailDevices;
    protected global::System.Web.UI.WebControls.HiddenField hdnChangeDevRows;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spanKbtnPanel;
    protected global::System.Web.UI.WebControls.Label lblErrorMsg;
}
