using System;
using System.Data;
using System.Data.Odbc;

using CS_Utility_Lib.Database;

namespace FenmeVan
{
	public partial class FailTypeCollection
	{
		/// <summary>
		/// When a fail count, status or detail record differs from what was loaded, records the
		/// kiosk's state: a new tbl_status_hist row (severity = the worst current status, marked as
		/// a manual change when asked) and a tbl_status_hist_det row per fail type with failures.
		/// The loaded snapshot then follows the saved state. Gives false when nothing needed saving.
		/// </summary>
		public bool Save(ref OdbcConnection dbConn, DatabaseTypes dbType, bool ManualChange, out KioskStatuses OldStatus, out KioskStatuses NewStatus, out FailTypeIDs[] ClearedFailures)
		{
			OldStatus = LoadedStatus;
			NewStatus = CurrentStatus;
			ClearedFailures = ClearedItems;
			if (!SaveNeeded)
				return false;

			Record(ref dbConn, dbType, ManualChange);
			return true;
		}

		/// <summary>
		/// Records the kiosk's state again when the status its failures give under the thresholds in
		/// force now differs from RecordedStatus, the status last recorded for it (after the failure
		/// alert settings changed). Gives false when the two agree.
		/// </summary>
		public bool ReEvaluate(ref OdbcConnection dbConn, DatabaseTypes dbType, KioskStatuses RecordedStatus)
		{
			if (CurrentStatus == RecordedStatus)
				return false;

			Record(ref dbConn, dbType, false);
			return true;
		}

		/// <summary>
		/// Writes the status row and its detail rows; the loaded snapshot then follows them.
		/// </summary>
		private void Record(ref OdbcConnection dbConn, DatabaseTypes dbType, bool ManualChange)
		{
			KioskStatuses NewStatus = CurrentStatus;
			bool wasClosed = false;
			try
			{
				if (dbConn.State != ConnectionState.Open)
				{
					dbConn.Open();
					wasClosed = true;
				}

				using (OdbcTransaction trans = dbConn.BeginTransaction())
				{
					serverlib.Database.UtilityFunctions.ExecuteWithValues(dbConn, trans, false, "INSERT INTO tbl_status_hist (kiosk_id, severity_level, status_timestamp, manual_change) VALUES (?, ?, ?, ?)",
						_kiosk_id, (int)NewStatus, DateTime.Now, ManualChange ? 1 : 0);
					_statushist_id = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(trans));

					foreach (FailType ft in _ItemArray)
					{
						if (ft.CurrentCount <= 0)
						{
							ft.StatusHistDetId = 0;
							continue;
						}
						serverlib.Database.UtilityFunctions.ExecuteWithValues(dbConn, trans, false, "INSERT INTO tbl_status_hist_det (statushist_id, failtype_id, fail_count, triggered) VALUES (?, ?, ?, ?)",
							_statushist_id, (int)ft.FailTypeId, ft.CurrentCount, ft.IsTriggered ? 1 : 0);
						ft.StatusHistDetId = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(trans));
					}
					trans.Commit();
				}

				_LoadedArray.Clear();
				foreach (FailType ft in _ItemArray)
				{
					FailType ftLoaded = new FailType(ft.FailTypeId, _kiosk_id);
					ftLoaded.LoadValues(_statushist_id, ref dbConn, dbType);
					_LoadedArray.Add(ftLoaded);
				}
			}
			finally
			{
				if (wasClosed)
					try { dbConn.Close(); } catch (Exception) {}
			}
		}
	}
}
