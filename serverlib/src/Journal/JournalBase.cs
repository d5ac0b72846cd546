/*
 * Loads the journal entries of one site, group, project or kiosk that the user may see, keeps them
 * in memory for editing, and writes changes back in one transaction. Each subclass only fixes the
 * view, insert procedure and column names that the base class builds its SQL from. The constructor
 * loads at once; Add and RemoveAt change the in-memory lists, and SaveJournal turns those lists
 * into DELETE, insert and UPDATE commands and then reloads. The per-entry _can_be_saved flag, set
 * while loading or adding, decides which entries SaveJournal may write.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;

namespace serverlib.Journal
{
    /// <summary>
    /// Summary description for JournalBase.
    /// </summary>
    public abstract class JournalBase : IEnumerator, ICollection, IEnumerable
    {
        /// <summary>
        /// View read by LoadJournal and also the target of the UPDATE built in SaveJournal.
        /// </summary>
        private string _ViewName;
        /// <summary>
        /// Procedure called by SaveJournal to insert entries whose EntryId is still 0.
        /// </summary>
        private string _StoredProcedureName;
        private string _EntryIdFieldName;
        private string _EntryObjectIdFieldName;
        /// <summary>
        /// Live entries; an EntryId of 0 marks one that has not been stored yet.
        /// </summary>
        private ArrayList _ItemArray;
        /// <summary>
        /// Removed entries that already had a database id, kept so SaveJournal can issue a DELETE
        /// for each.
        /// </summary>
        private ArrayList _DelItemArray;
        private Users.Roles.UserToken _user_token;
        private int _object_id;
        /// <summary>
        /// Shared comparer whose mode and direction Sort overwrites before every sort.
        /// </summary>
        private JournalEntryComparer _jec;

        /// <summary>
        /// Cursor for the IEnumerator members only; -1 means before the first item, and
        /// GetEnumerator does not use it.
        /// </summary>
        int position = -1;

        internal JournalBase(string ViewName, string StoredProcedureName, string EntryIdFieldName, string EntryObjectIdFieldName,
            Users.Roles.UserToken userToken, int objectId, IDbConnection dbc)
        {
            _ViewName = ViewName;
            _StoredProcedureName = StoredProcedureName;
            _EntryIdFieldName = EntryIdFieldName;
            _EntryObjectIdFieldName = EntryObjectIdFieldName;
            _user_token = userToken;
            _object_id = objectId;
            _ItemArray = new ArrayList();
            _DelItemArray = new ArrayList();
            _jec = new JournalEntryComparer();
            // Loading with the caller's connection means the list is filled as soon as the object
            // exists; a null connection makes the constructor throw ArgumentNullException.
            LoadJournal(dbc);
        } // END constructor

        #region Public Properties
        public JournalEntry this[int index]
        { get { return (JournalEntry)_ItemArray[index]; } }
        public int Count { get { return _ItemArray.Count; } }
        public int UserId { get { return _user_token.UserID; } }
        internal int ObjectId { get { return _object_id; } }
        #endregion

        #region Public Methods
        public void Sort(SortModes Mode, SortDirections Direction)
        {
            this._jec.SortDirection = Direction;
            this._jec.SortMode = Mode;
            // Sorts in place, so indexes taken before the sort no longer point at the same
            // entries.
            _ItemArray.Sort(_jec);
        }
        public void RemoveAt(int index)
        {
            // An entry with EntryId 0 was never stored, so it is simply dropped; any other is
            // queued for deletion whether or not it may be saved.
            if (((JournalEntry)_ItemArray[index]).EntryId != 0)
                _DelItemArray.Add(_ItemArray[index]);
            _ItemArray.RemoveAt(index);
        }
        public int IndexOf(int EntryId)
        {
            // Linear search returning the first match; since every unsaved entry has EntryId 0,
            // IndexOf(0) finds the first of them.
            for (int i = 0; i < _ItemArray.Count; i++)
            {
                JournalEntry entry = (JournalEntry)_ItemArray[i];
                if (entry.EntryId == EntryId) return i;
            }
            return -1;
        }
        public int Add(JournalEntry je)
        {

            // Returns -1 and adds nothing when the entry belongs to another user or another
            // object, even if the user could edit it after loading.
            if (je.UserId != _user_token.UserID || je.ObjectId != _object_id) return -1;
            je._can_be_saved = true;
            int index = -1;
            if (je.EntryId != 0) index = IndexOf(je.EntryId);
            // A stored entry already in the list is replaced in place: entry 42 held at index 3 is
            // overwritten and 3 is returned; otherwise it is appended and its new index returned.
            if (index != -1)
            {
                _ItemArray[index] = je;
                return index;
            }
            else
                return _ItemArray.Add(je);
        }
        public int Add(DateTime EntryDate, string EntrySummary, string EntryText, bool IsPublic)
        {
            // Builds the entry for the current user and this object and always appends, without
            // checking for an existing id.
            JournalEntry je = new JournalEntry(_user_token.UserID, _object_id, EntryDate, EntrySummary, EntryText, IsPublic);
            je._can_be_saved = true;
            return _ItemArray.Add(je);
        }
        public void LoadJournal()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                LoadJournal(dbc);
            }
        }
        /// <summary>
        /// Clearing both lists first discards any unsaved adds and removals, which is why
        /// SaveJournal can call this afterwards to resync.
        /// </summary>
        public void LoadJournal(IDbConnection dbc)
        {
            if (dbc == null) throw new ArgumentNullException("dbc");
            DataTable dt = null;
            try
            {
                _ItemArray.Clear();
                _DelItemArray.Clear();
                // Fetches this object's rows that are either the user's own or public.
                dt = CS_Utility_Lib.Database.Utils.GetDataTable("SELECT * FROM " + _ViewName + " WHERE (user_id = " + _user_token.UserID.ToString() + " OR is_public > 0) AND " + _EntryObjectIdFieldName + " = " + _object_id.ToString(), dbc);
                // An empty or missing table leaves both lists empty; the finally block still runs.
                if (dt == null || dt.Rows.Count < 1) return;
                foreach (DataRow dr in dt.Rows)
                {
                    // Defaults for null or DBNull columns: user and object fall back to the
                    // token's user and this object, the date to DateTime.MinValue and the texts to
                    // empty.
                    int EntryId = 0, UserId = _user_token.UserID, ObjectId = _object_id;
                    DateTime EntryDate = DateTime.MinValue;
                    string EntrySummary = string.Empty, EntryText = string.Empty;
                    byte EntryIsPublic = 0;
                    if (dr[_EntryIdFieldName] != null && dr[_EntryIdFieldName] != System.DBNull.Value)
                        EntryId = Convert.ToInt32(dr[_EntryIdFieldName]);
                    if (dr["user_id"] != null && dr["user_id"] != System.DBNull.Value)
                        UserId = Convert.ToInt32(dr["user_id"]);
                    if (dr[_EntryObjectIdFieldName] != null && dr[_EntryObjectIdFieldName] != System.DBNull.Value)
                        ObjectId = Convert.ToInt32(dr[_EntryObjectIdFieldName]);
                    if (dr["entry_date"] != null && dr["entry_date"] != System.DBNull.Value)
                        EntryDate = Convert.ToDateTime(dr["entry_date"]);
                    if (dr["entry_summary"] != null && dr["entry_summary"] != System.DBNull.Value)
                        EntrySummary = Convert.ToString(dr["entry_summary"]);
                    if (dr["entry_text"] != null && dr["entry_text"] != System.DBNull.Value)
                        EntryText = Convert.ToString(dr["entry_text"]);
                    if (dr["is_public"] != null && dr["is_public"] != System.DBNull.Value)
                        EntryIsPublic = Convert.ToByte(dr["is_public"]);
                    // Rows whose object id differs from this journal's are skipped.
                    if (ObjectId == this._object_id)
                    {
                        JournalEntry je = new JournalEntry(EntryId, UserId, ObjectId, EntryDate, EntrySummary, EntryText, (EntryIsPublic > 0));
                        // Own entries are savable, and so are others' when CheckUserChangeLevel
                        // reports the Server or User level; any other level leaves the entry
                        // read-only, so SaveJournal neither updates nor deletes it.
                        Users.UserSettings.UserChangeLevels authLevel = Users.UserSettings.CheckUserChangeLevel(_user_token, UserId);
                        if (UserId == _user_token.UserID)
                            je._can_be_saved = true;
                        else if (authLevel == Users.UserSettings.UserChangeLevels.Server)
                            je._can_be_saved = true;
                        else if (authLevel == Users.UserSettings.UserChangeLevels.User)
                            je._can_be_saved = true;
                        else
                            je._can_be_saved = false;
                        this._ItemArray.Add(je);
                        je = null;
                    }
                } // END foreach
            }
            finally
            {
                // The empty catch also covers a null dt, which is the case when the query itself
                // threw, so the query's exception is the one that reaches the caller.
                try { dt.Dispose(); }
                catch (Exception) { }
                dt = null;
            }
        }
        public void SaveJournal()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                SaveJournal(dbc);
            }
        }
        /// <summary>
        /// Collects all commands first and runs them in one ExecuteSQLTransaction call, deletes
        /// ahead of inserts and updates; each string becomes a TransactionCommand through the
        /// conversion the List accepts.
        /// </summary>
        public void SaveJournal(IDbConnection dbc)
        {
            System.Collections.Generic.List<CS_Utility_Lib.Database.TransactionCommand> myTransCmds = null;
            try
            {
                myTransCmds = new System.Collections.Generic.List<CS_Utility_Lib.Database.TransactionCommand>();
                foreach (JournalEntry je in _DelItemArray)
                {
                    // Deletes go straight to tbl_journal_entries by id, whichever kind of journal
                    // this is.
                    if (je._can_be_saved) myTransCmds.Add("DELETE FROM tbl_journal_entries WHERE journal_entry_id=" + je.EntryId.ToString());
                }
                foreach (JournalEntry je in this._ItemArray)
                {
                    if (je._can_be_saved)
                    {
                        // Only new or changed entries produce a command; unchanged stored entries
                        // are left alone.
                        if (je.EntryId == 0 || je.IsDirty)
                        {
                            if (je.EntryId == 0)
                            {
                                // Insert syntax depends on the database: MSSQL gets "proc a, b,
                                // ..." and MySQL gets "CALL proc(a, b, ...)". Empty summary or
                                // text is sent as NULL and IsPublic as 1 or 0. An unknown database
                                // type throws before the transaction runs, so nothing is written.
                                switch (Database.Settings.DataBaseType)
                                {
                                    case Database.LORNETIXDatabaseType.DB_MSSQL:
                                        myTransCmds.Add(
                                            this._StoredProcedureName + " " + je.ObjectId + ", " + je.UserId + ", " +
                                            "'" + Database.UtilityFunctions.GetStandardISODateTimeString(je.EntryDate, Database.UtilityFunctions.ISODateTimeMode.FullDateTime) + "', " +
                                            ((!string.IsNullOrEmpty(je.EntrySummary)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntrySummary) + "'" : "NULL") + ", " +
                                            ((!string.IsNullOrEmpty(je.EntryText)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntryText) + "'" : "NULL") + ", " +
                                            ((je.IsPublic) ? "1" : "0")
                                        );
                                        // continue skips the UPDATE below, so a new entry is
                                        // inserted but never also updated in the same save.
                                        continue;
                                    case Database.LORNETIXDatabaseType.DB_MYSQL41:
                                        myTransCmds.Add(
                                            "CALL " + this._StoredProcedureName + "(" + je.ObjectId + ", " + je.UserId + ", " +
                                            "'" + Database.UtilityFunctions.GetStandardISODateTimeString(je.EntryDate, Database.UtilityFunctions.ISODateTimeMode.FullDateTime) + "', " +
                                            ((!string.IsNullOrEmpty(je.EntrySummary)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntrySummary) + "'" : "NULL") + ", " +
                                            ((!string.IsNullOrEmpty(je.EntryText)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntryText) + "'" : "NULL") + ", " +
                                            ((je.IsPublic) ? "1" : "0") + ")"
                                        );
                                        continue;
                                    default:
                                        throw new Exception("Invalid database type.");
                                }
                            }
                            // The UPDATE changes only summary, text and is_public; date, user and
                            // object stay as stored.
                            if (je.IsDirty)
                            {
                                myTransCmds.Add(
                                    "UPDATE " + this._ViewName + " SET " +
                                    "entry_summary = " + ((!string.IsNullOrEmpty(je.EntrySummary)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntrySummary) + "'" : "NULL") + ", " +
                                    "entry_text = " + ((!string.IsNullOrEmpty(je.EntryText)) ? "'" + Database.UtilityFunctions.SmartFixStr(je.EntryText) + "'" : "NULL") + ", " +
                                    "is_public = " + ((je.IsPublic) ? "1" : "0") + " " +
                                    "WHERE " + this._EntryIdFieldName + " = " + je.EntryId.ToString()
                                );
                            }
                        }
                    }
                }
                if (myTransCmds.Count > 0)
                    CS_Utility_Lib.Database.Utils.ExecuteSQLTransaction(myTransCmds.ToArray(), dbc);
                // Reloading even when no command ran resets both lists and gives newly inserted
                // entries their database ids.
                LoadJournal(dbc);
            }
            finally
            {
                myTransCmds = null;
            }
        }
        #endregion

        #region Implementation of IEnumberable
        /// <summary>
        /// Returns the list's own enumerator, so foreach does not touch or depend on position.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this._ItemArray.GetEnumerator();
        }
        #endregion

        #region Implementation of IEnumerator
        /// <summary>
        /// Advances until one past the last item and stays there: with 2 items the calls give 0
        /// true, 1 true, 2 false, and any further call stays at 2 and false.
        /// </summary>
        public bool MoveNext()
        {
            if (position < _ItemArray.Count)
            {
                position++;
            }
            return (position < _ItemArray.Count);
        }
        public void Reset()
        {
            position = -1;
        }
        public object Current
        {
            get
            {
                // Before the first MoveNext or after the end the index is out of range, so the
                // ArrayList indexer throws.
                return this[position];
            }
        }
        #endregion

        #region Implementation of ICollection
        void System.Collections.ICollection.CopyTo(Array myArr, int index)
        {
            // Copies in list order starting at the given index, using GetEnumerator through
            // foreach.
            foreach (JournalEntry je in this)
            {
                myArr.SetValue(je, index);
                index++;
            }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            // The journal object itself is the lock object for callers that synchronise on
            // SyncRoot.
            get { return this; }
        }
        #endregion
    }
    /// <summary>
    /// Summary description for SiteJournal.
    /// </summary>
    public class SiteJournal : JournalBase
    {
        /// <summary>
        /// The shorter constructor takes a connection from GetDBConnection; the longer one fixes
        /// this journal's view, insert procedure, entry id column and object id column.
        /// </summary>
        public SiteJournal(Users.Roles.UserToken userToken, int siteID) : this(userToken, siteID, serverlib.Database.UtilityFunctions.GetDBConnection()) { }
        public SiteJournal(Users.Roles.UserToken userToken, int siteID, IDbConnection dbc) : base("vw_site_journal", "sp_AddSiteJournalEntry", "site_journal_id", "site_id", userToken, siteID,dbc) { }
        /// <summary>
        /// The id passed to the constructor, exposed under the site name.
        /// </summary>
        public int SiteId { get { return this.ObjectId; } }
    }
    /// <summary>
    /// Summary description for GroupJournal.
    /// </summary>
    public class GroupJournal : JournalBase
    {
        public GroupJournal(Users.Roles.UserToken userToken, int groupID) : this(userToken, groupID, serverlib.Database.UtilityFunctions.GetDBConnection()) { }
        public GroupJournal(Users.Roles.UserToken userToken, int groupID, IDbConnection dbc) : base("vw_group_journal", "sp_AddGroupJournalEntry", "group_journal_id", "group_id", userToken, groupID, dbc) { }
        /// <summary>
        /// The group id the journal was loaded for.
        /// </summary>
        public int GroupId { get { return this.ObjectId; } }
    }
    /// <summary>
    /// Summary description for ProjectJournal.
    /// </summary>
    public class ProjectJournal : JournalBase
    {
        public ProjectJournal(Users.Roles.UserToken userToken, int projectID) : this(userToken, projectID, serverlib.Database.UtilityFunctions.GetDBConnection()) { }
        public ProjectJournal(Users.Roles.UserToken userToken, int projectID, IDbConnection dbc) : base("vw_project_journal", "sp_AddProjectJournalEntry", "project_journal_id", "project_id", userToken, projectID, dbc) { }
        /// <summary>
        /// The project id the journal was loaded for.
        /// </summary>
        public int ProjectId { get { return this.ObjectId; } }
    }
    /// <summary>
    /// Summary description for KioskJournal.
    /// </summary>
    public class KioskJournal : JournalBase
    {
        public KioskJournal(Users.Roles.UserToken userToken, int kioskId) : this(userToken, kioskId, serverlib.Database.UtilityFunctions.GetDBConnection()) { }
        public KioskJournal(Users.Roles.UserToken userToken, int kioskId, IDbConnection dbc) : base("vw_kiosk_journal", "sp_AddKioskJournalEntry", "kiosk_journal_id", "kiosk_id", userToken, kioskId, dbc) { }
        /// <summary>
        /// The kiosk id the journal was loaded for.
        /// </summary>
        public int KioskId { get { return this.ObjectId; } }
    }
} // END namespace serverlib.Journal
