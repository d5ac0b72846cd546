/*
 * Shortens two heartbeat device name columns to 250 characters and rebuilds a console path index,
 * queuing each step and returning PerformUpdate's result. For each column the steps run in a fixed
 * order: drop the index, cut stored values to their first 250 characters, resize the column, then
 * recreate the index. This order ensures no existing value is longer than the new size when the
 * column changes.
 */
namespace QuaviTec
{
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// This class will upgrade a SmartCMS database from 4.4.5 to 4.4.6
	/// </summary>
	internal class DB_4_4_6 : KWSDBStructUpgradeBase
	{
		public DB_4_4_6()
			: base(4, 4, 6)
		{
		}

		/// <summary>
		/// Execute all of the steps necessary to bring this database to the 4.4.6 structure level, done in a sequential
		/// order.
		/// </summary>
		/// <returns></returns>
		public bool Run()
		{
			#region 1. Change heartbeat max_obj_name length to 250 (out of SQL Server index size limitations) - Case 1071
			
			ActionList.Add(new IndexDropAction("tbl_heartbeat_mon_devices_name", "IX_hbdn_device_name"));
			// A 300-character device name keeps characters 1 through 250; shorter names are left
			// unchanged.
			ActionList.Add(new RowDataUpdate("tbl_heartbeat_mon_devices_name", "device_name", "substring(device_name, 1, 250)"));
			ActionList.Add(new ColumnModAction("tbl_heartbeat_mon_devices_name", new ColumnDef("device_name", COLTYPE.COLTYPE_ASTRING, 250, true)));
			ActionList.Add(new IndexAddAction("IX_hbdn_device_name", "tbl_heartbeat_mon_devices_name", true, true, "device_name"));

			ActionList.Add(new IndexDropAction("tbl_heartbeat_mon_devices_valnames", "IX_hbdvn_hb_mon_dev_valname"));
			ActionList.Add(new RowDataUpdate("tbl_heartbeat_mon_devices_valnames", "hb_mon_dev_valname", "substring(hb_mon_dev_valname, 1, 250)"));
			ActionList.Add(new ColumnModAction("tbl_heartbeat_mon_devices_valnames", new ColumnDef("hb_mon_dev_valname", COLTYPE.COLTYPE_ASTRING, 250, true)));
			ActionList.Add(new IndexAddAction("IX_hbdvn_hb_mon_dev_valname", "tbl_heartbeat_mon_devices_valnames", true, true, "hb_mon_dev_valname"));

			#endregion

			#region 2. Silly Bug, don't ask... - Case 1075

			ActionList.Add(new IndexDropAction("tbl_consolenoauth", "IX_tbl_consolenoauth_vdirpath"));
			// Recreated under the same name on vdirpath, passing a single false where the device
			// name indexes above pass true, true.
			ActionList.Add(new IndexAddAction("IX_tbl_consolenoauth_vdirpath", "tbl_consolenoauth", false, "vdirpath"));

			#endregion

			return this.PerformUpdate();
		}
	}
	
}
