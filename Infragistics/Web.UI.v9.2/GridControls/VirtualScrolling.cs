namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.AppStyling;
    using System.Collections.Generic;
    using System.Xml;
    using System.Reflection;
    using System.Resources;
    using System.IO;
    using System.Xml.Xsl;
    using Infragistics.Web.UI.Framework.Data;

    /// <summary>
    /// Behavior for handling Virtual Scrolling in the WebDataGrid
    /// </summary>
    [ 
        LocalizedDescription("BHVRD_VirtualScrolling"), 
        Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_VirtualScrolling") 
    ]
    public class VirtualScrolling : GridBehavior, IRecordOffsetIndex
    {
        #region Properties

        #region ScrollingMode
        /// <summary>
        /// These settings are stored under string keys, unlike the integer slots declared near the
        /// end of the class.
        /// </summary>
        private const string SCROLLING_MODE_PROP = "GVS0";

        /// <summary>
        /// Gets or sets the type of virtual scrolling. Predefined value is Virtual and Remote.
        /// </summary>
        [ DefaultValue( ScrollingMode.Virtual )]
        [ NotifyParentProperty( true )] 
        [ LocalizedCategory( "LC_Behavior" ) ]
        [ LocalizedDescription( "LD_WDG_VS_P_ScrollingMode" ) ]
        public ScrollingMode ScrollingMode
        {
            get
            {
                return GetValue<ScrollingMode>( SCROLLING_MODE_PROP, ScrollingMode.Virtual );
            }

            set
            {
                // The enum is stored as an int. The getter reads it back as ScrollingMode.
                SetValue( SCROLLING_MODE_PROP, (int)value );
            }
        }
        #endregion //ScrollingMode

        #region RowCacheFactor
        private const string ROW_CACHE_FACTOR_PROP = "GVS2";

        /// <summary>
        /// Gets or sets the cache size as a factor of the number of rows that fit the visible area.
        /// </summary>
        [ DefaultValue( 3.0 ) ]
        [ NotifyParentProperty( true ) ]
        [ LocalizedCategory( "LC_Behavior" ) ]
        [ LocalizedDescription( "LD_WDG_VS_P_RowCahcheFactor" ) ]
        public double RowCacheFactor
        {
            get
            {
                return GetValue<double>( ROW_CACHE_FACTOR_PROP, 3.0 );
            }

            set
            {
                // Factors below 1 are raised to 1, so the cache never holds fewer rows than fit
                // the visible area. For example, 0.5 is stored as 1.
                if ( value < 1 )
                {
                    value = 1;
                }

                SetValue( ROW_CACHE_FACTOR_PROP, value );
            }
        }
        #endregion //RowCacheFactor

        #region ThresholdFactor
        private const string THRESHOLD_FACTOR_PROP = "GVS3";

        /// <summary>
        /// Gets or sets the value as percentage of rows in the cache below which the grid fetches more rows
        /// </summary>
        [ DefaultValue( 0.5 ) ]
        [ NotifyParentProperty( true ) ]
        [ LocalizedCategory( "LC_Behavior" ) ]
        [ LocalizedDescription( "LD_WDG_VS_P_ThresholdFactor" ) ]
        public double ThresholdFactor
        {
            get
            {
                return GetValue<double>( THRESHOLD_FACTOR_PROP, 0.5 );
            }

            set
            {
                // Negative factors are stored as 0.
                if ( value < 0 )
                {
                    value = 0;
                }

                SetValue( THRESHOLD_FACTOR_PROP, value );
            }
        }
        #endregion //ThresholdFactor

        #region DataFetchDelay
        /// <summary>
        /// Gets or sets the delay after scroll ends to the time when the grid tries to fetch more rows.
        /// </summary>
        [ DefaultValue( 500 ) ]
        [ NotifyParentProperty( true ) ]
        [ LocalizedCategory( "LC_Behavior" ) ]
        [ LocalizedDescription( "LD_WDG_VS_P_DataFetchDelay" ) ]
        public int DataFetchDelay
        {
            get
            {
                return GetValue<int>( PropDataFetchDelay, 500 );
            }

            set
            {
                // Values under 200 are raised to 200. For example, 50 is stored as 200.
                if ( value < 200 )
                {
                    value = 200;
                }

                SetValue( PropDataFetchDelay, value );
            }
        }
        #endregion //DataFetchDelay

        #region TooltipCSSClass
        /// <summary>
        /// Gets/Sets a CSS class that gets applied to the scroll tip box on the client.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_VS_P_TooltipCssClass")]
        public string TooltipCssClass
        {
            get
            {
                return this.GetValue<string>( PropTooltipCSSClass, "" );
            }
            set
            {
                this.SetValue( PropTooltipCSSClass, value );
            }
        }
        #endregion

        #region TooltipVisibility

        /// <summary>
        /// Gets/Sets the visibility of the scroll tip
        /// </summary>
        [DefaultValue( DefaultableBoolean.NotSet )]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WDG_VS_P_TooltipVisibility")]
        public DefaultableBoolean TooltipVisibility
        {
            get
            {
                return this.GetValue<DefaultableBoolean>( PropToolTipVisibility, DefaultableBoolean.NotSet );
            }
            set
            {
                this.SetValue( PropToolTipVisibility, ( int )value );
            }
        }

        #endregion //TooltipVisibility

        #region AverageRowHeight

        /// <summary>
        /// Gets/Sets the approximate average height of a row.
        /// </summary>
        [ LocalizedCategory( "LC_Behavior" ) ]
        [ LocalizedDescription( "LD_WDG_VS_P_AverageRowHeight" ) ]
        [ DefaultValue( 20 ) ]
        [ NotifyParentProperty( true ) ]
        public int AverageRowHeight
        {
            get
            {
                return GetValue<int>( AVERAGE_ROW_HEIGHT, 20 );
            }

            set
            {
                // The floor of 10 matters because this value divides the container height in
                // RowCacheSize, GetContainerHeight callers and ScrollTopChanged. A zero here would
                // throw.
                SetValue( AVERAGE_ROW_HEIGHT, value < 10 ? 10 : value );
            }
        }

        #endregion //AverageRowHeight

        #region RowCacheOffsetIndex

        /// <summary>
        /// Gets/Sets the offset from where the last set of rows were requested.
        /// </summary>
        private int RowCacheOffsetIndex
        {
            get
            {
                return GetValue<int>( ROW_CACHE_OFFSET, 0 );
            }

            set
            {
                // Negative offsets are stored as 0. Centring the cache near the top in
                // ScrollTopChanged produces them.
                if ( value <= 0 )
                {
                    SetValue( ROW_CACHE_OFFSET, 0 );
                }
                else
                {
                    SetValue( ROW_CACHE_OFFSET, value );
                }
            }
        }
        #endregion //RowCacheOffsetIndex

        #region RowCacheSize

        /// <summary>
        /// Gets the size of the requested rows cache.
        /// </summary>
        private int RowCacheSize
        {
            get
            {
                int size = GetValue<int>( ROW_CACHE_SIZE, 0 );

                // A stored 0 means the size was never set, so it is derived from the visible area.
                // The division is integer before the factor is applied. For example, a 400px grid
                // with a header and a row height of 20 gives 380 / 20 = 19, then 19 * 3.0 = 57,
                // plus 1 = 58.
                if ( size == 0 )
                {
                    size = ( int )( this.GetContainerHeight() / AverageRowHeight * this.RowCacheFactor ) + 1;
                }

                return size;
            }

            set
            {
                SetValue( ROW_CACHE_SIZE, value );
            }
        }

        private int GetContainerHeight()
        {
            System.Web.UI.WebControls.Unit height = this.Grid.HeightOfControl;
			string exceptionMessage = null;
			// Virtual scrolling cannot size its cache without a grid height, so an unset height
			// throws NotSupportedException instead of guessing.
			if ( height.IsEmpty )
			{
				exceptionMessage = SR.GetString( "LS_VirtualScrolling_HeightException" );
				throw new NotSupportedException(exceptionMessage);
			}

            // Any unit other than pixels (percent, em, and so on) is treated as a height of 500.
            int heightSize = height.Type == System.Web.UI.WebControls.UnitType.Pixel ? ( int )height.Value : 500;

            // Header and footer each take one average row off the usable height. A small grid can
            // go to zero or below. The cache size then still comes out at least 1 from the + 1.
            if ( this.Grid.ShowHeader )
            {
                heightSize -= this.AverageRowHeight;
            }
            if ( this.Grid.ShowFooter )
            {
                heightSize -= this.AverageRowHeight;
            }

            return heightSize;
        }
        #endregion //RowCacheSize

        #endregion //Properties

        #region Base Class Overrides

        #region Name
        internal const string BehaviorName = "VirtualScrolling";

        /// <summary>
        /// Gets the name of the behavior.
        /// </summary>
        public override string Name
        {
            get
            {
                return VirtualScrolling.BehaviorName;
            }
        }
        #endregion //Name

        #region DataView

        private DataSourceObjectView _dataView;

        /// <summary>
        /// The view is created once and cached. While there is no Grid, nothing is cached, so a
        /// later access tries again.
        /// </summary>
        private DataSourceObjectView DataView
        {
            get
            {
                if ( this._dataView == null )
                {
                    if ( this.Grid == null )
                    {
                        return null;
                    }

                    this._dataView = this.Grid.GetDataView();
                }

                return this._dataView;
            }
        }
        #endregion //DataView

        #region OnLoad

        /// <summary>
        /// Hook wiring up event handlers
        /// </summary>
        protected override void OnLoad()
        {
            // Each handler is attached only when its field is null, so repeated loads never
            // subscribe twice. OnUnload nulls the fields so a later load can reattach.
            if ( this._dataBinding == null )
            {
                this._dataBinding = new GridBehaviorEvents.DataBindingHandler( this.VirtualScroll_DataBinding );
                this.Grid.BehaviorEvents.DataBinding += this._dataBinding;
            }
            if ( this._behaviorsLoaded == null )
            {
                this._behaviorsLoaded = new GridBehaviorEvents.BehaviorsLoadedHandler( this.VirtualScroll_BehaviorsLoaded );
                this.Grid.BehaviorEvents.BehaviorsLoaded += this._behaviorsLoaded;
            }
            if ( this._scrollTopChanged == null )
            {
                this._scrollTopChanged = new GridBehaviorEvents.ScrollTopChangedHandler( this.VirtualScroll_ScrollTopChanged );
                this.Grid.BehaviorEvents.ScrollTopChanged += this._scrollTopChanged;
            }
            // Paging is hooked here only if BehaviorsLoaded has already found it. Otherwise that
            // handler does the hooking.
            if ( this._paging != null && this._pageIndexChanging == null )
            {
                this._pageIndexChanging = new PageIndexChangingHandler( this.Paging_PageIndexChanging );
                this._paging.PageIndexChanging += this._pageIndexChanging;
            }


        }
        #endregion //OnLoad

        #region VirtualScroll_BehaviorsLoaded

        /// <summary>
        /// Checks to see if paging is also loaded and attaches to its PageIndexChanging event
        /// The paging index takes precedence over virtual scrolling, hence when paging index is changed, the virtual scroll setting is reset.
        /// </summary>
        private void VirtualScroll_BehaviorsLoaded( object sender, EventArgs e )
        {
            // The paging behavior is looked up again on every BehaviorsLoaded. The null check on
            // the handler prevents a second subscription.
            this._paging = this.OwnerCollection.GetBehaviorByInterface<IPaging>();
            if ( this._paging != null && this._pageIndexChanging == null )
            {
                this._pageIndexChanging = new PageIndexChangingHandler( this.Paging_PageIndexChanging );
                this._paging.PageIndexChanging += this._pageIndexChanging;
            }
        }
        #endregion //VirtualScroll_BehaviorsLoaded

        #region Paging_PageIndexChanging

        /// <summary>
        /// On page changes, we reset the state and start out from the first row of the new page.
        /// </summary>
        private void Paging_PageIndexChanging( object sender, PagingEventArgs e )
        {
            // revert to start of page
            this.RowCacheOffsetIndex = 0;
            // This causes "rs" to be written in SaveClientProperties so the client also restarts
            // at the top of the page.
            this._resetScroll = true;
        }
        #endregion //Paging_PageIndexChanging

        #region VirtualScroll_DataBinding

        /// <summary>
        /// Modifies the start index and page size (if needed) to implement virtual scrolling
        /// </summary>
        private void VirtualScroll_DataBinding( object sender, EventArgs e )
        {
            if ( this.Enabled == false )
            {
                return;
            }

            // The query window is widened or moved in place on the owner data source before the
            // grid binds.
            DataSourceObject dso = this.DataView.OwnerDataSource;
            int originalStartIndex = dso.StartRowIndex;

            // The window shifts by the cache offset. When the source was already limited
            // (MaximumRows > 0, as with paging), the cache is cut at the end of that original
            // window. For example, start 100, max 50, offset 30, cache 58: start becomes 130, and
            // 188 exceeds 150, so max becomes 100 + 50 - 130 = 20.
            dso.StartRowIndex += this.RowCacheOffsetIndex;
            if ( dso.MaximumRows > 0 )
            {
                if ( dso.StartRowIndex + this.RowCacheSize > originalStartIndex + dso.MaximumRows )
                {
                    dso.MaximumRows = originalStartIndex + dso.MaximumRows - dso.StartRowIndex;
                }
                else
                {
                    dso.MaximumRows = this.RowCacheSize;
                }
            }
            else
            {
                // An unlimited source gets exactly the cache size.
                dso.MaximumRows = this.RowCacheSize;
            }

            // Each binding loads a different slice of rows, so the grid is told to clear the
            // records it already holds.
            this.Grid.RequireRecordsClear = true;
        }
        #endregion //VirtualScroll_DataBinding

        #region VirtualScroll_ScrollTopChanged

        /// <summary>
        /// Update the StartRow for the rows being displayed.
        /// </summary>
        private void VirtualScroll_ScrollTopChanged( object sender, int oldValue )
        {
            // This centres the cache on the visible rows. For example, ScrollTop 1000 with row
            // height 20 gives row 50. A cache of 58 and 19 visible rows give (58 - 19) / 2 = 19
            // spare rows, so the offset is 31. Results below 0 are stored as 0 by the setter.
            this.RowCacheOffsetIndex = ( this.Grid.ScrollTop / this.AverageRowHeight )
                - ( ( this.RowCacheSize - ( this.GetContainerHeight() / this.AverageRowHeight ) ) / 2 );

        }
        #endregion //VirtualScroll_ScrollTopChanged

        #region OnUnload

        /// <summary>
        /// Clean up events we've attached to.
        /// </summary>
        protected override void OnUnload()
        {
            // Each detach mirrors an attach in OnLoad or BehaviorsLoaded and clears the field, so
            // the null checks there allow a clean reattach.
            if ( this._dataBinding != null )
            {
                this.Grid.BehaviorEvents.DataBinding -= this._dataBinding;
                this._dataBinding = null;
            }
            if ( this._behaviorsLoaded != null )
            {
                this.Grid.BehaviorEvents.BehaviorsLoaded -= this._behaviorsLoaded;
                this._behaviorsLoaded = null;
            }
            if ( this._scrollTopChanged != null )
            {
                this.Grid.BehaviorEvents.ScrollTopChanged -= this._scrollTopChanged;
                this._scrollTopChanged = null;
            }
            if ( this._paging != null && this._pageIndexChanging != null )
            {
                this._paging.PageIndexChanging -= this._pageIndexChanging;
                this._pageIndexChanging = null;
            }
        }
        #endregion //OnUnload

        #region RegisterScripts


        /// <summary>
        /// Registers client side scripts related to the grid control.
        /// </summary>
        protected override void RegisterScripts( List<ScriptReference> scriptReferences )
        {
            base.RegisterScripts( scriptReferences );

            ScriptReference igGridScript = new ScriptReference();
            igGridScript.Assembly = this.GetType().Assembly.FullName;
            // The debug build loads the readable script resource, and release loads the other
            // resource of the same file name.
            igGridScript.Name = (FrameworkAssemblyRef.IsDebug) ?
                "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridVirtualScrolling.js" :
                "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridVirtualScrolling.js";
            scriptReferences.Add( igGridScript );
        }
        #endregion //RegisterScripts

        #region PropCount

        /// <summary>
        /// Gets the number of properties stored by the behavior.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // This covers the integer slots declared near the end of the class, which run up
                // to 6. Raise it when adding a slot.
                return 7;
            }
        }
        #endregion //PropCount

        #region SaveClientProperties

        /// <summary>
        /// Writes the virtual scrolling settings to the client.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // the client gets the resolved style class of the scroll tip, the server keeps its own value
            string tooltipCssClass = this.TooltipCssClass;
            // The client must receive the resolved style class of role 0. TooltipCssClass is
            // swapped only for the duration of the base write.
            string styleClass = this.Grid.RunBot.StyleBot.GetStyleClassString( this.GetRoleInfo( 0 ).Index, tooltipCssClass );
            this.SetValue( PropTooltipCSSClass, styleClass );
            base.SaveClientProperties();
            // The server value is restored right after the base write. Leaving the resolved string
            // in place would make the next resolution start from it.
            this.SetValue( PropTooltipCSSClass, tooltipCssClass );

            this.WriteClientOnlyProperty( "vsm", ( int )this.ScrollingMode );
            this.WriteClientOnlyProperty( "vscf", this.RowCacheFactor );
            this.WriteClientOnlyProperty( "vstf", this.ThresholdFactor );
            // "rs" is written only when a page change was handled in this request.
            if ( this._resetScroll )
            {
                this.WriteClientOnlyProperty( "rs", "1" );
            }

            int recordCount = 0;
            // The current page size is used when paging exists and is enabled. A paging object
            // that is not a GridBehavior counts as enabled.
            if ( this._paging != null )
            {
                GridBehavior pagingBehavior = this._paging as GridBehavior;
                if ( pagingBehavior == null || pagingBehavior.Enabled )
                {
                    recordCount = this._paging.CurrentPageSize;
                }
            }
            // When no paging applies, or it reports fewer than 1 row, the total from the data
            // adapter is sent instead.
            if ( recordCount < 1 )
            {
                recordCount = this.DataView.DataAdapter.GetRecordCount();
            }
            this.WriteClientOnlyProperty( "rc", recordCount );
        }
        #endregion //SaveClientProperties

        #region OnAction

        /// <summary>
        /// Handles the request for more rows sent from the client.
        /// </summary>
        protected override void OnAction( string actionType, object id, object value, object tag )
        {
            base.OnAction( actionType, id, value, tag );

            if ( actionType == "MoreRows" )
            {
                // The old values are captured before the request is applied, so an unchanged
                // window does not trigger a rebind or the RowsRequested event.
                int oldOffsetIndex = this.RowCacheOffsetIndex;
                int oldCacheSize = this.RowCacheSize;

                // topRowIndex goes through the setter, so a negative value becomes 0. A rowsRange
                // of 0 makes RowCacheSize fall back to the derived size.
                this.RowCacheOffsetIndex = DictionarySerialization.GetValue<int>( value, "topRowIndex" );
                this.RowCacheSize = DictionarySerialization.GetValue<int>( value, "rowsRange" );

                if ( oldOffsetIndex != this.RowCacheOffsetIndex || oldCacheSize != this.RowCacheSize )
                {
                    // When data is kept in view state, it is invalidated first so DataBind goes
                    // back to the data source for the new window.
                    if ( this.Grid.EnableDataViewState )
                    {
                        this.Grid.InvalidateDataSource();
                    }
                    this.Grid.DataBind();
                    // This is raised only after binding, with the new offset and size, so handlers
                    // see the window just loaded.
                    this.OnRowsRequested( this.RowCacheOffsetIndex, this.RowCacheSize );
                }
            }
        }
        #endregion //OnAction

        #region OnCallbackRender

        /// <summary>
        /// Renders the requested rows into the callback response.
        /// </summary>
        protected override void OnCallbackRender( Framework.CallbackObject callbackObject, StringBuilder responseJSONString )
        {
            base.OnCallbackRender( callbackObject, responseJSONString );

            CallbackResponse response = new CallbackResponse();
            StringBuilder sb = new StringBuilder( 64 * 1024 );
            StringWriter stringWriter = new StringWriter( sb );
            HtmlTextWriter writer = new HtmlTextWriter( stringWriter );

            XslCompiledTransform transformer = new XslCompiledTransform();
            // The renderer supplies an XSL that turns the grid's XML into row markup only, which
            // is all the callback returns.
            XmlTextReader reader = new XmlTextReader( ( ( GridRenderer )this.Grid.Renderer ).GenerateRecordsXsl( this.Grid ) );
            transformer.Load( ( XmlReader )reader );

            XmlWriterSettings settings = transformer.OutputSettings.Clone();
            // Indentation is off for the same reason as the newline setting below, so the row
            // markup stays on one line.
            settings.Indent = false;
            settings.NewLineChars = ""; // New Line Chars might influence computing the parameters of the new rows.

            XmlReader xmlReader = XmlReader.Create( new StringReader( this.Grid.XmlRoot.CreateNavigator().OuterXml ) );
            XmlWriter xslWriter = XmlWriter.Create( writer, settings );
            transformer.Transform( xmlReader, xslWriter );

            // Whitespace around the markup is trimmed before it is sent.
            response.RowsHTML = sb.ToString().Trim();

            // These members are appended with no opening comma or braces. The builder must already
            // be positioned where a new JSON member may begin.
            responseJSONString.Append( "\"vsResponse\":" );
            responseJSONString.Append( BaseGrid.JavaScriptSerializer.Serialize( response ) ); 
            responseJSONString.Append( ",\"vsIndex\":" ).Append( this.RowCacheOffsetIndex);
            responseJSONString.Append( ",\"vsSize\":" ).Append( this.RowCacheSize );
        }
        #endregion //OnCallbackRender
       
        #region GetRoleCount
        /// <summary>
        /// Gets the number of the roles that will be used to style this element. 
        /// </summary>
        protected override int  GetRoleCount()
        {
 	        return 1;
        }
        #endregion //GetRoleCount (+)

        #region GetRoleInfo
        /// <summary>
        /// Gets the role info by index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>Null if the index is invalid.</returns>
        protected override RoleInfo GetRoleInfo( int index )
        {
            // An index outside 0 to GetRoleCount() - 1 returns null instead of throwing.
            if ( index < 0 || index >= this.GetRoleCount() )
            {
                return null;
            }

            return _roleInfos[ index ];
        }
        #endregion //GetRoleInfo
        #endregion //Base Class Overrides

        #region VirtualScrollingClientEvents
        /// <summary>
        /// VirtualScrolling client events
        /// </summary>
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
        [ PersistenceMode( PersistenceMode.InnerProperty )]
        [ NotifyParentProperty( true )]
        [ LocalizedCategory( "LC_Behavior" ) ]
		[ LocalizedDescription("LD_P_ClientEvents") ]
        public VirtualScrollingClientEvents VirtualScrollingClientEvents
        {
            get
            {
                // The as-cast yields null if the base holds client events of another type.
                // CreateClientEvents below keeps the type right.
                return base.ClientEvents as VirtualScrollingClientEvents;
            }
        }

        /// <summary>
        /// Provides a type-safe override of <see cref="base.CreateClientEvents()"/> for the <see cref="VirtualScrollingClientEvents"/>.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            // The typed instance returned here is what makes the cast in
            // VirtualScrollingClientEvents succeed.
            return new VirtualScrollingClientEvents( this.Grid, this, this.IsTrackingViewState );
        }
        #endregion //VirtualScrollingClientEvents

        #region Framework Overrides
        internal static readonly object EventRowsRequestedID = new object();

        /// <summary>
        /// Attach to this event to populate the grid with the specific data.
        /// </summary>
        [ LocalizedDescription("LD_WDG_E_VirtualScrollingRowsRequested")]
        [ Browsable( false ) ]
        public event RowsRequestedHandler RowsRequested
        {
            add
            {
                // Handlers are kept in the grid's event list under the static key, not on this
                // behavior.
                this.Grid.GridEvents.AddHandler( VirtualScrolling.EventRowsRequestedID, value );
            }

            remove
            {
                this.Grid.GridEvents.RemoveHandler( VirtualScrolling.EventRowsRequestedID, value );
            }
        }

        /// <summary>
        /// Gets whether a handler is attached to the <see cref="RowsRequested"/> event.
        /// </summary>
        [Browsable(false)]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool HasRowsRequestedHandled
        {
            get
            {
                return this.Grid.GridEvents[VirtualScrolling.EventRowsRequestedID] != null;
            }
        }


        private bool _resetScroll;

        /// <summary>
        /// This does nothing when no handler is attached. The handler receives the grid as sender,
        /// not this behavior.
        /// </summary>
        public void OnRowsRequested( int startRowIndex, int numberOfRows )
        {
            if ( this.HasRowsRequestedHandled )
            {
                VirtualScrollingEventArgs e = new VirtualScrollingEventArgs( startRowIndex, numberOfRows );
                ( ( RowsRequestedHandler )( this.Grid.GridEvents[ VirtualScrolling.EventRowsRequestedID ] ) ).Invoke( this.Grid, e );
            }
        }

        #endregion //Framework Overrides
        #region UI States

        #region Member Variables
        private GridBehaviorEvents.DataBindingHandler _dataBinding;
        private GridBehaviorEvents.BehaviorsLoadedHandler _behaviorsLoaded;
        private GridBehaviorEvents.ScrollTopChangedHandler _scrollTopChanged;
        private IPaging _paging;
        private PageIndexChangingHandler _pageIndexChanging;
        #endregion //Member Variables

        #region Const Member Variables
        /// <summary>
        /// These are integer slots for stored values. Each must be unique and below PropCount.
        /// </summary>
        private const int PropDataFetchDelay = 1;
        private const int PropTooltipCSSClass = 2;
        private const int ROW_CACHE_OFFSET = 3;
        private const int ROW_CACHE_SIZE = 4;
        private const int AVERAGE_ROW_HEIGHT = 5;
        private const int PropToolTipVisibility = 6;
        #endregion //Const Member Variables

        #endregion //UI States

        #region Role infos
        /// <summary>
        /// The TOOLTIP role info object.
        /// </summary>
        private RoleInfo[ ] _roleInfos = 
           { 
               new RoleInfo( "VirtualScrollTooltip", -1, null, 0 ) 
           };
        #endregion //Role infos

        #region CallbackResponse class
        // Represents a special response class that needs to be serialized to JSON
        // and returned to the browser.
        private class CallbackResponse
        {
            public string RowsHTML
            {
                get;
                set;
            }
        }
        #endregion //CallbackResponse class

        #region IRecordOffsetIndex
        int IRecordOffsetIndex.RecordOffsetIndex {
            // This exposes the current cache offset so other code can map cached row positions to
            // data rows.
            get { return this.RowCacheOffsetIndex; }
        }
        #endregion //IRecordOffsetIndex
    }
    #region VirtualScrollingClientEvents

    /// <summary>
	/// Represents the collection of client side events for an individual <see cref="VirtualScrollingClientEvents"/>.
	/// </summary>
	public class VirtualScrollingClientEvents : ClientEventsBase
	{
		#region Constants

		/// <summary>
		/// These IDs must stay in the same order as the names in _namesLocal.
		/// </summary>
		private const int MoreRowsRequestingID = 1;
        private const int MoreRowsReceivedID = 2;
        private const int FormatToolTipID = 3;

		private const int NumberOfPropertiesLocal = 3;

		/// <summary>
        /// The number of ClientEvents on this ClientEvents object.
		/// </summary>
        protected const int NumberOfProperties = 4;

		#endregion

		#region Member Variables

        private string[] _namesLocal = new string[] {
		"MoreRowsRequesting", "MoreRowsReceived", "FormatToolTip"};

		private VirtualScrolling _scrolling;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualScrollingClientEvents"/> class.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="scrolling"></param>
		/// <param name="trackViewState"></param>
        public VirtualScrollingClientEvents( WebDataGrid owner, VirtualScrolling scrolling, bool trackViewState )
			: base( owner, trackViewState)
		{
            this.AddNames( _namesLocal );
            this._scrolling = scrolling;
		}
		#endregion
		
		#region Properties
        private VirtualScrolling Scrolling
        {
            get { return this._scrolling; }
        }
		#region Public

	    #region MoreRowsRequesting
        /// <summary>
        /// Contains name of the javascript function to execute before more rows are requested.
        /// </summary>
        /// <remarks>
        /// The JavaScript function to call has the following signature:<br />
        /// function <b>functionName</b> ( sender, eventArgs ),<br />
        /// where <i>functionName</i> is the name of the function passed in,<br />
        /// <i>sender</i> is the grid object, and <i>eventArgs</i> is the standard event args object.
        /// </remarks>
        [LocalizedDescription("LD_VirtualScrollingClientEvents_MoreRowsRequesting")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MoreRowsRequesting
        {
            get
            {
                return this.GetProperty(MoreRowsRequestingID);
            }

            set
            {
                this.SetProperty(MoreRowsRequestingID, value);
            }
        }

        #endregion MoreRowsRequesting

        #region MoreRowsReceived
        /// <summary>
        /// Contains name of the javascript function to execute after more rows were received.
        /// </summary>
        /// <remarks>
        /// The JavaScript function to call has the following signature:<br />
        /// function <b>functionName</b> ( sender, eventArgs ),<br />
        /// where <i>functionName</i> is the name of the function passed in,<br />
        /// <i>sender</i> is the grid object, and <i>eventArgs</i> is the standard event args object.
        /// </remarks>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_VirtualScrollingClientEvents_MoreRowsReceived")]
        [DefaultValue("")]
        public string MoreRowsReceived
        {
            get
            {
                return this.GetProperty(MoreRowsReceivedID);
            }

            set
            {
                this.SetProperty(MoreRowsReceivedID, value);
            }

        }
        #endregion MoreRowsReceived

        #region FormatToolTip
        /// <summary>
        /// Contains name of the javascript function to format the scroll tip.
        /// </summary>
        /// <remarks>
        /// The JavaScript function to call has the following signature:<br />
        /// function <b>functionName</b> ( sender, eventArgs ),<br />
        /// where <i>functionName</i> is the name of the function passed in,<br />
        /// <i>sender</i> is the grid object, and <i>eventArgs</i> is the standard event args object.
        /// </remarks>
        [LocalizedDescription("LD_VirtualScrollingClientEvents_FormatToolTip")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FormatToolTip
        {
            get
            {
                return this.GetProperty(FormatToolTipID);
            }

            set
            {
                this.SetProperty(FormatToolTipID, value);
            }

        }
        #endregion FormatToolTip
		
		#endregion Public

		#endregion Properties

		#region Methods

		#region Protected
	    
	    /// <summary>
	    /// Use to determine the postback autoflag associated with the client event with the given index.
	    /// </summary>
	    /// <param name="indexOfClientEventName"></param>
	    protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
	    {
	        // Only MoreRowsRequesting forces an asynchronous postback. The other events follow the
	        // base rule.
	        if (MoreRowsRequestingID == indexOfClientEventName)
	            return AutoPostBackFlag.Async;

	        return base.PostBackAction(indexOfClientEventName);
	    }
		#endregion Protected

		#endregion Methods
	}
	#endregion  //VirtualScrollingClientEvents

	/// <summary>
	/// Event  args for the <see cref="VirtualScrolling.RowsRequested"/>  event
	/// </summary>
	public class VirtualScrollingEventArgs : EventArgs
	{
		#region VirtualScrollingEventArgs
		private int _startRowIndex;
		private int _numberOfRows;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualScrollingEventArgs "/> class.
        /// </summary>
        public VirtualScrollingEventArgs(int startRowIndex, int numberOfRows)
			
		{
			this._startRowIndex = startRowIndex;
			this._numberOfRows = numberOfRows;
		}
		#endregion VirtualScrollingEventArgs


		#region Properties
		
		#region Public

		/// <summary>
        /// Zero based index of the first row to send.
		/// </summary>
		public int StartRowIndex
		{
			get
			{
				return _startRowIndex;
			}
		}

		/// <summary>
		/// Gets the number of rows requested.
		/// </summary>
		public int NumberOfRows
		{
			get
			{
				return _numberOfRows;
			}
		}

		#endregion Public

		#endregion Properties
	}
}
