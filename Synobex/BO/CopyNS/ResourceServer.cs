using System;
using System.Collections.Generic;
using System.Data;
using Synobex.BO.CustomExceptions;

namespace Synobex.BO.CopyNS
{
    /// <summary>
    /// Where copies are served from (table tResourceServer): a protocol and the URL of the site's
    /// media (file server host and URL base path), with the login it takes, if any.
    /// </summary>
    public class ResourceServer
    {
        private readonly string m_DBConnStr;
        private readonly long m_UserId;

        private string m_Protocol;
        private string m_Url;
        private string m_Login;
        private string m_Password;

        public long ID { get; private set; }

        /// <summary>
        /// A new server, saved in the name of the given user.
        /// </summary>
        public ResourceServer(string DBConnStr, long UserId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
        }

        internal ResourceServer(string DBConnStr, DataRow Row)
        {
            m_DBConnStr = DBConnStr;
            ID = Convert.ToInt64(Row["lResourceServerId"]);
            LoadObjectProperties(Convert.ToString(Row["vcProtocol"]), Convert.ToString(Row["vcUrl"]), Row["vcLogin"] as string, Row["vcPassword"] as string);
        }

        public void LoadObjectProperties(string Protocol, string Url, string Login, string Password)
        {
            m_Protocol = Protocol;
            m_Url = Url;
            m_Login = Login;
            m_Password = Password;
        }

        /// <summary>
        /// Stores a new server or the changes of a stored one.
        /// </summary>
        public bool Save()
        {
            if (ID > 0)
                SynobexDatabase.Execute(m_DBConnStr, false, "UPDATE tResourceServer SET vcProtocol = ?, vcUrl = ?, vcLogin = ?, vcPassword = ?, lUpdUserId = ?, dtUpdDT = NOW() WHERE lResourceServerId = ?",
                    m_Protocol, m_Url, m_Login, m_Password, m_UserId, ID);
            else
                ID = SynobexDatabase.Insert(m_DBConnStr, "INSERT INTO tResourceServer (vcProtocol, vcUrl, vcLogin, vcPassword, lUpdUserId, dtUpdDT) VALUES (?, ?, ?, ?, ?, NOW())",
                    m_Protocol, m_Url, m_Login, m_Password, m_UserId);
            return true;
        }
    }

    /// <summary>
    /// The servers that meet a condition on lResourceServerId, vcProtocol or vcUrl;
    /// NoDataFoundException when none does.
    /// </summary>
    public class ResourceServerCollection : List<ResourceServer>
    {
        public ResourceServerCollection(string DBConnStr, string WhereClause)
        {
            foreach (DataRow row in SynobexDatabase.GetDataTable(DBConnStr, "SELECT lResourceServerId, vcProtocol, vcUrl, vcLogin, vcPassword FROM tResourceServer WHERE " + WhereClause + " ORDER BY lResourceServerId").Rows)
            {
                Add(new ResourceServer(DBConnStr, row));
            }
            if (Count == 0)
                throw new NoDataFoundException("No resource server found.");
        }
    }
}
