using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using System.Web;
using System.Web.UI.Design;
using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Collections;
using System.Web.UI.Design.WebControls;
using System.Linq;

namespace Infragistics.Web.UI.LayoutControls

{
	#region DialogWindowAutoPostBackFlags class

	/// <summary>
	/// A class which holds the AutoPostBack flags.
	/// </summary>
	public class DialogWindowAutoPostBackFlags : ObjectBase
	{
		private const string WindowStateChangeID = "W";
		private const string MovedID = "M";
		private const string ResizedID = "R";

	

		/// <summary>
		/// Constructor for ObjectBase objects to specify tracking view state.
		/// </summary>
		/// <param name="trackViewState">Flag to specify saving of the view state. Default is true.</param>
		public DialogWindowAutoPostBackFlags( bool trackViewState ) : base( trackViewState ) { }

		/// <summary>
		/// Gets/sets the AutoPostBack flag behavior for the Moved event.
		/// </summary>
		/// <remarks></remarks>
		[LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_Moved")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty( true )]
		public AutoPostBackFlag Moved
		{
			get
			{
				return (AutoPostBackFlag)GetValue( MovedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				SetValue( MovedID, (int)value );
			}
		}

		/// <summary>
		/// Gets/sets the AutoPostBack flag behavior for the Resized event.
		/// </summary>
		/// <remarks></remarks>
		[LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_Resized")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty( true )]
		public AutoPostBackFlag Resized
		{
			get
			{
				return (AutoPostBackFlag)GetValue( ResizedID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				SetValue( ResizedID, (int)value );
			}
		}

		/// <summary>
		/// Gets/sets the AutoPostBack flag behavior for the WindowStateChange event.
		/// </summary>
		/// <remarks></remarks>
		[LocalizedDescription("LD_DialogWindowAutoPostBackFlags_P_WindowStateChange")]
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty( true )]
		public AutoPostBackFlag WindowStateChange
		{
			get
			{
				return (AutoPostBackFlag)GetValue( WindowStateChangeID, (int)AutoPostBackFlag.Off );
			}
			set
			{
				SetValue( WindowStateChangeID, (int)value );
			}
		}

		/// <summary>
		/// Returns true if no values have been assigned.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// Without possible data the flags always count as empty, whatever the stored
				// values are.
				if ( ! IsDataPossible )
				{
					return true;
				}
				// All three flags must be Off (0) for the object to count as empty and be skipped
				// in serialization.
				return ( (int)Moved == 0 &&
								 (int)Resized == 0 &&
								WindowStateChange == AutoPostBackFlag.Off
					   );
			}
		}

		/// <summary>
		/// Diagnostic string for Infragistics debugging.
		/// </summary>
		/// <returns>When IsEmpty is true, returns string.Empty; otherwise (has data).</returns>
		public override string ToString()
		{
			if ( IsEmpty )
			{
				return string.Empty;
			}
			else
			{
				// The localized text is used when it is available; otherwise the fixed English
				// text is returned.
				string s = SR.GetString( "LD_HasData" );
				if ( s != null && s.Length > 0 )
				{
					return s;
				}
				return "(Has Data)";
			}
		}
	}

	#endregion //DialogWindowAutoPostBackFlags

	
	#region DialogWindowBot Class

	/// <summary>
	/// This class is used for dealing with component tasks that might have been a lot
	/// more complicated if all the relevant material had been in WebDialogWindow.
	/// </summary>
	/// <remarks>
	/// RunBot handles a lot of the evil and repetetive plumbing that such classes need.
	/// It also encapsulates functionality specifically relevant to the type of control
	/// it is associated with.
	/// </remarks>
	internal class DialogWindowBot : Infragistics.Web.UI.Framework.RunBot
	{
		private WebDialogWindow _dialogWindow;
		#region Constructors

		public DialogWindowBot( IControlMain iControlMain ) : base( iControlMain ) { this._dialogWindow = iControlMain as WebDialogWindow; }

		#endregion //Constructors


		#region Base Class Overrides

		#region PopulateScriptDescriptor

		protected internal override void PopulateScriptDescriptor( System.Web.UI.ScriptBehaviorDescriptor descriptor )
		{
			base.PopulateScriptDescriptor( descriptor );
            // The client-side behavior object is named after the server control ID.
            descriptor.Name = this.Control.ID;
			descriptor.Type = "Infragistics.Web.UI.WebDialogWindow";
		}

		#endregion //PopulateScriptDescriptor


		#region RegisterScripts

