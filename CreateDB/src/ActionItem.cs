using System;

namespace CreateDB
{

    #region Actions and ActionLists

    /// <summary>
    /// ActionItems specify actions that need to be performed against a database.
    /// </summary>
    public abstract class ActionItem
    {

        private OPTYPE _OpType;
        private string _SQL;
        private ITEMFAILURETYPE _IFT;
        private ActionItemList _Parent_AIL;

        /// <summary>
        /// This is a bit mask of DatabaseEngineTypes values. The bit for an engine is 2 raised to
        /// the engine's enum value, so the engine with value 1 sets bit 2 and the engine with value
        /// 2 sets bit 4.
        /// </summary>
        private int _IgnoreEngineTypes;
        private bool _RunOutsideOfTrans;

        /// <summary>
        /// Negative timeouts are clamped to zero rather than rejected. The default is 300 seconds,
        /// and it is handed unchanged to ExecuteNonQuery in Execute.
        /// </summary>
        public int SQLExecuteTimeout { get { return _sql_timeout; } set { _sql_timeout = value < 0 ? 0 : value; } }
        internal ActionItemList Parent_AIL { get { return _Parent_AIL; } set { _Parent_AIL = value; } }
        public string SQL { get { return _SQL; } set { _SQL = value; } }
        public OPTYPE OpType { get { return _OpType; } set { _OpType = value; } }
        internal ITEMFAILURETYPE IFT { get { return _IFT; } set { _IFT = value; } }
        public bool RunOutsideOfTrans { get { return _RunOutsideOfTrans; } set { _RunOutsideOfTrans = value; } }
        public int IgnoreEngineTypes { get { return _IgnoreEngineTypes; } set { _IgnoreEngineTypes = value; } }
        private int _sql_timeout = 300;

        public ActionItem()
            : this(false)
        {
        }
        public ActionItem(bool fRunOutsideOfTrans)
        {
            OpType = OPTYPE.OPTYPE_NONE;
            SQL = string.Empty;
            // Every item starts with ALLOWFAIL_NOENGINES as its failure type. Subclasses in this
            // file never change it.
            _IFT = ITEMFAILURETYPE.ALLOWFAIL_NOENGINES;
            RunOutsideOfTrans = fRunOutsideOfTrans;
        }

        public void AddIgnoreEngineType(DatabaseEngineTypes det)
        {
            // The bit is computed through Math.Pow and Convert.ToInt32, so the result stays exact
            // only while the enum value is below 31. Adding the same engine twice leaves the mask
            // unchanged.
            IgnoreEngineTypes |= Convert.ToInt32(Math.Pow(2, Convert.ToInt32(det)));
        }
        public bool IsEngineTypeIgnored(DatabaseEngineTypes det)
        {
            // This is true only when that engine's bit is set in the mask. A mask of zero ignores
            // no engine.
            return ((Convert.ToInt32(Math.Pow(2, Convert.ToInt32(det))) & IgnoreEngineTypes) ==
                    Convert.ToInt32(Math.Pow(2, Convert.ToInt32(det))));
        }
        /// <summary>
        /// Execute the command against the database. Subclasses may override this behavior to do something extra.
        /// They must override it to do something other than base.Execute() in the subclass though. (ie. SetLocalVar does not have SQL)
        /// </summary>
        public virtual void Execute()
        {
            // A false return from the callback marks the failure. The returned exception is
            // rethrown as is, and a generic one is thrown when none was supplied.
            Exception e = null;
            // The third argument means "inside the transaction", so it is the inverse of
            // RunOutsideOfTrans.
            if (!Callbacks.Database.ExecuteNonQuery(SQL, _sql_timeout, !RunOutsideOfTrans, out e))
            {
                if (e != null)
                    throw e;
                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
            }
        }
    }

    /// <summary>
    /// A SetLocalVarAction sets a local variable (name+value) what will be stored in a special collection for use with
    /// subsequent ActionItems. If SetVarValue is $$$IDENTITY$$$, the last inserted record ID will be used instead.
    /// </summary>
    public class SetLocalVarAction : ActionItem
    {
        private string _SetVarName;
        private string _SetVarValue;
        public string SetVarValue { get { return _SetVarValue; } internal set { _SetVarValue = value; } }
        public string SetVarName { get { return _SetVarName; } internal set { _SetVarName = value; } }

