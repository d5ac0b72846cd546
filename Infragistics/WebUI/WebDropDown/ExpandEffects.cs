/*
 * Holds the drop-down expand animation settings (effect type, duration, opacity, shadow color and
 * width) in a private StateBag, so they round-trip through ASP.NET view state by way of the
 * explicit IStateManager methods. Each getter returns a fixed default while its key is absent.
 * HasData compares the current values to those defaults, and ToString builds a short summary from
 * them. The bag is created lazily, and tracking requested before it exists is remembered and
 * applied when it is created.
 */
using System;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebDropDown
{
	public class ExpandEffects : IStateManager
	{
		private const int DefaultDuration = 300;
		private const int DefaultOpacity = -1;
		
		private bool _isTrackingViewState;
		private StateBag _viewState;

		public ExpandEffects ()
		{
		}

		[ Infragistics.WebUI.Design.LocalizedDescription("LD_ExpandEffects_Type") ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( ExpandEffectType.NotSet ) ]
		public ExpandEffectType Type
		{
			get 
			{
				object o = this.ViewState[ "Type" ];
				// A missing key means NotSet. Duration, Opacity and ShadowWidth instead test the
				// stored type with is, so a non-int value also yields their default.
				return o == null ? ExpandEffectType.NotSet : (ExpandEffectType)o;
			}
			set
			{
				this.ViewState[ "Type" ] = value;
			}
		}

		[ Infragistics.WebUI.Design.LocalizedDescription("LD_ExpandEffects_Duration") ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( DefaultDuration ) ]
		public int Duration
		{
			get 
			{
				object o = this.ViewState[ "Duration" ];
				return o is int ? (int)o : DefaultDuration;
			}
			set
			{
				this.ViewState[ "Duration" ] = value;
			}
		}

		[ Infragistics.WebUI.Design.LocalizedDescription("LD_ExpandEffects_Opacity") ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( -1 ) ]
		public int Opacity
		{
			get 
			{
				object o = this.ViewState[ "Opacity" ];
				return o is int ? (int)o : -1;
			}
			set
			{
				this.ViewState[ "Opacity" ] = value;
			}
		}

		[ Infragistics.WebUI.Design.LocalizedDescription("LD_ExpandEffects_ShadowColor") ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue(typeof(Color), "LightGray")]
		public Color ShadowColor
		{
			get 
			{
				object o = this.ViewState[ "ShadowColor" ];
				return o == null ? Color.LightGray : (Color)o;
			}
			set
			{
				this.ViewState[ "ShadowColor" ] = value;
			}
		}

		[ Infragistics.WebUI.Design.LocalizedDescription("LD_ExpandEffects_ShadowWidth") ]
		[ NotifyParentProperty( true ) ]
		[ DefaultValue( 0 ) ]
		public int ShadowWidth
		{
			get 
			{
				object o = this.ViewState[ "ShadowWidth" ];
				return o is int ? (int)o : 0;
			}
			set
			{
				this.ViewState[ "ShadowWidth" ] = value;
			}
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();

			int shadowWidth = this.ShadowWidth;

			// For example, ShadowWidth 3 with a set Type gives "Shadow: 3px, Effect: " plus the
			// type name; zero or negative widths are left out.
			if ( shadowWidth > 0 )
				result.Append( "Shadow: " ).Append( shadowWidth.ToString() ).Append( "px" );

			ExpandEffectType type = this.Type;

			if ( ExpandEffectType.NotSet != type )
			{
				if ( result.Length > 0 )
					result.Append( ", " );

				result.Append( "Effect: " ).Append( type.ToString() );
			}

			// Reached when only duration, opacity or shadow color differ from their defaults; if
			// the resource is missing, the result stays empty.
			if ( result.Length == 0 && this.HasData() )
			{
				try
				{
					result.Append( SR.GetString( "ToString_HasData" ) );
				}
				catch( System.Resources.MissingManifestResourceException )
				{
					// do nothing.
				}
			}

			return result.ToString();
        }

		#region HasData

		internal bool HasData() 
		{
			if ( DefaultDuration != this.Duration )
				return true;

			if ( DefaultOpacity != this.Opacity )
				return true;

			// Color equality also compares the name, so a color with LightGray's ARGB values that
			// was not created as the named color still counts as data.
			if ( !Color.LightGray.Equals( this.ShadowColor ) )
				return true;

			if ( this.ShadowWidth > 0 )
				return true;

			if ( ExpandEffectType.NotSet != this.Type )
				return true;

			return false;
		}

		#endregion // HasData

		#region Reset

		public void Reset( ) 
		{
			// Clearing the bag makes every getter fall back to its default, while the bag and its
			// tracking state stay in place.
			if ( null != _viewState )			
				_viewState.Clear();					
		}
		#endregion Reset

		#region ViewState

		[ DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden) ]
		[ Browsable(false) ]
		protected StateBag ViewState
		{
			get
			{
				if ( null == this._viewState )
				{
					// false makes the keys case-sensitive.
					this._viewState = new StateBag( false );
					if ( _isTrackingViewState )
						( (IStateManager)this._viewState ).TrackViewState();
				}

				return this._viewState;
			}
		}

		#endregion ViewState

		#region IStateManager Implementation
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// Reading ViewState here creates the bag if needed before loading into it.
			if (savedState != null)
				((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			// Returns nothing while the bag has never been created, that is, while no property has
			// been read or written.
			if (_viewState != null)
				return ((IStateManager)_viewState).SaveViewState();

			return null;
		}

		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;

			if ( null != _viewState )
				((IStateManager)_viewState).TrackViewState();
		}
		#endregion // IStateManager Implementation
	}
}
