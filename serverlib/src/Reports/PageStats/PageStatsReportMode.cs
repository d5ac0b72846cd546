/*
 * Page statistics report modes; each StringValue names a tbl_kiosk_stats_det column, screen_title
 * or screen_url.
 */
using System;

namespace serverlib.Reports.PageStats {
    public enum PageStatsReportMode {
        [StringValue( "tbl_kiosk_stats_det.screen_title" )]
        Title = 0, 
        [StringValue( "tbl_kiosk_stats_det.screen_url" )]
        URL 
    }
} // namespace serverlib.Reports.PageStats
