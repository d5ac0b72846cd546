namespace Infragistics.Web.UI.GridControls
{
    using Infragistics.Web.UI.Framework;


    /// <summary>
    /// Base for filter nodes. Every subclass must produce a rule string for a column key in both
    /// forms below, and can bracket the key with SQLEncodeColumnName.
    /// </summary>
    public abstract class FilteringNode : ObjectBase
    {
        /// <summary>
        /// Obtains the SQL where clause string for the column using the default encoding method.
        /// </summary>
        /// <param name="columnKey">The key of the column for which filtering information is to be returned.</param>
        public abstract string GetFilterRuleString( string columnKey );

        public abstract string GetFilterRuleStringLQ( string columnKey );

        /// <summary>
        /// Properly encodes a column name for a SQL WHERE clause.
        /// </summary>
        /// <remarks>
        /// The encoding rules:
        /// 1. escape all "]" characters within the column name
        /// 2. wrap the column name in square [ ] brackets
        /// example columns and their results:
        /// 
        /// Name = [Name]
        /// Name] = [Name\]]
        /// 
        /// </remarks>
        public string SQLEncodeColumnName( string column )
        {
            // sql encode the column - that is, turn all occurrences of ] into \],
            // and wrap the whole thing in square brackets
            column = column.Replace( "]", "\\]" );
            //  wrap the column name in square brackets
            return "[" + column + "]";
        }
    }
}
