using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Principal;
using System.Security.Permissions;
using Infragistics.Web.UI.Framework;

using System.Collections;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.NavigationControls
{
	[System.Web.UI.PersistChildren(false)]
	[System.Web.UI.ParseChildren(true)]
	[System.ComponentModel.Designer("Infragistics.Web.UI.Design.DataMenuDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[System.Web.UI.ToolboxData("<{0}:WebDataMenu runat=\"server\" ></{0}:WebDataMenu>")]
	[System.ComponentModel.LicenseProvider(typeof(UltraLicenseProvider))]
	[UltraLicense("WebDataMenu")]

	public class WebDataMenu : NavControl, IPostBackEventHandler, INamingContainer
	{
		#region Member Variables 

		/// <summary>
		/// These keys index the control's Events list; RaisePostBackEvent also requires the posted
		/// argument to start with ItemClickID, so changing that string changes which posts count as
		/// clicks.
		/// </summary>
		private const String itemSelectedID = "itemSelected";
		private const String itemBoundID = "itemBound";
		private const String ItemClickID = "ItemClick";

		// viewstate properties  
		private DataMenuItemSettings _itemSettings = null;
		private DataMenuGroupSettings _groupSettings = null;

		private DataMenuItem _selectedItem = null;
		// /viewstate properties  

		private bool _isInsideCallback = false; 
		private string _callbackItemAddress; 
		private string _callbackType; 
		private object _controlState;

		#endregion //Member Variables 

		#region Constructor 

		public WebDataMenu()
		{
			// Reading Items here forces the base class to create the item collection, through
			// CreateItemsCollection, before markup parsing or binding adds anything to it.
			DataMenuItemCollection items = this.Items;
			this._selectedItem = null;
		}

		#endregion //Constructor 

		#region Base class overrides


		/// <summary>
		/// Every level of the hierarchy gets a DataMenuItemCollection, so the Items property's cast
		/// from base.Items never yields null.
		/// </summary>
		protected internal override HierarchicalObjectCollection CreateItemsCollection( HierarchicalUIObject item )
		{
			return new DataMenuItemCollection();
		}

		#endregion //Base class overrides



		#region Methods

		protected internal override HierarchicalUIObject CreateItem()
		{
			return new DataMenuItem( this );
		}

		internal HierarchicalUIObject CallCreateItem()
		{
			return this.CreateItem();
		}


		/// <summary>
		/// Gets renderer responsible for rendering the control
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		protected override RendererBase CreateRenderer()
		{
			return new DataMenuRenderer();
		}

		//Creates a control specific run bot.
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable ( false )
		]
		protected override RunBot CreateRunBot ()
		{
			return new DataMenuBot(this);
		}


		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable ( false )
		]
		protected override DataBindingManager CreateDataBindingManager( System.Web.UI.WebControls.WebControl control)
		{
			return new DataMenuBindingManager (control);
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable ( false )
		]
		protected internal new DataMenuBindingManager DataBindingManager
		{
			get
			{
				return base.DataBindingManager as DataMenuBindingManager;
			}
		}

		protected override void ClearDataItems()
		{
			// During a callback the items rebuilt from state must survive, because add, remove and
			// event requests resolve them by address; clearing would leave ResolveItem with
			// nothing to find.
			if(!this._isInsideCallback)
			{
				this.Items.Clear();
			}
		}

		protected override System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			// The empty string is passed as the sort expression, so no sorting is requested from
			// the data source.
			return new System.Web.UI.DataSourceSelectArguments("");
		}

		#endregion //Methods

		#region Public Properties 

		/// <summary>
		/// (Property)  Returns true if the nodes should be expanded if they are clicked.
		/// </summary>
		[ DefaultValue(false) ]
		[ LocalizedCategory("LC_Behavior") ]
		[ LocalizedDescription("LD_DM_P_EnableExpandOnClick") ]
		public bool EnableExpandOnClick
		{
			get
			{
				// Slot 3 of the run bot holds this flag and slot 4 holds IsContextMenu; the two
				// numbers must stay distinct and stay in step with the client side.
				return (bool)this.RunBot.GetValue( 3, false );
			}
			set
			{
				this.RunBot.SetValue( 3, value );
			}
		}

		/// <summary>
		/// (Property)  Returns true if the control is a context menu.
		/// </summary>
		[ LocalizedCategory("LC_Behavior") ]
		[ DefaultValue(false) ]
		[Browsable(true),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[ LocalizedDescription("LD_DM_P_IsContextMenu") ]
		public bool IsContextMenu
		{
			get
			{
				return (bool)this.RunBot.GetValue( 4, false );
			}
			set
			{
				this.RunBot.SetValue( 4, value );
			}
		}

		/// <summary>
		/// (Property) Gets or sets the selected item
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataMenuItem SelectedItem
		{
			get
			{
				return this._selectedItem;
			}
			set
			{
				// Only items owned by this menu may be selected, and null clears the selection.
				if ( value != null && value.NavControl != this )
					throw new InvalidOperationException(Infragistics.Web.UI.Framework.SR.GetString("Ex_selectedItemNotInTree"));

				// Assigning the current item again is a no-op, so the item's Selected flag is not
				// toggled needlessly.
				if ( this._selectedItem == value )
					return;

				// At most one item is selected at a time: the old item is cleared before the new
				// one is marked.
				if ( this._selectedItem != null )
					this._selectedItem.Selected = false;

				this._selectedItem = value;

				// set the selected field on the item to true
				if ( this._selectedItem != null )
					this._selectedItem.Selected = true;
			}
		}

		/// <summary>
		/// (Property) Gets the settings for action of actual item in menu.
		/// </summary>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		LocalizedCategory("LC_Behavior"), 
		LocalizedDescription("LD_DM_P_itemSettings") 
		]
		public DataMenuItemSettings ItemSettings
		{
			get
			{
				if ( _itemSettings == null )
					_itemSettings = new DataMenuItemSettings();

				return _itemSettings;
			}
		}



		/// <summary>
		/// (Property) Gets the settings for actual item in menu.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)),
		LocalizedCategory("LC_Behavior"), 
		LocalizedDescription("LD_DM_P_groupSettings") 
		]
		public DataMenuGroupSettings GroupSettings
		{
			get
			{
				if ( _groupSettings == null )
					_groupSettings = new DataMenuGroupSettings( String.Empty );

				return _groupSettings;
			}
		}

		#endregion //Public Properties 

		#region Collections 

		/// <summary>
		/// (Property)  Gets the Items collection.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_DM_P_Items")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Editor("Infragistics.Web.UI.Design.HierarchicalCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataMenuItemCollection Items 
		{ 
			get 
			{ 
				return base.Items as DataMenuItemCollection;
			} 
		} 

		/// <summary>
		/// Returns all the items in a  collection
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.ArrayList Allitems 
		{ 
			get 
			{ 
				return this.AllItems;
			} 
		} 

		#endregion //Collections 

		#region Events 

		#region Overrides

		/// <summary>
		/// Determines if any custom post data processing needs to occur
		/// </summary>
		protected override void RaisePostDataChangedEvent()
		{
			// only data bind if we need to since we may not need the items
			if ( (this.EnableViewStateInternal == false) || this.RequiresDataBinding )
			{
				// Items are rebuilt only when nothing persisted them, that is when view state is
				// off somewhere up the parent chain or binding is pending, before the run bot
				// processes the posted client state that refers to them.
				this.DataBind();
			}
			this.RunBot.HandleRaisePostDataChangedEvent();
		}

		/// <summary>
		/// Overridden to handles raising events for templates bubbling up
		/// </summary>
		/// <param name="source">Source of the event.</param>
		/// <param name="e">Event being bubbled</param>
		/// <returns>True if the event should be cancelled (not bubbled further)</returns>
		protected override bool OnBubbleEvent(object source, System.EventArgs e)
		{
			if (e is System.Web.UI.WebControls.CommandEventArgs )
			{
				DataMenuItem item = null;
				Control control = source as Control;
				// The source is assumed to be a Control; any other source throws a
				// NullReferenceException here.
				control = control.Parent;

				// Walks up to the nearest TemplateContainer, whose ID is resolved as an item
				// address. The item found is not used, and the method always returns false, so
				// bubbling continues.
				while ( control != null )
				{
					if ( control is TemplateContainer )
					{
						item = (DataMenuItem)this.ResolveItem( control.ID );
						if ( item == null )
							break;
						break;
					}
					control = control.Parent;
				}
			}

			return false;
		}

		#endregion Overrides 

		#region ItemSelected 

		/// <summary>
		/// (Event) Occurs right before the selected node is actually changed on the client.
		/// </summary>
		[LocalizedDescription("LD_DM_E_itemSelected")]
		public event DataMenuItemEventHandler ItemSelected
		{
			add
			{
				this.Events.AddHandler( itemSelectedID, value );
			}
			remove
			{
				this.Events.RemoveHandler( itemSelectedID, value );
			}
		}

		protected internal virtual void OnItemSelected( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler handler = this.Events[itemSelectedID] as DataMenuItemEventHandler;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		#endregion ItemSelected 

		#region ItemBound 

		/// <summary>
		/// (Event) Occurs after a DataMenuItem is databound.
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("LD_DM_E_itemBound") ]
		public event DataMenuItemEventHandler ItemBound
		{
			add
			{
				this.Events.AddHandler( itemBoundID, value );
			}
			remove
			{
				this.Events.RemoveHandler( itemBoundID, value );
			}
		}

		protected internal virtual void OnItemBound( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler handler = this.Events[itemBoundID] as DataMenuItemEventHandler;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		#endregion ItemBound 

		#region ItemClick 

		/// <summary>
		/// (Event) Occurs when an item is clicked on the client.
		/// </summary>
		[LocalizedDescription("LD_DM_E_itemClick")]
		public event DataMenuItemEventHandler ItemClick
		{
			add
			{
				this.Events.AddHandler( ItemClickID, value );
			}
			remove
			{
				this.Events.RemoveHandler( ItemClickID, value );
			}
		}

		protected internal bool HasItemClick
		{
			get
			{
				// True when at least one ItemClick handler is attached.
				return this.Events[ItemClickID] != null;
			}
		}

		protected internal virtual void OnItemClick( DataMenuItemEventArgs e )
		{
			DataMenuItemEventHandler handler = this.Events[ItemClickID] as DataMenuItemEventHandler;
			if ( handler != null )
			{
				handler( this, e );
			}
		}

		#endregion ItemClick 

		#endregion Events 

		#region Client Events 

		#region ClientEvents 

		/// <summary>
		/// (Property) Specifies the script to run for various
		/// client-side events.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_DM_P_ClientEvents")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public virtual DataMenuClientEvents ClientEvents
		{
			get
			{
				return (DataMenuClientEvents)this.GetClientEventsObject();
			}
		}

		/// <summary>
		/// Creates the ClientEvents property object.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents( )
		{
			return new DataMenuClientEvents( this, this.IsTrackingViewState );
		}

		/// <summary>
		/// This is used by the designer serialization.
		/// </summary>
		/// <returns></returns>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeClientEvents( )
		{
			return ! this.ClientEvents.IsEmpty;
		}

		#endregion //ClientEvents

		#endregion //ClientProperties

		#region Callback 

		/// <summary>
		/// Returns a flag indicating if the current request being processed is a callback request
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable ( false ) ]
		public bool IsInsideCallback
		{
			get
			{ 
				return this._isInsideCallback; 
			}
		}

		/// <summary>
		/// (Property) Returns callback item ID
		/// </summary>
		protected internal string CallbackitemAddress
		{
			get { return this._callbackItemAddress; }
		}

		/// <summary>
		/// (Property) Returns callback type
		/// </summary>
		protected internal string CallbackType
		{
			get { return this._callbackType; }
		}

		internal bool EnableViewStateInternal
		{
			get
			{
				Control control = this;
				// View state counts as enabled only when this control and every ancestor have
				// EnableViewState set; a single disabled parent turns it off.
				while ( control != null )
				{
					if ( !control.EnableViewState )
						return false;

					control = control.Parent;
				}

				return true;
			}
		}

		/// <summary>
		/// Determined if we are inside a callback request.
		/// </summary>
		protected override void CallbackCreated(CallbackObject callbackObject)
		{
			// Set first so that ClearDataItems keeps the restored items if binding happens while
			// this request is handled.
			_isInsideCallback = true;
			String id = String.Empty;
			String _itemAddress = String.Empty;

			if(callbackObject.Context.ContainsKey("type"))
			{
				this._callbackType = (String)callbackObject.Context["type"];
			}

			// An eventName in the context overrides any type given, so the request is treated as a
			// click event.
			if(callbackObject.Context.ContainsKey("eventName"))
			{
				this._callbackType = "event";
			}

			DataMenuItem parent = null;
			switch (this._callbackType)
			{
				case "add":
					// Items cannot be added through a callback when the menu is bound to data,
					// since binding rebuilds them; the add is skipped and nothing is rendered.
					if ( this.IsBoundUsingDataSourceID || this.DataSource != null )
						break;
					this._callbackItemAddress = (string)callbackObject.Context["address"]; 

					string itext = (String)callbackObject.Context["text"];
					DataMenuItem newItem;
					// An empty or missing address adds the item at the root; otherwise the address
					// must resolve to an existing item, or parent is null and the Add call throws.
					if(!String.IsNullOrEmpty( this._callbackItemAddress ))
					{
						parent = (DataMenuItem)this.ResolveItem(this._callbackItemAddress);
						newItem = parent.Items.Add( itext );
					}
					else
					{
						newItem = this.Items.Add(itext);	
					}
					callbackObject.Context["serverAdd"] = newItem;

					// store the parent item in the context so we can re-render
					// just that subtree
					callbackObject.Context["parentItem"] = parent;

					break;
				case "remove":
					_itemAddress = (string)callbackObject.Context["address"]; 
					// The address must resolve to an item; a missing one makes the ParentItem
					// access throw.
					DataMenuItem item = (DataMenuItem)this.ResolveItem(_itemAddress);
					parent = item.ParentItem;
					item.Remove();
					callbackObject.Context["serverRemove"] = item;

					// A removed root item has no parent, so the whole menu is flagged for
					// rendering instead.
					if ( parent != null )
						callbackObject.Context["parentItem"] = parent;
					else
						callbackObject.Context["menu"] = this;

					break;
				case "event": 
					id = (string)callbackObject.Context["props1"]; 

					// Try and find the item.
					DataMenuItem clickedItem = (DataMenuItem)this.ResolveItem(id);
					DataMenuItemEventArgs clickedItemArgs = new DataMenuItemEventArgs( clickedItem );

					// ClientProperties events
					this.RunBot.EventList.Add( new System.Web.UI.Pair(DataMenuItemProps.Clicked, clickedItemArgs) );
					break;
			}
		}

		/// <summary>
		/// Renders the appropriate data from the server control.
		/// </summary>
		protected override void CallbackRender(CallbackObject callbackObject)
		{
			DataMenuItem parent = null;
            System.IO.StringWriter strWriter = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter newWriter = new System.Web.UI.HtmlTextWriter(strWriter);
			// The renderer writes into a private string writer so the markup can be returned as a
			// callback result instead of going to the page.
			this.RunBot.InitializeXAttributes();
			((DataMenuRenderer)this.Renderer).Initialize(newWriter);

			switch (this._callbackType)
			{
				case "add":
					// Get the newly add item. It will be there if the user cancelled
					// the event if the itemAdding.
					DataMenuItem newItem = (DataMenuItem)callbackObject.Context["serverAdd"];
					parent = callbackObject.Context["parentItem"] as DataMenuItem;

					// render just the subtree or the menu depending upon whether the
					// parentItem context variable is set or not.
					//
					DataMenuItem treeToRender = newItem;
					// When the new item has a parent, the parent's whole subtree is rendered so
					// the client can replace it in one piece.
					if ( parent != null )
						treeToRender = parent;

                    if (newItem != null)
                    {
                        ((DataMenuRenderer)this.Renderer).RenderItem(treeToRender, null, newWriter, false);
                        callbackObject.ReturnList.Add(strWriter.ToString());
                        ((IClientState)newItem).SaveClientProperties();
                        String clientPropertiesArray = ((IClientState)newItem).GetClientPropertiesArray();
                        // Each client state entry is sent as the item's address followed by its
                        // property array, so the client can match properties to the item; for
                        // example "['0.1',[...]]".
                        callbackObject.ReturnList.Add("['" + newItem.FullAddress + "'," + clientPropertiesArray + "]");
                    }
					break;
				case "remove":
					// Get the item to remove.
					parent = callbackObject.Context.ContainsKey( "parentItem" )
							 ? callbackObject.Context["parentItem"] as DataMenuItem : null;
					WebDataMenu menu = callbackObject.Context.ContainsKey( "menu" )
						   ? callbackObject.Context["menu"] as WebDataMenu : null;
					string type = "item";

					if ( parent != null )
					{
						((DataMenuRenderer)this.Renderer).RenderItem(parent, null, newWriter, false);
					}
					else if ( menu != null )
					{
						( (DataMenuRenderer)this.Renderer ).Renderitems( menu.Items, newWriter );
						// The second result tells the client whether to replace one item's subtree
						// or all root items.
						type = "menu";
					}

					callbackObject.ReturnList.Add(strWriter.ToString());
					callbackObject.ReturnList.Add( type );

					// After a removal the remaining items' addresses can shift, so the state of
					// every item is sent, not only the changed subtree.
					for (int i = 0; i < this.Allitems.Count; i++)
					{
						((IClientState)this.Allitems[i]).SaveClientProperties();
						String clientPropertiesArray = ((IClientState)this.Allitems[i]).GetClientPropertiesArray();
						callbackObject.ReturnList.Add("['" + ((DataMenuItem)this.Allitems[i]).FullAddress + "'," + clientPropertiesArray + "]");
					}

					break;
			}
		}

		internal protected Object ControlState
		{
			get
			{
				return this._controlState;
			}
		}

		#endregion //Callback

		#region ViewState 

		protected override Object SaveControlState()
		{
			System.Collections.Generic.List<System.Web.UI.Pair> equalityList;
			String selectedItemAdress = null;
			// With view state off, the state loaded by LoadControlState is reused and its list
			// kept; otherwise a new pair is created each time.
			if ( !this.EnableViewStateInternal && this._controlState != null )
			{
				equalityList = (System.Collections.Generic.List<System.Web.UI.Pair>)( (Pair)this._controlState ).First;
				selectedItemAdress = (String)( (Pair)this._controlState ).Second;
			}
			else
			{
				equalityList = new System.Collections.Generic.List<System.Web.UI.Pair>( );
				this._controlState = new Pair( equalityList, selectedItemAdress );
			}

			foreach ( DataMenuItem item in this.Allitems )
			{
				// Any item marked Selected takes over the selection; if several are marked, the
				// last one in Allitems wins.
				if ( item.Selected && this.SelectedItem != item )
				{
					this.SelectedItem = item; 
				}
			}

			// The selected item's address is stored in the pair returned below.
			if ( this.SelectedItem != null )
				( (Pair)this._controlState ).Second = this.SelectedItem.FullAddress;

			return this._controlState;
		} 

		/// <summary>
		/// Performs the loading of viewstate.
		/// </summary>
		protected override void LoadControlState(object savedState)
		{
			this._controlState = savedState;
		}

		#endregion //ViewState 


		#region IPostBackEventHandler Members

		void IPostBackEventHandler.RaisePostBackEvent(string s)
		{
			// Get the selected id and fire the appropriate
			// event.
			//
			String[] eventProps = s.Split(':');
			// if there are less then 2 elements then just return
			if ( eventProps.Length < 2 )
				return;
			// The argument is colon-separated and its second part is the item address, for example
			// "ItemClick:0.2".
			DataMenuItem clickedItem = (DataMenuItem)this.ResolveItem( eventProps[1] );
			DataMenuItemEventArgs e = new DataMenuItemEventArgs( clickedItem );

			// See if its the itemClick.
			//
			if(s.StartsWith(ItemClickID) )
				this.RunBot.EventList.Add( new System.Web.UI.Pair(DataMenuItemProps.Clicked, e) );
		}

		#endregion
	}
	internal class WebDataTreeAssemblyRef
	{
		internal const string WebDataTree = "Infragistics.Web.UI.NavigationControls.WebDataTree.js.igWebDataTree.js";
		internal const string WebDataTreeNode = "Infragistics.Web.UI.NavigationControls.WebDataTree.js.igWebDataTreeNode.js";
		internal const string WebDataTree_release = "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf.igWebDataTree.js";
		internal const string WebDataTreeNode_release = "Infragistics.Web.UI.NavigationControls.WebDataTree.js_obf.igWebDataTreeNode.js";
	}
}
