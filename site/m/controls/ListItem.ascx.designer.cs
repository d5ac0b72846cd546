// Controls declared in the control's markup (site/m/controls/) that its code-behind uses.
public partial class m_controls_ListItem
{
    protected global::System.Web.UI.WebControls.Literal litContent;
}