        public SetLocalVarAction(string varname, string varvalue)
        {
            OpType = OPTYPE.OPTYPE_SETLOCALVAR;
            SQL = string.Empty;
            SetVarName = varname;
            SetVarValue = varvalue;
        }
        public override void Execute()
        {
            // This compares against the literal marker exactly and is case sensitive. Any other
            // value is stored verbatim.
            if (SetVarValue == "$$$IDENTITY$$$")
            {
                // Special case: If last command was an identity retrieval, no need to execute it again.
                if (Parent_AIL.LastCommandWasGetIdentity == false)
                {
                    LastInsertedIDAction idact = new LastInsertedIDAction();
                    idact.Execute();
                    // The new ID is stored on the parent list as well, so later items can read it
                    // without querying again.
                    Parent_AIL.LastInsertedValue = idact.InsertedValue;
                    // The marker is overwritten here. A second Execute therefore stores this
                    // number and does not fetch a new identity.
                    this.SetVarValue = idact.InsertedValue.ToString();
                    idact = null;
                }
                else
                {
                    this.SetVarValue = Parent_AIL.LastInsertedValue.ToString();
                }
            }
            // The indexer assigns the value, so setting the same name again replaces the earlier
            // value.
            Parent_AIL.noc[SetVarName] = SetVarValue;
        }
    }


    /// <summary>
    /// This action allows for switching between databases, and resolves cross-database issues caused
    /// by the transaction IDs when the engines implement their transaction mechanics differently.
    /// </summary>
    public class UseDatabaseAction : ActionItem
    {
        public UseDatabaseAction()
        {
            OpType = OPTYPE.OPTYPE_USEDATABASE;
            SQL = "use " + Constants.DBNAMEQUOTE + Globals.DatabaseName + Constants.DBNAMEQUOTE;
        }
        public UseDatabaseAction(string szDatabaseName)
        {
            OpType = OPTYPE.OPTYPE_USEDATABASE;
            SQL = "use " + Constants.DBNAMEQUOTE + szDatabaseName + Constants.DBNAMEQUOTE;
        }
        /// <summary>
        /// The switch runs twice, once on the non-transactional path and once inside the
        /// transaction. Both paths then point at the target database. The flag is left false
        /// afterward, whatever it was set to before.
        /// </summary>
        public override void Execute()
        {
            RunOutsideOfTrans = true;
            base.Execute();
            RunOutsideOfTrans = false;
            base.Execute();
        }
    }

    /// <summary>
    /// This ActionItem represents the 'CREATE DATABASE' SQL statement.
    /// </summary>
    public class CreateDatabaseAction : ActionItem
    {
        /// <summary>
        /// The collation comes from the engine helper. A null or empty result produces a plain
        /// CREATE DATABASE.
        /// </summary>
        public CreateDatabaseAction()
            : this(Utils.Database.GetCreateDBCollationStringForDatabase())
        {
        }
        public CreateDatabaseAction(string szDatabaseCollation)
        {
            // CREATE DATABASE runs outside the transaction. It is not executed inside the
            // surrounding transaction.
            RunOutsideOfTrans = true;
            OpType = OPTYPE.OPTYPE_CREATEDATABASE;
            SQL = "create database " + Constants.DBNAMEQUOTE + Globals.DatabaseName + Constants.DBNAMEQUOTE;
            if (!string.IsNullOrEmpty(szDatabaseCollation))
            {
                // The collation text is appended raw after the name, so it must already be a
                // complete clause for the engine.
                SQL += " " + szDatabaseCollation;
            }
        }
    }

    /// <summary>
    /// This ActionItem represents creating a login to the database server.
    /// </summary>
    public class CreateLoginAction : ActionItem
    {
        public string szDBLogin { get { return _szDBLogin; } set { _szDBLogin = value; } }
        public string szSqlPass { get { return _szSqlPass; } set { _szSqlPass = value; } }

        string _szDBLogin = string.Empty;
        string _szSqlPass = string.Empty;
        /// <summary>
        /// The inner list lives as long as this item and is never cleared. A second Execute
        /// therefore re-adds the statements and runs the earlier ones again.
        /// </summary>
        private ActionItemList ail = new ActionItemList();

        public CreateLoginAction(string DBLogin, string SqlPass)
        {
            OpType = OPTYPE.OPTYPE_CREATELOGIN;
            SQL = string.Empty;
            szDBLogin = DBLogin;
            szSqlPass = SqlPass;
        }

