/*
 * Holds an ordered list of database actions and runs them in sequence. Add stamps each item with a
 * failure policy, an optional timeout and a reference back to this list before appending it.
 * ExecuteList walks the items in insertion order and reports progress. It skips items ignored for
 * the current engine and rewrites each item's SQL, filling the identity placeholder and the noc
 * values, before executing it. Whether the previous executed item was an identity fetch is carried
 * from item to item, so a placeholder right after such a fetch reuses its value instead of
 * querying again.
 */
using System;
using System.Collections.Generic;

namespace CreateDB
{
    public class ActionItemList : List<ActionItem>
    {
        /// <summary>
        /// Value substituted for the identity placeholder; stays -1 until an identity fetch has
        /// run.
        /// </summary>
        private int _LastInsertedValue = -1;
        public int LastInsertedValue { get { return _LastInsertedValue; } internal set { _LastInsertedValue = value; } }

        /// <summary>
        /// True only while the most recently executed item was an identity fetch. Items that are
        /// skipped, or whose allowed failure is swallowed, leave it unchanged.
        /// </summary>
        private bool _LastCommandWasGetIdentity = false;
        public bool LastCommandWasGetIdentity { get { return _LastCommandWasGetIdentity; } set { _LastCommandWasGetIdentity = value; } }

        /// <summary>
        /// Named values that Utils.ReplaceNOCVals writes into SQL; fill it before calling
        /// ExecuteList.
        /// </summary>
        private NameObjectCollection _noc = new NameObjectCollection();
        public NameObjectCollection noc { get { return _noc; } set { _noc = value; } }

        public ActionItemList()
            : base()
        {
            Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : -------------------------- Creating New ActionItemList --------------------------");
        }

        /// <summary>
        /// Raw SQL gets the default policy ALLOWFAIL_NOENGINES, so any failure of this statement
        /// stops the whole list.
        /// </summary>
        public void Add(string sql)
        {
            this.Add(new GenericSQLStatementAction(sql));
        }

        public void Add(ActionItem value)
        {
            Add(value, ITEMFAILURETYPE.ALLOWFAIL_NOENGINES);
        }

        public void Add(ActionItem value, int SQLExecuteTimeout)
        {
            Add(value, ITEMFAILURETYPE.ALLOWFAIL_NOENGINES, SQLExecuteTimeout);
        }

        public void Add(ActionItem value, ITEMFAILURETYPE ift)
        {
            Add(value, ift, -1);
        }

        public void Add(ActionItem value, ITEMFAILURETYPE ift, int SQLExecuteTimeout)
        {
            try
            {
                value.IFT = ift;
                // A negative timeout keeps the item's own setting; zero is applied as given.
                if (SQLExecuteTimeout >= 0) value.SQLExecuteTimeout = SQLExecuteTimeout;
                value.Parent_AIL = this;
                Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : Add Operation : " + StringEnum.GetStringValue(value.OpType));
                base.Add(value);
            }
            catch (Exception)
            {
                Callbacks.LogEvent("Error adding item to execution list:\r\n" + value.ToString(), System.Diagnostics.EventLogEntryType.Error);
                // The rethrow reaches the caller after logging, so the item is not appended.
                throw;
            }
        }

        public void ExecuteList()
        {
            int i;
            double numitems;

            DateTime starttime = DateTime.Now;

            Callbacks.DebugWriteToLog(starttime.ToString() + " : -------------------------- Executing ActionItemList --------------------------");

            i = 0;
            numitems = 0;
            Callbacks.UpdateModuleProgressPercent(0);

            foreach (ActionItem item in this)
            {
                i++;
                // Skipped items still advance the count. For example, item 3 of 8 gives 37.5,
                // which Convert.ToInt32 rounds to 38.
                numitems = ((double)i / (double)this.Count) * 100;
                Callbacks.UpdateModuleProgressPercent(Convert.ToInt32(numitems));
                Callbacks.UpdateModuleProgressText("Performing Action (" + i + "/" + this.Count + ")");

                if (item.IsEngineTypeIgnored(Globals.DatabaseEngineType))
                {
                    Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : Ignoring Operation : " + StringEnum.GetStringValue(item.OpType) + " : SQL = " + item.SQL);
                    continue;
                }

                try
                {
                    // The SQL is rewritten in place, so the placeholder is gone if the same item
                    // runs again.
                    if (item.SQL.Contains(Constants.LASTINSVALUE))
                    {
                        // Without a directly preceding identity fetch, a fresh
                        // LastInsertedIDAction is run to get the value.
                        if (!this.LastCommandWasGetIdentity)
                        {
                            LastInsertedIDAction a = new LastInsertedIDAction();
                            a.Execute();
                            this.LastInsertedValue = a.InsertedValue;
                            a = null;
                        }

                        item.SQL = item.SQL.Replace(Constants.LASTINSVALUE, this.LastInsertedValue.ToString());
                    }

                    // Both markers must be present before the noc values are substituted.
                    if (item.SQL.Contains(Constants.NOCVARNAMESTARTMARKER) && item.SQL.Contains(Constants.NOCVARNAMEENDMARKER))
                    {
                        item.SQL = Utils.ReplaceNOCVals(this.noc, item.SQL);
                    }

                    Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : Execute Operation : " + StringEnum.GetStringValue(item.OpType) + " : SQL = " + item.SQL);
                    item.Execute();

                    // The cast expects every item with this op type to be a LastInsertedIDAction.
                    if (item.OpType == OPTYPE.OPTYPE_LASTINSERTEDID)
                    {
                        this.LastCommandWasGetIdentity = true;
                        this.LastInsertedValue = ((LastInsertedIDAction)item).InsertedValue;
                    }
                    else
                    {
                        this.LastCommandWasGetIdentity = false;
                    }
                }
                catch (Exception)
                {
                    // ALLOWFAIL_ALLENGINES always moves on. ALLOWFAIL_MSSQL and ALLOWFAIL_MYSQL
                    // move on only when the current engine matches; an ALLOWFAIL_MYSQL item
                    // failing on SQL Server is rethrown. Any other policy logs the 1-based
                    // position and SQL, then rethrows, which abandons the remaining items.
                    switch (item.IFT)
                    {
                        case ITEMFAILURETYPE.ALLOWFAIL_ALLENGINES:
                            continue;
                        case ITEMFAILURETYPE.ALLOWFAIL_MSSQL:
                            if (Utils.IsMSSQL())
                            {
                                continue;
                            }
                            else
                            {
                                goto default;
                            }
                        case ITEMFAILURETYPE.ALLOWFAIL_MYSQL:
                            if (Utils.IsMySQL())
                            {
                                continue;
                            }
                            else
                            {
                                goto default;
                            }
                        case ITEMFAILURETYPE.ALLOWFAIL_NOENGINES:
                        default:
                            Callbacks.LogEvent("Error executing command (" + i + "):\r\n" + item.SQL, System.Diagnostics.EventLogEntryType.Error);
                            throw;
                    }
                }
            }
        }
    }
}
