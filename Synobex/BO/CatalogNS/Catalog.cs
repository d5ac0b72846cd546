using System;
using System.Data;

namespace Synobex.BO.CatalogNS
{
    /// <summary>
    /// A catalog of a site (table tCat): its type, the catalog it sits under, its name and
    /// description in one language, and its products (table tCatProd) in their display order.
    /// </summary>
    public class Catalog
    {
        private long m_UserId;

        public string DBConnection { get; set; }
        public long CatalogID { get; set; }
        public long ParentID { get; set; }
        public long CatalogTypeId { get; set; }
        public int SiteId { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string LanguageID { get; set; }
        public DateTime UpdateDateTime { get; set; }

        /// <summary>
        /// A new catalog (CatalogID 0), or a stored one whose properties are all set before Save.
        /// </summary>
        public Catalog()
        {
        }

        /// <summary>
        /// The stored catalog in the given language (any language when null), changed in the name of
        /// the given user; NoDataFoundException when there is none.
        /// </summary>
        protected Catalog(string DBConnStr, long UserId, long CatalogId, string LanguageId)
        {
            DBConnection = DBConnStr;
            m_UserId = UserId;
            DataRow row = SynobexDatabase.GetRow(DBConnStr, "There is no catalog with the id " + CatalogId + (LanguageId == null ? "." : " in the language " + LanguageId + "."),
                "SELECT lCatId, lParentCatId, lCatTypeId, SiteId, vcDisplayName, vcDesc, vcLangCode, dtUpdDT FROM tCat " +
                "WHERE lCatId = ? AND (? IS NULL OR vcLangCode = ?)", CatalogId, LanguageId, LanguageId);
            CatalogID = Convert.ToInt64(row["lCatId"]);
            ParentID = row["lParentCatId"] == DBNull.Value ? 0 : Convert.ToInt64(row["lParentCatId"]);
            CatalogTypeId = Convert.ToInt64(row["lCatTypeId"]);
            SiteId = Convert.ToInt32(row["SiteId"]);
            DisplayName = Convert.ToString(row["vcDisplayName"]);
            Description = Convert.ToString(row["vcDesc"]);
            LanguageID = Convert.ToString(row["vcLangCode"]);
            UpdateDateTime = row["dtUpdDT"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["dtUpdDT"]);
        }

        /// <summary>
        /// Stores a new catalog (CatalogID 0, which then holds its id) or the changes of a stored one;
        /// false when there is no stored catalog with the id.
        /// </summary>
        public bool Save()
        {
            object parent = ParentID > 0 ? (object)ParentID : null;
            if (CatalogID > 0)
                return Convert.ToInt32(SynobexDatabase.Execute(DBConnection, false, "UPDATE tCat SET lParentCatId = ?, lCatTypeId = ?, SiteId = ?, vcDisplayName = ?, vcDesc = ?, vcLangCode = ?, " +
                    "lUpdUserId = ?, dtUpdDT = ? WHERE lCatId = ?", parent, CatalogTypeId, SiteId, DisplayName, Description, LanguageID, m_UserId, UpdateDateTime, CatalogID)) > 0;
            CatalogID = SynobexDatabase.Insert(DBConnection, "INSERT INTO tCat (lParentCatId, lCatTypeId, SiteId, vcDisplayName, vcDesc, vcLangCode, lUpdUserId, dtUpdDT) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                parent, CatalogTypeId, SiteId, DisplayName, Description, LanguageID, m_UserId, UpdateDateTime);
            return true;
        }

        /// <summary>
        /// Puts the product last in the catalog. A product already in it stays where it is; LaunchDate
        /// is when it joined the catalog. No product of a catalog is locked: ProductForcedLocked is
        /// false whatever ProductInUse says.
        /// </summary>
        public void AddProduct(long ProductId, out bool ProductAlreadyInCatalog, out bool ProductForcedLocked, bool ProductInUse, out DateTime LaunchDate)
        {
            ProductForcedLocked = false;
            object launched = SynobexDatabase.Execute(DBConnection, true, "SELECT dtUpdDT FROM tCatProd WHERE lCatId = ? AND lProdId = ?", CatalogID, ProductId);
            ProductAlreadyInCatalog = launched != null;
            if (ProductAlreadyInCatalog)
            {
                LaunchDate = Convert.ToDateTime(launched);
                return;
            }
            LaunchDate = DateTime.Now;
            SynobexDatabase.Execute(DBConnection, false, "INSERT INTO tCatProd (lCatId, lProdId, iDisplayOrder, lUpdUserId, dtUpdDT) " +
                "SELECT ?, ?, COALESCE(MAX(iDisplayOrder), 0) + 1, ?, ? FROM tCatProd WHERE lCatId = ?", CatalogID, ProductId, m_UserId, LaunchDate, CatalogID);
        }

        public void RemoveProduct(long ProductId)
        {
            SynobexDatabase.Execute(DBConnection, false, "DELETE FROM tCatProd WHERE lCatId = ? AND lProdId = ?", CatalogID, ProductId);
        }
    }
}
