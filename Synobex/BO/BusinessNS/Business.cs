using System;
using System.Data;
using Synobex.BO.BaseNS;

namespace Synobex.BO.BusinessNS
{
    /// <summary>
    /// A business of a site (table tBus, its address in tAddress): a retailer, a vendor, both or
    /// neither. Its users are in BusinessUserCollection, its locations are Stores.
    /// </summary>
    public class Business
    {
        /// <summary>
        /// What a business is, as flags. Site, Retailer and Vendor are the names the business list
        /// filters by: every business of the site, the retailers, the vendors.
        /// </summary>
        [Flags]
        public enum TypeEnum
        {
            no_type = 0,
            retailer = 1,
            vendor = 2,
            retailer_and_vendor = retailer | vendor,
            Site = no_type,
            Retailer = retailer,
            Vendor = vendor
        }

        internal const string SelectSQL = "SELECT b.lBusId, b.SiteId, b.vcName, b.vcDesc, b.iType, b.vcContactName, b.vcContactEmail, b.vcPhone1, b.vcPhone2, b.vcFax, b.bActive, " +
            "b.lAddressId, a.vcLine1, a.vcLine2, a.vcCity, a.vcState, a.vcPostalCode FROM tBus b LEFT JOIN tAddress a ON a.lAddressId = b.lAddressId";

        private readonly string m_DBConnStr;
        private readonly long m_UserId;
        private long? m_AddressId;
        private int m_SiteId;
        private bool m_Active;

        public long ID { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public TypeEnum Type { get; private set; }
        public string ContactName { get; private set; }
        public string ContactEmail { get; private set; }
        public Address Address { get; private set; }
        public string Phone1 { get; private set; }
        public string Phone2 { get; private set; }
        public string Fax { get; private set; }

        /// <summary>
        /// A new business, saved in the name of the given user.
        /// </summary>
        public Business(string DBConnStr, int UserId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            Address = new Address();
        }

        /// <summary>
        /// The stored business; NoDataFoundException when there is none with that id.
        /// </summary>
        public Business(string DBConnStr, long BusId)
            : this(DBConnStr, 0L, BusId)
        {
        }

        /// <summary>
        /// The stored business, saved again in the name of the given user.
        /// </summary>
        public Business(string DBConnStr, long UserId, long BusId)
        {
            m_DBConnStr = DBConnStr;
            m_UserId = UserId;
            Load(SynobexDatabase.GetRow(DBConnStr, "There is no business with the id " + BusId + ".", SelectSQL + " WHERE b.lBusId = ?", BusId));
        }

        internal Business(string DBConnStr, DataRow Row)
        {
            m_DBConnStr = DBConnStr;
            Load(Row);
        }

        private void Load(DataRow Row)
        {
            ID = Convert.ToInt64(Row["lBusId"]);
            LoadObjectProperties(Convert.ToString(Row["vcName"]), Convert.ToString(Row["vcDesc"]), (TypeEnum)Convert.ToInt32(Row["iType"]),
                Convert.ToInt32(Row["SiteId"]), Convert.ToString(Row["vcContactName"]), Convert.ToString(Row["vcContactEmail"]), Address.FromRow(Row),
                Convert.ToString(Row["vcPhone1"]), Convert.ToString(Row["vcPhone2"]), Convert.ToString(Row["vcFax"]), Convert.ToInt32(Row["bActive"]) != 0);
            m_AddressId = Address.ID;
        }

        public void LoadObjectProperties(string Name, string Description, TypeEnum Type, int SiteId, string ContactName, string ContactEmail,
            Address Address, string Phone1, string Phone2, string Fax, bool Active)
        {
            this.Name = Name;
            this.Description = Description;
            this.Type = Type;
            m_SiteId = SiteId;
            this.ContactName = ContactName;
            this.ContactEmail = ContactEmail;
            // An address without an id is saved over the business's stored address.
            this.Address = Address;
            this.Phone1 = Phone1;
            this.Phone2 = Phone2;
            this.Fax = Fax;
            m_Active = Active;
        }

        /// <summary>
        /// Stores a new business or the changes of a stored one, with its address.
        /// </summary>
        public bool Save()
        {
            m_AddressId = Address.Save(m_DBConnStr, m_AddressId);
            if (ID > 0)
            {
                SynobexDatabase.Execute(m_DBConnStr, false, "UPDATE tBus SET SiteId = ?, vcName = ?, vcDesc = ?, iType = ?, vcContactName = ?, vcContactEmail = ?, lAddressId = ?, " +
                    "vcPhone1 = ?, vcPhone2 = ?, vcFax = ?, bActive = ?, lUpdUserId = ?, dtUpdDT = NOW() WHERE lBusId = ?",
                    m_SiteId, Name, Description, (int)Type, ContactName, ContactEmail, m_AddressId, Phone1, Phone2, Fax, m_Active ? 1 : 0, m_UserId, ID);
            }
            else
            {
                ID = SynobexDatabase.Insert(m_DBConnStr, "INSERT INTO tBus (SiteId, vcName, vcDesc, iType, vcContactName, vcContactEmail, lAddressId, vcPhone1, vcPhone2, vcFax, bActive, lUpdUserId, dtUpdDT) " +
                    "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, NOW())",
                    m_SiteId, Name, Description, (int)Type, ContactName, ContactEmail, m_AddressId, Phone1, Phone2, Fax, m_Active ? 1 : 0, m_UserId);
            }
            return true;
        }

        /// <summary>
        /// Deletes the business with its users and address. Its locations and products hold it
        /// (constraints FK__tStore__lBusId, FK__tProd__lBusId): while it has any, the database refuses
        /// and the exception's message names the constraint.
        /// </summary>
        public void Delete()
        {
            SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tBus WHERE lBusId = ?", ID);
            if (m_AddressId.HasValue)
                SynobexDatabase.Execute(m_DBConnStr, false, "DELETE FROM tAddress WHERE lAddressId = ?", m_AddressId.Value);
        }
    }
}
