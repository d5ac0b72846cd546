/*
 * Describes one table column and turns it into the column clause of a CREATE TABLE statement for
 * the engine set in Globals.DatabaseEngineType. ColumnDef holds the name, type, size, nullability,
 * default, auto-number and primary-key settings. ToString builds the SQL and asks
 * Utils.Database.GetDBDataTypeString for the type text. TableDef calls ToString(true) when a table
 * has several key columns, so the key is written once at table level. GetColTypeFromSystemTypeID
 * maps a numeric type ID back to a COLTYPE, and PriKeyIntColDef is a shortcut for a non-null
 * integer key column. The constructor check and ToString both read the global engine type, so that
 * global must be set before columns are built or rendered.
 */
using System;
using CreateDB;

namespace CreateDB
{
    public class ColumnDef
    {
        private System.String _Name;
        public System.String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private COLTYPE _Type;
        public COLTYPE Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        /// <summary>
        /// Length passed to GetDBDataTypeString. A value of -1 asks MaxValWrapper for the engine's
        /// maximum ("max" on SQL Server). Types that take no length, such as INT, ignore it.
        /// </summary>
        private int _Size;
        public int Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        private bool _bAllowNulls;
        public bool BAllowNulls
        {
            get { return _bAllowNulls; }
            set { _bAllowNulls = value; }
        }
        private System.String _DefValue;
        public System.String DefValue
        {
            get { return _DefValue; }
            set { _DefValue = value; }
        }
        private bool _isAutoNumber;
        public bool IsAutoNumber
        {
            get { return _isAutoNumber; }
            set { _isAutoNumber = value; }
        }
        /// <summary>
        /// When set, ToString(false) appends an inline PRIMARY KEY. TableDef counts these flags to
        /// choose between an inline key and a table-level key.
        /// </summary>
        private bool _isPriKey;
        public bool IsPriKey
        {
            get { return _isPriKey; }
            set { _isPriKey = value; }
        }
        /// <summary>
        /// Written after "constraint" only on SQL Server. For a composite key, TableDef takes this
        /// name from the last key column in the list.
        /// </summary>
        private System.String _PrimaryKeyConstraintName;
        public System.String PrimaryKeyConstraintName
        {
            get { return _PrimaryKeyConstraintName; }
            set { _PrimaryKeyConstraintName = value; }
        }
        /// <summary>
        /// Chooses nonclustered instead of clustered in the SQL Server key clause. The
        /// nine-argument constructor always resets it to false, so it has to be set after
        /// construction.
        /// </summary>
        private bool _PrimaryKeyNonClustered;
        public bool PrimaryKeyNonClustered
        {
            get { return _PrimaryKeyNonClustered; }
            set { _PrimaryKeyNonClustered = value; }
        }

        /// <summary>
        /// Names the default constraint on SQL Server only, and only when DefValue is non-empty.
        /// </summary>
        private System.String _DefaultConstraintName;
        public System.String DefaultConstraintName
        {
            get { return _DefaultConstraintName; }
            set { _DefaultConstraintName = value; }
        }

