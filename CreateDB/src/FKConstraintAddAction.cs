namespace CreateDB
{
    public partial class FKConstraintAddAction : ActionItem
    {
        /// <summary>
        /// Single-column foreign key with explicit update and delete actions.
        /// </summary>
        public FKConstraintAddAction(string TableName, string ConstraintName, string ForeignKey, string ReferencesTable, string ReferencesField,
                FKActions UpdateAction, FKActions DeleteAction)
            : this(TableName, ConstraintName, new string[] { ForeignKey }, ReferencesTable, new string[] { ReferencesField }, UpdateAction, DeleteAction)
        {
        }
    }
}
