using System;
using System.Data;
using System.Data.Odbc;

namespace serverlib.Kiosks.Notifications
{
    public static partial class Lists
    {
        /// <summary>
        /// Every notification rule set up for the email address, on all levels: one row per rule
        /// with the level (nit), the rule id (pkid), the item it is set on (itemfkid, ItemName) and
        /// the rule's flags; RowType, Notification (the level's name) and NewKioskCreate are what the
        /// user page's alert grid reads. With site ids given, only items of those sites are listed.
        /// </summary>
        static public DataTable GetEmailAddressNotifiesDT(string EmailAddress, int[] SiteIds)
        {
            DataTable ret = null;
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                foreach (NotifyItemType nit in Enum.GetValues(typeof(NotifyItemType)))
                {
                    DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetNotifiesByEmailAddress(nit, EmailAddress), dbc);
                    if (!dt.Columns.Contains("new_kiosk_create")) dt.Columns.Add("new_kiosk_create", typeof(bool));
                    dt.Columns.Add("nit", typeof(int));
                    dt.Columns.Add("ItemName", typeof(string));
                    dt.Columns.Add("RowType", typeof(int));
                    dt.Columns.Add("Notification", typeof(string));
                    dt.Columns.Add("NewKioskCreate", typeof(object));
                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr = dt.Rows[i];
                        int fk = Convert.ToInt32(dr["itemfkid"]);
                        if (SiteIds != null && SiteIds.Length > 0 && Array.IndexOf(SiteIds, GetSiteOfItem(nit, fk)) < 0)
                        {
                            dt.Rows.RemoveAt(i);
                            continue;
                        }
                        dr["nit"] = (int)nit;
                        dr["ItemName"] = GetNotifyItemName(nit, fk);
                        dr["RowType"] = (int)NotifTableRowType.DataRow;
                        dr["Notification"] = nit.ToString();
                        dr["NewKioskCreate"] = dr["new_kiosk_create"];
                    }
                    if (ret == null) ret = dt.Clone();
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow nr = ret.NewRow();
                        foreach (DataColumn dc in ret.Columns)
                            if (dt.Columns.Contains(dc.ColumnName)) nr[dc.ColumnName] = dr[dc.ColumnName];
                        ret.Rows.Add(nr);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Removes one notification rule, and the item it is set on when that was its last rule.
        /// </summary>
        static public void RemoveItem(int pkid, NotifyItemType nit)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetRemoveItemSQL(pkid, nit), dbt);
                    CS_Utility_Lib.Database.Utils.ExecuteNonQuery(SQLStrings.GetRemoveItemRuleSQL(pkid, nit), dbt);
                    dbt.Commit();
                }
            }
        }

        static private int GetSiteOfItem(NotifyItemType nit, int id)
        {
            switch (nit)
            {
                case NotifyItemType.Site: return id;
                case NotifyItemType.Project: return Sites.UtilityFunctions.GetSiteIdFromProjectId(id);
                case NotifyItemType.Kiosk: return Sites.UtilityFunctions.GetSiteIdFromKioskId(id) ?? 0;
                default: return Sites.UtilityFunctions.GetSiteIdFromGroupId(id);
            }
        }
    }

    public abstract partial class EmailNotifyItemList
    {
        private DataTable GetEmailNotifiesFromDBDT()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetItemEmailNotifiesSQL(nit, fkID), dbc);
            }
        }

        /// <summary>
        /// Looks the item's address up in tbl_email_address; when found, sets its id and gives true.
        /// </summary>
        private bool GetEmailAddressID(ref EmailNotifyItem eni, ref OdbcConnection dbc)
        {
            object o = CS_Utility_Lib.Database.Utils.GetDataObject(SQLStrings.GetQueryEmailAddressSQL(eni.EmailAddress), dbc);
            if (o == null || o == DBNull.Value) return false;
            eni.EmailAddressID = Convert.ToInt32(o);
            return true;
        }
    }

    public partial class EmailNotifyRuleList
    {
        private DataTable GetEmailNotifyRulesFromDBDT()
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                return CS_Utility_Lib.Database.Utils.GetDataTable(SQLStrings.GetItemEmailNotifyRulesSQL(ParentENI.ParentList.nit, fkID), dbc);
            }
        }
    }
}
