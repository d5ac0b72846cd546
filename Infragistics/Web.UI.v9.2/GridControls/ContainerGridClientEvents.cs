namespace Infragistics.Web.UI.GridControls
{
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Xml.Serialization;
    using Infragistics.Web.UI;
	using System.Security.Permissions;
	using System.ComponentModel.Design;
	using System.Security.Cryptography;
	
	using Infragistics.Web.UI.Misc;
	

	/// <summary>
	/// Represents a client event binding collection where the event and action
	/// can be customized.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// The ClientEvents class allows the developer to create a collection of
	/// client script that will be executed when certain grid events occur.
	/// </p>
	/// </remarks>
	public class ContainerGridClientEvents : GridClientEvents
	{
		#region Indexer Constants

        /// <summary>
        /// These indices follow the 13 event slots of GridClientEvents (0..12); 13 + 6 local events
        /// gives NumberOfProperties = 19, so a new event needs both counts raised.
        /// </summary>
        private const int PopulatingID  = 13;
		private const int PopulatedID = 14;
		private const int RowExpandingID = 15;
		private const int RowExpandedID = 16;
		private const int RowCollapsingID = 17;
		private const int RowCollapsedID = 18;

        // total number of events
		private const int NumberOfPropertiesLocal = 6;
		
		// Indexer constants
		protected const int NumberOfProperties		= 19;

		#endregion //Indexer Constants
		
		#region Event Names array

        /// <summary>
        /// The order must match the IDs above: name at position i is event 13 + i, since AddNames
        /// appends after the base names.
        /// </summary>
        private static string[] _namesLocal = new string[] {
            "Populating", "Populated",
			"RowExpanding", "RowExpanded",
			"RowCollapsing", "RowCollapsed"
        };
		#endregion //Event Names array

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public ContainerGridClientEvents( ContainerGrid owner, bool trackViewState ) : base( owner, trackViewState ) 
		{
			AddNames( _namesLocal );
		}
		#endregion //Constructor

        #region Properties

        #region Populating

        /// <summary>
        /// Gets or sets the client-side handler for the Populating event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsPopulating"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string Populating
        {
            get { return GetProperty( PopulatingID ); }
            set { SetProperty( PopulatingID, value ); }
        }

        #endregion //Populating

        #region Populated

        /// <summary>
        /// Gets or sets the client-side handler for the Populated event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsPopulated"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string Populated
        {
            get { return GetProperty( PopulatedID ); }
            set { SetProperty( PopulatedID, value ); }
        }

        #endregion //Populated

        #region RowExpanding

        /// <summary>
        /// Gets or sets the client-side handler for the RowExpanding event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsRowExpanding"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string RowExpanding
        {
            get { return GetProperty( RowExpandingID ); }
            set { SetProperty( RowExpandingID, value ); }
        }

        #endregion //RowExpanding

        #region RowExpanded

        /// <summary>
        /// Gets or sets the client-side handler for the RowExpanded event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsRowExpanded"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string RowExpanded
        {
            get { return GetProperty( RowExpandedID ); }
            set { SetProperty( RowExpandedID, value ); }
        }

        #endregion //RowExpanded

        #region RowCollapsing

        /// <summary>
        /// Gets or sets the client-side handler for the RowCollapsing event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsRowCollapsing"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string RowCollapsing
        {
            get { return GetProperty( RowCollapsingID ); }
            set { SetProperty( RowCollapsingID, value ); }
        }

        #endregion //RowCollapsing

        #region RowCollapsed

        /// <summary>
        /// Gets or sets the client-side handler for the RowCollapsed event.
        /// </summary>
		[
		LocalizedDescription("LD_CV_WHDGEventsRowCollapsed"),
        DefaultValue(""),
        NotifyParentProperty(true)
        ]
        public string RowCollapsed
        {
            get { return GetProperty( RowCollapsedID ); }
            set { SetProperty( RowCollapsedID, value ); }
		}

		#endregion //RowCollapsed

        /// <summary>
        /// Only Populating is promoted to a postback, and only when a main grid exists and
        /// InitialDataBindDepth is not negative; Async with AJAX on, a full postback otherwise.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            
			// Throws if Owner is not a ContainerGrid; MainGrid may be null and is checked below.
			WebHierarchicalDataGrid g = ((ContainerGrid)Owner).MainGrid;

			if (indexOfClientEventName == PopulatingID && g != null && g.InitialDataBindDepth >= 0)
			{
				if (g.EnableAjax)
				{
					return AutoPostBackFlag.Async;
				}
				return AutoPostBackFlag.On;
			}
			
			return base.PostBackAction(indexOfClientEventName);
		}

		#endregion //Properties
	}
}
