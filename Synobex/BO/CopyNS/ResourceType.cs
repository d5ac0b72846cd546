using System;
using System.Collections.Generic;
using System.Data;

namespace Synobex.BO.CopyNS
{
    /// <summary>
    /// What kind of media a copy is (table tResourceType: Image, Mpeg, Video).
    /// </summary>
    public class ResourceType
    {
        public long ID { get; private set; }
        public string Description { get; private set; }

        internal ResourceType(long ID, string Description)
        {
            this.ID = ID;
            this.Description = Description;
        }

        /// <summary>
        /// The stored type (types are only read, so the user is not needed); NoDataFoundException when
        /// there is none with that id.
        /// </summary>
        public ResourceType(string DBConnStr, long UserId, long ResourceTypeId)
        {
            DataRow row = SynobexDatabase.GetRow(DBConnStr, "There is no resource type with the id " + ResourceTypeId + ".",
                "SELECT vcDesc FROM tResourceType WHERE lResourceTypeId = ?", ResourceTypeId);
            ID = ResourceTypeId;
            Description = Convert.ToString(row["vcDesc"]);
        }
    }

    /// <summary>
    /// Every resource type, by description.
    /// </summary>
    public class ResourceTypeCollection : List<ResourceType>
    {
        public ResourceTypeCollection(string DBConnStr)
        {
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, "SELECT lResourceTypeId, vcDesc FROM tResourceType ORDER BY vcDesc").Rows)
            {
                Add(new ResourceType(Convert.ToInt64(row["lResourceTypeId"]), Convert.ToString(row["vcDesc"])));
            }
        }
    }
}
