/*
 * Fixes chosen grid columns to the left or right while the remaining columns scroll horizontally.
 * It does this by hooking the grid's rendering events and replacing the default XSL for captions,
 * records and items. OnLoad registers the CSS classes and subscribes the handlers. PreRender then
 * stamps each field with fixedDir, colWidthCss and header button attributes, and the generated
 * templates read these back to split every row into left, unfixed and right parts. Client actions
 * in OnAction change the FixedColumns collection and raise FixedStateChanged.
 * SaveClientProperties, the view state methods and the Load* methods carry the fixed columns,
 * class names and column settings between server and client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.GridControls.Styles;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{	
	/// <summary>
	/// The column fixing behavior of the grid allows making columns static while the rest of the data scrolls horizontally.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This behavior allows fixing one or more columns on the left or on the right of the unfixed area.
	/// Columns can be fixed on the server through the <see cref="FixedColumns"/> collection or by the user
	/// through the fix buttons rendered in the column headers. The appearance of the fixed columns and of the
	/// fixed column separators can be customized by setting CSS classes.
	/// </para>
	/// </remarks>
	[LocalizedDisplayName("BHVR_ColumnFixing")]
    [LocalizedDescription("BHVRD_ColumnFixing")]
	public class ColumnFixing : GridBehavior, IColumnFixing, IBehaviorInterface, IColumnSettings
	{		
		#region Fields

		/// <summary>
		/// String keys into the behavior's property store, read by the public properties below
		/// through GetValue; when no value is stored, the getter's second argument is returned as
		/// the default.
		/// </summary>
		private const string SHOWLEFTSEPARATOR = "P0";
		private const string SHOWRIGHTSEPARATOR = "P1";
		private const string SHOWFIXBUTTONS = "P2";

		private const string HEADERCSSCLASS = "P3";
		private const string CELLCSSCLASS = "P4";
		private const string FOOTERCSSCLASS = "P5";
		private const string SEPARATORCSSCLASS = "P6";
		private const string AUTOADJUSTCELLS = "P7";
		private const string FIXBUTTONALIGNMENT = "P8";

		/// <summary>
		/// Integer slots in the same store. FIXEDCOLUMNS carries the [key, location] array written
		/// by SaveClientProperties and read by LoadClientPropsTransactionList, FIXLOCATION backs
		/// FixLocation, and PROP_COUNT is what PropCount reports.
		/// </summary>
		private const int FIXEDCOLUMNS = 1;
		private const int FIXLOCATION = 2;
		private const int PROP_COUNT = 3;

		/// <summary>
		/// Marker used for the horizontally scrolling wrapper div. It goes on the div in the
		/// unfixed caption cell, and the item wrapper's id is built from it.
		/// </summary>
		private const string _scrollDivMarker = "unfixedDiv";

		/// <summary>
		/// Created lazily by the IColumnSettings getter, which starts view state tracking on it if
		/// the behavior is already tracking.
		/// </summary>
		private ColumnFixingSettings _settings;
		private FixedColumnInfoCollection _fixedColumns;
		/// <summary>
		/// Maps each field key to the CSS class name registered for that field's width in
		/// PreRender. It is saved in view state and sent to the client as one "&lt;key&gt;_cw"
		/// selector per entry.
		/// </summary>
		private Hashtable _columnWidthCssClasses;
		/// <summary>
		/// Inline style for the wrapper cells that hold the unfixed table. It is registered as a
		/// class in OnLoad, inlined directly in design mode or when there is no session, and reused
		/// by the design-time scrollbar with " top;" swapped for " bottom;".
		/// </summary>
		private string _stopperStyle = "border-width: 0px; background-color: Transparent; padding: 0px 0px 0px 0px; margin: 0px 0px 0px 0px; background-image: none; vertical-align: top; text-align: left;";
		/// <summary>
		/// Class names returned by CssRegistry.Add in OnLoad. They stay empty until then, and on
		/// callbacks they are restored from view state because OnLoad skips registration.
		/// </summary>
		private string _tdStopperCssClass = "";
		private string _thStopperCssClass = "";
		/// <summary>
		/// Format strings whose {0} receives a registered class name. The IsIE6 variant uses
		/// descendant spaces where the other uses child combinators; each use picks between them
		/// with UserAgent.IsIE6.
		/// </summary>
		private string _tdCssSelector = "TBODY > TR > TD.{0}";
		private string _tdCssSelectorIE6 = "TBODY TR TD.{0}";
		private string _scrollDivCssClass = "";

		/// <summary>
		/// Created lazily by their property getters and rebuilt in OnLoad once the grid's RunBot is
		/// available.
		/// </summary>
		private GridBehaviorsImageButton _pinButton;
		private GridBehaviorsImageButton _unpinButton;

		/// <summary>
		/// Default image names passed to SetupDefaultImages: PinButton gets the igg_UnFix set and
		/// UnpinButton gets the igg_Fix set.
		/// </summary>
		private const string _buttonImageUrl = @"igg_UnFix.gif";
		private const string _buttonImageUrlHovered = @"igg_UnFixHover.gif";
		private const string _buttonImageUrlPressed = @"igg_UnFixPressed.gif";
		private const string _buttonImagePinedUrl = @"igg_Fix.gif";
		private const string _buttonImagePinedUrlHovered = @"igg_FixHover.gif";
		private const string _buttonImagePinedUrlPressed = @"igg_FixPressed.gif";

		/// <summary>
		/// App-styling roles, indexed in the same order as CellRoleIndexes. GetRoleInfo returns
		/// these entries, and OnLoad overwrites the Selector of the FixedColumnCell entry before
		/// rendering.
		/// </summary>
		RoleInfo[] _roleInfos = new RoleInfo[]
		    {
		        new RoleInfo(@"FixedColumnHeaderCssClass", -1, null, 50),
		        new RoleInfo(@"FixedColumnCellCssClass", -1, string.Empty, 0x78),
		        new RoleInfo(@"FixedColumnFooterCssClass", -1, null, 150),
		        new RoleInfo(@"FixedColumnSeparatorCssClass", -1, null, 0),
		        new RoleInfo(@"FixedColumnPinButtonCssClass", -1, null, 0)
		    };

		/// <summary>
		/// Set by the "FixColumn" action and echoed to the client in SaveClientProperties as
		/// fscFixed, fscKey and fscDir. _fixedByKeyboard is set when that action arrives with a tag
		/// and is sent as fByKey.
		/// </summary>
		private bool _isFixedStateChanged = false;
		private bool _IsFixed;
		private FixedColumnInfo _eventColumnInfo;
		private bool _fixedByKeyboard;

		/// <summary>
		/// Delegate instances are kept so OnLoad subscribes each handler only while its field is
		/// null, and OnUnload can remove exactly the instance it added.
		/// </summary>
		private GridBehaviorEvents.CreateCustomTemplateHandler _gridCreateCustomTemplates;
		private GridBehaviorEvents.RecordItemsXslRenderingHandler _gridRecordItemsXslRendering;
		private GridBehaviorEvents.CaptionXslRenderingHandler _gridCaptionXslRenderingHandler;
		private GridBehaviorEvents.CalculatingProjectedInnerTableWidthHandler _gridCalculatingProjectedInnerTableWidthHandler;
		private GridBehaviorEvents.PreRenderHandler _gridPreRenderHandler;
		private GridBehaviorEvents.BeforeOuterTableRenderHandler _gridBeforeOuterTableRenderHandler;
		private GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler _beforeFilterItemApplyTemplateHandler;
		private GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler _beforeFilterItemMatchTemplateHandler;
		private GridBehaviorEvents.FilterItemXmlAttributesHandler _filterItemXmlAttributesHandler;
		private GridBehaviorEvents.RecordsXslRenderingHandler _recordsXslRenderingHandler;
		private GridBehaviorEvents.DesignTimeHorizontalScrollbarRenderingHandler _designTimeHorizontalScrollbarRenderingHandler;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ColumnFixing class.
		/// </summary>
		public ColumnFixing()
		{			
		}
		#endregion //Constructors
		
		#region Properties

		/// <summary>
		/// Returns the name of the behavior
		/// </summary>
		public override string Name
		{
			get
			{
				return "ColumnFixing";
			}
		}

		#region PinButton

		/// <summary>
		/// Pin button setting.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_ColumnFixingFixButton")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public GridBehaviorsImageButton PinButton
		{
			get
			{
				// Created on first read. OnLoad calls InitializePinButton again, and that call
				// copies over whatever was set on this early instance.
				if (_pinButton == null)
					InitializePinButton();
				return _pinButton;
			}
		}

		/// <summary>
		/// Builds the pin button with the grid's RunBot. If an earlier instance exists, its AltText
		/// and three image URLs are copied, so values set before OnLoad survive the rebuild. The
		/// new button starts tracking view state when the behavior already tracks, so later edits
		/// are saved. Both branches end by applying the default image names.
		/// </summary>
		private void InitializePinButton()
		{
			if (Grid == null)
			{
				// Without a grid, the button gets a RunBot constructed from the current Grid value
				// and no copy or tracking takes place.
				this._pinButton = new GridBehaviorsImageButton(new RunBot(Grid), "",
					SR.GetString("LD_WDG_ColFix_PinBtnToolTip"));
			}
			else
			{
				GridBehaviorsImageButton button = new GridBehaviorsImageButton(Grid.RunBot, "",
					SR.GetString("LD_WDG_ColFix_PinBtnToolTip"));
				// Tracking is started before the copied values are assigned, so those assignments
				// are recorded as changes in the button's view state.
				if (((IStateManager)this).IsTrackingViewState)
					((IStateManager)button).TrackViewState();
				
				if (this._pinButton != null)
				{	
					button.AltText = this._pinButton.AltText;
					button.ImageUrl = this._pinButton.ImageUrl;
					button.HoverImageUrl = this._pinButton.HoverImageUrl;
					button.PressedImageUrl = this._pinButton.PressedImageUrl;
				}

				this._pinButton = button;
			}

			// Runs for both branches, after any copy, so the defaults are applied to the button
			// that is kept.
			this._pinButton.SetupDefaultImages(_buttonImageUrl, _buttonImageUrlHovered, _buttonImageUrlPressed);
		}
		#endregion //PinButton

		#region UnpinButton
		/// <summary>
		/// Unpin button setting.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_ColumnFixingFixButtonPinned")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public GridBehaviorsImageButton UnpinButton
		{
			get
			{
				if (this._unpinButton == null)
					this.InitializeUnpinButton();
				return this._unpinButton;
			}
		}

		/// <summary>
		/// Same construction as InitializePinButton but with the unpin tooltip. It applies the
		/// igg_Fix image set, which CreateRegularCaption renders for columns that are already
		/// fixed.
		/// </summary>
		private void InitializeUnpinButton()
		{
			if (Grid == null)
			{
				this._unpinButton = new GridBehaviorsImageButton(new RunBot(Grid), "",
					SR.GetString("LD_WDG_ColFix_UnpinBtnToolTip"));
			}
			else
			{
				GridBehaviorsImageButton button = new GridBehaviorsImageButton(Grid.RunBot, "",
					SR.GetString("LD_WDG_ColFix_UnpinBtnToolTip"));
				// Tracking starts before the copied values are assigned, so they land in the new
				// button's view state.
				if (((IStateManager)this).IsTrackingViewState)
					((IStateManager)button).TrackViewState();

				if (this._unpinButton != null)
				{
					button.AltText = this._unpinButton.AltText;
					button.ImageUrl = this._unpinButton.ImageUrl;
					button.HoverImageUrl = this._unpinButton.HoverImageUrl;
					button.PressedImageUrl = this._unpinButton.PressedImageUrl;
				}

				this._unpinButton = button;
			}

			// Applied after the copy, on whichever instance ends up stored in _unpinButton.
			this._unpinButton.SetupDefaultImages(_buttonImagePinedUrl, _buttonImagePinedUrlHovered, _buttonImagePinedUrlPressed);
		}
		#endregion //UnpinButton
		
		#region ShowLeftSeparator

		/// <summary>
		/// Gets or sets a value indicating whether to show separator between left-fixed and 
		/// unfrozen columns. This property corresponds to the <b>showLeftSeparator</b> client side property.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedDescription("LD_P_ColumnFixingShowLeftFixedColumnSeparator")]
		public bool ShowLeftSeparator
		{
			get
			{
				// Defaults to true. BehaviorEvents_BeforeOuterTableRender draws the left separator
				// only when this is true and at least one column is left-fixed.
				return GetValue(SHOWLEFTSEPARATOR, true);
			}
			set
			{
				SetValue(SHOWLEFTSEPARATOR, value);
			}
		}
		#endregion //ShowLeftSeparator

		#region ShowRightSeparator

		/// <summary>
		/// Gets or sets a value indicating whether to show separator between right-fixed and
		/// unfrozen columns. This property corresponds to the <b>showRightSeparator</b> client side property.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_ColumnFixingShowRightFixedColumnSeparator")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ShowRightSeparator
		{
			get
			{
				// Defaults to true. It is checked together with RightFixedCount before the right
				// separator div is written.
				return GetValue(SHOWRIGHTSEPARATOR, true);
			}
			set
			{
				SetValue(SHOWRIGHTSEPARATOR, value);
			}
		}
		#endregion //ShowRightSeparator

		#region ColumnSettings
		
		/// <summary>
		/// Gets a collection column setttings. This property corresponds to the <b>columnSettings</b>
		/// client side property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_P_ColumnFixingSettings")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public ColumnFixingSettings ColumnSettings
		{
			get
			{
				// Goes through the explicit interface getter, so reading this property creates the
				// settings collection if needed; the cast is to the concrete settings type.
				return ((IColumnSettings)this).ColumnSettings as ColumnFixingSettings;
			}
		}
		#endregion //ColumnSettings

		#region FixedColumns

		/// <summary>
		/// Gets collection of fixed columns.
		/// </summary>
		[LocalizedDescription("LD_P_FixedColumnInfoCollection")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FixedColumnInfoCollection FixedColumns
		{
			get
			{
				// Created on first access and bound to Grid. The rendering handlers, OnAction and
				// the client-state loaders all read and change this one instance.
				if (this._fixedColumns == null)
					this._fixedColumns = new FixedColumnInfoCollection(Grid);
				return this._fixedColumns;
			}
		}
		#endregion //FixedColumns

		#region FixLocation

		/// <summary>
		/// Gets or sets default location to fix column when the fixing
		/// is initialized by the user. To enable user initiated fixing set the particular column
		/// <b>ColumnFixingSetting.EnableFixing</b> to true. This property 
		/// corresponds to the <b>fixLocation</b> client side property.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnFixingDefaultFixLocation")]
		[DefaultValue(FixLocation.Left)]
		public FixLocation FixLocation
		{
			get
			{
				// The stored object is cast back to the enum, with Left as the default.
				return (FixLocation)GetValue(FIXLOCATION, FixLocation.Left);
			}
			set
			{

				SetValue(FIXLOCATION, value);
			}
		}
		#endregion //FixLocation

		#region ShowFixButton

		/// <summary>
		/// Gets or sets a value indicating whether to show fixing button for all
		/// columns. The value can be changed by <b>ColumnFixingSetting.ShowFixButton</b>.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("LD_P_ColumnFixingShowFixButtons")]
		[NotifyParentProperty(true)]
		public bool ShowFixButtons
		{
			get
			{
				// Global default for showing header fix buttons. In PreRender, a column that has
				// its own ColumnFixingSetting uses that setting's ShowFixButton instead.
				return GetValue(SHOWFIXBUTTONS, true);
			}
			set
			{
				SetValue(SHOWFIXBUTTONS, value);
			}
		}
		#endregion //ShowFixButton

		#region AutoAdjustCells

		/// <summary>
		/// Gets or sets a value indicating whether to automatically adjust added and removed cells so that
		/// the column alignment is maintained. This property corresponds to the <b>autoAdjustCells</b> 
		/// client side property.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnFixingAutoAdjust")]
		[DefaultValue(false)]
		public bool AutoAdjustCells
		{
			get
			{
				// Defaults to false. In this class it only reaches the client, as the "cfach"
				// property in SaveClientProperties.
				return GetValue(AUTOADJUSTCELLS, false);
			}
			set
			{
				SetValue(AUTOADJUSTCELLS, value);
			}
		}
		#endregion //AutoAdjustCells

		#region FixButtonAlignment

		/// <summary>
		/// Gets or sets the alignment of the fix column button. Setting it to <b>Left</b> wil display the button on the 
		/// left side of the header caption while setting it to <b>Right</b> will display it on the right side of the caption.
		/// This property corresponds to the <b>fixButtonAlignment</b> client side property.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(HeaderButtonAlignment.Right)]
		[LocalizedDescription("LD_P_CFixS_ButtonAlignment")]
		public HeaderButtonAlignment FixButtonAlignment
		{
			get
			{
				// Decides in PreRender whether a column without its own setting gets the
				// rightButton or the leftButton attribute. It is also sent to the client as
				// "cfbtna".
				return (HeaderButtonAlignment)GetValue(FIXBUTTONALIGNMENT, HeaderButtonAlignment.Right);
			}
			set
			{
				SetValue(FIXBUTTONALIGNMENT, value);
			}
		}
		#endregion //FixButtonAlignment
		
		#region SeparatorCssClass

		/// <summary>
		/// Gets or sets the CSS class applied to the fixed column separators. 
		/// This property corresponds to the <b>separatorCssClass</b>
		/// client side property.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_P_ColumnFixingSeparatorCssClass")]
		public string SeparatorCssClass
		{
			get
			{
				// Passed through ResolveCssClass with the FixedColumnSeparator role, and the
				// result is used for both the left and right separator divs.
				return GetValue(SEPARATORCSSCLASS, "");
			}
			set
			{
				SetValue(SEPARATORCSSCLASS, value);
			}
		}
		#endregion //SeparatorCssClass

		#region HeaderCssClass

		/// <summary>
		/// Gets or sets CSS class applied to headers of the fixed columns. This property
		/// corresponds to the <b>headerCssClass</b> client side property.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnFixingHeaderCssClass")]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		public string HeaderCssClass
		{
			get
			{
				// Resolved with the FixedColumnHeader role and appended to the caption's @class in
				// the left and right caption templates when $location is 'top'.
				return GetValue(HEADERCSSCLASS, "");
			}
			set
			{
				SetValue(HEADERCSSCLASS, value);
			}
		}
		#endregion //HeaderCssClass

		#region FooterCssClass

		/// <summary>
		/// Gets or sets CSS class applied to the footers of the fixed columns. This property
		/// corresponds to the <b>footerCssClass</b> client side property.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnFixingFooterCssClass")]
		public string FooterCssClass
		{
			get
			{
				// Resolved with the FixedColumnFooter role and appended to the caption's @class
				// when $location is 'bottom'.
				return GetValue(FOOTERCSSCLASS, "");
			}
			set
			{
				SetValue(FOOTERCSSCLASS, value);
			}
		}
		#endregion //FooterCssClass

		#region CellCssClass

		/// <summary>
		/// Gets or sets CSS class applied to the cells of all fixed columns. This property
		/// corresponds to the <b>cellCssClass</b> client side property.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_ColumnFixingCellCssClass")]
		public string CellCssClass
		{
			get
			{
				// Resolved with the FixedColumnCell role and appended after the record's own class
				// on the tbody emitted by BehaviorEvents_RecordsXslRendering.
				return GetValue(CELLCSSCLASS, "");
			}
			set
			{
				SetValue(CELLCSSCLASS, value);
			}
		}
		#endregion //CellCssClass
		#region IColumnSettings Interface Implementing

		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get
			{
				// Created once, on first access. If the behavior is already tracking view state,
				// the new collection starts tracking too, so edits made later in the request are
				// saved.
				if (_settings == null)
				{
					_settings = new ColumnFixingSettings(Grid);
					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)_settings).TrackViewState();
				}
				return _settings;
			}
		}

		string IColumnSettings.ItemName
		{
			get
			{
				// Display name taken from the resource table.
				return SR.GetString("ColumnFixingColumnSettingName");
			}
		}
        #endregion //IColumnSettings

		#region ColumnFixingClientEvents

		/// <summary>
        /// Gets the client events of the column fixing behavior. 
        /// </summary>        
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedCategory("LC_Behavior")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ColumnFixingClientEvents ColumnFixingClientEvents
        {
            get
            {
                // The base creates this object through the CreateClientEvents override below, so
                // the cast yields the column fixing events type.
                return base.ClientEvents as ColumnFixingClientEvents;
            }
        }
        #endregion //ColumnFixingClientEvents
        #endregion //Properties

		#region Methods

		#region Protected

		/// <summary>
		/// Creates new instance of <see cref="ColumnFixingClientEvents"/> class.
		/// </summary>
		/// <returns>New instance of <see cref="ColumnFixingClientEvents"/> class.</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			// Passes the grid and this behavior to the new events object, which is what makes the
			// cast in ColumnFixingClientEvents succeed.
			return new ColumnFixingClientEvents(Grid, this, true);
		}
		#region RegisterScripts
		/// <summary>
        /// Collects all necessary scripts used by the behavior to perform all 
        /// of its duties.
        /// </summary>
        /// <param name="scriptReferences">
        /// Collection of scripts used by the behavior.
        /// </param>
		protected override void RegisterScripts( List<ScriptReference> scriptReferences )
        {
            // Adds the column fixing client script from this type's assembly. The resource name
            // depends on FrameworkAssemblyRef.IsDebug.
            base.RegisterScripts( scriptReferences );
            var reference = new ScriptReference();
            reference.Assembly = GetType().Assembly.FullName;
			reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridColumnFixing.js" :
				"Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridColumnFixing.js";

			scriptReferences.Add(reference);
        }
		#endregion //RegisterScripts

		#region OnLoad
		/// <summary>
		/// Called when the parent control is loaded, raises the Load event and initializes the styles necessary
		/// to render the behavior.
		/// </summary>
		protected override void OnLoad()
		{
			base.OnLoad();

			// compatibleIESelector is appended to the role's class name, and descendentSelector
			// joins TBODY, TR and TD in the selector.
			string compatibleIESelector = this.Grid.RunBot.UserAgent.IsIE6 ? "IE6" : String.Empty;
			
			string descendentSelector = this.Grid.RunBot.UserAgent.IsIE6 ? " " : ">";
			string tdSelector = "TBODY.{0}FixedColumnCellCssClass{1}{2}TR{2}TD";

			// Example: without IsIE6 the selector becomes
			// "TBODY.igg_<placeholder>FixedColumnCellCssClass>TR>TD"; with IsIE6 it becomes
			// "TBODY.igg_<placeholder>FixedColumnCellCssClassIE6 TR TD". Here <placeholder> is the
			// style-set token from StyleInfoCatalog.
			this._roleInfos[(int)CellRoleIndexes.FixedColumnCell].Selector =
				string.Format(tdSelector, "igg_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, compatibleIESelector, descendentSelector);

			// Rebuilds both buttons now that Grid.RunBot exists. The copy inside each initializer
			// keeps values assigned earlier.
			InitializePinButton();
			InitializeUnpinButton();
			// Classes are registered only on full requests. On callbacks the names loaded from
			// view state are used instead, and the width map is rebuilt empty here so PreRender
			// can fill it for this render.
			if (!Grid.RunBot.IsCallback)
			{
				this._columnWidthCssClasses = new Hashtable();
				// The td stopper class is registered under the td selector format, while the th
				// stopper class uses an empty selector. Each call returns the class name that the
				// templates later emit.
				this._tdStopperCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add(this._stopperStyle,
                    this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector);
				this._thStopperCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add(this._stopperStyle,
					"");

				// The scroll div class is registered only when UserAgent.IsIE is false. The
				// templates emit the class only in that case, and SaveClientProperties sends
				// "sdcc" only in that case too.
				if (!this.Grid.RunBot.UserAgent.IsIE)
					this._scrollDivCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add("left: 0px;", "");
			}

			// Each subscription is guarded by its field, so a repeated OnLoad without an OnUnload
			// does not attach a second copy of the same handler.
			if (_gridPreRenderHandler == null)
			{
				_gridPreRenderHandler = new GridBehaviorEvents.PreRenderHandler(this.BehaviorEvents_PreRender);
				this.Grid.BehaviorEvents.PreRender += this._gridPreRenderHandler;
			}
			if (_gridRecordItemsXslRendering == null)
			{
				_gridRecordItemsXslRendering = new GridBehaviorEvents.RecordItemsXslRenderingHandler(this.BehaviorEvents_RecordItemsXslRendering);
				Grid.BehaviorEvents.RecordItemsXslRendering += _gridRecordItemsXslRendering;
			}
			if (_gridCreateCustomTemplates == null)
			{
				_gridCreateCustomTemplates = new GridBehaviorEvents.CreateCustomTemplateHandler(this.BehaviorEvents_CreateCustomTemplates);
				this.Grid.BehaviorEvents.CreateCustomTemplates += _gridCreateCustomTemplates;
			}
			if (_gridCaptionXslRenderingHandler == null)
			{
				_gridCaptionXslRenderingHandler = new GridBehaviorEvents.CaptionXslRenderingHandler(this.BehaviorEvents_CaptionXslRendering);
				this.Grid.BehaviorEvents.CaptionXslRendering += _gridCaptionXslRenderingHandler;
			}
			if (_gridCalculatingProjectedInnerTableWidthHandler == null)
			{
				_gridCalculatingProjectedInnerTableWidthHandler = new GridBehaviorEvents.CalculatingProjectedInnerTableWidthHandler(this.BehaviorEvents_CalculatingProjectedInnerTableWidth);
				this.Grid.BehaviorEvents.CalculatingProjectedInnerTableWidth += _gridCalculatingProjectedInnerTableWidthHandler;
			}
			if (_gridBeforeOuterTableRenderHandler == null)
			{
				_gridBeforeOuterTableRenderHandler = new GridBehaviorEvents.BeforeOuterTableRenderHandler(this.BehaviorEvents_BeforeOuterTableRender);
				this.Grid.BehaviorEvents.BeforeOuterTableRender += _gridBeforeOuterTableRenderHandler;
			}

			if (_recordsXslRenderingHandler == null)
			{
				_recordsXslRenderingHandler = new GridBehaviorEvents.RecordsXslRenderingHandler(BehaviorEvents_RecordsXslRendering);
				Grid.BehaviorEvents.RecordsXslRendering += _recordsXslRenderingHandler;
			}

			if (this._designTimeHorizontalScrollbarRenderingHandler == null)
			{
				this._designTimeHorizontalScrollbarRenderingHandler = new GridBehaviorEvents.DesignTimeHorizontalScrollbarRenderingHandler(this.BehaviorEvents_DesignTimeHorizontalScrollbarRendering);
				this.Grid.BehaviorEvents.DesignTimeHorizontalScrollbarRendering += this._designTimeHorizontalScrollbarRenderingHandler;
			}

			// Walks all behaviors, including nested containers, and hooks every filtering behavior
			// so filter row cells are split into left, unfixed and right parts the same way as
			// data cells.
			AttachFilteringEventHandler(Grid.Behaviors);
		}
		#endregion //OnLoad

		#region OnUnload
		/// <summary>
		/// Called when the parent control is being unloaded, raises the Unload event and clears up resources.
		/// </summary>
		protected override void OnUnload()
		{
			// Removes every subscription made in OnLoad and clears each field, so the next OnLoad
			// subscribes again.
			base.OnUnload();
			if (_gridPreRenderHandler != null)
			{
				Grid.BehaviorEvents.PreRender -= _gridPreRenderHandler;
				_gridPreRenderHandler = null;
			}
			if (_gridRecordItemsXslRendering != null)
			{
				Grid.BehaviorEvents.RecordItemsXslRendering -= _gridRecordItemsXslRendering;
				_gridRecordItemsXslRendering = null;
			}
			if (_gridCreateCustomTemplates != null)
			{
				Grid.BehaviorEvents.CreateCustomTemplates -= _gridCreateCustomTemplates;
				_gridCreateCustomTemplates = null;
			}
			if (_gridCaptionXslRenderingHandler != null)
			{
				Grid.BehaviorEvents.CaptionXslRendering -= _gridCaptionXslRenderingHandler;
				_gridCaptionXslRenderingHandler = null;
			}
			if (_gridCalculatingProjectedInnerTableWidthHandler != null)
			{
				Grid.BehaviorEvents.CalculatingProjectedInnerTableWidth -= _gridCalculatingProjectedInnerTableWidthHandler;
				_gridCalculatingProjectedInnerTableWidthHandler = null;
			}
			if (_gridBeforeOuterTableRenderHandler != null)
			{
				Grid.BehaviorEvents.BeforeOuterTableRender -= _gridBeforeOuterTableRenderHandler;
				_gridBeforeOuterTableRenderHandler = null;
			}

			if (_recordsXslRenderingHandler != null)
			{
				Grid.BehaviorEvents.RecordsXslRendering -= _recordsXslRenderingHandler;
				_recordsXslRenderingHandler = null;
			}

			if (this._designTimeHorizontalScrollbarRenderingHandler != null)
			{
				this.Grid.BehaviorEvents.DesignTimeHorizontalScrollbarRendering -= this._designTimeHorizontalScrollbarRenderingHandler;
				this._designTimeHorizontalScrollbarRenderingHandler = null;
			}			
			
			// Has to run before the three filter delegate fields are cleared below, because it
			// removes those exact instances. A later OnLoad then creates new ones.
			DisattachFilteringEventHandler(Grid.Behaviors);

			_beforeFilterItemApplyTemplateHandler = null;
			_beforeFilterItemMatchTemplateHandler = null;
			_filterItemXmlAttributesHandler = null;
		}
		#endregion //OnUnload

		#region BehaviorEvents_DesignTimeHorizontalScrollbarRendering
		/// <summary>
		/// Replaces the default design-time scrollbar with a scrolling div whose inner table is as
		/// wide as all columns together. Each column contributes Width.Value, or
		/// DefaultColumnWidth.Value when its width is empty. Example: widths 100, empty and 150
		/// with a default of 80 give 330, so the table is 330px wide.
		/// </summary>
		private void BehaviorEvents_DesignTimeHorizontalScrollbarRendering(object sender, XslRenderingEventArgs e)
		{
			XmlTextWriter writer = e.Writer;
			double totalWidth = 0;
			for (int i = 0; this.Grid.Columns != null && i < this.Grid.Columns.Count; i++)
			{
				totalWidth += this.Grid.Columns[i].Width.IsEmpty ? this.Grid.DefaultColumnWidth.Value :
					this.Grid.Columns[i].Width.Value;
			}
			// The div is 100% wide when the grid width is a percentage. Otherwise it uses the grid
			// width's unit string, for example "600px".
			writer.WriteRaw(String.Format("<tr><td style=\"{0}\" ><div style=\"overflow:auto; width: {1}\"><table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"width: {2}px;\" >",
				this._stopperStyle.Replace(" top;", " bottom;"), this.Grid.Width.Type == UnitType.Percentage ? "100%" : this.Grid.Width.ToString(), totalWidth));
			writer.WriteRaw("<tr style=\"height:17px;\"><td></td></tr></table></div></td></tr>");
			// Cancelling tells the grid not to write its own scrollbar row after this one.
			e.Cancel = true;
		}
		#endregion //BehaviorEvents_DesignTimeHorizontalScrollbarRendering

		#region BehaviorEvents_RecordItemsXslRendering
		/// <summary>
		/// Cancels the default item rendering and applies the Items templates in Left, Unfixed and
		/// Right modes, in that order, so each row lays out left-fixed cells, then the scrolling
		/// part, then right-fixed cells. Example: with 6 fields, 1 left-fixed and 2 right-fixed, 3
		/// fields are unfixed and all three calls are emitted.
		/// </summary>
		private void BehaviorEvents_RecordItemsXslRendering(object sender, XslRenderingEventArgs e)
		{
			e.Cancel = true;
			XmlTextWriter writer = e.Writer;
			if (FixedColumns.LeftFixedCount > 0)
			{
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Items");
				writer.WriteAttributeString("mode", "Left");
				writer.WriteEndElement();
			}

			// The unfixed part is emitted only when some field is not in FixedColumns. The
			// matching template is created under the same condition in
			// BehaviorEvents_CreateCustomTemplates.
			if (Grid.Fields.Count > FixedColumns.Count)
			{
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Items");
				writer.WriteAttributeString("mode", "Unfixed");
				writer.WriteEndElement();
			}

			if (FixedColumns.RightFixedCount > 0)
			{
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Items");
				writer.WriteAttributeString("mode", "Right");
				writer.WriteEndElement();
			}
		}
		#endregion //BehaviorEvents_RecordItemsXslRendering

		/// <summary>
		/// Filter row counterpart of BehaviorEvents_RecordItemsXslRendering. It applies Item
		/// templates directly in the *FilterButtonLeft modes that
		/// ColumnFixing_BeforeFilterItemMatchTemplate defines.
		/// </summary>
		private void ColumnFixing_BeforeFilterItemApplyTemplate(object sender, XslRenderingEventArgs e)
		{
			e.Cancel = true;

			if (FixedColumns.LeftFixedCount > 0)
			{
				e.Writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				e.Writer.WriteAttributeString("select", "Item");
				e.Writer.WriteAttributeString("mode", "LeftFilterButtonLeft");
				e.Writer.WriteEndElement();
			}

			int count = 0;

			// Example: 5 fields with 2 fixed give count 3, so the unfixed filter cells are wrapped
			// in one td spanning three columns.
			count = Grid.Fields.Count - FixedColumns.Count;

			if (count > 0)
			{
				// The pre and post calls open and close the wrapper td, div, table, tbody and tr
				// around the unfixed cells. Both are reached only when count is above zero, which
				// keeps the markup balanced.
				this.CreatePreUnfixedItemTemplateXml(e.Writer);
				e.Writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				e.Writer.WriteAttributeString("select", "Item");
				e.Writer.WriteAttributeString("mode", "UnfixedFilterButtonLeft");
				e.Writer.WriteEndElement();
				this.CreatePostUnfixedItemTemplateXml(e.Writer);
			}

			if (FixedColumns.RightFixedCount > 0)
			{
				e.Writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				e.Writer.WriteAttributeString("select", "Item");
				e.Writer.WriteAttributeString("mode", "RightFilterButtonLeft");
				e.Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Emits the Item templates for the three filter modes, using the filtering behavior's
		/// RenderFilterItemXml delegate for the cell content. The conditions mirror
		/// ColumnFixing_BeforeFilterItemApplyTemplate so that every mode applied has a template.
		/// </summary>
		private void ColumnFixing_BeforeFilterItemMatchTemplate(object sender, FilterItemMatchTemplateEventArgs e)
		{
			if (FixedColumns.LeftFixedCount > 0)
			{
				this.CreateLeftFixItemTemplate(e.Writer, "LeftFilterButtonLeft", e.RenderFilterItemXml);
			}

			if (Grid.Fields.Count > FixedColumns.Count)
			{
				this.CreateUnfixedItemTemplate(e.Writer, "UnfixedFilterButtonLeft", e.RenderFilterItemXml);
			}

			if (FixedColumns.RightFixedCount > 0)
			{
				this.CreateRightFixItemTemplate(e.Writer, "RightFilterButtonLeft", e.RenderFilterItemXml);
			}
		}

		/// <summary>
		/// Attached only in design mode. It appends the column's width, or DefaultColumnWidth when
		/// the width is empty, to the filter item's style and adds a ';' first if the existing
		/// style lacks one. Example: "color:red" with 120px becomes "color:red;width: 120px;".
		/// </summary>
		protected void ColumnFixing_FilterItemXmlAttributes(object sender, GridRecordItem item)
		{
			string style = item.XmlAttributes[@"style"] as string;
			string width = "width: " + (item.Column.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : item.Column.Width.ToString()) + ";";
			if (!string.IsNullOrEmpty(style))
			{
				style = style + (style.EndsWith(";") ? string.Empty : ";") + width;
			}
			else
			{
				style = width;
			}
			item.XmlAttributes[@"style"] = style;
		}

		#region BehaviorEvents_BeforeOuterTableRender
		/// <summary>
		/// Writes the left and right separator divs before the outer table. Each is an absolutely
		/// positioned zero-height div carrying a marker attribute ("lftSeparator" or
		/// "rhtSeparator") for the client script.
		/// </summary>
		private void BehaviorEvents_BeforeOuterTableRender(object sender, BeforeOuterTableRenderEventArgs e)
		{

			string style = "position:absolute; height: 0px; z-index: 1;";
		
			string sepaCSsClass = this.ResolveCssClass(this.SeparatorCssClass, (int)CellRoleIndexes.FixedColumnSeparator);

			if (ShowLeftSeparator && FixedColumns.LeftFixedCount > 0)
			{
				e.Writer.Write(string.Format("<div {0} class=\"{1}\" style=\"{2}\" >", Grid.RunBot.GetXAttributeString("mkr", "lftSeparator"), sepaCSsClass, style));
				e.Writer.Write("</div>");
			}
			
			if (ShowRightSeparator && FixedColumns.RightFixedCount > 0)
			{
				e.Writer.Write(string.Format("<div {0} class=\"{1}\" style=\"{2}\" >", Grid.RunBot.GetXAttributeString("mkr", "rhtSeparator"), sepaCSsClass, style));
				e.Writer.Write("</div>");
			}
		}
		#endregion //BehaviorEvents_BeforeOuterTableRender
		/// <summary>
		/// Prepares per-field attributes that the XSL templates read back through
		/// DeclareFixedDirVariable. It must run before the transform, because templates without
		/// fixedDir on a field match no region and drop that column.
		/// </summary>
		private void BehaviorEvents_PreRender(object sender)
		{
			if (this.Grid.Fields != null)
			{
				foreach (GridField field in this.Grid.Fields)
				{
					// On callbacks no new class is registered, and the lookup below uses the map
					// restored from view state.
					if (!Grid.RunBot.IsCallback)
					{
						string colWidthCssClass = this.Grid.RunBot.StyleBot.AppStylingManager.CssRegistry.Add("width: " +
							(field.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : field.Width.ToString()) + ";",
							this.Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector);
						// Registers a width rule under the td selector format. Example: field
						// "Price" with width 120px registers "width: 120px;" and stores the
						// returned class name under "Price".
						this._columnWidthCssClasses[field.Key] = colWidthCssClass;
					}

					// Fixed fields get fixedDir set to the FixLocation name and no colWidthCss, so
					// $widthCssClass is empty for their cells in RegularItem.
					FixedColumnInfo info = this.FixedColumns[field.Key];
					if (info != null)
					{
						field.XmlAttributes["fixedDir"] = info.FixLocation.ToString();
					}
					else
					{
						field.XmlAttributes["fixedDir"] = "None";
						// Without a session, or in design mode, the raw declaration is stored
						// instead of a class name. RegularItem checks the same condition and then
						// writes it into the style attribute.
						if (this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null)
						{
							field.XmlAttributes["colWidthCss"] = "width: " +
							(field.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : field.Width.ToString()) + ";";
						}
						else
						{
							field.XmlAttributes["colWidthCss"] = this._columnWidthCssClasses[field.Key];
						}
					}

					// The button attributes drive CreateRegularCaption: "True" (column fixed)
					// renders the unpin button, "False" renders the pin button, and an absent
					// attribute renders nothing. A per-column setting overrides both
					// ShowFixButtons and FixButtonAlignment, and it suppresses the button when its
					// EnableFixing is false.
					if (field.HasHeader)
					{
						ColumnFixingSetting columnSetting = this.ColumnSettings[field.Key];
						bool fbs = columnSetting == null ? this.ShowFixButtons : columnSetting.ShowFixButton;
						if (fbs)
						{
							if (columnSetting == null)
							{
								if (this.FixButtonAlignment == HeaderButtonAlignment.Right)
									field.HeaderCaption.XmlAttributes["rightButton"] = (info != null).ToString();
								else
									field.HeaderCaption.XmlAttributes["leftButton"] = (info != null).ToString();
							}
							else if (columnSetting.EnableFixing)
							{
								if (columnSetting.FixButtonAlignment == HeaderButtonAlignment.Right)
									field.HeaderCaption.XmlAttributes["rightButton"] = (info != null).ToString();
								else
									field.HeaderCaption.XmlAttributes["leftButton"] = (info != null).ToString();
							}
						}
					}
				}
			}
		}

		#region BehaviorEvents_CalculatingProjectedInnerTableWidth
		/// <summary>
		/// Forces the projected inner table width to 100% whatever the column widths add up to.
		/// </summary>
		private void BehaviorEvents_CalculatingProjectedInnerTableWidth(CalculatingProjectedInnerTableWidthEventArgs e)
		{
			e.Width = new Unit("100%");
		}
		#endregion //BehaviorEvents_CalculatingProjectedInnerTableWidth

		#region BehaviorEvents_CaptionXslRendering
		/// <summary>
		/// Cancels the default caption row and applies the Caption templates in Left, Unfixed and
		/// Right order. The left and right calls forward the caller's $location parameter so those
		/// templates can choose between header and footer classes.
		/// </summary>
		private void BehaviorEvents_CaptionXslRendering(object sender, XslRenderingEventArgs e)
		{
			e.Cancel = true;
			XmlTextWriter writer = e.Writer;

			if (FixedColumns.LeftFixedCount > 0)
			{
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Caption");
				writer.WriteAttributeString("mode", "Left");
				writer.WriteStartElement("with-param", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "location");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "$location");
				writer.WriteEndElement(); writer.WriteEndElement(); writer.WriteEndElement();
			}

			// Unfixed captions are emitted when the field count exceeds the left and right counts
			// together. ApplyUnfixedCaption then computes its own colspan from FixedColumns.Count.
			if (Grid.Fields.Count > FixedColumns.RightFixedCount + FixedColumns.LeftFixedCount)
			{
				ApplyUnfixedCaption(writer);
			}

			if (FixedColumns.RightFixedCount > 0)
			{
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Caption");
				writer.WriteAttributeString("mode", "Right");
				writer.WriteStartElement("with-param", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "location");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "$location");
				writer.WriteEndElement(); writer.WriteEndElement(); writer.WriteEndElement();
			}
		}
		#endregion //BehaviorEvents_CaptionXslRendering

		#region OnAction
		/// <summary>
		/// Process actions coming from the client. Action id "FixColumn" is handled to persist the fixed columns
		/// throughout postbacks.
		/// </summary>
		/// <param name="actionType">The ID of the action. Actions are considered unique programmatically, 
		/// and the developer will want to use unique IDs for all actions defined.</param>
		/// <param name="id">Identifier of the UI element that caused the action.</param>
		/// <param name="value">Data or event object created by the action policy.</param>
		/// <param name="tag">The XElement sent from the client, if any</param>
		protected override void OnAction(string actionType, 
			object id, object value, object tag)
		{
			// Toggles each parsed column: one already in FixedColumns is removed, and any other
			// one is added. isNewFixed becomes true if at least one was added. Example: A fixed
			// and B not gives A removed, B added, and the event raised once for both with isFixed
			// true.
			if (actionType == "FixColumn")
			{
				if (value != null)
				{
					List<FixedColumnInfo> fixedColumns = this.ParseFixedColumns(value);

					bool isNewFixed = false;
					foreach (FixedColumnInfo column in fixedColumns)
					{
						if (this.FixedColumns.Contains(column.ColumnKey))
						{
							this.FixedColumns.Remove(this.FixedColumns[column.ColumnKey]);
						}
						else
						{
							this.FixedColumns.Add(column);
							isNewFixed = true;
						}
					}

					this.OnFixedStateChanged(fixedColumns, isNewFixed);
					// Only the first parsed entry is remembered for the fscKey and fscDir echo.
					// With an empty list it is null.
					this._eventColumnInfo = fixedColumns.Count > 0 ?
						fixedColumns[0] : null;
					this._IsFixed = isNewFixed;
					this._isFixedStateChanged = true;
				}
				// A non-null tag marks the action as coming from the keyboard, and the flag is
				// sent to the client as fByKey.
				if (tag != null)
				{
					this._fixedByKeyboard = true;
				}
			}
			else if (actionType == "FixColumnManual")
			{
				// Adds each column, or moves it when it is fixed at a different location. Entries
				// already fixed at the same location are left alone but are still included in the
				// list passed to the event.
				if (value != null)
				{
					List<FixedColumnInfo> columns = ParseFixedColumns(value);
					foreach (FixedColumnInfo column in columns)
					{
						FixedColumnInfo oldColumn = FixedColumns[column.ColumnKey];
						if (oldColumn == null || oldColumn.FixLocation != column.FixLocation)
						{
							if (oldColumn != null)
								FixedColumns.Remove(oldColumn);

							FixedColumns.Add(column);
						}
					}

					OnFixedStateChanged(columns, true);
				}

			}
			else if (actionType == "UnfixColumnManual")
			{
				// The value is one column key or an array of keys. Keys that are not fixed are
				// skipped, so the event may receive an empty list.
				if (value != null)
				{
					object[] columns = value as object[];

					if (columns == null)
						columns = new object[] { value };

					List<FixedColumnInfo> removedColumns = new List<FixedColumnInfo>();
					foreach (object column in columns)
					{
						FixedColumnInfo info = this.FixedColumns[column as string];
						if (info != null)
						{
							removedColumns.Add(info);
							this.FixedColumns.Remove(info);
						}
					}

					this.OnFixedStateChanged(removedColumns, false);
				}
			}
		}
		#endregion //OnAction

		#region OnCallbackCreated
		/// <summary>
		/// Called when server is creating the callback(s) envelope(s).
		/// </summary>
		/// <param name="callbackObject">Callback object that have been created and wraps all callbacks already enqued.
		/// </param>
		protected override void OnCallbackCreated(Framework.CallbackObject callbackObject)
		{
			base.OnCallbackCreated(callbackObject);

			// Asks the grid to re-render fully on this callback rather than partially.
			this.Grid.RequestFullAsyncRender();
		}
		#endregion //OnCallbackCreated
		#endregion //Protected

		#region Private

		/// <summary>
		/// Mirror of AttachFilteringEventHandler. It recurses into nested behavior containers and
		/// removes the width handler only in design mode, the only mode in which it was added.
		/// </summary>
		private void DisattachFilteringEventHandler(GridBehaviorCollection behaviors)
		{
			foreach (GridBehavior behavior in behaviors)
			{
				if (typeof(IFiltering).IsAssignableFrom(behavior.GetType()))
				{
					if (this._beforeFilterItemApplyTemplateHandler != null)
						((IFiltering)behavior).BeforeFilterItemApplyTemplate -= this._beforeFilterItemApplyTemplateHandler;
					if (this._beforeFilterItemMatchTemplateHandler != null)
						((IFiltering)behavior).BeforeFilterItemMatchTemplate -= this._beforeFilterItemMatchTemplateHandler;
					if (this.Grid.RunBot.DesignMode && this._filterItemXmlAttributesHandler != null)
						((IFiltering)behavior).FilterItemXmlAttributes -= this._filterItemXmlAttributesHandler;
				}

				if (behavior.GetType().IsSubclassOf(typeof(GridBehaviorContainer)))
				{
					DisattachFilteringEventHandler(((IGridBehaviorContainer)behavior).Behaviors);
				}
			}
		}

		/// <summary>
		/// Creates each filter delegate once and attaches the same instance to every filtering
		/// behavior found, recursing into containers. This lets OnUnload detach them through the
		/// stored fields.
		/// </summary>
		private void AttachFilteringEventHandler(GridBehaviorCollection behaviors)
		{
			foreach (GridBehavior behavior in behaviors)
			{
				if (typeof(IFiltering).IsAssignableFrom(behavior.GetType()))
				{
					if (this._beforeFilterItemApplyTemplateHandler == null)
						this._beforeFilterItemApplyTemplateHandler = new GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler(this.ColumnFixing_BeforeFilterItemApplyTemplate);
					if (this._beforeFilterItemMatchTemplateHandler == null)
						this._beforeFilterItemMatchTemplateHandler = new GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler(this.ColumnFixing_BeforeFilterItemMatchTemplate);
					if (this.Grid.RunBot.DesignMode)
					{
						if (this._filterItemXmlAttributesHandler == null)
							this._filterItemXmlAttributesHandler = new GridBehaviorEvents.FilterItemXmlAttributesHandler(ColumnFixing_FilterItemXmlAttributes); 
						((IFiltering)behavior).FilterItemXmlAttributes += this._filterItemXmlAttributesHandler;
					}
					((IFiltering)behavior).BeforeFilterItemApplyTemplate += this._beforeFilterItemApplyTemplateHandler;
					((IFiltering)behavior).BeforeFilterItemMatchTemplate += this._beforeFilterItemMatchTemplateHandler;
				}

				if (behavior.GetType().IsSubclassOf(typeof(GridBehaviorContainer)))
				{
					AttachFilteringEventHandler(((IGridBehaviorContainer)behavior).Behaviors);
				}
			}
		}

		/// <summary>
		/// Renders the pin button, or the unpin button when pined is true, into an HTML string for
		/// raw embedding in the XSL. The mkr and class attributes are queued on the HtmlTextWriter,
		/// so they go onto the next tag the button renders.
		/// </summary>
		private string SetupButton(bool pined)
		{
			StringWriter buffer = new StringWriter();
			HtmlTextWriter buttonImageWriter = new HtmlTextWriter(buffer);
			buttonImageWriter.AddAttribute("mkr", "fixBtn");
			buttonImageWriter.AddAttribute("class", this.ResolveCssClass(null, (int)CellRoleIndexes.FixedColumnPinButton));
			if (pined)
				this.UnpinButton.Render(buttonImageWriter);
			else
				this.PinButton.Render(buttonImageWriter); 		
			return buffer.ToString();
		}
		/// <summary>
		/// Sums the widths of all fixed columns, using DefaultColumnWidth.Value for any column
		/// whose width is empty. Example: fixed widths 100 and empty with a default of 80 give 180.
		/// </summary>
		private double CalculateFixedColumnWidth()
		{
			double fixedWidth = 0;
			for (int i = 0; i < this.FixedColumns.Count; i++)
			{
				fixedWidth += this.FixedColumns[i].Column.Width.IsEmpty ? this.Grid.DefaultColumnWidth.Value : 
					this.FixedColumns[i].Column.Width.Value;
			}
			return fixedWidth;
		}
		
		#region ParseFixedColumns
		/// <summary>
		/// Accepts a single client object or an array of them. Each is read as a dictionary with
		/// "columnKey" and "fixLocation", and the location is parsed from its string form as an
		/// integer and cast to FixLocation.
		/// </summary>
		private List<FixedColumnInfo> ParseFixedColumns(object value)
		{
			object[] columns = value as object[];

			if (columns == null)
				columns = new object[] { value };

			List<FixedColumnInfo> colFix = new List<FixedColumnInfo>();
			foreach (object column in columns)
			{
				Dictionary<string, object> col = column as Dictionary<string, object>;
				string columnKey = col["columnKey"] as string;
				FixLocation fixLocation = (FixLocation)int.Parse(col["fixLocation"].ToString());

				colFix.Add(new FixedColumnInfo(columnKey, fixLocation));
			}
			return colFix;
		}
		#endregion //ParseFixedColumns
		/// <summary>
		/// Writes one header cell that spans every unfixed column and contains an overflow-hidden
		/// div with a one-row, fixed-layout table. The Unfixed caption templates fill that row with
		/// one th per unfixed field. Example: 6 fields with 3 fixed give colspan 3.
		/// </summary>
		private void ApplyUnfixedCaption(XmlTextWriter writer)
		{
			int count = 0;
			count = Grid.Fields.Count - FixedColumns.Count;

			if (count > 0)
			{
				// The stopper style is inlined in design mode or when there is no session;
				// otherwise the registered th class is used. This is the same condition PreRender
				// and RegularItem check.
				writer.WriteRaw(string.Format("<th colspan=\"{0}\" {1} >", count,
					(this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null) ?
						"style=\"" + this._stopperStyle + "\"" :
						"class=\"" + this._thStopperCssClass + "\""));
				// IsIE6 gives "width: 100%; overflow: hidden;", other IsIE agents give "overflow:
				// hidden;", and all others get "position: relative; overflow: hidden;".
				string cssStyle = (Grid.RunBot.UserAgent.IsIE ?
					Grid.RunBot.UserAgent.IsIE6 ? "width: 100%; " : ""
					: "position: relative; ")
					+ "overflow: hidden;";
				// The div carries the scroll marker plus an "unq" attribute of "hr".
				writer.WriteRaw(string.Format("<div {0} style=\"{1}\">",
					Grid.RunBot.GetXAttributeString("mkr",
														_scrollDivMarker,
														"unq", "hr"),
					cssStyle));
				string cssTable = (Grid.RunBot.UserAgent.IsIE ? "" : "position: relative; ")
					+ "table-layout: fixed; width: 100%; height: 100%;";
				// IsIE7Compat agents also get frame and rules attributes on the inner table.
				writer.WriteRaw(string.Format("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"{0}\" {1}>",
					cssTable, Grid.RunBot.UserAgent.IsIE7Compat ? " frame=\"box\" rules=\"all\"" : string.Empty));
				// The xsl:attribute comes straight after the raw table start tag, before any child
				// content, which is where XSLT allows it to add the class to that table.
				if (!this.Grid.RunBot.UserAgent.IsIE)
				{
					writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
					writer.WriteAttributeString("name", "class");
					writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
					writer.WriteAttributeString("select", "'" + this._scrollDivCssClass + "'");
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				writer.WriteRaw("<tr>");
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Caption");
				writer.WriteAttributeString("mode", "Unfixed");
				writer.WriteEndElement();
				writer.WriteRaw("</tr>");
				writer.WriteRaw("</table>"); writer.WriteRaw("</div>");
				writer.WriteRaw("</th>");
			}
		}

		#region CreateCustomTemplates
		/// <summary>
		/// Defines the caption, Items and Item templates for each region that exists, using
		/// RegularItem for the cell body. The mode names must match the apply-templates calls
		/// emitted by the caption and item renderers.
		/// </summary>
		private void BehaviorEvents_CreateCustomTemplates(object sender, RenderingXslEventArgs e)
		{
			if (FixedColumns.LeftFixedCount > 0)
			{
				this.CreateLeftCaptionTemplate(e.Writer);
				this.CreateLeftItemsTemplate(e.Writer);
				this.CreateLeftFixItemTemplate(e.Writer, "Left", new GridBehaviorEvents.RenderFilterItemXml(this.RegularItem));
			}
			if (FixedColumns.RightFixedCount > 0)
			{
				this.CreateRightCaptionTemplate(e.Writer);
				this.CreateRightItemsTemplate(e.Writer);
				this.CreateRightFixItemTemplate(e.Writer, "Right", new GridBehaviorEvents.RenderFilterItemXml(this.RegularItem));
			}
			if (Grid.Fields.Count > FixedColumns.Count)
			{
				this.CreateUnfixedCaptionTemplate(e.Writer);
				this.CreateUnfixedItemsTemplate(e.Writer);
				this.CreateUnfixedItemTemplate(e.Writer, "Unfixed", new GridBehaviorEvents.RenderFilterItemXml(RegularItem));
			}
		}
		#endregion //CreateCustomTemplates

		#region BehaviorEvents_RecordsXslRendering
		private void BehaviorEvents_RecordsXslRendering(object sender, XslRenderingEventArgs e)
		{
			e.Cancel = true;
			XmlTextWriter writer = e.Writer;
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Records");

			string attrs = !this.Grid.RunBot.UserAgent.IsIE ?
				Grid.RunBot.GetXAttributeString("mkr", "rows", "nw", "1") :
				Grid.RunBot.GetXAttributeString("mkr", "rows");
			writer.WriteRaw(string.Format("<tbody {0} class=\"{1}\">", attrs, "{@class} " +
				ResolveCssClass(CellCssClass, (int)CellRoleIndexes.FixedColumnCell)));
			writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "Record");
			writer.WriteEndElement();
			writer.WriteRaw("</tbody>");
			writer.WriteEndElement();
		}
		#endregion //BehaviorEvents_RecordsXslRendering

		#region CreateUnfixedCaptionTemplate

		/// <summary>
		/// Matches every Caption in Unfixed mode but writes output only when the caption's field
		/// has fixedDir 'None'. $cssClass is the caption's own class, unchanged.
		/// </summary>
		private void CreateUnfixedCaptionTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Caption");
			writer.WriteAttributeString("mode", "Unfixed");
			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "cssClass");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "@class");
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Declares $fixedDir and $widthCssClass for the position of this caption, which the if
			// test below depends on.
			DeclareFixedDirVariable(writer);

			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'None' ");
			this.CreateRegularCaption(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion //CreateUnfixedCaptionTemplate

		#region CreateLeftCaptionTemplate

		/// <summary>
		/// Left-mode caption template. Its output is limited to left-fixed fields, and it adds the
		/// header class when $location is 'top' or the footer class when it is 'bottom'. Any other
		/// location leaves $cssClass empty.
		/// </summary>
		private void CreateLeftCaptionTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Caption");
			writer.WriteAttributeString("mode", "Left");
			writer.WriteStartElement("param", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "location");
			writer.WriteEndElement();
			DeclareFixedDirVariable(writer);
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'Left' ");


			// Both classes are resolved while the template is generated, so their values are baked
			// into the XSL as literals.
			string headerCssClass = this.ResolveCssClass(this.HeaderCssClass, (int)CellRoleIndexes.FixedColumnHeader);
			string footerCssClass = this.ResolveCssClass(this.FooterCssClass, (int)CellRoleIndexes.FixedColumnFooter);

			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "cssClass");
			writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$location ='top'");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", headerCssClass));
			writer.WriteEndElement(); // value-of
			writer.WriteEndElement(); //when
			writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$location = 'bottom'");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", footerCssClass));
			writer.WriteEndElement(); // value-of
			writer.WriteEndElement(); // when
			writer.WriteEndElement(); // choose
			writer.WriteEndElement(); // variable

			this.CreateRegularCaption(writer);
			writer.WriteEndElement(); // if
			writer.WriteEndElement(); // template
		}
		#endregion //CreateLeftCaptionTemplate

		#region CreateRightCaptionTemplate

		/// <summary>
		/// Right-mode counterpart of CreateLeftCaptionTemplate. It differs only in the mode and in
		/// testing for fixedDir 'Right'.
		/// </summary>
		private void CreateRightCaptionTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Caption");
			writer.WriteAttributeString("mode", "Right");
			writer.WriteStartElement("param", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "location");
			writer.WriteEndElement();
			DeclareFixedDirVariable(writer);
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'Right' ");

			string headerCssClass = this.ResolveCssClass(this.HeaderCssClass, (int)CellRoleIndexes.FixedColumnHeader);
			string footerCssClass = this.ResolveCssClass(this.FooterCssClass, (int)CellRoleIndexes.FixedColumnFooter);

			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "cssClass");
			writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$location ='top'");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", headerCssClass));
			writer.WriteEndElement(); // value-of
			writer.WriteEndElement(); //when
			writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$location = 'bottom'");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", string.Format("concat(@class, ' {0}')", footerCssClass));
			writer.WriteEndElement(); // value-of
			writer.WriteEndElement(); // when
			writer.WriteEndElement(); // choose
			writer.WriteEndElement(); // variable

			this.CreateRegularCaption(writer);
			writer.WriteEndElement(); // if
			writer.WriteEndElement(); // template
		}
		#endregion //CreateRightCaptionTemplate
		
		#region CreateRegularCaption

		/// <summary>
		/// Writes the caption th used by all three caption templates, so each caller has to declare
		/// $cssClass first. The adr, idx and key attributes and the style are attribute value
		/// templates filled from the caption node. The class is set through xsl:attribute right
		/// after the start tag.
		/// </summary>
		private void CreateRegularCaption(XmlTextWriter writer)
		{
			writer.WriteRaw(string.Format("<th {0} style=\"{1}\">",
				Grid.RunBot.GetXAttributeString("adr", "{@adr}", "idx",
				@"{@index}", "key", @"{@key}"), "{@style}"));
			writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "class");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "$cssClass");
			writer.WriteEndElement();
			writer.WriteEndElement();

			// At most one of each button pair renders, chosen by the leftButton or rightButton
			// value PreRender stored. Caption text and its pre and post text follow, written
			// without output escaping.
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "@leftButton = 'False'");
			writer.WriteRaw(this.SetupButton(false));
			writer.WriteEndElement();
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "@leftButton = 'True'");
			writer.WriteRaw(this.SetupButton(true));
			writer.WriteEndElement();
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("disable-output-escaping", "yes");
			writer.WriteAttributeString("select", "@preText");
			writer.WriteEndElement();
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("disable-output-escaping", "yes");
			writer.WriteAttributeString("select", ".");
			writer.WriteEndElement();
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("disable-output-escaping", "yes");
			writer.WriteAttributeString("select", "@postText");
			writer.WriteEndElement();
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "@rightButton = 'False'");
			writer.WriteRaw(this.SetupButton(false));
			writer.WriteEndElement();
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "@rightButton = 'True'");
			writer.WriteRaw(this.SetupButton(true));
			writer.WriteEndElement();
			writer.WriteRaw("</th>");
		}
		#endregion //CreateRegularCaption
		#region CreateLeftItemsTemplate

		/// <summary>
		/// Forwards the Items node to its Item children in Left mode, where
		/// CreateLeftFixItemTemplate keeps only left-fixed cells.
		/// </summary>
		private void CreateLeftItemsTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Items");
			writer.WriteAttributeString("mode", "Left");
			writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "Item");
			writer.WriteAttributeString("mode", "Left");
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion //CreateLeftItemsTemplate
		#region CreateRightItemsTemplate

		/// <summary>
		/// Forwards the Items node to its Item children in Right mode, where
		/// CreateRightFixItemTemplate keeps only right-fixed cells.
		/// </summary>
		private void CreateRightItemsTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Items");
			writer.WriteAttributeString("mode", "Right");
			writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "Item");
			writer.WriteAttributeString("mode", "Right");
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion //CreateRightItemsTemplate

		#region CreateUnfixedItemsTemplate

		/// <summary>
		/// Opens the wrapper that holds a row's unfixed cells: a td spanning them, an overflow div,
		/// a fixed-layout table, tbody and tr. Nothing is closed here, so a
		/// CreatePostUnfixedItemTemplateXml call must always follow, and both are only reached when
		/// count is above zero.
		/// </summary>
		private void CreatePreUnfixedItemTemplateXml(XmlTextWriter writer)
		{
			int count = 0;
			count = Grid.Fields.Count - FixedColumns.Count;
			if (count > 0)
			{

				// Same inline-or-class choice for the stopper as ApplyUnfixedCaption, but with the
				// td stopper class.
				writer.WriteRaw(string.Format("<td colspan=\"{0}\" {1}>", count,
					(this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null) ?
						"style=\"" + this._stopperStyle + "\"" :
						"class=\"" + this._tdStopperCssClass + "\""));
				string cssStyle = (Grid.RunBot.UserAgent.IsIE ? Grid.RunBot.UserAgent.IsIE6 ?
					"width: 100%; " : "" : "position: relative; ")
					+ "overflow: hidden;";
				writer.WriteRaw(string.Format("<div style=\"{0}\">",
					cssStyle));
				// The element id is taken from the marker attribute string by stripping the id="
				// prefix and the quotes.
				string divAttrs = Grid.RunBot.GetXAttributeString("mkr", _scrollDivMarker);
				string divID = divAttrs.Replace("id=\"", "").Replace("\"", "");
				writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "parentRowAdr");
				writer.WriteAttributeString("select", "../@adr");
				writer.WriteEndElement();
				// Add-new and filter rows get the bare id. Every other row appends ":nw:" and the
				// parent row's @adr, so each row's div id is unique. Example: base id x and row
				// adr 5 give "x:nw:5".
				writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("test",
					"../@rowType='addNewRow' or ../@rowType='filterRow'");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "id");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "'" + divID + "'");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "id");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "concat('" + divID + "', ':nw:', $parentRowAdr)");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();

				// Non-IsIE agents get "position: relative;" in front. Every agent gets fixed
				// layout and 100% width and height.
				string cssTable = (Grid.RunBot.UserAgent.IsIE ? "" : "position: relative; ")
					+ " table-layout: fixed; width: 100%;";
				cssTable += "height: 100%;";

				writer.WriteRaw(string.Format("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" style=\"{0}\" {1}>",
					cssTable, Grid.RunBot.UserAgent.IsIE7Compat ? " frame=\"box\" rules=\"all\"" : string.Empty));
				if (!this.Grid.RunBot.UserAgent.IsIE)
				{
					writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
					writer.WriteAttributeString("name", "class");
					writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
					writer.WriteAttributeString("select", "'" + this._scrollDivCssClass + "'");
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				writer.WriteRaw("<tbody>");
				writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
				// The grandparent's class is copied onto the inner tbody, and the row's class onto
				// the inner tr. Add-new and filter rows are excluded from the tbody copy, so the
				// inner table takes on the record styling.
				writer.WriteAttributeString("test" , "../../@class and not(../@rowType='addNewRow') and not(../@rowType='filterRow')");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "class");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "../../@class");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteRaw("<tr>");
				writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("test" , "../@class");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "class");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "../@class");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Closes, in reverse order, exactly the five elements opened by
		/// CreatePreUnfixedItemTemplateXml.
		/// </summary>
		private void CreatePostUnfixedItemTemplateXml(XmlTextWriter writer)
		{
			writer.WriteRaw("</tr>");
			writer.WriteRaw("</tbody>");
			writer.WriteRaw("</table>");
			writer.WriteRaw("</div>");
			writer.WriteRaw("</td>");
		}

		/// <summary>
		/// Items template for Unfixed mode. When no field is unfixed, the template is written with
		/// an empty body.
		/// </summary>
		private void CreateUnfixedItemsTemplate(XmlTextWriter writer)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Items");
			writer.WriteAttributeString("mode", "Unfixed");
			int count = 0;
			count = Grid.Fields.Count - FixedColumns.Count;

			if (count > 0)
			{
				this.CreatePreUnfixedItemTemplateXml(writer);
				writer.WriteStartElement("apply-templates", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "Item");
				writer.WriteAttributeString("mode", "Unfixed");
				writer.WriteEndElement();
				this.CreatePostUnfixedItemTemplateXml(writer);
			}
			writer.WriteEndElement();
		}
		#endregion //CreateUnfixedItemsTemplate
		#region RegularItem

		/// <summary>
		/// Writes a cell's td and fills class, style and id from the source Item. Two shapes of XSL
		/// are produced. With a session and outside design mode, $widthCssClass holds a registered
		/// class name that is merged into class. Otherwise it holds a "width: N;" declaration that
		/// is merged into style.
		/// </summary>
		private void RegularItem(XmlTextWriter writer)
		{
			writer.WriteRaw("<td >");
			// Class-mode choose: @class plus the width class, then @class alone, then the width
			// class alone. Add-new and filter rows never receive the width class.
			if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
			{
				writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("test" , "@class and $widthCssClass and not(../../@rowType='addNewRow') and not(../../@rowType='filterRow')");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "class");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "concat(@class, ' ', $widthCssClass)");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			}
			else
			{
				// In inline mode the class is just copied from @class when present.
				writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			}
			writer.WriteAttributeString("test" , "@class");
			writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "class");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "@class");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Closes the class-mode choose with its width-only branch, then opens an if that
			// copies @style as it is.
			if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
			{
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("test" , "$widthCssClass  and not(../../@rowType='addNewRow') and not(../../@rowType='filterRow')");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "class");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "$widthCssClass");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			}
			else
			{
				// Inline mode opens a choose on @style so that missing widths are filled in from
				// $widthCssClass.
				writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
			}
			writer.WriteAttributeString("test" , "@style");
			writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "style");
			if (!this.Grid.RunBot.DesignMode && HttpContext.Current.Session != null)
			{
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "@style");
				writer.WriteEndElement();
			}
			else
			{
				// An existing style that mentions width is kept. Otherwise the width declaration
				// goes in front. Example: "width: 120px;" with "color:red" gives "width: 120px;
				// color:red".
				writer.WriteStartElement("choose", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("when", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("test" , "contains(@style, 'width')");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "@style");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "concat($widthCssClass, ' ', @style)");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Without @style, inline mode uses the width declaration alone as the style. For fixed
			// fields it is empty, because PreRender sets no colWidthCss on them.
			if (this.Grid.RunBot.DesignMode || HttpContext.Current.Session == null)
			{
				writer.WriteStartElement("otherwise", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("name", "style");
				writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
				writer.WriteAttributeString("select", "$widthCssClass");
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}			
			// The Item's id, when present, is copied over, and its text is written without output
			// escaping.
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "@id");
			writer.WriteStartElement("attribute", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "id");
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", "@id");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("value-of", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("select", ".");
			writer.WriteAttributeString("disable-output-escaping", "yes");
			writer.WriteEndElement();
			writer.WriteRaw("</td>");
		}
		#endregion //RegularItem

		/// <summary>
		/// xsl:number with no attributes yields the current node's 1-based position among
		/// same-named siblings. That position picks the Field with the same index, so the Caption
		/// and Item order must follow the Fields order. It declares $elemIndex, $fixedDir and
		/// $widthCssClass, which the item and caption templates, and RegularItem inside them, rely
		/// on.
		/// </summary>
		private void DeclareFixedDirVariable(XmlTextWriter writer)
		{
			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "elemIndex");
			writer.WriteStartElement("number", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "fixedDir");
			writer.WriteAttributeString("select", "//WebDataGrid/Fields/Field[number($elemIndex)]/@fixedDir");
			writer.WriteEndElement();
			writer.WriteStartElement("variable", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("name", "widthCssClass");
			writer.WriteAttributeString("select", "//WebDataGrid/Fields/Field[number($elemIndex)]/@colWidthCss");
			writer.WriteEndElement();
		}

		/// <summary>
		/// Item template that writes the cell through the given delegate only for left-fixed
		/// fields. The mode is a parameter so the same template serves data rows ("Left") and
		/// filter rows ("LeftFilterButtonLeft").
		/// </summary>
		private void CreateLeftFixItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Item");
			writer.WriteAttributeString("mode", mode);
			DeclareFixedDirVariable(writer);
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'Left' ");
			regularItem(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>
		/// Item template that writes the cell only for fields with fixedDir 'None'. It is used with
		/// "Unfixed" for data rows and "UnfixedFilterButtonLeft" for filter rows.
		/// </summary>
		private void CreateUnfixedItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Item");
			writer.WriteAttributeString("mode", mode);
			DeclareFixedDirVariable(writer);
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'None' ");
			regularItem(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		/// <summary>
		/// Item template that writes the cell only for right-fixed fields. It is used with "Right"
		/// and "RightFilterButtonLeft".
		/// </summary>
		private void CreateRightFixItemTemplate(XmlTextWriter writer, string mode, GridBehaviorEvents.RenderFilterItemXml regularItem)
		{
			writer.WriteStartElement("template", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("match", "Item");
			writer.WriteAttributeString("mode", mode);
			DeclareFixedDirVariable(writer);
			writer.WriteStartElement("if", "http://www.w3.org/1999/XSL/Transform");
			writer.WriteAttributeString("test" , "$fixedDir = 'Right' ");
			regularItem(writer);
			
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion //Private

		#region OnFixedStateChanged

		/// <summary>
		/// Raises the <see cref="FixedStateChanged"/> event for the affected columns.
		/// </summary>
		/// <param name="affectedColumns">Columns whose fixed state has changed.</param>
		/// <param name="isFixed">True if the columns were fixed, false if they were unfixed.</param>
		public void OnFixedStateChanged(List<FixedColumnInfo> affectedColumns, bool isFixed)
		{
			// The handler is looked up in the grid's event list, the same list that the
			// FixedStateChanged accessors update, and invoked with the grid as sender. Nothing
			// happens when no handler is attached.
			if (this.HasFixedStateChangedHandled)
			{
				FixedStateChangedEventArgs args = new FixedStateChangedEventArgs(affectedColumns,
					isFixed);
				((FixedStateChangedHandler)this.Grid.GridEvents[WebDataGrid.EventFixedStateChangedID]).Invoke(Grid, args);
			}
		}
		#endregion //OnFixedStateChanged

		#region SaveClientCollections
		/// <summary>
		/// Serializes the collection properties of the column fixing behavior.
		/// </summary>
		/// <param name="collectionList">List the collections are added to.</param>
		protected override void SaveClientCollections(ArrayList collectionList)
		{
			// Adds ColumnSettings after the base entries. LoadClientCollections reads its settings
			// dictionary from the first element of the data it receives.
			base.SaveClientCollections(collectionList);
			
			collectionList.Add(ColumnSettings);
		}
		#endregion //SaveClientCollections
		#region LoadClientCollections
		/// <summary>
		/// Deserializes client side changes of the Collection properties
		/// for the column fixing behavior.
		/// </summary>
		/// <param name="data">Client side collection data.</param>
		protected override void LoadClientCollections(object[] data)
		{
			// The dictionary is keyed by column key. A setting the client sends for an unknown
			// column is created and added before its properties are loaded, so client-only
			// settings persist on the server.
			Dictionary<string, object> columnDictionary = (data != null && data.Length > 0) ? data[0] as Dictionary<string, object> : null;
			if (columnDictionary != null)
			foreach (KeyValuePair<string, object> colElementPair in columnDictionary)
			{
				ColumnFixingSetting colPropCollection = ColumnSettings[colElementPair.Key];
				if (colPropCollection == null)
				{
					colPropCollection = new ColumnFixingSetting();
					colPropCollection.ColumnKey = colElementPair.Key;
					ColumnSettings.Add(colPropCollection);
				}
				if (colPropCollection != null)
					((IClientState)colPropCollection).LoadClientProperties(colElementPair.Value as object[]);
			}
		}
		#endregion //LoadClientCollections

		#region LoadClientCollectionsTransactionList
		/// <summary>
		/// Load client data that is passed by collections.
		/// </summary>
		/// <param name="collections">Collections of data</param>
		protected override void LoadClientCollectionsTransactionList(object[] collections)
		{
			base.LoadClientCollectionsTransactionList(collections);
			Dictionary<string, object> columnTrasactions = (collections != null && collections.Length > 0) ?
				collections[0] as Dictionary<string, object> : null;
			if (columnTrasactions != null && columnTrasactions.Count > 0)
			{
				foreach (KeyValuePair<string, object> transaction in columnTrasactions)
				{
					// Each transaction value is an array of column key, property position and new
					// value. Settings that do not exist yet are created under that key first.
					object[] changes = (object[])transaction.Value;
					ColumnFixingSetting item =
						ColumnSettings[(string)changes[0]];
					if (item == null)
					{
						item = new ColumnFixingSetting();
						item.ColumnKey = (string)changes[0];
						ColumnSettings.Add(item);
					}
					if (item != null)
						((IClientState)item).LoadPositionalProperty((int)changes[1], changes[2]);
				}
			}
		}
		#endregion //LoadClientCollectionsTransactionList

		#region LoadClientPropsTransactionList
		/// <summary>
		/// Load client data that is not in the collections.
		/// </summary>
		/// <param name="list">Dictionary container of the client-side changes.</param>
		protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			base.LoadClientPropsTransactionList(list);
			object defaultValue = null;
			// Reads the [key, location] pairs that SaveClientProperties stored. When they are
			// present, FixedColumns is cleared and refilled in the same order; a null slot leaves
			// the collection unchanged.
			object[] columns = GetValue(FIXEDCOLUMNS, defaultValue) as object[];
			if (columns != null)
			{
				this.FixedColumns.Clear();
				foreach (object[] column in columns)
				{
					this.FixedColumns.ReAdd(new FixedColumnInfo(
						column[0].ToString(),
						(FixLocation)column[1]
						));
				}
			}
		}
		#endregion //LoadClientPropsTransactionList

		#region SaveClientProperties
		/// <summary>
		/// Serializes client properties for the client object.
		/// </summary>
		protected override void SaveClientProperties()
		{	
			// Sends each field's width rule as a full selector. Example: key "Price" with class c
			// gives "Price_cw" set to "TBODY > TR > TD.c" (the IsIE6 format uses spaces instead).
			foreach (object key in this._columnWidthCssClasses.Keys)
				WriteClientOnlyProperty(key + "_cw",
					string.Format(Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector,
					this._columnWidthCssClasses[key]));
			if (!this.Grid.RunBot.UserAgent.IsIE)
				WriteClientOnlyProperty("sdcc", this._scrollDivCssClass);
			WriteClientOnlyProperty("dgwidth", this.Grid.DefaultColumnWidth.ToString());
			WriteClientOnlyProperty("cfach", this.AutoAdjustCells);
			WriteClientOnlyProperty("cfbtna", this.FixButtonAlignment);
			
			// The left and right counts let the client split row cells into the three regions,
			// using the same counts the server rendered with.
			WriteClientOnlyProperty("leftC", FixedColumns.LeftFixedCount);
			WriteClientOnlyProperty("rightC", FixedColumns.RightFixedCount);
			WriteClientOnlyProperty("fcscc", string.Format(Grid.RunBot.UserAgent.IsIE6 ? this._tdCssSelectorIE6 : this._tdCssSelector, this._tdStopperCssClass));
			WriteClientOnlyProperty("fcthscc", this._thStopperCssClass);


			// Echoed only in a request that handled a "FixColumn" action. The key and direction
			// come from the first column in that action.
			if (this._isFixedStateChanged)
			{
				WriteClientOnlyProperty("fscFixed", this._IsFixed);
				WriteClientOnlyProperty("fscKey", this._eventColumnInfo.ColumnKey);
				WriteClientOnlyProperty("fscDir", this._eventColumnInfo.FixLocation);
			}

			WriteClientOnlyProperty("fByKey", this._fixedByKeyboard);

			// hasEmptyRT is written only when the grid has no rows and an empty-rows template.
			if (this.Grid.Rows.Count < 1 && this.Grid.HasEmptyRowsTemplate)
			{
				WriteClientOnlyProperty("hasEmptyRT", true);
			}

			// Example: A fixed Left and B fixed Right give [["A", (int)Left], ["B", (int)Right]].
			// When nothing is fixed, null is stored.
			object[] fixedColumns = null;
			if (FixedColumns.Count > 0)
			{
				int count = FixedColumns.Count;
				fixedColumns = new object[count];
				for (int i = 0; i < count; i++)
				{
					FixedColumnInfo info = FixedColumns[i];
					fixedColumns[i] = new object[] { info.ColumnKey, (int)info.FixLocation };
				}
			}
			SetValue(FIXEDCOLUMNS, fixedColumns);

			base.SaveClientProperties();
		}
		#endregion //SaveClientProperties

		#region SaveClientObject
		/// <summary>
		/// Collection objects to be serialized 
		/// </summary>
		/// <param name="propertyObjectList">collections of the objects 
		/// returned.</param>
		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			// The pin button is added before the unpin button, and the base objects come after
			// both.
			propertyObjectList.Add(PinButton);
			propertyObjectList.Add(UnpinButton);
			base.SaveClientObjects(propertyObjectList);
		}
		#endregion //SaveClientObject 

		#region SaveViewState
		/// <summary>
		/// Saves changes to the behavior's view state to an object.
		/// </summary>
		/// <returns>Returns the object containing the view state changes.</returns>
		protected override object SaveViewState()
		{
			// Class names and the width map go into ViewState because OnLoad skips registering
			// them on callbacks. The returned list always has four slots: base state, pin button,
			// unpin button, and column settings (null when never created).
			ViewState["columnWidthCssClasses"] = _columnWidthCssClasses;	
			ViewState["tdStopperCssClass"] = this._tdStopperCssClass;
			ViewState["thStopperCssClass"] = this._thStopperCssClass;
			// Saved under the same condition that lets OnLoad register it, and LoadViewState
			// restores it under that condition too.
			if (this.Grid == null || !this.Grid.RunBot.UserAgent.IsIE)
				ViewState["scrollDivCssClass"] = this._scrollDivCssClass;

			return new ArrayList {
				base.SaveViewState(),
				((IStateManager)PinButton).SaveViewState(),
				((IStateManager)UnpinButton).SaveViewState(),
				_settings == null ? null : ((IStateManager)ColumnSettings).SaveViewState(), 
		   };
		}
		#endregion //SaveViewState

		#region LoadViewState
		/// <summary>
		/// Loads the behavior's view state from the saved state object. 
		/// </summary>
		/// <param name="savedState">The saved view state.</param>
		protected override void LoadViewState(object savedState)
		{
			// Reads the four slots by position, matching SaveViewState. The class fields are
			// restored after base.LoadViewState has filled ViewState.
			ArrayList states = (ArrayList)savedState;
			base.LoadViewState(states[0]);
			_columnWidthCssClasses = ViewState["columnWidthCssClasses"] as Hashtable;
			this._tdStopperCssClass = ViewState["tdStopperCssClass"] as string;
			this._thStopperCssClass = ViewState["thStopperCssClass"] as string;
			if (this.Grid == null || !this.Grid.RunBot.UserAgent.IsIE)
				this._scrollDivCssClass = ViewState["scrollDivCssClass"] as string;
			// Reading PinButton, UnpinButton or ColumnSettings here creates the object if it does
			// not exist yet, so saved state is never dropped for lack of an instance.
			if (null != states[1])
				((IStateManager)PinButton).LoadViewState(states[1]);
			if (null != states[2])
				((IStateManager)UnpinButton).LoadViewState(states[2]);
			if (null != states[3])
				((IStateManager)ColumnSettings).LoadViewState(states[3]);
		}
		#endregion //LoadViewState

		#region TrackViewState
		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the object's view state as a StateBag object.
		/// </summary>
		protected override void TrackViewState()
		{
			// Starts tracking only on child objects that already exist. Ones created later start
			// tracking inside their own initializers, which check the behavior's tracking flag.
			base.TrackViewState();
			if (((IStateManager)this).IsTrackingViewState)
			{
				// the types that we have to assume can have changed internal state during normal processing
				if (null != _settings)
					((IStateManager)_settings).TrackViewState();
				if (null != this._pinButton)
					((IStateManager)this._pinButton).TrackViewState();
				if (null != this._unpinButton)
					((IStateManager)this._unpinButton).TrackViewState();
			}
		}
		#endregion //TrackViewState
		#endregion //Methods
        #region PropMemberCount

        /// <summary>
        /// Property member count.
        /// </summary>
		protected override int PropCount
        {
            // The number of integer property slots; FIXEDCOLUMNS and FIXLOCATION fall below it.
            get { return ColumnFixing.PROP_COUNT; }
        }
        #endregion

		#region events

		/// <summary>
		/// Occurs when the fixing has been changed by the user.
		/// </summary>
		[LocalizedDescription("LD_WDG_ColFixing_E_FixedStateChanged")]
		[Browsable(false)]
		public event FixedStateChangedHandler FixedStateChanged
		{
			// Subscriptions are stored on the grid's FixedStateChanged, so OnFixedStateChanged and
			// HasFixedStateChangedHandled both go through the grid's event list.
			add
			{
				this.Grid.FixedStateChanged += value;
			}
			remove
			{
				this.Grid.FixedStateChanged -= value;
			}
		}
		/// <summary>
		/// Indicates whether the <see cref="ColumnFixing.FixedStateChanged"/> 
		/// event is hooked up to an event handler.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasFixedStateChangedHandled
		{
			get
			{
				// True when the grid's event list has an entry under the fixed-state-changed id.
				return !(this.Grid.GridEvents[WebDataGrid.EventFixedStateChangedID] == null);
			}
		}
		#endregion //events

		#region ColumnFixingItemRoleIndexes

		/// <summary>
		/// Identifies cell role indexes for <see cref="ColumnFixing"/>.
		/// </summary>
		protected enum CellRoleIndexes
		{
			/// <summary>
			/// Each value is used as an index into _roleInfos, so the order here must match that
			/// array: header, cell, footer, separator, pin button.
			/// </summary>
			FixedColumnHeader,
			FixedColumnCell,
			FixedColumnFooter,
			FixedColumnSeparator,
			FixedColumnPinButton
		}

		#endregion ColumnFixingItemRoleIndexes

		/// <summary>
		/// Gets information about specified role of the behavior.
		/// Can be overridden to provide roles customizable with app styling.
		/// </summary>
		/// <param name="index">Role index.</param>
		/// <returns>
		/// <see cref="Infragistics.Web.UI.Framework.AppStyling.RoleInfo"/> object describing specified role
		/// or null if there is no roles defined or the index is out of range.
		/// </returns>
		protected override RoleInfo GetRoleInfo(int index)
		{
			// Indexes outside 0 to GetRoleCount() - 1 return null instead of throwing.
			if (index < 0 || index >= this.GetRoleCount())
				return null;
			return this._roleInfos[index];
		}

		/// <summary>
		/// Gets count of roles in the behavior.
		/// Can be overridden to provide roles customizable with app styling.
		/// </summary>
		/// <returns>
		/// Count of roles in the behavior that can be customized with app styling.
		/// </returns>
		/// <remarks>
		/// For this number of roles the <see cref="ColumnFixing.GetRoleInfo"/> method 
		/// will be called to return info about particular roles.
		/// </remarks>
		protected override int GetRoleCount()
		{
			// Matches the five entries in _roleInfos and in CellRoleIndexes.
			return 5;
		}
	}
}
