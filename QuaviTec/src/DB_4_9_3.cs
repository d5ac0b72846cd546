/*
 * Adds one composite index on session_guid, then screen_timestamp, to tbl_kiosk_stats_det and
 * applies it through PerformUpdate.
 */
namespace QuaviTec
{
    class DB_4_9_3 : KWSDBStructUpgradeBase
    {
        public DB_4_9_3()
            : base(4, 9, 3)
        {
        }

		public bool Run()
		{
			ActionList.Add(new CreateDB.IndexAddAction("IX_tbl_kiosk_stats_det_session_guid_screen_timestamp", "tbl_kiosk_stats_det", new string[] { "session_guid", "screen_timestamp" }));

			return PerformUpdate();
		}
	}
}
