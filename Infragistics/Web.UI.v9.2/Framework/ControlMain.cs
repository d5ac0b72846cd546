using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security;
using System.Resources;
using System.Text;
using System.Collections.Generic;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Caching;

namespace Infragistics.Web.UI.Framework
{
	#region ControlMain

	/// <summary>
	/// The main class from which most UI controls will inherit.
	/// </summary>
	public abstract class ControlMain : WebControl, IControlMain, INamingContainer, IPostBackDataHandler, IScriptControl, IControlCallback, IUltraLicensedComponent
	{
		#region Member Variables

		private RunBot _runBot;
		private RendererBase _renderer;
		private Control _templateControl;
		private UltraLicense	license = null;


		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a new ControlMain object.
		/// </summary>
		public ControlMain() 
			: base() 
		{
			// Settings stay locked while controls are built; OnInit unlocks them only on the first
			// request and LoadViewState only on a postback.
			AppSettings.AllowStateChanges = false;

			try {
				// The license is kept so that Dispose can release it and IUltraLicensedComponent
				// can return it. A NullReferenceException from validation leaves it null rather
				// than failing construction.
				this.license = LicenseManager.Validate(this.GetType(), this) as UltraLicense;
			} catch (System.NullReferenceException) {}
		}
		#endregion //Constructor

		#region Properties

		#region RunBot

		/// <summary>
		/// Gets the RunBot object.
		/// </summary>
		protected internal RunBot RunBot
		{
			get
			{
				// Created lazily through the virtual CreateRunBot, so a derived control's override
				// decides the helper type. Members that reach _runBot directly depend on this
				// getter having run first.
				if (_runBot == null)
				{
					// Call an overridable method so that derived controls can create
					// a helper class of the correct type.
					_runBot = this.CreateRunBot();
				}

				return _runBot;
			}
		}

		/// <summary>
		/// Used by constructors of derived controls to create a new instance of a control
		/// based helper class with capabilities specific to the derived control
		/// </summary>
		protected virtual RunBot CreateRunBot()
		{
			return new RunBot(this);
		}		


		/// <summary>
		/// Gets the StyleBot object for the control.
		/// </summary>
		protected AppStyling.StyleBot StyleBot
		{
			get { return this.RunBot.StyleBot; }
		}


		#endregion //RunBot

		#region ClientEvents

		/// <summary>
		/// Called to create an object to hold the client events of the control.
		/// </summary>
		protected virtual ClientEventsBase CreateClientEvents()
		{
			// The base control has no client events. Callers such as TrackViewState and
			// LoadViewState check for null before using the result.
			return null;
		}

		/// <summary>
		/// Gets the client events object of the control, creating it through
		/// CreateClientEvents if it doesn't already exist.
		/// </summary>
		protected ClientEventsBase GetClientEventsObject()
		{
			// Creates the events object only once, on first request, and stores it on the RunBot
			// so later calls share the same instance.
			if ( this.RunBot.ClientEvents == null )
				this.RunBot.ClientEvents = CreateClientEvents();

			return this.RunBot.ClientEvents;
		}

		/// <summary>
		/// Determines whether the client events should be serialized.
		/// </summary>
		/// <returns>True if client events exist and are not empty.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientEvents()
		{
			// The short-circuit keeps IsEmpty from being read when no client events object exists.
			return this.RunBot.HasClientEvents && !this.RunBot.ClientEvents.IsEmpty;
		}

		/// <summary>
		/// For the Visual Studio UI Type Editors.
		/// Resets the ClientEvents to initial values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetClientEvents()
		{
			if ( this.ShouldSerializeClientEvents() )
			{
				this.RunBot.ClientEvents.Reset();
			}
		}
		#endregion	//ClientEvents

		#region Renderer

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public RendererBase Renderer
		{
			get
			{
				// The renderer is wired to this control, its RunBot and its StyleBot only when it
				// is first created. An instance assigned through the setter is used as given and
				// is not wired.
				if ( this._renderer == null )
				{
					this._renderer = this.CreateRenderer();
					this._renderer._control = this;
					this._renderer._runBot = this.RunBot;
					this._renderer._styleBot = this.StyleBot;
				}

				return this._renderer;
			}
			set
			{
				this._renderer = value;
			}
		}

		protected virtual RendererBase CreateRenderer()
		{
			return null;
		}

		#endregion //Renderer

		#region IScriptControl

		IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
		{
			// The same ClientID is used as the descriptor's element id and as its ID, so the
			// client component is reached by the control's rendered id.
			ScriptBehaviorDescriptor	sbd = new ScriptBehaviorDescriptor( "ExtenderBase", this.ClientID );
			sbd.ID = this.ClientID;

			this.RunBot.PopulateScriptDescriptor( sbd );
			yield return sbd;
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			return this.RunBot.GetScriptReferences( );
		}

