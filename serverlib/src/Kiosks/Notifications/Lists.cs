/*
 * Loads, merges, saves and mails e-mail notification settings for kiosks, projects, groups and
 * sites. An EmailNotifyItemList subclass fixes the level and loads its rows from the database as
 * soon as it is constructed, wrapping each row in an EmailNotifyItem that owns an
 * EmailNotifyRuleList of EmailNotifyRule flags. GetNotifyItemChainForKiosk builds such lists for a
 * kiosk and its parents and merges their rules per e-mail address, and SendNewKioskCreateNotifies
 * uses that merge to decide who gets a new-kiosk mail. Edits are made in memory and written back
 * by CommitData, which checks the user token first, writes items and their rules, then deletes
 * removed items.
 */
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Data.Odbc;
using serverGlobals = serverlib.Globals;
using SiteUtilityFunctions = serverlib.Sites.UtilityFunctions;
using ProjectUtilityFunctions = serverlib.Projects.UtilityFunctions;
using GroupUtilityFunctions = serverlib.Groups.UtilityFunctions;
using serverlib.Groups;
using serverlib.Users.Roles;

namespace serverlib.Kiosks.Notifications
{
    public static partial class Lists
    {
        #region Private Methods

        /// <summary>
        /// Returns a display name for the record at the given level, looked up by its key; an
        /// unmatched type and a failed kiosk lookup both yield an empty string.
        /// </summary>
        static private string GetNotifyItemName(NotifyItemType nit, int pkid)
        {
            string sTmp = string.Empty;
            switch (nit)
            {
                case NotifyItemType.Site:
                    sTmp = SiteUtilityFunctions.GetSiteNameFromSiteId(pkid);
                    break;
                case NotifyItemType.Group:
                    sTmp = GroupUtilityFunctions.GetGroupNameFromID(pkid);
                    break;
                case NotifyItemType.Project:
                    sTmp = ProjectUtilityFunctions.GetProjectNameFromID(pkid);
                    break;
                case NotifyItemType.Kiosk:
                    string sProj, sKiosk;
                    sProj = sKiosk = string.Empty;
                    // For a kiosk both the project and kiosk names are fetched, so project "North"
                    // and kiosk "K7" give "North | K7". If the lookup returns false, sTmp stays
                    // empty.
                    if (UtilityFunctions.GetKioskNameFromID(pkid, ref sProj, ref sKiosk))
                    {
                        sTmp = sProj + " | " + sKiosk;
                    }
                    break;
            }
            return sTmp;
        }

        #endregion

        #region Public Methods
        static public DataTable GetEmailAddressNotifiesDT(string EmailAddress)
        {
            // Delegates to the two-argument form with null as its second argument.
            return GetEmailAddressNotifiesDT(EmailAddress, null);
        }

