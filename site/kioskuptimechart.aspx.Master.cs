// The typed master of the page (site/kioskuptimechart.aspx); its controls are declared in the App_Web file.
public partial class KioskUptimeChart
{
    public new global::lornetix Master
    {
        get { return (global::lornetix)base.Master; }
    }
}