		protected override void RegisterScripts( List<System.Web.UI.ScriptReference> scriptReferences )
		{
			#region declare script references
			ScriptReference scriptLayoutPaneRef = new ScriptReference();
			ScriptReference scriptResizerRef = new ScriptReference();
			ScriptReference scriptDialogWindowRef = new ScriptReference();
			#endregion declare script references

			#region set assemblies for references
			string frameworkAssembly = typeof( ControlMain ).Assembly.FullName;
			scriptLayoutPaneRef.Assembly = frameworkAssembly;
			scriptResizerRef.Assembly = frameworkAssembly;
			scriptDialogWindowRef.Assembly = frameworkAssembly;
			#endregion //set assemblies for references


			#region set names for references
			// Debug builds load the readable scripts and release builds load the _obf variants.
			// All three scripts come from the framework assembly.
			scriptLayoutPaneRef.Name =			FrameworkAssemblyRef.IsDebug ?	"Infragistics.Web.UI.SharedScripts.igLayoutPane.js" :
																				"Infragistics.Web.UI.SharedScripts_obf.igLayoutPane.js";
			scriptResizerRef.Name =				FrameworkAssemblyRef.IsDebug ?	"Infragistics.Web.UI.SharedScripts.igResizeBehavior.js" :
																				"Infragistics.Web.UI.SharedScripts_obf.igResizeBehavior.js";
			scriptDialogWindowRef.Name =		FrameworkAssemblyRef.IsDebug ?	"Infragistics.Web.UI.LayoutControls.WebDialogWindow.js.igDialogWindow.js" :
																				"Infragistics.Web.UI.LayoutControls.WebDialogWindow.js_obf.igDialogWindow.js";

			// Layout pane and resize behavior are added before the dialog window script, which is
			// loaded last.
			scriptReferences.Add( scriptLayoutPaneRef );
			scriptReferences.Add( scriptResizerRef );
			scriptReferences.Add( scriptDialogWindowRef );
			#endregion //set names for references
		}

		#endregion // RegisterScripts

		#region AppStyleInfo

		protected override AppStyleInfo AppStyleInfo()
		{
			// A role's position in this array is the index passed to GetCssClassAttribute, so
			// entries must not be reordered or removed.
			RoleInfo[] ri = new RoleInfo[]
			{
				new RoleInfo( "Control", 0, null, 0 ),
				new RoleInfo( "HeaderArea", 9, null, 0 ),
                new RoleInfo("BodyContent", -1, null, 0),
				new RoleInfo( "HeaderButton", -1, null, 0 ),
				new RoleInfo( "HeaderButtonArea", -1, null, 0 ),
				new RoleInfo( "HeaderImage", -1, null, 0 ),
				new RoleInfo("HeaderCaption", -1, null, 0),
				new RoleInfo("ModalBackground", -1, null, 0),
				new RoleInfo("ResizingHandle", -1, null, 0),

                // new client css classes (rounded corners)
                new RoleInfo("HeaderCornerLeft", -1, null, 0),
                new RoleInfo("HeaderContent", -1, null, 0),
                new RoleInfo("HeaderCornerRight", -1, null, 0),
                new RoleInfo("BodyEdgeLeft", -1, null, 0),
                new RoleInfo("BodyEdgeRight", -1, null, 0),
                new RoleInfo("BodyCornerBottomLeft", -1, null, 0),
                new RoleInfo("BodyContentArea", -1, null, 0),
                new RoleInfo("BodyCornerBottomRight", -1, null, 0),
                new RoleInfo("BodyEdgeBottom", -1, null, 0),
                new RoleInfo("BodyCornerTopLeft", -1, null, 0),
                new RoleInfo("BodyEdgeTop", -1, null, 0),
                new RoleInfo("BodyCornerTopRight", -1, null, 0),
			};
			

			// Roles are resolved against ig_dialogwindow.css, with class names prefixed "igdw_".
			return new AppStyleInfo( "WebDialogWindow", "ig_dialogwindow.css", "igdw_", ri );
		}

		private string ResolveUrlOfImage( string url )
		{
			return StyleBot.ResolveImageUrl( url, true );
		}

		private bool IsAppStyling
		{
			get { return StyleBot.EnableAppStylingResolved || StyleBot.CompatibilityMode; }
		}

		#endregion //AppStyleInfo

		#region RaisePostDataChangedEvent

		protected override void RaisePostDataChangedEvent()
		{
			// Events are raised in the order they were queued. A State event comes from
			// LoadPositionalProperty and a Resize or Move event from
			// LoadClientPropsTransactionList, so their relative order depends on which of those
			// two runs first.
			foreach ( Pair eventAndEventArgs in this.EventList )
			{
				string evt = eventAndEventArgs.First as string;
				switch ( evt )
				{
					case "Move":
						// The "as" cast yields null if the stored args have a different type, and
						// the null is handed to the handler unchanged.
						this._dialogWindow.OnMoved( 
							eventAndEventArgs.Second as DialogWindowMovedEventArgs );
						break;
					case "Resize":
						this._dialogWindow.OnResized(
							eventAndEventArgs.Second as DialogWindowResizedEventArgs );
						break;
					case "State":
						
						
						this._dialogWindow.OnStateChanged(
							eventAndEventArgs.Second as DialogWindowStateChangedEventArgs );
						break;
					default:
						// Unknown event names are skipped without error.
						continue;
				}
			}
		}


		#endregion //RaisePostDataChangedEvent


		#region SaveClientObjects

		protected override bool DeferLoadPostDataProcessing
		{
			get
			{
				// Processing of post data waits until view state has been loaded, so the client
				// deltas are applied on top of the restored server values and not replaced by
				// them.
				return ! LoadViewStateCalled;
			}
		}

		protected override void SaveClientObjects( ArrayList propertyObjectList )
		{
			// The header is saved after the base objects and the content pane after the header.
			// LoadClientObjects reads them back by position (0 = header, 1 = pane), so this order
			// must not change.
			base.SaveClientObjects( propertyObjectList );
			propertyObjectList.Add( this._dialogWindow.Header );
			propertyObjectList.Add( this._dialogWindow.ContentPane );
		}


		#endregion // SaveClientObjects


		#region LoadClientObjects

