/*
 * Adds site scoping and a shipped flag to system commands, then registers a server-wide and a
 * per-site permission for configuring them. All steps are queued before PerformUpdate runs them.
 */
namespace QuaviTec
{
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// This class will upgrade a SmartCMS database from 4.4.8 to 4.4.9
	/// </summary>
	internal class DB_4_4_9 : KWSDBStructUpgradeBase
	{
		public DB_4_4_9()
			: base(4, 4, 9)
		{
		}

		/// <summary>
		/// Execute all of the steps necessary to bring this database to the 4.4.9 structure level
		/// </summary>
		/// <returns></returns>
		public bool Run()
		{
			ActionList.Add(new ColumnAddAction("tbl_syscmd", new ColumnDef("site_id", COLTYPE.COLTYPE_INT, 0, true)));
			// Defaults to 0, so commands added after this upgrade start as not shipped unless a
			// value is given.
			ActionList.Add(new ColumnAddAction("tbl_syscmd", new ColumnDef("isShipped", COLTYPE.COLTYPE_BIT, 0, true, "0", "DF_tbl_syscmd_isShipped")));
			ActionList.Add(new FKConstraintAddAction("tbl_syscmd", "FK_tbl_syscmd_tbl_site", "site_id", "tbl_site", "site_id", false, false));
			// Marks the rows already in tbl_syscmd as shipped, which can only happen after the
			// column above exists.
			ActionList.Add(new RowDataUpdate("tbl_syscmd", "isShipped", "1"));

			ActionList.Add(new AddPermRowInsertAction("{F6647169-1F38-4f72-A5D0-9103A0CCE896}", "Configure Server-Wide System Commands", 
				"Allows a user to configure server-wide system commands that are available to all sites on the server.", AddPermRowInsertAction.PermRowTypes.Server));
			ActionList.Add(new AddPermRowInsertAction("{FC1BC7B3-8D19-4c6b-A78A-3354A5E5CA9E}", "Configure System Commands for a Site",
				"Allows a user to configure site-specific system commands that are only available to kiosks in that site.", AddPermRowInsertAction.PermRowTypes.Site));
			// Links the server permission to the site permission by their GUIDs, so it is queued
			// after both permission rows are inserted.
			ActionList.Add(new AddPermLinkRowInsertAction("{F6647169-1F38-4f72-A5D0-9103A0CCE896}", "{FC1BC7B3-8D19-4c6b-A78A-3354A5E5CA9E}"));

			return this.PerformUpdate();
		}
	}
}
