/// <summary>
/// The event log modes of the console's event log view (eventlogview.aspx); the mobile kiosk view
/// reads the kiosk's logs in one of them.
/// </summary>
public partial class eventlogview
{
    public enum EventLogMode
    {
        KioskLogs,
        KioskLogsAppSec,
        ServerLogs,
    }
}
