using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Defines the client-side events on ColumnMoving.
    /// </summary>
    
    
    public class ColumnMovingClientEvents : ClientEventsBase
    {
            #region Private

        /// <summary>
        /// Local event ids start at 1. The order of the names in _namesLocal must follow these ids,
        /// since AddNames maps the names by position.
        /// </summary>
        private const int HeaderDragStartID = 1;
        private const int HeaderMoveID = 2;
        private const int HeaderDroppedID = 3;
        private const int HeaderDragEndID = 4;

        private const int NumberOfPropertiesLocal = 4;

        #region Member Variables

        


        /// <summary>
        /// Static and shared by all instances. The order is HeaderDragStart, HeaderMove,
        /// HeaderDropped, HeaderDragEnd.
        /// </summary>
        private static string[] _namesLocal = new string[]{
			"HeaderDragStart",
			"HeaderMove",
			"HeaderDropped", 
            "HeaderDragEnd"
            };

        #endregion // Member Variables

        #region Base Class Overrides

            #region StateManagment
        /// <summary>
        /// One more than the four local events, which counts the slot used by the base class.
        /// </summary>
        protected const int NumberOfProperties = 5;
        #endregion //StateManagment

        #endregion // Base Class Overrides
            #endregion // Private

            #region Public

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The control that owns this ClientEvent descendant.</param>
        /// <param name="trackViewState">Should this object track it's view state.</param>
        public ColumnMovingClientEvents(WebDataGrid owner, bool trackViewState) : base(owner, trackViewState)
        {
            // The names must be registered before any property is read or set by id.
            this.AddNames( _namesLocal);
        }

        /// <summary>
        /// Event fires when the start drag operation occurs
        /// </summary>
        [LocalizedDescription("LD_CV_HeaderDragStart")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]    // VS Properties Window
        public string HeaderDragStart
        {
            // The value is the name of the client-side handler function; it is empty when none is
            // set.
            get { return this.GetProperty(HeaderDragStartID); }
            set { this.SetProperty(HeaderDragStartID, value); }
        }

        /// <summary>
        /// Event fires when the user moves the mouse during drag
        /// </summary>
        [LocalizedDescription("LD_CV_HeaderMove")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]    // VS Properties Window
        public string HeaderMove
        {
            get { return this.GetProperty(HeaderMoveID); }
            set { this.SetProperty(HeaderMoveID, value); }
        }

        /// <summary>
        /// Event fires when the drop operation occurs.
        /// </summary>
        [LocalizedDescription("LD_CV_HeaderDropped")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]    // VS Properties Window
        public string HeaderDropped
        {
            get { return this.GetProperty(HeaderDroppedID); }
            set { this.SetProperty(HeaderDroppedID, value); }
        }

        /// <summary>
        /// Event fires when the drag operation ends.
        /// </summary>
        [LocalizedDescription("LD_CV_HeaderDragEnd")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]    // VS Properties Window
        public string HeaderDragEnd
        {
            get { return this.GetProperty(HeaderDragEndID); }
            set { this.SetProperty(HeaderDragEndID, value); }
        }
        #endregion //Public
    }
}
