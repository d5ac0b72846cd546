using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.IO;
using System.Drawing.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using Infragistics.Web.UI;
using System.Globalization;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Client-side window object that participates in the ASP.NET page lifecycle on both the client and the server.
	/// </summary>

	[PersistChildren(false)]
	[ParseChildren(true)]
	[Designer("Infragistics.Web.UI.Design.DialogWindowDesigner,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ToolboxData("<{0}:WebDialogWindow runat=\"server\" Width=\"400px\" Height=\"300px\" ></{0}:WebDialogWindow>")]
	[UltraLicense("WebDialogWindow")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	public class WebDialogWindow : LayoutControl
	{
      #region Constants

      /// <summary>
      /// Short keys that name values in the run-bot's client state; a rename changes the state the
      /// client reads and writes.
      /// </summary>
      private const string CssClassID = "CC";
		private const string ModalTabIndicesID = "M";
		private const string UseBodyAsParentID = "UB";
		private const string ModalBackgroundCssClassID = "CM";
		private const string UpdateChildControlsByAsyncPostBackID = "U";
		
		#endregion //Constants

		#region Member Variables

		private DialogWindowContentPane _contentPane;
		private DialogWindowHeader _header;
		private Resizer _resizer;
		private DialogWindowRoundedCorners _roundedCorners;
		private DialogWindowAutoPostBackFlags _autoPostBackFlags;
		/// <summary>
		/// Set and read by other classes in this assembly.
		/// </summary>
		internal string[] MinMaxClientSize;
		private bool _async = false;
		/// <summary>
		/// While true, setting Width or Height also writes the value to the inline style, so the
		/// first render already has that size.
		/// </summary>
		internal bool fixWidthHeight = false;
		private bool _minimize = false;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes an instance of the <see cref="WebDialogWindow"/> class.
		/// </summary>
		public WebDialogWindow()
		{

		}

		#endregion //Constructor

		#region Public

		#region Properties

		#region Behavior

		#region Modal


		/// <summary>
		/// Determines whether the other parts of the page are blocked out when the dialog window is visible.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("LD_WebDialogWindow_P_Modal")]
		[LocalizedCategory("LC_Behavior")]
		public bool Modal
		{
			get
			{
				// Modal and several other values use integer ClientStates keys, while
				// ModalTabIndices, UseBodyAsParent, CssClass and ModalBackgroundCssClass use the
				// string keys above.
				return RunBot.GetValue<bool>((int)ClientStates.Modal, false);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.Modal, value);
			}
		}

		#endregion //Modal

		#region ModalTabIndices

		/// <summary>
		/// Determines whether the tab indices of the parts of the page that are blocked out are set to 0.  
		/// This prevents the blocked out parts of the page from receiving focus.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebDialogWindow_P_ModalTabIndices")]
		[DefaultValue(true)]
		public bool ModalTabIndices
		{
			get
			{
				return RunBot.GetValue<bool>(ModalTabIndicesID, true);
			}
			set
			{
				RunBot.SetValue(ModalTabIndicesID, value);
			}
		}
		#endregion //ModalTabIndices

		#region ModalBackgroundCssClass

		/// <summary>
		/// The CSS Class of the background element that blocks out the rest of the page when Modal is set to true.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebDialogWindow_P_ModalBackgroundCssClass")]
		[DefaultValue("")]
		public string ModalBackgroundCssClass
		{
			get
			{
				return RunBot.GetValue<string>(ModalBackgroundCssClassID, string.Empty);
			}
			set
			{
				RunBot.SetValue(ModalBackgroundCssClassID, value);
			}
		}
		#endregion //ModalBackgroundCssClass

		#region UpdateChildControlsByAsyncPostBack

		/// <summary>
		/// Determines if the content-pane will be updated by using async call.
		/// When the value is 'true' then you are not able to change the content-pane contents programmatically.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[Browsable(false)]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UpdateChildControlsByAsyncPostBack
		{
			get
			{
				return RunBot.GetValue<bool>((int)ClientStates.UpdateChildControlsByAsyncPostBack, true);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.UpdateChildControlsByAsyncPostBack, value);
			}
		}
		#endregion //UpdateChildControlsByAsyncPostBack

		#region UseBodyAsParent

		/// <summary>
		/// If true, the element that is returned from document.getElementsByTagName('body')[0] is parented under. If false, the parent element is the form element.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[LocalizedDescription("LD_WebDialogWindow_P_UseBodyAsParent")]
		public bool UseBodyAsParent
		{
			get
			{
				return RunBot.GetValue<bool>(UseBodyAsParentID, false);
			}
			set
			{
				RunBot.SetValue(UseBodyAsParentID, value);
			}
		}



		#endregion //UseBodyAsParent

		#endregion //Behavior

		#region Layout

		#region Left

		/// <summary>
		/// After initialization the Left, this will be reset to Empty
		/// </summary>

		[LocalizedDescription("LD_WebDialogWindow_P_Left")]
		[DefaultValue(typeof(Unit), "")]
		[LocalizedCategory("LC_Layout")]
		public Unit Left
		{
			get
			{
				// Stored as an invariant-culture string so that "10.5px" reads back the same on
				// every server culture; an empty string means Unit.Empty.
				return ConvertToUnit(RunBot.GetValue<string>((int)ClientStates.Left, string.Empty), Unit.Empty, true);
			}
			set
			{
				// An empty Unit is stored as an empty string instead of text, so the getter
				// returns Unit.Empty again.
				RunBot.SetValue((int)ClientStates.Left, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}
		#endregion //Left

		#region Top

		/// <summary>
		/// After initialization the Top, this will be reset to Empty
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[LocalizedDescription("LD_WebDialogWindow_P_Top")]
		[LocalizedCategory("LC_Layout")]
		public Unit Top
		{
			get
			{
				return ConvertToUnit(RunBot.GetValue<string>((int)ClientStates.Top, string.Empty), Unit.Empty, true);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.Top, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
			}
		}
		#endregion //Top

		#region InitialLocation

		/// <summary>
		/// Defines the location on the page where the WebDialogWindow is shown.
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(DialogWindowPosition.Manual)]
		[LocalizedDescription("LD_WebDialogWindow_P_InitialLocation")]
		public DialogWindowPosition InitialLocation
		{
			get
			{
				// Stored as an int, so a stored value of 0 maps to the enum member with value 0.
				return (DialogWindowPosition)RunBot.GetValue<int>((int)ClientStates.InitialLocation, 0);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.InitialLocation, (int)value);
			}
		}
		#endregion //InitialLocation

		#region Height
		/// <summary>
		/// The height of the window.  When the window is minimized or maximized, 
		/// this is the height of the window in its normal state.
		/// </summary>
		public override Unit Height
		{
			get
			{
				// At design time the designer's own size is used instead of the client state,
				// which holds no value there.
				if (this.DesignMode)
				{
					return base.Height;
				}
				return RunBot.GetValue<Unit>((int)ClientStates.Height, Unit.Empty, true);
			}
			set
			{
				// The base property is set as well, so the WebControl style and the client state
				// hold the same size.
				base.Height = value;

				if (fixWidthHeight && !value.IsEmpty)
				{
					// Sets the CssStyle so the control is initially rendered with this size.
					Attributes.CssStyle["height"] = value.ToString(CultureInfo.InvariantCulture);
				}

				RunBot.SetValue((int)ClientStates.Height, value);
			}
		}
		#endregion //Height

		#region Width
		/// <summary>
		/// The width of the window.  When the window is maximized, 
		/// this is the width of the window in its normal state.
		/// </summary>
		public override Unit Width
		{
			get
			{
				if (this.DesignMode)
				{
					return base.Width;
				}
				return RunBot.GetValue<Unit>((int)ClientStates.Width, Unit.Empty, true);
			}
			set
			{
				base.Width = value;

				if (fixWidthHeight && !value.IsEmpty)
				{
					// Sets the CssStyle so the control is initially rendered with this size.

					Attributes.CssStyle["width"] = value.ToString(CultureInfo.InvariantCulture);
				}

				RunBot.SetValue((int)ClientStates.Width, value);
			}
		}
		#endregion //Width

		#endregion //Layout

		#region Behavior

		#region Movable
		/// <summary>
		/// Determines whether the client can move the window.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebDialogWindow_P_Movable")]
		public bool Moveable
		{
			get
			{
				return RunBot.GetValue<bool>((int)ClientStates.Movable, true);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.Movable, value);
			}
		}

		#endregion //Movable

		#region MaintainLocationOnScroll

		/// <summary>
		/// Determines whether the window has a normal position allowing it to scroll with the page, or a fixed position allowing it to stay at the same position when the page is scrolled.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[LocalizedDescription("LD_WebDialogWindow_P_MaintainLocationOnScroll")]
		public bool MaintainLocationOnScroll
		{
			get
			{
				return RunBot.GetValue<bool>((int)ClientStates.MaintainLocationOnScroll, false);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.MaintainLocationOnScroll, value);
			}
		}
		#endregion //MaintainLocationOnScroll

		#endregion //Behavior

		#region Misc

		#region AccessKey

		/// <summary>
		/// Gets or sets the access key that allows you to quickly navigate to a web server control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}
		#endregion //AccessKey

		#region CssClass

		/// <summary>
		/// The CSS class that is applied to the DialogWindow.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_CssClass")]
		public string CssClass
		{
			get
			{
				return RunBot.GetValue<string>(CssClassID, string.Empty);
			}
			set
			{
				RunBot.SetValue(CssClassID, value);
			}
		}
		#endregion //CssClass

		#region WindowState

		/// <summary>
		/// Sets or retrieves the current state of the DialogWindow.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_P_WindowState")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(DialogWindowState.Normal)]
		public DialogWindowState WindowState
		{
			get
			{
				return RunBot.GetValue<DialogWindowState>((int)ClientStates.WindowState, DialogWindowState.Normal);
			}
			set
			{
				// The current state is saved as LastWindowState before it is overwritten, so a
				// later restore knows the state before the change.
				LastWindowState = WindowState;
				RunBot.SetValue((int)ClientStates.WindowState, value);
			}
		}



		private DialogWindowState LastWindowState
		{
			get
			{
				return RunBot.GetValue<DialogWindowState>((int)ClientStates.LastWindowState, DialogWindowState.Normal);
			}
			set
			{
				RunBot.SetValue((int)ClientStates.LastWindowState, value);
			}
		}
		#endregion //WindowState

		#region ContentPane

		/// <summary>
		/// The DialogWindowContentPane of the WebDialogWindow
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_WebDialogWindow_P_ContentPane")]
		public DialogWindowContentPane ContentPane
		{
			get
			{
				if (_contentPane == null)
				{
					// Building the child controls creates both the content pane and the header, so
					// this getter never returns null after the call.
					EnsureChildControls();
				}

				return _contentPane;
			}
		}
		#endregion //ContentPane

		#region Header

		/// <summary>
		/// Gets the DialogWindowHeader of the WebDialogWindow.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_WebDialogWindow_P_Header")]
		[LocalizedCategory("LC_Behavior")]
		public DialogWindowHeader Header
		{
			get
			{
				if (_header == null)
				{
					EnsureChildControls();
				}

				return _header;
			}
		}

		#endregion //Header

		#endregion //Misc

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Creates the content pane and the header child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			_contentPane = this.CreateContentPane();
			this.Controls.Add(_contentPane);

			_header = this.CreateHeader();
			this.Controls.Add(_header);
			
			base.CreateChildControls();
		}

		/// <summary>
		/// Gets the object that contains the client events.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_P_ClientEvents")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DialogWindowClientEvents ClientEvents
		{
			get
			{
				return (DialogWindowClientEvents)GetClientEventsObject();
			}
		}
		/// <summary>
		/// Creates the control that contains the client events.
		/// </summary>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new DialogWindowClientEvents(this, IsTrackingViewState);
		}


		#region Resizer

		/// <summary>
		/// Gets the object that allows/disallows users from resizing the dialog.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_WebDialogWindow_P_Resizer")]
		public Resizer Resizer
		{
			get
			{
				if (_resizer == null)
				{
					// Created on first access with the current tracking flag, so changes made
					// after tracking starts go into view state.
					_resizer = new Resizer(IsTrackingViewState);
				}

				return _resizer;
			}
		}

		/// <summary>
		/// Only serialize the Resizer when there is something to serialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeResizer()
		{
			// A resizer that was never created counts as nothing to serialize, and the getter is
			// not called, so no object is created just for this check.
			return _resizer != null && !_resizer.IsEmpty;
		}


		/// <summary>
		/// Resets the Resizer back to default
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetResizer()
		{
			if (ShouldSerializeResizer())
			{
				Resizer.Reset();
			}
		}
		#endregion //Resizer

		#region RoundedCorners

		/// <summary>
		/// Gets or sets how the DialogWindowRoundedCorners of the DialogWindow should appear.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_WebDialogWindow_P_RoundedCorners")]
		[LocalizedCategory("LC_Appearance")]
		public DialogWindowRoundedCorners RoundedCorners
		{
			get
			{
				if (_roundedCorners == null)
				{
					_roundedCorners = new DialogWindowRoundedCorners(IsTrackingViewState);
				}

				return _roundedCorners;
			}
		}
		/// <summary>
		/// Serialization-related method that returns a Boolean value indicating whether the RoundedCorners object requires serialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRoundedCorners()
		{
			return _roundedCorners != null && !_roundedCorners.IsEmpty;
		}
		/// <summary>
		/// Resets the RoundedCorners object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRoundedCorners()
		{
			if (ShouldSerializeRoundedCorners())
			{
				RoundedCorners.Reset();
			}
		}
		#endregion //RoundedCorners
		
		#region AutoPostBackFlags

		/// <summary>
		/// Gets the AutoPostBackFlags, which allows you to specify for each server event, whether it will be automatically fired by the client or manually using the async postback pattern.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebDialogWindow_P_AutoPostBackFlags")]
		public DialogWindowAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBackFlags == null)
				{
					_autoPostBackFlags = new DialogWindowAutoPostBackFlags(IsTrackingViewState);
				}

				return _autoPostBackFlags;
			}
		}
		/// <summary>
		/// Serialization-related method that returns a Boolean value indicating whether the AutoPostBackFlags object requires serialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
		}
		/// <summary>
		/// Resets the AutoPostBackFlags object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutoPostBackFlags()
		{
			if (ShouldSerializeAutoPostBackFlags())
			{
				AutoPostBackFlags.Reset();
			}
		}
		#endregion //AutoPostBackFlags

		#region DesignTimeMinimize

		/// <summary>
		/// Determines whether to show the full contents of the window.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_P_DesignTimeMinimize")]
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DesignTimeMinimize
		{
			get
			{
				return _minimize;
			}
			set
			{
				_minimize = value;
			}
		}
		#endregion //DesignTimeMinimize

		#region Protected

		/// <summary>
		/// Creates the DialogWindowContentPane.
		/// </summary>
		protected virtual DialogWindowContentPane CreateContentPane()
		{
			// ControlMain links the pane back to this window; a subclass that overrides this
			// method has to set it as well.
			return new DialogWindowContentPane()
			{
				ControlMain = this
			};
		}

		/// <summary>
		/// Creates the DialogWindowHeader.
		/// </summary>
		protected virtual DialogWindowHeader CreateHeader()
		{
			return new DialogWindowHeader()
			{
				ControlMain = this
			};
		}

		/// <summary>
		/// Creates the run-bot that is responsible for communication between the client and server.
		/// </summary>
		protected override RunBot CreateRunBot()
		{
			return new DialogWindowBot(this);
		}

		/// <summary>
		/// Creates the renderer.
		/// </summary>
		protected override RendererBase CreateRenderer()
		{
			return new DialogWindowRenderer();
		}

		/// <summary>
		/// Instantiates the content pane template when the content pane has no controls yet.
		/// </summary>
		public override void EnsureTemplates()
		{
			// The template is instantiated only once; if controls were already added to the pane,
			// the template is skipped.
			if (ContentPane.Template != null && !ContentPane.HasControls())
			{
				this.RunBot.InstantiateTemplate(ContentPane, ContentPane.Template);
			}
		}
		#endregion Protected

		#region ViewState

		/// <summary>
		/// Saves the state of this style's derived class members.
		/// </summary>
		protected override object SaveAdditionalViewState()
		{
			// Each child is saved only if it was created; a child that was never touched adds
			// nothing to view state.
			object objResizer = null;
			object objRoundedCorners = null;
			object objAutoPostBackFlags = null;
			if (_resizer != null)
				objResizer = ((IStateManager)_resizer).SaveViewState();
			if (_roundedCorners != null)
				objRoundedCorners = ((IStateManager)_roundedCorners).SaveViewState();
			if (_autoPostBackFlags != null)
				objAutoPostBackFlags = ((IStateManager)_autoPostBackFlags).SaveViewState();
				// If only the resizer has state, it is saved alone instead of in an array.
				// LoadAdditionalViewState depends on this: anything that is not an object[] is
				// taken as the resizer state.
				if (objRoundedCorners == null && objAutoPostBackFlags == null)
					return objResizer;
				else
					return new object[3] {objResizer,      objRoundedCorners, objAutoPostBackFlags };
		}

		/// <summary>
		/// Restores the state of this style's derived class members.
		/// </summary>
		protected override void LoadAdditionalViewState(object savedState)
		{
			// This is the reverse of SaveAdditionalViewState. Array slots 0, 1 and 2 are resizer,
			// rounded corners and post-back flags, and that order must match on both sides.
			object objResizer = savedState;
			object objRoundedCorners = null;
			object objAutoPostBackFlags = null;

			object[] objStateArray = savedState as object[];
			if (objStateArray != null)
			{
				objResizer = objStateArray[0];
				objRoundedCorners = objStateArray[1];
				objAutoPostBackFlags = objStateArray[2];
			}

			// The getters create any missing child here, so loading state never hits a null
			// object.
			if (objResizer != null)
				((IStateManager)Resizer).LoadViewState(objResizer);
			if (objRoundedCorners != null)
				((IStateManager)this.RoundedCorners).LoadViewState(objRoundedCorners);
			if (objAutoPostBackFlags != null)
				((IStateManager)this.AutoPostBackFlags).LoadViewState(objAutoPostBackFlags);
		}

		/// <summary>
		/// Wraps StateBag with a class that tracks the changes and ignores them if they are set to their default value.
		/// </summary>
		protected override void TrackViewState()
		{
			// Calling the getters creates all three children, so each one tracks changes from this
			// point on.
			base.TrackViewState();

			((IStateManager)this.Resizer).TrackViewState();
			((IStateManager)this.RoundedCorners).TrackViewState();
			((IStateManager)this.AutoPostBackFlags).TrackViewState();
		}

		#endregion ViewState

		#region Events
		#region Static variables
		/// <summary>
		/// Key used to point towards the server event handler in the Event Handling Mechanism collection
		/// </summary>
		internal const string ServerEvent_Moved = "Move";
		/// <summary>
		/// Key used to point towards the server event handler in the Event Handling Mechanism collection
		/// </summary>
		internal const string ServerEvent_Resized = "Resize";
		/// <summary>
		/// Key used to point towards the server event handler in the Event Handling Mechanism collection
		/// </summary>
		internal const string ServerEvent_StateChanged = "State";

		/// <summary>
		/// Not wired to any event in this class.
		/// </summary>
		internal const string ServerEvent_PinnedChanged = "Pinned";

		#endregion Static variables
		/// <summary>
		/// Gets fired when the window is moved.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_E_Moved")]
		public event DialogWindowMovedEventHandler Moved
		{
			add
			{
				this.Events.AddHandler(ServerEvent_Moved, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_Moved, value);
			}
		}
		/// <summary>
		/// Gets fired when the window is resized.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_E_Resized")]
		public event DialogWindowResizedEventHandler Resized
		{
			add
			{
				this.Events.AddHandler(ServerEvent_Resized, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_Resized, value);
			}
		}
		/// <summary>
		/// Gets fired when the window is minimized, maximized, or restores down.
		/// </summary>
		[LocalizedDescription("LD_WebDialogWindow_E_StateChanged")]
		public event DialogWindowStateChangedEventHandler StateChanged
		{
			add
			{
				this.Events.AddHandler(ServerEvent_StateChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_StateChanged, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="WebDialogWindow.Moved"/> event.
		/// </summary>
		/// <param name="e">Information related to the event.</param>
		protected internal virtual void OnMoved(DialogWindowMovedEventArgs e)
		{
			// The handler is looked up under the same key used by the add accessor; changing one
			// key without the other means handlers never run.
			DialogWindowMovedEventHandler handler = this.Events[ServerEvent_Moved] as DialogWindowMovedEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="WebDialogWindow.Resized"/> event.
		/// </summary>
		/// <param name="e">Information related to the event.</param>
		protected internal virtual void OnResized(DialogWindowResizedEventArgs e)
		{
			DialogWindowResizedEventHandler handler = this.Events[ServerEvent_Resized] as DialogWindowResizedEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="WebDialogWindow.StateChanged"/> event.
		/// </summary>
		/// <param name="e">Information related to the event.</param>
		protected internal virtual void OnStateChanged(DialogWindowStateChangedEventArgs e)
		{
			DialogWindowStateChangedEventHandler handler = this.Events[ServerEvent_StateChanged] as DialogWindowStateChangedEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion Events

		#region Framework methods
		
		internal bool IsAsyncMode
		{
			get
			{
				return this._async;
			}
		}

        /// <summary>
        /// Writes the client state and the rendered contents to the callback result.
        /// </summary>
        /// <param name="callbackObject"></param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
			// When child controls are not updated by async postback, the window marks itself
			// async, and IsAsyncMode then returns true for the rest of the request.
			if (!this.UpdateChildControlsByAsyncPostBack)
				this._async = true;
            // The client state goes in first and the rendered HTML second; the client reads
            // ReturnList in this order.
            StringBuilder state = new StringBuilder();
			((IClientState)RunBot).WriteClientState(state);
			callbackObject.ReturnList.Add(state.ToString());
			StringWriter writer = new StringWriter();
			System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(writer);
			RenderContents(htmlWriter);
			callbackObject.ReturnList.Add(writer.ToString());
        }

		protected override void OnPreRender(EventArgs e)
		{
			// Size writes are made with fixWidthHeight turned off so they do not add inline style;
			// the old value is put back afterwards.
			bool old = this.fixWidthHeight;
			this.fixWidthHeight = false;
			// when Width or Height are empty, then the control was size by the browser and we need to fix
			// it before the render, So we set the Width and Height.
			Unit unit;
			Unit width = this.Width;
			// An empty size is filled from the size the control itself reports, so the client gets
			// a concrete size. If that size is also empty, the property stays empty.
			if (width.IsEmpty)
			{
				unit = this.WidthOfControl;
                if (!unit.IsEmpty)
                {
                    this.Width = unit;
                }
			}

			if (this.Height.IsEmpty)
			{
				unit = this.HeightOfControl;
                if (!unit.IsEmpty)
                {
				    this.Height = unit;
                }
			}
			this.fixWidthHeight = old;

			base.OnPreRender(e);
		}
		
		#endregion Framework methods

		#endregion //Methods

		#endregion //Public

	}

	/// <summary>
	/// Holds type and script resource names for the splitter; the strings must match the embedded
	/// resource names exactly.
	/// </summary>
	internal class SplitterAssemblyRef
	{
		internal const string SplitterTypeName = "Infragistics.Web.UI.WebSplitter";
		internal const string SplitterBehavior = "igSplitter.js";
    	internal const string SplitterFolder = "Infragistics.Web.UI.LayoutControls.WebSplitter.js";
    	internal const string SplitterFolder_release = "Infragistics.Web.UI.LayoutControls.WebSplitter.js_obf";
	}
}
