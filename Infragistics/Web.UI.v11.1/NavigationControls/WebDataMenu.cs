/*
 * Provides the server side of a hierarchical menu control. Menu behaviour settings are kept in the
 * RunBot's value store, and each one has a default. Items form a tree of DataMenuItem collections,
 * and the selected item is cached and located by searching that tree. Postbacks, bubbled commands
 * and client callbacks are turned into item click events, or into items being added or removed
 * with a partial re-render. The selection persists across requests through control state as the
 * selected item's full address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.NavigationControls 
{
	#region WebDataMenu

	#region UI Members
	[UltraLicense("WebDataMenu")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[ParseChildren(true)]
	[PersistChildren(false)]
	[Designer("Infragistics.Web.UI.Design.DataMenuDesigner,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]	
	[ToolboxData("<{0}:WebDataMenu runat=\"server\" ></{0}:WebDataMenu>")]
	[DefaultEvent("ItemClick")]
	#endregion // UI Members
	public class WebDataMenu : NavControl, IPostBackEventHandler, INamingContainer
	{
		#region Constructor

		public WebDataMenu()
		{
			DataMenuItemCollection items = this.Items;
			// Starts the selection cache empty, so the first SelectedItem read searches the item
			// tree.
			_selectedItem = null;
		}
		#endregion //Constructor

		
		#region Protected Overrides

		#region CreateItemsCollection

		/// <summary>
		/// The item argument is ignored: every level of the hierarchy gets a fresh, empty
		/// DataMenuItemCollection, so the root and child lists share one type.
		/// </summary>
		protected internal override HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item )
		{
			return new DataMenuItemCollection( );
		}

		#endregion //CreateItemsCollection
		
		#region CreateItem
		
		protected internal override HierarchicalUIObject CreateItem()
		{
			// Each new item is tied to this menu, which later lets the SelectedItem setter check
			// ownership through NavControl.
			return new DataMenuItem( this );
		}
		
		internal HierarchicalUIObject CallCreateItem()
		{
			// Exposes the protected factory to other types in the assembly, so they build items
			// the same way the control does.
			return this.CreateItem();
		}

		#endregion //CreateItem
		
		#region CreateRenderer
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected override RendererBase CreateRenderer( )
		{
			return new DataMenuRenderer();
		}
		
		#endregion //CreateRenderer
		
		#region CreateRunBot

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected override RunBot CreateRunBot()
		{
			return new DataMenuBot(this);
		}

		#endregion //CreateRunBot

		#region CreateDataBindingManager

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override DataBindingManager CreateDataBindingManager(WebControl control)
		{
			// This factory decides the type that the DataBindingManager property below casts to.
			return new DataMenuBindingManager(control);
		}

		#endregion //CreateDataBindingManager

		#region DataBindingManager
		
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal  DataMenuBindingManager DataBindingManager
		{
			get
			{
				// The 'as' cast yields null if the base manager is not a DataMenuBindingManager,
				// which happens only when CreateDataBindingManager is overridden to return another
				// type.
				return base.DataBindingManager as DataMenuBindingManager;
			}
		}

		#endregion //DataBindingManager

		#region ClearDataItems
		/// <summary>
		/// The guard depends on _isInsideCallback, which CallbackCreated sets, so this method only
		/// clears the item tree on ordinary requests.
		/// </summary>
		protected override void ClearDataItems()
		{
			// If we are inside a Callback, we don't want to clear the Child Nodes collection, because on the Client, the newly added nodes
			// were created on the client and not on the server. This prevents a second bug / of being added twice. The other way to resolve
			// this issue was to change the callback for "add" to do a full page render instead of a partial render for this special case.
			if (!_isInsideCallback)
			{
				this.Items.Clear();
			}
		}
		#endregion ClearDataItems
		
		#region CreateDataSourceSelectArguments
		protected override System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			// Asks the data source for a select with no sort expression, so rows come back in the
			// source's own order.
			return new DataSourceSelectArguments( string.Empty );
		}
		#endregion CreateDataSourceSelectArguments

		#region ShouldSerializeAutoPostBackFlags
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags( )
		{
			// returns true if the auto postback flags are not empty
			return ( this._autoPostBackFlags != null && !this._autoPostBackFlags.IsEmpty );
		}
		#endregion //ShouldSerializeAutoPostBackFlags
		
		#endregion //Protected Overrides
		
		#region Public Properties
		#region Behavior
		#region ClientEvents
		/// <summary>
		/// Gets a reference to the client-side events handlers.
		/// </summary>
		[LocalizedDescription("LD_DM_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual DataMenuClientEvents ClientEvents
		{
			get 
			{ 
				// The object comes from CreateClientEvents below, so the cast holds unless that
				// override is changed.
				return (DataMenuClientEvents)this.GetClientEventsObject( );
			}
		}

		#region CreateClientEvents
		/// <summary>
		/// Creates the client events object of the menu.
		/// </summary>
		protected override ClientEventsBase CreateClientEvents( )
		{
			// Passes the current tracking state, so an object created after tracking begins
			// records its changes for view state at once.
			return new DataMenuClientEvents( this, this.IsTrackingViewState );
		}

		#endregion CreateClientEvents

		#region ShouldSerializeClientEvents
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientEvents()
		{
			// returns true if the client events are not empty
			return (!this.ClientEvents.IsEmpty);
		}
		#endregion //ShouldSerializeClientEvents
		#endregion //ClientEvents

        #region ActivateOnHover

        /// <summary>
        /// Indicates whether the submenu opens when the mouse pointer hovers over the item or only when the item is clicked.
        /// </summary>
		[Browsable( true )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue( true )]
        [LocalizedDescription("LD_DM_P_ActivateOnHover")]
        [LocalizedCategory("LC_Behavior")]
		public bool ActivateOnHover
        {
            get
            {
                // The default given to GetValue must match the DefaultValue attribute, or the
                // designer and the runtime will disagree on the unset value.
                return (bool)this.RunBot.GetValue("ActivateOnHover", true);
            }
            set
            {
                this.RunBot.SetValue("ActivateOnHover", value);
            }
        }

        #endregion //ActivateOnHover

		#region IsContextMenu

		/// <summary>
		/// When set to true, the menu will be serialized to output the ASP.NET needed to make it a context menu
		/// </summary>
		 
		[Browsable( true )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue( false )]
		[LocalizedDescription("LD_DM_P_IsContextMenu")]
		[LocalizedCategory("LC_Behavior")]			
		public bool IsContextMenu
		{
			get
			{
				// Unlike the settings keyed by string literals, this one uses a DataMenuProps
				// member as its RunBot key, and the same key must be used in both the getter and
				// the setter.
				return (bool)this.RunBot.GetValue( DataMenuProps.IsContextMenu, false );
			}
			set
			{
				this.RunBot.SetValue( DataMenuProps.IsContextMenu, value );
			}
		}

		#endregion //IsContextMenu

        #region ScrollingSpeed
		/// <summary>
		/// Stored in the RunBot like the other settings; when nothing has been set, it reads as
		/// ScrollingSpeed.Normal.
		/// </summary>
		[DefaultValue( ScrollingSpeed.Normal )]
		[LocalizedDescription("LD_DM_P_ScrollingSpeed")]
		[LocalizedCategory("LC_Behavior")]
		public ScrollingSpeed ScrollingSpeed
        {
            get
            {
                return (ScrollingSpeed)this.RunBot.GetValue( DataMenuProps.ScrollingSpeed, ScrollingSpeed.Normal );
            }
            set
            {
                this.RunBot.SetValue( DataMenuProps.ScrollingSpeed, value );
            }
        }

        #endregion //ScrollingSpeed

        #region EnableScrolling

		[Browsable( true )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue( true )]
		[LocalizedDescription("LD_DM_P_EnableScrolling")]
		[LocalizedCategory("LC_Behavior")]
		public bool EnableScrolling
        {
            get
            {
                // The string key "EnableScrolling" must stay identical in the getter and the
                // setter, since the store looks values up by key.
                return (bool)this.RunBot.GetValue("EnableScrolling", true);
            }
            set
            {
                this.RunBot.SetValue("EnableScrolling", value);
            }
        }

		#endregion //EnableScrolling

        #region CloseMenuOnClick

        /// <summary>
        /// Indicates whether the menu closes when an item is clicked.
        /// </summary>
		[Browsable( true )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue( true )]
        [LocalizedDescription("LD_DM_P_CloseMenuOnClick")]
        [LocalizedCategory("LC_Behavior")]
		public bool CloseMenuOnClick
        {
            get
            {
                return (bool)this.RunBot.GetValue("CloseMenuOnClick", true);
            }
            set
            {
                this.RunBot.SetValue("CloseMenuOnClick", value);
            }
        }

        #endregion //CloseMenuOnClick

		#region EnableExpandOnClick
		/// <summary>
		/// Indicates whether clicking a parent item expands its submenu.
		/// </summary>

		[DefaultValue( false )]
		[LocalizedDescription("LD_DM_P_EnableExpandOnClick")]
		[LocalizedCategory("LC_Behavior")]
		public bool EnableExpandOnClick
		{
			get
			{
				// Defaults to false, so a parent item's submenu does not expand on click unless
				// this is turned on.
				return (bool)this.RunBot.GetValue( DataMenuProps.EnableExpandOnClick, false );
			}
			set
			{
				this.RunBot.SetValue( DataMenuProps.EnableExpandOnClick, value );
			}
		}
		#endregion //EnableExpandOnClick

        #region SubMenuOpeningDelay

        /// <summary>
        /// Indicates the opening delay of a submenu in milliseconds.
        /// </summary>
        [DefaultValue(0)]
        [LocalizedDescription("LD_DM_P_SubMenuOpeningDelay")]
        [LocalizedCategory("LC_Appearance")]
        public int SubMenuOpeningDelay
        {
            get
            {
                // The value is stored as given with no range check; 0, the default, means no delay
                // before the submenu opens.
                return (int)this.RunBot.GetValue("SubMenuOpeningDelay",0);
            }
            set
            {
                this.RunBot.SetValue("SubMenuOpeningDelay", value);
            }
        }

        #endregion // SubMenuOpeningDelay

        #region SubMenuClosingDelay

        /// <summary>
        /// Indicates the closing delay of a submenu in milliseconds.
        /// </summary>
        [DefaultValue(0)]
        [LocalizedDescription("LD_DM_P_SubMenuClosingDelay")]
        [LocalizedCategory("LC_Appearance")]
        public int SubMenuClosingDelay
        {
            get
            {
                // Like the opening delay, there is no validation, and 0 closes with no delay.
                return (int)this.RunBot.GetValue("SubMenuClosingDelay", 0);
            }
            set
            {
                this.RunBot.SetValue("SubMenuClosingDelay", value);
            }
        }

        #endregion // SubMenuClosingDelay

		#endregion //Behavior

		#region Appearance
        #region AutoPostBackFlags 
		
        /// <summary>
        /// An object of type <see cref="Infragistics.Web.UI.NavigationControls.DataMenuAutoPostBackFlags"/> specifying the AutoPostBackFlags of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode( PersistenceMode.InnerProperty )]
        [LocalizedDescription("LD_DM_P_AutoPostBackFlags")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
        public DataMenuAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // Creates the flags lazily, with the current tracking state; assigning null
                // through the setter only means the next read builds a fresh, empty object.
                if ( this._autoPostBackFlags == null )
                {
                    this._autoPostBackFlags = new DataMenuAutoPostBackFlags( this.IsTrackingViewState );
                }
                return this._autoPostBackFlags;
            }
            set
            {
                this._autoPostBackFlags = value;
            }
        }
        #endregion //AutoPostBackFlags

		#endregion //Appearance
		#endregion //Public Properties

		#region Data Model
		#region ItemSettings

		/// <summary>
		/// Default node settings
		/// </summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_DM_P_itemSettings")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataMenuItemSettings ItemSettings
		{
			get
			{
				// There is no setter, so this lazily created instance is the only settings object
				// the menu ever holds.
				if ( _itemSettings == null )
				{
					this._itemSettings = new DataMenuItemSettings();
				}
				return this._itemSettings;
			}
		}
		#endregion ItemSettings

		#region GroupSettings

		/// <summary>
		/// Default folder settings
		/// </summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_DM_P_groupSettings")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))] 
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataMenuGroupSettings GroupSettings
		{
			get
			{
				if ( _groupSettings == null )
				{
					// Created on first access, the same way as ItemSettings; callers change this
					// instance rather than replace it.
					this._groupSettings = new DataMenuGroupSettings( string.Empty );
				}
				return this._groupSettings;
			}
		}
		#endregion GroupSettings
		#region Items

		/// <summary>
		/// The items of the menu.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[LocalizedDescription("LD_DM_P_Items")]
		[LocalizedCategory("LC_Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DataMenuItemCollection Items
		{
			get
			{
				// Relies on CreateItemsCollection returning DataMenuItemCollection; any other type
				// would make this property null.
				return base.Items as DataMenuItemCollection;
			}
		}
		#endregion Items

		#region SelectedItem
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public DataMenuItem SelectedItem
		{
			get
			{
				// The result is cached, so the tree is searched only when no selection is known.
				// ClearSelectedItem resets the cache so the next read searches again.
				if( _selectedItem == null )
				{
					this._selectedItem = this.FindSelectedRecursively( this.Items );
				}

				return this._selectedItem;
			}
			set
			{
				if ( null != value )
				{
					// Rejects an item that belongs to another menu, or whose full address contains
					// "-1", by throwing before any selection state changes.
					if ( ((WebDataMenu)value.NavControl) != this || value.FullAddress.Contains( "-1" ) )
					{
						throw new InvalidOperationException( SR.GetString("Ex_selectedItemNotInTree") );
					}
				}

				// Assigning the current item again does nothing, which avoids toggling its
				// Selected flag.
				if ( this._selectedItem == value )
				{
					return;
				}

				// Clears the old item's flag before storing the new one, so that after the swap
				// only the new item is marked as selected by this setter.
				if ( _selectedItem != null  && _selectedItem.Selected )
				{
					this._selectedItem.Selected = false;
				}

				this._selectedItem = value;

				// Setting Selected only when it is not already set avoids a redundant write if the
				// caller marked the item beforehand.
				if ( _selectedItem != null && !this._selectedItem.Selected )
				{
					this._selectedItem.Selected = true;
				}
			}
		}

		/// <summary>
		/// Depth-first search in collection order, returning the first item whose Selected is true.
		/// The children of a selected item are not searched. For example, if root item A is not
		/// selected but its child B is, and root item C is also selected, B is returned because A's
		/// subtree is searched before C.
		/// </summary>
		private DataMenuItem FindSelectedRecursively( DataMenuItemCollection collection )
		{
			DataMenuItem item = null;

			foreach( DataMenuItem child in collection )
			{
				if( child.Selected )
				{
					item = child;
					break;
				}
				else if ( child.Items != null && child.Items.Count > 0 )
				{
					// The result of the recursive call is checked just below, and a hit ends the
					// loop at this level as well.
					item = this.FindSelectedRecursively( child.Items );
				}

				if ( item != null )
				{
					break;
				}
			}

			return item;
		}

		internal void ClearSelectedItem()
		{
			// Unmarks the item before dropping the reference, so the tree is not left with a
			// Selected flag that SelectedItem would find again.
			if ( this._selectedItem != null && this._selectedItem.Selected )
			{
				this._selectedItem.Selected = false;
			}

			this._selectedItem = null;
		}

		#endregion

		#region Allitems
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList Allitems
		{
			get
			{
				// Returns the base AllItems list under a second name; both names give the same
				// ArrayList.
				return this.AllItems;
			}
		}
		#endregion //Allitems

        #endregion Data Model

		#region State

		#region RaisePostDataChangedEvent

		protected override void RaisePostDataChangedEvent()
		{
			// Rebinds first when view state is off anywhere up the parent chain or a bind is
			// pending, so the items exist before the RunBot applies posted client changes to them.
			if( !this.EnableViewStateInternal || this.RequiresDataBinding )
			{
				// Data bind since there is a problem with the datasourceid and the callback
				this.DataBind();
			}

			this.RunBot.HandleRaisePostDataChangedEvent();
		}

		#endregion RaisePostDataChangedEvent

		#region OnBubbleEvent
		
		/// <summary>
		/// Looks for the item behind a bubbled command from a template.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs e)
		{
			bool handled = false;

			// If it's a command, find the item which raised this command
			CommandEventArgs commandEventArgs = e as CommandEventArgs;

			if ( commandEventArgs != null )
			{
				DataMenuItem item = null;

				Control control = source as Control;
				// Starts at the source's parent and walks up to the nearest TemplateContainer. The
				// container's ID is resolved as an item address.
				control = control.Parent;

				// using button.CommandName and button.CommandArguments does not 
				// work because translated events translate before the commands are 
				// processed. That's why we need to do this search to the TemplateContainer
				while ( control != null )
				{
					if ( control is TemplateContainer  )
					{
						item = (DataMenuItem)this.ResolveItem( control.ID );
						break;
					}

					control = control.Parent;
				}
			}

			// handled is never set to true here, so the method returns false and ASP.NET keeps
			// bubbling the event to the parent controls.
			return handled;
		}
		#endregion OnBubbleEvent
		#endregion //State
		
		#region Events

		#region ItemClick

		/// <summary>
		/// Fires when an item is clicked
		/// </summary> 
		[LocalizedDescription("LD_DM_E_itemClick")]
		public event DataMenuItemEventHandler ItemClick
		{
			add
			{
				// Handlers live in the control's EventHandlerList under the ItemClickID constant,
				// and the same key is used to add, remove and raise.
				this.Events.AddHandler( ItemClickID, value );
			}
			remove
			{
				this.Events.RemoveHandler( ItemClickID, value );
			}
		}

		internal protected bool HasItemClick
		{
			get
			{
				// Lets callers find out whether any server-side ItemClick handler is attached
				// before doing work to build its arguments.
				return this.Events[ItemClickID] != null;
			}
		}
		internal protected virtual void OnItemClick( DataMenuItemEventArgs e )
		{
			// Takes the handler into a local once, so the null check and the invocation use the
			// same delegate.
			DataMenuItemEventHandler clickHandler = this.Events[ ItemClickID ] as DataMenuItemEventHandler;
			if ( clickHandler != null )
				clickHandler( this, e );
		}

		#endregion ItemClick

		#region ItemBound
		[LocalizedCategory("Data")]
		[LocalizedDescription("LD_DM_E_itemBound")]
		public event DataMenuItemEventHandler ItemBound
		{
			add
			{
				Events.AddHandler( itemBoundID, value );
			}
			remove
			{
				Events.RemoveHandler( itemBoundID, value );
			}
		}
		internal protected virtual void OnItemBound(DataMenuItemEventArgs e)
		{
			// Reads the list entry twice; the check skips the call when no handler is attached to
			// itemBoundID.
			if ( Events[ itemBoundID ] != null )
			((DataMenuItemEventHandler)Events[ itemBoundID ])( this, e );
		}

		#endregion //ItemBound

		#region ItemSelected
		
		/// <summary>
		/// Raised when an item is selected
		/// </summary>
		[LocalizedDescription("LD_DM_E_itemSelected")]
		public event DataMenuItemEventHandler ItemSelected
		{
			add
			{
				Events.AddHandler( itemSelectedID, value );
			}
			remove
			{
				Events.RemoveHandler( itemSelectedID, value );
			}
		}

		internal protected virtual void OnItemSelected(DataMenuItemEventArgs e)
		{
			// Same pattern as OnItemBound, keyed by itemSelectedID.
			if ( Events[ itemSelectedID ] != null )
			((DataMenuItemEventHandler)Events[ itemSelectedID ])( this, e );
		}
		

		#endregion //ItemSelected
		
		#endregion Events

		#region Private/Internal/Protected Members

		#region Member Variables
		/// <summary>
		/// Keys for the EventHandlerList, shared by each event's add, remove and raise code.
		/// </summary>
		private const string itemSelectedID = "itemSelected";
		private const string itemBoundID = "itemBound";		
		private const string ItemClickID = "ItemClick";

		private DataMenuItemSettings _itemSettings;
		private DataMenuGroupSettings _groupSettings;
		private DataMenuItem _selectedItem;			
		private DataMenuAutoPostBackFlags _autoPostBackFlags;

		/// <summary>
		/// Set to true only in CallbackCreated; while true, ClearDataItems leaves the item tree
		/// alone.
		/// </summary>
		private bool _isInsideCallback = false;
		/// <summary>
		/// Taken from the callback context's "type" entry, or else its "eventName" entry; it stays
		/// null outside a callback.
		/// </summary>
		private string _callbackType;
		/// <summary>
		/// Holds the selected item's address last saved or loaded through control state.
		/// </summary>
		private object _controlState;
		#endregion

		#region IsInsideCallback

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsInsideCallback
		{
			get
			{
				return this._isInsideCallback;
			}
		}

		#endregion //IsInsideCallback

		#region CallbackType

		protected internal string CallbackType
		{
			get
			{
				return this._callbackType;
			}
		}

		#endregion //CallbackType

		#region EnableViewStateInternal

		internal bool EnableViewStateInternal
		{
			get
			{
				// Walks from this control up to the root. For example, if the page sets
				// EnableViewState to false, the result is false even when this menu's own flag is
				// true.
				for ( Control control = this; control != null; control = control.Parent )
				{
					if ( !control.EnableViewState )
						return false;
				}

				return true;
			}
		}

		#endregion //EnableViewStateInternal

		#region CallbackCreated

		/// <summary>
		/// First half of a client callback. It changes the server-side item tree and stores the
		/// results in the callback context, where CallbackRender reads them.
		/// </summary>
		protected override void CallbackCreated(CallbackObject callbackObject)
		{
			// Set before any change, so any data rebind during the callback keeps the items that
			// were added on the client.
			_isInsideCallback = true;
			string nodeAddress = string.Empty;
			string activeNodeAddress = string.Empty;
			string selectedNodeAddress = string.Empty;

			if ( callbackObject.Context.ContainsKey( "type" ) )
				_callbackType = (string)callbackObject.Context["type"];
			else if ( callbackObject.Context.ContainsKey( "eventName" ) )
				_callbackType = (string)callbackObject.Context["eventName"];

			switch ( CallbackType )
			{
				case "add":
				{
					// Adding is skipped for data-bound menus; the context then has no "serverAdd"
					// entry, and CallbackRender renders nothing for the add.
					if ( this.IsBoundUsingDataSourceID || this.DataSource != null )
						return;

					string text = (string)callbackObject.Context["text"];
					DataMenuItem parentNode = null;

					if ( callbackObject.Context.ContainsKey( "address" ) )
					{
                        string address = (string)callbackObject.Context["address"];
						if ( !String.IsNullOrEmpty(address) )
						{
							parentNode = (DataMenuItem)ResolveItem( address );
						}
					}

					DataMenuItem newNode;

					// An empty or absent address leaves parentNode null, so the new item goes into
					// the root Items collection.
					if ( parentNode != null )
					{
						newNode = parentNode.Items.Add( text );
					}
					else
					{
						newNode = this.Items.Add( text );
					}

					// we don't need the settings as they are serialized in the context
					callbackObject.Context["serverAdd"] = newNode;
                    callbackObject.Context["parentItem"] = parentNode;
				}
					break;
				case "remove":
				{
					nodeAddress = (string)callbackObject.Context["address"];
					DataMenuItem node = (DataMenuItem)ResolveItem( nodeAddress );
                    DataMenuItem activeNode = null;
                    DataMenuItem selectedNode = null;
					
					// The active and selected items are resolved before the removal, while their
					// addresses still match the tree the client sent.
					if ( callbackObject.Context.ContainsKey( "activeItemAddress" ) )
					{
						activeNodeAddress = (string)callbackObject.Context[ "activeItemAddress" ];
						activeNode = (DataMenuItem)ResolveItem( activeNodeAddress );
					}

					if ( callbackObject.Context.ContainsKey( "selectedItemAddress" ) )
					{
						selectedNodeAddress = (string)callbackObject.Context[ "selectedItemAddress" ];
						selectedNode = (DataMenuItem)ResolveItem( selectedNodeAddress );
					}

					// The parent is read before Remove, so it is still known when the remaining
					// children are rendered again.
					DataMenuItem parentNode = node.ParentItem;
					node.Remove();

					// we don't need the settings as they are serialized in the context
					callbackObject.Context["serverRemove"] = node;
					// Rewrites the context addresses with FullAddress read after the removal, so
					// the client gets the addresses as they are in the changed tree.
					if ( activeNode != null )
						callbackObject.Context["activeItemAddress"] = activeNode.FullAddress;

					if ( selectedNode != null )
						callbackObject.Context["selectedItemAddress"] = selectedNode.FullAddress;

					// A removed root item has no parent, so the menu itself is stored and
					// CallbackRender redraws the whole root container.
					if ( parentNode != null )
						callbackObject.Context["parentItem"] = parentNode;
					else
						callbackObject.Context["menu"] = this;
				}
					break;
			}
		}
		#endregion //CallbackCreated

		#region CallbackRender

		/// <summary>
		/// Second half of a callback. ReturnList gets the RunBot client state first, and then the
		/// re-rendered HTML for an add or remove.
		/// </summary>
		protected override void CallbackRender(CallbackObject callbackObject)
		{
			DataMenuItem parentItem = null;

			StringWriter sw = new StringWriter();
			HtmlTextWriter writer2 = new HtmlTextWriter( sw );
			// Sets up the RunBot attributes and points the renderer at writer2 before any client
			// state or HTML is written.
			this.RunBot.InitializeXAttributes();
			((DataMenuRenderer)this.Renderer).Initialize( writer2 );

			// 5000 is only an initial capacity; the builder grows if the client state is larger.
			StringBuilder sb2 = new StringBuilder( 5000 );
			((IClientState)this.RunBot).WriteClientState( sb2 );
			callbackObject.ReturnList.Add( sb2.ToString() );

			switch ( CallbackType )
			{
				case "add":
				{
					DataMenuItem serverNode = (DataMenuItem)callbackObject.Context["serverAdd"];
					parentItem = callbackObject.Context["parentItem"] as DataMenuItem;

					DataMenuItem lastModifiedItem = serverNode;
					// When the item was added under a parent, the parent is rendered so its
					// submenu includes the new child; a root add renders only the new item.
					if ( parentItem != null )
						lastModifiedItem = parentItem;

					if ( serverNode != null )
					{
						(this.Renderer as DataMenuRenderer).RenderItem( lastModifiedItem, null, writer2, false );

						callbackObject.ReturnList.Add( sw.ToString() );
					}
				}
					break;
				case "remove":
				{
					parentItem = callbackObject.Context.ContainsKey("parentItem") 
						? callbackObject.Context["parentItem"] as DataMenuItem : null;

					WebDataMenu menu = callbackObject.Context.ContainsKey( "menu" ) 
						? callbackObject.Context["menu"] as WebDataMenu : null;

					// For removes, the parent item (or the whole menu) is rendered again with its remaining children
					if ( parentItem != null )
					{
						(this.Renderer as DataMenuRenderer).RenderItem( parentItem, null, writer2, false );
					}
					else if ( menu != null )
					{
						(this.Renderer as DataMenuRenderer).RenderContainer( menu.Items, writer2 );
					}

					callbackObject.ReturnList.Add( sw.ToString() );
				}
					break;

			}

		}
		#endregion //CallbackRender

		#region ControlState

		protected internal object ControlState
		{
			get
			{
				return this._controlState;
			}
		}
		#endregion ControlState

		#region LoadControlState

		/// <summary>
		/// The saved state is the selected item's full address string; an empty string restores no
		/// selection.
		/// </summary>
		protected override void LoadControlState(object savedState)
		{
			this._controlState = savedState;

			string activeNodeAddress = (string)this._controlState;

			if ( !String.IsNullOrEmpty(activeNodeAddress) )
				this.SelectedItem = this.ResolveItem( activeNodeAddress ) as DataMenuItem;
		}
		#endregion LoadControlState

		#region SaveControlState

		protected override object SaveControlState()
		{
			// Starts from an empty string, so a menu with no selection, or one whose address
			// contains "-1", saves an empty value that LoadControlState ignores.
			_controlState = string.Empty;

			if ( this.SelectedItem != null && !this.SelectedItem.FullAddress.Contains( "-1" ) )
				_controlState = this.SelectedItem.FullAddress;

			return this._controlState;
		}

		#endregion SaveControlState

		#region RaisePostBackEvent
		void IPostBackEventHandler.RaisePostBackEvent(string s)
		{
			DataMenuItemEventArgs itemEvent = null;

			// A null argument means the click arrived through posted client state: the first
			// Clicked entry in the RunBot's event list supplies the arguments.
			if( s == null )
			{
				foreach( Pair pair in this.RunBot.EventList )
				{
					if( pair.First is DataMenuItemProps && (DataMenuItemProps)pair.First == DataMenuItemProps.Clicked )
					{
						itemEvent = pair.Second as DataMenuItemEventArgs;
						break;
					}
				}
			}
			else
			{
				// The argument is split on colons. For example, "ItemClick:addr" gives
				// ["ItemClick", "addr"], and "addr" is resolved as an item address. With
				// "ItemClick:a:b", only "a" is used.
				string[] index = s.Split( ':' );
				if ( index.Length < 2 )
					return;

				DataMenuItem item = this.ResolveItem( index[1] ) as DataMenuItem;
				// Only an argument that starts with the ItemClick key produces a click; any other
				// prefix is ignored.
				if ( s.StartsWith(ItemClickID) )
					itemEvent = new DataMenuItemEventArgs( item );
			}

			// want to call this because multiple levels of control may have posted back
			// we only really care about leaf level clicks.

			if ( itemEvent != null )
				this.OnItemClick( itemEvent );

		}
		#endregion RaisePostBackEvent

		#endregion

		#region Interface Implementation

		#region IEnableTemplatedValueObject
		/// <summary>
		/// Returning true turns on the base class's optimized collection state handling for this
		/// control.
		/// </summary>
		protected internal override bool IsOptimizeCollectionsStateSupported
		{
			get
			{
				return true;
			}
		}
		#endregion //IEnableTemplatedValueObject

		#endregion
	}

	#endregion //WebDataMenu
}
