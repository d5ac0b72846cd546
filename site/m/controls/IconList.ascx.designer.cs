// Controls declared in the control's markup (site/m/controls/) that its code-behind uses.
public partial class m_controls_IconList
{
    protected global::System.Web.UI.WebControls.PlaceHolder phItems;
    protected global::System.Web.UI.WebControls.LinkButton btnPrev;
    protected global::System.Web.UI.WebControls.DropDownList ddlPages;
    protected global::System.Web.UI.WebControls.LinkButton btnNext;
}
