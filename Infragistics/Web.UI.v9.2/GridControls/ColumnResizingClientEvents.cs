using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Defines the client-side events on ColumnResize.
    /// </summary>
    
    public class ColumnResizingClientEvents : ClientEventsBase
    {
            #region Private
        /// <summary>
        /// Ids start at 1; the order of _namesLocal must follow them.
        /// </summary>
        private const int ColumnResizingID = 1;
        private const int ColumnResizeDraggingID = 2;
        private const int ColumnResizedID = 3;

        private const int NumberOfPropertiesLocal = 3;


        #region Member Variables

        private static string[] _namesLocal = new string[]{
			"ColumnResizing",
			"ColumnResizeDragging",
            "ColumnResized"
			};

        #endregion // Member Variables

        #region Base Class Overrides

            #region StateManagment
        /// <summary>
        /// Property count
        /// </summary>
        protected const int NumberOfProperties = 4;
        #endregion //StateManagment
        #endregion // Base Class Overrides

            #endregion // Private

            #region Public

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The control that owns this ClientEvent descendant.</param>
        /// <param name="trackViewState">Should this object track it's view state.</param>
public ColumnResizingClientEvents(WebDataGrid owner, bool trackViewState)
     : base(owner, trackViewState)
        {
            // The names must be registered before any property is used.
            this.AddNames(_namesLocal);
        }


        /// <summary>
        /// Event fires when the start drag operation occurs
        /// </summary>
		[DefaultValue("")]
        [LocalizedDescription("LD_CV_ColumnResizing")]
        [NotifyParentProperty(true)]
        public string ColumnResizing
        {
            get { return this.GetProperty(ColumnResizingID); }
            set { this.SetProperty(ColumnResizingID, value); }
        }

        /// <summary>
        /// Event fires while the resize indicator is dragged.
        /// </summary>
		[DefaultValue("")]
        [LocalizedDescription("LD_CV_ColumnResizeDragging")]
        [NotifyParentProperty(true)]
        public string ColumnResizeDragging
        {
            get { return this.GetProperty(ColumnResizeDraggingID); }
            set { this.SetProperty(ColumnResizeDraggingID, value); }
        }

		/// <summary>
		/// Event fires when the column is resized.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_ColumnResized")]
		[NotifyParentProperty(true)]
		public string ColumnResized
		{
			get { return this.GetProperty(ColumnResizedID); }
			set { this.SetProperty(ColumnResizedID, value); }
		}

        #endregion //Public
    }
}