		/// <summary>
		/// Client state arrives as a two-slot array: slot 0 is the header, slot 1 the content pane,
		/// in the order SaveClientObjects adds them. The method always reports 2 consumed slots,
		/// even when the array is null or short, so the caller's offset into the shared array stays
		/// aligned.
		/// </summary>
		protected override int LoadClientObjects( object[] objects )
		{
			// we don't want EnsureChildControls to call SetLayout, which will change
			// the serialized Height and Width
			this._dialogWindow.fixWidthHeight = true;

			if ( objects == null || objects.Length < 2 )
			{
				return 2;
			}

			( this._dialogWindow.Header as IClientState ).LoadClientState( objects[0] as object[] );
			( this._dialogWindow.ContentPane as IClientState ).LoadClientState( objects[1] as object[] );

			return 2;
		}

		#endregion // LoadClientObjects


		#region LoadClientObjectsTransactionList

		protected override void LoadClientObjectsTransactionList()
		{
			( this._dialogWindow.Header as IClientState ).LoadTransationList( false );
			( this._dialogWindow.ContentPane as IClientState ).LoadTransationList( false );
		}


		#endregion // LoadClientObjectsTransactionList


		#region LoadClientPropsTransactionList

		protected override void LoadClientPropsTransactionList( Dictionary<string,object> list )
		{
			if ( null == list || 0 == list.Count )
			{
				return;
			}

			// the base class updates client properties, and then we will detect resize or move
			Unit oldTop	= this._dialogWindow.Top;
			Unit oldLeft = this._dialogWindow.Left;
			Unit oldHeight = this._dialogWindow.HeightOfControl;
			Unit oldWidth = this._dialogWindow.WidthOfControl;

			// Only properties present in the transaction list change. If the client sent just Top,
			// the width and height comparisons below find them equal and no Resize event is
			// queued.
			base.LoadClientPropsTransactionList( list );

			// we don't want EnsureChildControls to call SetLayout, which will change
			// the serialized Height and Width
			this._dialogWindow.fixWidthHeight = true;

			// restore height and width
			Unit height = this._dialogWindow.Height;

			// An empty Height after loading falls back to the rendered control height. The
			// fallback is compared with oldHeight taken from the same source, so it does not on
			// its own raise Resize.
			if( height.IsEmpty )
			{
				height = this._dialogWindow.HeightOfControl;
			}

			this._dialogWindow.Height = height;
			// The height is also written into the inline style with the invariant culture so that
			// a decimal unit such as 150.5px is not rendered with a comma.
			this._dialogWindow.Attributes.CssStyle[ "height" ] = height.ToString( CultureInfo.InvariantCulture );

			Unit width = this._dialogWindow.Width;

			if( width.IsEmpty )
			{
				width = this._dialogWindow.WidthOfControl;
			}

			this._dialogWindow.Width = width;
			this._dialogWindow.Attributes.CssStyle[ "width" ] = width.ToString( CultureInfo.InvariantCulture );

			Unit top	= this._dialogWindow.Top;
			Unit left = this._dialogWindow.Left;

			// One Resize event carries both dimensions. Changing the width from 300px to 400px
			// while the height stays at 200px still gives a single event with old 300x200 and new
			// 400x200.
			if(	false == width.Equals( oldWidth ) ||
				false == height.Equals( oldHeight ) )
			{			
				// Resize is queued before Move, and RaisePostDataChangedEvent raises events in
				// list order, so server handlers see OnResized before OnMoved.
				EventList.Add( new Pair( "Resize", new DialogWindowResizedEventArgs( oldWidth, oldHeight, width, height ) ) );
			}
			if( false == top.Equals( oldTop ) ||
				false == left.Equals( oldLeft ) )
			{						
				EventList.Add( new Pair( "Move", new DialogWindowMovedEventArgs( oldLeft, oldTop, left, top ) ) );
			}
        }


		#endregion // LoadClientPropsTransactionList


		#region SaveClientProperties

