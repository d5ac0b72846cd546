/*
 * Report filter scopes numbered from 1: group, site, project, kiosk id.
 */
namespace serverlib.Reports {
    public enum ReportLimitType {
        ByGroupID = 1,
        BySiteID,
        ByProjectID,
        ByKioskID
    } // ReportLimitType
}
