using System;

using CS_Utility_Lib;

namespace serverlib.ContentUpdate
{
    /// <summary>
    /// One file of a content release: a row of tbl_release_det. RevisionItemID is its Change_ID
    /// (0 until saved), RevisionID the release (ID column).
    /// </summary>
    public class RevisionChangeItem
    {
        public int RevisionItemID { get; internal set; }
        public int RevisionID { get; internal set; }
        public string FileRevision { get; set; }
        public string Description { get; set; }
        public int AlphaQAUID { get; set; }
        public int BetaQAUID { get; set; }
        public int ReleaseQAUID { get; set; }
        public DateTime LastModified { get; internal set; }
        public int UserID { get; internal set; }
        public string FileName { get; set; }
        public string WebServerFilePath { get; set; }
        public string ClientDirectory { get; set; }
        public UpdateCommand FileAction { get; set; }
        public string CheckSum { get; set; }
        /// <summary>
        /// Checksum requests waiting in tbl_chksum_queue for this file.
        /// </summary>
        public int HashQueueCount { get; set; }
        public FileSize FileSize { get; set; }
        /// <summary>
        /// Local copy of the file, queued for checksumming when the item is saved.
        /// </summary>
        public string LocalFilePathUsedForInternalUseOnlyOthersNeedNotApply { get; set; }
        /// <summary>
        /// Whether a field the revision saves was changed since the item was loaded or made.
        /// </summary>
        public bool IsModified { get { return SavedFields() != _madeFields; } }
        /// <summary>
        /// Snapshot of SavedFields taken once, at the end of construction.
        /// </summary>
        private readonly string _madeFields;

        /// <summary>
        /// Only these fields count for IsModified; ids, LastModified, UserID, HashQueueCount and
        /// the local path do not. A field the revision saves must be added here too.
        /// </summary>
        private string SavedFields()
        {
            return string.Join("\n", FileRevision, Description, AlphaQAUID, BetaQAUID, ReleaseQAUID, FileName, WebServerFilePath, ClientDirectory, FileAction, CheckSum, FileSize.Value);
        }

        /// <summary>
        /// A new, unsaved item: id 0, empty checksum, no queued checksum requests and a file size
        /// of -1.
        /// </summary>
        public RevisionChangeItem(int RevisionID, string FileRevision, string Description, int AlphaQAUID, int BetaQAUID, int ReleaseQAUID,
            DateTime LastModified, int UserID, string FileName, string WebServerFilePath, string ClientDirectory, UpdateCommand FileAction)
            : this(0, RevisionID, FileRevision, Description, AlphaQAUID, BetaQAUID, ReleaseQAUID, LastModified, UserID, FileName,
                  WebServerFilePath, ClientDirectory, FileAction, string.Empty, 0, (FileSize)(-1L))
        { }

        public RevisionChangeItem(int RevisionItemID, int RevisionID, string FileRevision, string Description, int AlphaQAUID, int BetaQAUID,
            int ReleaseQAUID, DateTime LastModified, int UserID, string FileName, string WebServerFilePath, string ClientDirectory,
            UpdateCommand FileAction, string CheckSum, int HashQueueCount, FileSize FileSize)
        {
            this.RevisionItemID = RevisionItemID;
            this.RevisionID = RevisionID;
            // Null strings become empty; since string.Join writes null as empty too, setting one
            // of these to null later does not count as a change.
            this.FileRevision = FileRevision ?? string.Empty;
            this.Description = Description ?? string.Empty;
            this.AlphaQAUID = AlphaQAUID;
            this.BetaQAUID = BetaQAUID;
            this.ReleaseQAUID = ReleaseQAUID;
            this.LastModified = LastModified;
            this.UserID = UserID;
            this.FileName = FileName ?? string.Empty;
            this.WebServerFilePath = WebServerFilePath ?? string.Empty;
            this.ClientDirectory = ClientDirectory ?? string.Empty;
            this.FileAction = FileAction;
            this.CheckSum = CheckSum ?? string.Empty;
            this.HashQueueCount = HashQueueCount;
            this.FileSize = FileSize;
            // Must stay last, after the null coercions, or IsModified would differ from the start.
            this._madeFields = SavedFields();
        }
    }
}
