using System;
using System.Data;

namespace Synobex.BO.BaseNS
{
    /// <summary>
    /// The postal address of a business or a location (table tAddress). A new address has no ID:
    /// it is stored when the business or location it belongs to is saved.
    /// </summary>
    public class Address
    {
        internal long? ID { get; private set; }
        public string Line1 { get; private set; }
        public string Line2 { get; private set; }
        public string City { get; private set; }
        public string State { get; private set; }
        public string Postalcode { get; private set; }

        public void LoadObjectProperties(long? ID, string Line1, string Line2, string City, string State, string Postalcode)
        {
            this.ID = ID;
            this.Line1 = Line1;
            this.Line2 = Line2;
            this.City = City;
            this.State = State;
            this.Postalcode = Postalcode;
        }

        /// <summary>
        /// The address columns (lAddressId, vcLine1, vcLine2, vcCity, vcState, vcPostalCode) of a row
        /// of its owner joined with tAddress.
        /// </summary>
        internal static Address FromRow(DataRow Row)
        {
            Address address = new Address();
            address.LoadObjectProperties(Row["lAddressId"] == DBNull.Value ? (long?)null : Convert.ToInt64(Row["lAddressId"]),
                Convert.ToString(Row["vcLine1"]), Convert.ToString(Row["vcLine2"]), Convert.ToString(Row["vcCity"]),
                Convert.ToString(Row["vcState"]), Convert.ToString(Row["vcPostalCode"]));
            return address;
        }

        /// <summary>
        /// Stores the address over the stored one of its owner (StoredID), or as a new one when
        /// neither it nor its owner has an id yet, and returns its id.
        /// </summary>
        internal long Save(string DBConnStr, long? StoredID)
        {
            long? id = ID ?? StoredID;
            if (id.HasValue)
            {
                SynobexDatabase.Execute(DBConnStr, false, "UPDATE tAddress SET vcLine1 = ?, vcLine2 = ?, vcCity = ?, vcState = ?, vcPostalCode = ? WHERE lAddressId = ?",
                    Line1, Line2, City, State, Postalcode, id.Value);
            }
            else
            {
                id = SynobexDatabase.Insert(DBConnStr, "INSERT INTO tAddress (vcLine1, vcLine2, vcCity, vcState, vcPostalCode) VALUES (?, ?, ?, ?, ?)",
                    Line1, Line2, City, State, Postalcode);
            }
            ID = id;
            return id.Value;
        }
    }
}
