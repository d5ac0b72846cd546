/*
 * Declares six client event handler properties for the progress bar, on top of the Initialize
 * event inherited from ClientEventsBase. The base constructor registers "Initialize" at position
 * 0, and this constructor then appends the local names in order. Each ID constant is the position
 * of its name in that combined list. Getters and setters pass that ID to the base GetProperty and
 * SetProperty, which check the range, validate the value and store it under the event name.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;

namespace Infragistics.Web.UI.DisplayControls
{
    public class ProgressBarClientEvents : ClientEventsBase
    {
        /// <summary>
        /// These IDs start at 1 because position 0 is already taken by the base's Initialize entry.
        /// For example, Click is 3 because _namesLocal[2] lands at list index 3.
        /// </summary>
        private const int ProgressChangingID = 1;
        private const int ProgressChangedID = 2;
        private const int ClickID = 3;
        private const int MouseOutID = 4;
        private const int MouseOverID = 5;
        private const int DoubleClickID = 6;

        private const int NumberOfPropertiesLocal = 6;
        /// <summary>
        /// The base's single Initialize entry plus the six local names gives a total of 7.
        /// </summary>
        protected const int NumberOfProperties = 7;
        /// <summary>
        /// The order must follow the ID constants above. Reordering these names would make each
        /// property read and write another event's handler.
        /// </summary>
        private static String[] _namesLocal = {
						"ProgressChanging",
						"ProgressChanged",
						"Click",
                        "MouseOut",
                        "MouseOver",
						"DoubleClick"
					};

        protected internal ProgressBarClientEvents( WebProgressBar owner, bool trackViewState )
            : base( owner, trackViewState )
        {
            // The base constructor has already run, so these names are appended after
            // "Initialize".
            AddNames( _namesLocal );
        }

        /// <summary>
        /// The empty default matches the String.Empty fallback that the base GetProperty supplies.
        /// </summary>
        [
       DefaultValue( "" ),
       LocalizedDescription("LD_ProgressChanging"),
       NotifyParentProperty( true )
        ]
        public string ProgressChanging
        {
            get
            {
                return GetProperty( ProgressChangingID );
            }
            set
            {
                // The base trims the value and throws ArgumentException for spaces, quotes, commas
                // and similar characters. A null value fails at Trim.
                SetProperty( ProgressChangingID, value );
            }
        }

        [
        DefaultValue( "" ),
        LocalizedDescription("LD_ProgressChanged"),
        NotifyParentProperty( true )
        ]
        public string ProgressChanged
        {
            get
            {
                return GetProperty( ProgressChangedID );
            }
            set
            {
                SetProperty( ProgressChangedID, value );
            }
        }

        [
        DefaultValue( "" ),
        LocalizedDescription("LD_Click"),
        NotifyParentProperty( true )
       ]
        public string Click
        {
            get
            {
                return GetProperty( ClickID );
            }
            set
            {
                SetProperty( ClickID, value );
            }
        }

        [
        DefaultValue( "" ),
        LocalizedDescription("LD_MouseOut"),
        NotifyParentProperty( true )
       ]
        public string MouseOut
        {
            get
            {
                return GetProperty( MouseOutID );
            }
            set
            {
                SetProperty( MouseOutID, value );
            }
        }

        [
        NotifyParentProperty( true ),
        LocalizedDescription("LD_MouseOver"),
        DefaultValue("")
        ]
        public string MouseOver
        {
            get
            {
                return GetProperty( MouseOverID );
            }
            set
            {
                SetProperty( MouseOverID, value );
            }
        }

        [
        DefaultValue( "" ),
        LocalizedDescription("LD_DoubleClick"),
        NotifyParentProperty( true )
       ]
        public string DoubleClick
        {
            get
            {
                return GetProperty( DoubleClickID );
            }
            set
            {
                SetProperty( DoubleClickID, value );
            }
        }

    }

}
