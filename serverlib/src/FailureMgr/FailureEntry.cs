using System;
using System.Linq;


namespace serverlib.FailureMgr
{
    /// <summary>
    /// Holds one kiosk's alert threshold, together with a copy of the fields of its fail type.
    /// </summary>
    public class FailureEntry
    {
        //-----------------
        //--  VARS
        //-----------------
        int _iFailAlertKioskID; //-- Primary Key (from Description Tables)
        int _iOccurCount;
        FailStatusType _eventNewStatus;

        //-- All the below are from Fail Type Object.  It's duplicated here
        //--	cause it MIGHT be useful to have some of these fields moved to the user
        //--	wihtout needing the entire Object.
        //--	The Fail Type Object relates to the database object "FailTypes"
        //------------------
        int _FailtypeID;    //-- From fail types table
        string _FailtypeDescShort;
        string _FailtypeDescFull;
        bool _FailHardOccur;
        int _FailOccurDefault;
        int _FailSortOrder;
        int _FailGroupID;

        //-----------------
        //--  CONSTRUCTORS
        //-----------------
        /// <summary>
        /// Initializes a new instance of the <see cref="FailureEntry"/> class.
        /// </summary>
        /// <param name="iFailAlertKioskID">The i fail alert kiosk ID.</param>
        public FailureEntry(int iFailAlertKioskID)
        {
            _iFailAlertKioskID = iFailAlertKioskID; //-- Primary Key (from Description Tables)

            _FailtypeDescShort = string.Empty;
            _FailtypeDescFull = string.Empty;
            _FailHardOccur = false;
        }

        //-----------------
        //--  PROPERTIES
        //-----------------
        /// <summary>
        /// Gets or sets the occur count.
        /// </summary>
        /// <value>The occur count.</value>
        public int OccurCount
        {
            get
            {
                return _iOccurCount;
            }
            set
            {
                // A hard-occur fail type has a fixed threshold. IsHardOccur must therefore be set
                // before OccurCount is assigned, and assigning it afterwards throws.
                if (!IsHardOccur)
                {
                    _iOccurCount = value;
                }
                else throw new InvalidOperationException("The failtype of '" + _FailtypeDescShort + "' does not allow threshold to be set.");
            }
        } //end OccurCount prop

        /// <summary>
        /// Gets the fail alert kiosk ID.
        /// </summary>
        /// <value>The fail alert kiosk ID.</value>
        public int FailAlertKioskID
        {
            get
            {
                return _iFailAlertKioskID;
            }
        } //end FailAlertKioskID prop

        /// <summary>
        /// Gets a value indicating whether this instance has override default.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has override default; otherwise, <c>false</c>.
        /// </value>
        public bool HasOverrideDefault
        {
            get
            {
                // Example: default 3 with count 5 gives true. A count left at its initial 0
                // against a nonzero default also reads as an override.
                return !(_FailOccurDefault == _iOccurCount);
            }
        } //-- end HasOverrideDefault prop

        //-------------------
        //-- If they wanna change the state, thats up to them
        //----
        //-- dont set the state , the state is what this alert's threshold must FALL below to be clear
        /// <summary>
        /// If this item had a status, it would be what the status expected of the
        /// thering event upon clear
        /// </summary>
        /// <value>The event new status.</value>
        public FailStatusType EventNewStatus
        {
            get { return _eventNewStatus; }
            set { _eventNewStatus = value; }
        } //end EventNewStatus property

        // Stuff from the fail type object
        /// <summary>
        /// Gets or sets the failtype ID.
        /// </summary>
        /// <value>The failtype ID.</value>
        public int FailtypeID
        {
            get
            {
                return _FailtypeID;
            }
            internal set
            {
                _FailtypeID = value;
            }
        }//end FailTypeID prop
        /// <summary>
        /// Gets or sets the failtype desc short.
        /// </summary>
        /// <value>The failtype desc short.</value>
        public string FailtypeDescShort
        {
            get
            {
                return _FailtypeDescShort;
            }
            internal set
            {
                _FailtypeDescShort = value;
            }
        }//-- end FailTypeDescShort
        /// <summary>
        /// Gets or sets the failtype desc full.
        /// </summary>
        /// <value>The failtype desc full.</value>
        public string FailtypeDescFull
        {
            get
            {
                return _FailtypeDescFull;
            }
            internal set
            {
                _FailtypeDescFull = value;
            }
        } //-- end FailTypeDescFull
        /// <summary>
        /// Gets or sets a value indicating whether [is hard occur].
        /// </summary>
        /// <value><c>true</c> if [is hard occur]; otherwise, <c>false</c>.</value>
        public bool IsHardOccur
        {
            get
            {
                return _FailHardOccur;
            }
            internal set
            {
                _FailHardOccur = value;
            }
        } //end IsHardOccur (FailHardOccur)
        /// <summary>
        /// Gets or sets the fail occur default.
        /// </summary>
        /// <value>The fail occur default.</value>
        public int FailOccurDefault
        {
            get
            {
                return _FailOccurDefault;
            }
            internal set
            {
                _FailOccurDefault = value;
            }
        } //end FailOccurDefault

        /// <summary>
        /// Gets or sets the fail sort order.
        /// </summary>
        /// <value>The fail sort order.</value>
        public int FailSortOrder
        {
            get
            {
                return _FailSortOrder;
            }
            internal set
            {
                _FailSortOrder = value;
            }
        } //end FailSortOrder

        /// <summary>
        /// Gets or sets the fail group ID.
        /// </summary>
        /// <value>The fail group ID.</value>
        public int FailGroupID
        {
            get
            {
                return _FailGroupID;
            }
            internal set
            {
                _FailGroupID = value;
            }
        }

        
    } //end class
}//end namespace serverlib.FailureMgr
