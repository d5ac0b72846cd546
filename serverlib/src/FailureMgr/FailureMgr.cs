/*
 * FailureMgr holds the failure-alert settings for one item at a chosen level (kiosk, project,
 * group or site), identified by _pkid. The constructor fills _rgFailGroupItem with one
 * FailureEntry per failure type, reading groups from GetFailTypeGroupsDT and types from
 * GetFailTypesDT. At kiosk level it first runs the BigBang statement. CommitData and
 * RestoreDefaults both check the caller's token before writing. For levels above kiosk,
 * occur_count and event_newstatus are also stored as custom data items under "fmcache:" keys,
 * which RestoreDefaults deletes and MergeFailureCacheData reads back onto rows.
 */
using System;
using System.Data.Odbc;
using System.Data;
using System.Collections;
using System.Data.Common;

using serverlib.Users.Roles;
using serverlib.CustomData;

namespace serverlib.FailureMgr
{
	public partial class FailureMgr
	{
		# region declarations

		// Related constants
        private const string FMCACHE_PREFIX = "fmcache:";

		// Related members
        internal ArrayList _rgFailGroupItem;
		/// <summary>
		/// The level drives which kiosks are affected, which permission is checked and which custom
		/// data type holds the cached values.
		/// </summary>
		private FailureAlertLevel _fal;
		/// <summary>
		/// Id of the item at level _fal; stays -1 only if a caller passes -1.
		/// </summary>
		internal int _pkid = -1; // could be kioskid, siteid, projectid

		# endregion

		# region constructors
		/// <summary>
		/// At kiosk level the BigBang statement runs before InitArray, so the entries are loaded
		/// from whatever that statement leaves in the database.
		/// </summary>
		public FailureMgr( FailureAlertLevel thefal, int thepkid )
		{
			_fal = thefal;
			_pkid = thepkid;
			if ( thefal == FailureAlertLevel.Kiosk )
				BigBang();
			InitArray();
		}
		# endregion

		# region public properties
        /// <summary>
        /// Setting fal after construction does not reload _rgFailGroupItem, so the entries still
        /// reflect the level used when they were loaded.
        /// </summary>
        public FailureAlertLevel fal
        {
            get { return _fal; }
            internal set { _fal = value; }
        }
		# endregion

		# region public method

		/// <summary>
		/// Keyed by FailAlertKioskID, not by list position. Both get and set do a linear search,
		/// and an unknown id throws ArgumentOutOfRangeException rather than adding an entry.
		/// </summary>
		public FailureEntry this[int failalert_kiosk_id]
		{
			get
			{
				return (FailureEntry)_rgFailGroupItem[FindIndexForFailAlertKioskID( failalert_kiosk_id )];
			}
			set
			{
				_rgFailGroupItem[FindIndexForFailAlertKioskID(failalert_kiosk_id)] = value;
			}
		}

		/// <summary>
		/// Maps the level to a permission, the item to check it on, and a role type. Any level not
		/// listed keeps GODBIT with _pkid and the default RoleAccessType.
		/// </summary>
		public bool DoesAllowTokenFailureMgrWrapper(ref UserToken ut)
		{
			RolePerms theakp = RolePerms.GODBIT;
			int theitemid = _pkid;
			RoleAccessType theRoleType = default(RoleAccessType);
			switch (fal)
			{
				case FailureAlertLevel.Project:
				case FailureAlertLevel.Kiosk:   // these levels contain legacy permission names
					theakp = RolePerms.EditFailureMgr;
					theRoleType = RoleAccessType.Project;
					// Kiosk-level rights are checked on the project that owns the kiosk. For
					// example, kiosk 40 in project 7 is checked as EditFailureMgr on project 7.
					if (fal == FailureAlertLevel.Kiosk)
						theitemid = serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(_pkid);
					break;
				case FailureAlertLevel.Group:
					theakp = RolePerms.EditFailureAlertsGroup;
					theRoleType = RoleAccessType.Group;
					break;
				case FailureAlertLevel.Site:
					theakp = RolePerms.EditFailureAlertsSite;
					theRoleType = RoleAccessType.Site;
					break;
			}
			return ut.DoesTokenAllow(theakp, theitemid, theRoleType);
		}

