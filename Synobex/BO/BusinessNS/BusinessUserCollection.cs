using System;
using System.Collections.Generic;
using System.Data;
using Synobex.BO.CustomExceptions;

namespace Synobex.BO.BusinessNS
{
    /// <summary>
    /// The console users (tbl_user ids) who belong to a business (table tBusUser); adding and
    /// removing a user is stored at once.
    /// </summary>
    public class BusinessUserCollection
    {
        private readonly string m_DBConnStr;
        private readonly long m_UserId;
        private readonly long m_BusId;
        private readonly List<int> m_UserIds = new List<int>();

        /// <summary>
        /// The users of the stored business; NoDataFoundException when there is no such business.
        /// </summary>
        public BusinessUserCollection(string DBConnStr, long UserId, long BusId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            m_BusId = BusId;
            if (Convert.ToInt32(SynobexDatabase.Execute(DBConnStr, true, "SELECT COUNT(*) FROM tBus WHERE lBusId = ?", BusId)) == 0)
                throw new NoDataFoundException("There is no business with the id " + BusId + ".");
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, "SELECT user_id FROM tBusUser WHERE lBusId = ? ORDER BY user_id", BusId).Rows)
            {
                m_UserIds.Add(Convert.ToInt32(row["user_id"]));
            }
        }

        public int Count
        {
            get { return m_UserIds.Count; }
        }

        /// <summary>
        /// The user id at the position.
        /// </summary>
        public int this[int Index]
        {
            get { return m_UserIds[Index]; }
        }

        public void AddUser(int UserId)
        {
            if (m_UserIds.Contains(UserId))
                return;
            SynobexDatabase.Execute(m_DBConnStr, false, "INSERT INTO tBusUser (lBusId, user_id, lUpdUserId, dtUpdDT) VALUES (?, ?, ?, NOW())", m_BusId, UserId, m_UserId);
            m_UserIds.Add(UserId);
        }

        public void RemoveUser(int UserId)
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tBusUser WHERE lBusId = ? AND user_id = ?", m_BusId, UserId);
            m_UserIds.Remove(UserId);
        }
    }
}
