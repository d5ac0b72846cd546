/*
 * Holds the client-side event handlers for the container grid, adding twelve populate, row,
 * grouped-row and grouped-column events to those of GridClientEvents. Each property reads and
 * writes a string through GetProperty and SetProperty, keyed by an integer id from 18 to 29. The
 * constructor registers the matching names from _namesLocal with the base. PostBackAction decides
 * whether firing an event on the client also posts back, and Populating is the only event it
 * handles specially.
 */
namespace Infragistics.Web.UI.GridControls
{
	using System.ComponentModel;

	using System.Drawing.Design;
	using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.GridControls;


    /// <summary>
    /// Represents a collection of client events for the Infragistics ContainerGrid
    /// </summary>
	public class ContainerGridClientEvents : GridClientEvents
    {
        #region Indexes

        /// <summary>
        /// The ids run consecutively from 18 to 29 in the same order as _namesLocal. A new event
        /// needs a new id, a name at the matching position, and a larger NumberOfPropertiesLocal.
        /// </summary>
        private const int PopulatingID = 18;
        private const int PopulatedID = 19;
        private const int RowExpandingID = 20;
        private const int RowExpandedID = 21;
        private const int RowCollapsingID = 22;
        private const int RowCollapsedID = 23;
        private const int GroupedRowExpandingID = 24;
        private const int GroupedRowExpandedID = 25;
        private const int GroupedRowCollapsingID = 26;
        private const int GroupedRowCollapsedID = 27;
        private const int GroupedColumnsChangingID = 28;
        private const int GroupedColumnsChangedID = 29;

		/// <summary>
		/// Equals both the number of id constants above and the number of entries in _namesLocal.
		/// </summary>
		private const int NumberOfPropertiesLocal = 12;

		/// <summary>
		/// Hides the base constant so that the total covers base and local events. Code inside
		/// GridClientEvents that reads NumberOfProperties still binds to the base value, because
		/// constants do not dispatch virtually.
		/// </summary>
		protected new const int NumberOfProperties = GridClientEvents.NumberOfProperties + NumberOfPropertiesLocal;
        #endregion // Indexes

        #region Constructor

        public ContainerGridClientEvents( ContainerGrid owner, bool trackViewState )
			: base(owner, trackViewState)
        {
			// The local event names are registered after the base constructor has run with the
			// owner and the view-state flag.
			AddNames( _namesLocal );
        }

        #endregion // Constructor

        #region Properties

        #region Populating

        /// <summary>
        /// An event that is fired before the Grid populates its child grids with data.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsPopulating")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs")]
		public string Populating
		{
			// The value is stored under PopulatingID, the one id PostBackAction treats specially.
			// The client handler receives a cancelable row event args object.
			get
			{
				return GetProperty( PopulatingID );
			}
			set
			{
				// The string is stored as given; DefaultValue marks the empty string as the unset
				// state for designer serialization.
				SetProperty( PopulatingID, value );
			}
		}

		#endregion // Populating

		#region Populated

        /// <summary>
        /// An event that is fired when the Grid populates its child grids with data.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsPopulated")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "row", "Infragistics.Web.UI.ContainerGridRow")]
		public string Populated
		{
			// This event is raised per row: the handler's second argument is the ContainerGridRow
			// itself, not an event args object.
			get
			{
				return GetProperty( PopulatedID );
			}
			set
			{
				SetProperty( PopulatedID, value );
			}
		}

		#endregion // Populated

		#region RowExpanding

        /// <summary>
        /// An event that is fired before Row is expanded.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsRowExpanding")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs")]
		public string RowExpanding
		{
			// RowExpanding and RowCollapsing pass cancelable args, so a client handler can stop
			// the change before it happens.
			get
			{
				return GetProperty( RowExpandingID );
			}
			set
			{
				SetProperty( RowExpandingID, value );
			}
		}

		#endregion // RowExpanding

		#region RowExpanded

        /// <summary>
        /// An event that is fired after Row is expanded.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsRowExpanded")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.ContainerGridRowEventArgs")]
		public string RowExpanded
		{
			// The after-the-fact pair, RowExpanded and RowCollapsed, pass plain
			// ContainerGridRowEventArgs with no cancel option.
			get
			{
				return GetProperty( RowExpandedID );
			}
			set
			{
				SetProperty( RowExpandedID, value );
			}
		}

		#endregion // RowExpanded

		#region RowCollapsing

        /// <summary>
        /// An event that is fired before Row is collapsed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsRowCollapsing")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelContainerGridRowEventArgs")]
		public string RowCollapsing
		{
			// Shares the cancelable args type of RowExpanding.
			get
			{
				return GetProperty( RowCollapsingID );
			}
			set
			{
				SetProperty( RowCollapsingID, value );
			}
		}

		#endregion // RowCollapsing

		#region RowCollapsed

        /// <summary>
        /// An event that is fired after Row is collapsed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsRowCollapsed")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.ContainerGridRowEventArgs")]
		public string RowCollapsed
		{
			// Shares the non-cancelable args type of RowExpanded.
			get
			{
				return GetProperty( RowCollapsedID );
			}
			set
			{
				SetProperty( RowCollapsedID, value );
			}
		}