        /// <summary>
        /// Get the appropriate CustomItemData() object, depending on _fal and _pkid
        /// </summary>
        private CustomItemData GetFailAlertCustomDataItemObject()
        {
            CustomItemData retval = null;
            // Kiosk level leaves retval null. Every shown caller uses the result only after
            // testing fal != Kiosk.
            switch (_fal)
            {
                case FailureAlertLevel.Site:
                    retval = new CustomSiteData(_pkid, true);
                    break;
                case FailureAlertLevel.Group:
                    retval = new CustomGroupData(_pkid, true);
                    break;
                case FailureAlertLevel.Project:
                    retval = new CustomProjectData(_pkid, true);
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Sets the value of the cache element.  If it doesn't exist then 
        /// create one.  This is a helper function for CommitData(UserToken ut)
        /// as it is very repetitive.
        /// </summary>
        private void SetCacheValue(CustomItemData cid, string KeyName, string SettingValue)
        {
            // Creates the item on first use. If the key is not yet in the level's name list, the
            // name is added and the list saved before the item is built with that name's NameID.
            // If it still cannot be found after saving, an exception is thrown.
            CustomDataItem cdi = cid[KeyName];
            if (cdi == null)
            {
                CustomDataNameList cdnl = new CustomDataNameList(0, GetCustomDataTypeLevel());
                int theindex = cdnl.IndexOf(KeyName);
                if (theindex == -1)
                {
                    cdnl.AddName(KeyName);
                    cdnl.SaveList();
                    theindex = cdnl.IndexOf(KeyName);
                    if (theindex == -1)
                        throw new Exception("Name '" + KeyName + "' is invalid.  It is not part of the available name list.");
                }
                cid[KeyName] = new CustomDataItem(_pkid, cdnl[theindex].NameID, SettingValue);

            } else
            {
                // Updates the existing item in place. Nothing is persisted until the caller calls
                // SaveItems on cid.
                cdi.Data = SettingValue;
            }

        }

        /// <summary>
        /// Kiosk level has no custom data type and lands in the throwing default branch, so this
        /// must only run for site, group or project.
        /// </summary>
        private CustomDataType GetCustomDataTypeLevel()
        {
            switch (fal)
            {
                case FailureAlertLevel.Site:
                    return CustomDataType.Site;
                case FailureAlertLevel.Group:
                    return CustomDataType.Group;
                case FailureAlertLevel.Project:
                    return CustomDataType.Project;
                default:
                    throw new Exception("GetCustomDataTypeLevel() has invalid FailureAlertLevel");
            }
        }

        /// <summary>
        /// The kiosk list and custom data object are built before the permission check, so a denied
        /// token still causes those lookups. For each entry, the settings are written to every
        /// affected kiosk. Above kiosk level, the same values are cached, e.g. failtype 12 with
        /// OccurCount 3 becomes "fmcache:occur_count:12" = "3". EventNewStatus is stored as its
        /// integer value.
        /// </summary>
        public void CommitData(UserToken ut)
        {
            int[] theintarray = GetIntArrayOfKiosksForFailAlertLevel();
            CustomItemData cid = GetFailAlertCustomDataItemObject();
            if (!DoesAllowTokenFailureMgrWrapper(ref ut))
                throw new TokenPermissionException("The user token provided does not have the necessary permissions for editing this projects failure events.");

            for (int i = 0; i < _rgFailGroupItem.Count; i++)
            {
                // A level with no kiosks skips the kiosk writes, but its values are still cached
                // below.
                if ( theintarray.Length > 0 )
                    WriteFailureEntryData(ut, (FailureEntry)_rgFailGroupItem[i], theintarray);

                if (fal != FailureAlertLevel.Kiosk)
                {
                    SetCacheValue(cid, GetFailItemKeyName("occur_count", ((FailureEntry)_rgFailGroupItem[i]).FailtypeID.ToString()), ((FailureEntry)_rgFailGroupItem[i]).OccurCount.ToString());
                    SetCacheValue(cid, GetFailItemKeyName("event_newstatus", ((FailureEntry)_rgFailGroupItem[i]).FailtypeID.ToString()), ((int)((FailureEntry)_rgFailGroupItem[i]).EventNewStatus).ToString());
                }
            }
            
            // A single SaveItems after the loop persists every cached value set by SetCacheValue.
            if(fal != FailureAlertLevel.Kiosk)
                cid.SaveItems();
        }


		/// <summary>
		/// Gets a list of all affected kiosks based on the failure alert level.
		/// </summary>
		public int[] GetIntArrayOfKiosksForFailAlertLevel()
		{
			// Stays null for a level value not covered by the switch.
			int[] theintarray = null;

			switch (_fal)
			{
				case FailureAlertLevel.Kiosk:
					theintarray = new int[] { _pkid };
					break;
				case FailureAlertLevel.Project:
					theintarray = serverlib.Projects.UtilityFunctions.GetKioskIdsForProjId(_pkid, false);
					break;
				case FailureAlertLevel.Group:
					theintarray = serverlib.Groups.UtilityFunctions.GetKioskIdsForGroupId(_pkid, false);
					break;
				case FailureAlertLevel.Site:
					theintarray = serverlib.Sites.UtilityFunctions.GetKioskIdsForSiteId(_pkid, false);
					break;
			}

			return theintarray;
		}

		public int GetAffectedKioskCount()
		{
			return GetIntArrayOfKiosksForFailAlertLevel().Length;
		}

		/// <summary>
		/// Returns the first entry with a matching id.
		/// </summary>
		internal int FindIndexForFailAlertKioskID( int failalert_kiosk_id )
		{
			for (int i = 0; i < _rgFailGroupItem.Count; i++)
			{
				if (((FailureEntry)_rgFailGroupItem[i]).FailAlertKioskID == failalert_kiosk_id)
				{
					return i;
				}
			}

			throw new ArgumentOutOfRangeException("FailAlertKioskID not found");
		}

		/// <summary>
		/// Builds one flat table. Each group adds a header row carrying only fail_group_id and
		/// fail_group_desc, followed by its item rows in fail_sort_order, whose group columns stay
		/// DBNull.
		/// </summary>
		public System.Data.DataTable GetSummaryDT()
		{
			System.Data.DataTable retdt = new System.Data.DataTable("FailTypes");

			retdt.Columns.Add("fail_group_id", typeof(System.Int32));
			retdt.Columns.Add("fail_group_desc", typeof(string));
			retdt.Columns.Add("failalert_kiosk_id", typeof(System.Int32));
			retdt.Columns.Add("occur_count", typeof(System.Int32));
			retdt.Columns.Add("override_default", typeof(System.Boolean));
			retdt.Columns.Add("event_newstatus", typeof(System.Int32));

			retdt.Columns.Add("failtype_id", typeof(System.Int32));
			retdt.Columns.Add("failtype_desc_short", typeof(string));
			retdt.Columns.Add("failtype_desc_full", typeof(string));
			retdt.Columns.Add("fail_hardoccur", typeof(System.Boolean));
			retdt.Columns.Add("fail_occur_default", typeof(System.Int32));
			retdt.Columns.Add("fail_sort_order", typeof(System.Int32));

			System.Data.DataTable theformsdt = GetFailTypeGroupsDT();

			for (int i = 0; i < theformsdt.Rows.Count; i++)
			{
				System.Data.DataTable theitemsdt = GetFailGroupItemsDT(System.Convert.ToInt32(theformsdt.Rows[i]["fail_group_id"]));

				System.Data.DataRow theformrow = retdt.NewRow();
				theformrow["fail_group_id"] = theformsdt.Rows[i]["fail_group_id"];
				theformrow["fail_group_desc"] = theformsdt.Rows[i]["fail_group_desc"];

				retdt.Rows.Add(theformrow);

				for (int j = 0; j < theitemsdt.Rows.Count; j++)
				{
					// Values are taken from the FailureEntry found through the indexer, not from
					// the intermediate row, which supplies only the id and the order.
					FailureEntry thefe = this[System.Convert.ToInt32(theitemsdt.Rows[j]["failalert_kiosk_id"])];

					System.Data.DataRow theitemrow = retdt.NewRow();
					theitemrow["failalert_kiosk_id"] = thefe.FailAlertKioskID;
					theitemrow["occur_count"] = thefe.OccurCount;
					theitemrow["override_default"] = thefe.HasOverrideDefault;
					theitemrow["event_newstatus"] = thefe.EventNewStatus;

					theitemrow["failtype_id"] = thefe.FailtypeID;
					theitemrow["failtype_desc_short"] = thefe.FailtypeDescShort;
					theitemrow["failtype_desc_full"] = thefe.FailtypeDescFull;
					theitemrow["fail_hardoccur"] = thefe.IsHardOccur;
					theitemrow["fail_occur_default"] = thefe.FailOccurDefault;
					theitemrow["fail_sort_order"] = thefe.FailSortOrder;
					retdt.Rows.Add(theitemrow);
				}
			}

			return retdt;
		}

		/// <summary>
		/// Filters the in-memory entries to one group; a group id with no entries yields an empty
		/// table with all columns.
		/// </summary>
		public System.Data.DataTable GetFailGroupItemsDT(int fail_group_id)
		{
			System.Data.DataTable retdt = new System.Data.DataTable();

			retdt.Columns.Add("failalert_kiosk_id", typeof(System.Int32));
			retdt.Columns.Add("occur_count", typeof(System.Int32));
			retdt.Columns.Add("override_default", typeof(System.Boolean));
			retdt.Columns.Add("event_newstatus", typeof(System.Int32));
			retdt.Columns.Add("failtype_id", typeof(System.Int32));
			retdt.Columns.Add("failtype_desc_short", typeof(string));
			retdt.Columns.Add("failtype_desc_full", typeof(string));
			retdt.Columns.Add("fail_hardoccur", typeof(System.Boolean));
			retdt.Columns.Add("fail_occur_default", typeof(System.Int32));
			retdt.Columns.Add("fail_sort_order", typeof(System.Int32));

			

			for (int i = 0; i < _rgFailGroupItem.Count; i++)
			{
				if (((FailureEntry)_rgFailGroupItem[i]).FailGroupID == fail_group_id)
				{
					System.Data.DataRow theitemrow = retdt.NewRow();
					theitemrow["failalert_kiosk_id"] = ((FailureEntry)_rgFailGroupItem[i]).FailAlertKioskID;
					theitemrow["occur_count"] = ((FailureEntry)_rgFailGroupItem[i]).OccurCount;
					theitemrow["override_default"] = ((FailureEntry)_rgFailGroupItem[i]).HasOverrideDefault;
					theitemrow["event_newstatus"] = ((FailureEntry)_rgFailGroupItem[i]).EventNewStatus;
					theitemrow["failtype_id"] = ((FailureEntry)_rgFailGroupItem[i]).FailtypeID;
					theitemrow["failtype_desc_short"] = ((FailureEntry)_rgFailGroupItem[i]).FailtypeDescShort;
					theitemrow["failtype_desc_full"] = ((FailureEntry)_rgFailGroupItem[i]).FailtypeDescFull;
					theitemrow["fail_hardoccur"] = ((FailureEntry)_rgFailGroupItem[i]).IsHardOccur;
					theitemrow["fail_occur_default"] = ((FailureEntry)_rgFailGroupItem[i]).FailOccurDefault;
					theitemrow["fail_sort_order"] = ((FailureEntry)_rgFailGroupItem[i]).FailSortOrder;
					retdt.Rows.Add(theitemrow);
				}
			}

			// Sorting through DefaultView leaves retdt unsorted; ToTable copies the rows into a
			// new table in ascending fail_sort_order.
			retdt.DefaultView.Sort = "fail_sort_order ASC";
			return retdt.DefaultView.ToTable();
		}
		# endregion

		# region private methods

        /// <summary>
        /// Rebuilds the list from scratch, so calling it again discards unsaved changes to entries.
        /// The list ends up in group order, then in the order of each group's type rows.
        /// </summary>
        internal void InitArray()
        {
            _rgFailGroupItem = new ArrayList();
            System.Data.DataTable thedt = null;
            System.Data.DataTable theformsdt = GetFailTypeGroupsDT();

            FailureEntry tfi = null;

            for (int i = 0; i < theformsdt.Rows.Count; i++)
            {
                thedt = GetFailTypesDT(Convert.ToInt32(theformsdt.Rows[i]["fail_group_id"]));
                for (int j = 0; j < thedt.Rows.Count; j++)
                {
                    tfi = new FailureEntry(Convert.ToInt32(thedt.Rows[j]["failalert_kiosk_id"]));
                    // A database NULL arrives as DBNull, whose ToString() is empty. So the
                    // empty-string test is what sends a NULL occur_count to fail_occur_default
                    // instead.
                    if (thedt.Rows[j]["occur_count"] != null && thedt.Rows[j]["occur_count"].ToString() != String.Empty)
                    {
                            tfi.OccurCount = Convert.ToInt32(thedt.Rows[j]["occur_count"]);
                    } else if (thedt.Rows[j]["fail_occur_default"] != null)
                    {
                            tfi.OccurCount = Convert.ToInt32(thedt.Rows[j]["fail_occur_default"]);
                    }
                    // Same fallback for the status, from new_status_default, with the integer cast
                    // to FailStatusType.
                    if (thedt.Rows[j]["event_newstatus"] != null && thedt.Rows[j]["event_newstatus"].ToString() != String.Empty)
                    {
                        tfi.EventNewStatus = (FailStatusType)Convert.ToInt32(thedt.Rows[j]["event_newstatus"]);
                    }
                    else if (thedt.Rows[j]["new_status_default"] != null)
                    {
                        tfi.EventNewStatus = (FailStatusType)Convert.ToInt32(thedt.Rows[j]["new_status_default"]);
                    }
                    if (thedt.Rows[j]["failtype_id"] != null)
                    {
                        tfi.FailtypeID = Convert.ToInt32(thedt.Rows[j]["failtype_id"]);
                    }
                    // Descriptions are copied only when non-empty. Otherwise the entry keeps
                    // whatever FailureEntry sets by default.
                    if (thedt.Rows[j]["failtype_desc_short"] != null && thedt.Rows[j]["failtype_desc_short"].ToString() != String.Empty)
                    {
                        tfi.FailtypeDescShort = thedt.Rows[j]["failtype_desc_short"].ToString();
                    }
                    if (thedt.Rows[j]["failtype_desc_full"] != null && thedt.Rows[j]["failtype_desc_full"].ToString() != String.Empty)
                    {
                        tfi.FailtypeDescFull = thedt.Rows[j]["failtype_desc_full"].ToString();
                    }
                    if (thedt.Rows[j]["fail_hardoccur"] != null)
                    {
                        tfi.IsHardOccur = Convert.ToBoolean(thedt.Rows[j]["fail_hardoccur"]);
                    }
                    if (thedt.Rows[j]["fail_occur_default"] != null)
                    {
                        tfi.FailOccurDefault = Convert.ToInt32(thedt.Rows[j]["fail_occur_default"]);
                    }
                    if (thedt.Rows[j]["fail_sort_order"] != null)
                    {
                        tfi.FailSortOrder = Convert.ToInt32(thedt.Rows[j]["fail_sort_order"]);
                    }
                    if (thedt.Rows[j]["fail_group_id"] != null)
                    {
                        tfi.FailGroupID = Convert.ToInt32(thedt.Rows[j]["fail_group_id"]);
                    }

                    // Each entry is a new object, so entries share no state.
                    _rgFailGroupItem.Add(tfi);
                    tfi = null;
                }

            }
        }

		# region Restore Defaults functions

		/// <summary>
		/// Removes every custom data item whose name starts with "fmcache:". The loop walks
		/// backwards so RemoveAt never shifts an index still to be visited. It saves only when at
		/// least one item was removed.
		/// </summary>
		private void FlushFailureAlertCache(UserToken ut)
		{
            bool wassomething_changed = false;
            CustomItemData cid_site = GetFailAlertCustomDataItemObject();

            for (int i = cid_site.Count - 1; i >= 0; i--)
            {
                if (cid_site[i].Name.StartsWith(FailureMgr.FMCACHE_PREFIX))
                {
                    wassomething_changed = true;
                    cid_site.RemoveAt(i);
                }
            }

            if (wassomething_changed)
            {
                cid_site.SaveItems();
            }
		}

		/// <summary>
		/// Permission is checked before any connection is opened. The in-memory entries are not
		/// reloaded here, so this object keeps the values it held before the restore.
		/// </summary>
		public void RestoreDefaults(UserToken ut)
		{
			if (!DoesAllowTokenFailureMgrWrapper(ref ut))
				throw new TokenPermissionException("The user token provided does not have the necessary permissions for editing this projects failure events.");

			int[] thekiosks = GetIntArrayOfKiosksForFailAlertLevel();
			OdbcConnection theconn = Database.UtilityFunctions.GetDBConnection();
			// The statement text is built from the whole kiosk list of this level.
			OdbcCommand thecmd = new OdbcCommand(SQLStrings.GetFailureMgrRestoreDefaultsSQL(thekiosks), theconn);
			theconn.Open();
			try
			{
				// A level without kiosks has no kiosk rows to restore (the statement would list none).
				if (thekiosks.Length > 0)
					thecmd.ExecuteNonQuery();
			    // The cache is flushed inside the try, so the connection is closed in finally even
			    // if the flush throws.
			    if(fal != FailureAlertLevel.Kiosk)
                    FlushFailureAlertCache(ut);
			}
			finally
			{
				theconn.Close();
			}

		}

		/// <summary>
		/// Overlays cached values onto rows whose failtype_id has an "fmcache:" item, replacing
		/// occur_count and event_newstatus. Rows without a cached item keep their values. The table
		/// must have failtype_id, occur_count and event_newstatus columns.
		/// </summary>
		private void MergeFailureCacheData(ref System.Data.DataTable dt)
		{
			CustomItemData cid_site = GetFailAlertCustomDataItemObject();

			CustomDataItem theitem = null;
            string acachename, acachename2;
			foreach (DataRow dr in dt.Rows)
			{
                acachename = GetFailItemKeyName("occur_count", dr["failtype_id"].ToString());
                theitem = cid_site[acachename];
                if (theitem != null)
                {
                    // The cached value is a string; the DataRow converts it to the column type
                    // when assigned.
                    dr["occur_count"] = theitem.Data;
                }
                acachename2 = GetFailItemKeyName("event_newstatus", dr["failtype_id"].ToString());
                theitem = cid_site[acachename2];
                if (theitem != null)
                {
                    dr["event_newstatus"] = theitem.Data;
                }
            }
		}

        /// <summary>
        /// For example, ("event_newstatus", "5") gives "fmcache:event_newstatus:5".
        /// FlushFailureAlertCache depends on every key starting with FMCACHE_PREFIX.
        /// </summary>
        private string GetFailItemKeyName(string SettingName, string FailTypeID)
        {
            return FMCACHE_PREFIX + SettingName + ":" + FailTypeID;
        }

        /// <summary>
        /// Runs the statement built for _pkid on its own connection, which is closed in finally
        /// even if execution fails. The constructor calls it only at kiosk level.
        /// </summary>
        internal void BigBang()
        {
            OdbcConnection theconn = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand thecmd = new OdbcCommand(SQLStrings.GetFailureMgrBigBangSQL(_pkid), theconn);
            theconn.Open();
            try
            {
                thecmd.ExecuteNonQuery();
            }
            finally
            {
                theconn.Close();
            }
        }
		# endregion
		# endregion
	}
}
