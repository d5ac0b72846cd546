/*
 * Holds three public integer day counts, one per named category, defaulting to zero.
 */
namespace LORNETIX_Service
{
    public class CleanupSiteSettings
    {
        public int RemoteMonitoringDays;
        public int ContentUpdateDays;
        public int StatisticsDays;
    }
}
