using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Synobex.BO.BusinessNS;
using Synobex.BO.CustomExceptions;

namespace Synobex.BO.CopyNS
{
    /// <summary>
    /// A media file of a site (a copy; table tCopy): its path under the site's URL base path (as
    /// /Content/Logos/a.jpg), its resource type and server, the business it belongs to, its size and
    /// play time.
    /// </summary>
    public class Copy
    {
        internal const string SelectSQL = "SELECT c.lCopyId, c.vcFilePath, c.lResourceTypeId, t.vcDesc AS vcResourceType, c.lResourceServerId, c.lBusId, " +
            "c.lWidth, c.lHeight, c.lDuration FROM tCopy c INNER JOIN tResourceType t ON t.lResourceTypeId = c.lResourceTypeId";

        private readonly string m_DBConnStr;
        private readonly long m_UserId;
        private long m_BusId;
        private long? m_ResourceServerId;
        private Business m_Business;

        public long ID { get; private set; }
        public string FilePath { get; set; }
        public ResourceType ResourceType { get; set; }
        public long Width { get; set; }
        public long Height { get; set; }
        public long Duration { get; set; }

        /// <summary>
        /// The file's name, the last part of its path.
        /// </summary>
        public string FileName
        {
            get { return FilePath.Substring(FilePath.LastIndexOf('/') + 1); }
        }

        public Business Business
        {
            get { return m_Business ?? (m_Business = new Business(m_DBConnStr, m_UserId, m_BusId)); }
            set { m_Business = value; }
        }

        /// <summary>
        /// The server the copy is served from; null when it names none. Only set (no page reads it).
        /// </summary>
        public ResourceServer ResourceServer
        {
            set { m_ResourceServerId = value == null ? (long?)null : value.ID; }
        }

        /// <summary>
        /// A new copy, saved in the name of the given user.
        /// </summary>
        public Copy(string DBConnStr, long UserId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
        }

        /// <summary>
        /// The stored copy, saved again in the name of the given user; NoDataFoundException when there
        /// is none with that id.
        /// </summary>
        public Copy(string DBConnStr, long UserId, long CopyId)
            : this(DBConnStr, UserId)
        {
            Load(SynobexDatabase.GetRow(DBConnStr, "There is no copy with the id " + CopyId + ".", SelectSQL + " WHERE c.lCopyId = ?", CopyId));
        }

        internal Copy(string DBConnStr, DataRow Row)
            : this(DBConnStr, 0L)
        {
            Load(Row);
        }

        private void Load(DataRow Row)
        {
            ID = Convert.ToInt64(Row["lCopyId"]);
            FilePath = Convert.ToString(Row["vcFilePath"]);
            ResourceType = new ResourceType(Convert.ToInt64(Row["lResourceTypeId"]), Convert.ToString(Row["vcResourceType"]));
            m_ResourceServerId = Row["lResourceServerId"] == DBNull.Value ? (long?)null : Convert.ToInt64(Row["lResourceServerId"]);
            m_BusId = Convert.ToInt64(Row["lBusId"]);
            Width = Convert.ToInt64(Row["lWidth"]);
            Height = Convert.ToInt64(Row["lHeight"]);
            Duration = Convert.ToInt64(Row["lDuration"]);
        }

        /// <summary>
        /// Stores a new copy or the changes of a stored one.
        /// </summary>
        public bool Save()
        {
            object[] values = { FilePath, ResourceType.ID, m_ResourceServerId, Business.ID, Width, Height, Duration, m_UserId, ID };
            if (ID > 0)
                SynobexDatabase.Execute(m_DBConnStr, false, "UPDATE tCopy SET vcFilePath = ?, lResourceTypeId = ?, lResourceServerId = ?, lBusId = ?, lWidth = ?, lHeight = ?, lDuration = ?, " +
                    "lUpdUserId = ?, dtUpdDT = NOW() WHERE lCopyId = ?", values);
            else
            {
                Array.Resize(ref values, values.Length - 1);
                ID = SynobexDatabase.Insert(m_DBConnStr, "INSERT INTO tCopy (vcFilePath, lResourceTypeId, lResourceServerId, lBusId, lWidth, lHeight, lDuration, lUpdUserId, dtUpdDT) " +
                    "VALUES (?, ?, ?, ?, ?, ?, ?, ?, NOW())", values);
            }
            return true;
        }

        /// <summary>
        /// Deletes the copy (not its file). An ad shown from it holds it (constraint
        /// FK__tAd__lCopyId): while one does, the database refuses.
        /// </summary>
        public void Delete()
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tCopy WHERE lCopyId = ?", ID);
        }
    }

    /// <summary>
    /// The copies, or those that meet a condition on lCopyId, vcFilePath, lResourceTypeId,
    /// lResourceServerId, lBusId, lWidth, lHeight or lDuration, by path; NoDataFoundException when
    /// there are none.
    /// </summary>
    public class CopyCollection : IEnumerable<Copy>
    {
        public List<Copy> Items { get; private set; }

        public CopyCollection(string DBConnStr)
            : this(DBConnStr, null)
        {
        }

        public CopyCollection(string DBConnStr, string WhereClause)
        {
            Items = new List<Copy>();
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, "SELECT * FROM (" + Copy.SelectSQL + ") c" +
                (string.IsNullOrEmpty(WhereClause) ? string.Empty : " WHERE " + WhereClause) + " ORDER BY vcFilePath").Rows)
            {
                Items.Add(new Copy(DBConnStr, row));
            }
            if (Items.Count == 0)
                throw new NoDataFoundException("No copies found.");
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public IEnumerator<Copy> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
