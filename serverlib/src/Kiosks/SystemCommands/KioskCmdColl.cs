using System;
using System.Data;
using System.Collections;

namespace serverlib.Kiosks.SystemCommands
{
    /// <summary>
    /// Contains a single Kiosk Command item.
    /// </summary>
    public class KioskCmdItem
    {
        private int _syscmd_id;
        private int _kiosk_id;
        private DateTime _exec_dt;
        private DateTime _down_dt;
        /// <summary>
        /// A nonzero value marks an item already stored. RemoveAt uses it to decide whether to
        /// queue a delete.
        /// </summary>
        private int _kiosksyscmd_id;
        private string _desc;

        internal int KioskSyscmdId
        { get { return _kiosksyscmd_id; } set { _kiosksyscmd_id = value; } }
        /// <summary>
        /// The ID of the command to be executed.
        /// </summary>
        public int CmdId
        { get { return _syscmd_id; } set { _syscmd_id = value; } }
        internal int KioskId
        { get { return _kiosk_id; } set { _kiosk_id = value; } }
        /// <summary>
        /// The date and time (local) when the command should be executed.
        /// </summary>
        public DateTime ExecuteAfter
        { get { return _exec_dt; } set { _exec_dt = value; } }
        /// <summary>
        /// The date and time (local) that the kiosk downloaded the command.
        /// </summary>
        public DateTime DownloadedAt
        { get { return _down_dt; } internal set { _down_dt = value; } }
        /// <summary>
        /// The description of the command.
        /// </summary>
        public string Description
        { get { return _desc; } internal set { _desc = value; } }

        /// <summary>
        /// Initializes a new instance of the KioskCmdItem class.
        /// </summary>
        public KioskCmdItem() { }
    } // END class KioskCmdItem

    /// <summary>
    /// Contains a collection of pending KioskCmdItem objects.
    /// </summary>
    public partial class KioskCmdCollection
    {
        private ArrayList _collection;
        private ArrayList _deleted;

        private int _KioskId;

        Exception myexc;

        /// <summary>
        /// Created per instance during field initialisation, before the constructor body runs.
        /// </summary>
        System.Data.Odbc.OdbcConnection dbConn = serverlib.Database.UtilityFunctions.GetDBConnection();

        /// <summary>
        /// Initializes a new instance of the KioskCmdCollection class.
        /// </summary>
        /// <param name="KioskId">The KioskId to load.</param>
        public KioskCmdCollection(int KioskId)
        {
            _collection = new ArrayList();
            _deleted = new ArrayList();
            _KioskId = KioskId;

            Load(KioskId);
        }

        /// <summary>
        /// Finalizes the current instance of KioskCmdCollection.
        /// </summary>
        ~KioskCmdCollection()
        {
            _collection.Clear();
            _collection = null;
            _deleted.Clear();
            _deleted = null;
        }

        /// <summary>
        /// Returns the number of items in the collection.
        /// </summary>
        public int Count { get { return _collection.Count; } }

        /// <summary>
        /// Returns a KioskCmdItem element from the collection.
        /// </summary>
        /// <param name="index">The index to return from.</param>
        /// <returns>The KioskCmdItem element, if successful.</returns>
        public KioskCmdItem this[int index] { get { return (KioskCmdItem)_collection[index]; } }

        /// <summary>
        /// Adds a KioskCmdItem object to the collection.
        /// </summary>
        /// <param name="newItem">The KioskCmdItem to add.</param>
        /// <returns>The index of the item, if successful; otherwise -1.</returns>
        public int Add(KioskCmdItem newItem)
        {
            // The item's KioskId is overwritten with this collection's. KioskCmdItem does not
            // override Equals, so IndexOf finds only the same instance, and an identical copy is
            // appended.
            newItem.KioskId = this._KioskId;
            int index = _collection.IndexOf(newItem);
            if (index > -1) return index;
            return _collection.Add(newItem);
        }

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        public void RemoveAt(int index)
        {
            // Only items already stored are remembered for deletion. New items just leave the
            // list.
            if (((KioskCmdItem)_collection[index]).KioskSyscmdId != 0) _deleted.Add((KioskCmdItem)_collection[index]);
            _collection.RemoveAt(index);
        }

        public DataTable getPendingCommandsDT()
        {
            // Builds a detached snapshot whose column names match the item properties. Unset dates
            // appear as DateTime.MinValue, not DBNull.
            DataTable myDT = new DataTable("KioskCmdCollection");
            DataRow myDR = null;
            KioskCmdItem myCmd = null;

            myDT.Columns.Add("CmdId", typeof(int));
            myDT.Columns.Add("Description", typeof(string));
            myDT.Columns.Add("ExecuteAfter", typeof(DateTime));
            myDT.Columns.Add("DownloadedAt", typeof(DateTime));

            for (int i = 0; i < _collection.Count; i++)
            {
                myDR = myDT.NewRow();
                myCmd = (KioskCmdItem)_collection[i];

                myDR["CmdId"] = myCmd.CmdId;
                myDR["Description"] = myCmd.Description;
                myDR["ExecuteAfter"] = myCmd.ExecuteAfter;
                myDR["DownloadedAt"] = myCmd.DownloadedAt;

                myDT.Rows.Add(myDR);
                myDR = null;
            } // END for

            return myDT;
        }
    } // END class KioskCmdCollection
} // END namespace serverlib.Kiosks.SystemCommands
