/*
 * Collects ColumnDef objects for one table and turns them into a single CREATE TABLE statement for
 * the global engine type. GetCreateSQL makes two passes over the columns. The first counts the key
 * columns. The second renders each column and suppresses inline keys when there is more than one,
 * so a composite table-level key can be appended.
 */
using System;
using System.Collections.Generic;
using CreateDB;

namespace CreateDB
{
    public class TableDef
    {
        private System.String _Name;
        public System.String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Kept in insertion order, which becomes the column order of the generated SQL. ColumnDefs
        /// returns a copy of the list as an array.
        /// </summary>
        protected List<ColumnDef> _ColDefList;
        public ColumnDef[] ColumnDefs
        {
            get { return _ColDefList.ToArray(); }
        }

        public TableDef()
        {
            _Name = "";
            _ColDefList = new List<ColumnDef>();
        }
        /// <summary>
        /// Columns listed inline are added in argument order.
        /// </summary>
        public TableDef(System.String Name, params ColumnDef[] rgColDef) : this()
        {
            _Name = Name;
            for (int i = 0; i < rgColDef.Length; i++)
            {
                AddColDef(rgColDef[i]);
            }
        }
        public void AddColDef(ColumnDef ColDef)
        {
            _ColDefList.Add(ColDef);
        }

        public string GetCreateSQL(bool isTemp)
        {
            System.String primarykeyconstraintname = "";
            int PriKeysCount = 0;
            System.String PriKeyFields = "";
            bool PKeyNonClustered = false;

            System.String sqlCommandStr = "create";
            // A temporary table gets a # prefix on SQL Server, with the name following directly.
            // On MySQL it is created with IF NOT EXISTS.
            if (isTemp)
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        sqlCommandStr += " TABLE #";
                        break;
                    case DatabaseEngineTypes.MySQLServer:
                        sqlCommandStr += " TEMPORARY TABLE IF NOT EXISTS ";
                        break;
                }
            }
            else
            {
                sqlCommandStr += " table ";
            }
            sqlCommandStr += _Name + " (";
            foreach (ColumnDef curColDef in _ColDefList)
            {
                if (curColDef.IsPriKey)
                {
                    PKeyNonClustered = curColDef.PrimaryKeyNonClustered;
                    // With several key columns, the last one seen supplies the constraint name and
                    // clustering for the composite key.
                    primarykeyconstraintname = curColDef.PrimaryKeyConstraintName;
                    PriKeysCount++;
                    if (PriKeyFields.Length > 0)
                    {
                        PriKeyFields += ", ";
                    }
                    PriKeyFields += curColDef.Name;
                }
            }

            System.Boolean fFirstRunColDef = false;
            foreach (ColumnDef curColDef in _ColDefList)
            {
                if (fFirstRunColDef == false)
                {
                    fFirstRunColDef = true;
                }
                else
                {
                    sqlCommandStr += ",";
                }
                // Passing true when there are two or more keys stops each column from writing its
                // own PRIMARY KEY.
                sqlCommandStr += curColDef.ToString((PriKeysCount > 1));
            }
            // Example: key columns A and B with constraint PK_T give ", CONSTRAINT PK_T PRIMARY
            // KEY CLUSTERED (A, B)" before the closing parenthesis.
            if (PriKeysCount > 1)
            {
                sqlCommandStr += ", CONSTRAINT " + primarykeyconstraintname;
                sqlCommandStr += " PRIMARY KEY";
                sqlCommandStr += (PKeyNonClustered ? " NONCLUSTERED" : " CLUSTERED");
                sqlCommandStr += " (" + PriKeyFields + ")";
            }
            sqlCommandStr += ")";
            return (sqlCommandStr);
        }

    }
}
