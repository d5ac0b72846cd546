// Controls declared in the page's markup (site/m/) that its code-behind uses, and the typed master.
public partial class m_ProjectView
{
    protected global::m_controls_List lKioskList;

    public new global::m_LORNETIXMobile Master
    {
        get { return (global::m_LORNETIXMobile)base.Master; }
    }
}
