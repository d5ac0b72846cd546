using System;
using System.Data;
using Synobex.BO.BaseNS;

namespace Synobex.BO.BusinessNS
{
    /// <summary>
    /// A location of a business (table tStore, its address in tAddress); the kiosks placed at it are
    /// in tStoreDevice (BusinessMgmt.LocationDeviceManager).
    /// </summary>
    public class Store
    {
        private const string SelectSQL = "SELECT s.lStoreId, s.lBusId, s.vcDesc, s.vcContactName, s.vcContactEmail, s.vcPhone1, s.vcPhone2, s.vcFax, " +
            "s.vcStoreCode, s.lCurrencyId, s.vcLangCode, s.iTimeZoneId, s.bClosed, " +
            "s.lAddressId, a.vcLine1, a.vcLine2, a.vcCity, a.vcState, a.vcPostalCode FROM tStore s LEFT JOIN tAddress a ON a.lAddressId = s.lAddressId WHERE s.lStoreId = ?";

        private readonly string m_DBConnStr;
        private readonly long m_UserId;
        private long? m_AddressId;
        private long m_BusId;
        private string m_StoreCode;
        private long m_CurrencyId;
        private string m_LanguageCode;
        private int m_TimeZoneId;
        private bool m_Closed;

        public long ID { get; private set; }
        public string Description { get; private set; }
        public string ContactName { get; private set; }
        public string ContactEmail { get; private set; }
        public Address Address { get; private set; }
        public string Phone1 { get; private set; }
        public string Phone2 { get; private set; }
        public string Fax { get; private set; }

        /// <summary>
        /// A new location, saved in the name of the given user.
        /// </summary>
        public Store(string DBConnStr, int UserId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            Address = new Address();
        }

        /// <summary>
        /// The stored location; NoDataFoundException when there is none with that id.
        /// </summary>
        public Store(string DBConnStr, long StoreId)
            : this(DBConnStr, 0L, StoreId)
        {
        }

        /// <summary>
        /// The stored location, saved again in the name of the given user.
        /// </summary>
        public Store(string DBConnStr, long UserId, long StoreId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            DataRow row = SynobexDatabase.GetRow(DBConnStr, "There is no location with the id " + StoreId + ".", SelectSQL, StoreId);
            ID = Convert.ToInt64(row["lStoreId"]);
            LoadObjectProperties(Convert.ToInt64(row["lBusId"]), Convert.ToString(row["vcDesc"]), Convert.ToString(row["vcContactName"]), Convert.ToString(row["vcContactEmail"]),
                Address.FromRow(row), Convert.ToString(row["vcPhone1"]), Convert.ToString(row["vcPhone2"]), Convert.ToString(row["vcFax"]), Convert.ToString(row["vcStoreCode"]),
                Convert.ToInt64(row["lCurrencyId"]), Convert.ToString(row["vcLangCode"]), Convert.ToInt32(row["iTimeZoneId"]), Convert.ToInt32(row["bClosed"]) != 0);
            m_AddressId = Address.ID;
        }

        /// <summary>
        /// The location's business and details; store code, currency, language, time zone and
        /// closed are kept with it as given.
        /// </summary>
        public void LoadObjectProperties(long BusId, string Description, string ContactName, string ContactEmail, Address Address, string Phone1, string Phone2, string Fax,
            string StoreCode, long CurrencyId, string LanguageCode, int TimeZoneId, bool Closed)
        {
            m_BusId = BusId;
            this.Description = Description;
            this.ContactName = ContactName;
            this.ContactEmail = ContactEmail;
            // An address without an id is saved over the location's stored address.
            this.Address = Address;
            this.Phone1 = Phone1;
            this.Phone2 = Phone2;
            this.Fax = Fax;
            m_StoreCode = StoreCode;
            m_CurrencyId = CurrencyId;
            m_LanguageCode = LanguageCode;
            m_TimeZoneId = TimeZoneId;
            m_Closed = Closed;
        }

        /// <summary>
        /// Stores a new location or the changes of a stored one, with its address.
        /// </summary>
        public bool Save()
        {
            m_AddressId = Address.Save(m_DBConnStr, m_AddressId);
            object[] values = { m_BusId, Description, ContactName, ContactEmail, m_AddressId, Phone1, Phone2, Fax, m_StoreCode, m_CurrencyId, m_LanguageCode, m_TimeZoneId, m_Closed ? 1 : 0, m_UserId, ID };
            if (ID > 0)
            {
                SynobexDatabase.Execute(m_DBConnStr, false, "UPDATE tStore SET lBusId = ?, vcDesc = ?, vcContactName = ?, vcContactEmail = ?, lAddressId = ?, vcPhone1 = ?, vcPhone2 = ?, vcFax = ?, " +
                    "vcStoreCode = ?, lCurrencyId = ?, vcLangCode = ?, iTimeZoneId = ?, bClosed = ?, lUpdUserId = ?, dtUpdDT = NOW() WHERE lStoreId = ?", values);
            }
            else
            {
                Array.Resize(ref values, values.Length - 1);
                ID = SynobexDatabase.Insert(m_DBConnStr, "INSERT INTO tStore (lBusId, vcDesc, vcContactName, vcContactEmail, lAddressId, vcPhone1, vcPhone2, vcFax, " +
                    "vcStoreCode, lCurrencyId, vcLangCode, iTimeZoneId, bClosed, lUpdUserId, dtUpdDT) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, NOW())", values);
            }
            return true;
        }

        /// <summary>
        /// Deletes the location and its address. While kiosks are placed at it the database refuses
        /// (foreign key constraint FK__tStoreDevice__lStoreId) and the exception says so.
        /// </summary>
        public void Delete()
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tStore WHERE lStoreId = ?", ID);
            if (m_AddressId.HasValue)
                SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tAddress WHERE lAddressId = ?", m_AddressId.Value);
        }
    }
}
