/*
 * Builds a two-column DataTable with one row per FailStatusType value, pairing that value's
 * StringEnum text with its integer value.
 */
using System;
using System.Data;
using CS_Utility_Lib.Utilities;
using CS_Utility_Lib.Database;


namespace serverlib.FailureMgr
{
    public static class UtilityFunctions
    {

        //-------------------
        #region Data Object Type Functions
        //-------------------

        public static DataTable GetFailStatusTypeDT()
        {
            DataTable retVal = new DataTable("Fail Status Types");

            retVal.Columns.Add("StatusName", typeof(string));
            retVal.Columns.Add("StatusVal", typeof(int));


            // The cast to int[] requires FailStatusType to have int as its underlying type; rows
            // follow the order GetValues returns.
            int[] getFailStatus = (int[])System.Enum.GetValues(typeof(FailStatusType));

            for (int currPos = 0; currPos < getFailStatus.Length; currPos++)
            {
                DataRow row = retVal.NewRow();

                //--  Set the Column Data...
                row["StatusName"] = StringEnum.GetStringValue((FailStatusType)getFailStatus[currPos]);
                row["StatusVal"] = getFailStatus[currPos];

                //--  Add the row no complex primary key constraints...
                retVal.Rows.Add(row);
            }

            return retVal;
        }
        #endregion
        //-------------------
    }
}