		#endregion // RowCollapsed

		#region GroupedRowExpanding

        /// <summary>
        /// An event that is fired before a grouped row is expanded.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedRowExpanding")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedRowEventArgs")]
		public string GroupedRowExpanding
		{
			// The grouped-row events mirror the row events but use grouped-row args types:
			// cancelable for the -ing pair and plain for the -ed pair.
			get
			{
				return GetProperty( GroupedRowExpandingID );
			}
			set
			{
				SetProperty( GroupedRowExpandingID, value );
			}
		}

		#endregion // GroupedRowExpanding

		#region GroupedRowExpanded

        /// <summary>
        /// An event that is fired after a grouped row is expanded.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedRowExpanded")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedRowEventArgs")]
		public string GroupedRowExpanded
		{
			// Plain GroupedRowEventArgs, as for GroupedRowCollapsed.
			get
			{
				return GetProperty( GroupedRowExpandedID );
			}
			set
			{
				SetProperty( GroupedRowExpandedID, value );
			}
		}

		#endregion // GroupedRowExpanded

		#region GroupedRowCollapsing

        /// <summary>
        /// An event that is fired before a grouped row is collapsed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedRowCollapsing")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedRowEventArgs")]
		public string GroupedRowCollapsing
		{
			// Cancelable, like GroupedRowExpanding.
			get
			{
				return GetProperty( GroupedRowCollapsingID );
			}
			set
			{
				SetProperty( GroupedRowCollapsingID, value );
			}
		}

		#endregion // GroupedRowCollapsing

		#region GroupedRowCollapsed

        /// <summary>
        /// An event that is fired after a grouped row is collapsed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedRowCollapsed")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedRowEventArgs")]
		public string GroupedRowCollapsed
		{
			// Plain args, matching GroupedRowExpanded.
			get
			{
				return GetProperty( GroupedRowCollapsedID );
			}
			set
			{
				SetProperty( GroupedRowCollapsedID, value );
			}
		}

		#endregion // GroupedRowCollapsed

		#region GroupedColumnsChanging

        /// <summary>
        /// An event that is fired before the set of grouped columns is changed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedColumnsChanging")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.CancelGroupedColumnsEventArgs")]
		public string GroupedColumnsChanging
		{
			// This pair concerns the set of grouped columns rather than a single row; the -ing
			// handler receives cancelable args.
			get
			{
				return GetProperty( GroupedColumnsChangingID );
			}
			set
			{
				SetProperty( GroupedColumnsChangingID, value );
			}
		}

		#endregion // GroupedColumnsChanging

		#region GroupedColumnsChanged

        /// <summary>
        /// An event that is fired after the set of grouped columns is changed.
        /// </summary>
        [LocalizedDescription("LD_CV_WHDGEventsGroupedColumnsChanged")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[SwitchToDesignView(true)]

		[ClientSideEventArguments("sender", "Infragistics.Web.UI.ContainerGrid", "eventArgs", "Infragistics.Web.UI.GroupedColumnsEventArgs")]
		public string GroupedColumnsChanged
		{
			// Raised after the grouped-column set has changed, with non-cancelable args.
			get
			{
				return GetProperty( GroupedColumnsChangedID );
			}
			set
			{
				SetProperty( GroupedColumnsChangedID, value );
			}
		}

		#endregion // GroupedColumnsChanged

		#endregion // Properties

		#region Base Class Overrides

		/// <summary>
		/// Populating posts back only when a main grid exists and its InitialDataBindDepth is 0 or
		/// more; the grid's EnableAjax then chooses an async callback over a full postback. For
		/// example, depth 1 with EnableAjax true gives Async, and depth 1 with EnableAjax false
		/// gives On. Depth -1, any other event id, or a missing main grid defers to the base rules.
		/// </summary>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// Owner is cast to ContainerGrid without a check, matching the constructor, which only
			// accepts a ContainerGrid owner.
			WebHierarchicalDataGrid g = ((ContainerGrid)this.Owner).MainGrid;
			if (indexOfClientEventName == PopulatingID && g != null && g.InitialDataBindDepth >= 0)
			{
				if (g.EnableAjax)
					return AutoPostBackFlag.Async;

				return AutoPostBackFlag.On;
			}

			return base.PostBackAction( indexOfClientEventName );
		}

		#endregion // Base Class Overrides

		#region Static Arrays

		/// <summary>
		/// Names appear in the order of ids 18 to 29; keep each name at the position of its id
		/// constant when editing either list.
		/// </summary>
		private static string[] _namesLocal = new string[]
		{
			"Populating",
			"Populated",
			"RowExpanding",
			"RowExpanded",
			"RowCollapsing",
			"RowCollapsed",
			"GroupedRowExpanding",
			"GroupedRowExpanded",
			"GroupedRowCollapsing",
			"GroupedRowCollapsed",
			"GroupedColumnsChanging",
			"GroupedColumnsChanged"
		};

		#endregion // Static Arrays
    }
}
