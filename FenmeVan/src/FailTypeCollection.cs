using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;

using CS_Utility_Lib.Database;

namespace FenmeVan
{
	public partial class FailTypeCollection : IEnumerator, ICollection
	{
		private ArrayList		_ItemArray;
		private ArrayList		_LoadedArray;

		private int				_kiosk_id;
		// this is required as we add an entry to tbl_statushist
		// before all statushist_det entries are added 
		//        for performance reasons
		private int				_statushist_id;

		#region --- Properties ---
		/// <summary>
		/// Holds the working copy in _ItemArray and an untouched snapshot in _LoadedArray, loaded
		/// from the same data, to compare before saving.
		/// </summary>
		public FailType this[int index]
		{
			get	{ return (FailType)_ItemArray[index];	}
		}
		/// <summary>
		/// Linear search; returns null for a type not loaded, so AddFailure and ClearFailure on it
		/// throw NullReferenceException.
		/// </summary>
		public FailType this[FailTypeIDs FTID]
		{
			get
			{
				foreach(FailType ft in _ItemArray)
				{
					if(ft.FailTypeId == FTID)
						return ft;
				}

				return null;
			}
		}
		public KioskStatuses CurrentStatus
		{
			get
			{
				// Worst status wins, relying on Good < Warning < Error in the enum numbering; an
				// empty collection is Good.
				KioskStatuses ret = KioskStatuses.Good;
				foreach(FailType ft in _ItemArray)
				{
					KioskStatuses t = ft.CurrentStatus;
					if ((int)t > (int)ret)
						ret = t;
				}

				return ret;
			}

		}
		private FailTypeIDs[] ClearedItems
		{
			get
			{
				ArrayList	cle = new ArrayList();
				foreach(FailType oldft in _LoadedArray)
				{
					//did the loaded count have failures
					// AND the current count drop to zero
					// AND the loaded count is at/above the threshold
					if(oldft.CurrentCount >= 1
						&& this[oldft.FailTypeId].CurrentCount <= 0
						&& oldft.CurrentCount >= oldft.Threshold)
							cle.Add(oldft.FailTypeId);
				}

				return (FailTypeIDs[])cle.ToArray(typeof(FailTypeIDs));
			}
		}

		/// <summary>
		/// Returns the current KioskStatus of the 
		///		FailTypes that have been loaded
		/// </summary>
		private KioskStatuses LoadedStatus
		{
			get
			{
				KioskStatuses ret = KioskStatuses.Good;
				foreach(FailType ft in _LoadedArray)
				{
						KioskStatuses t = ft.CurrentStatus;
					if ((int)t > (int)ret)
						ret = t;
				}
	
				return ret;
			}
		}

		private bool SaveNeeded
		{
			get
			{
				foreach(FailType oldft in _LoadedArray)
				{
					// Both lists are filled in the same loop, so every snapshot type has a working
					// counterpart here.
					FailType ft = this[oldft.FailTypeId];

					// Detail trigger record is new
					if(oldft.StatusHistDetId != ft.StatusHistDetId)
						return true;

					// Status has change
					if(oldft.CurrentStatus != ft.CurrentStatus)
						return true;

					// FTN has changed down or up
					if(oldft.CurrentCount != ft.CurrentCount)
						return true;
				}

				return false;
			}
		}
		#endregion

		public FailTypeCollection(int KID)
		{
			_ItemArray = new ArrayList(11);
			_LoadedArray = new ArrayList(11);
			_kiosk_id = KID;
		}

		/// <summary>
		/// This method will
		///		create an ArrayList of FailType objects
		///     for the current KioskId 
		///		The ArrayList can be access via the 
		///			FailTypeCollection[] property
		/// </summary>
		public void Load(ref OdbcConnection dbConn, DatabaseTypes dbType)
		{
			FailTypeInfo[]	ftInfo = null;
			string			sSql = null;
			object			objRet = null;
			bool			wasClosed = false;

			try
			{
				// Both lists are cleared so a reload never mixes in items from an earlier load.
				_ItemArray.Clear();
				_LoadedArray.Clear();

				//if dbConn is closed, open it and note the fact with wasClosed
				if (dbConn.State != ConnectionState.Open)
				{
					dbConn.Open(); 
					wasClosed = true;
				}

				// Retrieve the current statushist_id
				sSql = "SELECT " + (dbType == DatabaseTypes.MSSQL ? "TOP 1 " : string.Empty) +
					"statushist_id FROM tbl_status_hist WHERE kiosk_id = " + _kiosk_id.ToString()
					+ " ORDER BY status_timestamp DESC" + (dbType == DatabaseTypes.MySQL ? " LIMIT 1" : string.Empty);
				objRet = Utils.GetDataObject(sSql, dbConn);
				// may not have been prior entries into tbl_status_hist
				_statushist_id = (objRet == null || objRet == DBNull.Value) ? 0 : Convert.ToInt32(objRet);

				// Retrieve All FailTypes by ID
				ftInfo = FailTypeInfo.GetAllFailTypeInfo(dbConn);

				// Create the FailType objects and
				FailType		ft;
				FailType		ftLoaded;
				foreach(FailTypeInfo ftii in ftInfo)
				{
					// load the FailType object
					ft = new FailType(ftii.FailTypeId, _kiosk_id);
					ft.LoadValues(_statushist_id, ref dbConn, dbType);
					_ItemArray.Add(ft);

					// load a 2nd copy for use when checking
					// load the "current" status
					// we don't want to re-load values that have just been 
					//     updated in tbl_status_hist_det etc.
					ftLoaded = new FailType(ftii.FailTypeId, _kiosk_id);
					ftLoaded.LoadValues(_statushist_id, ref dbConn, dbType);
					_LoadedArray.Add(ftLoaded);
				}
			}
			finally
			{
				ftInfo = null;
				sSql = null;
				objRet = null;

				// Closes only a connection this method opened itself.
				if(wasClosed)
						try { dbConn.Close(); } catch (Exception) {}
			}
		}

		public void AddFailure(FailTypeIDs FTID)
		{
			this[FTID].AddFailure();
		}

		public void ClearFailure(FailTypeIDs FTID)
		{
			this[FTID].ClearFailure();
		}

		public bool Save(ref OdbcConnection dbConn, DatabaseTypes dbType, out KioskStatuses OldStatus, out KioskStatuses NewStatus, out FailTypeIDs[] ClearedFailures)
		{
			return Save(ref dbConn, dbType, false, out OldStatus, out NewStatus, out ClearedFailures);
		}

		#region --- IEnumerator ---
		public IEnumerator GetEnumerator()
		{
			return _ItemArray.GetEnumerator();
		}
		/// <summary>
		/// Separate cursor from GetEnumerator; starts before the first item and stops at Count.
		/// </summary>
		int position = -1;
		public bool MoveNext()
		{
			// Stops growing at Count so repeated MoveNext calls past the end keep returning false.
			if(position < _ItemArray.Count)
				position++;
			return position < _ItemArray.Count;
		}
		public void Reset()
		{
			position = -1;
		}
		public object Current
		{
			get	{ return this[position]; }
		}
		#endregion

		#region --- ICollection ---
		void ICollection.CopyTo(System.Array myArr, int index)
		{
			// Uses GetEnumerator, so copies in _ItemArray order starting at the given index.
			foreach (FailType d in this)
			{
				myArr.SetValue(d, index);
				index++;
			}
		}
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}
		object ICollection.SyncRoot
		{
			get { return this; }
		}
		int ICollection.Count
		{
			get { return this._ItemArray.Count; }
		}
		#endregion
	}
}