        /// <summary>
        /// Collects every notification rule that applies to a kiosk, keyed by e-mail address, from
        /// the kiosk itself and optionally from its project, its group chain and its site, loading
        /// each level fresh from the database. An address found at several levels gets one list
        /// holding all its rules in level order, kiosk rules first and site rules last. The
        /// dictionary uses the default string comparer, so addresses differing only in letter case
        /// stay separate keys.
        /// </summary>
        static public Dictionary<string, List<EmailNotifyRule>> GetNotifyItemChainForKiosk(int KID,
            bool IncludeProject,
            bool IncludeGroups,
            bool IncludeSite)
        {
            Dictionary<string, List<EmailNotifyRule>> retVal = new Dictionary<string, List<EmailNotifyRule>>();
            List<EmailNotifyRule> enrl = null;

            //kiosk level first
            KioskEmailNotifyItemList kenil = new KioskEmailNotifyItemList(KID);
            foreach (EmailNotifyItem eni in kenil)
            {
                // The first time an address is seen an empty list is registered for it; later
                // items with the same address append to that same list. A null EmailAddress, which
                // LoadNotifies leaves when the column is empty, makes the dictionary lookup throw
                // ArgumentNullException.
                if (retVal.ContainsKey(eni.EmailAddress))
                {
                    enrl = retVal[eni.EmailAddress];
                }
                else
                {
                    enrl = new List<EmailNotifyRule>();
                    retVal.Add(eni.EmailAddress, enrl);
                }
                foreach (EmailNotifyRule enr in eni.ENRL)
                {
                    enrl.Add(enr);
                }
            }
            // Clearing these locals drops only the local references; the lists already stored in
            // retVal keep their rules.
            kenil = null;
            enrl = null;

            if (IncludeProject)
            {
                //project level second
                ProjectEmailNotifyItemList penil = new ProjectEmailNotifyItemList(ProjectUtilityFunctions.GetProjectIdFromKioskId(KID));
                foreach (EmailNotifyItem eni in penil)
                {
                    if (retVal.ContainsKey(eni.EmailAddress))
                    {
                        enrl = retVal[eni.EmailAddress];
                    }
                    else
                    {
                        enrl = new List<EmailNotifyRule>();
                        retVal.Add(eni.EmailAddress, enrl);
                    }
                    foreach (EmailNotifyRule enr in eni.ENRL)
                    {
                        enrl.Add(enr);
                    }
                }
                penil = null;
                enrl = null;
            }

            if (IncludeGroups)
            {
                //groups third
                int[] gidsAll = GroupUtilityFunctions.GetGroupIDChain(GroupItemType.Kiosks, KID);
                // Each group id returned for the kiosk is loaded in the order given, and each
                // group's rules are appended after those of earlier groups.
                foreach (int gid in gidsAll)
                {
                    GroupEmailNotifyItemList genil = new GroupEmailNotifyItemList(gid);
                    foreach (EmailNotifyItem eni in genil)
                    {
                        if (retVal.ContainsKey(eni.EmailAddress))
                        {
                            enrl = retVal[eni.EmailAddress];
                        }
                        else
                        {
                            enrl = new List<EmailNotifyRule>();
                            retVal.Add(eni.EmailAddress, enrl);
                        }
                        foreach (EmailNotifyRule enr in eni.ENRL)
                        {
                            enrl.Add(enr);
                        }
                    }
                    genil = null;
                    enrl = null;
                }
            }

            if (IncludeSite)
            {
                //sites last
                SiteEmailNotifyItemList seniList = new SiteEmailNotifyItemList(SiteUtilityFunctions.GetSiteIdFromProjectId(ProjectUtilityFunctions.GetProjectIdFromKioskId(KID)));
                foreach (EmailNotifyItem eni in seniList)
                {
                    if (retVal.ContainsKey(eni.EmailAddress))
                    {
                        enrl = retVal[eni.EmailAddress];
                    }
                    else
                    {
                        enrl = new List<EmailNotifyRule>();
                        retVal.Add(eni.EmailAddress, enrl);
                    }
                    foreach (EmailNotifyRule enr in eni.ENRL)
                    {
                        enrl.Add(enr);
                    }
                }
                seniList = null;
                enrl = null;
            }

            return retVal;
        }

