/*
 * Uptime chart periods: Daily (0), Weekly (1), Monthly (2).
 */
namespace serverlib.Reports.KioskUptimeChart {
    public enum ReportMode {
        Daily = 0,
        Weekly,
        Monthly
    }
}
