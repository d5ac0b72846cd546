using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Collections;
using System.Drawing.Design;
using Infragistics.Web.UI.Design;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// This class encapsulates all the settings that are used to display data in an intelligent and effective.
    /// </summary>
    public class Band : ObjectBase, IBand, ICollectionObject
    {
        #region Private Members

        #region Constants

        private const string KEY_KEY = "B0";
        private const string ALT_ITEM_CSS_KEY = "B1";
        private const string FOOTER_CAPTION_CSS_KEY = "B2";
        private const string HEADER_CAPTION_CSS_KEY = "B3";
        private const string ITEM_CSS_KEY = "B4";
        private const string CELL_SPACING_KEY = "B5";
        private const string SHOW_FOOTER_KEY = "B6";
        private const string SHOW_HEADER_KEY = "B7";
        private const string DATA_MEMBER_KEY = "B8";
        private const string EXPANDABLE_AREA_CSS_KEY = "B9";
        private const string WIDTH_KEY = "B10";
        private const string EXPANSION_COLUMN_CSS_KEY = "B11";
        private const string DEFAULT_COLUMN_WIDTH_KEY = "B12";
        private const string DATA_KEY_FIELDS_KEY = "B13";
        private const string HEIGHT_KEY = "B14";
        private const string AUTOGENERATECOLUMNS_KEY = "B15";

        #endregion //Constants

        private BandCollection _ownerCollection;
		private BandCollection _bands;
		private BandBehaviors _behaviors;
		private GridFieldCollection _columnsCollection;
		private WebHierarchicalDataGrid _owner;
		private GridBehaviorsImageButton _expandButton;
		private GridBehaviorsImageButton _collapseButton;
		private bool _isSelfReference;
		private GroupingSettings _groupingSettings;
		private DataGridAutoPostBackFlags _autoPostBackFlags;

		#region Events

		internal static readonly object EventColumnMovedID = new object();
		internal static readonly object EventColumnResizedID = new object();
		internal static readonly object EventRowUpdatingID = new object();
		internal static readonly object EventRowUpdatedID = new object();
		internal static readonly object EventRowDeletingID = new object();
		internal static readonly object EventRowDeletedID = new object();
		internal static readonly object EventRowAddingID = new object();
		internal static readonly object EventRowAddedID = new object();
		internal static readonly object EventCalculateCustomSummaryID = new object();
		internal static readonly object EventCalculateSummaryID = new object();
		internal static readonly object EventSummaryCalculatedID = new object();
		internal static readonly object EventDataFilteringID = new object();
		internal static readonly object EventDataFilteredID = new object();
		internal static readonly object EventPageChangedID = new object();
		internal static readonly object EventColumnSortedID = new object();

		private System.ComponentModel.EventHandlerList _events;
		private GridBehaviorEvents.RegisterScriptsHandler _registerScripts;

		/// <summary>
		/// Event value when ColumnMoved behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_E_ColumnMoved")]
		[GridBehavior(typeof(ColumnMoving))]
		[DisplayName("ColumnMoving.ColumnMoved")]
		public event ColumnMovedEventHandler ColumnMoved
		{
			// Handlers are stored in this band's own list under a fixed key, not in a field, so
			// events without subscribers cost nothing.
			add { BehaviorEvents.AddHandler(EventColumnMovedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventColumnMovedID, value); }
		}

		/// <summary>
		/// Event value when ColumnResizing behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_E_ColumnResized")]
		[GridBehavior(typeof(ColumnResizing))]
		[DisplayName("ColumnResizing.ColumnResized")]
		public event ColumnResizedEventHandler ColumnResized
		{
			add { BehaviorEvents.AddHandler(EventColumnResizedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventColumnResizedID, value); }
		}


		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_Updating_E_RowUpdating")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowUpdating")]
		public event RowUpdatingHandler RowUpdating
		{
			add { BehaviorEvents.AddHandler(EventRowUpdatingID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowUpdatingID, value); }
		}

		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_Updating_E_RowUpdated")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowUpdated")]
		public event RowUpdatedHandler RowUpdated
		{
			add { BehaviorEvents.AddHandler(EventRowUpdatedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowUpdatedID, value); }
		}

		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_Deleting_E_RowDeleting")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowsDeleting")]
		public event RowDeletingHandler RowsDeleting
		{
			add { BehaviorEvents.AddHandler(EventRowDeletingID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowDeletingID, value); }
		}

		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_Deleting_E_RowDeleted")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowDeleted")]
		public event RowDeletedHandler RowDeleted
		{
			add { BehaviorEvents.AddHandler(EventRowDeletedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowDeletedID, value); }
		}

		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_AddNewRow_E_RowAdding")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowAdding")]
		public event RowAddingHandler RowAdding
		{
			add { BehaviorEvents.AddHandler(EventRowAddingID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowAddingID, value); }
		}

		/// <summary>
		/// Event value when EditingCore behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_AddNewRow_E_RowAdded")]
		[GridBehavior(typeof(EditingCore))]
		[DisplayName("EditingCore.RowAdded")]
		public event RowAddedHandler RowAdded
		{
			add { BehaviorEvents.AddHandler(EventRowAddedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventRowAddedID, value); }
		}

		/// <summary>
		/// CalculateCustomSummary event for the Band
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_E_CalculateCustomSummary")]
		[GridBehavior(typeof(SummaryRow))]
		[DisplayName("SummaryRow.CalculateCustomSummary")]
		public event CalculateCustomSummaryHandler CalculateCustomSummary
		{
			add { BehaviorEvents.AddHandler(EventCalculateCustomSummaryID, value); }
			remove { BehaviorEvents.RemoveHandler(EventCalculateCustomSummaryID, value); }
		}

		/// <summary>
		/// 	CalculateSummary event for the Band
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_E_CalculateSummary")]
		[GridBehavior(typeof(SummaryRow))]
		[DisplayName("SummaryRow.CalculateSummary")]
		public event CalculateCustomSummaryHandler CalculateSummary
		{
			add { BehaviorEvents.AddHandler(EventCalculateSummaryID, value); }
			remove { BehaviorEvents.RemoveHandler(EventCalculateSummaryID, value); }
		}

		/// <summary>
		/// SummaryCalculated event for the Band
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_E_SummaryCalculated")]
		[GridBehavior(typeof(SummaryRow))]
		[DisplayName("SummaryRow.SummaryCalculated")]
		public event SummaryCalculatedHandler SummaryCalculated
		{
			add { BehaviorEvents.AddHandler(EventSummaryCalculatedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventSummaryCalculatedID, value); }
		}

		/// <summary>
		/// Event value when Filtering behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_E_DataFiltering")]
		[GridBehavior(typeof(Filtering))]
		[DisplayName("Filtering.DataFiltering")]
		public event DataFilteringHandler DataFiltering
		{
			add { BehaviorEvents.AddHandler(EventDataFilteringID, value); }
			remove { BehaviorEvents.RemoveHandler(EventDataFilteringID, value); }
		}

		/// <summary>
		/// Event value when Filtering behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_E_DataFiltered")]
		[GridBehavior(typeof(Filtering))]
		[DisplayName("Filtering.DataFiltered")]
		public event DataFilteredHandler DataFiltered
		{
			add { BehaviorEvents.AddHandler(EventDataFilteredID, value); }
			remove { BehaviorEvents.RemoveHandler(EventDataFilteredID, value); }
		}

		/// <summary>
		/// Event value when paging behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_E_PageIndexChanged")]
		[GridBehavior(typeof(Paging))]
		[DisplayName("Paging.PageIndexChanged")]
		public event PageIndexChangedHandler PageIndexChanged
		{
			add { BehaviorEvents.AddHandler(EventPageChangedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventPageChangedID, value); }
		}

		#region ColumnSorted event

		/// <summary>
		/// Event value when Sorting behavior is enabled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WDG_E_ColumnSorted")]
		[GridBehavior(typeof(Sorting))]
		[DisplayName("Sorting.ColumnSorted")]
		public event ColumnSortedHandler ColumnSorted
		{
			add { BehaviorEvents.AddHandler(EventColumnSortedID, value); }
			remove { BehaviorEvents.RemoveHandler(EventColumnSortedID, value); }
		}

		#endregion //ColumnSorted event

		#endregion //Events

		#endregion //Private Members

		#region Public Properties

		internal WebHierarchicalDataGrid Owner
		{
			get { return OwnerInternal; }
		}

		private WebHierarchicalDataGrid OwnerInternal
		{
			get
			{
				// The grid is resolved lazily from the owner collection and cached; once cached it
				// is not re-read, even if the band later moves to another collection.
				if (_owner == null && _ownerCollection != null)
				{
					_owner = _ownerCollection.ControlMain as WebHierarchicalDataGrid;
				}
				return _owner;
			}
			set
			{
				// The button rebuild runs only on the first move from no owner to an owner, so
				// buttons made before the band joined a grid pick up the grid's RunBot and its
				// images. Setting the owner again, or to null, does not rebuild them.
				bool ifJustSetInternalOwner = false;
				if (_owner == null && value != null)
				{
					ifJustSetInternalOwner = true;
				}

				_owner = value;

				if (ifJustSetInternalOwner)
				{
					// A child collection created while the band had no owner was built with a null
					// grid, so it is given the grid now; a collection that already has one is left
					// as it is.
					if (_bands != null && Bands.ControlMain == null)
					{
						Bands.ControlMain = Owner;
					}

					ReInitializeBehaviorButtons();
				}
			}
		}

		/// <summary>
		/// Only buttons that already exist are rebuilt, which keeps buttons that were never
		/// accessed lazy. Rebuilding keeps their alt text and image URLs and swaps in the current
		/// owner's RunBot.
		/// </summary>
		internal void ReInitializeBehaviorButtons()
		{
			if (_expandButton != null)
			{
				InitializeExpandButton();
			}
			if (_collapseButton != null)
			{
				InitializeCollapseButton();
			}
			if (GroupingSettings.HasRemoveButton)
			{
				GroupingSettings.InitializeRemoveButton();
			}
		}

		/// <summary>
		/// Gets or sets custom text that is associated with the band. This property is provided for use at design time and should not be set or used in code at run time. This property is typically used by the designer to maintain extra information about the band.
		/// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WHDG_P_Key")]
		[DefaultValue("")]
		public string Key
		{
			get { return GetValue<string>(KEY_KEY, string.Empty); }
			set { SetValue(KEY_KEY, value); }
		}

		/// <summary>
		/// Gets or sets the list of one or more sub-lists within a ADO.NET data source to display.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_HDBCM_P_DataMember")]
		[DefaultValue("")]
		public string DataMember
		{
			get { return GetValue<string>(DATA_MEMBER_KEY, string.Empty); }
			set { SetValue(DATA_MEMBER_KEY, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the column name to use as the primary key. 
		/// This string will be in reference to the data structure that you are binding to. 
		/// In the case of an ADO.NET data structure, this will simply be the column name. 
		/// For an object data structure, can be a comma separated collection of properties.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WDG_P_DataKeyFields")]
		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.Design.BandSchemaDropDownUITypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public virtual string DataKeyFields
		{
			get { return GetValue<string>(DATA_KEY_FIELDS_KEY, string.Empty); }
			set { SetValue(DATA_KEY_FIELDS_KEY, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a band is an IsSelfReference band.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WHDG_P_IsSelfReference")]
		[DefaultValue(false)]
		public virtual bool IsSelfReference
		{
			get { return _isSelfReference; }
			set { _isSelfReference = value; }
		}


		/// <summary>
		/// The AutoGenerateColumns allow you to automatically generate UnboundField Columns based off of the grid's DataSource when it's DataBind method is called. Each UnboundFieldscolumn's DataFieldName is set to the DataSource's field name.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WDG_P_AutoGenerateColumns")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public virtual bool AutoGenerateColumns
		{
			get { return GetValue<bool>(AUTOGENERATECOLUMNS_KEY, true); }
			set { SetValue(AUTOGENERATECOLUMNS_KEY, value); }
		}

		/// <summary>
		/// Gets the <see cref="BandCollection"/> that contain the object collection to which the current band object belongs.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BandCollection OwnerCollection
        {
            get { return _ownerCollection; }
        }

		/// <summary>
		/// Gets the <see cref="BandCollection"/> that are displayed in the child bands.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
        public BandCollection Bands
        {
            get
            {
                // Created on first access. If view state is already being tracked, the new
                // collection must track too, or changes made after this point would not be saved.
                if (_bands == null)
                {
					_bands = new BandCollection();
					// The collection is linked to the grid and to this band as its parent; the
					// grid may still be null here and is filled in later by the owner setter.
					_bands.InitializeReferences(Owner, this);

					if (IsTrackingViewState)
					{
						((IStateManager)_bands).TrackViewState();
					}
                }

                return _bands;
			}
		}

		///<summary>
		/// Gets a value indicating if the Bands has been created.
		///</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasBands
		{
            get 
            {
                return _bands != null; 
            }
		}

		/// <summary>
		/// An image for a grid's expansion indicators. The settings will be inherited from the grid unless it is explicitly set.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WHDG_P_ExpandButton")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridBehaviorsImageButton ExpandButton
		{
			get
			{
				if (_expandButton == null)
				{
					InitializeExpandButton();
				}
				return _expandButton;
			}
		}

		private void InitializeExpandButton()
		{
			// With no grid yet, the button gets a RunBot made from a null owner;
			// ReInitializeBehaviorButtons replaces it once the band is attached.
			if (Owner == null)
			{
				_expandButton = new GridBehaviorsImageButton(new RunBot(Owner), "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
			}
			else
			{
				GridBehaviorsImageButton newButton = new GridBehaviorsImageButton(Owner.RunBot, "", SR.GetString("LD_WHDG_ExpandBtnToolTip"));
				// The band's own images win over the grid's, so values already set on this band
				// survive a rebuild. The grid's images are copied only when this band had no
				// button yet.
				if (_expandButton != null)
				{
					newButton.AltText = _expandButton.AltText;
					newButton.ImageUrl = _expandButton.ImageUrl;
					newButton.HoverImageUrl = _expandButton.HoverImageUrl;
					newButton.PressedImageUrl = _expandButton.PressedImageUrl;
				}
				else if (Owner.HasExpandButton)
				{
					newButton.AltText = Owner.ExpandButton.AltText;
					newButton.ImageUrl = Owner.ExpandButton.ImageUrl;
					newButton.HoverImageUrl = Owner.ExpandButton.HoverImageUrl;
					newButton.PressedImageUrl = Owner.ExpandButton.PressedImageUrl;
				}
				_expandButton = newButton;
			}

            // Default image names are applied after any copy; the copied URLs come first so
            // defaults do not replace settings carried over.
            _expandButton.SetupDefaultImages("ighg_Expand.gif", "ighg_ExpandHover.gif", "ighg_ExpandPressed.gif");
		}

		/// <summary>
		/// An image for a grid's collapsing indicators. The settings will be inherited from the grid unless it is explicitly set.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WHDG_P_CollapseButton")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridBehaviorsImageButton CollapseButton
		{
			get 
			{ 
				if (_collapseButton == null)
				{
					InitializeCollapseButton();
				}
				return _collapseButton; 
			}
		}

		private void InitializeCollapseButton()
		{
			// Same fallback as the expand button: a null-owner RunBot until the band has a grid.
			if (Owner == null)
			{
				_collapseButton = new GridBehaviorsImageButton(new RunBot(Owner), "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
			}
			else
			{
				GridBehaviorsImageButton newButton = new GridBehaviorsImageButton(Owner.RunBot, "", SR.GetString("LD_WHDG_CollapseBtnToolTip"));
				// Existing collapse settings are kept ahead of the grid's, matching the expand
				// button rules.
				if (_collapseButton != null)
				{
					newButton.AltText = _collapseButton.AltText;
					newButton.ImageUrl = _collapseButton.ImageUrl;
					newButton.HoverImageUrl = _collapseButton.HoverImageUrl;
					newButton.PressedImageUrl = _collapseButton.PressedImageUrl;
				}
				else if (Owner.HasCollapseButton)
				{
					newButton.AltText = Owner.CollapseButton.AltText;
					newButton.ImageUrl = Owner.CollapseButton.ImageUrl;
					newButton.HoverImageUrl = Owner.CollapseButton.HoverImageUrl;
					newButton.PressedImageUrl = Owner.CollapseButton.PressedImageUrl;
				}
				_collapseButton = newButton;
			}
            _collapseButton.SetupDefaultImages("ighg_Collapse.gif", "ighg_CollapseHover.gif", "ighg_CollapsePressed.gif");
		}

		/// <summary>
		/// GroupingSettings holder. Provide the settings for the appearance and behavior for a grouping.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GroupingSettings GroupingSettings
		{
			get
			{
				if (_groupingSettings == null)
				{
					// Tracking is started for the same reason as for child bands: settings made
					// after creation must reach view state.
					_groupingSettings = new GroupingSettings(this);

					if (IsTrackingViewState)
					{
						((IStateManager)_groupingSettings).TrackViewState();
					}
				}

				return _groupingSettings;
			}
		}


        #region PROPERTIES IN DEFAULT CATEGORY

        # region Appearance

        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class that is applied to alternating data rows within the band.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_AltItemCssClass")]
        [DefaultValue("")]
        public string AltItemCssClass
        {
            get
            {
                // Unset style values fall back to the grid's setting, so a band inherits until it
                // is given its own value. Setting an empty string still counts as set and stops
                // the inheritance.
                if (!HasValue(ALT_ITEM_CSS_KEY) && Owner != null)
                {
                    return Owner.AltItemCssClass;
                }
                return GetValue<string>(ALT_ITEM_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(ALT_ITEM_CSS_KEY, value);
            }
        }


        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class that is applied to band footers.  "band caption"
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_FooterCssClass")]
        [DefaultValue("")]
        public string FooterCaptionCssClass
        {
            get
            {
                if (!HasValue(FOOTER_CAPTION_CSS_KEY) && Owner != null)
                {
                    return Owner.FooterCaptionCssClass;
                }
                return GetValue<string>(FOOTER_CAPTION_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(FOOTER_CAPTION_CSS_KEY, value);
            }
        }


        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class that is applied to band headers.  "band caption"
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_HeaderCssClass")]
        [DefaultValue("")]
        public string HeaderCaptionCssClass
        {
            get
            {
                if (!HasValue(HEADER_CAPTION_CSS_KEY) && Owner != null)
                {
                    return Owner.HeaderCaptionCssClass;
                }
                return GetValue<string>(HEADER_CAPTION_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(HEADER_CAPTION_CSS_KEY, value);
            }
        }


        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class that is applied to data rows within the band.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_ItemCssClass")]
        [DefaultValue("")]
        public string ItemCssClass
        {
            get
            {
                if (!HasValue(ITEM_CSS_KEY) && Owner != null)
                {
                    return Owner.ItemCssClass;
                }
                return GetValue<string>(ITEM_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(ITEM_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Gets or sets the CSS class applied to cell of the expansion column 
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_ExpandableAreaCssClass")]
        [DefaultValue("")]
        public string ExpandableAreaCssClass
        {
            get
            {
                if (!HasValue(EXPANDABLE_AREA_CSS_KEY) && Owner != null)
                {
                    return Owner.ExpandableAreaCssClass;
                }
                return GetValue<string>(EXPANDABLE_AREA_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(EXPANDABLE_AREA_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Property determineing what class will be applied to the cells in the expansion column
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WHDG_P_ExpansionColumnCss")]
        [DefaultValue("")]
        public string ExpansionColumnCss
        {
            get
            {
                if (!HasValue(EXPANSION_COLUMN_CSS_KEY) && Owner != null)
                {
                    return Owner.ExpansionColumnCss;
                }
                return GetValue<string>(EXPANSION_COLUMN_CSS_KEY, string.Empty);
            }
            set 
            { 
                SetValue(EXPANSION_COLUMN_CSS_KEY, value);
            }
        }

        /// <summary>
        /// Determines the thickness of a cell's 3D border.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_WDG_P_CellSpacing")]
        [DefaultValue(0)]
        public int CellSpacing
        {
            get
            {
                // An unset spacing inherits the grid's value; the 0 default applies only when the
                // band has no grid.
                if (!HasValue(CELL_SPACING_KEY) && Owner != null)
                {
                    return Owner.CellSpacing;
                }
                return GetValue<int>(CELL_SPACING_KEY, 0);
            }
            set 
            {this.SetValue(CELL_SPACING_KEY, value); }
        }

			#endregion //Appearance


			#region Layout

		/// <summary>
		/// The ShowFooter property determines whether or not footers are displayed for the band, and all columns inside it.
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_Band_P_ShowFooter")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ShowFooter
		{
			get
			{
				// Once the value is set the grid's ShowFooter no longer applies to this band.
				if (!HasValue(SHOW_FOOTER_KEY) && Owner != null)
				{
					return Owner.ShowFooter;
				}
				return GetValue<bool>(SHOW_FOOTER_KEY, false);
			}
			set
			{
				this.SetValue(SHOW_FOOTER_KEY, value);
				// The grid is told of the change so its behaviors can react; without a grid only
				// the stored value changes.
				if (Owner != null) Owner.BehaviorEvents.OnShowFooterChanged(this);
			}
		}


		/// <summary>
		/// The ShowHeader property determines whether or not headers are displayed for the band, and all columns inside it.
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_Band_P_ShowHeader")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowHeader
		{
			get
			{
				if (!HasValue(SHOW_HEADER_KEY) && Owner != null)
				{
					return Owner.ShowHeader;
				}
				return GetValue<bool>(SHOW_HEADER_KEY, true);
			}
			set
			{
				this.SetValue(SHOW_HEADER_KEY, value);
				// Same notification as ShowFooter, for headers.
				if (Owner != null) Owner.BehaviorEvents.OnShowHeaderChanged(this);
			}
		}

			#endregion //Layout

			#region Appearance
        /// <summary>
        /// Sets the height of the band.
        /// The band height can be explicitly set by the user in order to restrict its maximum height.
        /// If autofitting is not enabled, the band height will remain fixed.
        /// If the content of the grid does not fit in the band heigh, content will overflow.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_Band_P_Height")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Height
        {
            get { return GetValue<Unit>(HEIGHT_KEY, Unit.Empty); }
            set { SetValue(HEIGHT_KEY, value); }
        }

        /// <summary>
        /// Gets or sets the width for band.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_Band_P_Width")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Width
        {
            get { return GetValue<Unit>(WIDTH_KEY, Unit.Empty); }
            set { SetValue(WIDTH_KEY, value); }
        }

		#endregion

		#region Functionality

        /// <summary>
        /// Gets or sets the default width, in pixels, for columns in this band.
        /// </summary>
        [DefaultValue(typeof(Unit), "")]
        [LocalizedDescription("LD_WDG_P_DefaultColumnWidth")]
        [NotifyParentProperty(true)]
        public Unit DefaultColumnWidth
        {
            get { return GetValue<Unit>(DEFAULT_COLUMN_WIDTH_KEY, Unit.Empty); }
            set
            {
                // Negative widths are rejected before storing, so a stored width is never below
                // zero. Zero and Unit.Empty, whose value is 0, are allowed.
                if (value.Value < 0) throw new Exception(SR.GetString("WDG_DefaultColumnWidth_Exception"));
                SetValue(DEFAULT_COLUMN_WIDTH_KEY, value);
            }
        }

		#endregion

		#endregion //PROPERTIES IN DEFAULT CATEGORY


		#region UI-Elements

		/// <summary>
		/// Gets if the Columns collection has anything added to it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasColumns
		{
			get { return _columnsCollection != null; }
		}

		/// <summary>
		/// Indicates whether Columns should be persisted or not.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeColumns()
		{
			return true;
		}

		#region Columns
		/// <summary>
		/// Gets the collection of columns.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.BandColumnsTypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))] 
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_WDG_P_Columns")]
		[MergableProperty(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridFieldCollection Columns
		{
			get
			{
				if (_columnsCollection == null)
				{
					// The Band link is set before tracking so the columns can reach their band
					// from the start.
					_columnsCollection = new GridFieldCollection();
					_columnsCollection.Band = this;

					if (IsTrackingViewState)
					{
						((IStateManager)_columnsCollection).TrackViewState();
					}
				}

				return _columnsCollection;
			}
		}


		#endregion //Columns

		#region Behaviors

		/// <summary>
		/// Configuration for behaviors such as column moving.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.BandBehaviorsTypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_Behaviors")]
		[DefaultValue(null)]
		[MergableProperty(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter("Infragistics.Web.UI.Design.ExpandableCollectionConverter,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
		[NotifyParentProperty(true)]
		public Behaviors Behaviors
		{
			get
			{
				if (_behaviors == null)
				{

					// The behaviors get this band as their owner before tracking starts, matching
					// the other lazily built parts.
					_behaviors = new BandBehaviors();
					_behaviors.Owner = this;

					if (this.IsTrackingViewState)
						((IStateManager)_behaviors).TrackViewState();

				}

				return _behaviors;
			}
		}

		/// <summary>
		/// Returns true if the Behaviors property has been used to configure any behaviors for the band.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BandHasBehaviors
		{
			get
			{
				return this._behaviors != null;
			}
		}

		#endregion //Behaviors


		#region AutoPostBackFlags

		/// <summary>
		/// Specifies whether specific properties should trigger a postback.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
		}

		/// <summary>
		/// Specifies whether specific properties should trigger a postback.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnResizingAutoPostBackFlags")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public DataGridAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBackFlags == null)
					_autoPostBackFlags = new DataGridAutoPostBackFlags(IsTrackingViewState);

				return _autoPostBackFlags;
			}
		}

		#endregion AutoPostBackFlags

		#endregion //UI-Elements

		#endregion //Public Properties

		#region "IBand" Members

		internal EventHandlerList BehaviorEvents
		{
			get
			{
				if (this._events == null)
					this._events = new EventHandlerList();

				return this._events;
			}
		}

		System.Collections.IList IBand.OwnerCollection
		{
			get { return _ownerCollection; }
		}

		string IBand.BandIndexAddress
		{
			get
			{
				// The address is the parent's address plus this band's index, joined by an
				// underscore; a parent at 0 and this band at 2 gives "0_2". A band outside any
				// collection would fail here.
				return (((IBand)OwnerCollection.Owner).BandIndexAddress + "_" + this.Index);
			}
		}

		private bool? _enableEmptyRowIslands = null;

		internal bool? EnableEmptyRowIslandsInternal 
		{
			get { return this._enableEmptyRowIslands; 
		}

		}

		bool IBand.EnableEmptyRowIslands
		{
			get
			{
				// A band that generates its columns and has none yet never shows empty row
				// islands, whatever was resolved before.
				if (this.AutoGenerateColumns && this.Columns.Count == 0)
					return false;

				// When no value was set, the grid fills it through ResolveEnableEmptyRowIslands,
				// which is expected to assign it; an unresolved value reads as false. This uses
				// the cached grid field, so the grid must already be attached.
				if (!this._enableEmptyRowIslands.HasValue)
					this._owner.ResolveEnableEmptyRowIslands(this);

				return this._enableEmptyRowIslands == true;
			}
			set
			{
				this._enableEmptyRowIslands = value;
			}
		}

		bool IBand.HasEmptyRowIslandBands
		{
			get
			{
				// True as soon as any direct child band shows empty islands; a self-reference band
				// also counts itself, since its rows nest under the same band.
				foreach (IBand band in this.Bands)
					if (band.EnableEmptyRowIslands)
						return true;

				if (this.IsSelfReference && ((IBand)this).EnableEmptyRowIslands)
					return true;

				return false;
			}
		}

		void IBand.OnLoad()
		{
			this.OnLoad();
		}

		void IBand.OnUnLoad()
		{
			this.OnUnload();
		}

		#endregion "IBand" Members

		#region "IControlObject" Members

		/// <summary>
		/// Returns the object type of object. For objects that are derived from the BaseCollection object, this will be the subtype of the collection type.
		/// </summary>
		public string GetObjectType()
		{
			// The runtime type name is returned, so a subclass reports its own name.
			return this.GetType().Name;
		}

		#endregion

		#region ICollectionObject Members

		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
		{
			// Only the collection link is cleared; the cached grid stays.
			_ownerCollection = null;
		}

		void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
		{
			_ownerCollection = owner as BandCollection;
			// The owner is set through OwnerInternal so that first-time attachment rebuilds the
			// buttons and hands the grid to the child bands. The collection must be a
			// BandCollection, or the cast gives null and this line throws.
			OwnerInternal = _ownerCollection.ControlMain as WebHierarchicalDataGrid;
		}

		void ICollectionObject.SetDirty()
		{
			// Every stored entry is marked dirty so the whole band is written to view state again,
			// not just entries changed since tracking began.
			ICollection keyCollection = this.ViewState.Keys;
			foreach (string viewStateEntry in keyCollection)
			{
				ViewState.SetItemDirty(viewStateEntry, true);
			}
		}

		#endregion

		#region Index

		/// <summary>
		/// Gets the index of the band in the parent band's band collection or the Rows collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Index
		{
			get
			{
				if (OwnerCollection == null)
				{
					// -1 means the band is not in any collection.
					return -1;
				}
				return OwnerCollection.IndexOf(this);
			}
		}

		#endregion //Index

		#region Serialization code

		protected override object SaveViewState()
		{
			// The array layout is positional and must match LoadViewState: 0 base, 1 columns, 2
			// expand button, 3 collapse button, 4 child bands, 5 behaviors, 6 grouping, 7 postback
			// flags. A slot holds null when its object was never created, so loading does not
			// build empty sub-objects. New entries must be appended at the end, never inserted.
			return new ArrayList{
				base.SaveViewState(),
				_columnsCollection != null ? ((IStateManager)Columns).SaveViewState() : null,
				_expandButton != null ? ((IStateManager)ExpandButton).SaveViewState() : null,
				_collapseButton != null ? ((IStateManager)CollapseButton).SaveViewState() : null,
				_bands != null ? ((IStateManager)Bands).SaveViewState() : null,
				_behaviors != null ? ((IStateManager)this.Behaviors).SaveViewState() : null,
				_groupingSettings != null ? ((IStateManager)this.GroupingSettings).SaveViewState() : null,
				_autoPostBackFlags != null ? ((IStateManager)this.AutoPostBackFlags).SaveViewState() : null};
		}

		protected override void LoadViewState(object savedState)
		{
			// The state must be the eight-slot ArrayList built by SaveViewState; any other shape
			// fails the cast or the index reads below.
			ArrayList state = (ArrayList)savedState;
			base.LoadViewState(state[0]);

			if (state[1] != null)
			{
				((IStateManager)Columns).LoadViewState(state[1]);
			}
			if (state[2] != null)
			{
				((IStateManager)ExpandButton).LoadViewState(state[2]);
			}
			if (state[3] != null)
			{
				((IStateManager)CollapseButton).LoadViewState(state[3]);
			}
			if (state[4] != null)
			{
				((IStateManager)Bands).LoadViewState(state[4]);
			}
			if (state[5] != null)
			{
				((IStateManager)this.Behaviors).LoadViewState(state[5]);
			}
			if (state[6] != null)
			{
				((IStateManager)this.GroupingSettings).LoadViewState(state[6]);
			}
			// The Count check lets state saved with only seven entries, without the postback flags
			// slot, still load; reading index 7 on such a list would throw.
			if (state.Count > 7 && state[7] != null)
			{
				((IStateManager)this.AutoPostBackFlags).LoadViewState(state[7]);
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();

			// Only parts already created are told to track; parts created later start tracking in
			// their own getters. The postback flags are not included here.
			if (((IStateManager)this).IsTrackingViewState)
			{
				if (_columnsCollection != null)
				{
					((IStateManager)_columnsCollection).TrackViewState();
				}
				if (_expandButton != null)
				{
					((IStateManager)_expandButton).TrackViewState();
				}
				if (_collapseButton != null)
				{
					((IStateManager)_collapseButton).TrackViewState();
				}
				if (_bands != null)
				{
					((IStateManager)_bands).TrackViewState();
				}
				if (_behaviors != null)
				{
					((IStateManager)_behaviors).TrackViewState();
				}
				if (_groupingSettings != null)
				{
					((IStateManager)_groupingSettings).TrackViewState();
				}
			}
		}

		#endregion //Serialization code

        internal protected virtual void OnLoad()
		{
			// Script registration needs a grid with an initial bind depth of zero or more. The
			// null check on the handler keeps a second OnLoad from subscribing twice.
			if (this.Owner != null &&
				this.Owner.InitialDataBindDepth >= 0 &&
				this._registerScripts == null)
			{
				this._registerScripts = new GridBehaviorEvents.RegisterScriptsHandler(BehaviorEvents_RegisterScripts);
				this.Owner.GridView.BehaviorEvents.RegisterScripts += this._registerScripts;
			}
		}

		internal protected virtual void OnUnload()
		{
			// The handler is removed from the same grid view it was added to and then cleared, so
			// a later OnLoad can subscribe again. The grid must still be reachable here.
			if (this._registerScripts != null)
			{
				this.Owner.GridView.BehaviorEvents.RegisterScripts -= this._registerScripts;
				this._registerScripts = null;
			}

			// Reading Behaviors here creates an empty behaviors collection if none existed yet.
			this.Behaviors.UnloadBehaviors();
		}

        private void BehaviorEvents_RegisterScripts(object sender, RegisterScriptsEventArgs e)
        {
            Behaviors behaviors = this.Behaviors;
            // Each behavior on this band adds its own script references when the grid view
            // registers scripts.
            foreach (IGridBehavior b in behaviors)
                b.RegisterScripts(e.ScriptReferences);
        }

		#region Client Serialization/Deserialization

		protected override void SaveClientProperties()
		{
			// These values go to the browser only and are not read back from client state.
			this.WriteClientOnlyProperty("dataMem", this.DataMember);
			this.WriteClientOnlyProperty("key", this.Key);
			this.WriteClientOnlyProperty("idxAdr", ((IBand)this).BandIndexAddress);

			// Band values are written before the base class writes its own properties.
			base.SaveClientProperties();
		}

		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			// Base objects go first so the order matches LoadClientObjects, which reads base
			// entries before GroupingSettings.
			base.SaveClientObjects(propertyObjectList);
			propertyObjectList.Add(this.GroupingSettings);
			foreach (Band childBand in this.Bands)
				propertyObjectList.Add(childBand);
		}

		protected override int LoadClientObjects(Object[] objects)
		{
			// Client objects are read back in the order SaveClientObjects wrote them: the base
			// objects, then GroupingSettings, then one entry per child band. Changing either
			// method means changing the other to match.
			var startIndex = base.LoadClientObjects(objects);

			((IClientState)this.GroupingSettings).LoadClientState(objects[startIndex] as Object[]);
			startIndex++;

			// This assumes the child band count equals the count when the objects were written;
			// with fewer entries in the array the index runs past its end.
			for (int i = 0; i < this.Bands.Count; i++)
				((IClientState)this.Bands[i]).LoadClientState(objects[startIndex + i] as Object[]);

			// The returned index is the first slot not consumed, so a derived class can keep
			// reading after the child bands. With 3 base objects and 2 child bands the return is 3
			// + 1 + 2 = 6.
			return startIndex + this.Bands.Count;
		}

		#endregion // Client Serialization/Deserialization

	}
}
