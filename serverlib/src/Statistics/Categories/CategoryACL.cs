/*
 * Provides an editable in-memory model of a statistics category ACL: a CategoryACL holds
 * CategoryACLDomain items and each domain holds CategoryACLPage items. Both collections renumber
 * their items' Index to list position after Add, Remove and Swap, and Save stores that Index as
 * the sort column. Load reads the main row, then the domain rows and the page rows of each domain.
 * Save writes everything in one transaction and then reloads, replacing an existing ACL's domain
 * and page rows instead of updating them. GetDeleteSQL and DeleteACL remove an ACL with its
 * dependent rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using serverlib.Database;
using CS_Utility_Lib.Database;

namespace serverlib.Statistics.Categories
{
    public class CategoryACL : System.Collections.Generic.ICollection<CategoryACLDomain>
    {
        /// <summary>
        /// Zero means the ACL has no main row yet, so Save inserts one and the constructor skips
        /// loading.
        /// </summary>
        private int _acl_id;
        private int _stats_cat_id;
        /// <summary>
        /// The raw acl_type byte is kept as stored and is not converted to an enum here.
        /// </summary>
        private byte _acl_type;
        private List<CategoryACLDomain> _domains;

        internal int ACLID { get { return _acl_id; } }

        internal int StatsCategoryID { get { return _stats_cat_id; } set { _stats_cat_id = value; } }

        public byte ACLType { get { return _acl_type; } set { _acl_type = value; } }

        /* || Methods || Public: |||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        internal CategoryACL() : this(0) { }

        internal CategoryACL(int aclID)
        {
            _acl_id = aclID;
            _stats_cat_id = 0;
            _acl_type = 0;
            _domains = new List<CategoryACLDomain>();
            // Only a nonzero id reads from the database; otherwise the collection starts empty.
            if (aclID != 0) Load();
        }

        public CategoryACLDomain this[int index] { get { return _domains[index]; } }

        internal void Load()
        {
            // Only the domain list is cleared; the category id and type keep their values if the
            // main row is missing.
            Clear();

            string strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_main WHERE acl_id = " + _acl_id;
            // Each query here gets its connection from GetDBConnection, not from a shared
            // transaction.
            DataTable dt = Utils.GetDataTable(strSQL, UtilityFunctions.GetDBConnection());
            if (dt == null || dt.Rows.Count < 1) return;
            DataRow row = dt.Rows[0];
            _stats_cat_id = Convert.ToInt32(row["stats_cat_id"]);
            _acl_type = Convert.ToByte(row["acl_type"]);

            strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_dom WHERE acl_id = " + _acl_id + " ORDER BY sort ASC";
            dt = Utils.GetDataTable(strSQL, UtilityFunctions.GetDBConnection());
            foreach (DataRow dr in dt.Rows)
            {
                var cdom = new CategoryACLDomain();
                cdom.ACLDomainID = Convert.ToInt32(dr["acl_dom_id"]);
                cdom.ACLID = Convert.ToInt32(dr["acl_id"]);
                cdom.DomainName = Convert.ToString(dr["dom_name"]);
                cdom.PageACLType = Convert.ToByte(dr["dom_type"]);
                // This stored sort value is overwritten once the domain is added, because Add
                // renumbers by position. Sort values 5 and 9 become 0 and 1.
                cdom.Index = Convert.ToInt32(dr["sort"]);
                strSQL = "SELECT * FROM tbl_kiosk_stats_cat_acl_pg WHERE acl_dom_id = " + cdom.ACLDomainID + " ORDER BY sort ASC";
                DataTable dtpg = Utils.GetDataTable(strSQL, UtilityFunctions.GetDBConnection());
                if (dtpg != null)
                {
                    foreach (DataRow drpg in dtpg.Rows)
                    {
                        var pg = new CategoryACLPage();
                        pg.ACLPageID = Convert.ToInt32(drpg["acl_page_id"]);
                        pg.ACLDomainID = Convert.ToInt32(drpg["acl_dom_id"]);
                        pg.PageName = Convert.ToString(drpg["page_name"]);
                        pg.Index = Convert.ToInt32(drpg["sort"]);
                        // The domain id was set above, so Add stamps each page with the right
                        // ACLDomainID.
                        cdom.Add(pg);
                    }
                }
                // Add also sets the domain's ACLID from this ACL and renumbers every Index.
                Add(cdom);
            }
        }

        internal void Save()
        {
            using (IDbConnection dbc = UtilityFunctions.GetDBConnection())
            {
                dbc.Open();
                using (IDbTransaction dbt = dbc.BeginTransaction())
                {
                    try
                    {
                        // A new ACL is inserted and its generated id is read back, so the domain
                        // rows below can reference it.
                        if (_acl_id == 0)
                        {
                            string strSQL = "INSERT INTO tbl_kiosk_stats_cat_acl_main (stats_cat_id, acl_type, acl_update_guid) " +
                                "VALUES(" + _stats_cat_id + ", " + _acl_type + ", '" + Guid.NewGuid().ToString() + "')";
                            Utils.ExecuteNonQuery(strSQL, dbt);
                            _acl_id = Convert.ToInt32(Utils.GetDataObject("SELECT @@IDENTITY", dbt));
                        }
                        else
                        {
                            // A fresh GUID is written on every save, whether the ACL is inserted
                            // or updated.
                            string strSQL = "UPDATE tbl_kiosk_stats_cat_acl_main SET stats_cat_id = " + _stats_cat_id + ", acl_type = " + _acl_type + ", acl_update_guid = '" + Guid.NewGuid().ToString() +
                                "' WHERE acl_id = " + _acl_id;
                            Utils.ExecuteNonQuery(strSQL, dbt);

                            // Existing domains are deleted and reinserted below, so domain and
                            // page ids change on every save.
                            strSQL = "DELETE FROM tbl_kiosk_stats_cat_acl_dom WHERE acl_id = " + _acl_id;
                            Utils.ExecuteNonQuery(strSQL, dbt);

                            // This has to run after the domain delete: it removes every page row
                            // whose domain no longer exists, in any ACL.
                            strSQL = "DELETE FROM tbl_kiosk_stats_cat_acl_pg WHERE acl_dom_id NOT IN (SELECT acl_dom_id FROM tbl_kiosk_stats_cat_acl_dom)";
                            Utils.ExecuteNonQuery(strSQL, dbt);
                        }
                        // Domains are written in list order, with Index as their sort value.
                        foreach (CategoryACLDomain cdom in this)
                        {
                            cdom.ACLID = _acl_id;
                            string strSQL = "INSERT INTO tbl_kiosk_stats_cat_acl_dom (acl_id, dom_name, dom_type, sort) " +
                                "VALUES(" + cdom.ACLID + ", '" + UtilityFunctions.SmartFixStr(cdom.DomainName, false) + "', " + cdom.PageACLType + ", " + cdom.Index + ")";
                            Utils.ExecuteNonQuery(strSQL, dbt);
                            // The new domain id is stored on the object before its pages are
                            // inserted, since they reference it.
                            cdom.ACLDomainID = Convert.ToInt32(Utils.GetDataObject("SELECT @@IDENTITY", dbt));

                            foreach (CategoryACLPage pg in cdom)
                            {
                                pg.ACLDomainID = cdom.ACLDomainID;
                                strSQL = "INSERT INTO tbl_kiosk_stats_cat_acl_pg (acl_dom_id, page_name, sort) " +
                                    "VALUES(" + pg.ACLDomainID + ", '" + UtilityFunctions.SmartFixStr(pg.PageName, false) + "', " + pg.Index + ")";
                                Utils.ExecuteNonQuery(strSQL, dbt);
                            }
                        }

                        dbt.Commit();
                    }
                    catch (Exception)
                    {
                        // Rollback undoes the main row insert or update too, but on a new ACL
                        // _acl_id keeps the id read back at 616.
                        dbt.Rollback();
                        throw;
                    }
                }
            }

            // Reloading after the commit refreshes ids and order from the database through new
            // connections.
            this.Load();
        }
        /* || ||||||| || */



        /* || Methods || Interface/Base Overrides: |||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */

        #region ICollection<CategoryACLDomain> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _domains.GetEnumerator();
        }

        IEnumerator<CategoryACLDomain> IEnumerable<CategoryACLDomain>.GetEnumerator()
        {
            return _domains.GetEnumerator();
        }

        /// <summary>
        /// Reports the inner list's value, which is false for a List.
        /// </summary>
        bool ICollection<CategoryACLDomain>.IsReadOnly
        {
            get { return ((ICollection<CategoryACLDomain>)_domains).IsReadOnly; }
        }

        public int Count { get { return _domains.Count; } }

        /// <summary>
        /// Renumbers the remaining domains, so the ones after the removed item shift down by one.
        /// </summary>
        public bool Remove(CategoryACLDomain dom)
        {
            bool res = _domains.Remove(dom);
            this.RefreshIndexValues();
            return res;
        }

        void ICollection<CategoryACLDomain>.CopyTo(CategoryACLDomain[] array, int arrayIndex)
        {
            _domains.CopyTo(array, arrayIndex);
        }

        bool ICollection<CategoryACLDomain>.Contains(CategoryACLDomain dom)
        {
            return _domains.Contains(dom);
        }

        /// <summary>
        /// Clearing needs no renumbering because nothing is left.
        /// </summary>
        public void Clear()
        {
            _domains.Clear();
        }

        public void Add(CategoryACLDomain dom)
        {
            // On an unsaved ACL this stamps 0; Save overwrites ACLID with the real id.
            dom.ACLID = _acl_id;
            _domains.Add(dom);
            this.RefreshIndexValues();
        }

        #endregion
        /* || ||||||| || */



        /* || Methods ||  Private/Internal: |||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        private void RefreshIndexValues()
        {
            // Keeps Index equal to list position, so saved sort values always run 0 to Count-1.
            for (int x = 0; x < _domains.Count; x++)
                _domains[x].Index = x;
        }

        private int IndexOf(CategoryACLDomain dom)
        {
            return _domains.IndexOf(dom);
        }

        /// <summary>
        /// Exchanges two domains and renumbers them. An index outside the list throws
        /// ArgumentOutOfRangeException from List.
        /// </summary>
        private void Swap(int idx1, int idx2)
        {
            CategoryACLDomain dom1 = _domains[idx1];
            CategoryACLDomain dom2 = _domains[idx2];
            _domains[idx1] = dom2;
            _domains[idx2] = dom1;
            this.RefreshIndexValues();
        }

        /// <summary>
        /// Builds the delete statements child-first: the stats rows that reference the ACL, then
        /// its pages (found through a join on its domains), then its domains, then the main row.
        /// </summary>
        internal static TransactionCommand[] GetDeleteSQL(int aclID)
        {
            List<TransactionCommand> lstSQL = new List<TransactionCommand>();
            lstSQL.Add("DELETE FROM tbl_kiosk_stats_det_cat WHERE acl_id = " + aclID);

            // Pages carry no acl_id, so the join on their domain selects the ones belonging to
            // this ACL.
            string strSQL = "DELETE tbl_kiosk_stats_cat_acl_pg " +
                "FROM tbl_kiosk_stats_cat_acl_pg INNER JOIN tbl_kiosk_stats_cat_acl_dom ON tbl_kiosk_stats_cat_acl_pg.acl_dom_id = tbl_kiosk_stats_cat_acl_dom.acl_dom_id " +
                "WHERE tbl_kiosk_stats_cat_acl_dom.acl_id = " + aclID;
            lstSQL.Add(strSQL);

            lstSQL.Add("DELETE FROM tbl_kiosk_stats_cat_acl_dom WHERE acl_id = " + aclID);
            lstSQL.Add("DELETE FROM tbl_kiosk_stats_cat_acl_main WHERE acl_id = " + aclID);
            return lstSQL.ToArray();
        }
        /* || ||||||| || */


        /* || Methods ||  Static: ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        internal static void DeleteACL(int aclID)
        {
            // All the statements run in one transaction on a connection from GetDBConnection.
            TransactionCommand[] SQL = GetDeleteSQL(aclID);
            Utils.ExecuteSQLTransaction(SQL, UtilityFunctions.GetDBConnection());
        }
        /* || ||||||| || */
    }


    /// <summary>
    /// One domain row of an ACL with its ordered page list. It renumbers its pages the same way
    /// CategoryACL renumbers domains.
    /// </summary>
    public class CategoryACLDomain : System.Collections.Generic.ICollection<CategoryACLPage>
    {
        /* || Vars || ||||||||||||||||||||||| */
        private int _acl_dom_id;
        private int _acl_id;
        private string _dom_name;
        /// <summary>
        /// New domains default to type 1 (see constructor).
        /// </summary>
        private byte _dom_type;
        private int _sort;
        private List<CategoryACLPage> _pages;


        /* || Properties || Get/Set: ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        internal int ACLDomainID { get { return _acl_dom_id; } set { _acl_dom_id = value; } }

        internal int ACLID { get { return _acl_id; } set { _acl_id = value; } }

        public string DomainName { get { return _dom_name; } set { _dom_name = value; } }

        public byte PageACLType { get { return _dom_type; } set { _dom_type = value; } }

        /// <summary>
        /// List position within the parent ACL, written as the sort column; the parent's Add,
        /// Remove and Swap keep it current.
        /// </summary>
        internal int Index { get { return _sort; } set { _sort = value; } }

        public CategoryACLPage this[int index] { get { return _pages[index]; } }

        public CategoryACLDomain()
        {
            _acl_dom_id = 0;
            _acl_id = 0;
            _dom_name = string.Empty;
            _dom_type = (byte)1;
            _sort = 0;
            _pages = new List<CategoryACLPage>();
        }
        /* || ||||| || */


        /* || Methods || Interface/Base Overrides: |||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        #region ICollection<CategoryACLPage> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        IEnumerator<CategoryACLPage> IEnumerable<CategoryACLPage>.GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        bool ICollection<CategoryACLPage>.IsReadOnly
        {
            get { return ((ICollection<CategoryACLPage>)_pages).IsReadOnly; }
        }

        public int Count { get { return _pages.Count; } }

        public bool Remove(CategoryACLPage pg)
        {
            bool res = _pages.Remove(pg);
            this.RefreshIndexValues();
            return res;
        }

        void ICollection<CategoryACLPage>.CopyTo(CategoryACLPage[] array, int arrayIndex)
        {
            _pages.CopyTo(array, arrayIndex);
        }

        bool ICollection<CategoryACLPage>.Contains(CategoryACLPage pg)
        {
            return _pages.Contains(pg);
        }

        public void Clear()
        {
            _pages.Clear();
        }

        /// <summary>
        /// Stamps the page with this domain's current id. That is 0 until the domain is saved, and
        /// Save then sets the real id on every page.
        /// </summary>
        public void Add(CategoryACLPage pg)
        {
            pg.ACLDomainID = _acl_dom_id;
            _pages.Add(pg);
            this.RefreshIndexValues();
        }

        #endregion
        /* || ||||||| || */



        /* || Methods ||  Private/Internal: |||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        private void RefreshIndexValues()
        {
            // Page Index equals list position, so page sort values run 0 to Count-1.
            for(int x=0;x<_pages.Count; x++)
                _pages[x].Index = x;
        }

        private int IndexOf(CategoryACLPage pg)
        {
            return _pages.IndexOf(pg);
        }

        /// <summary>
        /// Exchanges two pages and renumbers them; bad indexes throw from List.
        /// </summary>
        private void Swap(int idx1, int idx2)
        {
            CategoryACLPage pg1 = _pages[idx1];
            CategoryACLPage pg2 = _pages[idx2];
            _pages[idx1] = pg2;
            _pages[idx2] = pg1;
            this.RefreshIndexValues();
        }
        /* || ||||||| || */
    }


    /// <summary>
    /// One page entry of a domain: a name plus its sort position.
    /// </summary>
    public class CategoryACLPage
    {
        /* || Vars || ||||||||||||||||||||||| */
        private int _acl_page_id;
        /// <summary>
        /// Set from the owning domain when the page is added and again when Save writes it.
        /// </summary>
        private int _acl_dom_id;
        private string _page_name;
        private int _sort;

        /* || Properties || Get/Set: ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        internal int ACLPageID { get { return _acl_page_id; } set { _acl_page_id = value; } }

        internal int ACLDomainID { get { return _acl_dom_id; } set { _acl_dom_id = value; } }

        public string PageName { get { return _page_name; } set { _page_name = value; } }

        internal int Index { get { return _sort; } set { _sort = value; } }


        public CategoryACLPage()
        {
            _acl_page_id = 0;
            _acl_dom_id = 0;
            _page_name = string.Empty;
            _sort = 0;
        }
        /* || ||||| || */

    }
}
