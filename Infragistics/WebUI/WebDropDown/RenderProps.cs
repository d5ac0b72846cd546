using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Design;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.WebDropDown
{
	/// <summary>
	/// Keeps the settings and view state for one drop-down. Saved state is a five-slot array, and
	/// LoadViewState and SaveViewState must keep the same slot order.
	/// </summary>
	internal class RenderProps : RenderPropsBase
	{
		internal bool _showDesignTimeDropDown;
        
        internal WebDropDown combo;

        private Style _style;

		private ExpandEffects _expand_effects;
		/// <summary>
		/// This object is created eagerly, so the lazy branch in its getter runs only if the field
		/// is later set to null.
		/// </summary>
		private ClientSideEvents _client_side_events = new ClientSideEvents();
		
		
		private DropButton _dropButton;

		internal Infragistics.WebUI.WebSchedule.WebDateChooser owner;
		/// <summary>
		/// Holds the value instead of view state when the date chooser owner has view state off. It
		/// takes priority when Value is read.
		/// </summary>
		internal object date;
		private Style _panelStyle;
		private Style _editStyle;

		/// <summary>
		/// Plain field, not view state, so PanelLayout is not kept across postbacks.
		/// </summary>
		private PanelLayout _panelLayout;

		internal RenderProps()
		{
			_style = new Style();
			// The edit style is not created here; it is created on first access to EditStyle.
			this.ExpandEffects = new ExpandEffects();	
			_panelStyle = new Style ();
			_dropButton = new DropButton();
		}

		internal ExpandEffects ExpandEffects
		{
			get { return _expand_effects; }
			set { _expand_effects = value; }
		}


		#region Property: Editable
		/// <summary>
		/// Property: (bool) get / set property to determine if the Combo is editable or not
		/// </summary>
		internal bool Editable
		{
			get 
			{
				object o = this.ViewState["Editable"];
				return (o == null) ? true : (bool)o;
			}
			set 
			{

				this.ViewState["Editable"] = value;

			}
		}
		#endregion //Editable

		#region Property: ShowDropDown
		/// <summary>
		/// Property: (bool) get / set property to determine if the Combo is dropped down by default.
		/// </summary>
		internal bool ShowDropDown
		{
			get 
			{
				object o = this.ViewState["ShowDropDown"];
				return (o == null) ? false : (bool)o;
			}
			set 
			{

				this.ViewState["ShowDropDown"] = value;

			}
		}

		#endregion Property: ShowDropDown

		#region Property: ReadOnly
		/// <summary>
		/// get / set property to determine if the Combo is ReadOnly
		/// </summary>
		internal bool ReadOnly
		{
			set
			{
				this.ViewState["ReadOnly"] = value;
			}
			get
			{
				object o = this.ViewState["ReadOnly"];
				return ( o == null ) ? false : (bool)o;
			}
		}

		#endregion //ReadOnly

		

		#region Property: ClientSideEvents

		internal ClientSideEvents ClientSideEvents
		{
			get 
			{ 
				if(_client_side_events == null)
				{
					_client_side_events = new ClientSideEvents();
					
					// Objects created after tracking has begun must start tracking as well, or
					// their changes would be dropped from saved state.
					if ( ((IStateManager)this).IsTrackingViewState )
						((IStateManager)_client_side_events).TrackViewState();
				}

				return _client_side_events; 
			}
		}

		#endregion //ClientSideEvents



		#region Property: Style

		internal Style Style
		{
			get 
			{
				if (_style == null)
				{
					_style = new Style();

					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)_style).TrackViewState();
				}
				return _style; 
			}
		}

		#endregion //Style

		#region Property: EditStyle
		internal Style EditStyle
		{
			get 
			{
				if (_editStyle == null)
				{
					_editStyle = new Style();

					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)_editStyle).TrackViewState();
				}
				return _editStyle; 
			}
		}

		#endregion //EditStyle

		#region Property: PanelStyle
		internal Style PanelStyle
		{
			get 
			{
				if (_panelStyle == null)
				{
					_panelStyle = new Style();

					if (((IStateManager)this).IsTrackingViewState)
						((IStateManager)_panelStyle).TrackViewState();
				}
				return _panelStyle; 
			}
		}
		#endregion //PanelStyle

		/// <summary>
		/// Determines the layout mode of the dropdown panel.
		/// </summary>		
		internal PanelLayout PanelLayout
		{
			get
			{
				return this._panelLayout;
			}
			set
			{
				this._panelLayout = value;
			}
		}

        //Whether the DropDown should be Opened to the Left side or the Right side of the
		//ComboEditor.
		internal DropDownAlignment DropDownAlignment
		{
			get
			{
				// An absent entry means Left, which matches the DefaultValue attribute on the
				// control.
				if( null != this.ViewState["DropDownAlignment"] )
					return (DropDownAlignment)this.ViewState["DropDownAlignment"];
				else 
					return DropDownAlignment.Left;
			}
			set 
			{
				this.ViewState["DropDownAlignment"] = value;
			}
		}

		#region AutoCloseUp
		/// <summary>
		/// Gets or sets whether the calendar should close the drop down portion after selection has been made.
		/// </summary>
		internal bool AutoCloseUp
		{
			get 
			{
				object val = this.ViewState["AutoCloseUp"];
				return val == null ? true : (bool)val;
			}
			set
			{
				this.ViewState["AutoCloseUp"] = value;
			}
		}
		#endregion //AutoCloseUp

		#region DropButton
		
		/// <summary>
		/// Gets or sets the button control rendered to the right of the WebDropDown edit area to provide DropDown assistance to the user.
		/// </summary>
		internal DropButton DropButton
		{
			get
			{
				if ( null == this._dropButton )
				{
					this._dropButton = new DropButton( );
					if ( ((IStateManager)this).IsTrackingViewState )
						((IStateManager)this._dropButton).TrackViewState();
				}

				return this._dropButton;
			}
		}

		#endregion //DropButton

		#region Property: Value

		/// <summary>
		/// Property: (object) get / set property to for the object value associated with this control
		/// </summary>
		internal object Value
		{
			get
			{				
				object ret = null;
				ret = this.date;

				if ( ret != null )
					return ret;
			
				return (object)this.ViewState["Value"];
			}

			set
			{
				// When the owner has view state off, outside design mode, the value is kept only
				// in memory for this request and is lost on postback.
				if ( null != owner && !owner.EnableViewState && !owner.IsDesign )
				{
					this.date = value;
					return;
				}

				this.ViewState["Value"] = value;
			}
		}
		#endregion //Value

		#region Property: Text

		/// <summary>
		/// The text displayed in the edit portion of this control.
		/// </summary>
		internal string Text
		{
			get
			{
				object val = this.ViewState["Text"];
				// A missing entry reads as an empty string, never null.
				return null != val ? (string)val : "";
			}
			set 
			{
				this.ViewState["Text"] = value;
			}
		}
		#endregion //Text

		#region Property: HideDropDowns

       /// <summary>
		/// Property: (boolean) Gets/sets whether to render combobox-arrow. Default is true.
		/// </summary>
		internal bool HideDropDowns
		{
			get { return ( null != this.ViewState["HideDropDowns"] ) ? (bool)this.ViewState["HideDropDowns"] : true; }
			set { this.ViewState["HideDropDowns"] = value; }
		}

		#endregion

		#region StateManager
		[ EditorBrowsable( EditorBrowsableState.Never ) ]		
		public override void LoadViewState(object savedState) 
		{
			if (savedState != null)
			{
				object[] state = (object[])savedState;
				// The saved state must have exactly five slots; anything else is rejected rather
				// than loaded partly.
				if (state.Length != 5)
					throw new ArgumentException(SR.GetString("LE_InvalidViewstate"));

				((IStateManager)base.ViewState).LoadViewState(state[0]);

				((IStateManager)this.ExpandEffects).LoadViewState(state[1]);
				((IStateManager)this.ClientSideEvents).LoadViewState(state[2]);
				((IStateManager)this.PanelStyle).LoadViewState(state[3]);
				((IStateManager)this.EditStyle).LoadViewState(state[4]);
			}
		}


		[ EditorBrowsable( EditorBrowsableState.Never ) ]		
		public override object SaveViewState() 
		{
			object baseState = ((IStateManager)base.ViewState).SaveViewState();

			Object expand = ((IStateManager)this.ExpandEffects).SaveViewState();
			Object client_side_events = ((IStateManager)this.ClientSideEvents).SaveViewState();
			Object panelstyle = ((IStateManager)this.PanelStyle).SaveViewState();
			Object editstyle = ((IStateManager)this.EditStyle).SaveViewState();
			
			// Returns null only when all five parts are null, so an untouched control adds nothing
			// to the page.
			if (expand != null || baseState != null||client_side_events != null||panelstyle != null || editstyle != null)
			{
				object[] vsd = new object[5];
				vsd[0] = baseState;
				vsd[1] = expand;
				vsd[2] = client_side_events;
				vsd[3] = panelstyle;
				vsd[4] = editstyle;

				return vsd;
			}

			return null;
		}


		[ EditorBrowsable( EditorBrowsableState.Never ) ]		
		public override void TrackViewState()
		{
			// Only objects that already exist are told to track. Objects created later begin
			// tracking through their lazy getters.
			base.TrackViewState();

			if (this._expand_effects != null)
				((IStateManager)this._expand_effects).TrackViewState();

			if ( this._client_side_events != null )
				( (IStateManager)this._client_side_events ).TrackViewState();

			if ( null != this._panelStyle )
				( (IStateManager)this._panelStyle ).TrackViewState();
	
			if ( null != this._editStyle )
				( (IStateManager)this._editStyle ).TrackViewState();
		}

		#endregion // StateManager
	}
}
