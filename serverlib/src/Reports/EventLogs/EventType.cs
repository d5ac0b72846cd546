/*
 * Event log sources numbered from 1: DormeRo, Application, Security, System.
 */
namespace serverlib.Reports.EventLogs {
    public enum EventType {
        DormeRo = 1,
        Application,
        Security,
        System
    } // EventType
} // namespace serverlib.Reports.EventLogs
