/*
 * Holds one journal entry and records whether it has been edited, and orders entries for the
 * non-generic sort methods. Id, user, object and date are fixed at construction. The summary, text
 * and public setters set the dirty flag only when the new value differs from the stored one.
 * JournalEntryComparer compares two entries by date or by id, ascending or descending, and is
 * consulted once per comparison during a sort.
 */
using System;
using System.Collections;
using CS_Utility_Lib.Database;
using serverlib.Database;
using serverlib.Users.Roles;

namespace serverlib.Journal
{
    /// <summary>
    /// Class to store journal entry information and implement sorting logic.
    /// </summary>
    public class JournalEntry 
    {
        private int _entry_id;
        private int _user_id;
        private int _object_id;
        private DateTime _entry_date;
        private string _entry_summary;
        private string _entry_text;
        /// <summary>
        /// Stored as 1 or 0, though IsPublic treats any value above zero as true.
        /// </summary>
        private byte _is_public;
        private bool _is_dirty;

        /// <summary>
        /// Only read here, through IsEditable; it stays false until something in the assembly
        /// assigns it.
        /// </summary>
        internal bool _can_be_saved;

        #region Default Setters and Getters

        public int EntryId
        {
            get { return _entry_id; }
        }
        public int UserId
        {
            get { return _user_id; }
        }
        internal int ObjectId
        {
            get { return _object_id; }
        }
        public DateTime EntryDate
        {
            get { return _entry_date; }
        }
        public string EntrySummary
        {
            get 
            { 
                // With no stored summary, one is derived from the text: text of 60 characters
                // gives its first 47 plus "..." for 50 in all, while text of 50 or fewer is
                // returned whole.
                if (String.IsNullOrEmpty(_entry_summary) && !String.IsNullOrEmpty(EntryText))
                {
                    if (EntryText.Length > 50)
                    {
                        return EntryText.Substring(0, 47) + "...";
                    }
                    else
                    {
                        return EntryText;
                    }
                }
                return _entry_summary; 
            }
            set 
            {
                // The comparison is case-sensitive, so a change in case alone still marks the
                // entry dirty, while an identical value returns before the flag is touched.
                if (0 == String.Compare(_entry_summary, value, false))
                    return;
                // A 70-character summary is stored as its first 50 characters.
                _entry_summary = (value.Length > 50) ? value.Substring(0, 50) : value;
                _is_dirty = true;
            }
        }
        public string EntryText
        {
            get { return _entry_text; }
            set 
            {
                if (0 == String.Compare(_entry_text, value, false))
                    return;
                _entry_text = value;
                _is_dirty = true;
            }
        }
        public bool IsPublic
        {
            get { return (_is_public > 0); }
            set
            {
                if (IsPublic == value)
                    return;
                _is_public = (value) ? (byte)1 : (byte)0;
                _is_dirty = true;
            }
        }
        public bool IsEditable
        {
            get { return _can_be_saved; }
        }
        public bool IsDirty
        {
            get { return _is_dirty; }
        }
        #endregion

        /// <summary>
        /// New entries carry id 0 and start clean; the internal overload takes the id of an entry
        /// that already has one.
        /// </summary>
        public JournalEntry(int userId, int objectId, DateTime entryDate, string entrySummary, string entryText, bool isPublic)
            : this(0, userId, objectId, entryDate, entrySummary, entryText, isPublic)
        { }
        internal JournalEntry(int entryId, int userId, int objectId, DateTime entryDate, string entrySummary, string entryText, bool isPublic)
        {
            _entry_id = entryId;
            _user_id = userId;
            _object_id = objectId;
            _entry_date = entryDate;
            _entry_summary = entrySummary;
            _entry_text = entryText;
            _is_public = (isPublic) ? (byte)1 : (byte)0;
            _is_dirty = false;
        }
    }

    /// <summary>
    /// Comparer for JournalEntry objects as a part of System.Array.Sort
    /// </summary>
    internal class JournalEntryComparer : IComparer
    {
        /// <summary>
        /// With these defaults an unconfigured comparer sorts newest entries first.
        /// </summary>
        public SortModes SortMode = SortModes.EntryDate;
        public SortDirections SortDirection = SortDirections.DESC;

        // Interface implimentation

        int IComparer.Compare(object a, object b)
        {
            // Both arguments must be JournalEntry instances, or the cast throws before any
            // comparison.
            JournalEntry X = (JournalEntry)a;
            JournalEntry Y = (JournalEntry)b;
            #region Sorting Logic
            switch (SortMode)
            {
                // Under DESC, an X dated later than Y returns -1, so X sorts ahead; ASC flips both
                // signs, and equal dates return 0.
                case SortModes.EntryDate:
                    // If Y is less than X, then DESC means negative
                    if (X.EntryDate > Y.EntryDate)
                        return (SortDirection == SortDirections.ASC) ? 1 : -1;
                    else if (X.EntryDate < Y.EntryDate)
                        return (SortDirection == SortDirections.ASC) ? -1 : 1;
                    else
                        return 0;
                case SortModes.EntryId:
                    // If Y is less than X, then DESC means negative
                    if (X.EntryId > Y.EntryId)
                        return (SortDirection == SortDirections.ASC) ? 1 : -1;
                    else if (X.EntryId < Y.EntryId)
                        return (SortDirection == SortDirections.ASC) ? -1 : 1;
                    else
                        return 0;
                default:
                    // Both SortModes values this switch handles return above; any other value
                    // stops the sort with this exception.
                    throw new Exception("Invalid sort mode specified.");
            }
            #endregion
        }

    }
}
