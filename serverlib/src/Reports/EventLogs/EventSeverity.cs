/*
 * Event log severities; Information is set to 4 rather than following Warning's 2.
 */
namespace serverlib.Reports.EventLogs
{
    public enum EventSeverity
    {
        Error = 1,
        Warning,
        Information = 4
    } // EventSeverity
} // namespace serverlib.Reports.EventLogs