		#endregion	//IScriptControl

		#endregion //Properties

		#region Base Class Overrides

		RunBot IControlMain.RunBot
		{
			get
			{
				return this.RunBot;
			}
		}

		Control IControlMain.TemplateContainerControl
		{
			get { return this.TemplateContainerControl; }
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Templates are ensured here as well as in OnInit and OnPreRender, so they exist
			// whichever of these runs first.
			this.EnsureTemplates();
		}

		
		/// <summary>
		/// implement the Init event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// Allows the application settings to be re-initialized on the first request only; on a
			// postback LoadViewState does this instead.
			if ( this.Page != null && !this.Page.IsPostBack )
			{
				// On the first request, allow the application settings to be re-initialized.
				AppSettings.AllowStateChanges = true;
			}

			// base implementation will force views to be created so this calls
			// goes first
			base.OnInit(e);

			// force the settings functionality to load up. This will read in any
			// config-level settings.
			AppSettings.Initialize();

			// give the StyleBot a chance to register any requisite styling scripts
			this.StyleBot.HandleOnInit(this);

			// Runs after AppSettings.Initialize and the StyleBot, so the RunBot sees settings that
			// are already loaded.
			this.RunBot.HandleOnInit(this.Context);

			// Registering here ensures LoadPostData is called on every postback, even when the
			// posted form has no field named after this control.
			if ( this.Page != null )
			{
				// Ensure LoadPostData is always called for this control.
				this.Page.RegisterRequiresPostBack(this);
			}

			// guard for design time
			if ( this.DesignMode == false )
			{
				this.EnsureTemplates();
			}
		}

		/// <summary>
		/// implement the PreRender event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// With script combining on, this control's script references are merged into the
			// ScriptManager's CompositeScript. The property is found by reflection, so when it is
			// absent the scripts are only registered with the control.
			if(AppSettings.IsPageScriptCombiningEnabled(this.Page))
			{
				IEnumerable				scriptsToCombine	= this.RunBot.GetScriptReferences();
				IEnumerable				combinedScripts		= null;
				System.Reflection.PropertyInfo	pi = System.Web.UI.ScriptManager.GetCurrent( this.Page ).GetType( ).GetProperty( "CompositeScript" );

				if( pi != null )
				{
					object	compositeScript = pi.GetGetMethod( ).Invoke( System.Web.UI.ScriptManager.GetCurrent( this.Page ), null );

					// Collects the names already in the composite set so that no script is added
					// twice.
					combinedScripts = (IEnumerable)compositeScript.GetType( ).GetProperty( "Scripts" ).GetGetMethod( ).Invoke( compositeScript, null );

					ArrayList	combinedNames = new ArrayList( );

					foreach( ScriptReference sr in combinedScripts )
					{
						combinedNames.Add( sr.Name );
					}

					// mark the current script collection as loaded, so we don't register/load them individually.
					compositeScript.GetType( ).GetProperty( "NotifyScriptLoaded" ).GetSetMethod( ).Invoke( compositeScript, new object[] { true } );

					// Adds only scripts not yet in the composite set. Each one added has
					// NotifyScriptLoaded cleared, because the composite script as a whole now
					// signals loading.
					foreach( ScriptReference sr in scriptsToCombine )
					{
						// add it if it's new
						if( !combinedNames.Contains( sr.Name ) )
						{
							combinedNames.Add( sr.Name );
							sr.NotifyScriptLoaded = false;
							((ScriptReferenceCollection)combinedScripts).Add( sr );
						}
					}

					// register any script descriptors
					if( !this.DesignMode )
					{
						try
						{
							// When the page has no ScriptManager, GetCurrent returns null. The
							// resulting NullReferenceException is turned into an
							// InvalidOperationException with a localized message. The same
							// handling appears in each branch below.
							System.Web.UI.ScriptManager.GetCurrent( this.Page ).RegisterScriptControl< ControlMain >( this );
							System.Web.UI.ScriptManager.GetCurrent( this.Page ).RegisterScriptDescriptors( (IScriptControl)this );
						}
						catch (NullReferenceException)
						{
							throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
						}
					}
				}
				else
				{

					if( !this.DesignMode )
					{
						try
						{							
							System.Web.UI.ScriptManager.GetCurrent( this.Page ).RegisterScriptControl< ControlMain >( this );
							
						}
						catch (NullReferenceException)
						{
							throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
						}
					}

				}

			}
			else
			{
				if( !this.DesignMode )
				{
					try
					{
						System.Web.UI.ScriptManager.GetCurrent( this.Page ).RegisterScriptControl< ControlMain >( this );
					}
					catch (NullReferenceException)
					{
						throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
					}
				}
			}