        /// <summary>
        /// Sends new kiosk create notification e-mails for a new kiosk.
        /// </summary>
        /// <param name="KID">Kiosk ID of new kiosk.</param>
        /// <param name="PID">Project ID of new kiosk.</param>
        /// <param name="SID">Site ID of new kiosk.</param>
        static public void SendNewKioskCreateNotifies(int KID, int PID, int SID, IDbConnection dbc)
        {
            // Builds the merged rule chain for the kiosk across all four levels and mails each
            // address that has at least one rule with NewKioskCreate set. Site and project names
            // and the kiosk's names and description are read first on the given connection so they
            // can fill the message body.
            string SiteName = SiteUtilityFunctions.GetSiteNameFromSiteId(SID, dbc);
            string ProjName = ProjectUtilityFunctions.GetProjectNameFromID(PID, dbc);
            string kname, uname, desc;

            UtilityFunctions.GetKioskNameFromID(KID, dbc, out kname, out uname, out desc);
            Dictionary<string, List<EmailNotifyRule>> enrs = GetNotifyItemChainForKiosk(KID, true, true, true);
            //parse each email/notify rule combo
            foreach (string eas in enrs.Keys)
            {
                // Both flags are ORed across all rules of one address, so one qualifying rule is
                // enough to send and one SMS-device rule is enough to switch to the short text.
                bool bSend = false;
                bool bHasSMS = false;
                //parse each notify rule for the email address
                foreach (EmailNotifyRule enr in enrs[eas])
                {
                    bSend = bSend || enr.NewKioskCreate;
                    bHasSMS |= enr.SMSDevice;
                }
                if (bSend)
                {
                    //verify thAt the email address can be turned into an actual .NET email address
                    try
                    { System.Net.Mail.MailAddress ma = new System.Net.Mail.MailAddress(eas); }
                    catch (Exception ex)
                    {
                        // A malformed address makes the MailAddress constructor throw; it is
                        // logged and skipped with continue, so one bad entry does not stop mail to
                        // the remaining addresses.
                        serverGlobals.LogEvent(string.Format("Failed to create email address from '{0}'.\r\n\r\nDetails:\r\n{1}", eas,
                            ex.ToString()), 
                            System.Diagnostics.EventLogEntryType.Error);
                        continue;
                    }

                    // When any rule for the address is an SMS device, the body is the short fixed
                    // sentence without placeholders and the format arguments are ignored.
                    // Otherwise {0} to {4} take kiosk name, unit name, an optional description
                    // clause, project and site names; with an empty desc, {2} is empty and the
                    // sentence runs straight on to "has just been created".
                    serverGlobals.SendEmail(eas,
                        "New kiosk created.",
                        string.Format(bHasSMS ? "A new kiosk has been created on your DormeRo Server."
                        : "A new kiosk with a kiosk name of '{0}' and a unit name of '{1}'{2} has just been created in the '{3}' project that is part of the '{4}' site on your DormeRo Server.",
                        kname, uname, string.IsNullOrEmpty(desc) ? string.Empty : " and a description of '" + desc + "'", ProjName, SiteName),
                        false,
                        System.Net.Mail.MailPriority.Normal,
                        SID, dbc);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One notification recipient at one level: its own key, the linked e-mail address row and the
    /// rule list that says which events mail it.
    /// </summary>
    public class EmailNotifyItem
    {
        private int _pkID;
        private int _email_address_id;
        private string _email_address;
        private EmailNotifyRuleList _enrl;
        /// <summary>
        /// The list that created the item; LoadNotifies writes each row's foreign key through it.
        /// </summary>
        private EmailNotifyItemList _parentList;


        #region Public Fields

        /// <summary>
        /// Assigned from the row on load or from the insert's identity in WriteNotifyData; 0 means
        /// the item has not been written yet.
        /// </summary>
        public int pkID
        {
            get { return _pkID; }
            internal set { _pkID = value; }
        }

        public EmailNotifyItemList ParentList
        {
            get { return _parentList; }
            internal set { _parentList = value; }
        }

        public EmailNotifyRuleList ENRL
        {
            get
            {
                return _enrl;
            }
            internal set
            {
                _enrl = value;
            }
        }

        /// <summary>
        /// Serves as the merge key in GetNotifyItemChainForKiosk and as the value inserted when a
        /// new address row is needed.
        /// </summary>
        public string EmailAddress
        {
            get { return _email_address; }
            set { _email_address = value; }
        }

        /// <summary>
        /// 0 until read from the row or assigned by WriteNotifyData after inserting a new address.
        /// </summary>
        public int EmailAddressID
        {
            get { return _email_address_id; }
            set { _email_address_id = value; }
        }

        #endregion

        #region Constructors

        public EmailNotifyItem(EmailNotifyItemList enilParent, int thePk)
        {
            pkID = thePk;
            ParentList = enilParent;
            // The rule list is built from pkID and this item, so pkID must be set first; an item
            // from CreateNotification passes 0.
            _enrl = new EmailNotifyRuleList(pkID, this);
        }

        #endregion
    }

    public abstract partial class EmailNotifyItemList : IEnumerator, IEnumerable
    {
        /// <summary>
        /// Live items in load or insertion order; LoadNotifies replaces it with a fresh ArrayList
        /// each time it runs.
        /// </summary>
        internal ArrayList _rgEmailNotifyItem;
        private NotifyItemType _nit;
        private int _fkID;
        /// <summary>
        /// Removed items that already have a database key, held until CommitData deletes their
        /// rows.
        /// </summary>
        internal ArrayList _rgEmailNotifyItemDeleted;

        #region Public Fields

        /// <summary>
        /// The type of item being loaded.
        /// </summary>
        public NotifyItemType nit
        {
            get { return _nit; }
            set { _nit = value; }
        }

        /// <summary>
        /// Returns the foreign key for the set of notifies. The key must be gotten from the database. This variable is loaded but should not be modified.
        /// </summary>
        public int fkID
        {
            get { return _fkID; }
            set { _fkID = value; }
        }

        /// <summary>
        /// Returns the item that resides at the given place in the ArrayList.
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public EmailNotifyItem this[int iIndex]
        {
            get
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the
                // ArrayList.
                return (EmailNotifyItem)_rgEmailNotifyItem[iIndex];
            }
            set
            {
                _rgEmailNotifyItem[iIndex] = value;
            }
        }

        /// <summary>
        /// Returns the total number of items in the ArrayList.
        /// </summary>
        public int Count
        {
            get { return _rgEmailNotifyItem.Count; }
        }
        #endregion

        #region Constructors

        public EmailNotifyItemList(NotifyItemType thenit, int theFKid)
        {
            // Loading happens in the constructor, so building any subclass queries the database at
            // once; nit is set before LoadNotifies because that method picks its column names from
            // it.
            fkID = theFKid;
            nit = thenit;
            _rgEmailNotifyItemDeleted = new ArrayList();
            LoadNotifies();
        }

        #endregion

        #region Database Methods

        /// <summary>
        /// Loads the notifies of this list from the database.
        /// </summary>
        internal void LoadNotifies()
        {
            // DSData supplies the primary- and foreign-key column names for this level, so one
            // loop serves all four row shapes.
            SQLStrings.DSData dsd = new SQLStrings.DSData();
            SQLStrings.GetDataStructureItems(nit, ref dsd);

            _rgEmailNotifyItem = new ArrayList();
            DataTable RawDataTable = GetEmailNotifiesFromDBDT();
            EmailNotifyItem tmpEmailNotify = null;

            for (int i = 0; i < RawDataTable.Rows.Count; i++)         //PARSES ALL ROWS RETURNED AND CREATES NOTIFIES
            {
                tmpEmailNotify = new EmailNotifyItem(this, Convert.ToInt32(RawDataTable.Rows[i][dsd.EmailNotifyPrimaryKey]));
                // Each row's foreign key is written to this list's own fkID through the item's
                // ParentList.
                tmpEmailNotify.ParentList.fkID = Convert.ToInt32(RawDataTable.Rows[i][dsd.EmailNotifyForeignKey]);

                // A DBNull field is not null, but its ToString is empty, so it is skipped here as
                // well; EmailAddress then stays null and EmailAddressID stays 0.
                if (RawDataTable.Rows[i]["email_address"] != null && RawDataTable.Rows[i]["email_address"].ToString() != string.Empty)
                {
                    tmpEmailNotify.EmailAddress = RawDataTable.Rows[i]["email_address"].ToString();
                }

                if (RawDataTable.Rows[i]["email_address_id"] != null && RawDataTable.Rows[i]["email_address_id"].ToString() != string.Empty)
                {
                    tmpEmailNotify.EmailAddressID = Convert.ToInt32(RawDataTable.Rows[i]["email_address_id"]);
                }

                _rgEmailNotifyItem.Add(tmpEmailNotify);
                tmpEmailNotify = null;
            }
        }

        public EmailNotifyItem CreateNotification(int fkID)
        {
            EmailNotifyItem eni = null;

            // Appends an unsaved item with pkID 0 and no address; nothing reaches the database
            // until CommitData, and the caller sets the address afterward.
            eni = new EmailNotifyItem(this, 0);
            _rgEmailNotifyItem.Add(eni);
            return eni;
        }

        public void RemoveItemAt(int iIndex)
        {
            // Only items with a database key are queued for deletion; an unsaved item with pkID 0
            // is simply dropped. Later items shift down by one index.
            if (((EmailNotifyItem)_rgEmailNotifyItem[iIndex]).pkID != 0)
            {
                _rgEmailNotifyItemDeleted.Add(_rgEmailNotifyItem[iIndex]);
            }
            _rgEmailNotifyItem.RemoveAt(iIndex);
        }

        /// <summary>
        /// Checks to see if the token is allowed to perform the current actions on this kiosk.
        /// </summary>
        /// <param name="ut">A reference to the user token in question</param>
        /// <returns></returns>
        internal bool DoesTokenAllowNotifyPerm(ref UserToken ut)
        {
            // GODBIT is only a starting value; each listed type overwrites it and any other type
            // throws before the token is asked.
            RolePerms rpRequired = RolePerms.GODBIT;
            int locID = fkID;
            RoleAccessType rat = RoleAccessType.Site;

            switch (nit)
            {
                case NotifyItemType.Site:
                    rpRequired = RolePerms.EditNotificationsSite;
                    rat = RoleAccessType.Site;
                    break;
                case NotifyItemType.Group:
                    rpRequired = RolePerms.EditNotificationsGroup;
                    rat = RoleAccessType.Group;
                    break;
                case NotifyItemType.Project:
                // Kiosk notifications are checked with the project permission against the kiosk's
                // project, so kiosk 12 in project 3 is checked as EditEmailAlerts at project 3.
                case NotifyItemType.Kiosk:
                    rpRequired = RolePerms.EditEmailAlerts;
                    rat = RoleAccessType.Project;
                    if (nit == NotifyItemType.Kiosk)
                    {
                        locID = ProjectUtilityFunctions.GetProjectIdFromKioskId(fkID);
                    }
                    break;
                default:
                    throw new Exception("GetRequiredPerm() was passed an invalid NotifyItemType.");
            }

            return ut.DoesTokenAllow(rpRequired, locID, rat);
        }

        /// <summary>
        /// This method saves the kiosk notifications to the database.
        /// </summary>
        /// <param name="ut">A user token that is checked for permissions to call this method.</param>
        public void CommitData(UserToken ut)
        {
            // Requires the token's permission before any write. Each item is then written along
            // with its rules; an item whose rule list is empty afterwards is removed, and since
            // the write has given it a key it lands in the deletion queue. Queued items are
            // deleted from the database last.
            if (!DoesTokenAllowNotifyPerm(ref ut))
            {
                throw new TokenPermissionException("The user token provided does not have the necessary permissions to perform this action.");
            }
            for (int i = 0; i < _rgEmailNotifyItem.Count; i++)
            {
                WriteNotifyData((EmailNotifyItem)_rgEmailNotifyItem[i], ut);
                // After RemoveItemAt the next item moves into slot i, so i is decremented to visit
                // it. Example: with [A, B, C] and B rule-less, B goes at i=1, C slides to index 1,
                // and i-- makes the next pass check C.
                if (((EmailNotifyItem)_rgEmailNotifyItem[i]).ENRL._rgEmailNotifyRuleItem.Count == 0)
                {
                    RemoveItemAt(i);
                    i--;
                }
            }
            //Remove the deleted notifies from the database.
            for (int i = _rgEmailNotifyItemDeleted.Count - 1; i >= 0; i--)
            {
                RemoveDeletedNotify((EmailNotifyItem)_rgEmailNotifyItemDeleted[i]);
                _rgEmailNotifyItemDeleted.RemoveAt(i);
            }
        }

        /// <summary>
        /// Writes the data for the given EmailNotifyItem to the database.
        /// </summary>
        /// <param name="eni">The EmailNotifyItem object containing the data to write to the database.</param>
        internal void WriteNotifyData(EmailNotifyItem eni, UserToken ut)
        {
            // Opens its own connection for each item. For a new item it first makes sure the
            // address row exists, inserting one when the lookup reports none; then it runs the
            // notify write, takes the new item key when the item was new, and commits the item's
            // rules with the token. The finally block closes the connection even when a command
            // throws.
            OdbcConnection dbcData = serverlib.Database.UtilityFunctions.GetDBConnection();
            dbcData.Open();

            if (eni.pkID == 0)     //If NEW
            {
                //if email address is not in DB, then add address and get the new id
                if (!GetEmailAddressID(ref eni, ref dbcData))
                {
                    //No email ID exists, add one
                    string qryAddEmail = SQLStrings.GetAddEmailAddressSQL(eni.EmailAddress);
                    OdbcCommand cmdInsertEmail = new OdbcCommand(qryAddEmail, dbcData);
                    cmdInsertEmail.ExecuteNonQuery();

                    // The identity is read on the same open connection directly after the address
                    // insert, before any other statement runs.
                    eni.EmailAddressID = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbcData));
                }
            }

            string sqlInsert = SQLStrings.GetWriteKioskNotifySQL(eni);
            OdbcCommand cmdInsert = new OdbcCommand(sqlInsert, dbcData);
            try
            {
                cmdInsert.ExecuteNonQuery();

                if (eni.pkID == 0)     //If NEW
                {
                    // The new item key is stored on eni before ENRL.CommitData runs.
                    eni.pkID = Convert.ToInt32(serverlib.Database.UtilityFunctions.GetLastIdentity(ref dbcData));
                }

                eni.ENRL.CommitData(ut);
            }
            finally
            {
                dbcData.Close();
            }
        }

        /// <summary>
        /// Removes the given EmailNotifyItem from the database.
        /// </summary>
        /// <param name="eni">The EmailNotifyItem containing the notify to be removed.</param>
        internal void RemoveDeletedNotify(EmailNotifyItem eni)
        {
            // Opens a separate connection for each deleted item and closes it in finally even if
            // the delete throws.
            string sqlInsert = SQLStrings.GetRemoveDeletedNotifySQL(eni);
            OdbcConnection dbcData = serverlib.Database.UtilityFunctions.GetDBConnection();
            OdbcCommand cmdInsert = new OdbcCommand(sqlInsert, dbcData);
            dbcData.Open();

            try
            {
                cmdInsert.ExecuteNonQuery();
            }
            finally
            {
                dbcData.Close();
            }
        }

        /// <summary>
        /// This method returns a DataTable object containing the current loaded data that is in this list.
        /// </summary>
        /// <returns></returns>
        public DataTable GetEmailNotifiesDT()
        {
            // Builds a snapshot from the in-memory items, including unsaved ones and excluding
            // those removed, without querying the database. The key value goes into the column
            // named by DSData for this level.
            SQLStrings.DSData dsd = new SQLStrings.DSData();
            SQLStrings.GetDataStructureItems(nit, ref dsd);

            DataTable tableOut = new DataTable();
            tableOut.Columns.Add("kiosk_email_id", typeof(int));
            tableOut.Columns.Add("email_address", typeof(string));
            tableOut.Columns.Add("email_address_id", typeof(string));
            for (int i = 0; i < _rgEmailNotifyItem.Count; i++)
            {
                DataRow tmpRow = tableOut.NewRow();
                tmpRow[dsd.EmailNotifyPrimaryKey] = ((EmailNotifyItem)_rgEmailNotifyItem[i]).pkID;
                tmpRow["email_address"] = ((EmailNotifyItem)_rgEmailNotifyItem[i]).EmailAddress;
                tmpRow["email_address_id"] = ((EmailNotifyItem)_rgEmailNotifyItem[i]).EmailAddressID;
                tableOut.Rows.Add(tmpRow);
            }
            return tableOut;
        }
        #endregion

        public int IndexForPKIDOf(int thepkid)
        {
            // Linear search that returns the first match, so a pkID of 0 finds the first unsaved
            // item; no match throws ArgumentOutOfRangeException.
            for (int i = 0; i < _rgEmailNotifyItem.Count; i++)
            {
                if (((EmailNotifyItem)_rgEmailNotifyItem[i]).pkID == thepkid)
                {
                    return i;
                }
            }
            throw new ArgumentOutOfRangeException("pkID not found");
        }

        #region IEnumerator Members
        /// <summary>
        /// Returns the enumerator for the notify item ArrayList.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // foreach uses this ArrayList enumerator, which is independent of the position field
            // below; adding or removing items during such a loop makes it throw
            // InvalidOperationException.
            return _rgEmailNotifyItem.GetEnumerator();
        }

