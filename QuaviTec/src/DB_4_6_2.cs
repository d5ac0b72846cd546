/*
 * Registers two service commands and adds an is_base_revision flag to releases. It then rebuilds
 * the five release views so each one exposes the new column. The views name their columns
 * explicitly, so they are dropped and recreated rather than picking up the column on their own.
 * All steps are queued in ActionList and run by PerformUpdate, whose result Run returns.
 */
namespace QuaviTec
{
	using System.Linq;

	using CreateDB;

	/// <summary>
	/// This class will upgrade a SmartCMS database from 4.6.1 to 4.6.2
	/// </summary>
	internal class DB_4_6_2 : KWSDBStructUpgradeBase
	{

		public DB_4_6_2()
			: base(4, 6, 2)
		{
		}

		/// <summary>
		/// Execute all of the steps necessary to bring this database to the 4.6.2 structure level
		/// </summary>
		/// <returns></returns>
		public bool Run()
		{

			// Add our client commands that ARE NOT tied to a specific revision. (NOTE: Some of the system commands were added in 4_6_1)
			
			ActionList.Add(new AddCustomCommandAction("Clear Application Event Log", "ClearEventLog.vbs", AddCustomCommandAction.CustomCommandMode.ServiceCommand));
			// Each command pairs a display name with a script file and is added in service command
			// mode.
			ActionList.Add(new AddCustomCommandAction("Clear Client Stats DB", "ClearLocalStats.vbs", AddCustomCommandAction.CustomCommandMode.ServiceCommand));

			#region Add the "is_base_revision" flag and add the helper views to make Release Management work

			// Not nullable, with a default of 0, so every existing release becomes a non-base
			// revision.
			ActionList.Add(new ColumnAddAction("tbl_release", new CreateDB.ColumnDef("is_base_revision", COLTYPE.COLTYPE_BIT, 1, false, "0", "DF_tbl_release_is_base_revision")));

			// Drop the existing release views so they can be recreated with the new column.
			ActionList.Add(new ViewDropAction("vw_release"));
			// All five views are dropped before any is recreated. The creates come after the
			// column add because each one selects tbl_release.is_base_revision.
			ActionList.Add(new ViewDropAction("vw_release_group"));
			ActionList.Add(new ViewDropAction("vw_release_kiosk"));
			ActionList.Add(new ViewDropAction("vw_release_project"));
			ActionList.Add(new ViewDropAction("vw_release_site"));
			
			// There SHOULD be no data in these views, so we are fine executing our a NOSPLIT version of the views to clean up some limitations in ExportDB
			ActionList.Add(new ViewCreateAction("CREATE VIEW vw_release\r\nAS\r\nSELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id,\r\n                       tbl_release.download_count, tbl_release.is_base_revision, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, \r\n                      tbl_release_category.display AS rel_cat_display\r\nFROM         tbl_release INNER JOIN\r\n                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id\r\n"));
			// Like vw_release, this view inner joins tbl_release_category, so a release without a
			// matching category drops out. It adds group_id through tbl_group_release, so a
			// release appears once per linked group and not at all without a group link.
			ActionList.Add(new ViewCreateAction("CREATE VIEW vw_release_group\r\nAS\r\nSELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id,\r\n                       tbl_release.download_count, tbl_release.is_base_revision, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, \r\n                      tbl_release_category.display AS rel_cat_display, tbl_group_release.group_id\r\nFROM         tbl_release INNER JOIN\r\n                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN\r\n                      tbl_group_release ON tbl_release.ID = tbl_group_release.release_id\r\n"));
			// Same shape, keyed by kiosk through tbl_kiosk_release.
			ActionList.Add(new ViewCreateAction("CREATE VIEW vw_release_kiosk\r\nAS\r\nSELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id,\r\n                       tbl_release.download_count, tbl_release.is_base_revision, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, \r\n                      tbl_release_category.display AS rel_cat_display, tbl_kiosk_release.kiosk_id\r\nFROM         tbl_release INNER JOIN\r\n                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN\r\n                      tbl_kiosk_release ON tbl_release.ID = tbl_kiosk_release.release_id\r\n"));
			// Same shape, keyed by project through tbl_project_release.
			ActionList.Add(new ViewCreateAction("CREATE VIEW vw_release_project\r\nAS\r\nSELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id,\r\n                       tbl_release.download_count, tbl_release.is_base_revision, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, \r\n                      tbl_release_category.display AS rel_cat_display, tbl_project_release.project_id\r\nFROM         tbl_release INNER JOIN\r\n                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN\r\n                      tbl_project_release ON tbl_release.ID = tbl_project_release.release_id\r\n"));
			// Reaches sites through groups: tbl_group_release gives the group, and tbl_site
			// matches on group_id. A release linked to two groups that each have one site
			// therefore returns two rows, one per site_id.
			ActionList.Add(new ViewCreateAction("CREATE VIEW vw_release_site\r\nAS\r\nSELECT     tbl_release.ID, tbl_release.Rev_No, tbl_release.Rel_Date, tbl_release.Features, tbl_release.LastUpdate, tbl_release.user_id,\r\n                       tbl_release.download_count, tbl_release.is_base_revision, tbl_release.rel_cat_id, tbl_release_category.name AS rel_cat_name, \r\n                      tbl_release_category.display AS rel_cat_display, tbl_site.site_id\r\nFROM         tbl_release INNER JOIN\r\n                      tbl_release_category ON tbl_release.rel_cat_id = tbl_release_category.rel_cat_id INNER JOIN\r\n                      tbl_group_release ON tbl_release.ID = tbl_group_release.release_id INNER JOIN\r\n                      tbl_site ON tbl_group_release.group_id = tbl_site.group_id\r\n"));
			#endregion

			return this.PerformUpdate();
		}
	}


}