        /// <summary>
        /// Leaves Type at the enum's default value and IsPriKey false. The strings start empty
        /// rather than null, so ToString's IsNullOrEmpty checks skip them.
        /// </summary>
        public ColumnDef()
        {
            _Name = "";
            _bAllowNulls = false;
            _DefValue = "";
            _Size = 0;
            _isAutoNumber = false;
            _PrimaryKeyConstraintName = "";
            _PrimaryKeyNonClustered = false;
            _DefaultConstraintName = "";
        }
        /// <summary>
        /// Delegates to the nine-argument constructor with no default value, no auto-number and no
        /// primary key, so the MySQL default check still runs.
        /// </summary>
        public ColumnDef(System.String ColumnName, COLTYPE ColumnType, int FieldSize, bool AllowNulls)
            : this(ColumnName,
        ColumnType,
        FieldSize,
        AllowNulls,
        "",
        "",
        false,
        false,
        "")
        {
        }
        /// <summary>
        /// Same as the four-argument form, but passes the default value and its constraint name
        /// through.
        /// </summary>
        public ColumnDef(System.String ColumnName, COLTYPE ColumnType, int FieldSize, bool AllowNulls, System.String DefaultValue, System.String DefaultConstraintName)
            : this(ColumnName,
        ColumnType,
        FieldSize,
        AllowNulls,
        DefaultValue,
        DefaultConstraintName,
        false,
        false,
        "")
        {
        }
        /// <summary>
        /// Sets every field from the arguments except PrimaryKeyNonClustered, which is forced to
        /// false.
        /// </summary>
        public ColumnDef(System.String ColumnName, COLTYPE ColumnType, int FieldSize, bool AllowNulls, System.String DefaultValue, System.String DefaultConstraintName, bool AutoNumber, bool PrimaryKey, System.String PriKeyConstraintName)
        {
            _Name = ColumnName;
            _Type = ColumnType;
            _Size = FieldSize;
            _bAllowNulls = AllowNulls;
            _DefValue = DefaultValue;
            _isAutoNumber = AutoNumber;
            _isPriKey = PrimaryKey;
            _PrimaryKeyConstraintName = PriKeyConstraintName;
            _PrimaryKeyNonClustered = false;
            _DefaultConstraintName = DefaultConstraintName;
            // Rejects a DATETIME column whose default is exactly "CURRENT_TIMESTAMP" when the
            // global engine is MySQL. The comparison is ordinal and case-sensitive. The engine is
            // read only at construction, so changing it later does not re-run the check.
            if ((_Type == COLTYPE.COLTYPE_DATETIME) && (_DefValue == "CURRENT_TIMESTAMP") && (Globals.DatabaseEngineType == DatabaseEngineTypes.MySQLServer))
            {
                throw new Exception("Error while trying to operate on column '" + _Name + "': You MUST use the TIMESTAMP datatype when setting a default of CURRENT_TIMESTAMP for a column.");
            }
        }

        /// <summary>
        /// Maps a numeric type ID to a COLTYPE through a fixed switch. theColumnDefault is read
        /// only for ID 61, where it must not be null, because Contains would throw.
        /// </summary>
        public static COLTYPE GetColTypeFromSystemTypeID(System.Int32 theType, System.String theColumnDefault)
        {
            COLTYPE returnedType;

            switch (theType)
            {
                case 59:
                    returnedType = COLTYPE.COLTYPE_REAL;
                    break;
                case 60:
                    returnedType = COLTYPE.COLTYPE_MONEY;
                    break;
                case 62:
                    returnedType = COLTYPE.COLTYPE_FLOAT;
                    break;
                case 165:
                    returnedType = COLTYPE.COLTYPE_VARBINARY;
                    break;
                case 173:
                    returnedType = COLTYPE.COLTYPE_BINARY;
                    break;
                case 127:
                    returnedType = COLTYPE.COLTYPE_BIGINT;
                    break;
                case 104:
                    returnedType = COLTYPE.COLTYPE_BIT;
                    break;
                case 167:
                    returnedType = COLTYPE.COLTYPE_ASTRING;
                    break;
                // A default containing the exact lower-case text "getdate()" turns this ID into
                // TIMESTAMP. For example, "(getdate())" gives TIMESTAMP, while an empty default
                // gives DATETIME.
                case 61:
                    if (theColumnDefault.Contains("getdate()"))
                    {
                        returnedType = COLTYPE.COLTYPE_TIMESTAMP;
                    }
                    else
                    {
                        returnedType = COLTYPE.COLTYPE_DATETIME;
                    }
                    break;

                case 56:
                    returnedType = COLTYPE.COLTYPE_INT;
                    break;
                case 52:
                    returnedType = COLTYPE.COLTYPE_SMALLINT;
                    break;
                case 99:
                    returnedType = COLTYPE.COLTYPE_TEXT;
                    break;
                case 35:
                    returnedType = COLTYPE.COLTYPE_ATEXT;
                    break;
                case 48:
                    returnedType = COLTYPE.COLTYPE_TINYINT;
                    break;
                case 106:
                    returnedType = COLTYPE.COLTYPE_DECIMAL;
                    break;
                case 108:
                    returnedType = COLTYPE.COLTYPE_NUMERIC;
                    break;
                case 175:
                    returnedType = COLTYPE.COLTYPE_ACHAR;
                    break;
                case 36:
                    returnedType = COLTYPE.COLTYPE_GUID;
                    break;
                case 231:
                    returnedType = COLTYPE.COLTYPE_STRING;
                    break;
                case 239:
                    returnedType = COLTYPE.COLTYPE_CHAR;
                    break;
                case 189:
                    returnedType = COLTYPE.COLTYPE_ROWVERSION;
                    break;
                case 241:
                    returnedType = COLTYPE.COLTYPE_XML;
                    break;
                // Any ID not listed above ends the mapping with an exception instead of picking a
                // type.
                default:
                    throw new Exception("Unknown column type '" + theType.ToString() + "'");
            }
            return (returnedType);
        }

