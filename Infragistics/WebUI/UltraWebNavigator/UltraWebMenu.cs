namespace Infragistics.WebUI.UltraWebNavigator
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
    using System.Collections;
    using System.Collections.Specialized;
	using System.Drawing;
    using System.Drawing.Design;
    using System.Data;
    using System.Xml;
    using System.IO;
    using Infragistics.WebUI.Shared;


    #region UltraWebMenu

    //EVENTHANDLERS

    /// <summary>
    /// Represents the method that will handle the <see cref="UltraWebMenu.MenuItemClicked"/>
    /// event of the <see cref="UltraWebMenu"/> control.
    /// </summary>
    public delegate void MenuItemClickedEventHandler(object sender, WebMenuItemEventArgs e);
    /// <summary>
    /// Represents the method that will handle the <see cref="UltraWebMenu.MenuItemChecked"/>
    /// event of the <see cref="UltraWebMenu"/> control.
    /// </summary>
    public delegate void MenuItemCheckedEventHandler(object sender, WebMenuItemCheckedEventArgs e);
    /// <summary>
    /// Represents the method that will handle the <see cref="UltraWebMenu.MenuItemBound"/>
    /// event of the <see cref="UltraWebMenu"/> control.
    /// </summary>
    public delegate void MenuItemBoundEventHandler(object sender, WebMenuItemEventArgs e);


    /// <summary>
    /// The WebMenu is a sophisticated client-side menu control that uses inline DHTML menus
    /// to enable developers to create large menus with many levels using minimal code. New
    /// check box support now allows developers to create menus where the user can toggle the
    /// check box value alla a Microsoft Outlook, as well as check multiple items. This control
    /// includes automatic support for all popular browsers using either client-side
    /// (downlevel) or inline (uplevel) rendering and supports state retention when used in
    /// combination with the WebTab control. The WebMenu offers extensive customization through
    /// its design-time Properties Editor and does not require codingto customize images and
    /// behavior.
    /// </summary>
    [Designer("Infragistics.WebUI.UltraWebMenu.Design.UltraMenuDesigner," +
     "Midenix.WebUI.UltraWebMenu.v9.2.Design, Version=9.2.20092.2014, Culture=neut" +
     "ral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [ParseChildren( true )]
    [ToolboxData( "<{0}:UltraWebMenu runat=server></{0}:UltraWebMenu>" )]
    [DefaultEvent("MenuItemClicked")]
    [DefaultProperty("Items")]
    [LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
    [Infragistics.WebUI.Shared.UltraLicense("UltraWebNavigator")]
    [Infragistics.WebUI.Design.IntellisenseTargetNamespace("http://schemas.navcontrols.example/ASPNET/WebControls/WebNavigator")]
    public class UltraWebMenu : HierarchicalDataBoundControl,
                                IPostBackEventHandler, IPostBackDataHandler, 
                                Infragistics.WebUI.Shared.IUltraLicensedComponent, 
                                Infragistics.WebUI.Design.IGetClientSideEvents,
                                Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization,
                                Infragistics.WebUI.Shared.IProvideAppStyling
                            
    {
		/**
		 * CONSTANTS
		 */
        
		internal String JavaScriptFileNameDefault = "Infragistics.WebUI.UltraWebNavigator.js.ig_webmenu.js";
		
        /*FACTORY DEFAULTS*/



        internal static String SubMenuImageDefault = "Infragistics.WebUI.UltraWebNavigator.Img.ig_menutri.gif";
        internal const String ImageDirectoryDefault = "";
        internal static String ScrollImageTopDefault =         "Infragistics.WebUI.UltraWebNavigator.Img.ig_menu_scrollup.gif";
        internal static String ScrollImageTopDisabledDefault = "Infragistics.WebUI.UltraWebNavigator.Img.ig_menu_scrollup_disabled.gif";
        internal static String ScrollImageBottomDefault =      "Infragistics.WebUI.UltraWebNavigator.Img.ig_menu_scrolldown.gif";
        internal static String ScrollImageBottomDisabledDefault = "Infragistics.WebUI.UltraWebNavigator.Img.ig_menu_scrolldown_disabled.gif";


        // app styling images
        internal static String AppStyling_SubMenuImageDefault = "ig_menutri.gif";
        internal static String AppStyling_ScrollImageTopDefault = "ig_menu_scrollup.gif";
        internal static String AppStyling_ScrollImageTopDisabledDefault = "ig_menu_scrollup_disabled.gif";
        internal static String AppStyling_ScrollImageBottomDefault = "ig_menu_scrolldown.gif";
        internal static String AppStyling_ScrollImageBottomDisabledDefault = "ig_menu_scrolldown_disabled.gif";    



        /*    C O D E */
              /**
         * MEMBERS
         **/

        internal RenderProps rp;
        private string fileUrl;
        private string xslFile;
        private DataBindMenu dataBinding;
        private object dataSource;
        private ItemBindingCollection _bindings;
        private bool _dataBound;
        private XmlDocument filterDoc;
        private Infragistics.WebUI.Shared.Cursors cursor = Infragistics.WebUI.Shared.Cursors.Auto;
        private FileFlags fileFlags = FileFlags.StylesAndItems;
        private int[] levelCounters = new int[30];

		/// <summary>
        /// Initializes a new instance of <see cref="UltraWebMenu"/>
        /// </summary>
		public UltraWebMenu()
		{
			// rp must exist before anything else, because every property and the image set read
			// through it. The expand image gets the embedded default here.
			rp = new RenderProps(); 
			rp.webMenu = this;
			rp.ExpandImage = SubMenuImageDefault;

			try
			{
				// Validation runs in the constructor so the license is held for the control's
				// lifetime and released in Dispose.
				license = LicenseManager.Validate(typeof(UltraWebMenu), this) as Infragistics.WebUI.Shared.UltraLicense;
				
			}
				// this NullRef is expected during design mode on a WebForm still being laid out
			catch( NullReferenceException )
			{
			}

			rp.Items	= new Items();
			rp.styles	= new Styles();
			rp.Levels	= new Levels();
            rp.projectProps = new ProjectProps();
            rp.ProjectProps.ComponentTarget = ComponentTarget.HorizontalMenu; 
            // The image URL set is built from rp.Style, so rp.Style must already exist at this
            // point.
            rp.menuImages = new MenuImageUrls(false, rp.Style);
			dataBinding = new DataBindMenu(this);

			// Design-mode detection and item wiring wait for Init, because Site and Page are not
			// set yet in the constructor.
			this.Init +=new EventHandler(Control_Init);
		}

        #region IGetClientSideEvents Interface

        string Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideControlName()
        {
		    return ID;
        }

        object Infragistics.WebUI.Design.IGetClientSideEvents.GetClientSideEvents()
        {
			return this.MenuClientSideEvents;
        }

        #endregion IGetClientSideEvents Interface

        private void Control_Init(object sender, EventArgs e)
        {
			Page page = this.Page;
			// Either the control's Site or the page's Site can signal design mode, and either one
			// is enough.
			if (this.Site != null && this.Site.DesignMode == true ||
				page != null && page.Site != null && page.Site.DesignMode == true)
				rp.DesignMode = true;

			this.Items.setControl(this);
            // This call also creates the WebAgent instance, which DesignRefresh and Render later
            // use through the agent field.
            this.WebAgent.HandleAppStylingOnInit(this);
        }

		protected override System.Web.UI.WebControls.Style CreateControlStyle()
		{
			// The control's ControlStyle is the same object as rp.Style, so WebControl style edits
			// reach the renderer.
			return rp.Style;
		}

        #region IProvideAppStyling
        WebAgent agent;
        protected internal WebAgent WebAgent
        {
            get
            {
                // The agent is created lazily and reused, so all styling calls share one state.
                if (this.agent == null)
                    this.agent = new WebAgent(this, Infragistics.WebUI.Shared.AppStyling.StyleInfoNames.UltraWebMenu);

                return this.agent;
            }
        }

        [LocalizedDescription("LD_StyleSetName")]
        [LocalizedCategory("LC_AppStyling")]
        [DefaultValue("")]
        [Editor("Infragistics.WebUI.Design.StyleSetNameEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string StyleSetName
        {
            get
            {
                object stylename = this.ViewState["StyleName"];
                if (!(stylename is string))
                    return String.Empty;

                return (string)stylename;
            }
            set
            {
                // An unchanged value returns early, so cached parsed styles are not thrown away
                // needlessly.
                if (this.StyleSetName == value)
                    return;

                // Clearing parsedStyles forces the style set to be parsed again with the new name.
                this.parsedStyles = null;
                this.ViewState["StyleName"] = value;
            }
        }

        string Infragistics.WebUI.Shared.IProvideAppStyling.StyleSheetFileName
        {
            get { return this.WebAgent.StyleInfo.CssFileName; }
            set { /*no op*/ }
        }

        ParsedStyleCollection parsedStyles;
        ParsedStyleCollection Infragistics.WebUI.Shared.IProvideAppStyling.ParsedStyles
        {
            get
            {
                return this.parsedStyles;
            }
            set
            {
                this.parsedStyles = value;
            }
        }
        
        [LocalizedDescription("LD_EnableAppStyling")]
        [LocalizedCategory("LC_AppStyling")]
        [DefaultValue(typeof(DefaultableBoolean), "NotSet")]
        public DefaultableBoolean EnableAppStyling
        {
            get
            {
                object appStyling = this.ViewState["EnableAppStyling"];
                // A missing entry means NotSet, which leaves the decision to the app-wide setting.
                return appStyling != null ? (DefaultableBoolean)appStyling : DefaultableBoolean.NotSet;
            }
            set
            {
                this.ViewState["EnableAppStyling"] = value;
            }
        }

        [LocalizedDescription("LD_StyleSetPath")]
        [LocalizedCategory("LC_AppStyling")]
        [DefaultValue("")]
        public string StyleSetPath
        {
            get
            {
                object stylepath = this.ViewState["StyleSetPath"];
                if (!( stylepath is string))
                    return String.Empty;

                return (string)stylepath;
            }
            set
            {
                if (this.StyleSetPath == value)
                    return;

                // As with StyleSetName, the cached parsed styles are invalidated when the path
                // changes.
                this.parsedStyles = null;
                this.ViewState["StyleSetPath"] = value;
            }
        }

        string Infragistics.WebUI.Shared.IProvideAppStyling.StylePrefix
        {
            get { return this.WebAgent.StyleInfo.CssPrefix; }
            set { /*no op*/ }
        }

        void Infragistics.WebUI.Shared.IProvideAppStyling.DesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath)
        {
            // This relies on agent having been created by Init or by an earlier WebAgent access,
            // and uses the field without the lazy getter.
            this.agent.HandleDesignRefresh(enableAppStyling, styleSetName, styleSetPath);
            return;
        }
         
        string Infragistics.WebUI.Shared.IProvideAppStyling.ResolveImageUrl(string url)
        {
            return this.WebAgent.ResolveImageUrl(url);
        }

        void Infragistics.WebUI.Shared.IProvideAppStyling.InitializeStyles()
        {
            // Built-in default styles apply only when app styling is off, so they do not override
            // a style set.
            if (!this.WebAgent.EnableAppStylingResolved)
            {
                this.rp.InitializeDefaultMenuStyles();
            }

            // Each role index ties a style object to its entry in the app style set. The index
            // must match WebMenuStyleIndex.
            this.WebAgent.InitializeStyleRole(this.rp.Style,                    (int)WebMenuStyleIndex.Control);
            this.WebAgent.InitializeStyleRole(this.IslandStyle,                 (int)WebMenuStyleIndex.Island);
            this.WebAgent.InitializeStyleRole(this.HoverItemStyle,              (int)WebMenuStyleIndex.HoverItem);
            this.WebAgent.InitializeStyleRole(this.ItemStyle,                   (int)WebMenuStyleIndex.Item);
            this.WebAgent.InitializeStyleRole(this.LeafItemStyle,               (int)WebMenuStyleIndex.LeafItem);
            this.WebAgent.InitializeStyleRole(this.ParentItemStyle,             (int)WebMenuStyleIndex.ParentItem);
            this.WebAgent.InitializeStyleRole(this.TopLevelLeafItemStyle,       (int)WebMenuStyleIndex.TopLevelLeafItem);
            this.WebAgent.InitializeStyleRole(this.TopLevelParentItemStyle,     (int)WebMenuStyleIndex.TopLevelParentItem);
            this.WebAgent.InitializeStyleRole(this.HeaderStyle,                 (int)WebMenuStyleIndex.Header);
            this.WebAgent.InitializeStyleRole(this.SeparatorStyle,              (int)WebMenuStyleIndex.Separator);
            this.WebAgent.InitializeStyleRole(this.DisabledStyle,               (int)WebMenuStyleIndex.Disabled);
            this.WebAgent.InitializeStyleRole(this.TopLevelHoverItemStyle,      (int)WebMenuStyleIndex.TopLevelHoverItem);
            this.WebAgent.InitializeStyleRole(this.TopSelectedStyle,                 (int)WebMenuStyleIndex.TopSelected);

            // Class strings can be read only after this call, because it merges the style set into
            // the role styles.
            this.WebAgent.HandleAppStylingInitializeStyles();

            // apply changes back to the RenderProps, priming them before rendering
            this.rp.MenuProps.IslandClass =             this.WebAgent.GetStyleClassString( this.IslandStyle );
            this.rp.MenuProps.HoverItemClass =          this.WebAgent.GetStyleClassString( this.HoverItemStyle );
            this.rp.MenuProps.ItemClass =               this.WebAgent.GetStyleClassString( this.ItemStyle );
            this.rp.MenuProps.LeafItemClass =           this.WebAgent.GetStyleClassString( this.LeafItemStyle );
            this.rp.MenuProps.ParentItemClass =         this.WebAgent.GetStyleClassString( this.ParentItemStyle );
            this.rp.MenuProps.HeaderClass =             this.WebAgent.GetStyleClassString( this.HeaderStyle );
            this.rp.MenuProps.SeparatorClass =          this.WebAgent.GetStyleClassString( this.SeparatorStyle );
            this.rp.MenuProps.DisabledClass =           this.WebAgent.GetStyleClassString( this.DisabledStyle );
            this.rp.MenuProps.TopLevelHoverItemClass =  this.WebAgent.GetStyleClassString( this.TopLevelHoverItemStyle );
            // Top-level hover items carry both class names, such as "topHover hover". This line
            // needs HoverItemClass to have been assigned first.
            this.rp.MenuProps.TopLevelHoverItemClass += (" " + this.rp.MenuProps.HoverItemClass);
            this.rp.MenuProps.TopLevelLeafItemClass =   this.WebAgent.GetStyleClassString( this.TopLevelLeafItemStyle );
            this.rp.MenuProps.TopLevelParentItemClass = this.WebAgent.GetStyleClassString( this.TopLevelParentItemStyle );
            this.rp.MenuProps.TopSelectedStyleClass =   this.WebAgent.GetStyleClassString( this.TopSelectedStyle );
        }

		string  Infragistics.WebUI.Shared.IProvideAppStyling.StyleSetPathResolved
		{
			get { return this.WebAgent.StyleSetPathResolved; }
		}
        #endregion IProvideAppStyling

        /****************************************************************************
         * PROPERTIES, TABID=100
         ***************************************************************************/

        #region EnableCrawlerDetection

        /// <summary>
        /// Determines whether to treat menu items as anchors when the request is from a crawler.  Included for for SEO functionality.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_EnableCrawlerDetection" )]
        [DefaultValue(true)]
        public bool EnableCrawlerDetection
        {
            get { return rp.MenuProps.enableCrawlerDetection; }
            set { rp.MenuProps.enableCrawlerDetection = value; }
        }
        #endregion //EnableCrawlerDetection

        #region EnhancedRendering

        /// <summary>
        /// Indicates whether to render the UltraWebMenu using cascading style sheets (CSS).
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_EnhancedRendering" )]        
        [DefaultValue(true)]
        public bool EnhancedRendering
        {
            get { return rp.MenuProps.enhancedRendering; }
            set
            {
				// At design time, move the island formatting onto the control and item styles.
				// ------------------------------------------------------------------ starts
				if ( rp.DesignMode && ! rp.MenuProps.enhancedRendering.Equals( value ) )
				{
					if ( value )
					{
						// A value is moved only when the island style exists and sets it. Each
						// target gets it only when that style is non-empty and does not set the
						// value already.
						if ( rp.MenuProps.HasIslandStyle && ! rp.MenuProps.IslandStyle.IsEmpty() &&
							IslandStyle.ForeColor != Color.Empty )
						{
							if ( ForeColor == Color.Empty )
								ForeColor = IslandStyle.ForeColor;
							if ( ! rp.MenuProps.ItemStyle.IsEmpty() && 
								ItemStyle.ForeColor == Color.Empty )
								ItemStyle.ForeColor = IslandStyle.ForeColor;
							if ( ! rp.MenuProps.ParentItemStyle.IsEmpty() && 
								ParentItemStyle.ForeColor == Color.Empty )
								ParentItemStyle.ForeColor = IslandStyle.ForeColor;
							if ( ! rp.MenuProps.LeafItemStyle.IsEmpty() && 
								LeafItemStyle.ForeColor == Color.Empty )
								LeafItemStyle.ForeColor = IslandStyle.ForeColor;
							
							// The island value is cleared after moving so it is not applied twice
							// under CSS rendering.
							IslandStyle.ForeColor = Color.Empty;
						}

						if ( rp.MenuProps.HasIslandStyle && ! rp.MenuProps.IslandStyle.IsEmpty() &&
							IslandStyle.Font.Size != FontUnit.Empty )
						{
							if ( Font.Size == FontUnit.Empty )
								Font.Size = IslandStyle.Font.Size;
							if ( ! rp.MenuProps.ItemStyle.IsEmpty() && 
								ItemStyle.Font.Size == FontUnit.Empty )
								ItemStyle.Font.Size = IslandStyle.Font.Size;
							if ( ! rp.MenuProps.ParentItemStyle.IsEmpty() && 
								ParentItemStyle.Font.Size == FontUnit.Empty )
								ParentItemStyle.Font.Size = IslandStyle.Font.Size;
							if ( ! rp.MenuProps.LeafItemStyle.IsEmpty() && 
								LeafItemStyle.Font.Size == FontUnit.Empty )
								LeafItemStyle.Font.Size = IslandStyle.Font.Size;
							
							// The font size is cleared for the same reason as the foreground
							// color.
							IslandStyle.Font.Size = FontUnit.Empty;
						}
					}
				}
				// ------------------------------------------------------------------ ends

				rp.MenuProps.enhancedRendering = value;
			}
        }
        #endregion //EnhancedRendering

        #region TopItemSpacing

        /// <summary>
        /// Indicates whether to force the top spacing element in each submenu using pixels. Auto allows
        /// the top spacing automatically calculate the top item spacing based on the height of the top
        /// menu item. Pixels will work with a height amount specified in pixels.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_TopItemSpacing" )]        
        [DefaultValue(TopItemSpacing.Auto)]
        public TopItemSpacing TopItemSpacing
        {
            get { return rp.MenuProps.topItemSpacing; }
            set { rp.MenuProps.topItemSpacing = value; }
        }
        #endregion //TopItemSpacing

        #region Section508Compliant

        /// <summary>
        /// Indicates whether to render the UltraWebMenu so that it is 508 compliant.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_Section508Compliant" )]
        [DefaultValue(false)]
        public bool Section508Compliant
        {
            get { return rp.Section508Compliant; }
            set { rp.Section508Compliant = value; }
        }
        #endregion //Section508Compliant

        #region MaxDataBindDepth
        
        /// <summary>
        /// Gets or sets the maximum depth of the tree to create when binding to a data source. 
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_MaxDataBindDepth" )]
        [DefaultValue( -1 )]
        public int MaxDataBindDepth
        {
            get { return rp.MaxDataBindDepth; }
            set { rp.MaxDataBindDepth = value; }
        }
        #endregion //MaxDataBindDepth

        #region TargetUrl

        /// <summary>
        /// Gets or sets the default url clicked when an item is selected.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_TargetUrl" )]
        [DefaultValue( "" )]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TargetUrl
        {
            get { return rp.TargetUrl; }
            set { rp.TargetUrl  = value; }
        }
        #endregion //TargetUrl

        #region TargetFrame

        /// <summary>
        /// Gets or sets the default target window for an item whose selection causes a navigation.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_TargetFrame" )]
        [DefaultValue( "" )]
        public string TargetFrame
        {
            get { return rp.TargetFrame; }
            set { rp.TargetFrame  = value; }
        }
        #endregion //TargetFrame

        #region TopLevelHoverItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the ActiveItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_TopLevelHoverItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style TopLevelHoverItemStyle
        {
            get
            {
				return this.rp.MenuProps.TopLevelHoverItemStyle;
			}
            
        }


        #endregion //TopLevelHoverItemStyle

        #region HeaderStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu items that are in the Header css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_HeaderStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style HeaderStyle
        {
            get { return this.rp.MenuProps.HeaderStyle; }
            
        }


        #endregion //HeaderStyle

        #region MergeStyles
        /// <summary>
        /// Indicates whether to inherit properties from the UltraWebMenu to its items.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_MergeStyles" )]
        [DefaultValue( true )]
        public bool MergeStyles
        {
            get { return rp.MergeStyles; }
            set { rp.MergeStyles  = value; }
        }
        #endregion //MergeStyles

        #region TopLevelItemImageUrl
        /// <summary>
        /// Gets or sets the image for a top menu item.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_TopLevelItemImageUrl" )]
        [DefaultValue("")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [System.Web.UI.UrlProperty]
        public string TopLevelItemImageUrl
        {
            get {  return rp.RootNodeImageUrl;  }
            set {  rp.RootNodeImageUrl = value ;  }
        }

        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeTopLevelItemImageUrl( )
        {
            // URL properties filled in internally are never written to markup, so defaults
            // resolved at run time do not get saved.
            return false;
        }
        #endregion //TopLevelItemImageUrl

        #region LeafItemImageUrl
        /// <summary>
        /// Gets or sets the image for a item that does not have any children.
        /// </summary>
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_LeafItemImageUrl" )]
        [DefaultValue("")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [System.Web.UI.UrlProperty]
        [Browsable(false)]
        public string LeafItemImageUrl
        {
            get {  return rp.LeafNodeImageUrl;  }
            set {  rp.LeafNodeImageUrl = value ;  }
        }

        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeLeafImageUrl( )
        {
            return false;
        }

        #endregion //LeafItemImageUrl

        #region ParentItemImageUrl

        /// <summary>
        /// Gets or sets the image for an item that has sub items.
        /// </summary>
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ParentItemImageUrl" )]
        [DefaultValue( "" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), Browsable( false )]
        [System.Web.UI.UrlProperty]
        public string ParentItemImageUrl
        {
            get {  return rp.ParentNodeImageUrl; }
            set {  rp.ParentNodeImageUrl = value ; }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeParentImageUrl( )
        {
            return false;
        }
        #endregion //ParentItemImageUrl

        #region TopLevelParentItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu top level parent items that are in the StatItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_TopLevelParentItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style TopLevelParentItemStyle
        {
            get { return this.rp.MenuProps.TopLevelParentItemStyle; }
            
        }


        #endregion //TopLevelParentItemStyle

        #region TopLevelLeafItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the StatItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_TopLevelLeafItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style TopLevelLeafItemStyle
        {
            get { return this.rp.MenuProps.TopLevelLeafItemStyle; }
            
        }


        #endregion //TopLevelLeafItemStyle

        #region ParentItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the ParentItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_ParentItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style ParentItemStyle
        {
            get { return this.rp.MenuProps.ParentItemStyle; }
        }
        #endregion //ParentItemStyle

        #region LeafItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the LeafItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_LeafItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style LeafItemStyle
        {
            get { return this.rp.MenuProps.LeafItemStyle; }
        }                
        #endregion //LeafItemStyle

        #region TopSelectedStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the TopSelected css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_TopSelectedStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style TopSelectedStyle
        {
            get { return this.rp.MenuProps.TopSelectedStyle; }
            
        }


        #endregion //TopSelectedStyle

        #region SeparatorStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the Separator css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_SeparatorStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style SeparatorStyle
        {
            get { return this.rp.MenuProps.SeparatorStyle; }
            
        }


        #endregion //SeparatorStyle

        #region DisabledStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the Disabled css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_DisabledStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style DisabledStyle
        {
            get { return this.rp.MenuProps.DisabledStyle; }
            
        }


        #endregion //DisabledStyle

        #region IslandStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for the island portion.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_IslandStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style IslandStyle
        {
            get { return this.rp.MenuProps.IslandStyle; }
        }
        #endregion //IslandStyle

        #region ItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the Item css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription( "LD_ItemStyle" )]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style ItemStyle
        {
            get { return this.rp.MenuProps.ItemStyle; }
        }                
        #endregion //ItemStyle

        #region HoverItemStyle
        /// <summary>
        /// Returns the <see cref="Style"/> object of the UltraWebMenu for items that are in the HoverItem css state.
        /// </summary>
        [LocalizedCategory("LC_Styles")]
        [LocalizedDescription("LD_HoverItemStyle")]
        [Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Infragistics.WebUI.Shared.Style HoverItemStyle
        {
            get { return this.rp.MenuProps.HoverItemStyle; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeHoverItemStyle()
        {
            // Style properties are persisted only when something in them is set.
            return !HoverItemStyle.IsEmpty();
        }
        #endregion //HoverItemStyle

        #region ShouldSerializeStyles
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeItemStyle()
        {
            return !ItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeIslandStyle()
        {
            return !IslandStyle.IsEmpty(); 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeDisabledStyle()
        {
            return !DisabledStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeSeparatorStyle()
        {
            return !SeparatorStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopSelectedStyle()
        {
            return !TopSelectedStyle.IsEmpty();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeItems()
        {
            // Items are persisted only when at least one root item exists.
            if (this.Items.Count > 0) return true;
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeLevels()
        {
            if (this.Levels.Count > 0) return true;
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopLevelParentItemStyle()
        {
            return !TopLevelParentItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopLevelLeafItemStyle()
        {
            return !TopLevelLeafItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeParentItemStyle()
        {
            return !ParentItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeLeafItemStyle()
        {
            return !LeafItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopLevelHoverItemStyle()
        {
            return !TopLevelHoverItemStyle.IsEmpty();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopLevelHeaderStyle()
        {
            return !HeaderStyle.IsEmpty();
        }
        #endregion //ShouldSerializeStyles

        #region HideDropDowns

        /// <summary>
        /// Set this property in conjunction with the DisplayMode property to hide the area next to 
        /// the node text for drilldowns when this property is set to true.  The 
        /// DisplayMode property must be set to AllInOne to use this property.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_HideDropDowns" )]
        [DefaultValue(true)]
        public bool HideDropDowns
        {
            get { return rp.MenuProps.hideDropDowns; }
            set { rp.MenuProps.hideDropDowns  = value; }
        }

        #endregion // HideDropDowns

        #region LeftHandDisplay

        /// <summary>
        /// Sets the display direction to left or right. This property is applicable
        /// for WebMenuStyles DrillDown and GradientBar.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_LeftHandDisplay" )]
        [DefaultValue(false)]
        public bool LeftHandDisplay
        {
            get
            {
                return rp.MenuProps.leftHandDisplay;
            }
            set 
            { 
                rp.MenuProps.leftHandDisplay  = value;
            }
        }

        #endregion // LeftHandDisplay

        #region BorderCollapse

        /// <summary>
        /// Indicates whether to collapse the spacing between DHTML elements that draw borders around the menu items.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_BorderCollapse" )]
        [DefaultValue(false)]
        public bool BorderCollapse
        {
            get { return rp.MenuProps.borderCollapse; }
            set { rp.MenuProps.borderCollapse  = value; }
        }
        #endregion //BorderCollapse

        #region XPSpacerImage

        /// <summary>
        /// A path to the base image to use for the spacer cell used with the VerticalXP style.  This absolute relative 
        /// path points to the folder on your web server that contains to the image.  The root portion of the path is mapped to 
        /// an absolute URL using the RootURL property.
        /// </summary>
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_XPSpacerImage" )]
        [DefaultValue("ig_menuXPSpacer1.gif")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [System.Web.UI.UrlProperty]
        [Browsable(false)]
        public string XPSpacerImage
        {
            get { return rp.MenuProps.XpSpacerImage; }
            set { rp.MenuProps.XpSpacerImage = value; }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeXPSpacerImage( )
        {
            return false;
        }
        #endregion // XPSpacerImage

        #region XPSpacerWidth

        /// <summary>
        /// The pixel width of the spacer cell used in the VerticalXP style.
        /// </summary>
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_XPSpacerWidth" )]
        [DefaultValue(typeof(Unit), "25px")]
        [Browsable( false )]
        public System.Web.UI.WebControls.Unit XPSpacerWidth
        {
            get { return rp.MenuProps.XpSpacerWidth; }
            set { rp.MenuProps.XpSpacerWidth  = value; }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeXPSpacerWidth( )
        {
            return false;
        }

        #endregion // XPSpacerWidth

        #region CompactRendering
        
        /// <summary>
        /// When true, the menu will render with tableless style output.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_CompactRendering" )]
        [DefaultValue(true)]
        public bool CompactRendering
        {
            get { return rp.CompactRendering; }
            set	{ rp.CompactRendering = value; }
        }
        #endregion //CompactRendering

        #region ExpandEffects

		/// <summary>
		/// Use this property to set special effects for expanding the drop down
		/// submenus.  This property is not used when the UltraWebMenu is rendering
		/// down level for non-Microsoft Internet Explorer 4.0 or higher browsers.
		/// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_ExpandEffects" )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ExpandEffects ExpandEffects
        {
            get { return rp.ExpandEffects; }
            set	{ rp.ExpandEffects = value; }
        }
		#endregion

        #region CheckBoxes

        /// <summary>
        /// Indicates whether to show a check box next to an item that has its check set to true.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_CheckBoxes" )]
        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return rp.CheckBoxes; }
            set { rp.CheckBoxes = value;  }
        }
        #endregion //CheckBoxes

        #region WebMenuStyle
        
        /// <summary>
        /// Gets or sets a value indicating the display style for the menu items.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_WebMenuStyle" )]
        [DefaultValue(WebMenuStyle.WebStandard)]
        public WebMenuStyle WebMenuStyle
        {
            get { return rp.MenuProps.WebMenuStyle; }
            set { rp.MenuProps.WebMenuStyle  = value; }
        }
        #endregion //WebMenuStyle

        #region TopAlignment
        /// <summary>
        /// A value indicating the horizontal alignment for the top level items.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_TopAligment" )]
        [DefaultValue(TextAlignment.Left)]
        public TextAlignment TopAligment
        {
            get { return rp.TopAlignment; }
            set { rp.TopAlignment  = value; }
        }
        #endregion //TopAligment

        #region CheckedImage
        /// <summary>
        /// Gets or sets the image that appears next to a checked item.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_CheckedImage" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]
        public string CheckedImage
        {
            get {  return rp.CheckedImage;  }
            set {  rp.CheckedImage	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeCheckedImage( )
        {
            return false;
        }
        #endregion //CheckedImage

        #region ItemPaddingTop
        /// <summary>
        /// Gets or sets the padding for top level menu items.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebMenu_P_ItemPaddingTop" )]
        [DefaultValue(2)]
        public int ItemPaddingTop
        {
            get {  return rp.ItemPaddingTop ;          }
            set {  rp.ItemPaddingTop = value ;        }
        }
        #endregion //ItemPaddingTop

        #region ItemSpacingTop

        /// <summary>
        /// Gets or sets the physical spacing for top level items on a UltraWebMenu.
        /// </summary>
        [DefaultValue(1)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebMenu_P_ItemSpacingTop" )]
        public int ItemSpacingTop
        {
            get {  return rp.ItemSpacingTop ;          }
            set {  rp.ItemSpacingTop = value ;        }
        }
        #endregion //ItemSpacingTop

        #region ItemPaddingSubMenus
        /// <summary>
        /// Gets or sets the physical padding for submenu items.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(2)]
        [LocalizedDescription( "LD_UltraWebMenu_P_ItemPaddingSubMenus" )]
        public int ItemPaddingSubMenus
        {
            get {  return rp.ItemPaddingSubMenus ;          }
            set {  rp.ItemPaddingSubMenus = value ;        }
        }
        #endregion //ItemPaddingSubMenus

        #region ItemSpacingSubMenus
        /// <summary>
        /// Gets or sets the physical spacing for submenu items.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebMenu_P_ItemSpacingSubMenus" )]
        [DefaultValue(0)]
        public int ItemSpacingSubMenus
        {
            get {  return rp.ItemSpacingSubMenus ;          }
            set {  rp.ItemSpacingSubMenus = value ;        }
        }
        #endregion //ItemSpacingSubMenus

        #region UncheckedImage
        /// <summary>
        /// Gets or sets the image that displays next to a unchecked item.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]
        public string UncheckedImage
        {
            get {  return rp.UncheckedImage;  }
            set {  rp.UncheckedImage	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeUncheckedImage( )
        {
            return false;
        }
        #endregion //UncheckedImage

        #region DisabledClass

        /// <summary>
        /// This is the Current css class name for the disabled state
        /// of an element.  Set this value to all items of this
        /// style.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable( EditorBrowsableState.Never )]
        [LocalizedCategory("LC_CSS Classes")]
        [LocalizedDescription( "LD_UltraWebMenu_P_DisabledClass" )]
        [Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        public string DisabledClass
        {
            get { return rp.DisabledClass; }
            set { rp.DisabledClass = value; }
        }
        #endregion

        #region TopSelectedClass
        /// <summary>
        /// This is the Current css class name for the selected state
        /// of top level menu elements.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable( EditorBrowsableState.Never )]
        [LocalizedCategory("LC_CSS Classes")]
        [LocalizedDescription( "LD_UltraWebMenu_P_TopSelectedClass" )]
        [Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        public string TopSelectedClass
        {
            get { return rp.MenuProps.topSelectedClass; }
            set { rp.MenuProps.topSelectedClass = value; }
        }
        #endregion //TopSelectedClass

        #region MenuClientSideEvents
        /// <summary>
        /// Provides access to the <see cref="MenuClientSideEvents" /> object.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_UltraWebMenu_P_MenuClientSideEvents" )]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        [NotifyParentProperty( true )]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuClientSideEvents MenuClientSideEvents
        {
            get { return rp.MenuClientSideEvents; }
            set{ rp.MenuClientSideEvents = value; }
        }
        #endregion

        #region WebMenuTarget

        /// <summary>
        /// WebMenu target is a read only setting once set at init time 
        /// by the type of UltraWebNavigator Control
        /// </summary>
        [DefaultValue(typeof(WebMenuTarget), "HorizontalMenu")]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_UltraWebMenu_P_WebMenuTarget" )]
        public WebMenuTarget WebMenuTarget
        {
            get
            {
                // Targets other than the three menu kinds are reported as HorizontalMenu.
                if (rp.ProjectProps.ComponentTarget == ComponentTarget.HorizontalMenu)
                    return WebMenuTarget.HorizontalMenu;
                else if (rp.ProjectProps.ComponentTarget == ComponentTarget.VerticalMenu)
                    return WebMenuTarget.VerticalMenu;
                else if (rp.ProjectProps.ComponentTarget == ComponentTarget.PopupMenu)
                    return WebMenuTarget.PopupMenu;

                return WebMenuTarget.HorizontalMenu;
            }

            set
            {
                // A value outside the three known targets leaves ComponentTarget unchanged.
                if (value == WebMenuTarget.HorizontalMenu)
                    rp.ProjectProps.ComponentTarget = ComponentTarget.HorizontalMenu;
                if (value == WebMenuTarget.VerticalMenu)
                    rp.ProjectProps.ComponentTarget = ComponentTarget.VerticalMenu;
                if (value == WebMenuTarget.PopupMenu)
                    rp.ProjectProps.ComponentTarget = ComponentTarget.PopupMenu;
            }
        }
        #endregion //WebMenuTarget

        #region Items
        /// <summary>
        /// Returns the <see cref="Items" /> collection of the UltraWebMenu control. The
        /// collection denotes the root items.
        /// Read only.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription( "LD_UltraWebMenu_P_Items" )]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Items Items
        {
            get {  return rp.Items ;  }
        }
        #endregion //Items
        #region Levels

        /// <summary>
        /// Returns the <see cref="Levels" /> collection of the UltraWebMenu control.
        /// Read only.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Levels Levels
        {
            get {  return rp.Levels ;  }
        }
        #endregion //Levels

        #region Cursor

        /// <summary>
        /// Sets the display Cursors for all items in the control.
        /// Child objects can override this setting by setting Cursor
        /// properites for their individual objects.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebTree_P_Cursor" )] 
        [DefaultValue(Cursors.Auto)]
        public Infragistics.WebUI.Shared.Cursors Cursor
        {
            get { return cursor; }
            set { cursor = value; }
        }
        #endregion //Cursor

        #region RenderAnchors

		/// <summary>
		/// Indicates to render anchor tags for each item so that the site can be spidered by
		/// search engines and by users having JavaScript disabled.
		/// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_UltraWebMenu_P_RenderAnchors" )]
        [DefaultValue(false)]
        public bool RenderAnchors
        {
            get { return rp.RenderAnchors; }
            set { rp.RenderAnchors  = value; }
        }
        #endregion //RenderAnchors

        #region Padding

        /// <summary>
        /// Use the Padding property to get the padding thickness of the UltraWebMenu
        /// Control. This property allows you to set the padding on any of the
        /// four sides of the control.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebMenu_P_Padding" )]
        [DefaultValue(null)]
        public Infragistics.WebUI.Shared.Padding Padding
        {
            get { return rp.Style.Padding; }
        }
        #endregion // Padding

        #region Margin

        /// <summary>
        /// Use the Margin property to get/set the margin thickness of the UltraWebMenu
        /// Control. This property when set allows you to set the margin on any of the
        /// four sides of the control.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription( "LD_UltraWebMenu_P_Margin" )]
        [DefaultValue(null)]
        public Margin Margin
        {
            get { return rp.Style.Margin; }
        }
        #endregion // Margin

        #region SubMenuImage
        /// <summary>
        /// Gets or sets the image that appears next to an item that has sub-items.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_SubMenuImage" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("ig_menutri.gif")]
        [System.Web.UI.UrlProperty]
        public string SubMenuImage
        {
            get {  return rp.SubMenuImage;  }
            set {  rp.SubMenuImage	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeSubMenuImage( )
        {
            return false;
        }
        #endregion //SubMenuImage

        #region ScrollImageTop
        /// <summary>
        /// Gets or sets the scrolling arrow image used for scrolling top level items.
        /// The image will also be used as the vertical table scrolling indicator.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ScrollImageTop" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]
        public string ScrollImageTop
        {
            get {  return rp.ScrollImageTop;  }
            set {  rp.ScrollImageTop	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeScrollImageTop( )
        {
            return false;
        }

        #endregion //ScrollImageTop

        #region ScrollImageBottom
        /// <summary>
        /// Gets or sets the scrolling arrow image used for scrolling top level items.
        /// The image will also be used as the vertical table scrolling indicator.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ScrollImageBottom" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]

        public string ScrollImageBottom
        {
            get {  return rp.ScrollImageBottom;  }
            set {  rp.ScrollImageBottom	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeScrollImageBottom( )
        {
            return false;
        }

        #endregion //ScrollImageBottom

        #region ScrollImageTopDisabled
        /// <summary>
        /// Gets or sets the scrolling arrow image used for scrolling a table downward.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ScrollImageTopDisabled" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]

        public string ScrollImageTopDisabled
        {
            get {  return rp.ScrollImageTopDisabled;  }
            set {  rp.ScrollImageTopDisabled	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeScrollImageTopDisabled( )
        {
            return false;
        }

        #endregion //ScrollImageTopDisabled

        #region ScrollImageBottomDisabled
        /// <summary>
        /// Gets or sets the scrolling arrow image used for scrolling a table leftward.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ScrollImageBottomDisabled" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]

        public string ScrollImageBottomDisabled
        {
            get {  return rp.ScrollImageBottomDisabled;  }
            set {  rp.ScrollImageBottomDisabled	   = value ;  }
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeScrollImageBottomDisabled( )
        {
            return false;
        }
        #endregion //ScrollImageBottomDisabled

        #region ImageDirectory
		
        /// <summary>
        /// The URL to the folder that contains all the images for the UltraWebMenu. This
        /// can either be an application-relative path (e.g. "/Images/") or an absolute path 
        /// (e.g. "http://localhost/Images/").
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_ImageDirectory" )]
        [System.Web.UI.UrlProperty]
        public string ImageDirectory
        {
            get { return rp.ImageDirectory; }
            set { rp.ImageDirectory = value; }
        }
        
		#endregion //ImageDirectory
        #region BackImageUrl
        
        /// <summary>
        /// Background image displayed behind the UltraWebMenu.
        /// </summary>
        [Themeable(true)]
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_BackImageUrl" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]
        public string BackImageUrl
        {
            get { return ((Infragistics.WebUI.WebControls.SimpleImage)rp.menuImages.BackgroundImage).Url; }
            set { ((Infragistics.WebUI.WebControls.SimpleImage)rp.menuImages.BackgroundImage).Url = value;}
        }
        
        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeBackImageUrl( )
        {
            return false;
        }
        #endregion // BackImageUrl

        #region DefaultItemClass

        /// <summary>
        /// This is the default css class name applied to all items.
        /// This css class will be applied first if the next element
        /// does not have the css property set.
        /// </summary>
		[Obsolete("Deprecated. Should not be used.  Use ItemStyle instead")]
        [Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
        [DefaultValue("")]
        [Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        public string DefaultItemClass
        {
            get { return rp.DefaultItemClass; }
            set { rp.DefaultItemClass = value; }
        }
        #endregion //DefaultItemClass

        #region DefaultImage
        
        /// <summary>
        /// You can specify a default image for all items that is used 
        /// unless you specifically set the Image property of an item.
        /// </summary>
        [Browsable(false)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_DefaultImage" )]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [System.Web.UI.UrlProperty]
        public string DefaultImage
        {
            get { return rp.DefaultImage; }
            set { rp.DefaultImage = value; }
        }

        // Added ShouldSerialize method so any internal properties we set don't get
        // serialized.
        //
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected virtual bool ShouldSerializeDefaultImage( )
        {
            return false;
        }
        #endregion //DefaultImage		

        #region CssClass
        /// <summary>
        /// This is the Current css class name attached to the table allowing you to 
        /// define the font, list style, etc in an external file.
        /// </summary>
        [LocalizedCategory("LC_CSS Classes")]
        [DefaultValue("")]
        [Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        public string CssClass
        {
            get { return rp.CssClass ; }
            set { rp.CssClass = value;}
        }


        #endregion //CSS Class


        #region HoverClass

        /// <summary>
        /// This is the Current css class name for the mouse over
        /// state for all menu items of the control.
        /// </summary>
        /// <remarks>
        /// <p class="body">Note that if the HoverStyle.Cascade property 
        /// (HoverCascade property in the Properties Editor) is true this 
        /// hover styles will also be applied to all child items below 
        /// this item.</p>
        /// </remarks>
		[Browsable(false)]
		[Obsolete("Deprecated. Should not be used.  Use HoverItemStyle instead")]
		[EditorBrowsable( EditorBrowsableState.Never )]
        [DefaultValue("")]
        [Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        [LocalizedCategory("LC_CSS Classes")]
        public string HoverClass
        {
            get { return rp.HoverClass; }
            set { rp.HoverClass = value;}
        }
        #endregion

        #region SeparatorClass
        
        /// <summary>
        /// This is the Current css class name for any items
        /// that have the Separator property set to true.
        /// </summary>
		[LocalizedCategory("LC_CSS Classes")]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        [Obsolete("Deprecated. Should not be used.  Use SeparatorStyle instead")]
        public string SeparatorClass
        {
            get { return rp.SeparatorClass; }
            set { rp.SeparatorClass = value; }
        }
        
        #endregion //SeparatorClass

        #region DefaultIslandClass
		/// <summary>
		/// This is the default css for the entire control.  Only items
		/// not currently using their own CssClass property
		/// will display this css
		/// </summary>
		[LocalizedCategory("LC_CSS Classes")]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Editor(typeof(ClassUIEditor), typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string DefaultIslandClass
        {
            get { return rp.DefaultIslandClass; }
            set { rp.DefaultIslandClass = value; }
        }
        #endregion //DefaultIslandClass

		#region Styles
		
		/// <summary>
		/// Returns the styles collection of the UltraWebMenu.
		/// Read only.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription( "LD_UltraWebMenu_P_Styles" )]
        public Styles Styles
        {
            get {  return rp.styles ;  }
        }
		#endregion //Styles

        #region FileUrl
        
        /// <summary>
        /// Gets or sets the URL to file containing the data used to paint the
        /// UltraWebMenu.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraWebMenu_M_FileUrl")]
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public string FileUrl
        {
            get { return fileUrl; }
            set 
			{ 
				// The value is trimmed because it is usually typed by hand. A null value stays
				// null.
				fileUrl = value;
				// remove trailing or leading blanks since this value is
				//  likely to be typed in manually
				if( fileUrl != null )
					fileUrl = fileUrl.Trim();
			}
        }
        #endregion //FileUrl

        #region FileFlags
        
        /// <summary>
        /// Indicates what values to take from the xml file.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription( "LD_UltraWebMenu_P_FileFlags" )]
        [DefaultValue(typeof(FileFlags), "StylesAndItems")]
        public FileFlags FileFlags
        {
            get { return fileFlags; }
            set { fileFlags = value; }
        }
        #endregion //FileFlags

        #region FocusOnHover
        
        /// <summary>
        /// When set to true and the WebMenu is in a frameset, the element will gain focus as the mouse
        /// moves over it.  In a frameset, because of the way the HTML browsers handles focus, the
        /// element that gains focus will remain their when the mouse moves off that element, rendering it
        /// washed out in Internet Explorer.  To overcome this, the UltraWebMenu will automatically force the
        /// MainWindow frame to gain focus when the mouse moves over a non-menu related part of the document.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription( "LD_UltraWebMenu_P_FocusOnHover" )]
        [DefaultValue(true)]
        public bool FocusOnHover
        {
            get { return this.rp.MenuProps.focusOnHover; }
            set { this.rp.MenuProps.focusOnHover = value; }
        }
        #endregion //FocusOnHover

        #region XSLFile
        
        /// <summary>
        /// Gets or sets the absolute or relative URL to an XSL file used to transform the
        /// <see cref="UltraWebMenu.FileUrl"/> data into the UltraWebMenu.
        /// </summary>
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription( "LD_UltraWebMenu_P_XSLFile" )]
        [DefaultValue(""), Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
        public string XSLFile
        {
            get
            {
                // A null backing value is reported as an empty string, matching DefaultValue("").
                if( xslFile != null && xslFile.Length > 0 )
                    return xslFile;
                return string.Empty;
            }
            set { xslFile = value; }
        }
        #endregion //XSLFile

        #region JavaScriptFilename

        /// <summary>
        /// Gets/sets the path to the JavaScript file containing the client-side functionality
        /// of the menu. This is typically discovered at runtime, but can be overriden to
        /// customized the client-side menu behavior.
        /// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_JavaScript_Files")]
        [LocalizedDescription( "LD_UltraWebMenu_P_JavaScriptFilename" )]
		public string JavaScriptFilename
        {
            get { return this.rp.MenuProps.JavaScriptFileName; }
            // The old default script path is mapped to the current embedded default so existing
            // markup keeps working. Any other value is stored as given.
            set 
			{ 
				// The old default file name is mapped to the current default.
				//
				if ( value == "/ig_scripts2/ig_webmenu2.js" )
					this.rp.MenuProps.JavaScriptFileName = this.JavaScriptFileNameDefault;
				else
					this.rp.MenuProps.JavaScriptFileName = value;
			}
        }
        #endregion //JavaScriptFilename

        #region JavaScriptFileNameCommon

        /// <summary>
        /// Gets/sets the path to the JavaScript file containing the client-side library
        /// Infragistics.WebUI.UltraWebNavigator.js.ig_shared.js which is common to all our controls. This
        /// is typically discovered at runtime, but can be overriden to
        /// customized the client-side menu behavior.
        /// </summary>
        [LocalizedCategory("LC_JavaScript_Files")]
        [LocalizedDescription( "LD_UltraWebMenu_P_JavaScriptFileNameCommon2" )]
        [DefaultValue("")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string JavaScriptFileNameCommon
        {
            get { return this.rp.JavaScriptFileNameCommon; }
            set { this.rp.JavaScriptFileNameCommon = value; }
        }
        #endregion //JavaScriptFileNameCommon

        #region BrowserTarget
		
		/// <summary>
        /// Gets/sets the browser target rendering mode for the <see cref="UltraWebMenu" />.
        /// By default, the browser is detected and the proper rendering mode is set.
        /// </summary>
        [DefaultValue(typeof(BrowserTarget), "Auto")]
		[Obsolete( "Deprecated. Uplevel browsers only are supported - IE 5.5 and higher, etc...")]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_UltraWebMenu_P_BrowserTarget" )]
        public BrowserTarget BrowserTarget
        {
            get { return rp.ProjectProps.BrowserTarget; }
            set { rp.ProjectProps.BrowserTarget = value; }
        }
        #endregion //BrowserTarget

        #region AutoPostBack
        /// <summary>
        /// Whether or not to automatically submit the page containing the
        /// <see cref="Infragistics.WebUI.UltraWebNavigator.UltraWebMenu"/> when the value
        /// changes.  Note that this only applies when the client-side browser supports
        /// dynamic HTML (DHTML).  If a browser supports DHTML but does not support AutoPostBack,
        /// you will need to set the value manually with your custom JavaScript.
        /// 
        /// <seealso cref="UltraWebMenu.MenuItemClicked"/>
        /// <seealso cref="UltraWebMenu.MenuItemChecked"/>
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription( "LD_UltraWebMenu_P_AutoPostBack" )]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get { return rp.AutoPostBack; }
            set { rp.AutoPostBack = value; }
        }
        #endregion //AutoPostBack


        /****************************************************************************
         * METHODS, TABID=200
         ***************************************************************************/


        #region InitializeDefaultStyles

        /// <summary>
        /// Initializes default for the all items collection.
        /// </summary>
        public void InitializeDefaultStyles()
        {
			rp.InitializeDefaultMenuStyles();		
		}

        #endregion //InitializeDefaultStyles

        #region ClearAll

        private void ClearAll()
        {
            rp.Items.Clear();
        }

        #endregion //ClearAll

        #region Reset
        /// <summary>
        /// Resets all styles, items, borders, margins, padding and images in the control.
        /// </summary>
        public void Reset()
        {
            // reset everything.
            ((System.Web.UI.WebControls.Style)rp.Style).Reset();
            // Items, styles and levels are cleared along with the control style. Properties stored
            // elsewhere in rp are not reset.
            this.Items.Clear();
            this.Styles.Clear();
            this.Levels.Clear();
        }
        #endregion //Reset


        /****************************************************************************
         * EVENTS, TABID=300
         ***************************************************************************/
        

        #region MenuItemClicked
        /// <summary>
		/// The MenuItemClicked event occurs when a menu is clicked on the UI.  The handler for this event is passed
		/// a <see cref="WebMenuItemEventArgs"/> event.
		/// </summary>
		public event MenuItemClickedEventHandler MenuItemClicked;
		#endregion // MenuItemClicked

        #region MenuItemChecked
        /// <summary>
		/// The MenuItemChecked event occurs when the checkbox associated with an item has been changed.
		/// The handler for this event is passed a <see cref="WebMenuItemCheckedEventArgs"/> event.
		/// </summary>
		public event MenuItemCheckedEventHandler MenuItemChecked;
		#endregion // MenuItemChecked

        #region MenuItemBound

        /// <summary>
        /// The MenuItemBound event occurs while binding an UltraWebMenu.  The handler
        /// for this event is passed a <see cref="WebMenuItemEventArgs"/> event.
        /// </summary>
        public event MenuItemBoundEventHandler MenuItemBound;
        #endregion // MenuItemBound


        #region OnItemClick
        internal void OnMenuItemClick(Item item)
		{
			// Handlers are invoked only when attached. A null item is passed through without a
			// check.
			if (MenuItemClicked != null )  
			{
				MenuItemClicked(this, new WebMenuItemEventArgs(item));
			}
		}
		#endregion // OnMenuItemClick


        #region OnMenuItemChecked
        /// <summary>
		/// Processes client-side events and turn them into fired events usable on 
		/// the server side.
		/// </summary>
		public virtual void OnMenuItemChecked(Item item, bool oldChecked )
		{	
			if ( MenuItemChecked != null )  
			{
				MenuItemChecked(this, new WebMenuItemCheckedEventArgs(item, oldChecked));
			}
		}
		#endregion // OnMenuItemChecked

        #region OnMenuItemBound
        internal void OnMenuItemBound(Item item)
        {
            if (MenuItemBound != null)
            {
                MenuItemBound(this, new WebMenuItemEventArgs(item));
            }
        }
        #endregion // OnMenuItemBound

        #region NodeFromAddress
        /// <summary>
		/// Given a address from inside the menu, returns an Item object
		/// </summary>
		protected Item NodeFromAddress(string address)
		{
			// Split the address into bits delimited by '_'
			string stringResult = address;
			String[] parts = stringResult.Split( new Char[] {'_'} );
			int cParts = parts.Length;
			int i;

			// Get the first level
			Items itemChildren = this.Items;
			Item itemCurrent = null;
			
			// The loop starts at 1 because the first '_' segment is never used as a position. Each
			// later segment is a one-based index into the children reached so far. For example,
			// "x_2_3" walks to Items[1].Items[2].
			for (i = 1; i < cParts; i++)
			{
				// Convert.ToInt16 throws FormatException for text that is not a number and
				// OverflowException above 32767. Such addresses do not return null; the exception
				// reaches the caller.
				int iCur = Convert.ToInt16(parts[i]) - 1;

				if ( iCur < 0 || iCur > itemChildren.Count)
					return null;

				itemCurrent = itemChildren[iCur];
				if(itemCurrent == null)
					return null;

				itemChildren = itemCurrent.Items;
			}
			// An address with no '_' never enters the loop, so the result is null rather than a
			// root item.
			return itemCurrent;			
		}
		#endregion // NodeFromAddress

        #region GetItemFromId
        /// <summary>
        /// Returns the <see cref="Item"/> based on its ID, an address of one-based positions
        /// delimited by '_'.
        /// </summary>
        /// <param name="address">Address of the item.</param>
        /// <returns>The item found, otherwise null.</returns>
        public Item GetItemFromId(string address)
		{
			// Split the address into bits delimited by '_'
			string stringResult = address;
			String[] parts = stringResult.Split( new Char[] {'_'} );
			int cParts = parts.Length;
			int i;

			// Get the first level
			Items itemChildren = this.Items;
			Item itemCurrent = null;
			
			for (i = 1; i < cParts; i++)
			{
				// This walk is the same as in NodeFromAddress: segment zero is skipped, and each
				// later segment is one-based and parsed as a 16-bit value.
				int iCur = Convert.ToInt16(parts[i]) - 1;

				if ( iCur < 0 || iCur > itemChildren.Count)
					return null;

				itemCurrent = itemChildren[iCur];
				if(itemCurrent == null)
					return null;

				itemChildren = itemCurrent.Items;
			}
			// This returns null for an address without '_' and for any step that finds no item.
			return itemCurrent;	
		}
		#endregion // GetItemFromId

        #region RaisePostBackEvent
        /// <summary>
		/// Processes the post back event from the client to the server.
		/// </summary>
        /// <param name="eventArgument">A <see cref="String"/> value containing the information associated with the post back event.</param>
		public void RaisePostBackEvent(String eventArgument)
		{
			if (eventArgument == null) return;

			// The postback argument must have the form "address:Action" and split into exactly two
			// parts. An address that itself contains ':' gives three parts and is dropped without
			// any event.
			String[] hsVars = eventArgument.Split(new Char[] {':'});
			if ( hsVars == null ) return;
			if (hsVars.Length != 2 ) return; 
			
			// Handle events
			Item objNode = NodeFromAddress(hsVars[0]);
			// Only the exact words "MenuClick", "Check" and "Uncheck" do anything. An unknown
			// word, or an address that resolves to no item, is ignored.
			if ( objNode != null && (hsVars[1] == "MenuClick") )
			{
				OnMenuItemClick(objNode);							
			}
			else if ( objNode != null && (hsVars[1] == "Check"))
			{
				// The old state is captured before Checked is set, so handlers see the new value
				// on the item and the old one in the event args. Both are equal when the client
				// re-sends a state the item already had.
				bool bOldChecked = objNode.Checked;
				objNode.Checked = true;
				OnMenuItemChecked(objNode, bOldChecked); 
			}
			// This is a separate if rather than an else-if, but the three action words differ, so
			// at most one branch runs per postback.
			if ( objNode != null && (hsVars[1] == "Uncheck"))
			{
				bool bOldChecked = objNode.Checked;
				objNode.Checked = false;
				OnMenuItemChecked(objNode, bOldChecked);
			}
		}
		#endregion // RaisePostBackEvent

        #region LoadPostData
        String _value="";

		/// <summary>
		/// Gets data from the querry string.
		/// </summary>
		/// <param name="strPostDataKey">Current post data key.</param>
		/// <param name="oValues">A <see cref="NameValueCollection"/> of the client values (Checked).</param>
		/// <returns>Whether or not to call RaisePostDataChangedEvent.</returns>
		public bool LoadPostData(string strPostDataKey, NameValueCollection oValues)
		{
			// The control's post data is looked up by UniqueID, not by the key ASP.NET passes in.
			// The value is kept in _value for RaisePostDataChangedEvent.
			_value = oValues[UniqueID];
			// Returning false for a missing or empty value keeps ASP.NET from calling
			// RaisePostDataChangedEvent. That method relies on _value being non-empty.
			if (_value  == null || _value.Length == 0 ) 
			{
				return false;
			}		
			else 
			{			
				// Here we return true so we can call RaisePostDataChangedEvent
				return true;
			}
		}
		#endregion LoadPostData

        #region RaisePostDataChangedEvent
        /// <summary>
        /// Applies the checked values posted from the client to the items.
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
		{
			// Check/Uncheck events are processed in RaisePostBackEvent, but we need to 
			// procces them here to take care of Windows 95/98 browsers.
			int iStart = 0;
			// The posted value is a run of records, each ended by the three-character marker
			// "<%;". A record reads "path:Type=value", and only the four characters after the
			// first ':' pick its type. For example, "M_1_2:Chck=1<%;" checks the second child of
			// the first root item. A record with fewer than four characters after its ':' makes
			// Substring throw.
			int iEvt= _value.IndexOf("<%;",0);
			Item item = null;
			while (iEvt >= 0)
			{			
				string oVal = _value.Substring(iStart, iEvt - iStart);
				// The type is always read as exactly four characters, so only the short form
				// "Chck" matches here. The "Check" and "Uncheck" words used by RaisePostBackEvent
				// do not match.
				string strType = oVal.Substring(oVal.IndexOf(":") + 1, 4);
				string szNewVal = null;
				bool bNewVal = false;

				if (strType == "Chck")
				{
					// Only the text "1" means checked. Any other value after '=' unchecks the
					// item, including an empty one.
					szNewVal= oVal.Substring((oVal.IndexOf("=")) + 1);
					if (szNewVal == "1")	bNewVal = true;
					else					bNewVal = false;
				}

				// The path is the part of the record before its first ':'. Its '_' segments are
				// resolved the same way GetItemFromId resolves them.
				string strPath = oVal.Substring(0, oVal.IndexOf(":"));

				string strAddress = strPath;
				String[] parts = strAddress.Split( new Char[] {'_'} );
				int cParts = parts.Length;

				// Get the first level
				Items itemChildren = this.Items;
				
				// Segment zero is skipped; each later segment is a one-based position among the
				// current children. Convert.ToInt16 throws for text that is not a number or is
				// above 32767.
				for (int i = 1; i < cParts; i++)
				{
					string strCur = parts[i];
					int iCur = Convert.ToInt16(strCur);
					// The indexer gets the one-based value minus one, so "M_3" reaches Items[2].
					item = itemChildren[iCur - 1]; // used later
					if ( item != null )
						itemChildren = item.Items;
				}
	
				// Only "Chck" records change state here. A record of any other type is skipped but
				// still moves the scan forward.
				if ( item != null && strType == "Chck" )
					item.Checked  = bNewVal;

				// Setup for next while
				iStart = iEvt + 3;
				// Searching resumes right after the three-character marker, so the records are
				// handled in the order they were posted.
				iEvt = _value.IndexOf("<%;", iStart);
			}	
		}
		#endregion // RaisePostDataChangedEvent

    #region DataSource

        /// <summary>
        /// Gets or sets the data source that populates the menu.
        /// </summary>
        /// <remarks><p class="body">Valid data sources include
        /// any object that implements either the <see cref="IHierarchicalDataSource"/>
        /// or the <see cref="IHierarchicalEnumerable"/> interface.</p>
        /// If the data source is <see langword="null"/>, the UltraWebNavigator will ignore
        /// the data source.</remarks>
        [DefaultValue( null ), Browsable( false )]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_UltraWebTree_P_DataSource")]
        public override object DataSource
        {
            get { return base.DataSource; }
            set
            {
                // Hierarchical sources and IDataSource instances go to the base class, which binds
                // them through GetData. Anything else, such as a DataSet, array or list, is kept
                // only in the private field that PerformDataBinding reads. Setting null clears the
                // private field and the base value.
                if (value == null || value is IHierarchicalDataSource ||
                    value is IDataSource || value is IHierarchicalEnumerable)
                {
                    // The private field is cleared so a base-handled source is not also bound
                    // through the DataSet and IEnumerable path.
                    dataSource = null;
                    base.DataSource = value;
                }
                else
                    dataSource = value;

            }
        }
        #endregion //DataSource

        #region ReadXmlFile
        /// <summary>
        /// Reads an XML file and populates the <see cref="UltraWebMenu"/> with the data.
        /// </summary>
        /// <param name="filename">The name of the xml file to read.</param>
        /// <param name="bReadData">When <see langword="true"/>, data will be read from the  file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Items"/> collection.</param>
        /// <param name="bReadStyles">When <see langword="true"/>, style information will be read from the file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Styles" /> collection.</param>
        /// <returns>The new number of items in the <see cref="UltraWebMenu"/>'s <see cref="UltraWebMenu.Items" /> collection.</returns>
        public int ReadXmlFile( String filename, bool bReadData, bool bReadStyles)
		{
			// Wrap xml files in try/catch in case they are bad.
			int retVal = -1;
			// The file name is used as given. Relative names resolve against the application root
			// only because the working directory is switched below.
			String strFile="";

			// Relative paths are resolved against the application's physical root directory.
			// We switch to this directory while reading the file and switch back to the
			// previous directory after it has completed so we do not interfere with what
			// else may be going on.
			//
			string appRootPath = this.Page.Request.ServerVariables[ "APPL_PHYSICAL_PATH" ];

			// Get the current directory just in case something else is using it.
			//
			string curDir = Directory.GetCurrentDirectory( );

			// Set the directory to the app root directory so any relative paths are
			// resolved based on the app root directory.
			//
			Directory.SetCurrentDirectory( appRootPath );

			// This is our virtual path to the xml file.
			strFile += filename;

			try
			{
				
				XmlTextReader xr = new XmlTextReader(strFile);

				retVal = this.ReadXmlText( xr, bReadData, bReadStyles );
				xr.Close();
			}
			catch (Exception e)
			{
				// Only re-throw the exception if we are not in design mode
				//
				if ( this.Page.Site == null || !this.Page.Site.DesignMode )
					throw e;
			}
			finally
			{
				// Set the directory back to the one that we originally had.
				//
				if ( curDir.Length > 0 )
					Directory.SetCurrentDirectory( curDir );
			}

			return retVal;

		}
		#endregion //ReadXmlFile

		#region ReadXmlText
		/// <summary>
		/// Reads Xml text via a <see cref="XmlTextReader" /> and populates the control with the data.
		/// </summary>
		/// <param name="xmlReader">The <see cref="XmlTextReader" /> for the Xml data to be read by the control.</param>
		/// <param name="bReadData">When <see langword="true"/>, data will be read from the  file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Items"/> collection.</param>
		/// <param name="bReadStyles">When <see langword="true"/>, style information will be read from the file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Styles" /> collection.</param>
		/// <returns>The new number of items in the <see cref="UltraWebMenu"/>'s <see cref="UltraWebMenu.Items" /> collection.</returns>
		public int ReadXmlText( System.Xml.XmlTextReader xmlReader, bool bReadData, bool bReadStyles)
		{
			// external entities are not resolved
			if ( xmlReader != null )
				xmlReader.XmlResolver = null;

			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// A null reader reaches Load unchanged. Malformed XML throws XmlException to the
			// caller.
			xmlDoc.Load( xmlReader );

			return ReadXmlDoc( xmlDoc, bReadData, bReadStyles);
		}
		#endregion //ReadXmlText

		#region ReadXmlDoc
		/// <summary>
		/// Reads Xml text via a <see cref="XmlDocument" /> and populates the control with the data.
		/// </summary>
		/// <param name="xmlDoc">An <see cref="XmlDocument" /> to be read by the control.</param>
		/// <param name="bReadData">When <see langword="true"/>, data will be read from the  file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Items"/> collection.</param>
		/// <param name="bReadStyles">When <see langword="true"/>, style information will be read from the file, specified and added to the <see cref="UltraWebMenu"/>'s <see cref="Styles" /> collection.</param>
		/// <returns>The new number of items in the <see cref="UltraWebMenu"/>'s <see cref="UltraWebMenu.Items" /> collection.</returns>
		public int ReadXmlDoc( XmlDocument xmlDoc, bool bReadData, bool bReadStyles)
		
		{
			// Parsing is handed to XmlRead, which fills rp's items and styles directly and returns
			// the new root item count.
			XmlRead lReader= new XmlRead();
			return lReader.ReadXmlDoc(bReadData, bReadStyles, xmlDoc, rp.projectProps, rp);
		}
		#endregion //ReadXmlDoc

        #region TransformXmlFileIn
        /// <summary>
        /// Reads an XML file that is supposed to transform by given XSL file.  The data is used to
        /// popuate the <see cref="UltraWebMenu"/> control.
        /// </summary>
        /// <param name="dataUrl">Absolute or relative URL of the XML file to read.</param>
        /// <param name="xslFile">Absolute or relative URL of the XSL file that transforms the data.</param>
        public void TransformXmlFileIn(String dataUrl, String xslFile)
		{
			//Empty the current Items collection if there is one.
			this.Items.Clear();

			// Relative paths are resolved against the application's physical root directory.
			// We switch to this directory while reading the files and switch back to the
			// previous directory after it has completed so we do not interfere with what
			// else may be going on.
			//
			string appRootPath = this.Page.Request.ServerVariables[ "APPL_PHYSICAL_PATH" ];

			// Get the current directory just in case something else is using it.
			//
			string curDir = Directory.GetCurrentDirectory( );

			// Set the directory to the app root directory so any relative paths are
			// resolved based on the app root directory.
			//
			Directory.SetCurrentDirectory( appRootPath );
			try
			{
				XmlRead lReader= new XmlRead();
				lReader.TransformXmlDocIn(xslFile, dataUrl, rp.projectProps, rp);		
			}
			finally
			{
				// The working directory is restored even when the transform throws.
				Directory.SetCurrentDirectory( curDir );
			}
		}
		#endregion //TransformXmlFileIn
        #region Find (1)

        /// <summary>
		/// <p class="body">Finds the first <see cref="Item" />/<see cref="LevItem" /> exactly 
		/// matching the given text, in the Items collection of the menu.</p> 
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <param name="caseSensitive">Performs a case sensitive search when true, otherwise performs a case insensitive search.</param>
		/// <returns>The reference to the <see cref="Item" />/<see cref="LevItem" /> if found, otherwise null.</returns> 
		public Item Find(String  text, bool caseSensitive)
		{
			// This walks every item depth-first through GetEnumerator, and the first match in that
			// order wins.
			foreach ( Item item in this ) {
				if (compare(text, item.Text, caseSensitive) ) {
					return item;
				}
			}
			return null;
		}


		#endregion //Find

		#region Find (2)
		/// <summary>
		/// Find the first node whose tag matches.
		/// </summary>
		/// <param name="dataTag">The application specific data tag to search for.</param>
		/// <returns>The reference to the node if found, otherwise null.</returns> 
		public Item Find(object dataTag)
		{
			foreach ( Item item in this ) {
				// dataTag must not be null, or Equals throws NullReferenceException. Items with a
				// null Tag simply do not match.
				if ( dataTag.Equals(item.Tag) ) {
					return item;
				}
			}
			return null;
		}
		#endregion //Find
		#region FindNext (1)
		/// <summary>
		/// Finds the first <see cref="Item" />/<see cref="LevItem" /> exactly matching the given text, starting 
		/// at the specified item in the Items collection of the menu.
		/// </summary>
		/// <param name="startAfterItem">The item after which the search starts.</param>
		/// <param name="text">The text to find.</param>
		/// <param name="caseSensitive">Performs a case sensitive search when true, otherwise performs a case insensitive search.</param>
		/// <returns>The reference to the <see cref="Item" />/<see cref="LevItem" /> if found, otherwise null.</returns> 
		/// <remarks><p class="body">This method will search the children of the start node, 
		/// and their children and so forth. </p></remarks>
		public Item FindNext(Item startAfterItem, String text, bool caseSensitive)
		{

			// The enumerator begins after startAfterItem, so that item itself is never returned.
			IEnumerator e = new ItemEnumerator(this, startAfterItem);  

			bool moveNext = e.MoveNext();
			while( moveNext == true )
			{
				Item item = (Item)e.Current;
				if ( item != null && compare(text, item.Text, caseSensitive) ) 
					return item;
				
				moveNext = e.MoveNext();
			}

			return null;
		}

		private bool compare(String  a, String  b, bool bCase ) 
		{
			bool bFound = false;

			// The comparison uses the current culture, so case-insensitive results depend on the
			// request's culture. Null on either side compares equal only when both are null.
			bFound = String.Compare( a, b, ! bCase, System.Globalization.CultureInfo.CurrentCulture ) == 0;
			return bFound;
		} 
		#endregion //FindNext

		#region FindNext (2)
		/// <summary>
		/// Finds the first <see cref="Item" />/<see cref="LevItem" /> whose tag matches 
		/// starting at the specified item in the Items collection of the menu.
		/// </summary>
		/// <param name="startAfterItem">The item after which the search starts.</param>
		/// <param name="dataTag">The application specific data tag to search for.</param>
		/// <returns>The reference to the <see cref="Item" />/<see cref="LevItem" /> if found, otherwise null.</returns> 
		///<remarks><p class="body">This method will search the children of the start node, 
		///and their children and so forth. </p></remarks>
		public Item FindNext(Item startAfterItem, object dataTag)
		{
			IEnumerator e = new ItemEnumerator(this, startAfterItem);  

			bool moveNext = e.MoveNext();
			while( moveNext == true )
			{
				Item item = (Item)e.Current;
				// As with Find, dataTag must be non-null.
				if ( item != null && dataTag.Equals(item.Tag) )
					return item;

				moveNext = e.MoveNext();
			}
			return null;
		}
		#endregion //FindNext
		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator to enumerate a ItemEnumerator (the root is not enumerated).
		/// </summary>
		/// <returns>An IEnumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			// The root control is not yielded, only items.
			return new ItemEnumerator(this);
		}
		#endregion //GetEnumerator

        #region getRenderer
        
        NavRendererBase renderer;

		NavRendererBase getRenderer()
		{
			// With no Site, or in the designer, the renderer is chosen from EnhancedRendering
			// alone, with no browser sniffing. The result is not cached across design-time calls.
			if((this.Site != null && this.Site.DesignMode) ||
				(this.Site == null))
			{
                if (this.rp.MenuProps.enhancedRendering == true)
                    renderer = new RenderDhtmlMenu3(rp);
                else
				    renderer = new RenderDhtmlMenu(rp);

                return renderer;
			}

			if ( this.BrowserTarget == BrowserTarget.DownLevel)
            {
                // Only a forced DownLevel target sets rp.Browser. The sniffed down-level path
                // below leaves it as it was.
                this.rp.Browser = "Nav4";
                renderer = new RenderDownLevelMenu(rp);
            }
			else if( this.BrowserTarget == BrowserTarget.UpLevel)
            {
                if (this.EnhancedRendering == true)
                    renderer = new RenderDhtmlMenu3(rp);
                else
                    renderer = new RenderDhtmlMenu(rp);
            }
			else
			{
				//	Browser rendering must be automatically detected, now.
				//
				String browser = Page.Request.Browser.Browser;
				String version = Page.Request.Browser.Version;

				// Only the major version counts. For example, "6.0" gives 6. A version that does
				// not parse leaves 0, which picks the down-level renderer.
				String [] parts = version.Split( new Char[] {'.'} );

				// Get the first part
				int i = 0;

				try
				{
					if ( parts.Length > 0 )
						i = Convert.ToInt32( parts[0] );
				}
				catch(System.Exception)
				{
				}
				// IE and Netscape above major version 4 get the DHTML renderers. Every other
				// browser name gets the down-level renderer.
				if ( browser == "IE" )
				{
					if ( i > 4)
					{
						if (this.EnhancedRendering == true)
							renderer = new RenderDhtmlMenu3(rp);
						else
							renderer = new RenderDhtmlMenu(rp);
					}
					else 
					{
						renderer = new RenderDownLevelMenu(rp);
					}
				}
                else if (browser == "Netscape" && i > 4)
                {
                    if (this.EnhancedRendering == true)
                        renderer = new RenderDhtmlMenu3(rp);
                    else
                        renderer = new RenderDhtmlMenu(rp);
                }
				else
				{
					renderer = new RenderDownLevelMenu(rp);
				}
			}
			return renderer;
		}
		#endregion //getRenderer

		/// <summary>
		/// Deprecated. Use the <see cref="PreRender"/> event or override the <see cref="OnPreRender"/> 
		/// method instead to perform any operations necessary before the Render method is called.
		/// </summary>
		/// <param name="sender">The object firing this event.</param>
		/// <param name="e">An empty event arguement.</param>
		[System.Obsolete("Deprecated. Should not be used.")]
		public void PreRenderMenu(object sender, System.EventArgs e)
		{
			// This only forwards to OnPreRender, so calling it in addition to the normal page
			// cycle runs the PreRender logic twice.
			this.OnPreRender( e );
			return;
		}

		/// <summary>
		/// Overridden - Raises the <see cref="PreRender"/> event.
		/// </summary>
		/// <param name="e">An empty event arguement.</param>
		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender( e );
			
			rp.UniqueID		= this.UniqueID;
			// CleanName runs after UniqueID is copied, because it works from that ID.
			rp.CleanName();
			rp.webMenu		= this;
			rp.owner		= this;

			// The renderer is picked once in PreRender and reused by Render outside the designer.
			// Render rebuilds it in design mode so property edits show up.
			if ( renderer == null )
			{
				renderer = getRenderer();
			}

			// app styling.
            this.WebAgent.HandleAppStylingPreRender();

			//Set up images when not in design mode
			if(this.Site == null || !this.Site.DesignMode)
			{
				// Image defaults are applied only at run time, so the designer does not persist
				// resolved default URLs.
				if(rp.menuImages != null)
					rp.menuImages.SetDefaults();
			}
			
			// AutoPostBack makes the client post for both clicks and checks. Otherwise the client
			// posts only for events that have a server handler attached when PreRender runs.
			if (AutoPostBack)
			{
				rp.FireMenuItemClickedEvent = true;
				rp.FireMenuItemCheckedEvent = true;
			}
			else
			{
				if (MenuItemClicked != null)
				{
					rp.FireMenuItemClickedEvent = true;
				}
				else
				{
					rp.FireMenuItemClickedEvent = false;
				}
				if (MenuItemChecked != null)
				{
					rp.FireMenuItemCheckedEvent = true;
				}
				else
				{
					rp.FireMenuItemCheckedEvent = false;
				}
			}

			//GetJavaScriptFile
			String jsStartPath = Page.Request.ServerVariables["APPL_PHYSICAL_PATH"];						
			// This is a physical server path, the application root followed by "HM_Arrays.js".
			rp.MenuProps.javaArraysFileName=jsStartPath;
			rp.MenuProps.javaArraysFileName += "HM_Arrays.js";

            // This registration makes the page call RaisePostBackEvent on this control. The unused
            // postback reference makes ASP.NET emit its postback script, which the client code
            // calls.
            this.Page.RegisterRequiresRaiseEvent(this);
			// The returned reference is discarded; the call is kept only for its registration side
			// effect.
			this.Page.ClientScript.GetPostBackEventReference(this, "");

            // Optimized Rendering
            Shared.Util.ClientScript.RegisterCommonScriptResource(this, this.Page, rp.JavaScriptFileNameCommon);

            // The default embedded path is used only to get the file name. fileName is the user
            // override.
            string lJSFileNameDefault = this.JavaScriptFileNameDefault;

            string fileName = this.JavaScriptFilename;
            string shippingFileName = "ig_webmenu.js";

            // if enhanced rendering, install the special script file
            //
            if (EnhancedRendering == true)
            {
                // Enhanced rendering swaps in the "webmenux" script for the override, the default
                // and the shipping name. An empty override stays empty after Replace.
                fileName = fileName.Replace("webmenu.js", "webmenux.js");
                lJSFileNameDefault = lJSFileNameDefault.Replace("webmenu.js", "webmenux.js");
                shippingFileName = "ig_webmenux.js";
            }

            // The key "IGWebMenuScript" is scoped to this control's type, so several menus include
            // the script once.
            Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude(lJSFileNameDefault,  			// default file path, only used to extract file name
                                                                lJSFileNameDefault,  // default file path, only used to extract file name
                                                                fileName, 			// property setting used to override location of file
                                                                shippingFileName, 	// shipping file name to use if we can't find the default file name
                                                                this,				 // must always be passed to provide adequate scope for control running on a different site
                                                                "IGWebMenuScript",
                                                                typeof(UltraWebMenu));  // for shipping, we use a common ResWriter and ResReader, must pass in type of control so we can get assembly name

			// General script must be built after the fire flags above are set, since the generated
			// script depends on them.
			String jsClientControl = renderer.RenderGeneralJavaScript();

			// Down-level output refers to HM_Loader.js and is registered under its own key.
			// ClientScript registers each type and key pair once per page, so several menus on one
			// page share one block per kind.
			int iLoader = jsClientControl.IndexOf("HM_Loader.js");
			if(iLoader != -1)			
				Page.ClientScript.RegisterClientScriptBlock(typeof(UltraWebMenu), "IGServerMenuDownLevel", jsClientControl);			
			else			
				Page.ClientScript.RegisterClientScriptBlock(typeof(UltraWebMenu), "IGServerMenuJS", jsClientControl);						
			
			return;
		}


        #region Render

        /// <summary>
        /// Overridden - Derived from Control
        /// Renders the HTML opening tag of the control into the specified writer. This 
        /// method is used primarily by control developers.
        /// </summary>
        /// <param name="output">The <see cref="HtmlTextWriter"/> object that receives the control content.</param>
        protected override void Render(HtmlTextWriter output)
		{
            // Render copies the current control state into rp because properties may have changed
            // after PreRender.
            rp.Client = new Infragistics.Shared.ClientMachine(this);
			rp.UniqueID		= this.UniqueID;
			rp.CleanName();
			rp.webMenu		= this;
			rp.owner		= this;

			// Design mode is checked on both the control's and the page's Site, because either can
			// carry it.
			if((this.Site != null && this.Site.DesignMode) ||
				(this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode))
			{
				rp.DesignMode	= true;
			}
			
			if ( rp.DesignMode )
			{
				// In the designer, item references are rebuilt before every render, since edits
				// can replace items without going through postback wiring.
				rp.Items.setReferences(null);
				rp.Items.setControl(this);
			}

			// DrillDown is accepted at run time only with EnhancedRendering and a VerticalMenu
			// target. Any other combination throws when rendering.
			if ( this.Page != null && !rp.DesignMode &&
				this.WebMenuStyle == WebMenuStyle.DrillDown )
			{
                if (this.EnhancedRendering == false || (this.WebMenuTarget != WebMenuTarget.VerticalMenu))
					throw new Exception( SR.GetString("LE_DrillDownException"));
			}

			// A renderer left over from PreRender is reused outside the designer. In design mode
			// it is rebuilt every time.
			if ( renderer == null || rp.DesignMode )
			{
				renderer = getRenderer();
			}

			rp.Style.Cursor = Cursor;
			rp.Enabled = this.Enabled;
			rp.Visible = this.Visible;
			rp.enableViewState = EnableViewState;
			// Inline LEFT, TOP and POSITION values are read from the style attributes so
			// absolutely positioned menus keep their location. A missing value gives null.
			rp.Left = Attributes.CssStyle["LEFT"];
			rp.Top = Attributes.CssStyle["TOP"];
			rp.Position = Attributes.CssStyle["POSITION"];
			
            // Detected crawlers get anchor rendering so links can be followed. This changes rp
            // only for this render, not the public property.
            if ( !rp.DesignMode && Infragistics.WebUI.WebControls.ClientMachine.IsWebCrawler( Page ) &&
				rp.MenuProps.enableCrawlerDetection )
			{
				this.rp.RenderAnchors = true;
			}

			// This uses the agent field directly and relies on Control_Init having created it
			// through WebAgent. HandleInitRender may return a different writer, which all later
			// output goes to.
			output = agent.HandleInitRender(output);

			// app styling - do not encapuslate in a WebAgent method which passes in the renderer, we need to use the output HtmlTextWriter   
			this.WebAgent.HandleAppStylingRender(output);   
			

			renderer.Render(output);

			// HandlePostRender is paired with HandleInitRender. An exception from renderer.Render
			// skips it.
			agent.HandlePostRender();	
		}
		#endregion //Render

		//----------------------------------------------------------------
		// Overridden - Control functions

		#region LoadViewState
		/// <summary> 
		/// Overriden to load control state from previously saved state. 
		/// </summary> 
		/// <param name="savedState">The control state to load.</param> 
		protected override void LoadViewState(object savedState)
		{
			object	baseState = null;
			object[]	stateArray = null;

			if (savedState != null) 
			{
				stateArray = (object[])savedState;

				// View state is always a three-slot array holding the base, render props and data
				// bindings. Any other shape throws ArgumentException instead of being half-loaded.
				if (stateArray.Length != 3)
					throw new System.ArgumentException("Invalid ViewState");

				baseState = stateArray[0];
			}

			// The base state is loaded even when savedState is null, so the base class is always
			// initialised.
			base.LoadViewState(baseState);

			if (stateArray != null ) 
			{
				if (stateArray[1] != null )
					((IStateManager)rp).LoadViewState(stateArray[1]);

				if (stateArray[2] != null)
					// Restore data bindings
					((IStateManager)DataBindings).LoadViewState(stateArray[2]);
			}

			// Restore menu item state
			dataBinding.rp = rp;

			rp.Items.setReferences(null);
			rp.Items.setControl(this);
		}
		#endregion //LoadViewState

		#region TrackViewState
		/// <summary> 
		/// Overriden to start tracking view state changes. 
		/// </summary> 
		protected override void TrackViewState()
		{
			// The base class tracks first, then rp and the bindings, so changes made after this
			// point are recorded in all three.
			base.TrackViewState();
			((IStateManager)rp).TrackViewState();
			((IStateManager)DataBindings).TrackViewState();
		}
		#endregion //TrackViewState

		#region SaveViewState
		/// <summary> 
		/// Overriden to save the current state of the control. 
		/// </summary> 
		/// <returns>An object containing the current state of the control.</returns>
		protected override object SaveViewState() 
		{
			object baseState = base.SaveViewState();
			object treeState = ((IStateManager)rp).SaveViewState();
			object dataBoundState = ((IStateManager)DataBindings).SaveViewState();

			// An array is produced only when the base or rp has state. Binding state is stored in
			// slot 2 when an array is produced.
			if (baseState != null || treeState != null) 
			{
				object[] stateArray = new object[3];

				stateArray[0] = baseState;
				stateArray[1] = treeState;
				stateArray[2] = dataBoundState;

				return stateArray;
			}

			return null; 
		}
		#endregion //SaveViewState
        
        #region DataMember

        /// <summary>
        /// Gets/sets the name of the list or table in the data source
        /// for which th control is displaying data.
        /// </summary>
        [LocalizedCategory("Data")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                object dataMember = ViewState["DataMember"];
                // A missing entry reads as empty, which the DataSet path rejects.
                return ( dataMember != null) ? (string)dataMember : string.Empty;
            }
            set
            {
                ViewState["DataMember"] = value;
            }
        }
        #endregion //DataMember

        #region PerformDataBinding
        protected override void PerformDataBinding()
        {
            // A FileUrl takes priority over any DataSource, and an XSLFile takes priority over
            // FileFlags. File-based binding is skipped in the designer so no disk files are read
            // there.
            if (fileUrl != null && fileUrl.Length > 0)
            {
				if ( this.Page.Site != null && this.Page.Site.DesignMode )
					return;
				
                if (xslFile != null && xslFile.Length > 0)
                {
                    TransformXmlFileIn(fileUrl, xslFile);
                }
                else
                {
                    //we want to keep the browsertarget from being changed by the readXml method
                    BrowserTarget bt = BrowserTarget;

                    // Each FileFlags value maps to one ReadXmlFile call. ItemsOnly reads items
                    // only, None reads styles only, and StylesAndItems reads both. Any other value
                    // reads nothing.
                    if (fileFlags == FileFlags.ItemsOnly)
                    {
                        ReadXmlFile(fileUrl, true, false);
                    }
                    if (fileFlags == FileFlags.None)
                    {
                        ReadXmlFile(fileUrl, false, true);
                    }
                    if (fileFlags == FileFlags.StylesAndItems)
                    {
                        ReadXmlFile(fileUrl, true, true);
                    }

                    //set back to the original.
                    this.BrowserTarget = bt;
                }
            }
            else
            {
                if (dataSource != null)
                {
                    // A DataSet must name its table in DataMember, or a DataException is thrown. A
                    // DataMember that names no table makes the Tables indexer return null, and
                    // DefaultView then throws.
                    if (dataSource is DataSet)
                    {
                        // binding to DataSet, but only autogenerating levels on one Table (DataMember)
                        if (DataMember == null || DataMember.Length == 0)
						{
							throw new DataException( SR.GetString("LE_V2_Exception_3") );
						}
                        DataSet ds = (DataSet)dataSource;
                        DataView dv = ds.Tables[DataMember].DefaultView;

                        // We will call the DataBind with the DataView of the table so we do
                        // not have databound Items bound directly to a DataSet.
                        dataBinding.DataBind(dv, DataMember, (LeafCollection) rp.Items);
                    }
                    // Any IEnumerable, such as an array, list or DataView, is bound as a flat or
                    // self-related set through DataBindMenu into the root items.
                    if (dataSource is IEnumerable)
                    {
                        IEnumerable dataArray = (IEnumerable)dataSource;

                        dataBinding.DataBind(dataArray, DataMember, (LeafCollection)rp.Items);
                    }
                } // non-null dataSource
                else
                {
                    // Hierarchical sources go through the base class first, and the same pass then
                    // walks GetData from a synthetic root.
                    base.PerformDataBinding(); 

                    // && binds tighter than ||. Binding stops when no DataSource is set and either
                    // DataSourceID is empty, or the control is outside the designer, already bound
                    // and has a null DataSourceID.
                    if ((this.DesignMode == false && _dataBound == true && DataSourceID == null) ||
                        DataSourceID.Length == 0)
                    {
                        if (DataSource == null)
                        {
                            return;
                        }
                    }


                    // The root item only wraps this.Items, so the same recursive binder can fill
                    // the top level. Its own text and level are never rendered.
                    Item _rootItem = new Item();
                    _rootItem.setItems(this.Items);

                    BindTopLevelItems(_rootItem);
                    if ((DataSourceID != null && DataSourceID.Length > 0) ||
                        (DataSource != null))
                    {
                        // This flag records that a real source was bound once. It feeds the
                        // early-return test above on later binds.
                        _dataBound = true;
                    }
                }
            }
        }
        #endregion //PerformDataBinding

        #region DataBindings

        /// <summary>
        /// Returns the Collection of ItemBindings.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        [LocalizedDescription("TreeView_DataBindings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual ItemBindingCollection DataBindings
        {
            get
            {
                // The collection is created lazily but also on first view-state tracking, since
                // TrackViewState reads this property.
                if (_bindings == null)
                {
                    _bindings = new ItemBindingCollection(this);
                }

                return _bindings;
            }
        }
        #endregion //DataBindings

        #region BindTopLevelItems

        private void BindTopLevelItems(Item item)
        {
            // The root item's DataPath selects the top of the hierarchy. Children later use the
            // Path stored through SetDataPath.
            System.Web.UI.HierarchicalDataSourceView view = base.GetData(item.DataPath);
            if (IsBoundUsingDataSourceID || (DataSource != null))
            {
                if ( null == view )
                {
                    object[] p = new object[] { this.ID };
                    throw new InvalidOperationException(SR.GetString("TreeView_DataSourceReturnedNullView", p));
                }

                // In the designer, an empty view is turned into an error, because neither a
                // misconfigured source nor an empty one would render anything.
                if ( this.DesignMode )
                {
                    // show an error if the data source was empty
                    //
                    bool empty = true;
                    IHierarchicalEnumerable e = view.Select();
                    foreach (object rootObject in e)
                    {
                        // only loop once, until we find an item
                        empty = false;
                        break;
                    }

                    // check for empty view - this is either a misconfigured source or an
                    // empty data source - neither of which would render anything
                    //
                    if (empty)
                        throw new Exception(SR.GetString("InvalidDataSource"));

                }


                IHierarchicalEnumerable enumerable = view.Select();

                // A null enumerable empties the top level instead of leaving items from an earlier
                // bind.
                if (enumerable != null)
                {
                    BindItemChildren(item, enumerable, true, true);
                }
                else
                {
                    item.Items.Clear();
                }
            }
        }

        #endregion //BindTopLevelItems

        #region BindItemChildren

        // The firstLevel parameter tells whether the first level is being bound,
        // which is level 0.
        //
        private void BindItemChildren(Item menuItem, IHierarchicalEnumerable enumerable, bool ignoreLoadOnDemand, bool firstLevel)
        {
            // Children sit one level below their parent, but the first level is forced to 0
            // because the synthetic root's own level is not meaningful.
            int level = menuItem.Level + 1;
            if ( firstLevel )
            	level = 0;

			// A MaxDataBindDepth of -1 means unlimited. With 2, levels 0, 1 and 2 are created, and
			// recursion below happens only while level < 2, so level 2 items get no children.
			if ( -1 == MaxDataBindDepth || level <= MaxDataBindDepth )
			{
				// Clearing first makes each rebind replace children instead of appending
				// duplicates.
				menuItem.Items.Clear();
				foreach (object entity in enumerable)
				{
					IHierarchyData hierarchyData = enumerable.GetHierarchyData(entity);

					string text = null;
					string tag = null;
					string navigateUrl = string.Empty;
					string imageUrl = string.Empty;
					string toolTip = string.Empty;
					string valuePath = string.Empty;
					bool showCheckBox = false;

					string nodeType = string.Empty;
					nodeType  = hierarchyData.Type;

					// Generalized lookup of binding based on the level.
					//
					ItemBinding binding = this.DataBindings.GetBindingFromContext( nodeType, level );

					if (binding != null)
					{
						PropertyDescriptorCollection props = TypeDescriptor.GetProperties(entity);

						if (binding.TextField.Length > 0)
						{
							PropertyDescriptor propDesc = props.Find(binding.TextField, true);
							if (propDesc != null)
							{
								object value = propDesc.GetValue(entity);
								if (value != null)
								{
									// FormatString is applied through string.Format with the field
									// value as argument {0}. A malformed format string throws
									// FormatException.
									if (binding.FormatString.Length > 0)
										text = string.Format(binding.FormatString, value);
									else
										text = value.ToString();
								}
							}
						}

						// Check for the string.Empty as well and fall back to binding.Text.
						//
						if (( null == text || 0 == text.Length ) && binding.Text != null && binding.Text.Length > 0)
							text = binding.Text;

						if (binding.TagField.Length > 0)
						{
							PropertyDescriptor propDesc = props.Find(binding.TagField, true);
							if (propDesc != null)
							{
								object value = propDesc.GetValue(entity);
								if (value != null)
								{
									tag = value.ToString();
								}
							}
						}

						if (tag == null || tag.Length == 0)
							tag = binding.Tag;

						if (binding.ImageUrlField.Length > 0)
						{
							PropertyDescriptor propDesc = props.Find(binding.ImageUrlField, true);
							if (propDesc != null)
							{
								object value = propDesc.GetValue(entity);
								if (value != null)
								{
									imageUrl = value.ToString();
									if (imageUrl.StartsWith("~/http") || imageUrl.StartsWith("~/file://")) imageUrl = imageUrl.Remove(0,2);
								}
							}
						}

						if (imageUrl.Length == 0)
							imageUrl = binding.ImageUrl;

						if (binding.TargetUrlField.Length > 0)
						{
							PropertyDescriptor propDesc = props.Find(binding.TargetUrlField, true);
							if (propDesc != null)
							{
								object value = propDesc.GetValue(entity);
								if (value != null)
								{
									navigateUrl = value.ToString();
								}
							}
						}

						if (navigateUrl.Length == 0)
							navigateUrl = binding.TargetUrl;

						if (binding.ToolTipField.Length > 0)
						{
							PropertyDescriptor propDesc = props.Find(binding.ToolTipField, true);
							if (propDesc != null)
							{
								object value = propDesc.GetValue(entity);
								if (value != null)
								{
									toolTip = value.ToString();
								}
							}
						}

						if (toolTip.Length == 0)
							toolTip = binding.ToolTip;

						// The binding's TargetFrame is passed as the fifth Item constructor
						// argument.
						valuePath = binding.TargetFrame;
						showCheckBox = binding.ShowCheckBox;
					}
					else if (entity is INavigateUIData)
					{
						INavigateUIData navUI = (INavigateUIData)entity;
						text = navUI.Name;
						tag = navUI.Value;
						navigateUrl = navUI.NavigateUrl;
						toolTip = navUI.Description;
					}

					// With no binding text, the entity's ToString becomes the item text, so every
					// entity normally yields an item.
					if (text == null) text = entity.ToString();

					Item child = null;

					if (text != null || tag != null)
						child = new Item(text, tag, imageUrl, navigateUrl, valuePath);

					if (child != null )
					{
						if ( toolTip.Length > 0 )
							child.ToolTip = toolTip;
						if (showCheckBox)
							child.CheckBox = Infragistics.WebUI.UltraWebNavigator.CheckBoxes.True;

						// The stored Path lets later GetData calls and postbacks find this node in
						// the source.
						child.SetDataPath(hierarchyData.Path);
						child.SetDataBound(true);

						// The item is added to its parent before the bound event, so handlers see
						// it in place with its Level set.
						menuItem.Items.Add(child);

						// DataItem is available only during MenuItemBound and is cleared right
						// after. Handlers must copy what they need from it.
						child.SetDataItem(hierarchyData.Item);

						// raise our MenuItemBinding event
						OnMenuItemBound(child);

						// don't keep the reference since this could cause problems with long lived 
						//  databound objects, especially data sets.
						// Dispose of the DataItem property's reference right after the 
						//    binding event has been fired.
						child.SetDataItem(null);

						if ( hierarchyData.HasChildren )
						{
							// Children are fetched only below the depth limit. This test uses <
							// while the entry test uses <=, so the deepest bound level stays a
							// leaf.
							if ( -1 == MaxDataBindDepth || level < MaxDataBindDepth )
							{
								IHierarchicalEnumerable itemEnumerable = hierarchyData.GetChildren();
								if ( itemEnumerable != null )
									BindItemChildren(child, itemEnumerable, false, false );
							}
						}
					}
				}
			}
		}
		#endregion //BindItemChildren

        #region XmlSchema Methods

        XmlDocument Infragistics.WebUI.Util.Serialization.ISupportPresetSerialization.FilterDocument
        {
            get
            {
                // The preset mask is loaded once and cached. A failed load returns null and is
                // tried again on the next access.
                if (this.filterDoc != null)
                    return this.filterDoc;

                XmlDocument _xmlDoc = null;
                Stream _stream = null;
                XmlTextReader _xmlDay = null; 

                try
                {
                    // The mask is an embedded resource. If it is missing, the property returns
                    // null without an exception.
                    _stream = typeof(UltraWebMenu).Assembly.GetManifestResourceStream("Infragistics.WebUI.UltraWebNavigator.UltraWebMenuPresetMask.xml");
                    if (_stream == null)
                        return null;
                    
                    _xmlDay = new XmlTextReader(_stream);
                    if (_xmlDay != null)
                    {
                        _xmlDoc = new XmlDocument();
                        _xmlDoc.Load(_xmlDay);
                    }
                    this.filterDoc = _xmlDoc;
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    // The reader and stream are closed whether or not loading succeeded.
                    if (_xmlDay != null) _xmlDay.Close();
                    _xmlDay = null;
                    if (_stream != null) _stream.Close();
                    _stream = null;
                }

                return this.filterDoc;
            }

        }
        public void SavePreset(string filePath, string name, string desc, PresetType presetType)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.SavePreset(this, filePath, name, desc, presetType);
       }

        public void SavePreset(System.IO.TextWriter textWriter, string name, string desc, PresetType presetType)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.SavePreset(this, textWriter, name, desc, presetType);
        }

        public void SavePreset(System.IO.Stream stream, string name, string desc, PresetType presetType)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.SavePreset(this, stream, name, desc, presetType);
        }

        public void LoadPreset(string filePath, bool reset)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.LoadPreset(this, filePath, reset);
        }

        public void LoadPreset(Stream stream, bool reset)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.LoadPreset(this, stream, reset);
        }

        public void LoadPreset(TextReader reader, bool reset)
        {
            Infragistics.WebUI.Util.Serialization.Serializer.LoadPreset(this, reader, reset);
        }

        #endregion

        #region Images

        /// <summary>
        /// Gets or sets the required <see cref="MenuImageUrls"/> object that provides
        /// all the URL properties for the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Images")]
        [LocalizedDescription( "LD_UltraWebMenu_P_Images" )]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DefaultValue("")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        public MenuImageUrls Images
        {
            get { return this.rp.menuImages; }
        }
        #endregion // Images






        #region IUltraLicensedComponent Members

        Infragistics.WebUI.Shared.UltraLicense license;

        /// <summary>
        /// See <see cref="Infragistics.WebUI.Shared.IUltraLicensedComponent"/>
        /// </summary>
        Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License
        {
            get
            {
                return this.license;
            }
        }

        #endregion

        #region Dispose

        // Dispose of the license we've validated in the constructor.
        //
		/// <summary>
		/// Releases the resources used by the UltraWebMenu.
		/// </summary>
		public override void Dispose()
		{
			// The license was taken in the constructor. It is disposed once and the field is
			// cleared, so a second Dispose skips it.
			if ( null != license )
			{
				((System.ComponentModel.License)license).Dispose();
				license = null;
			}

			base.Dispose( );
		}
        #endregion //Dispose

        #region About

        [LocalizedCategory("LC_Design")]
        [LocalizedDescription("LD_UltraWebMenu_P_Aboutgetreturn")]
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignOnly(true)]
        [ParenthesizePropertyName(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public object About
        {
            // This always returns null. It exists only so the designer shows an About entry.
            get { return null; }
        }

        #endregion About


    }

    #endregion //UltraWebMenu

}
