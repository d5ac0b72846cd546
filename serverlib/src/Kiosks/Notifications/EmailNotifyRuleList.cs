/*
 * Holds the notification rules for one email notify item: it loads them from the database when
 * constructed and writes them back when committed. Rules live in an in-memory list. Removing a
 * stored rule parks it in a second list so the delete can be issued later, while a new rule starts
 * with pkID 0 and gets its identity on its first write. CommitData checks the user token first,
 * writes every current rule, then deletes the parked ones. The list can also be turned into a
 * DataTable, searched by pkID, and walked either with an ArrayList enumerator or with its own
 * position cursor.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;

namespace serverlib.Kiosks.Notifications
{
	public partial class EmailNotifyRuleList : System.Collections.IEnumerator, IEnumerable
	{
        /// <summary>
        /// Current rules in load order, followed by any added through CreateRule. LoadRules
        /// replaces this list with a new one, so rules held from an earlier load are no longer part
        /// of it.
        /// </summary>
        internal ArrayList _rgEmailNotifyRuleItem;
        /// <summary>
        /// Rules removed since the last commit that already had a database id. CommitData empties
        /// this list as each delete succeeds.
        /// </summary>
        internal ArrayList _rgEmailNotifyRuleItemDeleted;
        internal EmailNotifyItem _ParentENI;
        internal int _fkID = -1;

		/// <summary>
		/// ParentENI must be assigned before LoadRules runs, because LoadRules reaches through
		/// ParentENI.ParentList to find the table layout.
		/// </summary>
		public EmailNotifyRuleList(int thefkID, EmailNotifyItem theParentENI)
		{
            fkID = thefkID;
            ParentENI = theParentENI;

            _rgEmailNotifyRuleItemDeleted = new ArrayList();

            LoadRules();
        }

        public EmailNotifyItem ParentENI
        {
            get { return _ParentENI; }
            set { _ParentENI = value; }
        }

        public int fkID
        {
            get { return _fkID; }
            set { _fkID = value; }
        }

        /// <summary>
        /// Out-of-range indexes throw from the ArrayList. Replacing a rule through the setter does
        /// not put the old rule in the deleted list, so CommitData removes no row for it.
        /// </summary>
        public EmailNotifyRule this[int iIndex]
        {
            get
            {
                return (EmailNotifyRule)_rgEmailNotifyRuleItem[iIndex];
            }
            set
            {
                _rgEmailNotifyRuleItem[iIndex] = value;
            }
        }

        public int Count
        {
            get
            {
                return _rgEmailNotifyRuleItem.Count;
            }
        }

        //load up rules from database
        internal void LoadRules()
        {
            SQLStrings.DSData theDSData = new SQLStrings.DSData();

            // The column names for the rule keys depend on the parent list's nit value, so the key
            // column is looked up rather than fixed.
            SQLStrings.GetDataStructureItems(this.ParentENI.ParentList.nit, ref theDSData);

            this._rgEmailNotifyRuleItem = new ArrayList();

            DataTable dt = GetEmailNotifyRulesFromDBDT();
            EmailNotifyRule tmpENR = null;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                tmpENR = new EmailNotifyRule(Convert.ToInt32(dt.Rows[i][theDSData.EmailRulesPrimaryKey]), this);

                // A null or DBNull column leaves the rule's property at whatever value the new
                // rule already holds.
                if (dt.Rows[i]["use_string_match"] != System.DBNull.Value && dt.Rows[i]["use_string_match"] != null)
                {
                    tmpENR.IsUsingStringMatch = Convert.ToBoolean(dt.Rows[i]["use_string_match"]);
                }
                // DBNull.ToString() returns an empty string, so this single test skips both DBNull
                // and empty text.
                if (dt.Rows[i]["substring_match"] != null && dt.Rows[i]["substring_match"].ToString() != string.Empty)
                {
                    tmpENR.SubStringToMatch = dt.Rows[i]["substring_match"].ToString();
                }
                if (dt.Rows[i]["event_type_info"] != System.DBNull.Value && dt.Rows[i]["event_type_info"] != null)
                {
                    tmpENR.EventTypeInfo = Convert.ToBoolean(dt.Rows[i]["event_type_info"]);
                }
                if (dt.Rows[i]["event_type_warning"] != System.DBNull.Value && dt.Rows[i]["event_type_warning"] != null)
                {
                    tmpENR.EventTypeWarning = Convert.ToBoolean(dt.Rows[i]["event_type_warning"]);
                }
                if (dt.Rows[i]["event_type_error"] != System.DBNull.Value && dt.Rows[i]["event_type_error"] != null)
                {
                    tmpENR.EventTypeError = Convert.ToBoolean(dt.Rows[i]["event_type_error"]);
                }
                if (dt.Rows[i]["hb_miss"] != System.DBNull.Value && dt.Rows[i]["hb_miss"] != null)
                {
                    tmpENR.HBMiss = Convert.ToBoolean(dt.Rows[i]["hb_miss"]);
                }
                if (dt.Rows[i]["sms_device"] != System.DBNull.Value && dt.Rows[i]["sms_device"] != null)
                {
                    tmpENR.SMSDevice = Convert.ToBoolean(dt.Rows[i]["sms_device"]);
                }
                if (dt.Rows[i]["statuschg_email"] != System.DBNull.Value && dt.Rows[i]["statuschg_email"] != null)
                {
                    tmpENR.StatusChange = Convert.ToBoolean(dt.Rows[i]["statuschg_email"]);
                }
                // This column may be missing from the result, so it is checked with
                // Columns.Contains first. The other columns are read directly and throw if they
                // are absent.
                if (dt.Columns.Contains("new_kiosk_create") && dt.Rows[i]["new_kiosk_create"] != System.DBNull.Value && dt.Rows[i]["new_kiosk_create"] != null)
                {
                    tmpENR.NewKioskCreate = Convert.ToBoolean(dt.Rows[i]["new_kiosk_create"]);
                }

                this._rgEmailNotifyRuleItem.Add(tmpENR);

                tmpENR = null;
            }
        }

        /// <summary>
        /// The new rule gets pkID 0, which marks it as unsaved. It is owned by theParentENRL but is
        /// added to this list, and it is inserted on the next CommitData.
        /// </summary>
        public EmailNotifyRule CreateRule(EmailNotifyRuleList theParentENRL)
        {
            EmailNotifyRule tmpEnr = new EmailNotifyRule(0, theParentENRL);
            
            _rgEmailNotifyRuleItem.Add(tmpEnr);

            return tmpEnr;
        }

        /// <summary>
        /// For example, removing index 2 whose pkID is 15 parks that rule for a delete on commit. A
        /// rule with pkID 0 was never stored, so it is simply dropped.
        /// </summary>
        public void RemoveItemAt(int iIndex)
        {            
            //need to delete from the database if there is an id associated with the item
            if (((EmailNotifyRule)_rgEmailNotifyRuleItem[iIndex]).pkID != 0)
            {
                _rgEmailNotifyRuleItemDeleted.Add(_rgEmailNotifyRuleItem[iIndex]);
            }
            _rgEmailNotifyRuleItem.RemoveAt(iIndex);
        }

        public void CommitData(serverlib.Users.Roles.UserToken ut)
        {
            // The permission check comes before any write, so a token that fails the check changes
            // nothing.
            if (!this.ParentENI.ParentList.DoesTokenAllowNotifyPerm(ref ut))
            {
                throw new serverlib.Users.Roles.TokenPermissionException("The user token provided does not have the necessary permissions to perform this action.");
            }

            // Each rule is written on its own connection with no transaction. If one write throws,
            // the earlier rules stay written, the later ones are not written, and the deleted list
            // is left untouched.
            for (int i = 0; i < _rgEmailNotifyRuleItem.Count; i++)
            {
                WriteNotifyRuleData((EmailNotifyRule)_rgEmailNotifyRuleItem[i]);
            }

            //go through the deleted items and remove them from the database
            for (int i = _rgEmailNotifyRuleItemDeleted.Count - 1; i >= 0; i--)
            {
                RemoveDeletedNotifyRule((EmailNotifyRule)_rgEmailNotifyRuleItemDeleted[i]);
                _rgEmailNotifyRuleItemDeleted.RemoveAt(i);
            }
        }

        //write notify rule data to the database
        internal void WriteNotifyRuleData(EmailNotifyRule enr)
        {
            string strSQL = SQLStrings.GetWriteKioskNotifyRuleSQL(enr);

            OdbcConnection myConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand mySQLCommand = new OdbcCommand(strSQL, myConn);

            // Open is called before the try, so if it fails there is no open connection to close.
            myConn.Open();
            try
            {
                mySQLCommand.ExecuteNonQuery();

                // The new identity is read on the same connection right after the insert, before
                // it closes. Once pkID is nonzero, later commits and RemoveItemAt treat the rule
                // as stored.
                if (enr.pkID == 0)
                {
                    enr.pkID = Convert.ToInt32(Database.UtilityFunctions.GetLastIdentity(ref myConn));
                }
            }
            finally
            {
                myConn.Close();
            }
        }


        internal void RemoveDeletedNotifyRule(EmailNotifyRule enr)
        {
            string strSQL = SQLStrings.GetRemoveDeletedNotifyRuleSQL(enr);

            OdbcConnection myConn = Database.UtilityFunctions.GetDBConnection();
            OdbcCommand mySQLCommand = new OdbcCommand(strSQL, myConn);

            myConn.Open();
            try
            {
                mySQLCommand.ExecuteNonQuery();
            }
            finally
            {
                myConn.Close();
            }

        }

        //vvv utility functions
        public DataTable GetEmailNotifyRulesDT()
        {
            //prepare information about the table
            SQLStrings.DSData theDSData = new SQLStrings.DSData();
            SQLStrings.GetDataStructureItems(this.ParentENI.ParentList.nit, ref theDSData);

            DataTable dt = new DataTable();

            // These columns match the ones LoadRules reads, with the key column names taken from
            // the data structure info.
            dt.Columns.Add(theDSData.EmailRulesPrimaryKey, typeof(int));
            dt.Columns.Add(theDSData.EmailRulesForeignKey, typeof(int));
            dt.Columns.Add("use_string_match", typeof(bool));
            dt.Columns.Add("substring_match", typeof(string));
            dt.Columns.Add("event_type_info", typeof(bool));
            dt.Columns.Add("event_type_warning", typeof(bool));
            dt.Columns.Add("event_type_error", typeof(bool));
            dt.Columns.Add("hb_miss", typeof(bool));
            dt.Columns.Add("sms_device", typeof(bool));
            dt.Columns.Add("statuschg_email", typeof(bool));
            dt.Columns.Add("new_kiosk_create", typeof(bool));

            for (int i = 0; i < _rgEmailNotifyRuleItem.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dr[theDSData.EmailRulesPrimaryKey] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).pkID;
                // The foreign key comes from each rule's owning list's parent item, not from this
                // list's fkID.
                dr[theDSData.EmailRulesForeignKey] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).parentENRL.ParentENI.pkID;
                dr["use_string_match"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).IsUsingStringMatch;
                dr["substring_match"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).SubStringToMatch;
                dr["event_type_info"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).EventTypeInfo;
                dr["event_type_warning"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).EventTypeWarning;
                dr["event_type_error"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).EventTypeError;
                dr["hb_miss"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).HBMiss;
                dr["sms_device"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).SMSDevice;
                dr["statuschg_email"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).StatusChange;
                dr["new_kiosk_create"] = ((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).NewKioskCreate;

                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Linear scan that returns the first match. Every unsaved rule has pkID 0, so searching
        /// for 0 finds the first unsaved one. A miss throws ArgumentOutOfRangeException, and the
        /// text passed is used as the parameter name.
        /// </summary>
        public int IndexForPKIDOf(int thepkid)
        {
            for (int i = 0; i < _rgEmailNotifyRuleItem.Count; i++)
            {
                if (((EmailNotifyRule)_rgEmailNotifyRuleItem[i]).pkID == thepkid)
                {
                    return i;
                }
            }
            throw new ArgumentOutOfRangeException("pkID not found");
        }

        /// <summary>
        /// foreach uses the ArrayList's own enumerator, which ignores position below and throws if
        /// the list changes during the loop.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _rgEmailNotifyRuleItem.GetEnumerator();
        }

        //IEnumerator methods
        int position = -1;

        /// <summary>
        /// position stops at Count. With 2 rules it goes -1 to 0 (true), to 1 (true), to 2 (false),
        /// and further calls stay false until Reset.
        /// </summary>
        public bool MoveNext()
        {
            if (position < _rgEmailNotifyRuleItem.Count)
                position++;
            return (position < _rgEmailNotifyRuleItem.Count);
        }

        public void Reset()
        {
            position = -1;
        }

        public object Current
        {
            // Reading Current before the first MoveNext, or after the end, indexes -1 or Count and
            // throws.
            get { return this[position]; }
        }
        
	}
}
