/*
 * Usage chart measures: session count, page count, session time percent, numbered 0 to 2.
 */
namespace serverlib.Reports.KioskUsageChart {
    public enum ReportMode {
        SessionCount = 0,
        PageCount,
        SessionTimePercent
    } // ReportMode
}
