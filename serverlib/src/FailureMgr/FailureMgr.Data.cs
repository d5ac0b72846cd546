using System;
using System.Data;
using System.Data.Odbc;

using serverlib.Users.Roles;

namespace serverlib.FailureMgr
{
	public partial class FailureMgr
	{
		/// <summary>
		/// Writes one entry: at kiosk level into its own tbl_failalert_kiosk row, at the other levels
		/// into the rows of every kiosk the level covers (rows missing for a kiosk are added first).
		/// </summary>
		private void WriteFailureEntryData(UserToken ut, FailureEntry fe, int[] kioskIds)
		{
			using (OdbcConnection theconn = Database.UtilityFunctions.GetDBConnection())
			{
				theconn.Open();
				if (_fal == FailureAlertLevel.Kiosk)
				{
					CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetWriteFailureEntrySQL(fe), theconn);
					return;
				}
				foreach (int kid in kioskIds)
					CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetFailureMgrBigBangSQL(kid), theconn);
				CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetWriteFailureLevelMacroSQL(fe, kioskIds), theconn);
			}
		}

		private DataTable GetFailTypeGroupsDT()
		{
			using (OdbcConnection theconn = Database.UtilityFunctions.GetDBConnection())
			{
				theconn.Open();
				return CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetFailTypesGroupsSQL(), theconn);
			}
		}

		/// <summary>
		/// The fail types of a group with the settings in force: a kiosk's own rows, or for the other
		/// levels the defaults overlaid with the values cached for the level.
		/// </summary>
		private DataTable GetFailTypesDT(int fail_group_id)
		{
			using (OdbcConnection theconn = Database.UtilityFunctions.GetDBConnection())
			{
				theconn.Open();
				if (_fal == FailureAlertLevel.Kiosk)
					return CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetFailTypesSQL(_pkid, fail_group_id), theconn);
				DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetEmptyCacheFailSettingSQL(fail_group_id), theconn);
				foreach (DataColumn dc in dt.Columns) dc.ReadOnly = false;
				MergeFailureCacheData(ref dt);
				return dt;
			}
		}
	}
}