        /// <summary>
        /// Cursor for the list's own IEnumerator members; -1 means before the first item.
        /// </summary>
        int position = -1;

        /// <summary>
        /// Used to go to the next item in the list.
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            // The position stops at Count, so repeated calls past the end keep returning false.
            if (position < _rgEmailNotifyItem.Count)
                position++;
            return (position < _rgEmailNotifyItem.Count);
        }

        /// <summary>
        /// Used to reset the enumerator back to before the first position.
        /// </summary>
        public void Reset()
        {
            // Rewinds only the list's own cursor; enumerators already handed out by GetEnumerator
            // are unaffected.
            position = -1;
        }

        /// <summary>
        /// The current item in the collection.
        /// </summary>
        public object Current
        {
            get
            {
                // Reading Current before the first MoveNext or after the end passes -1 or Count to
                // the indexer, which throws.
                return this[position];
            }
        }
        #endregion
    }

    /// <summary>
    /// Fixes the level to Kiosk; the kiosk id becomes fkID and its rows load during construction.
    /// </summary>
    public class KioskEmailNotifyItemList : EmailNotifyItemList
    {
        public KioskEmailNotifyItemList(int kiosk_id)
            : base(NotifyItemType.Kiosk, kiosk_id)
        {
        }
    }

    /// <summary>
    /// Fixes the level to Project; the project id becomes fkID and its rows load during
    /// construction.
    /// </summary>
    public class ProjectEmailNotifyItemList : EmailNotifyItemList
    {
        public ProjectEmailNotifyItemList(int project_id)
            : base(NotifyItemType.Project, project_id)
        {
        }
    }

    /// <summary>
    /// Fixes the level to Group; the group id becomes fkID and its rows load during construction.
    /// </summary>
    public class GroupEmailNotifyItemList : EmailNotifyItemList
    {
        public GroupEmailNotifyItemList(int group_id)
            : base(NotifyItemType.Group, group_id)
        {
        }
    }

    /// <summary>
    /// Fixes the level to Site; the site id becomes fkID and its rows load during construction.
    /// </summary>
    public class SiteEmailNotifyItemList : EmailNotifyItemList
    {
        public SiteEmailNotifyItemList(int site_id)
            : base(NotifyItemType.Site, site_id)
        {
        }
    }

    /// <summary>
    /// Flags for which events mail one address, plus an optional substring filter; the class holds
    /// values only and does no database work itself.
    /// </summary>
    public class EmailNotifyRule
    {
        private bool _use_string_match;
        private string _substring_match;
        private bool _event_type_info;
        private bool _event_type_warning;
        private bool _event_type_error;
        private bool _hb_miss;
        private bool _sms_device;
        private bool _status_change;
        private bool _new_kiosk_create;

        private int _pkID;

        private EmailNotifyRuleList _parentList;

        #region Public Fields

        /// <summary>
        /// The uniqe ID of the item.
        /// </summary>
        public int pkID
        {
            get { return _pkID; }
            set
            {
                _pkID = value;
            }
        }

        public EmailNotifyRuleList parentENRL
        {
            get { return _parentList; }
            internal set { _parentList = value; }
        }

        /// <summary>
        /// Is the match based on a string, or on a regular expression.
        /// </summary>
        public bool IsUsingStringMatch
        {
            get { return _use_string_match; }
            set
            {
                _use_string_match = value;
            }
        }

        /// <summary>
        /// The string to match against if IsUsingStringMatch is true.
        /// </summary>
        public string SubStringToMatch
        {
            get { return _substring_match; }

            set
            {
                _substring_match = value;
            }
        }

        /// <summary>
        /// Whether info type messages trigger the alert.
        /// </summary>
        public bool EventTypeInfo
        {
            get { return _event_type_info; }

            set
            {
                _event_type_info = value;
            }
        }

        /// <summary>
        /// Whether warning type messages trigger the alert.
        /// </summary>
        public bool EventTypeWarning
        {
            get { return _event_type_warning; }

            set
            {
                _event_type_warning = value;
            }
        }

        /// <summary>
        /// Whether error type messages trigger the alert.
        /// </summary>
        public bool EventTypeError
        {
            get { return _event_type_error; }

            set
            {
                _event_type_error = value;
            }
        }

        /// <summary>
        /// Whether missed heartbeat type messages trigger the alert.
        /// </summary>
        public bool HBMiss
        {
            get { return _hb_miss; }

            set
            {
                _hb_miss = value;
            }
        }

        /// <summary>
        /// Whether message type is a SMS message for a device.
        /// </summary>
        public bool SMSDevice
        {
            get { return _sms_device; }

            set
            {
                _sms_device = value;
            }
        }

        /// <summary>
        /// Whether status changes type messages trigger the alert.
        /// </summary>
        public bool StatusChange
        {
            get { return _status_change; }

            set
            {
                _status_change = value;
            }
        }

        /// <summary>
        /// Whether the alert triggers on kiosk create.
        /// </summary>
        public bool NewKioskCreate
        {
            get
            {
                return _new_kiosk_create;
            }
            set
            {
                _new_kiosk_create = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// This creates rule for modification/viewing purposes.
        /// </summary>
        /// <param name="thePkID">The unique ID of this rule.</param>
        /// <param name="theParentRL">The rule list this rule belongs to.</param>
        public EmailNotifyRule(int thePkID, EmailNotifyRuleList theParentRL)
        {
            // Links the rule to its list and sets the key without adding it to that list; every
            // flag starts false and SubStringToMatch starts null.
            parentENRL = theParentRL;
            pkID = thePkID;
        }
        #endregion
    }
}