		protected override void SaveClientProperties()
		{
			// A disabled window always sends Enabled=False. An enabled window sends True only when
			// EnabledBinding is set, otherwise the flag is left at its default.
			if ( false == this._dialogWindow.Enabled )
			{
				this.SetValue( ClientUIFlags.Enabled, DefaultableBoolean.False );
			}
			else if( this._dialogWindow.EnabledBinding != null)
			{
				this.SetValue(ClientUIFlags.Enabled, DefaultableBoolean.True);
			}

			// NOTE: buttons need to be saved even though theoretically they are saved
			// in the serialization of the headers because these are only ProcessRunBotState()ed
			DialogWindowHeader header = this._dialogWindow.Header;
			// Button script is sent only for a visible header. When the header is hidden nothing
			// is written, and the client gets no button definitions.
			string buttons = header.Visible ? header.GetButtonScript() : string.Empty;
			if ( buttons.Length > 0 )
			{
				WriteClientOnlyProperty( "buts", buttons );
			}

			Resizer resizer = this._dialogWindow.Resizer;
			// Resizer settings are sent only when both the resizer and the window are enabled. If
			// either is disabled, "rp" is omitted.
			if ( resizer.Enabled && this._dialogWindow.Enabled )
			{
				// "rp" is a flat list of key|value pairs joined by '|', for example
				// "0|handleCss|3|100|4|50" for the css class, MinWidth=100 and MinHeight=50.
				StringBuilder rp = new StringBuilder();

				string css = GetCssClassAttribute( resizer.CssClass, StyleBot.ResizingHandle );
				if ( css.Length > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					// Literal pipes in a value are escaped as "&pipe;" so that they do not split
					// the pair list.
					rp.Append( "0|" ).Append( css.Replace( "|", "&pipe;" ) );
				}
				string url = resizer.ImageUrl;
				// With app styling on and no ImageUrl set, the built-in handle image name is used.
				if ( url.Length == 0 && IsAppStyling )
				{
					url = "igdw_ResizingHandle.gif";
				}

				// The check is for more than one character, so a one-character URL is never sent.
				if( url.Length > 1 )
				{
					url = ResolveUrlOfImage( url );
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "1|" ).Append( url.Replace( "|", "&pipe;" ) );
				}
				// Limits of zero or below are not written, which means no limit on that side.
				if ( resizer.MinWidth > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "3|" ).Append( resizer.MinWidth.ToString( CultureInfo.InvariantCulture ) );
				}
				if ( resizer.MinHeight > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "4|" ).Append( resizer.MinHeight.ToString( CultureInfo.InvariantCulture ) );
				}
				if ( resizer.MaxWidth > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "5|" ).Append( resizer.MaxWidth.ToString( CultureInfo.InvariantCulture ) );
				}
				if ( resizer.MaxHeight > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "6|" ).Append( resizer.MaxHeight.ToString( CultureInfo.InvariantCulture ) );
				}

				string tooltip = resizer.GetToolTip();
				if ( tooltip.Length > 0 )
				{
					if ( rp.Length > 0 ) { rp.Append('|'); }
					rp.Append( "12|" ).Append( tooltip.Replace( "|", "&pipe;" ) );
				}

				// An empty "rp" is replaced with the pair "3|0" (MinWidth 0), so the client still
				// receives a resizer definition even when nothing else is set.
				if ( rp.Length == 0 )
				{
					rp.Append( "3|0" );
				}

				WriteClientOnlyProperty( "rp", rp.ToString() );
			}

			string modalBackgroundCssClass = this._dialogWindow.ModalBackgroundCssClass;
			
			// "mbc" is always written, even when the resolved class is empty.
			WriteClientOnlyProperty( "mbc", GetCssClassAttribute(modalBackgroundCssClass, StyleBot.ModalBackground) );

            // This runs before base.SaveClientProperties so that those properties are registered
            // before the base serializes client properties.
            this._dialogWindow.RegisterPropertiesRequiringPreviousModeContext();
			base.SaveClientProperties();

		}

		#endregion // SaveClientProperties

		#region PropCount

		protected override int PropCount
		{
			// Twelve positional client properties are expected. LoadPositionalProperty treats
			// index 1 as the window state.
			get { return 12; }
		}

		#endregion //PropCount

		#region LoadPositionalProperty

		protected override void LoadPositionalProperty( int index, Object value )
		{
			// Positional index 1 carries the new window state. The event is queued before
			// base.LoadPositionalProperty applies the value, so WindowState still holds the old
			// state to pair with the incoming one. Swapping these two calls would give old and new
			// states that are equal.
			if ( 1 == index )
			{
				// A State event is queued whenever index 1 is loaded, even if the incoming state
				// equals the current one.
				EventList.Add( new Pair( "State", new DialogWindowStateChangedEventArgs( this._dialogWindow.WindowState, (DialogWindowState)value ) ) );
			}
			base.LoadPositionalProperty( index, value );
		}

		#endregion //LoadPositionalProperty

		#endregion base Class Overrides		
	}

	#endregion //DialogWindowBot

	#region DialogWindowClientEvents Class

	/// <summary>
	/// Client event handlers for the mouse events that may be detected on the <see cref="WebDialogWindow"/> controls Header area.
	/// </summary>
	/// <remarks>
	/// <para class="body">Use the properties of the <b>DialogWindowClientEvents</b> to set/get JavaScript event handlers for mouse events related to the <see cref="WebDialogWindow"/> control, such as, headerMouseDown, headerMouseUp, or headerMouseOver.
	/// Each property is essentially a string containing javascript code that is evaluated when the event occurs.
	/// </para>
	/// </remarks>
	/// <seealso cref="WebDialogWindow"/>
	public class DialogWindowClientEvents : ClientEventsBase
	{
		// since there seems to be no way to access the indexed properties in code other than by index, at least make these constants
		private const int HeaderMouseDownID = 1;
		private const int HeaderMouseUpID = 2;
		private const int HeaderMouseOverID = 3;
		private const int HeaderMouseOutID = 4;
		private const int MovingID = 5;
		private const int MovedID = 6;
		private const int ResizerMouseOverID = 7;
		private const int ResizerMouseOutID = 8;
		private const int ResizingID = 9;
		private const int ResizedID = 10;
		private const int WindowStateChangingID = 11;
		private const int WindowStateChangedID = 12;
		private const int LoadedID = 13;
		private const int NumberOfPropertiesLocal = 13;

		/// <summary>
		/// The declared count is one more than the local total of 13.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 1;

		// so we don't keep asking for this property
		private DialogWindowAutoPostBackFlags _autoPostBack;

		#region Constructor

		protected internal DialogWindowClientEvents( WebDialogWindow owner, bool trackViewState ) : base( owner, trackViewState ) 
		{
			// Names are registered in the order of _namesLocal, and that order defines the ID
			// constants above, so a new event must be appended at the end with the next ID.
			this.AddNames( _namesLocal );
		}

		#endregion //Constructor


		#region Properties

		#region Public

		#region HeaderMouseDown

		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// button is pressed over the <see cref="WebDialogWindow"/> control's header area.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the HeaderMouseDown event is raised on the <see cref="WebDialogWindow"/> control's header area.
		/// The event is similar to the window.HeaderMouseDown on the client.
		/// </para>
		/// </remarks>
		/// <seealso cref="WebDialogWindow.Header"/>
		/// <seealso cref="DialogWindowHeader.Caption"/>
		/// <seealso cref="DialogWindowHeader.Image"/>
		/// <seealso cref="DialogWindowHeaderButton"/>
		/// <seealso cref="DialogWindowHeaderButtonCollection"/>
		/// <seealso cref="DialogWindowHeaderButtonType"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseDown")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HeaderMouseDown
		{
			get
			{
				return GetProperty( HeaderMouseDownID );
			}
			set
			{
				SetProperty( HeaderMouseDownID, value );
			}
		}


		#endregion //HeaderMouseDown
			
		#region HeaderMouseUp

		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// button is released over the <see cref="WebDialogWindow"/> control's header area.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the MouseUp event is raised on the <see cref="WebDialogWindow"/> control's header area.
		/// The event is similar to the window.MouseUp on the client.
		/// </para>
		/// </remarks>
		/// <seealso cref="WebDialogWindow.Header"/>
		/// <seealso cref="DialogWindowHeader.Caption"/>
		/// <seealso cref="DialogWindowHeader.Image"/>
		/// <seealso cref="DialogWindowHeaderButton"/>
		/// <seealso cref="DialogWindowHeaderButtonCollection"/>
		/// <seealso cref="DialogWindowHeaderButtonType"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseUp")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HeaderMouseUp
		{
			get
			{
				return GetProperty( HeaderMouseUpID );
			}
			set
			{
				SetProperty( HeaderMouseUpID, value );
			}
		}

		#endregion //HeaderMouseUp

		#region HeaderMouseOver


		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// pointer passes over the <see cref="WebDialogWindow"/> control's header area.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the MouseOver event is raised on the <see cref="WebDialogWindow"/> control's header area.
		/// The event is similar to the window.MouseOver on the client.
		/// </para>
		/// </remarks>
		/// <seealso cref="WebDialogWindow.Header"/>
		/// <seealso cref="DialogWindowHeader.Caption"/>
		/// <seealso cref="DialogWindowHeader.Image"/>
		/// <seealso cref="DialogWindowHeaderButton"/>
		/// <seealso cref="DialogWindowHeaderButtonCollection"/>
		/// <seealso cref="DialogWindowHeaderButtonType"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseOver")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HeaderMouseOver
		{
			get
			{
				return GetProperty( HeaderMouseOverID );
			}
			set
			{
				SetProperty( HeaderMouseOverID, value );
			}
		}

		#endregion //HeaderMouseOver

		#region HeaderMouseOut

		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// pointer moves off the <see cref="WebDialogWindow"/> control's header area.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the MouseOut event is raised on the <see cref="WebDialogWindow"/> control's header area.
		/// The event is similar to the window.MouseOut on the client.
		/// </para>
		/// </remarks>
		/// <seealso cref="WebDialogWindow.Header"/>
		/// <seealso cref="DialogWindowHeader.Caption"/>
		/// <seealso cref="DialogWindowHeader.Image"/>
		/// <seealso cref="DialogWindowHeaderButton"/>
		/// <seealso cref="DialogWindowHeaderButtonCollection"/>
		/// <seealso cref="DialogWindowHeaderButtonType"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_HeaderMouseOut")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string HeaderMouseOut
		{
			get
			{
				return GetProperty( HeaderMouseOutID );
			}
			set
			{
				SetProperty( HeaderMouseOutID, value );
			}
		}

		#endregion //HeaderMouseOut

		#region Moving

		/// <summary>
		/// Represents the client side JavaScript function that is called when the <see cref="WebDialogWindow"/> control is being moved.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the Moving event is raised on the <see cref="WebDialogWindow"/> control's header area.  The user "grabs"
		/// the window by the header and begins to move the window.  While the mouse
		/// is moving the window around the Moving event handler will be called repeatedly
		/// until the user stops moving the window (i.e. releasees the left mouse button).
		/// Either the <see cref="Moving"/> or <see cref="Moved"/> client side event handler will be called
		/// depending on the setting of the <see cref="DialogWindowAutoPostBackFlags.Moved"/> property. 
		/// </para>
		/// </remarks>
		/// <seealso cref="Moved"/>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Moved"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_Moving")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Moving
		{
			get
			{
				return GetProperty( MovingID );
			}
			set
			{
				SetProperty( MovingID, value );
			}
		}


		#endregion //Moving

		#region Moved

		/// <summary>
		/// Represents the client side JavaScript function that is called when the <see cref="WebDialogWindow"/> control is finished being moved.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the <see cref="WebDialogWindow"/> Moved event handler is called.   The user "grabs"
		/// the window by the header and begins to move the window.  While the mouse
		/// is moving the window around the Moving event handler will be called repeatedly
		/// until the user stops moving the window (i.e. releasees the left mouse button).
		/// Either the <see cref="Moving"/> or <see cref="Moved"/> client side event handler will be called
		/// depending on the setting of the <see cref="DialogWindowAutoPostBackFlags.Moved"/> property.
		/// </para>
		/// </remarks>
		/// <seealso cref="Moving"/>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Moved"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_Moved")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Moved
		{
			get
			{
				return GetProperty( MovedID );
			}
			set
			{
				SetProperty( MovedID, value );
			}
		}


		#endregion //Moved

		#region ResizerMouseOver

		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// pointer moves over the <see cref="Resizer"/> subelement of a <see cref="WebDialogWindow"/> control.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the ResizerMouseOver event is raised on the <see cref="WebDialogWindow"/> control's <see cref="Resizer"/> area.
		/// The event is similar to the window.ResizerMouseOver on the client.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_ResizerMouseOver")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ResizerMouseOver
		{
			get
			{
				return GetProperty( ResizerMouseOverID );
			}
			set
			{
				SetProperty( ResizerMouseOverID, value );
			}
		}

		#endregion //ResizerMouseOver

		#region ResizerMouseOut

		/// <summary>
		/// Represents the client side JavaScript function that is called when the mouse
		/// pointer moves off the <see cref="Resizer"/> subelement of a <see cref="WebDialogWindow"/> control.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the ResizerMouseOut event is raised on the <see cref="WebDialogWindow"/> control's <see cref="Resizer"/> area.
		/// The event is similar to the window.ResizerMouseOut on the client.
		/// </para>
		/// </remarks>
		/// <seealso cref="ResizerMouseOver"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_ResizerMouseOut")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string ResizerMouseOut
		{
			get
			{
				return GetProperty( ResizerMouseOutID );
			}
			set
			{
				SetProperty( ResizerMouseOutID, value );
			}
		}

		#endregion //ResizerMouseOut

		#region Resizing

		/// <summary>
		/// Represents the client side JavaScript function that is called when the 
		/// dimensions of the <see cref="WebDialogWindow"/> control are changing.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the Resize event is raised on the <see cref="WebDialogWindow"/> control's 
		/// The event is similar to the window.Resize on the client when the
		/// window is being resized.
		/// </para>
		/// The Resize and the Moving events are similar, but the difference 
		/// is that the resize event occurs when the window size changes, the Moving
		/// event occurs when the window location changes.
		/// </remarks>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Moved"/>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Resized"/>
		/// <seealso cref="Moving"/>
		/// <seealso cref="Moved"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_Resizing")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Resizing
		{
			get
			{
				return GetProperty( ResizingID );
			}
			set
			{
				SetProperty( ResizingID, value );
			}
		}


		#endregion //Resizing

		#region Resized

		/// <summary>
		/// Represents the client side JavaScript function that is called when the 
		/// dimensions of the <see cref="WebDialogWindow"/> control have been changed.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the <see cref="WebDialogWindow"/> Resized event handler is called.   The user "grabs"
		/// the window by the resizer and begins to resize the window.  While the mouse
		/// is moving the resizer around the Resizing event handler will be called repeatedly
		/// until the user stops resizing the window (i.e. releasees the left mouse button).
		/// Either the Resizing or Resized client side event handler will be called
		/// depending on the setting of the <see cref="DialogWindowAutoPostBackFlags.Resized"/> property.
		/// </para>
		/// The Resized and the Moved events are similar, but the difference 
		/// is that the Resized event occurs when the window size changes, the Moved
		/// event occurs when the window location changes.
		/// </remarks>
		/// <seealso cref="Resizing"/>
		/// <seealso cref="WindowStateChanged"/>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Resized"/>
		/// <seealso cref="DialogWindowAutoPostBackFlags.Moved"/>
		/// <seealso cref="Moving"/>
		/// <seealso cref="Moved"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_Resized")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Resized
		{
			get
			{
				return GetProperty( ResizedID );
			}
			set
			{
				SetProperty( ResizedID, value );
			}
		}


		#endregion //Resized

		#region WindowStateChanging

		/// <summary>
		/// Represents the client side JavaScript function that is called when the 
		/// <see cref="WebDialogWindow"/> control is changing its <see cref="WindowState"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the <see cref="WebDialogWindow"/> StateChanging event is raised.  
		/// An example of a <see cref="WindowState"/> change is when the window is 
		/// minimized or maximized.  The <see cref="WindowState"/> property indicates 
		/// what the current state the <see cref="WebDialogWindow"/> control is in. 
		/// </para>
		/// </remarks>
		/// <seealso cref="WindowState"/>
		/// <seealso cref="WindowStateChanged"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_WindowStateChanging")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string WindowStateChanging
		{
			get
			{
				return GetProperty( WindowStateChangingID );
			}
			set
			{
				SetProperty( WindowStateChangingID, value );
			}
		}


		#endregion //WindowStateChanging

		#region WindowStateChanged

		/// <summary>
		/// Represents the client side JavaScript function that is called when the 
		/// <see cref="WebDialogWindow"/> control has changed its <see cref="WindowState"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the <see cref="WebDialogWindow"/> WindowStateChanged event is raised.  
		/// An example of a <see cref="WindowState"/> change is when the window is 
		/// minimized or maximized.  The <see cref="WindowState"/> property indicates 
		/// what the current state the <see cref="WebDialogWindow"/> control is in. 
		/// </para>
		/// </remarks>
		/// <seealso cref="WindowState"/>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_WindowStateChanged")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string WindowStateChanged
		{
			get
			{
				return GetProperty( WindowStateChangedID );
			}
			set
			{
				SetProperty( WindowStateChangedID, value );
			}
		}


		#endregion //WindowStateChanged

		#region Loaded

		/// <summary>
		/// Represents the client side JavaScript function that is called when the 
		/// <see cref="WebDialogWindow"/> control has finished loading the body content.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Use this property to set/get a JavaScript function that will be called 
		/// when the <see cref="WebDialogWindow"/> has finished loading on the client.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_DialogWindowClientEvents_P_Loaded")]
		[DefaultValue( "" )]
		[NotifyParentProperty( true )]
		public string Loaded
		{
			get
			{
				return GetProperty( LoadedID );
			}
			set
			{
				SetProperty( LoadedID, value );
			}
		}


		#endregion //Loaded
		#endregion //Public		


		#region Private

		private DialogWindowAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				// The flags object is cached after the first call, so a later replacement of the
				// owner's AutoPostBackFlags instance is not seen here.
				if ( null == this._autoPostBack )
				{					
					this._autoPostBack = ((WebDialogWindow)this.Owner).AutoPostBackFlags;
				}
				return this._autoPostBack;
			}
		}
		#endregion //Private
		#endregion //Properties

		#region Overrides
		
		#region PostBackAction

		private static string[] _namesLocal = new string[]{ "HeaderMouseDown",
														"HeaderMouseUp",
														"HeaderMouseOver",
														"HeaderMouseOut",
														"Moving",
														"Moved",
														"ResizerMouseOver",
														"ResizerMouseOut",
														"Resizing",
														"Resized",
														"WindowStateChanging",
														"WindowStateChanged",
														"Loaded"};

		/// <summary>
		/// The index is 1-based and matches the order of _namesLocal (Moved = 6, Resized = 10,
		/// WindowStateChanged = 12). Only these three events can post back; every other event is
		/// always Off.
		/// </summary>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{

			switch( indexOfClientEventName )
			{
				case MovedID:
					return this.AutoPostBackFlags.Moved;
				case ResizedID:
					return this.AutoPostBackFlags.Resized;
				case WindowStateChangedID:
					return this.AutoPostBackFlags.WindowStateChange;
				default:
					return AutoPostBackFlag.Off;
			}

		}

		#endregion PostBackAction
		#endregion //Overrides
	}

	#endregion //DialogWindowClientEvents
	
	#region DialogWindowContentPane Class

	/// <summary>
	/// The content pane for a <see cref="WebDialogWindow"/> 
	/// </summary>
	public class DialogWindowContentPane : ContentPane
	{
		#region Constructor
	
		public DialogWindowContentPane() : base() { }

		#endregion

		#region Constants

		private const string ClientMarkerRoundedLeftTop		= "10" ;
		private const string ClientMarkerRoundedCenterTop	= "11" ;
		private const string ClientMarkerRoundedRightTop	= "12" ;
		private const string ClientMarkerRoundedLeftBottom	= "13" ;
		private const string ClientMarkerRoundedCenterBottom= "14" ;
		private const string ClientMarkerRoundedRightBottom = "15" ;
		private const string ClientMarkerRoundedBody		= "16" ;


		#endregion //Constants

		#region Members

		private int			_css					= -1;
		private string		_roundedLeftCssClass	= null;
		private string		_roundedRightCssClass	= null;
		private string		_roundedCenterCssClass	= null;
		private string		_roundedBottomLeftCssClass		= null;
		private string		_roundedBottomRightCssClass		= null;
		private string		_roundedBottomCssClass	= null;

		#endregion //Members

		#region Methods
		
			#region Internal Methods
		internal void SetDefaultCss(int css) { _css = css; }

		internal void RoundedCorners( string leftCss, string centerCss, string rightCss,
			string bottomLeftCss, string bottomCss, string bottomRightCss )
		{
			_roundedLeftCssClass	= leftCss;
			_roundedCenterCssClass	= centerCss;
			_roundedRightCssClass	= rightCss;
			_roundedBottomLeftCssClass = bottomLeftCss;
			_roundedBottomCssClass	= bottomCss;
			_roundedBottomRightCssClass = bottomRightCss;
		}
		#endregion //Internal Methods

			#region Protected Methods	
		#region AddAttributesToRender

		/// <summary>
		/// Handles the setting of the HTML attributes on the rendered content pane control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the attributes to be written.</param>
		/// <remarks>
		/// <para class="body">Will add height only when in designmode; will add an object marker attribute when not in designmode.</para>
		/// </remarks>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if (this.DesignMode)
			{
				// In the designer the content pane height is estimated. A non-pixel Height on the
				// window leaves it at 85%.
				string heightDesired = "85%"; // assume the above if height isn't specifically set

				Unit height = this.ControlMain.Height;

				if( height.Type.Equals( UnitType.Pixel ) )
				{
					int netHeight = (int)height.Value;

					WebDialogWindow dialogWindow = this.ControlMain as WebDialogWindow;
					if (dialogWindow != null && dialogWindow.Header.Visible)
					{
						if( !dialogWindow.Header.Height.IsEmpty &&
							dialogWindow.Header.Height.Type.Equals(UnitType.Pixel))
						{
							// With a visible header of pixel height, that height plus 8 is
							// subtracted. For a 300px window with a 30px header this gives 300 -
							// 38 = 262px.
							netHeight -= (int)dialogWindow.Header.Height.Value + 8;
						}
						else
						{
							// With a visible header of non-pixel or empty height, 32 is assumed.
							// For a 300px window this gives 268px.
							netHeight -= 32;
						}
					}
					else
					{
						// With no header, only 12 is subtracted.
						netHeight -= 12;
					}

					// don't let the height go negative
					if ( netHeight > 2 )
					{
						heightDesired = string.Format( CultureInfo.InvariantCulture, "{0}px", netHeight );
					}						
				}

				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, heightDesired );
				// In design mode the "obj" marker attribute is never added.
				return;
			}
			// The "body" marker lets the client script locate the pane element.
			AddXAttribute(writer, "obj", "body");
		}

		#endregion // AddAttributesToRender

		#region RenderContents

		/// <summary>
		/// Handles the rendering of the inner contents of the content pane control inside a table
		/// whose outer cells carry the rounded corner css classes.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the contents to be rendered.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// The layout is a 2x3 table. Row one has the top-left edge, the content cell and the
			// top-right edge. Row two has the three bottom pieces. A fixed table layout keeps the
			// edge cells from growing with the content.
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			writer.AddStyleAttribute("table-layout", "fixed");

			writer.RenderBeginTag( HtmlTextWriterTag.Table );
			
			// First row - rounded corners
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				// Each cell gets a "mkr" marker (10–16) so the client script can find it. The
				// markers must stay in step with the client script.
				AddXAttribute( writer, "mkr", ClientMarkerRoundedLeftTop);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedLeftCssClass );
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
				writer.RenderEndTag();
				AddXAttribute(writer, "mkr", ClientMarkerRoundedCenterTop);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedCenterCssClass );
				if ( this.DesignMode )
				{
					writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "99%" ); // otherwise content table won't refresh
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					AddCssClassAttribute(writer, CssClass, _css );

					// The pane's own attributes go on the inner div, not on the outer table.
					base.AddAttributesToRender( writer );
					AddXAttribute( writer, "mkr", ClientMarkerRoundedBody );

				
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");

					// In the designer, an empty ContentUrl makes the div an editable region. Its
					// attribute value is the count of visible minimize and close boxes, from 0 to
					// 2.
					if(this.DesignMode && string.IsNullOrEmpty(this.ContentUrl))
					{
						WebDialogWindow dw = (WebDialogWindow)this.ControlMain;
						int borderWidth	= 0;
						if (dw.Header.MinimizeBox.Visible)
							borderWidth++;
						if (dw.Header.CloseBox.Visible)
							borderWidth++;
						writer.AddAttribute(DesignerRegion.DesignerRegionAttributeName, borderWidth.ToString());
					}

					writer.RenderBeginTag(HtmlTextWriterTag.Div);
						base.RenderContents(writer);
					writer.RenderEndTag();

				writer.RenderEndTag(); // td
				AddXAttribute(writer, "mkr", ClientMarkerRoundedRightTop);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedRightCssClass );
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
				writer.RenderEndTag();
			writer.RenderEndTag();

			// Second row - rounded corners
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				AddXAttribute(writer, "mkr", ClientMarkerRoundedLeftBottom);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedBottomLeftCssClass );
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
				writer.RenderEndTag();
				AddXAttribute(writer, "mkr", ClientMarkerRoundedCenterBottom);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedBottomCssClass );
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
				writer.RenderEndTag();
				AddXAttribute(writer, "mkr", ClientMarkerRoundedRightBottom);
				writer.AddAttribute( HtmlTextWriterAttribute.Class, _roundedBottomRightCssClass );
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
				writer.RenderEndTag();
			writer.RenderEndTag();
				
			writer.RenderEndTag();
			}

		#endregion //RenderContents
			#endregion //Protected Methods
				
			#region Private Methods

		#region RunBot
		private RunBot RunBot
		{
			get
			{
				IControlMain icm = this.ControlMain as IControlMain;
				if ( null != icm )
				{
					return icm.RunBot;
				}
				return null;
			}
		}
		#endregion //RunBot

		#region StyleBot
		private StyleBot StyleBot
		{
			get
			{
				RunBot bot = this.RunBot;
				if ( null != bot )
				{
					return (StyleBot)bot.StyleBot;
				}
				return null;
			}
		}
		#endregion //StyleBot

		#region AddXAttribute
		private void AddXAttribute( HtmlTextWriter writer, string attribute, string val )
		{
			RunBot bot = this.RunBot;
			if ( null != bot )
			{
				bot.AddXAttribute( writer, attribute, val );				
			}
		}

		#endregion //AddXAttribute

		#region AddCssClassAttribute
		private void AddCssClassAttribute( HtmlTextWriter writer, string cssClass, int appStylingIndex )
		{
			cssClass = this.GetCssClassAttribute( cssClass, appStylingIndex );
			if ( cssClass.Length > 0 )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Class, cssClass );
			}
		}
		#endregion //AddCssClassAttribute

		#region GetCssClassAttribute (1 of 2)
		private string GetCssClassAttribute( string cssClass, int appStylingIndex )
		{
			// A negative index means no app styling role, so the given class is returned
			// unchanged.
			if ( appStylingIndex < 0 )
			{
				return cssClass;
			}
			StyleBot bot = this.StyleBot;
			if ( null != bot )
			{
				return bot.GetCssClassAttribute( cssClass, appStylingIndex );
			}
			// With no StyleBot available, the given class is returned unchanged.
			return cssClass;
		}
		#endregion //GetCssClassAttribute (1 of 2)

			#endregion //Private Methods
		#endregion //Methods

		#region Properties

			#region Protected
		
		#region FullAddress
		protected internal override string FullAddress
		{
			// An empty address is always returned for this pane.
			get { return string.Empty; }
		}
		#endregion FullAddress

			#endregion //Protected
		#endregion //Properties
	}

	#endregion //DialogWindowContentPane
}