			// give the StyleBot a chance to register any requisite styling scripts
			this.StyleBot.HandlePreRender();

			// Templates are ensured again before the RunBot's own PreRender handling and
			// rendering.
			this.EnsureTemplates();

			this.RunBot.HandlePreRender();
		}

		protected override void Render( HtmlTextWriter writer )
		{
			// Only the contents are rendered, so this control writes no outer tag of its own.
			// Script descriptors are registered after the markup is written.
			this.RenderContents( writer );

			this.RunBot.RegisterScriptDescriptors();
		}

		protected override void RenderContents( HtmlTextWriter writer )
		{
			this.RunBot.HandleRenderContents(writer, this.Renderer);
		}

		#endregion //Base Class Overrides

		#region Styling


		#region StyleSetName

		/// <summary>
		/// When specified, is the name of the Named Style provided by the Host Application. Note that the name will
		/// be case sensitive so the provider should check the exact case of the name string to ensure that it is not
		/// just returning to default to its own 'default' value.
		/// </summary>
		[LocalizedCategory("LC_AppStyling")]
		[LocalizedDescription("LD_StyleSetName")]
		[DefaultValue("")]
		[Editor("Infragistics.Web.UI.DesignerFx.StyleSetNameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		public string StyleSetName
		{
			get { return this.RunBot.StyleSetName; }
			set { this.RunBot.StyleSetName = value; }
		}

		#endregion //StyleSetName

		#region StyleSetPath

		/// <summary>
		/// When specified, is the path of the style set file that will be passed which included predefined stylings of elements.
		/// </summary>
		[LocalizedCategory("LC_AppStyling")]
		[LocalizedDescription("LD_StyleSetPath")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string StyleSetPath
		{
			get { return this.RunBot.StyleSetPath; }
			set { this.RunBot.StyleSetPath = value; }
		}

		#endregion //StyleSetPath

		#endregion //Styling

		#region ViewState Functionality

		public virtual void EnsureTemplates()
		{
			// noop base impl
		}

		public virtual void ClearTemplates()
		{
			// noop base impl
		}

		
		protected internal virtual Control TemplateContainerControl
		{
			get
			{
				if (_templateControl == null)
				{
					_templateControl = this.RunBot.CreateTemplateContainerControl();
				}

				return _templateControl;
			}
		}

		/// <summary>
		/// Saves any state that was modified after the TrackViewState method was invoked. 
		/// </summary>
		/// <returns>The state.</returns>
		protected override object SaveViewState()
		{
			// The RunBot is told before any state is gathered, so it can prepare what it will
			// save.
			this.RunBot.HandleSaveViewState();
			object baseState = base.SaveViewState();

			// Layout: [0] base state, [1] client events, [2] RunBot, [3] additional state, [4]
			// ControlStyle. LoadViewState reads the same positions.
			object[] savedState = new object[5];

			bool found = false;

			if (this.RunBot.HasClientEvents)
			{
				savedState[1] = ((IStateManager)this.RunBot.ClientEvents).SaveViewState();
				if (savedState[1] != null)
					found = true;
			}

			savedState[2] = ((IStateManager)this.RunBot).SaveViewState();
			if (savedState[2] != null)
				found = true;

			savedState[3] = this.SaveAdditionalViewState();
			if (savedState[3] != null)
				found = true;

			savedState[4] = ((IStateManager)this.ControlStyle).SaveViewState();
			if (savedState[4] != null)
				found = true;

			// When only the base state exists, it is returned unwrapped. LoadViewState then
			// receives a value that is not an object[] and treats it as the base state.
			if (!found)
				return baseState;

			savedState[0] = baseState;

			return savedState;
		}

		/// <summary>
		/// Restores view-state information from a previous request that was saved with the "SaveViewState" method.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to restore</param>
		protected override void LoadViewState( object savedState )
		{
			// On a postback, allow the application settings to be re-initialized.
			if ( this.Page != null && this.Page.IsPostBack  )
			{
				AppSettings.AllowStateChanges = true;
			}

			// Called both before and after the slots are restored, so the RunBot sees the state at
			// each stage.
			this.RunBot.HandleLoadViewState();

			// exit early if there is no saved state
			if (savedState == null)
				return;

			// By default, assume the saveState is the base state.
			object baseState = savedState;
			// However, if it's in fact an object array, then cast it.
			object[] savedObjects = savedState as object[];
			if (savedObjects != null)
			{
				// If it is an object array, then we can safely extract the base state as expected.
				baseState = savedObjects[0];
			}

			// We will trust that if the baseState is null, that the control doesn't want to interact with its
			// main IStateManager implementation.
			if (baseState != null)
			{
				// Otherwise, make the call to the base implementation of this same method, which should default to
				// the main view-state managment functionality.
				base.LoadViewState(baseState);
			}

			// If the saved state is not an object array of the expected length, don't bother continuing.
			if (savedObjects == null || savedObjects.Length < 4)
				return;

			// Client events are created on demand here, because they may not exist yet on a
			// postback.
			if (savedObjects[1] != null)
			{
				ClientEventsBase ps = this.GetClientEventsObject();

				if (ps != null)
					((IStateManager)ps).LoadViewState(savedObjects[1]);
			}

			if (savedObjects[2] != null)
				((IStateManager)this.RunBot).LoadViewState(savedObjects[2]);

			if (savedObjects[3] != null)
				this.LoadAdditionalViewState(savedObjects[3]);

			if ( savedObjects[4] != null )
				((IStateManager)this.ControlStyle).LoadViewState( savedObjects[4] );

			this.RunBot.HandleLoadViewState();
		}

		/// <summary>
		/// Initiates tracking of state changes saved to view state.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			ClientEventsBase ps = this.GetClientEventsObject();

			if (ps != null)
				((IStateManager)ps).TrackViewState();
		
			((IStateManager)this.RunBot).TrackViewState();
		}

		/// <summary>
		/// Override together with LoadAdditionalViewState to store extra state in slot 3. Returning
		/// null adds nothing.
		/// </summary>
		protected virtual object SaveAdditionalViewState()
		{
			return null;
		}

		protected virtual void LoadAdditionalViewState(object savedState)
		{
			// NOOP
		}

		#endregion //ViewState Functionality

		#region IPostBackDataHandler

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return _runBot.HandleLoadPostData(postDataKey, postCollection);
		}

		public void RaisePostDataChangedEvent()
		{
			_runBot.HandleRaisePostDataChangedEvent();
		}

		#endregion	// IPostBackDataHandler

		#region IControlCallback

		void IControlCallback.CallbackCreated(CallbackObject callbackObject)
		{
			this.CallbackCreated(callbackObject);
		}

		void IControlCallback.CallbackRender(CallbackObject callbackObject)
		{
			this.CallbackRender(callbackObject);
		}

		void IControlCallback.RaiseCallbackEvent(string argument)
		{
			this.RunBot.HandleRaiseCallbackEvent(argument);
		}

		protected virtual void CallbackCreated(CallbackObject callbackObject)
		{
		}
		
		protected virtual void CallbackRender(CallbackObject callbackObject)
		{
		}

		#endregion //IControlCallback

		#region IDisposable

		public override void Dispose()
		{

			if (this.license != null)
			{
				this.license.Dispose();
				this.license = null;
			}
			
			base.Dispose();
		}

		#endregion //IDisposable

		#region Members the newer pieces call

		/// <summary>
		/// Parses a unit kept as a string; an empty string gives the default. With invariant set the
		/// string is read in the invariant culture, the form the newer controls store.
		/// </summary>
		protected static Unit ConvertToUnit( string value, Unit defaultValue, bool invariant )
		{
			if ( string.IsNullOrEmpty( value ) )
				return defaultValue;
			return invariant ? Unit.Parse( value, System.Globalization.CultureInfo.InvariantCulture ) : Unit.Parse( value );
		}

		/// <summary>
		/// The data-binding expression set on the Enabled property, if any.
		/// </summary>
		internal DataBinding EnabledBinding
		{
			get { return ((IDataBindingsAccessor)this).HasDataBindings ? ((IDataBindingsAccessor)this).DataBindings["Enabled"] : null; }
		}

		/// <summary>
		/// The older controls keep no properties that need the previous mode, so nothing is registered.
		/// </summary>
		internal virtual void RegisterPropertiesRequiringPreviousModeContext()
		{
		}

		#endregion //Members the newer pieces call

		#region IUltraLicensedComponent

		/// <summary>
		/// Null when license validation threw or after Dispose.
		/// </summary>
		UltraLicense IUltraLicensedComponent.License { get { return this.license; } }

		#endregion	// IUltraLicensedComponent						

		#region Size Hooks

        #region WidthOfControl

        /// <summary>
        /// Returns the width of the control; may be <c>Unit.Empty</c> if the control is inheriting its width.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Unit WidthOfControl
        {
            get { return this.RunBot.WidthOfControl; }
        }

        #endregion // WidthOfControl

        #region HeightOfControl

        /// <summary>
        /// Returns the height of the control; may be <c>Unit.Empty</c> if the control is inheriting its height.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Unit HeightOfControl
        {
            get { return this.RunBot.HeightOfControl; }
        }

        #endregion // HeightOfControl

        #endregion // Size Hooks

    }

	#endregion // ControlMain

}
