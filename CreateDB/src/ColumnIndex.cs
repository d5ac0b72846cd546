/*
 * Holds the name, table, uniqueness flag and column names of one index as plain data. The
 * single-column constructors build their own list. The list constructors keep the caller's list,
 * so later changes to that list show up in IndexColNames.
 */
using System;
using System.Collections.Generic;

namespace CreateDB
{
    public class ColumnIndex
    {
        // properties
        private System.String _IndexName;
        public System.String IndexName
        {
            get { return _IndexName; }
            set { _IndexName = value; }
        }
        private System.String _IndexTable;
        public System.String IndexTable
        {
            get { return _IndexTable; }
            set { _IndexTable = value; }
        }
        private System.Boolean _IsUniqueIndex;
        public System.Boolean IsUniqueIndex
        {
            get { return _IsUniqueIndex; }
            set { _IsUniqueIndex = value; }
        }
        private List<System.String> _IndexColNames;
        /// <summary>
        /// Returns a fresh array copy on each call, so edits to the returned array do not reach the
        /// index. The parameterless constructor starts it empty and leaves the name and table null.
        /// </summary>
        public System.String[] IndexColNames
        {
            get { return _IndexColNames.ToArray(); }
        }


        public ColumnIndex()
        {
            _IndexColNames = new List<string>();
        }

        /// <summary>
        /// Forms without a uniqueness flag delegate with IsUniqueIndex set to false.
        /// </summary>
        public ColumnIndex(System.String szIndexName, System.String szIndexTableName, System.String szIndexFieldName) : this(szIndexName, szIndexTableName, false, szIndexFieldName) 
        {
        }
        public ColumnIndex(System.String szIndexName, System.String szIndexTableName, System.Boolean fIsUniqueIndex, System.String szIndexFieldName)
        {
            _IndexName = szIndexName;
            _IndexTable = szIndexTableName;
            _IsUniqueIndex = fIsUniqueIndex;
            _IndexColNames = new List<string>();
            _IndexColNames.Add(szIndexFieldName);
        }
        public ColumnIndex(System.String szIndexName, System.String szIndexTableName, List<System.String> szlistIndexFieldName) : this(szIndexName, szIndexTableName, false, szlistIndexFieldName)
        {
        }
        public ColumnIndex(System.String szIndexName, System.String szIndexTableName, System.Boolean fIsUniqueIndex, List<System.String> szlistIndexFieldName)
        {
            _IndexName = szIndexName;
            _IndexTable = szIndexTableName;
            _IsUniqueIndex = fIsUniqueIndex;
            _IndexColNames = szlistIndexFieldName;
        }

    }
}
