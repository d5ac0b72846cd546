namespace CreateDB
{
    public partial class RowDataUpdate : ActionItem
    {
        /// <summary>
        /// Single-field update with an optional FROM clause.
        /// </summary>
        public RowDataUpdate(string TableName, string FieldName, string Value, string FromClause, string whereclause)
            : this(TableName, new string[] { FieldName }, new string[] { Value }, FromClause, whereclause)
        {
        }
    }
}
