using System.Collections.Generic;
using System.Data;
using Synobex.BO.BaseNS.Collections;

namespace Synobex.BO.BaseNS.LookupTables
{
    /// <summary>
    /// The states an address can name (table tState: code and name).
    /// </summary>
    public class StateCollection
    {
        public LookupCollection MyLookupCollection { get; private set; }

        public StateCollection(string DBConnStr)
        {
            MyLookupCollection = new LookupCollection();
            // Ordered by name, so lists show states alphabetically by name, not by code; a null
            // column becomes an empty string.
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, "SELECT vcStateCode, vcName FROM tState ORDER BY vcName").Rows)
            {
                MyLookupCollection.Add(new KeyValuePair<string, string>(row["vcStateCode"].ToString(), row["vcName"].ToString()));
            }
        }
    }
}
