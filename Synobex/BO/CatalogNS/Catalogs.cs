using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Synobex.BO.CatalogNS
{
    /// <summary>
    /// Catalogs (table tCat, their types in tCatType; tCatGroup holds the console groups each is
    /// distributed to) selected by a condition on lCatId, SiteId, lCatTypeId, CatType, DisplayName
    /// or Description.
    /// </summary>
    public class Catalogs : IEnumerable<Catalog>
    {
        private readonly string m_DBConnStr;
        private DataSet m_Catalogs;

        public Catalogs(string DBConnStr)
        {
            m_DBConnStr = DBConnStr;
        }

        public string WhereClause { get; set; }

        /// <summary>
        /// Reads the catalogs and returns how many there are.
        /// </summary>
        public int Load()
        {
            m_Catalogs = new DataSet();
            m_Catalogs.Tables.Add(SynobexDatabase.GetDataTable(m_DBConnStr, "SELECT * FROM (SELECT c.lCatId, c.SiteId, c.lCatTypeId, t.vcName AS CatType, " +
                "c.vcDisplayName AS DisplayName, c.vcDesc AS Description FROM tCat c LEFT JOIN tCatType t ON t.lCatTypeId = c.lCatTypeId) cat" +
                (string.IsNullOrEmpty(WhereClause) ? string.Empty : " WHERE " + WhereClause) + " ORDER BY lCatId"));
            return m_Catalogs.Tables[0].Rows.Count;
        }

        /// <summary>
        /// The catalogs Load read (one table), or null before Load.
        /// </summary>
        public DataSet GetDataSet()
        {
            return m_Catalogs;
        }

        public IEnumerator<Catalog> GetEnumerator()
        {
            foreach (DataRow row in m_Catalogs.Tables[0].Rows)
            {
                yield return new Catalog { CatalogID = Convert.ToInt64(row["lCatId"]) };
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
