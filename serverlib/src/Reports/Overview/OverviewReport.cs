/*
 * Exposes the overview report as CSV text or as a table. Both go through the five-argument
 * GetOverviewReportDT; the CSV form passes false as the last flag and the table form passes true.
 */
using System.Data;
using CS_Utility_Lib.Database;

using serverlib;
using serverlib.Database;
using serverlib.Users.Roles;
using serverlib.Sites;
using serverlib.Projects;
using serverlib.Kiosks;

namespace serverlib.Reports.Overview
{
    public static partial class OverviewReport
    {
        public static string GetOverViewReportCSV(UserToken ut, ReportLimitType Level, int ContainerId, bool ShowInactive)
        {
            return CS_Utility_Lib.Database.Utils.DatatableToCSV(GetOverviewReportDT(ut, Level, ContainerId, ShowInactive, false), true);
        }

        public static DataTable GetOverviewReportDT(UserToken ut, ReportLimitType Level, int ContainerId, bool ShowInactive)
        {
            return GetOverviewReportDT(ut, Level, ContainerId, ShowInactive, true);
        }
    }
}
