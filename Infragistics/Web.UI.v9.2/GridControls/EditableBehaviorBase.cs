using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.Framework.AppStyling;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.EditorControls;
using System.Web;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Provides a base class for editable behaviors.
	/// </summary>
	public abstract class EditableBehaviorBase : GridBehavior, IColumnSettings, IInheritableBehavior, IHierarchicalBehavior
	{
		#region Private Members

		EditModeActions _editModeActions;
		// these are only set when designtime. at runtime, we gain some serialziation for design time - that's left unsupported
		Hashtable _columnEditors;
		ColumnSettingCollection _columnSettings;

		// track these so they can be removed (Speedier)
		GridBehaviorEvents.RenderingContentHandler _gridPreRender;
		GridBehaviorEvents.DataBoundHandler _gridDataBound;

		GridBehaviorEvents.FormatCellValueHandler _gridFormatCellValue;

		private const string EDITCELLCSSCLASS = "EB0";
		private const string EnableInheritanceID = "EB1";

		#endregion //Private Members

		#region Public Methods

		#region CreateColumnSettings (abstract)

		/// <summary>
		/// Called when the base class is initialzing and needs to create a ColumnSettingCollection
		/// </summary>
		/// <returns></returns>
		public abstract ColumnSettingCollection CreateColumnSettings();

		#endregion //CreateColumnSettings

		#region GetRoleCount

		/// <summary>
		/// Returns the count of roles used by this instance.
		/// </summary>
		/// <returns>The integer value (1).</returns>
		protected override int GetRoleCount()
		{
			return 1;
		}

		#endregion // GetRoleCount

		#region GetRoleInfo

		/// <summary>
		/// Returns a RoleInfo detailing element meta-information and metrics of elements.
		/// </summary>
		/// <param name="index">The RoleInfo index to fetch.</param>
		/// <returns></returns>
		protected override RoleInfo GetRoleInfo( int index )
		{
			// Indexes outside 0 to GetRoleCount() - 1 give null rather than throwing.
			if ( index < 0 || index >= this.GetRoleCount() )
				return null;


			return _roleInfos[index];

		}

		RoleInfo[] _roleInfos = new RoleInfo[] 
		{
			new RoleInfo("EditCell", -1, null, 500)
		};

		#endregion // GetRoleInfo

		#endregion //Public Methods

		#region Protected Members

		#region Methods

		#region OnLoad
		/// <summary>
		/// Called when the behavior has loaded on the server.
		/// </summary>
		protected override void OnLoad()
		{
			// OnLoad can run more than once. The old RenderingContent handler is removed first so
			// it never fires twice; the other two handlers are added only while they are unset.
			if ( _gridPreRender != null )
				this.Grid.BehaviorEvents.RenderingContent -= _gridPreRender;
			this.Grid.BehaviorEvents.RenderingContent += _gridPreRender = new GridBehaviorEvents.RenderingContentHandler( this.BehaviorEvents_PreRender );


			if ( _gridFormatCellValue == null )
			{
				this._gridFormatCellValue = new GridBehaviorEvents.FormatCellValueHandler( this.BehaviorEvents_FormatCellValue );
				this.Grid.BehaviorEvents.FormatCellValue += this._gridFormatCellValue;
			}


			// Data-bound scanning and default editors are runtime only; in design mode no handler
			// is attached and no loader is created.
			if ( _gridDataBound == null && !this.Grid.RunBot.DesignMode )
			{
				this._gridDataBound = new GridBehaviorEvents.DataBoundHandler( this.BehaviorEvents_DataBound );
				this.Grid.BehaviorEvents.DataBound += this._gridDataBound;
			}

			if ( !this.Grid.RunBot.DesignMode )
				SharedGridEditorsLoader.EnsureDefaultEditors( this.Grid );
		}
		#endregion //OnLoad

		#region BehaviorEvents_DataBound
		/// <summary>
		/// Records in the shared loader which default editors this grid needs. Only columns with no
		/// editor, no EditorID and not ReadOnly count. Of those, a data type from 1 to 11 sets bit
		/// 1, which keeps the numeric editor, and 12 sets bit 2, which keeps the date editor.
		/// </summary>
		void BehaviorEvents_DataBound(object sender, EventArgs e)
		{
			// Skipped during AJAX postbacks, when no loader is available anyway.
			if ( !this.Enabled || !this.Grid.Visible || AppSettings.IsAjaxPostBack )
				return;


				// get first instance which will be the one that opens the render
			SharedGridEditorsLoader l = SharedGridEditorsLoader.GetSharedGridEditorsLoader(this.Grid, false);

			// A missing loader counts as 3, both editors already needed, so there is nothing to
			// record.
			int flag = l == null ? 3 : l.Flag;

			if ( flag == 3 )
				return;


			FieldCollection fields = this.Grid.Fields;

			int i = -1;

			int fc = fields.Count;

			// k holds each field key by index; a key is set to null once a column setting claims
			// that column.
			string[] k = new string[ fc ];

			// Get Arry for fiel key's.
			while ( ( i = i + 1 ) < fc )
			{
				k[ i ] = fields[ i ].Key;
			}


			foreach ( ColumnEditSetting ces in ( ( IColumnSettings )this ).ColumnSettings )
			{
			
				if ( ces.Editor != null || !String.IsNullOrEmpty( ces.EditorID ) || ces.ReadOnly )
				{
					// Only the first field with a matching key is claimed; a second field with the
					// same key is still counted.
					i = 0;
					for ( ; i < fc; i++ )
						if ( k[ i ] == ces.ColumnKey )
						{
							k[ i ] = null;
							break;
						}

				}
			}

			// make sure we don't call setgrid multiple times
			int oflag = flag;
			
			// Walks the fields from the last one and stops as soon as both bits are set. A Flag of
			// -1, left when EnsureDefaultEditors never ran, stays -1 because -1 | 1 == -1, so
			// nothing is written back.
			while ( fc-- > 0 && flag < 3 )
			{
				if ( k[ fc ] != null && fields[ fc ] is GridField )
				{
					int ty = ( ( GridField )fields[ fc ] ).GetDataType();
					if ( ty > 0 && ty < 12 )
						flag |= 1;
					if ( ty == 12 )
						flag |= 2;
				}
			}

			// The loader is updated only when a bit was added. For example, 0 becomes 1 after one
			// unclaimed column of type 5. SetGrid then does nothing if the loader has already
			// created an editor.
			if ( flag != oflag )
			{
				l.Flag = flag;
				l.SetGrid( this.Grid );
			}
		}
		#endregion //BehaviorEvents_DataBound

		#region BehaviorEvents_FormatCellValue
		/// <summary>
		/// When a column setting names an editor provider that can render the field type, the
		/// provider's text replaces the default formatting. Every setting with that key is tried,
		/// so the last matching one wins.
		/// </summary>
		void BehaviorEvents_FormatCellValue(object sender, FormatCellValueEventArgs e)
		{
			ColumnSettingCollection ces = ( ( IColumnSettings )this ).ColumnSettings;

				foreach ( ColumnEditSetting est in ces )
				{
					if ( est.ColumnKey == e.Field.Key && !String.IsNullOrEmpty( est.EditorID ) )
					{
						// Providers are looked up by EditorID; an unknown ID leaves the cell as
						// the grid formats it.
						EditorProviderBase ep = this.Grid.EditorProviders[ est.EditorID ];

						if ( ep != null )
						{
							ISupportEmbeddableEditors ii = ep;
							if ( ii.CanRenderType( e.Field.Type ) )
							{
								e.Cancel = true;
								e.Text = ii.RenderValue( e.Value );
							}
						}
					}

				}


		}
		#endregion //BehaviorEvents_FormatCellValue

		#region OnUnload
		/// <summary>
		/// Called when the behavior has unloaded on the server.
		/// </summary>
		protected override void OnUnload()
		{
			if ( this._gridPreRender != null )
				this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;
			this._gridPreRender = null;

			if ( this._gridFormatCellValue != null )
				this.Grid.BehaviorEvents.FormatCellValue -= this._gridFormatCellValue;
			this._gridFormatCellValue = null;

			if ( this._gridDataBound != null )
				this.Grid.BehaviorEvents.DataBound -= this._gridDataBound;
			this._gridDataBound = null;
		}
		#endregion //OnUnload

		#region RegisterScripts
		/// <summary>
		/// Called when the client script files have been registered.
		/// </summary>
		/// <param name="scriptReferences">List of script references used to register client scripts</param>
		protected override void RegisterScripts( List<ScriptReference> scriptReferences )
		{
			base.RegisterScripts( scriptReferences );

			ScriptReference sr = new ScriptReference();
			sr.Assembly = this.GetType().Assembly.FullName;

			sr.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridEditBase.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridEditBase.js";

			scriptReferences.Add( sr );
		}

		#endregion //RegisterScripts

		#region SaveClientProperties
		/// <summary>
		/// Saves the non-state client property changes and writes them via the ClientPropertyChangeList property.
		/// </summary>
		protected override void SaveClientProperties()
		{
			this.WriteClientOnlyProperty( "ecc", this.ResolveCssClass( this.EditCellCssClass, 0 ) );

			base.SaveClientProperties();
		}

		#endregion //SaveClientProperties

		#region SaveClientObjects
		/// <summary>
		/// For the state process, returns the list of objects that need to participate in view state and roundtrip to the client either as read-write or as read-only.
		/// </summary>
		/// <param name="propertyObjectList">The list of property objects to be added to.</param>
		protected override void SaveClientObjects( ArrayList propertyObjectList )
		{
			base.SaveClientObjects( propertyObjectList );

			// Reading EditModeActions creates it if it is unset, so this entry is always present.
			propertyObjectList.Add( this.EditModeActions );
		}

		#endregion //SaveClientObjects

		#region LoadClientObjects
		/// <summary>
		/// Loads the client state of the <see cref="EditModeActions"/>.
		/// </summary>
		/// <param name="objects"></param>
		protected override int LoadClientObjects( object[] objects )
		{
			((IClientState)this.EditModeActions).LoadClientState( objects[ 0 ] as object[] );

			return 1;
		}

		#endregion //LoadClientObjects

		#region LoadClientObjectsTransactionList
		/// <summary>
		/// Invokes the load client state function for managed child objects and collections must happen in derived classes. Make sure all the sub state objects are covered.
		/// </summary>
		protected override void LoadClientObjectsTransactionList()
		{
			base.LoadClientObjectsTransactionList();

			// need to call localy since no client state saved
			((IClientState)this.EditModeActions).LoadTransationList(false);
		}

		#endregion //LoadClientObjectsTransactionList

		#region SaveClientCollections
		/// <summary>
		/// Adds the ColumnSettings to the collection
		/// </summary>
		/// <param name="collectionList"></param>
		protected override void SaveClientCollections( ArrayList collectionList )
		{
			base.SaveClientCollections( collectionList );


			// Reading ColumnSettings creates the collection if it is unset, so this entry is
			// always present.
			collectionList.Add( ( ( IColumnSettings )this ).ColumnSettings );
		}

		#endregion //SaveClientCollections

		#region LoadClientCollections
		/// <summary>
		/// Loads the ColumnSettings. Required to save the saveClient results.
		/// </summary>
		/// <param name="data"></param>
		protected override void LoadClientCollections( object[] data )
		{
			// Each derived behavior must override this; the base class cannot restore the
			// collection type it creates through CreateColumnSettings.
			throw new NotImplementedException( "An editable behavior must implement LoadClientCollections to restor its column settings." );
		}

		#endregion //LoadClientCollections

		#endregion //Methods

		#endregion //Protected Members

		#region Public Members

			#region Properties



		#region EditCellCssClass

		/// <summary>
		/// Gets or sets a value that specifies the name of the 
		/// cascading style sheet (CSS) class for the editable cells when in edit 
		/// mode.
		/// </summary>
		[NotifyParentProperty( true )]
		[DefaultValue( "" )]
		[LocalizedDescription( "LD_P_EditCellCssClass" )]
		public string EditCellCssClass
		{
			get
			{
				return ( string )this.GetValue( EDITCELLCSSCLASS, "" );
			}
			set
			{
				this.SetValue( EDITCELLCSSCLASS, value );
			}
		}

		#endregion //EditCellCssClass

		#region EditModeActions

		/// <summary>
		/// Gets a reference to a collection object that enables defining the actions desired when a cell/row is entered and edit mode and when that edit mode is exited.
		/// </summary>        
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_P_EditModeActions" )]
		public EditModeActions EditModeActions
		{
			get
			{
				// Created on first access; CopyTo clones it only if it already exists.
				if ( this._editModeActions == null )
				{
					this._editModeActions = new EditModeActions();
				}
				return this._editModeActions;
			}
		}

		#endregion EditModeActions

		#endregion //Properties
		#endregion //Public Members

		#region Private Members

		#region Methods

		#region OnPreRender
		/// <summary>
		/// Called before rendering occurs.
		/// </summary>
		protected virtual void BehaviorEvents_PreRender( object sender )
		{
			// do not pre-render if in designmode	
			if ( this.Grid.RunBot.DesignMode )
				return;

			this._columnEditors = new Hashtable();

			ISupportEmbeddableEditors ese;
			Control ctrl;
			string ck;
			ControlDataField cdf;

			// Before rendering, checks that every resolved editor can edit its column's field
			// type; a mismatch throws, naming the EditorID and the column key. Settings with no
			// resolvable editor are not checked.
			foreach ( ColumnEditSetting ces in ( ( IColumnSettings )this ).ColumnSettings )
			{
				// if has ColumnSetting associated to it - use it
				ctrl = ces.Editor;
				ese = ctrl as ISupportEmbeddableEditors;

				//if no editor with such id - search for embd editor
				if ( ese == null && ctrl != null )
				{
					// Reached when the editor returned by Editor is not itself an embeddable
					// editor; the provider with the same ID is then used for the type check.
					foreach ( EditorProviderBase ed in this.Grid.EditorProviders )
					{
						if ( ed.ID.Equals( ces.EditorID ) )
						{
							ese = ed;
							break;
						}
					}
				}

				if ( ese != null )
				{
					// make sure the editor can edit the column's field type
					ck = ces.ColumnKey;
					// A null field means no field has this key; the setting is skipped rather than
					// reported.
					cdf = this.Grid.Fields.FromKey( ck );
					if ( cdf != null && !ese.CanEditType( cdf.Type ) )
						throw new Exception( string.Format( SR.GetString( "LE_CantEditType_GridEditing" ), ces.EditorID, ck ) );
				}

			}


		}

		#endregion //OnPreRender 

		#endregion //Methods

		#endregion //Private Members

	#region IColumnSettings Members

		#region ColumnSettings

		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get
			{
				// Created through the derived class on first use. If view state is already being
				// tracked, tracking starts at once so that later changes to the settings are
				// saved.
				if ( this._columnSettings == null )
				{
					this._columnSettings = this.CreateColumnSettings();

					if ( this.IsTrackingViewState )
					{
						this._columnSettings.TrackViewState();
					}
				}

				return this._columnSettings;
			}
		}

		#endregion //ColumnSettings

		#region ItemName

		string IColumnSettings.ItemName
		{
			get
			{
				return this.ColumnSettingName;
			}
		}

		/// <summary>
		/// Gets or sets the item name to return for the <see cref="ColumnSettings"/>.
		/// </summary>
		protected virtual string ColumnSettingName
		{
			get
			{
				return SR.GetString( "ColumnSettingName" );
			}
		}

		#endregion //ItemName

	#endregion //IColumnSettings Members

	#region IStateManager Members
	#region Initialization

		#region TrackViewState
		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the System.Web.UI.Control as part of the control viewstate.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();

			if ( base.IsTrackingViewState )
			{
				// Covers settings created before tracking began; settings created later start
				// tracking in the ColumnSettings getter.
				if ( this._columnSettings != null )
					this._columnSettings.TrackViewState();

			}
		}

		#endregion //TrackViewState

	#endregion // Initialization

	#region State
		#region SaveViewState

		/// <summary>
		/// Saves the changes to a System.Web.UI.Control object's view state to an System.Object.
		/// </summary>
		/// <returns>The changes to the viewstate of the control.</returns>
		protected override object SaveViewState()
		{
			// Always two slots: the base state, then the settings' state, which is null if the
			// collection was never created. LoadViewState relies on this order.
			return new ArrayList() {
				base.SaveViewState(),
				( this._columnSettings == null ? null : ( ( IStateManager )this._columnSettings ).SaveViewState())
			};
		}

		#endregion //SaveViewState		

		#region LoadViewState
		/// <summary>
		/// Loads the state of the Control from a previously saved state
		/// </summary>
		/// <param name="savedState">stored state</param>
		protected override void LoadViewState( object savedState )
		{
			ArrayList arl = (ArrayList)savedState;

			// call base method to load state
			base.LoadViewState( arl[ 0 ] );

			// A null slot leaves the collection uncreated.
			if ( arl[ 1 ] != null)
			{
				ColumnSettingCollection cols = ( ( IColumnSettings )this ).ColumnSettings;

				Debug.Assert( cols != null );

				((IStateManager)cols).LoadViewState( arl[1] );
			}
			
		}

		#endregion //LoadViewState
	#endregion // State

	#endregion

	#region EnableInheritance

	/// <summary>
	/// Gets or sets a value indicating whether the Behavior to inherit its properties from its parent.
	/// </summary>
	/// <showInToc>False</showInToc>
	/// <p class="body">
	/// When true the behavior will enable <see cref="Infragistics.Web.UI.Framework.InheritablePropertyDescriptor"/> properties on the behavior to be sourced from the type-specific properties located on the grid such as <see cref="WebDataGrid.Columns"/>.
	/// </p>
	[DefaultValue( false )]
	[NotifyParentProperty( true )]
	[LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
	public bool EnableInheritance
	{
		get
		{
			return (bool)this.GetValue( EnableInheritanceID, false );
		}
		set
		{
			this.SetValue( EnableInheritanceID, value );
		}
	}

	#endregion //EnableInheritance

		#region IInheritableBehavior Members

	void IInheritableBehavior.CopyBandEvents( Band band )
	{
	}

		#endregion IInheritableBehavior Members


	#region CopyTo

	/// <summary>
	/// Copies the properties of this instance to the specified 
	/// instance of <see cref="ObjectBase"/>.
	/// </summary>
	/// <param name="obj">The <see cref="ObjectBase"/> to copy the current state to.</param>
	/// <param name="deep">Indicates whether a <b>deep</b> copy should be performed.</param>
	public override void CopyTo( ObjectBase obj, bool deep )
	{
		// call base impl.
		base.CopyTo( obj, deep );

		// try to cast passed object to current type.
		EditableBehaviorBase destSetting =
			obj as EditableBehaviorBase;

		// safe guard in case objects of wrong type were passed.
		if ( null == destSetting )
			return;

		// clone the object safely
		if ( this._editModeActions != null )
			destSetting._editModeActions = ( EditModeActions )this._editModeActions.Clone();


		// Column settings are copied only on a deep copy with at least one setting; otherwise the
		// destination keeps its own. The destination builds its collection through its own
		// CreateColumnSettings and receives clones, so the two behaviors share no setting.
		if ( deep && _columnSettings != null && _columnSettings.Count > 0 )
		{
			// and columnsettings
			destSetting._columnSettings = destSetting.CreateColumnSettings();

			int len = _columnSettings.Count;

			for ( int i = 0; i < len; i++ )
				destSetting._columnSettings.Add( ( ColumnSetting )_columnSettings[ i ].Clone() );
		}


	}

	#endregion //CopyTo
	}

	/// <summary>
	/// Internal.
	/// </summary>
	internal class SharedGridEditorsLoader
	{
		#region Private Vars

		/// <summary>
		/// One loader per request, kept in HttpContext.Items, shares a hidden numeric and a hidden
		/// date editor among grids. These are the IDs of the editors placed in the form; during an
		/// async postback they are prefixed with the grid ID and DefaultAsyncPrefixID.
		/// </summary>
		private const string DefaultNumericEditorID = "_ig_def_ep_n";
		private const string DefaultDateEditorID = "_ig_def_ep_d";

		private const string DefaultAsyncPrefixID = "_x_";
		private const string EditorsRegistrationKey = "IG_GRID_DEF_EDIT_KEY";

		/// <summary>
		/// -1 until EnsureDefaultEditors sets the loader up, then 0. Bit 1 asks for the numeric
		/// editor and bit 2 for the date editor, so 3 means both.
		/// </summary>
		internal int Flag = -1;
		InitializeDefaultEditorsEventHandler _initializeDefaultEditors;
 
		private EventHandler _pagePreRenderComplete;
		private EventHandler _pageLoadComplete;
		private Page _page;
		private Control _grid;
		private bool _async;
		private bool _gridWasSet;

		private bool _unloaded;
		#endregion //Private Vars

		#region Public Events
		/// <summary>
		/// Determines a event that will be raised when this class sets default numeic and date editors during the phase 2 (On Page_PreRender)
		/// </summary>
		internal event InitializeDefaultEditorsEventHandler InitializeDefaultEditorsHandler
		{
			add
			{
				_initializeDefaultEditors += value;
			}
			remove
			{
				_initializeDefaultEditors -= value;
			}
		}
		#endregion //Pulic Events
		#region Members
		#region Methods

		#region SetGrid
		/// <summary>
		/// Ignored once an editor has been created, so the grid whose ID named the async editors
		/// stays in _grid. Also ignored when the grid is not on a page.
		/// </summary>
		internal void SetGrid(Control grid)
		{
			if (this._gridWasSet || grid.Page == null) return;		

			this._grid = grid;

		}
		#endregion //SetGrid

		#region HasTextEditorOnPostBack
		/// <summary>
		/// True only when Flag has bit 1 or bit 2 set; -1 and 0 give false.
		/// </summary>
		internal static bool HasTextEditor()
		{
			HttpContext currContext = HttpContext.Current;
			if (currContext == null ||
				currContext.Items == null || AppSettings.IsAjaxPostBack)
				return false;

			SharedGridEditorsLoader l =
				currContext.Items[EditorsRegistrationKey] as SharedGridEditorsLoader;
			if (l == null)
				return false;

			return l.Flag > 0 && (l.Flag & 3) != 0;
		}
		#endregion //HasTextEditorOnPostBack

		#region GetSharedGridEditorsLoader
		/// <summary>
		/// Returns null without an HTTP context, during an AJAX postback, for a control not on a
		/// page, or once the request's loader is unloaded. Otherwise returns the request's loader,
		/// creating it only when create is true.
		/// </summary>
		internal static SharedGridEditorsLoader GetSharedGridEditorsLoader(Control ctl, bool create)
		{
			HttpContext currContext = HttpContext.Current;
			if (currContext == null ||
				currContext.Items == null || AppSettings.IsAjaxPostBack)
				return null;
		
			Page apage = null;
			if(ctl != null)
			{
				apage = ctl.Page;

				if(apage == null)
					return null;
			}

			SharedGridEditorsLoader l =
				currContext.Items[EditorsRegistrationKey] as SharedGridEditorsLoader;

			// if not the first load for the grid set here
			if (l != null)
			{
				// After Unload the loader stays in Items, so no grid can set it up again in this
				// request.
				if (l._unloaded)
				{
					// if handled, don't handle again
					return null;
				}
				else if (l._page == apage)
					return l;
			}

			// create new
			if (l == null)
			{
				if (create)
				{
					l = new SharedGridEditorsLoader();
					currContext.Items[EditorsRegistrationKey] = l;
				}
			}


			// The first caller with a page binds the loader to that page.
			if (l != null && l._page == null)
				l._page = apage;

			return l;
		}
		#endregion //GetSharedGridEditorsLoader

		#region EnsureDefaultEditors
		/// <summary>
		/// Only the first grid with an ID hooks the page events in a request; a Flag of 0 or more
		/// marks a loader that is already set up.
		/// </summary>
		internal static void EnsureDefaultEditors(Control ctl)
		{
			if (string.IsNullOrEmpty(ctl.ID))
				return;

			SharedGridEditorsLoader l = GetSharedGridEditorsLoader(ctl, true);
			if (l == null || l.Flag >= 0 || l._unloaded)
				return;

			l._page = ctl.Page;
			l._grid = ctl;
			l.Flag = 0;

			l._pagePreRenderComplete = new EventHandler(l.Page_PreRenderComplete);
			l._page.PreRenderComplete += l._pagePreRenderComplete;

			l._pageLoadComplete = new EventHandler(l.Page_LoadComplete);
			l._page.LoadComplete += l._pageLoadComplete;
		}
		#endregion //EnsureDefaultEditors

		#region Page_LoadComplete
		private void Page_LoadComplete(object sender, EventArgs e)
		{
			Page p = sender as Page;
			if ( p == null )
				p = this._page;
			if ( p == null || this._pageLoadComplete == null )
				return;

			// Unhooks first so the handler runs only once, even if the event is raised again.
			p.LoadComplete -= this._pageLoadComplete;
			this._pageLoadComplete = null;

			HtmlForm pForm = p.Form;
			if (pForm == null)
				return;

			// need to know for async type id
			string[] keys = null;
			// On an async postback, the posted form keys show which default editors were already
			// posted.
			if (p.IsPostBack &&
				ScriptManager.GetCurrent(p).IsInAsyncPostBack &&
				p.Request != null && p.Request.Form != null)
			{
				keys = p.Request.Form.AllKeys;
				this._async = true;
			}

			// get numeric editor
			WebNumericEditor dnumEd = 
				pForm.FindControl(SharedGridEditorsLoader.DefaultNumericEditorID) as WebNumericEditor;

			// get datetime editor
			WebDateTimeEditor ddtEd =
				pForm.FindControl(SharedGridEditorsLoader.DefaultDateEditorID) as WebDateTimeEditor;

			// get a value to see if null
			bool createNum = dnumEd == null;
			bool createDateTime = ddtEd == null; 

			// numeric generator
			if (createNum)
			{
				// special handling for async - if async editors exist, use them
				if (createDateTime && this._async)
				{
					// Scans only when both editors are missing. A key that contains the plain
					// default ID, but not its grid-prefixed async form, means that editor was
					// already posted, so it is not created again. Keys shorter than 12 characters,
					// the length of either default ID, cannot contain one.
					int i = keys.Length;
					while (i-- > 0)
					{
						string k = keys[i];
						if ( k != null && k.Length >= 12)
						{
							if ( k.Contains( DefaultNumericEditorID ) )
							{
								if ( k.Contains( DefaultAsyncPrefixID + DefaultNumericEditorID ) )
									continue;
								createNum = false;
								if ( !createDateTime)
									break;
							}
							if ( k.Contains( DefaultDateEditorID ) &&
								!k.Contains( DefaultAsyncPrefixID + DefaultDateEditorID ) )
							{
                                createDateTime = false;
								if ( !createNum )
									break;
							}
						}
					}
				}
			}

			// numeric generated
			if (createNum)
			{
				// this is key for update
				this._gridWasSet = true;

				// create numeric
				dnumEd = new WebNumericEditor();

				// make sure id is set
				dnumEd.ID = this._async ?
					this._grid.ID + DefaultAsyncPrefixID + DefaultNumericEditorID :
					SharedGridEditorsLoader.DefaultNumericEditorID;

				// use hidden div
				dnumEd.UseHiddenDivWrapper = true;
					dnumEd.EnableViewState = false;
				// Kept visible here; Page_PreRenderComplete hides it when Flag lacks bit 1.
				dnumEd.Visible = true;
				dnumEd.MaxDecimalPlaces = 10;


				// add to async context if a grid in one
				if (this._async && this._grid.Parent != null)
					this._grid.Parent.Controls.Add(dnumEd);
				// otherwise, just stick inside the form
				else
					pForm.Controls.Add(dnumEd);
			}

			// datetime generated
			if (createDateTime)
			{
				// this is key for update
				this._gridWasSet = true;

				// create datetime
				ddtEd = new WebDateTimeEditor();

				// make sure id is set
				ddtEd.ID = this._async ?
					this._grid.ID + SharedGridEditorsLoader.DefaultAsyncPrefixID + DefaultDateEditorID :
					SharedGridEditorsLoader.DefaultDateEditorID;

				// use hidden div
				ddtEd.UseHiddenDivWrapper = true;
				ddtEd.EnableViewState = false;
				// Hidden later in Page_PreRenderComplete when Flag lacks bit 2.
				ddtEd.Visible = true;

				// add to async context if a grid in one
				if (this._async && this._grid.Parent != null)
					this._grid.Parent.Controls.Add(ddtEd);
				// otherwise, just stick inside the form
				else
					pForm.Controls.Add(ddtEd);
			}
		}
		#endregion //Page_LoadComplete

		#region Page_PreRenderComplete

		private void Page_PreRenderComplete(object sender, EventArgs e)
		{
			Page p = sender as Page;
			if ( p == null )
				p = this._page;
			if ( p == null || this._pagePreRenderComplete == null )
				return;

			// Runs once, and every path below ends in Unload.
			p.PreRenderComplete -= this._pagePreRenderComplete;
			this._pagePreRenderComplete = null;

			int flag = Flag;
			
			bool num = ( flag & 1 ) == 1;
			bool date = ( flag & 2 ) == 2;

			// With both editors needed and no listener, there is nothing to hide or report.
			bool hasLst = ( _initializeDefaultEditors != null );

			// get default editors
			if ( num && date && !hasLst )
			{
				this.Unload();
				return;
			}
			HtmlForm pForm = p == null ? null : p.Form;
			WebNumericEditor dnumEd = null;
			WebDateTimeEditor ddtEd = null;
			// An editor whose bit is clear is hidden and dropped. Listeners receive only editors
			// that are in use, and are called only when at least one of them was found.
			if ( !num || hasLst )
			{
				if ( pForm != null )
					dnumEd = pForm.FindControl( SharedGridEditorsLoader.DefaultNumericEditorID ) as WebNumericEditor;
				if ( dnumEd == null && this._async )
					dnumEd = this._grid.Parent.FindControl(
						this._grid.ID + DefaultAsyncPrefixID + SharedGridEditorsLoader.DefaultNumericEditorID ) as WebNumericEditor;
				if ( dnumEd != null && !num )
				{
					dnumEd.Visible = false;
					dnumEd = null;
				}
			}
			if ( !date || hasLst )
			{
				if ( pForm != null )
					ddtEd = pForm.FindControl( SharedGridEditorsLoader.DefaultDateEditorID ) as WebDateTimeEditor;
				if ( ddtEd == null && this._async )
					ddtEd = this._grid.Parent.FindControl(
						this._grid.ID + DefaultAsyncPrefixID + SharedGridEditorsLoader.DefaultDateEditorID ) as WebDateTimeEditor;
				if ( ddtEd != null && !date )
				{
					ddtEd.Visible = false;
					ddtEd = null;
				}
			}
			if ( hasLst && ( dnumEd != null || ddtEd != null ) )
				this._initializeDefaultEditors( p, new DefaultEditorsEventArgs( dnumEd, ddtEd ) );

			this.Unload();
		}
		#endregion //Page_PreRenderComplete

		#region UnLoad
		/// <summary>
		/// Ends the current request's loader, if there is one, without a page check. Afterwards
		/// GetSharedGridEditorsLoader returns null for the rest of the request.
		/// </summary>
		internal static void UnLoad()
		{
			SharedGridEditorsLoader l = GetSharedGridEditorsLoader(null, false);
			if (l != null)
				l.Unload();
		}
		#endregion //UnLoad

		#region Unload
		/// <summary>
		/// Calling it again does nothing. It detaches the page handlers and listeners but leaves
		/// the loader in HttpContext.Items, marked as unloaded.
		/// </summary>
		private void Unload()
		{
			// if already unloaded, do nothing
			if (this._unloaded)
				return;
			this._unloaded = true;

			if (_page != null)
			{
				if (this._pagePreRenderComplete != null)
					this._page.PreRenderComplete -= this._pagePreRenderComplete;
				if (this._pageLoadComplete != null)
					this._page.LoadComplete -= this._pageLoadComplete;
			}
			this._pagePreRenderComplete = null;
			this._pageLoadComplete = null;
			this._page = null;
			this._grid = null;
			this._initializeDefaultEditors = null;

		}
		#endregion //Unload
		
		#endregion //Methods
		#endregion //Members
	}

}
