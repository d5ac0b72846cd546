/*
 * Holds one foreign-key relationship: the referencing table and columns, the referenced table and
 * columns, and the update and delete rules as FKConstraintAddAction.FKActions values. The column
 * arrays are stored and returned as the same references, not copies.
 */
using System;

namespace CreateDB
{
    public class FKConstraint
    {
        private System.String _FKName;
        public System.String FKName
        {
            get { return _FKName; }
            set { _FKName = value; }
        }

        private System.String _FKTableName;
        public System.String FKTableName
        {
            get { return _FKTableName; }
            set { _FKTableName = value; }
        }
        private System.String[] _FKColumnName;
        public System.String[] FKColumnName
        {
            get { return _FKColumnName; }
            set { _FKColumnName = value; }
        }
        private System.String _PKTableName;
        public System.String PKTableName
        {
            get { return _PKTableName; }
            set { _PKTableName = value; }
        }
        private System.String[] _PKColumnName;
        public System.String[] PKColumnName
        {
            get { return _PKColumnName; }
            set { _PKColumnName = value; }
        }
        private FKConstraintAddAction.FKActions _UpdateRule;
        public FKConstraintAddAction.FKActions UpdateRule
        {
            get { return _UpdateRule; }
            set { _UpdateRule = value; }
        }
        private FKConstraintAddAction.FKActions _DeleteRule;
        public FKConstraintAddAction.FKActions DeleteRule
        {
            get { return _DeleteRule; }
            set { _DeleteRule = value; }
        }
        /// <summary>
        /// Leaves every name and array null and both rules at the enum's default value.
        /// </summary>
        public FKConstraint()
        {
        }

        /// <summary>
        /// Sets both the update rule and the delete rule to FKActions.NoAction.
        /// </summary>
        public FKConstraint(System.String szForeignKeyName, System.String szFKTableName, System.String[] szFKColumnName, System.String szPKTableName, System.String[] szPKColumnName) : this(szForeignKeyName, szFKTableName, szFKColumnName, szPKTableName, szPKColumnName, FKConstraintAddAction.FKActions.NoAction, FKConstraintAddAction.FKActions.NoAction)
        {
        }
        /// <summary>
        /// Stores the arrays by reference, so changing an array after construction changes the
        /// constraint too.
        /// </summary>
        public FKConstraint(System.String szForeignKeyName, System.String szFKTableName, System.String[] rgszFKColumnName, System.String szPKTableName, System.String[] rgszPKColumnName, FKConstraintAddAction.FKActions fkcaaUpdate, FKConstraintAddAction.FKActions fkcaaDelete)
        {
            _FKName = szForeignKeyName;
            _FKTableName = szFKTableName;
            _FKColumnName = rgszFKColumnName;
            _PKTableName = szPKTableName;
            _PKColumnName = rgszPKColumnName;
            _UpdateRule = fkcaaUpdate;
            _DeleteRule = fkcaaDelete;
        }
    }
}
