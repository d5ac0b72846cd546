using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Resources;
using Infragistics.WebUI.Design;
using System.Drawing.Design;


namespace Infragistics.WebUI.WebDropDown
{
	/// <summary>
	/// Validators read the Text property, so an empty Text is what a required-field check sees as
	/// missing input.
	/// </summary>
	[ValidationProperty( "Text" )]
	[ToolboxItem( false )]
	[ToolboxData("<{0}:WebDropDown runat=server></{0}:WebDropDown>")]
	[ToolboxBitmap(typeof(WebDropDown))]
	[DefaultProperty("Panel")]
	
	public class WebDropDown : System.Web.UI.WebControls.WebControl, IGetClientSideEvents
	{
        /// <summary>
        /// Default script path used when JavaScriptFileName is not set; it must stay a constant
        /// because the DefaultValue attribute on that property refers to it.
        /// </summary>
        internal const string DefDropDownJavaScript = GlobalConstants.PublishingPath + "/js/ig_webdropdown.js";

		/// <summary>
		/// Holds all settings and view state for the control; every public property here forwards
		/// to it, so state lives in one place.
		/// </summary>
		internal RenderProps rp;

		internal ITemplate _panelTemplate;
		internal DropDownPanel _panel;
		/// <summary>
		/// The constructor is public, so a page's markup can create the control.
		/// </summary>
		public WebDropDown()
		{
			// The defaults give a 200px by 22px box with a 2px inset border and black text on
			// white. They are set on the shared style before Width and Height are copied, so both
			// agree from the start.
			rp = new RenderProps();
			// The back reference lets the render properties reach the owning control.
			rp.combo = this;
			rp.Style.Width = new Unit("200px");
			rp.Style.Height = new Unit("22px");
			rp.Style.BorderStyle = BorderStyle.Inset;
			rp.Style.BorderWidth = (Unit)2;
			rp.Style.BackColor = Color.White;
			rp.Style.ForeColor = Color.Black;
			this.Width = rp.Style.Width;
			this.Height = rp.Style.Height;
		}

		/// <summary>
		/// WebControl uses the style returned here as ControlStyle, so the defaults set in the
		/// constructor apply to the outer element. Returning a new style would drop them.
		/// </summary>
		protected override System.Web.UI.WebControls.Style CreateControlStyle()
		{
			return rp.Style;
		}

		#region WebDropDown Properties

		/// <summary>
		/// Gets/Sets whether the Combo is Editable or not
		/// </summary>
		[ Description("Determines if the combo is editable" )]
		[Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		public bool Editable
		{
			get { return rp.Editable; }
			set { rp.Editable = value; }
		}


		/// <summary>
		/// Gets/Sets whether the combo is dropped down by default
		/// </summary>
		[ Description("Determines if the combo is dropped down by default." )]
		[Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowDropDown
		{
			get { return rp.ShowDropDown; }
			set { rp.ShowDropDown = value; }
		}

		/// <summary>
		/// Gets/Sets whether the Combo is ReadOnly or not
		/// </summary>
		[ Description("Determines if the combo is ReadOnly" )]
		[Category("Behavior")]
		[System.ComponentModel.DefaultValue(false)]
		public bool ReadOnly
		{
			get { return rp.ReadOnly; }
			set { rp.ReadOnly = value; }
		}

		/// <summary>
		/// PanelTemplate is added as an InnerProperty to make ASPX editing more user friendly
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(DropDownPanel))]
		[DefaultValue(null)]
		[Browsable(false)]		
		public ITemplate PanelTemplate
		{
			// Holds the template only; nothing in this getter builds the panel from it.
			get
			{
				return this._panelTemplate;
			}
			set
			{
				this._panelTemplate = value;	
			}
		}

		/// <summary>
		/// Indicates the Panel used for the WebDropDown's editable area.
		/// </summary>		
		[NotifyParentProperty(true)]
		public Infragistics.WebUI.Shared.Style EditStyle
		{
			// Read-only so the style object is never swapped out, which keeps its view-state
			// tracking intact.
			get { return rp.EditStyle; }
		}

		/// <summary>
		/// Indicates the style used for the WebDropDown's dropdown panel.
		/// </summary>		
		[NotifyParentProperty(true)]		
		public Infragistics.WebUI.Shared.Style PanelStyle
		{
			get { return rp.PanelStyle; }
		}