        /// <summary>
        /// Renders the column with its inline primary key, if it has one.
        /// </summary>
        public override string ToString()
        {
            return (this.ToString(false));
        }
        /// <summary>
        /// Builds the clause in a fixed order: quoted name, type text, optional default,
        /// auto-number keyword, NULL or NOT NULL, then the key. Example on SQL Server: an
        /// auto-number, non-null key INT column with constraint name PK_T gives the quoted name
        /// followed by " int IDENTITY (1,1) NOT NULL constraint PK_T PRIMARY KEY clustered".
        /// </summary>
        public string ToString(bool SuppressPriKeys)
        {
            System.String sqlCreateStr = Constants.DBNAMEQUOTE + _Name + Constants.DBNAMEQUOTE;
            sqlCreateStr += " " + Utils.Database.GetDBDataTypeString(_Type, _Size);
            // The default is appended verbatim and only when DefValue is non-empty, so a string
            // default must already carry its own quotes.
            if (!(String.IsNullOrEmpty(_DefValue)))
            {
                // default constraint name
                if ((!(String.IsNullOrEmpty(_DefaultConstraintName))) && (Utils.IsMSSQL()))
                {
                    sqlCreateStr += " constraint " + _DefaultConstraintName;
                }
                sqlCreateStr += " default " + _DefValue;
            }
            // Engines other than the two handled here get no auto-number keyword.
            if (_isAutoNumber)
            {
                switch (Globals.DatabaseEngineType)
                {
                    case DatabaseEngineTypes.MicrosoftSQLServer:
                        sqlCreateStr += " IDENTITY (1,1)";
                        break;
                    case DatabaseEngineTypes.MySQLServer:
                        sqlCreateStr += " AUTO_INCREMENT";
                        break;
                }

            }
            // Nullability is always stated explicitly, as either " NOT NULL" or " NULL".
            if (!_bAllowNulls)
                sqlCreateStr += " NOT";
            sqlCreateStr += " NULL";
            // MySQL gets a bare PRIMARY KEY. SQL Server also gets the constraint name and a
            // clustered or nonclustered keyword.
            if ((_isPriKey) && (!SuppressPriKeys))
            {
                if (Utils.IsMSSQL())
                {
                    sqlCreateStr += " constraint " + _PrimaryKeyConstraintName;
                }
                sqlCreateStr += " PRIMARY KEY";
                if (Utils.IsMSSQL())
                {
                    if (_PrimaryKeyNonClustered)
                        sqlCreateStr += " nonclustered";
                    else
                        sqlCreateStr += " clustered";
                }
            }
            return (sqlCreateStr);
        }
    }

    /// <summary>
    /// Integer primary-key column that is never nullable.
    /// </summary>
    public class PriKeyIntColDef : ColumnDef
    {
        /// <summary>
        /// Sets the properties one by one after the parameterless base constructor. Size therefore
        /// stays 0, and the nine-argument constructor's MySQL check is not involved.
        /// </summary>
        public PriKeyIntColDef(System.String FieldName, bool AutoNumber, System.String PrimaryKeyConstraintName, bool NonClustered, System.String szDefaultValue, System.String szDefaultConstraintName)
        {
            this.Name = FieldName;
            this.Type = COLTYPE.COLTYPE_INT;
            this.IsAutoNumber = AutoNumber;
            this.IsPriKey = true;
            this.BAllowNulls = false;
            this.PrimaryKeyConstraintName = PrimaryKeyConstraintName;
            this.PrimaryKeyNonClustered = NonClustered;
            this.DefaultConstraintName = szDefaultConstraintName;
            this.DefValue = szDefaultValue;
        }
        /// <summary>
        /// The shorter forms pass empty strings for the default and its constraint name, which
        /// ToString treats as no default. The three-argument form also makes the key clustered.
        /// </summary>
        public PriKeyIntColDef(System.String FieldName, bool AutoNumber, System.String PrimaryKeyConstraintName, bool NonClustered) : this(FieldName, AutoNumber, PrimaryKeyConstraintName, NonClustered, String.Empty, String.Empty)
        {
        }
        public PriKeyIntColDef(System.String FieldName, bool AutoNumber, System.String PrimaryKeyConstraintName) : this(FieldName, AutoNumber, PrimaryKeyConstraintName, false)
        {
        }
    }
}
