/*
 * Lists the kinds of database operation a step can perform, each paired through a StringValue
 * attribute with readable text.
 */
using System;

namespace CreateDB
{
    public enum OPTYPE
    {
        /// <summary>
        /// Set to -1 so the sentinel sits outside the run of real operations, which number upward
        /// from 0: OPTYPE_USEDATABASE is 0, OPTYPE_ROWINSERT is 1, and OPTYPE_METHODEXECUTE, the
        /// last of the 36 members after this one, is 35.
        /// </summary>
        [StringValue("No OpType Set")]
        OPTYPE_NONE = -1,
        [StringValue("Switching to Specific Database")]
        OPTYPE_USEDATABASE,
        [StringValue("Row Insert")]
        OPTYPE_ROWINSERT,
        [StringValue("Row Update")]
        OPTYPE_ROWUPDATE,
        [StringValue("Row Delete")]
        OPTYPE_ROWDELETE,
        [StringValue("Column Add")]
        OPTYPE_COLADD,
        [StringValue("Column Alter/Modify")]
        OPTYPE_COLMOD,
        [StringValue("Column Drop")]
        OPTYPE_COLDROP,
        [StringValue("Table Create")]
        OPTYPE_TABLECREATE,
        [StringValue("Table Drop")]
        OPTYPE_TABLEDROP,
        [StringValue("Foreign Key Add")]
        OPTYPE_FKADD,
        [StringValue("Default Add")]
        OPTYPE_DEFADD,
        [StringValue("Primary Key Add")]
        OPTYPE_PKADD,
        [StringValue("Constraint Drop")]
        OPTYPE_CONSTRAINTDROP,
        [StringValue("Index Add")]
        OPTYPE_INDEXADD,
        [StringValue("Index Drop")]
        OPTYPE_INDEXDROP,
        [StringValue("Stored Proc Drop")]
        OPTYPE_STOREDPROCDROP,
        [StringValue("Identity Insert Enable")]
        OPTYPE_IDINSERTENABLE,
        [StringValue("Identity Insert Disable")]
        OPTYPE_IDINSERTDISABLE,
        [StringValue("Data Structure Version Change")]
        OPTYPE_DATASTRUCTVERSIONCHANGE,
        [StringValue("Generic SQL Statement")]
        OPTYPE_GENERICSTATEMENT,
        [StringValue("Custom Action")]
        OPTYPE_CUSTOMACTION,
        [StringValue("Last Inserted ID")]
        OPTYPE_LASTINSERTEDID,
        [StringValue("Set Local Variable")]
        OPTYPE_SETLOCALVAR,
        [StringValue("Create Database")]
        OPTYPE_CREATEDATABASE,
        [StringValue("Create Login")]
        OPTYPE_CREATELOGIN,
        [StringValue("Stored Proc Create")]
        OPTYPE_STOREDPROCCREATE,
        [StringValue("Foreign Key Drop")]
        OPTYPE_FKDROP,
        [StringValue("Unique Contraint Add")]
        OPTYPE_UNIQUECONSTRAINTADD,
        [StringValue("Create Trigger")]
        OPTYPE_CREATETRIGGER,
        [StringValue("Create View")]
        OPTYPE_CREATEVIEW,
        [StringValue("Drop View")]
        OPTYPE_DROPVIEW,
        [StringValue("Create User Defined Function")]
        OPTYPE_CREATEUDF,
        [StringValue("Rename Table")]
        OPTYPE_TABLERENAME,
        [StringValue("Drop Primary Key")]
        OPTYPE_PKDROP,
        [StringValue("Stored Proc Grant Execution")]
        OPTYPE_STOREDPROCGRANTEXEC,
        /// <summary>
        /// Values come from position, so adding a member anywhere but after this one shifts the
        /// numeric value of every member that follows, which matters wherever these numbers are
        /// stored or compared.
        /// </summary>
        [StringValue("Method Execute")]
        OPTYPE_METHODEXECUTE
    }
}
