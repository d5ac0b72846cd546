/*
 * Works out which server commands may be offered for a site, group, project or kiosk, and queues a
 * chosen command for every kiosk in a site, group or project. Each per-scope lookup resolves a
 * kiosk list and a site id, then passes them to one shared filter. That filter combines platform
 * attributes on the ServerCommandValues members with a site screenshot rule and a Knox rule.
 * Pushing checks the token's permission for the scope, builds one ServerCommand insert per kiosk,
 * runs all of them in a single transaction, and then queues a mobile notification for those
 * kiosks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Kiosks.Notifications.Push;
using serverlib.Users.Roles;

namespace serverlib.Kiosks.ServerCommands
{
	using UtilityFunctions = serverlib.Database.UtilityFunctions;
	public static class Utilities
	{
		#region Helpers

		/// <summary>
		/// Falls back to the enum member's name when StringEnum yields null or empty text.
		/// </summary>
		public static string GetDescriptionFromCommandVal(ServerCommandValues cmd)
		{
			string tmp = StringEnum.GetStringValue(cmd);
			if (string.IsNullOrEmpty(tmp))
				return cmd.ToString();
			return tmp;
		}

		/// <summary>
		/// Marked obsolete at error level, so any call to it fails to compile. It applies no
		/// platform filtering.
		/// </summary>
		[Obsolete("Use new level-specific methods instead", true)]
		public static DataTable GetServerCommandValuesDT(bool IncludeNoOp)
		{
			DataTable ret = new DataTable();
			ret.Columns.Add("Name", typeof(string));
			ret.Columns.Add("Value", typeof(int));

			int[] tmp = (int[])Enum.GetValues(typeof(ServerCommandValues));
			foreach (int i in tmp)
			{
				if (IncludeNoOp || i != (int)ServerCommandValues.Nothing)
				{
					DataRow DR = ret.NewRow();
					DR["Value"] = i;
					DR["Name"] = GetDescriptionFromCommandVal((ServerCommandValues)i);

					ret.Rows.Add(DR);
				}
			}

			return ret;
		}

		public static ServerCommandValues[] GetServerCommandValuesForSite(Int32 SiteId, bool IncludeNoOp, IDbConnection dbc)
		{
			int[] KIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true, dbc);
			return GetServerCommandValuesForKiosks(KIDS, SiteId, IncludeNoOp, dbc);
		}

		/// <summary>
		/// The group's site id feeds the screenshot rule in the shared filter.
		/// </summary>
		public static ServerCommandValues[] GetServerCommandValuesForGroup(Int32 GroupId, bool IncludeNoOp, IDbConnection dbc)
		{
			int[] KIDS = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, true, dbc);
			return GetServerCommandValuesForKiosks(KIDS, serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(GroupId, dbc), IncludeNoOp, dbc);
		}

		public static ServerCommandValues[] GetServerCommandValuesForProject(Int32 ProjectId, bool IncludeNoOp, IDbConnection dbc)
		{
			int[] KIDS = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectId, true, dbc);
			return GetServerCommandValuesForKiosks(KIDS, serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(ProjectId, dbc), IncludeNoOp, dbc);
		}

		public static ServerCommandValues[] GetServerCommandValuesForKiosk(Int32 KioskId, bool IncludeNoOp, IDbConnection dbc)
		{
			return GetServerCommandValuesForKiosks(new int[] { KioskId }, serverlib.Sites.UtilityFunctions.GetSiteIdFromKioskId(KioskId, dbc), IncludeNoOp, dbc);
		}

		/// <summary>
		/// An empty kiosk list returns an empty array before any query. Otherwise each distinct
		/// platform is collected once and the attribute filter runs over all of them. ScreenCapture
		/// is then dropped when the site allows zero screenshots. RebootKiosk and KillAndReboot are
		/// dropped only when Android is the sole platform and no kiosk row has a Knox version.
		/// Example: a mix of Android and another platform keeps RebootKiosk, while Android-only
		/// kiosks whose knox_version is all NULL lose it.
		/// </summary>
		private static ServerCommandValues[] GetServerCommandValuesForKiosks(Int32[] KIDS, int? SiteId, bool IncludeNoOp, IDbConnection dbc)
		{
			if (KIDS.Length < 1)
				return new ServerCommandValues[] { };

			string KIDIn = UtilityFunctions.ConvertIntArrayToCS(KIDS);
			string sql = "SELECT DISTINCT platform_id, knox_version FROM tbl_kiosk WHERE kiosk_id IN (" + KIDIn + ")";
			DataTable KioskPlatforms = Utils.GetDataTable(sql, dbc);

			// Determine which IDs we should limit the result.
			List<KioskPlatform> kpl = new List<KioskPlatform>(3);
			bool androidKioskDetected = false;
			for (int i = 0; i < KioskPlatforms.Rows.Count; ++i)
			{
				KioskPlatform kp = (KioskPlatform)Convert.ToInt32(KioskPlatforms.Rows[i][0]);
				// Check if this is an android kiosk with knox (since we can only send certain commands to them)
				if (kp == KioskPlatform.Android)
				{
					// The as cast yields null for DBNull, so any non-NULL knox_version marks Knox,
					// even an empty string.
					string knoxVersion = KioskPlatforms.Rows[i][1] as string;
					if (null != knoxVersion)
						androidKioskDetected = true;
				}

				if (!kpl.Contains(kp))
					kpl.Add(kp);
			}

			List<ServerCommandValues> result = new List<ServerCommandValues>(GetServerCommandsForPlatform(kpl, IncludeNoOp));

			// A null SiteId skips this rule, leaving ScreenCapture to the platform filter alone.
			if (SiteId != null && serverlib.Sites.UtilityFunctions.GetMaxKioskScreenshots(SiteId.Value, dbc) == 0)
				result.RemoveAll((ServerCommandValues a) => { return a == ServerCommandValues.ScreenCapture; });

			/* Remove the commands that cannot be sent (KNOX only) if ONLY android, unless we detect android kiosks with knox. */
			if (kpl.Count == 1 && kpl[0] == KioskPlatform.Android && !androidKioskDetected)
			{
				result.RemoveAll((ServerCommandValues a) => { return (a == ServerCommandValues.RebootKiosk || a == ServerCommandValues.KillAndReboot); });
			}

			return result.ToArray();
		}

		public static DataTable GetServerCommandValuesDTFromArray(ServerCommandValues[] scva)
		{
			DataTable ret = new DataTable();
			ret.Columns.Add("Name", typeof(string));
			ret.Columns.Add("Value", typeof(int));

			foreach (ServerCommandValues scv in scva)
			{
				DataRow DR = ret.NewRow();
				DR["Value"] = (int)scv;
				DR["Name"] = GetDescriptionFromCommandVal(scv);
				ret.Rows.Add(DR);
			}
			return ret;
		}

		public static ServerCommandValues[] GetServerCommandsForPlatform(KioskPlatform kp, bool IncludeNoOp)
		{
			return GetServerCommandsForPlatform(new KioskPlatform[] { kp }, IncludeNoOp);
		}

		/// <summary>
		/// Walks the enum's public static fields, one per member. A member without
		/// KioskPlatformSupportedAttribute is allowed on every platform; otherwise the attribute's
		/// IsSupported decides against the whole platform set.
		/// </summary>
		public static ServerCommandValues[] GetServerCommandsForPlatform(System.Collections.Generic.IEnumerable<KioskPlatform> iekp, bool IncludeNoOp)
		{
			List<ServerCommandValues> allowed = new List<ServerCommandValues>();

			Type t = typeof(ServerCommandValues);

			foreach (FieldInfo info in t.GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				KioskPlatformSupportedAttribute kpsa = Attribute.GetCustomAttribute(info, typeof(KioskPlatformSupportedAttribute)) as KioskPlatformSupportedAttribute;
				if (kpsa == null || kpsa.IsSupported(iekp))
				{
					ServerCommandValues tmp = (ServerCommandValues)(info.GetValue(null));
					if (IncludeNoOp || tmp != ServerCommandValues.Nothing)
					{
						allowed.Add(tmp);
					}
				}
			}
			return allowed.ToArray();
		}

		#endregion Helpers

		#region Push Command

		/// <summary>
		/// Requires the site-level system command permission before resolving the site's kiosks.
		/// </summary>
		public static void PushCommandToSite(Int32 SiteId, ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS, UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.EditSiteSystemCommands, SiteId, RoleAccessType.Site))
				throw new TokenPermissionException();

			int[] KIDS = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(SiteId, true);
			PushCommandToKiosks(KIDS, Cmd, CmdRun, UseKioskTS);
		}

		public static void PushCommandToGroup(Int32 GroupId, ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS, UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.EditGroupSystemCommands, GroupId, RoleAccessType.Group))
				throw new TokenPermissionException();

			int[] KIDS = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(GroupId, true);
			PushCommandToKiosks(KIDS, Cmd, CmdRun, UseKioskTS);
		}

		/// <summary>
		/// Project scope is authorized by EditKioskSystemCommands at project level.
		/// </summary>
		public static void PushCommandToProject(Int32 ProjectID, ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS, UserToken ut)
		{
			if (!ut.DoesTokenAllow(RolePerms.EditKioskSystemCommands, ProjectID, RoleAccessType.Project))
				throw new TokenPermissionException();

			int[] KIDS = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(ProjectID, true);
			PushCommandToKiosks(KIDS, Cmd, CmdRun, UseKioskTS);
		}

		/// <summary>
		/// Checks no permission itself, so callers must authorize first. Each kiosk gets a new
		/// command with its own generated id, and all inserts run in one transaction. The
		/// notification is queued only after ExecuteSQLTransaction returns, so a transaction that
		/// throws stops the method before any kiosk is notified.
		/// </summary>
		internal static void PushCommandToKiosks(int[] KIDS, ServerCommandValues Cmd, DateTime CmdRun, bool UseKioskTS)
		{
			List<TransactionCommand> lst = new List<TransactionCommand>(KIDS.Length);
			foreach (int KID in KIDS)
			{
				Guid ServerCommandID;
				ServerCommand sc = new ServerCommand(KID, Cmd, CmdRun, UseKioskTS);
				lst.Add(sc.GetSaveSQL(out ServerCommandID));
			}

			using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
			{
				Utils.ExecuteSQLTransaction(lst.ToArray(), dbc);
			}

			MobileNotifySvcHelper.QueueServerCmdMessage(KIDS);
		}

		#endregion Push Command
	}
}
