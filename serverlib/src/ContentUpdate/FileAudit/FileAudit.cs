/*
 * Keeps, per owner, an in-memory list of audited client files (name, client directory, checksum,
 * length), filled by Load when constructed. The subclasses' permission-checked Save methods call
 * the base Save. FileAuditListBase holds the live entries and, separately, the removed entries
 * that already had a stored id. Four subclasses fix the table, the id column and the owner id.
 * Each FileAuditEntry points back to the list it was added to and marks itself dirty when its
 * checksum or length changes. UtilityFunctions normalises client paths so that lookups and sorting
 * compare paths in one form, and FileAuditEntryComparer orders the list.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using CS_Utility_Lib;
using serverlib.Database;
using serverlib.Sites;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Users;

namespace serverlib.ContentUpdate.FileAudit
{
    #region [   UtilityFunctions]
    public static class UtilityFunctions
    {
        /// <summary>
        /// Relative covers anything not matched below; FullWithDrive is a drive letter followed by
        /// a backslash; FullWithConstant is a path starting with one of the two colon-delimited
        /// prefixes tested in GetPathModeFromPath.
        /// </summary>
        public enum PathModes
        {
            Relative=0,
            FullWithDrive=1,
            FullWithConstant=2
        }

        /// <summary>
        /// Normalises a directory on its own; the empty file name leaves a trailing backslash, so
        /// "files" becomes "\files\".
        /// </summary>
        public static string GetFormattedFilePath(string DirName) { return GetFormattedFilePath(DirName, string.Empty); }
        public static string GetFormattedFilePath(string DirName, string FileName) {
            if (DirName == null) { throw new ArgumentNullException("DirName"); }
            if (FileName == null) { throw new ArgumentNullException("FileName"); }

            // The separator is always inserted, then doubled backslashes are collapsed. Two passes
            // of Replace turn a run of up to four backslashes into one: three become two after the
            // first pass, then one. A run of five still leaves two.
            string path = DirName + @"\" + FileName;
            path = path.Replace(@"\\",@"\").Replace(@"\\",@"\");

            // Relative paths are anchored with a leading backslash so that "a\b.txt" and
            // "\a\b.txt" compare equal; drive and constant paths are left as they are, e.g. "C:\x"
            // with "y" gives "C:\x\y".
            if (GetPathModeFromPath(path) == PathModes.Relative && !path.StartsWith(@"\")) { path = @"\" + path; }

            return path;

        }

        /// <summary>
        /// Matches any single character, a colon and at least one backslash at the start, so
        /// "C:\data" is a drive path but "C:data" is treated as relative.
        /// </summary>
        private static System.Text.RegularExpressions.Regex FullDriveRegex = new System.Text.RegularExpressions.Regex(@"^.:\\\\*", System.Text.RegularExpressions.RegexOptions.Compiled);
        public static PathModes GetPathModeFromPath(string path) {
            // Null or empty counts as relative rather than throwing.
            if (string.IsNullOrEmpty(path)) { return PathModes.Relative; }

            // The prefix check is case-sensitive and runs before the drive test.
            if (path.StartsWith(":dormero:") || path.StartsWith(":windir:")) { return PathModes.FullWithConstant; }

            if (FullDriveRegex == null) { FullDriveRegex = new System.Text.RegularExpressions.Regex(@"^.:\\\\*", System.Text.RegularExpressions.RegexOptions.Compiled); }
            if (FullDriveRegex.IsMatch(path)) { return PathModes.FullWithDrive; }

            return PathModes.Relative;
        }
    
    }
    #endregion
    #region [   FileAuditListBase   ]
    public abstract partial class FileAuditListBase : IEnumerator, ICollection
    {
        #region [   Private Members   ]
        /// <summary>
        /// The table name and the two column names come from each subclass and stay fixed for the
        /// life of the list; _OwnerId is the owner whose entries the list holds.
        /// </summary>
        private string _DataTableName;
        private string _EntryIdFieldName;
        private string _EntryOwnerIdFieldName;
        private int _OwnerId;
        /// <summary>
        /// _ItemArray holds the live entries; _DelItemArray collects removed entries that had a
        /// nonzero EntryId, while entries still at id 0 are dropped without a record.
        /// </summary>
        private ArrayList _ItemArray;
        private ArrayList _DelItemArray;
        private FileAuditEntryComparer _faec;

        #endregion

        #region [   Public Props   ]
        public FileAuditEntry this[int index]
        {
            get { return ((FileAuditEntry)(_ItemArray[index])); }
        }

        public int Count
        {
            get { return _ItemArray.Count; }
        }

        internal int OwnerId
        {
            get { return this._OwnerId; }
        }
        #endregion

        #region [   Constructor   ]
        /// <summary>
        /// Every field is assigned and both lists are created before Load is called, so Load runs
        /// with the subclass's table and column names; a subclass constructor body runs only after
        /// Load returns.
        /// </summary>
        internal FileAuditListBase(string DataTableName, string EntryIdFieldName, string EntryOwnerIdFieldName, int OwnerId)
        {
            this._DataTableName = DataTableName;
            this._EntryIdFieldName = EntryIdFieldName;
            this._EntryOwnerIdFieldName = EntryOwnerIdFieldName;
            this._OwnerId = OwnerId;
            this._ItemArray = new ArrayList();
            this._DelItemArray = new ArrayList();
            this._faec = new FileAuditEntryComparer();

            Load();
        }

        #endregion

        #region [   Sorting   ]
        /// <summary>
        /// Sorts the live list in place, and the chosen mode and direction stay on the shared
        /// comparer for later calls; _DelItemArray is not reordered.
        /// </summary>
        public void Sort(SortModes SortMode, SortDirections SortDirection) 
        {
            _faec.SortMode = SortMode;
            _faec.SortDirection = SortDirection;
            _ItemArray.Sort( _faec);
        }
        #endregion

        #region [   Collection methods   ]
        /// <summary>
        /// Entries with EntryId 0 came from the public FileAuditEntry constructor and are simply
        /// dropped; any other entry is queued in _DelItemArray. Parent is not cleared, so the
        /// removed entry's Index then reports -1.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (((FileAuditEntry)(_ItemArray[index])).EntryId != 0)
            {
                _DelItemArray.Add(_ItemArray[index]);
            }

            _ItemArray.RemoveAt(index);
        }


        /// <summary>
        /// Linear search by stored id; searching for 0 finds the first unsaved entry, since every
        /// new entry carries 0.
        /// </summary>
        public int IndexOf(int EntryId)
        {
            for (int i = 0; i < _ItemArray.Count; i++)
            {
                FileAuditEntry fae = (FileAuditEntry)(_ItemArray[i]);

                if (fae.EntryId == EntryId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Matches on directory and file name together, case-insensitively, after running both
        /// sides through GetFormattedFilePath and stripping backslashes from file names. So "docs"
        /// with "\a.txt" finds an entry stored as "\docs\" and "a.txt". A null ClientPath throws
        /// ArgumentNullException, and a null FileName throws when Replace is called.
        /// </summary>
        public int IndexOf(string ClientPath, string FileName)
        {
            ClientPath = UtilityFunctions.GetFormattedFilePath(ClientPath);
            FileName = FileName.Replace(@"\", string.Empty);

            for (int i = 0; i < _ItemArray.Count; i++)
            {
                string CurrFileLoc = ((FileAuditEntry)(_ItemArray[i])).ClientDirectory;
                string CurrFileName = ((FileAuditEntry)(_ItemArray[i])).FileName;

                CurrFileLoc = UtilityFunctions.GetFormattedFilePath(CurrFileLoc);
                CurrFileName = CurrFileName.Replace(@"\", string.Empty);

                if (string.Compare(CurrFileName, FileName, true) == 0 && string.Compare(CurrFileLoc, ClientPath, true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Matches by object identity rather than by content, which FileAuditEntry.Index relies on;
        /// a null Entry throws because ReferenceEquals is called on it.
        /// </summary>
        public int IndexOf(FileAuditEntry Entry)
        {
            for (int i = 0; i < _ItemArray.Count; i++)
            {
                if (Entry.ReferenceEquals((FileAuditEntry)(_ItemArray[i])))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// An entry with a nonzero EntryId replaces the live entry holding the same id and keeps
        /// its position. Otherwise it is appended, with no check on path or file name. Either way
        /// its Parent is set to this list.
        /// </summary>
        public int Add(FileAuditEntry fae)
        {
            int index = -1;

            if (fae.EntryId != 0)
            {
                index = IndexOf(fae.EntryId);
            }

            if (index != -1)
            {
                fae.Parent = this;
                _ItemArray[index] = fae;
                return index;
            }
            else
            {
                fae.Parent = this;
                return _ItemArray.Add(fae);
            }
        }

        /// <summary>
        /// Builds a new unsaved entry (EntryId 0) for this list's owner, so it is always appended.
        /// </summary>
        public int Add(string fileName, string clientPath, string checkSum, long fileLength)
        {
            return this.Add(new FileAuditEntry(_OwnerId, fileName, clientPath, checkSum, fileLength));
        }
        #endregion

        #region [   Enumerator Methods   ]

        /// <summary>
        /// foreach uses the ArrayList's own enumerator, which is independent of the position field
        /// used by MoveNext, Reset and Current.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (_ItemArray.GetEnumerator());
        }

        /// <summary>
        /// Cursor for the IEnumerator members implemented on the list itself; it starts before the
        /// first item and is shared by every caller of those members.
        /// </summary>
        private int position = -1;

        /// <summary>
        /// Position stops at Count. With two items, calls give 0 (true), 1 (true) and 2 (false),
        /// and later calls stay at 2 and false.
        /// </summary>
        public bool MoveNext()
        {
            if (position < _ItemArray.Count)
                position++;

            return (position < _ItemArray.Count);
        }

        public void Reset()
        {
            position = -1;
        }

        /// <summary>
        /// Reading Current before the first MoveNext or after the end throws from the indexer,
        /// because position is then -1 or Count.
        /// </summary>
        public object Current { get { return this[position]; } }

        /// <summary>
        /// Copies through the list's enumerator into consecutive slots from index; a slot past the
        /// end of myArr throws from Array.SetValue.
        /// </summary>
        void System.Collections.ICollection.CopyTo(System.Array myArr, int index)
        {
            // copy the array over
            foreach (FileAuditEntry fae in this)
            {
                myArr.SetValue(fae, index);
                index++;
            }
        }


        bool System.Collections.ICollection.IsSynchronized { get { return false; } }


        object System.Collections.ICollection.SyncRoot { get { return this; } }
        #endregion
    }
    #endregion

    #region [   SiteFileAuditList   ]
    /// <summary>
    /// Site audit entries are stored against the site's group, using the group id and the group
    /// table and columns. A site list and a GroupFileAuditList for that group therefore share one
    /// owner id and table.
    /// </summary>
    public class SiteFileAuditList : FileAuditListBase
    {
        public SiteFileAuditList(int siteid)
            : base("tblAudit_Group", "AuditGroupID", "group_id", serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(siteid))
        { }

        public int SiteId
        {
            get
            {
                return serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(OwnerId);
            }
        }

        /// <summary>
        /// The permission is checked against the site first; without EditSiteRevisions a
        /// TokenPermissionException is thrown and Save is never called.
        /// </summary>
        public void Save(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditSiteRevisions, SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to save this list.");
            }

            this.Save();
        }
    }
    #endregion

    #region [   GroupFileAuditList   ]
    public class GroupFileAuditList : FileAuditListBase
    {
        public GroupFileAuditList(int groupid)
            : base("tblAudit_Group", "AuditGroupID", "group_id", groupid)
        { }

        public int GroupId
        {
            get { return OwnerId; }
        }

        public void Save(UserToken ut)
        {
            // Requires EditGroupContent on the group itself, while a site list with the same owner
            // id in the same table requires EditSiteRevisions instead.
            if (!ut.DoesTokenAllow(RolePerms.EditGroupContent, GroupId, RoleAccessType.Group))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to save this list.");
            }

            this.Save();
        }
    }
    #endregion

    #region [   ProjectFileAuditList   ]
    public class ProjectFileAuditList : FileAuditListBase
    {
        public ProjectFileAuditList(int projectid)
            : base("tblAudit_Project", "AuditProjectID", "Project_ID", projectid)
        { }

        public int ProjectId
        {
            get { return OwnerId; }
        }

        public void Save(UserToken ut)
        {
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, ProjectId, RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to save this list.");
            }

            this.Save();
        }
    }
    #endregion

    #region [   KioskFileAuditList   ]
    public class KioskFileAuditList : FileAuditListBase
    {
        public KioskFileAuditList(int kioskId)
            : base("tblAudit_Kiosk", "AuditKioskID", "kiosk_id", kioskId)
        { }

        public int KioskId
        {
            get { return OwnerId; }
        }

        public void Save(UserToken ut)
        {
            // Kiosk lists are guarded at project level: the kiosk's project id is looked up on
            // each save, and the same permission as project lists is checked against it.
            if (!ut.DoesTokenAllow(RolePerms.EditProjectKioskRevisions, serverlib.Projects.UtilityFunctions.GetProjectIdFromKioskId(KioskId), RoleAccessType.Project))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to save this list.");
            }

            this.Save();
        }
    }

    #endregion

    #region [   FileAuditEntry   ]


    /// <summary>
    /// One audited file. EntryId 0 marks an entry not yet stored; name and directory are fixed at
    /// construction, while checksum and length can change and set the dirty flag.
    /// </summary>
    public class FileAuditEntry
    {
        #region [   Private Members   ]
        private int _EntryId;
        private int _OwnerId;
        private string _Filename;
        private string _client_path;
        private string _checksum;
        private long _filelength;
        private bool _is_dirty;

        private FileAuditListBase _Parent;

        #endregion   
        #region [   Properties   ]
        public int EntryId
        {
            get { return this._EntryId; }
        }

        public FileAuditListBase Parent
        {
            get { return this._Parent; }
            internal set { this._Parent = value; }
        }

        /// <summary>
        /// Computed on each read by an identity search in the parent; -1 when the entry has no
        /// parent or is no longer in it.
        /// </summary>
        public int Index
        {
            get
            {
                if (_Parent == null) { return -1; }
                return _Parent.IndexOf(this);
            }
        }

        public int OwnerId
        {
            get { return this._OwnerId; }
        }

        public string FileName
        {
            get { return this._Filename; }
        }

        public string ClientDirectory
        {
            get { return this._client_path; }
        }

        /// <summary>
        /// Joined and normalised on every read, e.g. directory "docs" and file "a.txt" give
        /// "\docs\a.txt"; the comparer's path sort uses this value.
        /// </summary>
        public string FullClientPath
        {
            get { return UtilityFunctions.GetFormattedFilePath(ClientDirectory, FileName); }
        }

        public string MD5
        {
            get { return this._checksum; }
            set
            {
                // Assigning an equal value (ordinal string equality) leaves IsDirty untouched, so
                // only real changes mark the entry.
                if (value == this._checksum) { return; }

                this._checksum = value;
                this._is_dirty = true;
            }
        }

        public long FileLength
        {
            get { return this._filelength; }
            set
            {
                if (value == this._filelength) { return; }

                this._filelength = value;
                this._is_dirty = true;
            }
        }

        /// <summary>
        /// Both constructors start it false, and only the MD5 and FileLength setters set it.
        /// </summary>
        internal bool IsDirty
        {
            get { return this._is_dirty; }
        }

        #endregion
        #region [   Constructors   ]
        public FileAuditEntry(int ownerId, string fileName, string clientPath, string checkSum, long fileLength) 
            : this(0, ownerId, fileName, clientPath, checkSum, fileLength)
        {
        }


        /// <summary>
        /// Internal, so only library code can create an entry with an existing stored id; the
        /// public overload forwards here with 0.
        /// </summary>
        internal FileAuditEntry(int entryId, int ownerId, string fileName, string clientPath, string checkSum, long fileLength)
        {
            this._EntryId = entryId;
            this._OwnerId = ownerId;
            this._Filename = fileName;
            this._client_path = clientPath;
            this._checksum = checkSum;
            this._filelength = fileLength;
            this._is_dirty = false;
        }
        #endregion

        #region [   Public Methods   ]

        public bool ReferenceEquals(FileAuditEntry Entry)
        {
            return object.ReferenceEquals(this, Entry);
        }
        #endregion
    }
    #endregion

    #region [   FileAuditEntryComparer   ]
    /// <summary>
    /// Orders entries for ArrayList.Sort and defaults to EntryId descending until Sort sets its
    /// mode and direction.
    /// </summary>
    internal class FileAuditEntryComparer : IComparer
    {

        public SortModes SortMode = SortModes.EntryId;
        public SortDirections SortDirection = SortDirections.DESC;

        #region [   IComparer Members   ]
        int IComparer.Compare(object a, object b) 
        {
            FileAuditEntry faeA = ((FileAuditEntry)a);
            FileAuditEntry faeB = ((FileAuditEntry)b);
            
            switch (SortMode)
            {
                case SortModes.EntryId:
                    // In DESC mode, ids 3 and 7 compared as (3, 7) give 1, so 7 sorts before 3;
                    // equal ids return 0.
                    if (faeA.EntryId > faeB.EntryId)
                    {
                        return SortDirection == SortDirections.ASC ? 1 : -1;
                    }
                    else if (faeA.EntryId < faeB.EntryId)
                    {
                        return SortDirection == SortDirections.ASC ? -1 : 1;
                    }
                    else
                    {
                        return 0;
                    }
                case  SortModes.FullClientPath:
                    // Descending order comes from swapping the operands; string.Compare here is
                    // case-sensitive and culture-aware.
                    if (SortDirection == SortDirections.ASC)
                    {
                        return string.Compare(faeA.FullClientPath, faeB.FullClientPath);
                    }
                    else
                    {
                        return string.Compare(faeB.FullClientPath, faeA.FullClientPath);
                    }
                case SortModes.ChecksSum:
                    return SortDirection == SortDirections.ASC ? string.Compare(faeA.MD5, faeB.MD5) : string.Compare(faeB.MD5, faeA.MD5);

                default:
                    // Any other SortModes value throws, and ArrayList.Sort surfaces that as an
                    // InvalidOperationException wrapping it.
                    throw new Exception("Invalid sort mode specified.");
            }

        }
        #endregion
    }
    #endregion
}
