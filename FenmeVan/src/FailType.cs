/*
 * Reads failure-type definitions from tbl_failtypes and works out, for one kiosk, whether each
 * failure type has reached its alert threshold. FailTypeInfo holds the global definition of one
 * type, and GetAllFailTypeInfo lists ids in group and sort order, then builds one FailTypeInfo per
 * id on the same connection. FailType adds two more queries on top of that definition: a per-kiosk
 * override from tbl_failalert_kiosk and the current fail count from tbl_status_hist_det for a
 * given status history id. Threshold, CurrentStatus and IsTriggered are derived from those loaded
 * values, while AddFailure and ClearFailure change the count in memory only.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;

using CS_Utility_Lib.Database;

using serverlib.Database;

namespace FenmeVan
{
	public class FailTypeInfo
	{
		private int			_failtype_id;
		private string		_failtype_desc_short;
		private string		_failtype_desc_full;
		/// <summary>
		/// Any positive value marks the default threshold as fixed, so per-kiosk threshold
		/// overrides are ignored.
		/// </summary>
		private int			_fail_hardoccur;
		private int			_fail_occur_default;
		private int			_new_status_default;

		// Properties
		public FailTypeIDs FailTypeId
		{
			get	{ return (FailTypeIDs)_failtype_id;	}
		}
		public string ShortDescription
		{
			get	{ return _failtype_desc_short; }
		}
		public string LongDescription
		{
			get	{ return _failtype_desc_full; }
		}
		public bool FixedThreshold
		{
			get { return _fail_hardoccur > 0; }
		}
		public int DefaultThreshold
		{
			get { return _fail_occur_default; }
		}
		public KioskStatuses NewStatusDefault
		{
			get { return (KioskStatuses)_new_status_default; }
		}

		public FailTypeInfo(FailTypeIDs FTID)
			: this((int)FTID) {}
		public FailTypeInfo(int FTID)
			: this(FTID, null) {}
		public FailTypeInfo(FailTypeIDs FTID, OdbcConnection dbConn)
			: this((int)FTID, dbConn) {}
		/// <summary>
		/// With a null connection, one from UtilityFunctions.GetDBConnection is used and disposed
		/// after loading; a supplied connection is left for the caller to manage.
		/// </summary>
		public FailTypeInfo(int FTID, OdbcConnection dbConn)
		{
			_failtype_id = FTID;

			if(dbConn != null)
				LoadValues(dbConn);
			else
			{
				using(OdbcConnection dbConnLocal = UtilityFunctions.GetDBConnection())
				{
					LoadValues(dbConnLocal);
				}
			}
		}

		private void LoadValues(OdbcConnection dbConn)
		{
			// Expects a row for this id; when none matches, Rows[0] throws
			// IndexOutOfRangeException.
			string sSql = "SELECT * FROM tbl_failtypes WHERE failtype_id=" + _failtype_id.ToString();
			DataTable dt = Utils.GetDataTable(sSql, dbConn);

			_failtype_desc_short = Convert.ToString(dt.Rows[0]["failtype_desc_short"]);
			_failtype_desc_full = Convert.ToString(dt.Rows[0]["failtype_desc_full"]);

			_fail_hardoccur = Convert.ToInt32(dt.Rows[0]["fail_hardoccur"]);
			_fail_occur_default = Convert.ToInt32(dt.Rows[0]["fail_occur_default"]);
			_new_status_default = Convert.ToInt32(dt.Rows[0]["new_status_default"]);
			// Status codes outside the enum fall back to Good, so NewStatusDefault always yields a
			// named value.
			if(!Enum.IsDefined(typeof(KioskStatuses), _new_status_default))
				_new_status_default = (int)KioskStatuses.Good;
		}

		public static FailTypeInfo[] GetAllFailTypeInfo()
		{
			using(OdbcConnection dbConn = UtilityFunctions.GetDBConnection())
			{
				dbConn.Open();
				return GetAllFailTypeInfo(dbConn);
			}
		}

		public static FailTypeInfo[] GetAllFailTypeInfo(OdbcConnection dbConn)
		{
			// Only ids are read here; each FailTypeInfo then runs its own query, so n fail types
			// cost n+1 queries.
			string sSql = "SELECT failtype_id AS ID FROM tbl_failtypes ORDER BY fail_group_id, fail_sort_order";
			DataTable dt = Utils.GetDataTable(sSql, dbConn);

			ArrayList alFT = new ArrayList(dt.Rows.Count);
			foreach(DataRow dr in dt.Rows)
			{
				alFT.Add(new FailTypeInfo(Convert.ToInt32(dr["ID"]), dbConn));
			}

			return (FailTypeInfo[])alFT.ToArray(typeof(FailTypeInfo));
		}
	}

	public class FailType
	{
		private int			_kiosk_id;
		private int			_failtype_id;
		private string		_failtype_desc_short;
		private string		_failtype_desc_full;
		private int			_fail_hardoccur;
		private int			_fail_occur_default;
		private int			_occur_count;
		private int			_event_newstatus;
		private int			_fail_count;

		private int			_statushistdet_id;

		#region --- Properties ---
		public FailTypeIDs FailTypeId
		{
			get	{ return (FailTypeIDs)_failtype_id;	}
		}
		public string ShortDescription
		{
			get	{ return _failtype_desc_short; }
		}
		public string LongDescription
		{
			get	{ return _failtype_desc_full; }
		}
		/// <summary>
		/// Example: hardoccur 1, default 5, kiosk override 3 gives 5; with hardoccur 0 the same
		/// values give 3.
		/// </summary>
		public int Threshold
		{
			get
			{
				if(_fail_hardoccur > 0)
					return _fail_occur_default;

				return _occur_count;
			}
		}
		public int CurrentCount
		{
			get	{ return _fail_count; }
		}
		public KioskStatuses CurrentStatus
		{
			get
			{
				// Example: threshold 3 with count 2 gives Good, and count 3 gives EventNewStatus;
				// a threshold of 0 returns EventNewStatus even with no failures.
				if(CurrentCount >= Threshold)
					return (KioskStatuses)_event_newstatus;

				return KioskStatuses.Good;
			}
		}
		public bool IsTriggered
		{
			get { return CurrentStatus != KioskStatuses.Good; }
		}

		/// <summary>
		/// The collection compares this id between its two loaded copies to decide whether a save
		/// is needed.
		/// </summary>
		internal int StatusHistDetId
		{
			get { return _statushistdet_id; }
			set { _statushistdet_id = value; }
		}

		public KioskStatuses EventNewStatus
		{
			get { return (KioskStatuses)_event_newstatus; }
		}
		#endregion

		/// <summary>
		/// All other values stay zero or null until LoadValues runs.
		/// </summary>
		internal FailType(FailTypeIDs FTID, int KID)
		{
			_kiosk_id = KID;
			_failtype_id = (int)FTID;
		}

		/// <summary>
		/// StatusHistId is required when loading _fail_count for each FailType
		/// </summary>
		/// <param name="StatusHistId"></param>
		/// <param name="dbConn"></param>
		/// <param name="dbType"></param>
		internal void LoadValues(int StatusHistId, ref OdbcConnection dbConn, DatabaseTypes dbType)
		{
			string			sSql = null;
			// The connection is closed afterwards only if this method opened it, so a caller's
			// open connection stays open.
			bool			wasClosed = false;
			DataTable		dt = null;

			try
			{
				//if dbConn is closed, open it and note the fact with wasClosed
				if (dbConn.State != ConnectionState.Open)
					{dbConn.Open(); wasClosed = true;}

				//run a query using the FailTypeId to load basic info
				sSql = "SELECT * FROM tbl_failtypes WHERE failtype_id=" +
					_failtype_id.ToString();
				dt = Utils.GetDataTable(sSql,dbConn);

				//load basic info
				_failtype_desc_short = Convert.ToString(dt.Rows[0]["failtype_desc_short"]);
				_failtype_desc_full = Convert.ToString(dt.Rows[0]["failtype_desc_full"]);
				_fail_hardoccur = Convert.ToInt32(dt.Rows[0]["fail_hardoccur"]);
				_fail_occur_default = Convert.ToInt32(dt.Rows[0]["fail_occur_default"]);

				// Set the occur_count here in case the 
				// threshold is overridden for this kiosk (below)
				_occur_count = _fail_occur_default;
				_event_newstatus = Convert.ToInt32(dt.Rows[0]["new_status_default"]);

				// Threshold and Status may be overridden for this kiosk
				// This is not necessarily needed when _fail_hardoccur flag is true
				sSql = "SELECT fa.occur_count, fa.event_newstatus " + 
					"FROM tbl_failalert_kiosk fa " + 
					"WHERE fa.kiosk_id = " + _kiosk_id.ToString() + " " +
					"AND fa.failtype_id = " + _failtype_id.ToString();
				dt = Utils.GetDataTable(sSql,dbConn);
				if(dt.Rows.Count > 0)
				{
					// A null occur_count falls back to the default, and a null event_newstatus
					// keeps new_status_default from tbl_failtypes.
					_occur_count = dt.Rows[0]["occur_count"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["occur_count"]) : _fail_occur_default;
					if (dt.Rows[0]["event_newstatus"] != null && dt.Rows[0]["event_newstatus"] != DBNull.Value)
						_event_newstatus = Convert.ToInt32(dt.Rows[0]["event_newstatus"]);
				}

				// When no detail row exists, for example StatusHistId 0 for a kiosk with no
				// history, the count and detail id keep their values, which are zero on a fresh
				// object.
				sSql = "SELECT fail_count, statushistdet_id FROM tbl_status_hist_det " +
					"WHERE (statushist_id = " + StatusHistId.ToString() + ") AND " +
					"(failtype_id = " + _failtype_id.ToString() + ")";
				dt = Utils.GetDataTable(sSql, dbConn);
				if(dt.Rows.Count > 0)
				{
					_fail_count = dt.Rows[0]["fail_count"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["fail_count"]) : 0;
					_statushistdet_id = dt.Rows[0]["statushistdet_id"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["statushistdet_id"]) : 0;
				}
			}
			finally
			{
				sSql = null;
				// Close errors are swallowed so they cannot replace an exception thrown in the try
				// block.
				if(wasClosed)
						try { dbConn.Close(); } catch (Exception) {}
				if (dt != null)
				{
					try {dt.Dispose();}  catch (Exception) {}
					dt = null;
				}
			}
		}

		internal void AddFailure()
		{
			// Only the in-memory count changes; nothing here writes to the database.
			_fail_count++;
		}

		internal void ClearFailure()
		{
			_fail_count = 0;
		}
	}
}