		/// <summary>
		/// Determines whether to Compact HTML output by outputting contiguous HTML without newlines.
		/// </summary>
		[ Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		public bool CompactRendering
		{
			get { return rp.CompactRendering; }
			set { rp.CompactRendering = value; }
		}

		/// <summary>
		/// Gets or sets the button control rendered to the right of the WebDropDown edit area to provide DropDown assistance to the user.
		/// </summary>
		[NotifyParentProperty(true)]
		public DropButton DropButton
		{
			get
			{
				return this.rp.DropButton;
			}
		}

		/// <summary>
		/// Determines the layout mode of the dropdown panel.
		/// </summary>
		[ Category("Style")]
		[ Description("PanelLayout" )]
		[ DefaultValue(PanelLayout.Auto ) ]		
		public PanelLayout PanelLayout
		{
			get
			{
				return rp.PanelLayout;
			}
			set
			{
				rp.PanelLayout = value;
			}
		}
        
        /// <summary>
		/// Specifies whether the DropDown should open to the Right/Left side of the ComboEditor
		/// </summary>
		[Category("Style")]
		[Description("DropDownAlignment")]
		[DefaultValue(DropDownAlignment.Left)]
		public DropDownAlignment DropDownAlignment
		{
			get	{ return rp.DropDownAlignment; }
			set	{ rp.DropDownAlignment = value; }
		}

		#region JavaScriptFileName

		/// <summary>
		/// Gets/Sets the name of the custom javascript file.
		/// </summary>
		
		[ Category("Behavior")]
		[ Description( "The path and name for the JavaScript file" ) ]
		// Make sure the locale drop down file is set as an url type attribute so that
		// the url can be dynamically adjusted
        [Editor("System.Web.UI.Design.UrlEditor, System.Design", typeof(UITypeEditor))]
		[ DefaultValue( DefDropDownJavaScript ) ]
		public string JavaScriptFileName
		{
			get 
			{
				return rp.JavaScriptFileName;				
			}
			set 
			{
				rp.JavaScriptFileName = value;
			}
		}

		[ Category("Behavior")]
		[ Description( "The path and name for the common JavaScript file" ) ]
		// Make sure the locale drop down file is set as an url type attribute so that
		// the url can be dynamically adjusted
        [Editor("System.Web.UI.Design.UrlEditor, System.Design", typeof(UITypeEditor))]
		[ DefaultValue( "" ) ]
		public string JavaScriptFileNameCommon
		{
			get 
			{
				return rp.JavaScriptFileNameCommon;
			}
			set 
			{
				rp.JavaScriptFileNameCommon = value;
			}
		}

		#endregion //JavaScriptFileName

		[ NotifyParentProperty(true)]
		[ PersistenceMode(PersistenceMode.InnerProperty)]
		[ DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]        
		[ Category("Behavior")]
		public ExpandEffects ExpandEffects 
		{
			get
			{
				return rp.ExpandEffects;
			}
		}

		[ NotifyParentProperty(true)]
		[ PersistenceMode(PersistenceMode.InnerProperty)]
		[ Category("Behavior")]
		[ Description( "ClientSideEvents" )]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ClientSideEvents ClientSideEvents
		{
			get
			{
				return rp.ClientSideEvents;  
			}
		}

		/// <summary>
		/// Gets/Sets whether to close the Calendar after a date has been selected
		/// </summary>
		[ Category("Behavior")]
		[ DefaultValue(true) ]
		[ Description( "Close the Calendar after a date has been selected" ) ]
		public bool AutoCloseUp
		{
			get	{ return rp.AutoCloseUp; }
			set	{ rp.AutoCloseUp = value; }
		}


		


		/// <summary>
		/// The text displayed in the edit portion of this control.
		/// </summary>
		
		[ Description( "The text displayed in the edit portion of this control" ) ]
		[ DefaultValue( "" ) ]
		public string Text
		{
			get { return rp.Text; }
			set { rp.Text = value; }
		}

		/// <summary>
		/// Gets/Sets the value associated with this control.
		/// </summary>
		
		[ Description( "The object value associated with this control" ) ]
		[ DefaultValue( null ) ]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public object Value
		{
			get
			{
				
				return rp.Value;
			}
			
			set
			{
				rp.Value = value;
			}
		}


		/// <summary>
		/// DropDown Panel that enables you to customize the appearance and contents of the drop down region.
		/// </summary>
		[ Browsable(false) ]
		[ Category("Layout") ]
		[ NotifyParentProperty(true) ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]		
		[ Description("Dropdown panel") ]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public System.Web.UI.WebControls.Panel DropDownPanel
		{
			// Reading DropDownPanel forces child control creation. This way the panel exists even
			// on a postback that restores state before rendering.
			get 
			{
                // We need to make sure CreateChildControls is called so that the
                // Panels are initialized when the control is intialized from view state.
                // 
                this.EnsureChildControls();
				// This can still be null if child creation does not assign the panel.
				return this._panel;				
			}				
		}

		#endregion //WebDropDown Properties

		#region Interface IGetClientSideEvents Implementation

		/// <summary>
		/// Gives client script registration the same event object that ClientSideEvents exposes.
		/// </summary>
		object IGetClientSideEvents.GetClientSideEvents()
		{
			return this.ClientSideEvents;
		}

		/// <summary>
		/// The client-side name comes from the render properties, not from the control ID.
		/// </summary>
		string IGetClientSideEvents.GetClientSideControlName()
		{
			return rp.Name;
		}
		#endregion // Interface IGetClientSideEvents Implementation

		#region HideDropDowns
		
		/// <summary>
		/// Property: (boolean) Gets/sets whether to render combobox-arrow.
		/// </summary>
		[ Category("LC_Behavior") ]
		[ DefaultValue(false) ]
		public bool HideDropDowns
		{
			// The attribute default here is false, but the getter falls back to true when nothing
			// is stored. A property never set reads as true yet designers treat false as the
			// default.
			get { return this.rp.HideDropDowns; }
			set { this.rp.HideDropDowns = value; }
		}

		#endregion

	}
}