        public override void Execute()
        {
            // Single quotes in the password are doubled for SQL string literals, and a null
            // password becomes an empty one. The login name itself is inserted without escaping.
            string szQuotedPass = (szSqlPass ?? string.Empty).Replace("'", "''");
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // Major version 8 and below use the sp_addlogin and sp_grantdbaccess
                    // procedures. Later versions use CREATE LOGIN and CREATE USER.
                    if (Globals.DatabaseEngineVersion.Major <= 8)
                    {
                        ail.Add(new GenericSQLStatementAction("EXEC sp_addlogin N'" + szDBLogin + "',N'" + szQuotedPass + "',N'" + Globals.DatabaseName + "'", false));
                        ail.Add(new GenericSQLStatementAction("EXEC sp_grantdbaccess N'" + szDBLogin + "', N'" + szDBLogin + "'", false));
                    }
                    else
                    {
                        ail.Add(new GenericSQLStatementAction("CREATE LOGIN " + szDBLogin + " WITH PASSWORD = '" + szQuotedPass + "', CHECK_EXPIRATION = OFF, CHECK_POLICY = OFF", false));
                        ail.Add(new GenericSQLStatementAction("CREATE USER " + szDBLogin + " FOR LOGIN " + szDBLogin, false));
                    }
                    // Versions below 11 add the db_owner role member through the stored procedure.
                    // Version 11 and above use ALTER ROLE.
                    if (Globals.DatabaseEngineVersion.Major < 11)
                    {
                        ail.Add(new GenericSQLStatementAction("EXEC sp_addrolemember N'db_owner', N'" + szDBLogin + "'", false));
                    }
                    else
                    {
                        ail.Add(new GenericSQLStatementAction("ALTER ROLE db_owner ADD MEMBER " + szDBLogin, false));
                    }
                    break;

                case DatabaseEngineTypes.MySQLServer:
                    // Backslashes are doubled after the quotes are doubled, because MySQL string
                    // literals also treat a backslash as an escape. For example, a'b\c becomes
                    // a''b\\c.
                    string szMySqlPass = szQuotedPass.Replace("\\", "\\\\");
                    // Two accounts are created, one for localhost and one for '%' (any host), so
                    // the login works locally and remotely. Each gets the same four data
                    // privileges.
                    ail.Add(new GenericSQLStatementAction("CREATE USER '" + szDBLogin + "'@'localhost' IDENTIFIED BY '" + szMySqlPass + "';"));
                    ail.Add(new GenericSQLStatementAction("CREATE USER '" + szDBLogin + "'@'%' IDENTIFIED BY '" + szMySqlPass + "';"));
                    ail.Add(new GenericSQLStatementAction("GRANT SELECT, INSERT, DELETE, UPDATE on `" + Globals.DatabaseName + "`.* TO '" + szDBLogin + "'@'localhost';"));
                    ail.Add(new GenericSQLStatementAction("GRANT SELECT, INSERT, DELETE, UPDATE on `" + Globals.DatabaseName + "`.* TO '" + szDBLogin + "'@'%';"));
                    // An engine other than these two adds nothing, and the empty list is executed.
                    ail.Add(new GenericSQLStatementAction("FLUSH PRIVILEGES;"));
                    break;
            }
            ail.ExecuteList();
        }
    }
    /// <summary>
    /// This ActionItem represents dropping/deleting a table from the database engine.
    /// </summary>
    public class TableDropAction : ActionItem
    {
        public TableDropAction(string TableName)
        {
            OpType = OPTYPE.OPTYPE_TABLEDROP;
            SQL = "drop table " + TableName;
        }
    }

    /// <summary>
    /// This ActionItem represents renaming a table in the database engine.
    /// </summary>
    public class TableRenameAction : ActionItem
    {
        public TableRenameAction(string OldTableName, string NewTableName)
        {
            OpType = OPTYPE.OPTYPE_TABLERENAME;
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // SQL Server renames through the SP_RENAME procedure, which takes quoted
                    // names. MySQL uses RENAME TABLE with bare names.
                    SQL = "SP_RENAME '" + OldTableName + "', '" + NewTableName + "'";
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    SQL = "RENAME TABLE " + OldTableName + " TO " + NewTableName;
                    break;
                default:
                    throw new Exception("Unknown database engine type.");
            }
        }
    }

    /// <summary>
    /// This ActionItem represents adding a column to a currently existing table.
    /// </summary>
    public class ColumnAddAction : ActionItem
    {
        public ColumnAddAction(string TableName, ColumnDef coldef)
        {
            OpType = OPTYPE.OPTYPE_COLADD;
            SQL = "ALTER TABLE " + TableName + " ADD " + coldef.ToString();
        }
    }

    /// <summary>
    /// This ActionItem represents deleting a column in a currently existing table.
    /// </summary>
    public class ColumnDropAction : ActionItem
    {
        public ColumnDropAction(string TableName, string ColumnName)
        {
            OpType = OPTYPE.OPTYPE_COLDROP;
            SQL = "alter table " + TableName + " drop column " + ColumnName;
        }
    }

    /// <summary>
    /// This ActionItem represents changing a columns definition.
    /// </summary>
    public class ColumnModAction : ActionItem
    {
        public ColumnModAction(string TableName, ColumnDef coldef)
        {
            OpType = OPTYPE.OPTYPE_COLMOD;
            SQL = "alter table " + TableName;
            // On an engine that is neither of these, no keyword is added and the column definition
            // follows the table name directly.
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    SQL += " alter column";
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    // MODIFY column
                    SQL += " modify column";
                    break;
            }
            SQL += " " + coldef.ToString();
        }
    }

    /// <summary>
    /// This ActionItem represents dropping a 'constraint' -- sql server constraint definitions are generated for any default values/some key data I believe.
    /// </summary>
    public class ConstraintDropAction : ActionItem
    {
        public ConstraintDropAction(string TableName, string ConstraintName)
        {
            OpType = OPTYPE.OPTYPE_CONSTRAINTDROP;
            SQL = "alter table " + TableName + " drop Constraint " + ConstraintName;
        }
    }

    #region Indexes -- Work in progress.

    /// <summary>
    /// This ActionItem represents a command to add a unique constraint on a particular column.
    /// </summary>
    public class UniqueConstraintAddAction : ActionItem
    {
        public UniqueConstraintAddAction(string TableName, string ConstraintName, string FieldName)
        {
            OpType = OPTYPE.OPTYPE_UNIQUECONSTRAINTADD;
            SQL = "alter table " + TableName + " add constraint " + ConstraintName + " unique(" + FieldName + ")";
        }
    }

    #endregion

    #region Key (FK/Primary) Actions

    /// <summary>
    /// This ActionItem represents a command to drop a foreign key relationship on a table.
    /// </summary>
    public class FKConstraintDropAction : ActionItem
    {
        /// <summary>
        /// This is the action for dropping a FKey constraint.
        /// At a bare minimum, set the table that contains the (Foreign Key)
        /// and the Constraint name to drop.
        /// </summary>
        public FKConstraintDropAction(string TableName, string ConstraintName)
        {
            OpType = OPTYPE.OPTYPE_FKDROP;
            // MySQL drops a foreign key with DROP FOREIGN KEY, while SQL Server drops it as a
            // named constraint.
            SQL = "alter table " + TableName + " drop " + (Utils.IsMySQL() ? "foreign key " : "Constraint ") + ConstraintName;
        }
    }
    /// <summary>
    /// This ActionItem represents a command to add a foreign key relationship on a table.
    /// </summary>
    public partial class FKConstraintAddAction : ActionItem
    {
        public enum FKActions
        {
            NoAction,
            Cascade,
            SetNull
        }
        public FKConstraintAddAction(string TableName, string ConstraintName, string ForeignKey, string ReferencesTable, string ReferencesField,
                bool UpdateCascade, bool DeleteCascade)
            : this(TableName, ConstraintName, ForeignKey, ReferencesTable, ReferencesField, 
                (UpdateCascade ? FKActions.Cascade : FKActions.NoAction),
                (DeleteCascade ? FKActions.Cascade : FKActions.NoAction))
        {
        }
        public FKConstraintAddAction(string TableName, string ConstraintName, string[] ForeignKey, string ReferencesTable, string[] ReferencesField,
                bool UpdateCascade, bool DeleteCascade)
            : this(TableName, ConstraintName, ForeignKey, ReferencesTable, ReferencesField,
                (UpdateCascade ? FKActions.Cascade : FKActions.NoAction),
                (DeleteCascade ? FKActions.Cascade : FKActions.NoAction))
        {
        }
        /// <summary>
        /// ForeignKey and ReferencesField are joined in order, so their positions must pair up
        /// column for column.
        /// </summary>
        public FKConstraintAddAction(string TableName, string ConstraintName, string[] ForeignKey, string ReferencesTable, string[] ReferencesField,
                FKActions UpdateAction, FKActions DeleteAction)
        {
            OpType = OPTYPE.OPTYPE_FKADD;
            SQL = "alter table " + TableName + " add constraint " + ConstraintName + " foreign key("
                    + string.Join(",", ForeignKey) + ") " +
                    " references " + ReferencesTable + "(" + string.Join(",", ReferencesField) + ")";
            // NoAction adds no clause, so the engine's default behavior applies.
            switch (UpdateAction)
            {
                case FKActions.Cascade:
                    SQL += " on update cascade";
                    break;
                case FKActions.SetNull:
                    SQL += " on update set null";
                    break;
            }
            switch (DeleteAction)
            {
                case FKActions.Cascade:
                    SQL += " on delete cascade";
                    break;
                case FKActions.SetNull:
                    SQL += " on delete set null";
                    break;
            }
        }
    }

    /// <summary>
    /// DefaultConstraintAddAction -- adds a default value on an existing field.
    /// Cannot be done with alter table... set,, alter table to modify column doesn't work etc. Refer to your documentation for your database
    /// engine.
    /// </summary>
    public class DefaultConstraintAddAction : ActionItem
    {
        public DefaultConstraintAddAction(string TableName, string ConstraintName, string Value, string FieldName)
        {
            OpType = OPTYPE.OPTYPE_DEFADD;
            // On an engine that is neither of these, SQL stays empty.
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // WITH NOCHECK skips validating existing rows. Value is inserted literally and
                    // must already be a valid SQL expression with its quotes. MySQL sets the
                    // default on the column and ignores ConstraintName.
                    SQL = "ALTER TABLE " + TableName + " WITH NOCHECK ADD CONSTRAINT " + ConstraintName + " DEFAULT " + Value + " FOR " + FieldName;
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    SQL = "ALTER TABLE " + TableName + " ALTER COLUMN " + FieldName + " SET DEFAULT " + Value;
                    break;
            }
        }

    }

    /// <summary>
    /// This ActionItem represents a command to drop the Primary Key constraint.
    /// </summary>
    public class PKConstraintDropAction : ActionItem
    {
        public PKConstraintDropAction(string TableName, string PrimaryKeyName)
        {
            OpType = OPTYPE.OPTYPE_PKDROP;
            // MySQL drops the primary key without a name, so PrimaryKeyName is used only for SQL
            // Server.
            SQL = "alter table " + TableName + " drop " + (Utils.IsMySQL() ? "primary key" : "Constraint " + PrimaryKeyName);
        }
    }

    #endregion

    #region Data Actions
    /// <summary>
    /// This ActionItem represents a command to update a field to a particular value.
    /// Warning: NEW THOUGHT: This action item writes the data in a DB specific manner
    /// Make sure to hard code your date / string delimiters
    /// </summary>
    public partial class RowDataUpdate : ActionItem
    {
        public RowDataUpdate(string TableName, string FieldName, string Value)
            : this(TableName,FieldName,Value,null,null)
        {
        }
        public RowDataUpdate(string TableName, string[] FieldNames, string[] Values)
            : this(TableName, FieldNames, Values,null, null)
        {
        }
        public RowDataUpdate(string TableName, string FieldName, string Value, string whereclause)
            : this(TableName, FieldName, Value,null, whereclause)
        {
        }
        public RowDataUpdate(string TableName, string[] FieldNames, string[] Values, string whereclause)
            : this(TableName, FieldNames, Values, null,whereclause)
        {
        }
        public RowDataUpdate(string TableName, string[] FieldNames, string[] Values, string FromClause, string whereclause)
        {
            OpType = OPTYPE.OPTYPE_ROWUPDATE;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("update {0} set ", TableName);
            // FieldNames and Values pair up by index. Values must be at least as long as
            // FieldNames, or the loop throws IndexOutOfRangeException. Values are inserted raw as
            // SQL expressions.
            for (int i = 0; i < FieldNames.Length; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.AppendFormat("{0}={1}", FieldNames[i], Values[i]);
            }
            if (!string.IsNullOrEmpty(FromClause))
            {
                sb.AppendFormat(" FROM {0}", FromClause);
            }
            // A null or empty where clause produces an update of every row in the table.
            if (!string.IsNullOrEmpty(whereclause))
            {
                sb.AppendFormat(" where {0}", whereclause);
            }

            SQL = sb.ToString();
        }
    }
    /// <summary>
    /// Represents a command that inserts a row into a table (insert into tablename (field1,field2) values (value1,value2) are the primary generating statements).
    /// </summary>
    public class RowDataInsertAction : ActionItem
    {
        public RowDataInsertAction(string TableName, string[] Fields, string[] Values)
        {
            OpType = OPTYPE.OPTYPE_ROWINSERT;
            // When Fields is empty, the column list is left out and the values must match the
            // table's column order.
            SQL = "insert into " +
                    TableName + (Fields.Length > 0 ? " (" : string.Empty) + Utils.StringArrayToList(Fields) + (Fields.Length > 0 ? ")" : string.Empty) +
                    " values (" + Utils.StringArrayToList(Values) + ")";
        }

        public RowDataInsertAction(string TableName, string[] Fields, string SQLValueInsertStatement)
        {
            OpType = OPTYPE.OPTYPE_ROWINSERT;
            // The values text is wrapped in parentheses unless it already starts with one. A
            // SELECT, for example, gets wrapped as well.
            if (!SQLValueInsertStatement.StartsWith("("))
                SQLValueInsertStatement = "(" + SQLValueInsertStatement + ")";
            SQL = "insert into " +
                    TableName + (Fields.Length > 0 ? " (" : string.Empty) + Utils.StringArrayToList(Fields) + 
                    (Fields.Length > 0 ? ")" : string.Empty) +
                    " " + SQLValueInsertStatement;
        }

    }

    /// <summary>
    /// SQL Server requires a specific syntax to insert specific values into identity fields.
    /// (I suppose the field must have a different attribute or some such bullshit.)
    /// This ActionItem represents the command to INSERT data specifically into an identity field.
    /// Use in this manner:
    /// IdInsertActionEnable ide = new IdInsertActionEnable("NameRelationship");
    /// IdInsertActionDisable idd = new IdInsertActionDisable("NameRelationship");
    /// ide.Execute();
    /// rinsert.Execute
    /// etc
    /// idd.Execute();
    /// </summary>
    public class IdInsertActionEnable : ActionItem
    {
        public IdInsertActionEnable(string TableName)
        {
            // IDENTITY_INSERT is SQL Server syntax, so this item is marked to be ignored on MySQL.
            AddIgnoreEngineType(DatabaseEngineTypes.MySQLServer);
            OpType = OPTYPE.OPTYPE_IDINSERTENABLE;
            SQL = "SET IDENTITY_INSERT " + TableName + " ON";
        }
    }
    /// <summary>
    /// Disabling MSSQL SERVER ability to insert IDs arbitrarily into an identity field.
    /// </summary>
    public class IdInsertActionDisable : ActionItem
    {
        public IdInsertActionDisable(string TableName)
        {
            // IDENTITY_INSERT is SQL Server syntax, so this item is marked to be ignored on MySQL.
            AddIgnoreEngineType(DatabaseEngineTypes.MySQLServer);
            OpType = OPTYPE.OPTYPE_IDINSERTDISABLE;
            SQL = "SET IDENTITY_INSERT " + TableName + " OFF";
        }
    }

    /// <summary>
    /// This ActionItem represents a command to retrieve the last inserted record ID from the database engine.
    /// If any actions were executed by ANY process between this insert and the call, it will retrieve the wrong ID.
    /// It could look at the wrong table as well.
    /// Look at the data value for the results.
    /// </summary>
    public class LastInsertedIDAction : ActionItem
    {
        private int _InsertedValue;
        public int InsertedValue { get { return _InsertedValue; } private set { _InsertedValue = value; } }

        public LastInsertedIDAction()
        {
            OpType = OPTYPE.OPTYPE_LASTINSERTEDID;
            SQL = "select @@identity as myid";
        }

        public override void Execute()
        {
            // The query uses a fixed 30 second timeout and ignores SQLExecuteTimeout. A null or
            // DBNull result would make Convert.ToInt32 return 0 or throw.
            Object o = -1;
            Exception e = null;
            if (!Callbacks.Database.ExecuteScalar(SQL, 30, out o, out e))
            {
                if (e != null)
                    throw e;
                throw new Exception("ExecuteNonQuery() failed, but did not return an exception.");
            }
            InsertedValue = Convert.ToInt32(o);
        }
    }

    #endregion

    #region Index actions

    public class IndexAddAction : ActionItem
    {
        public IndexAddAction(string IndexName, string IndexTable, params string[] rgIndexFields)
            : this(IndexName, IndexTable, false, false, rgIndexFields)
        {
        }
        public IndexAddAction(string IndexName, string IndexTable, string rgIndexField)
            : this(IndexName, IndexTable, false, false, new string[] { rgIndexField })
        {
        }
        public IndexAddAction(string IndexName, string IndexTable, bool isUnique, string rgIndexField)
            : this(IndexName, IndexTable, isUnique, false, new string[] { rgIndexField })
        {
        }
        public IndexAddAction(string IndexName, string IndexTable, bool isUnique, string[] rgIndexField)
            : this(IndexName, IndexTable, isUnique, false, rgIndexField)
        {
        }

        public IndexAddAction(string IndexName, string IndexTable, bool isUnique, bool YesIKnowMyColumnIsNotTooLargeForUniqueness_250, string rgIndexField)
            : this(IndexName, IndexTable, isUnique, YesIKnowMyColumnIsNotTooLargeForUniqueness_250, new string[] { rgIndexField })
        {
        }

        public IndexAddAction(string IndexName, string IndexTable, bool isUnique, bool YesIKnowMyColumnIsNotTooLargeForUniqueness_250, params string[] rgIndexFields)
        {
            // A unique index needs this explicit confirmation, because MySQL with a UTF-8 charset
            // refuses unique indexes on columns longer than 250.
            if (isUnique && !YesIKnowMyColumnIsNotTooLargeForUniqueness_250)
                throw new Exception("In order to create a unique index, you MUST confirm the fieldsize is <= 250 by passing in an additional argument of True after the isUnique argument. MySQL fails to create a unique index when the charset is UTF-8 and the column size is greater than 250. See bug #1358 for more information.");
            OpType = OPTYPE.OPTYPE_INDEXADD;
            SQL = "create";
            if (isUnique)
            {
                SQL += " unique";
            }
            SQL += " index " + IndexName + " on " + IndexTable + "(";
            // An empty field array produces "()", which the engine will reject.
            for (int i = 0; i < rgIndexFields.Length; i++)
            {
                if (i > 0)
                {
                    SQL += ",";
                }
                SQL += rgIndexFields[i];
            }
            SQL += ")";
        }
    }

    /// <summary>
    /// This ActionItem represents a command to drop an index from a particular table.
    /// </summary>
    public class IndexDropAction : ActionItem
    {
        public IndexDropAction(string TableName, string IndexName)
        {
            OpType = OPTYPE.OPTYPE_INDEXDROP;
            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // SQL Server uses the table.index form. MySQL drops the index through ALTER
                    // TABLE. Any other engine leaves SQL empty.
                    SQL = "drop index " + TableName + "." + IndexName;
                    break;
                case DatabaseEngineTypes.MySQLServer:
                    SQL = "alter table " + TableName + " drop index " + IndexName;
                    break;
            }
        }
    }

    #endregion

    #region View Actions

    public class ViewCreateAction : ActionItem
    {
        /// <summary>
        /// The newlines only separate the name, the AS keyword and the body. szSQLStatement is used
        /// verbatim.
        /// </summary>
        public ViewCreateAction(string szViewName, string szSQLStatement)
            : this("CREATE VIEW " + szViewName + Environment.NewLine + " AS " + Environment.NewLine + szSQLStatement)
        {
        }
        public ViewCreateAction(string szCreateCommand)
        {
            OpType = OPTYPE.OPTYPE_CREATEVIEW;
            SQL = szCreateCommand;
        }
    }
    public class ViewDropAction : ActionItem
    {
        /// <summary>
        /// This is a generic action for removing a view.
        /// </summary>
        /// <param name="szViewName">The name of the view to drop.</param>
        public ViewDropAction(string szViewName)
        {
            OpType = OPTYPE.OPTYPE_DROPVIEW;
            SQL = "DROP VIEW " + szViewName;
        }
    }

    #endregion

    #region User Defined Function Actions
    // Note: there is no drop udf action.

    public class CreateUDFunctionAction : ActionItem
    {
        public CreateUDFunctionAction(string szCreateCommand)
        {
            OpType = OPTYPE.OPTYPE_CREATEUDF;
            SQL = szCreateCommand;
        }
    }
    #endregion

    #region Stored Procedure Actions
    /// <summary>
    /// This is a generic action for removing a stored proc.
    /// </summary>
    public class StoredProcDropAction : ActionItem
    {
        public StoredProcDropAction(string StoredProcName)
        {
            OpType = OPTYPE.OPTYPE_STOREDPROCDROP;
            SQL = "drop procedure " + StoredProcName;
        }
    }
    /// <summary>
    /// This is a generic action for inserting a stored proc. Ensure the text is formed properly for the action after
    /// you construct it.
    /// </summary>
    public class StoredProcCreateAction : ActionItem
    {
        public StoredProcCreateAction(string szCreateCommand)
        {
            OpType = OPTYPE.OPTYPE_STOREDPROCCREATE;
            SQL = szCreateCommand;
        }

        public StoredProcCreateAction(string sp_name, string spText)
        {
            OpType = OPTYPE.OPTYPE_STOREDPROCCREATE;
            SQL = "CREATE PROCEDURE " + sp_name + " AS " + spText;
        }
    }

    /// <summary>
    /// Grants stored proc execution access to a user. Not a role or login in the database terminology; Pre-existing user.
    /// </summary>
    public class StoredProcGrantExecuteAction : ActionItem
    {
        public StoredProcGrantExecuteAction(string sp_name)
            : this(sp_name, Globals.SettingsModule.DBUserName)
        {
        }

        public StoredProcGrantExecuteAction(string sp_name, string user_name)
        {
            OpType = OPTYPE.OPTYPE_STOREDPROCGRANTEXEC;

            switch (Globals.DatabaseEngineType)
            {
                case DatabaseEngineTypes.MicrosoftSQLServer:
                    // MySQL needs the PROCEDURE keyword and SQL Server does not. Any other engine
                    // throws.
                    SQL = "GRANT EXECUTE ON " + sp_name + " TO " + user_name;
                    break;

                case DatabaseEngineTypes.MySQLServer:
                    SQL = "GRANT EXECUTE ON PROCEDURE " + sp_name + " TO " + user_name;
                    break;

                default:
                    throw new Exception("Invalid database engine type.");
            }
        }

    }
    #endregion

    #region Trigger Actions

    public class TriggerCreateAction : ActionItem
    {
        public TriggerCreateAction(string trigger_name, string table_name, TriggerTime trigTime, TriggerEvent trigType, ActionItem[] trigger_actions, ActionItem insteadOfReplacementAction = null)
        {
            OpType = OPTYPE.OPTYPE_CREATETRIGGER;
            SQL = "create trigger " + trigger_name + " ";
            int i;
            // MySQL places the timing and the event before ON. SQL Server places them after the
            // table name.
            if (Utils.IsMySQL())
            {
                // MySQL triggers need to look like
                // BEFORE/AFTER EVENT ON TableName FOR EACH ROW BEGIN .. END;
                SQL += StringEnum.GetStringValue(trigTime) + " " + StringEnum.GetStringValue(trigType) + " ";
            }
            SQL += "on " + table_name + " ";
            // MSSQL Triggers need to look like
            // CREATE TRIGGER triggername ON table [AFTER|INSTEAD OF] <INSERT/UPDATE/DELETE>  AS ..code..;
            if (Utils.IsMSSQL())
            {
                if (trigTime == TriggerTime.AfterAction)
                    SQL += StringEnum.GetStringValue(trigTime);
                // SQL Server has no BEFORE trigger, so BeforeAction becomes INSTEAD OF. The
                // original statement must then be replayed by hand.
                if (trigTime == TriggerTime.BeforeAction)
                    SQL += " INSTEAD OF ";
                SQL += " " + StringEnum.GetStringValue(trigType) + " AS ";
            }
            if (Utils.IsMySQL())
            {
                SQL += " FOR EACH ROW BEGIN ";
            }
            for (i = 0; i < trigger_actions.Length; i++)
            {
                SQL += trigger_actions[i].SQL;
                // Each body statement is terminated with ";" unless it already ends with one. An
                // empty SQL string makes Substring throw.
                if (trigger_actions[i].SQL.Substring(trigger_actions[i].SQL.Length - 1, 1) != ";")
                    SQL += ";";
            }
            if (Utils.IsMSSQL() && trigTime == TriggerTime.BeforeAction)
            {
                // Without the replacement action, an INSTEAD OF trigger would swallow the
                // triggering insert, update or delete.
                if (insteadOfReplacementAction == null)
                    throw new Exception("Under MSSQL, You MUST manually reimplement the original action that would have occurred before the trigger ('before' trigger is implemented as an 'instead of' trigger.)");
                SQL += insteadOfReplacementAction.SQL;
                if (insteadOfReplacementAction.SQL.Substring(insteadOfReplacementAction.SQL.Length - 1, 1) != ";")
                    SQL += ";";
            }
            if (Utils.IsMySQL())
            {
                SQL += " END;\r\n";
            }
        }
    }
    public class MethodInvokeAction : ActionItem
    {
        private MethodInvoker _del;
        public MethodInvokeAction(MethodInvoker method)
        {
            _del = method;
            OpType = OPTYPE.OPTYPE_METHODEXECUTE;
        }
        public override void Execute()
        {
            // The delegate receives this item. A null delegate throws when Execute runs.
            _del.Invoke(this);
        }
    }
    #endregion

    public class SetRecoveryModelAction : ActionItem
    {
        public SetRecoveryModelAction(RecoveryModels rm)
            : this(rm, Globals.DatabaseName)
        {
        }
        public SetRecoveryModelAction(RecoveryModels rm, string szDatabaseName)
        {
            AddIgnoreEngineType(DatabaseEngineTypes.MySQLServer);
            RunOutsideOfTrans = true;
            OpType = OPTYPE.OPTYPE_GENERICSTATEMENT;
            // The ALTER runs only when sys.databases shows a different model, compared by the
            // enum's integer value. The name is escaped for the literal and quoted for the
            // identifier. This runs outside the transaction, since ALTER DATABASE needs that.
            SQL = string.Format("IF (SELECT recovery_model FROM sys.databases WHERE name='{0}') <> {2} ALTER DATABASE {1} SET RECOVERY {3}", new object[] 
            { Callbacks.Database.DBFixStr(szDatabaseName),Constants.DBNAMEQUOTE + szDatabaseName + Constants.DBNAMEQUOTE, (int)rm, rm });
        }
    }

    #endregion
}
