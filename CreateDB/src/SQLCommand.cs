/*
 * Action items that each store an operation type in OpType and a SQL statement in SQL, built once
 * at construction by string concatenation. Overloads chain down to one constructor per class,
 * which supplies defaults such as non-temporary tables, clustered keys and no where clause.
 */
namespace CreateDB
{
	public class TableCreateAction : ActionItem
	{
		public TableCreateAction(TableDef td) : this(td, false) {
		}

		public TableCreateAction(string Name, params ColumnDef[] rgColDef) : this(Name, rgColDef, false) {
		}

		public TableCreateAction(string Name, ColumnDef[] rgColDef, bool isTemp) : this(new TableDef(Name, rgColDef), isTemp) {
		}

		/// <summary>
		/// The table statement comes from TableDef.GetCreateSQL, so column formatting is handled
		/// there rather than here.
		/// </summary>
		public TableCreateAction(TableDef td, bool isTemp) {
			OpType = OPTYPE.OPTYPE_TABLECREATE;
			SQL = td.GetCreateSQL(isTemp);
		}
	}

	public class PKConstraintAddAction : ActionItem
	{
		public PKConstraintAddAction(string TableName, string ConstraintName, string FieldName) : this(TableName, ConstraintName, FieldName, false) {
		}

		public PKConstraintAddAction(string TableName, string ConstraintName, string FieldName, bool IsNonClustered) {
			OpType = OPTYPE.OPTYPE_PKADD;
			SQL = "alter table " + TableName + " add";

			// An empty constraint name leaves the clause out, so Orders, "", Id gives alter table
			// Orders add primary key (Id).
			if (ConstraintName.Length > 0) {
				SQL += " constraint " + ConstraintName;
			}
			
			SQL += " primary key";

			if (IsNonClustered) {
				SQL += " nonclustered";
			}

			SQL += " (" + FieldName + ")";
		}

		public PKConstraintAddAction(string TableName, string ConstraintName, string[] FieldNames) : this(TableName, ConstraintName, FieldNames, false) {
		}

		/// <summary>
		/// Field names are joined with a comma and a space, so {A, B} becomes (A, B) in the key
		/// list.
		/// </summary>
		public PKConstraintAddAction(string TableName, string ConstraintName, string[] FieldNames, bool IsNonClustered) : this(TableName, ConstraintName, string.Join(", ", FieldNames), IsNonClustered) {
		}
	}

	public class RowDataDeleteAction : ActionItem
	{
		public RowDataDeleteAction(string TableName) : this(TableName, null) {
		}

		public RowDataDeleteAction(string TableName, string WhereCriteria) {
			OpType = OPTYPE.OPTYPE_ROWDELETE;
			SQL = "delete from " + TableName;
			// With null or empty criteria, the statement deletes every row in the table.
			if (!string.IsNullOrEmpty(WhereCriteria)) {
				SQL += " where " + WhereCriteria;
			}
		}
	}

	public class GenericSQLStatementAction : ActionItem
	{
		public GenericSQLStatementAction(string SQLStatement) :this(SQLStatement, true) {
		}

		/// <summary>
		/// The base constructor receives the negation of UseTransaction, so the default of true
		/// passes false.
		/// </summary>
		public GenericSQLStatementAction(string SQLStatement, bool UseTransaction) : base(!UseTransaction) {
			OpType = OPTYPE.OPTYPE_GENERICSTATEMENT;
			SQL = SQLStatement;
		}
	}
}
