// Controls declared in the page's markup (site/m/) that its code-behind uses, and the typed master.
public partial class m_KioskStatus
{
    protected global::System.Web.UI.WebControls.Literal litReasons;

    public new global::m_LORNETIXMobile Master
    {
        get { return (global::m_LORNETIXMobile)base.Master; }
    }
}
