/*
 * ColumnDef preset for a non-nullable bigint primary-key column.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace CreateDB
{
    public class PriKeyBigIntColDef : ColumnDef
    {
        public PriKeyBigIntColDef(string FieldName, bool AutoNumber, string PrimaryKeyConstraintName, bool NonClustered)
        {
            Name = FieldName;
            Type = COLTYPE.COLTYPE_BIGINT;

            IsAutoNumber = AutoNumber;
            IsPriKey = true;
            BAllowNulls = false;
            this.PrimaryKeyConstraintName = PrimaryKeyConstraintName;
            this.PrimaryKeyNonClustered = NonClustered;
        }

        /// <summary>
        /// Same as the four-argument form with NonClustered set to false.
        /// </summary>
        public PriKeyBigIntColDef(string FieldName, bool AutoNumber, string PrimaryKeyConstraintName)
            : this(FieldName, AutoNumber, PrimaryKeyConstraintName, false)
        {
            // Nothing to implement here
        }
    }
}
