namespace Infragistics.Web.UI.NavigationControls
{
	using System;
	using System.Globalization;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing.Design;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.Data;

	#region NavControl ABC
	/// <summary>Abstract base class for a control based on the NavItem object</summary>
	public abstract class NavControl : Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain
	{
		// CONSTANTS ////////////////////////////////////
		private const string ITEMBOUND = "Item";


		// MEMBERS ///////////
		bool _initCalled = false;
		NavItemCollection _items;
		ItemTemplateCollection _templates = null;
		ITemplate _itemTemplate = null;


		#region Methods

		#region Overrides

		/// <summary>
		/// Sets every item's back-reference to this control, and wires the child collections to
		/// their parent item, before the base init runs. Because AllItems walks the whole tree,
		/// items declared in markup at any depth get their references here.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Render checks this flag so that design-time rendering, which can reach Render
			// without OnInit having run, wires the item references only once.
			_initCalled = true;
			foreach (NavItem i in this.AllItems)
			{
				i.NavControl = this;
				if (i.HasChildren)
				{
					i.InnerItems.InitializeReferences(this, i);
				}
			}			
			base.OnInit(e);
			// Control state is requested on every init, so control state is saved and restored
			// even when view state is turned off for the page.
			this.Page.RegisterRequiresControlState(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (DesignMode && !_initCalled)
			{
				// A null EventArgs is passed through to base.OnInit. The design surface is the
				// only place this path runs.
				this.OnInit(null);
			}

			base.Render(writer);
		}
		#endregion Overrides

		#endregion Methods


		#region Properties

		#region Internal

		[Browsable(false)]
		internal protected NavItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					HierarchicalUIObject rootItem = this.RootItem;
					// The root item's inner collection is taken as a NavItemCollection and cached.
					// If the root item ever holds some other collection type, the cast yields null
					// and the next line throws.
					_items = this.RootItem.InnerItems as NavItemCollection;
					_items.InitializeReferences(this, rootItem);
				}
				return _items;
			}
		}

		/// <summary>
		/// Gets us all the itmes in the hierarchy...
		/// </summary>
		internal protected ArrayList AllItems
		{
			get
			{
				ArrayList itemList = new ArrayList();
				// A new flat list is built on every access, in depth-first pre-order: a parent
				// comes before its children. Callers that read it often pay for the whole walk
				// each time.
				this.AllItemsHelper(itemList, Items);
				return itemList;
			}
		}

		private void AllItemsHelper(ArrayList itemList, HierarchicalObjectCollection items)
		{
			foreach (NavItem item in items)
			{
				itemList.Add(item);
				if (item.HasChildren)
				{
					this.AllItemsHelper(itemList, item.InnerItems);
				}
			}
		}
		#endregion Internal

		#endregion Properties


		#region Protected

		#region Methods
		protected override void ClearDataItems()
		{
			// Only the top-level collection is cleared. Child items go with their parents.
			Items.Clear();
		}
		#endregion Methods

		#region ITemplatable
		[
		    Browsable(false),
            PersistenceMode(PersistenceMode.InnerProperty), 
		    LocalizedDescription("LD_P_Templates")
		]
		public ItemTemplateCollection Templates
        {
			get
			{
				if (_templates == null)
				{
					_templates = new ItemTemplateCollection(this);
				}
				return _templates;
			}
		}

		public ItemTemplate FindTemplateById(string templateId)
		{
			// Comparison is ordinal and case-sensitive. The first template with a matching ID
			// wins, so duplicate IDs shadow the later entries.
			foreach (ItemTemplate it in Templates)
			{
				if (it.TemplateID == templateId)
				{
					return it;
				}
			}
			return null;
		}

		public override void EnsureTemplates()
		{
			this.InstantiateTemplates(this.Items);
		}
		#endregion ITemplatable

		#region ITemplatableContainer

		// infrastructure methods / properties
		protected internal void InstantiateTemplates(HierarchicalObjectCollection items)
		{
			foreach (NavItem item in items)
			{
				this.InstantiateTemplate(item);

				if (item.HasChildren)
				{
					this.InstantiateTemplates(item.InnerItems);
				}
			}
		}

		/// <summary>
		/// Clears the templates associated with all the items in the collection
		/// </summary>
		public override void ClearTemplates()
		{
			this.ClearTemplates((HierarchicalObjectCollection)this.Items);
		}

		protected internal void ClearTemplates(HierarchicalObjectCollection items)
		{
			foreach (NavItem item in items)
			{
				item.ClearTemplate();

				if (item.HasChildren)
				{
					ClearTemplates(item.InnerItems);
				}
			}
		}

		[
			Browsable(false),
			TemplateContainer(typeof(TemplateContainer)),
			PersistenceMode(PersistenceMode.InnerProperty), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			Bindable(false)
		]
		public virtual ITemplate ItemTemplate
		{
			get
			{
				return _itemTemplate;
			}
			set
			{
				_itemTemplate = value;
			}
		}
		#endregion ITemplatableContainer


		/// <summary>
		/// Picks one template per item, in this order of priority: a template already instantiated
		/// on the item (nothing is done), the item's own Template, a named template from Templates,
		/// and then the control-wide ItemTemplate. An item with none of these is left as is.
		/// </summary>
		protected internal virtual void InstantiateTemplate(NavItem item)
		{
			ITemplate tempTemplate = null;

			if (item.HasTemplate)
			{
				return;
			}
			else if (item.Template != null)
			{
				tempTemplate = item.Template;
			}
			else if (item.TemplateId != string.Empty)
			{
				ItemTemplate itemTemplate = FindTemplateById(item.TemplateId);
				if (itemTemplate == null)
				{
					// With no HTTP context, for example on the design surface, a missing named
					// template is ignored instead of raising.
					if (HttpContext.Current == null)
						return;

					throw new Exception("Template not found: " + item.TemplateId);
				}
				tempTemplate = itemTemplate.Template;
			}
			else if (this.ItemTemplate != null)
			{
				tempTemplate = this.ItemTemplate;
			}

			if (tempTemplate != null)
			{
				RunBot.InstantiateTemplate(item, tempTemplate);

				if (item.TemplateContainer != null)
				{
					// The new container is data-bound straight away, so binding expressions inside
					// the template resolve against the item without an explicit DataBind call.
					item.TemplateContainer.DataBind();
				}
			}
		}

		protected override object SaveViewState()
		{
			// The saved state is a list of exactly three entries: base state, the item tree, and
			// the binding manager. LoadViewState depends on this order and count.
			ArrayList objects = new ArrayList();

			objects.Add(base.SaveViewState());
			objects.Add(((IStateManager)Items).SaveViewState());
			objects.Add(((IStateManager)this.DataBindingManager).SaveViewState());
			
			return objects;
		}

		protected override void LoadViewState(object savedState)
		{
			ArrayList objects = savedState as ArrayList;
			// Any state that is not a three-entry list is ignored entirely, so state saved in a
			// different shape leaves the items and bindings unrestored.
			if (objects != null && objects.Count == 3)
			{
				((IStateManager)Items).LoadViewState(objects[1]);
				((IStateManager)this.DataBindingManager).LoadViewState(objects[2]);
				// The base state is restored last, after the items and bindings, which is the
				// reverse of the order in which it was saved.
				base.LoadViewState(objects[0]);
			}
		}

		protected override void TrackViewState()
		{
			// Tracking starts on the base first and then on the item tree and binding manager, so
			// changes made after this point are marked dirty.
			base.TrackViewState();
			((IStateManager)Items).TrackViewState();
			((IStateManager)this.DataBindingManager).TrackViewState();
		}

		/// <summary>
		/// Resolves a Nav Item given a fulladdress
		/// </summary>
		/// <param name="fullAddress">A full address such as 0.0.1 that you can use to return an item at an arbitrary depth</param>
		/// <returns></returns>
		protected internal NavItem ResolveItem(string fullAddress)
		{
			// The address is dot-separated zero-based indices from the top level. For example,
			// "0.2" is the third child of the first top-level item. A non-numeric part makes
			// Int32.Parse throw.
			string[] itemIndices = fullAddress.Split('.');

			if (itemIndices.Length == 1)
			{
				int itemIndex = Int32.Parse(itemIndices[0]);
				// Only the upper bound is checked. A negative index reaches the indexer unchecked.
				if (itemIndex >= this.Items.Count)
				{
					return null;
				}
				return this.Items[itemIndex] as NavItem;
			}
			else if (itemIndices.Length > 1)
			{
				HierarchicalObjectCollection curItems = this.Items;
				// go down the levels
				NavItem curItem = null;
				// Walks every index except the last, descending one level each time. The final
				// index is then resolved against the inner items of the last parent reached.
				for (int i = 0; i < itemIndices.Length - 1; i++)
				{
					int itemIndex = Int32.Parse(itemIndices[i]);
					if (itemIndex >= curItems.Count)
					{
						return null;
					}
					curItem = curItems[itemIndex] as NavItem;
					curItems = curItem.InnerItems;
				}
				if (curItem != null)
				{
					int itemIndex = Int32.Parse(itemIndices[itemIndices.Length - 1]);
					if (itemIndex >= curItem.InnerItems.Count)
					{
						return null;
					}
					return curItem.InnerItems[itemIndex] as NavItem;
				}
			}

			return null;
		}

		#endregion Protected

	}

	#endregion NavControl ABC

	#region NavItemEventArgs

	/// <summary>
	/// Event arguments for an event that pertains to a NavItem
	/// </summary>
	public class NavItemEventArgs : EventArgs
	{
		NavItem _item;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="item">The Nav Item that this event pertains to</param>
		public NavItemEventArgs(NavItem item) : base()
		{
			_item = item;
		}

		public NavItem Item
		{
			get
			{
				return _item;
			}
		}
	}
	#endregion NavItemEventArgs

	#region NavItem class
	/// <summary>
	/// Represents an item in a NavControl.
	/// </summary>
	/// <seealso cref="Infragistics.Web.UI.NavigationControls.NavControl"/>
	/// <seealso cref="Infragistics.Web.UI.NavigationControls.NavItemCollection"/>
	[
		ToolboxItem(false),
		PersistChildren(false),
		PersistenceMode(PersistenceMode.InnerProperty)
	]
	
	public class NavItem : HierarchicalUIObject, ICloneable, IStateManager
	{

		// constants
		// property IDs ////////
		internal const string TextFormatStringID			= "N2";
		/// <summary>ID for the template ID</summary>
		internal const string TemplateIDID					= "N12";
		internal const string ImageUrlID					= "N9";
		internal const string HoverImageUrlID				= "N10";
		/// <summary>ID for the tooltip</summary>
		internal const string ToolTipID						= "N1";
		internal const string EnabledID						= "N2";
		internal const string VisibleID						= "N3";
		/// <summary>ID for the access key</summary>
		internal const string AccessKeyID					= "N4";
		/// <summary>ID for the navigate URL</summary>
		internal const string NavigateUrlID					= "N5";
		/// <summary>ID for the target</summary>
		internal const string TargetID						= "N6";
		/// <summary>ID for the image's tooltip</summary>
		internal const string ImageToolTipID				= "N13";

		// properties
		#region ToolTip - done

		/// <summary>Gets or sets the tooltip to use for a NavItem</summary>
		/// <remarks><p class="body">The tooltip is set when the item is bound via NavItemBinding.ToolTipField. You can also set this directly</p></remarks>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Bindable(true), 
			Category("Data"), 
			LocalizedDescription("LD_NI_P_ToolTip")
		]
		public string ToolTip
		{
			get { return GetValue(NavItem.ToolTipID, String.Empty); }
			set { SetValue(NavItem.ToolTipID, value); }
		}

		#endregion ToolTip

		#region Enabled - done
		/// <summary>Gets or sets the enabled state of a NavItem. If this is set to false it results in the disabling of the item and all its children.</summary>
		[
			DefaultValue(true), 
			NotifyParentProperty(true), 
			Bindable(true), 
			Category("Behavior"), 
			LocalizedDescription("LD_NI_P_Enabled")
		]
		public bool Enabled
		{
			get { return GetValue<bool>(ClientUIFlags.Enabled, true, ClientUIFlagType.DefaultableBoolean); }
			set
			{
				if (value)
				{
					this.SetValue(ClientUIFlags.Enabled, DefaultableBoolean.True);
				}
				else
				{
					this.SetValue(ClientUIFlags.Enabled, DefaultableBoolean.False);
				}
			}
		}
		
		#endregion Enabled - done

		#region ImageUrl - done
		/// <summary>Gets or sets the image URL to use for a NavItem</summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Category("Images"), 
			LocalizedDescription("LD_NI_P_ImageUrl")
		]
		public string ImageUrl
		{
			get { return this.GetValue(NavItem.ImageUrlID, String.Empty); }
			set { this.SetValue(NavItem.ImageUrlID, value); }
		}
		#endregion ImageUrl - done

		#region ImageToolTip - done
		/// <summary>
		/// Gets or sets the tooltip to use for the item's image.
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Category("Images"), 
			LocalizedDescription("LD_NI_P_ImageToolTip")
		]
		public string ImageToolTip
		{
			get { return this.GetValue(NavItem.ImageToolTipID, String.Empty); }
			set { this.SetValue(NavItem.ImageToolTipID, value); }
		}
		#endregion ImageToolTip - done

		#region Text - done
		/// <summary>Gets or sets the text used for the item. Can be formatted via the <b>NavItemBinding.TextFormatString</b></summary>
		[
			DefaultValue(""),
			Bindable(true),
			NotifyParentProperty(true), 
			Category("Data"), 
			LocalizedDescription("LD_NI_P_Text")
		]
		public virtual string Text
		{
			get {return this.GetValue((int)NavItemProps.Text, String.Empty);}
			set {this.SetValue((int)NavItemProps.Text, value);}
		}
		#endregion Text - done

		#region Value - done
		/// <summary>Gets or sets the value used for the item. Can be bound via the <b>NavItemBinding.ValueField</b></summary>
		/// <remarks>
		/// <p class="body">This is a custom string you can associate with a NavItem.</p>
		/// <p class="body">This value is persisted to the viewstate and sent down to client.</p>
		/// </remarks>
		[
			DefaultValue(""),
			NotifyParentProperty(true), 
			Category("Data")
		]
		public string Value
		{
			get {return this.GetValue((int)NavItemProps.Value, String.Empty);}
			set {this.SetValue((int)NavItemProps.Value, value);}
		}

		#endregion Value - done

		#region Key - done
		/// <summary>Gets or sets the key to use for the item.</summary>
		/// <remarks>
		/// <p class="body">Data binding and the <b>NavItemCollection.FindNavItemByKey</b> use this value. It's a way to associate a unique identifier with the item.</p>
		/// </remarks>
		[
			DefaultValue(""),
			NotifyParentProperty(true), 
			Category("Data"), 
			LocalizedDescription("LD_NI_P_Key")
		]
		public string Key
		{
			get {return this.GetValue((int)NavItemProps.Key, String.Empty);}
			set {this.SetValue((int)NavItemProps.Key, value);}
		}

		#endregion Key - done

		#region NavigateUrl - done
		/// <summary>Gets or sets the Url for the link of an item.</summary>
		/// <remarks><p class="body">Can also be set via <b>NavItemBinding.NavigateUrlFields</b></p></remarks>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Category("Behavior"), 
			LocalizedDescription("LD_NI_P_NavigateUrl")
		]
		public string NavigateUrl
		{
			get { return this.GetValue(NavItem.NavigateUrlID, String.Empty); }
			set { this.SetValue(NavItem.NavigateUrlID, value); }
		}


		/// <summary>
		/// Returns a URL that can be used to navigate to the item's NavigateUrl property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal string ResolvedNavigateUrl
		{
			get
			{
				// Only app-relative paths that start with "~/" are made absolute. Absolute and
				// relative URLs pass through unchanged. The check trims the value, but the
				// untrimmed value is what gets converted.
				if (NavigateUrl != null && NavigateUrl.Trim().IndexOf("~/") == 0)
				{
					return VirtualPathUtility.ToAbsolute(NavigateUrl);
				}
				else
				{
					return NavigateUrl;
				}
			}
		}
		#endregion NavigateUrl - done

		#region Target - done
		/// <summary>Gets or sets the target window or frame to display the content of the linked Web page.</summary>
		/// <remarks><p class="body">Can also be bound via <b>NavItemBinding.TargetField</b></p></remarks>
		[
			DefaultValue(""), 
			LocalizedCategory("LC_Behavior"), 
			LocalizedDescription("LD_NI_P_Target")
		]
		public string Target
		{
			get
			{
				return this.GetValue(NavItem.TargetID, String.Empty);
			}
			set
			{
				this.SetValue(NavItem.TargetID, value);
			}
		}
		#endregion Target - done

		// CONTROLMAIN EXPOSER

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual NavControl NavControl
		{
			get
			{
				return this.ControlMain as NavControl;
			}
			internal set
			{
				this.ControlMain = value;
			}
		}
		
		#region Constructors
		/// <summary>Default constructor</summary>
		public NavItem()
		{

		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns the full path as a string
		/// </summary>
		/// <param name="delimiter"></param>
		/// <returns></returns>
		public string GetFullPath(string delimiter)
		{
			string text = string.Empty;
			// Texts are pushed from this item up to the root, so enumerating the stack yields root
			// first. For example, Root > File > Open with "/" gives "Root/File/Open".
			Stack itemStack = new Stack();

			// add the current item
			itemStack.Push(this.Text);
			
			NavItem parentItem = this.ParentItem as NavItem;

			while (parentItem != null)
			{
				itemStack.Push(parentItem.Text);
				parentItem = parentItem.ParentItem as NavItem;
			}

			foreach (string itemText in itemStack)
			{
				text += (itemText + delimiter);
			}

			// Removes the trailing delimiter added by the loop. Because there is always at least
			// this item's text, the trimmed string never goes below zero length.
			return text.Substring(0, text.Length - delimiter.Length);
		}

		#region ICloneable
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// This function clone is overridden to do nothing
		/// </summary>
		/// <returns></returns>
		public virtual object Clone() 
		{
			return null;
		}
		#endregion ICloneable

		#endregion Methods

		#region TemplateId

        [
            DefaultValue("")
        ]
		public string TemplateId
		{
			get { return this.GetValue(NavItem.TemplateIDID, String.Empty); }
			set { this.SetValue(NavItem.TemplateIDID, value); }
		}

		/// <summary>
		/// Clears the template of the item and it's children
		/// </summary>
		protected internal override void ClearTemplate()
		{
			if (this.HasChildren)
			{
				foreach (NavItem item in this.InnerItems)
				{
					item.ClearTemplate();
				}
			}
			base.ClearTemplate();
		}

		public void EnsureTemplate()
		{
			this.NavControl.InstantiateTemplate(this);
		}

		#endregion TemplateId



		

		#region IStateManager Members

		protected override void TrackViewState()
		{
			base.TrackViewState();

			if (this.HasChildren)
			{
				((IStateManager)InnerItems).TrackViewState();
			}
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}

		protected override object SaveViewState()
		{
			// force (so that we can support name inheritance)
			((ICollectionObject)this).SetDirty();

			object baseState = base.SaveViewState();

			return baseState;
		}

		object IStateManager.SaveViewState()
		{
			// The explicit interface save nests the child collection's state. It returns a pair of
			// base state and child state, or null when both are null. LoadViewState expects
			// exactly this pair shape.
			object baseState = base.SaveViewState();
			object childState = null;

			if (this.HasChildren)
			{
				childState = ((IStateManager)InnerItems).SaveViewState();
			}

			if (baseState != null || childState != null)
			{
				return new object[] { baseState, childState };
			}

			return null;
		}

		void IStateManager.LoadViewState(object state)
		{
			// Anything other than an object array or null makes this cast throw.
			object[] savedState = (object[])state;
			if (savedState != null)
			{
				base.LoadViewState(savedState[0]);
				if (savedState[1] != null)
				{
					((IStateManager)InnerItems).LoadViewState(savedState[1]);		
				}
			}
			
		}
		#endregion IStateManager Members

		#region Base class overrides

		/// <summary>
		/// Property Count
		/// </summary>
		protected override int PropCount { get { return 7; } }


		/// <summary>
		/// fill up flags
		/// </summary>
		protected override void EnsureFlags()
		{
			base.EnsureFlags();
			// Defaults for the client flags: items are hoverable and selectable, but not draggable
			// or droppable.
			this.EnsureFlag(ClientUIFlags.Hoverable, DefaultableBoolean.True);
			this.EnsureFlag(ClientUIFlags.Selectable, DefaultableBoolean.True);
			this.EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
			this.EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
		}
			
		#endregion // // Base class overrides
	}
	#endregion NavItem class

	#region NavItemBinding

	/// <summary>
	/// Represents the data binding of a NavItem
	/// </summary>
	public class NavItemBinding : Framework.Data.DataBinding
    {
		// constants

        /// <summary>An alias that represents a TextFormatString from ViewState</summary>
        private const string TEXTFORMATSTRING = "n1";
        /// <summary>An alias that represents a NavigateUrlFormatString from ViewState</summary>
        private const string NAVIGATEURLFORMATSTRING = "n2";
        /// <summary>An alias that represents a MenuItemField from ViewState</summary>
        private const string TEXT = "n3";
        /// <summary>An alias that represents a DefaultMenuItemText from ViewState</summary>
        private const string DEFAULTTEXT = "n4";
        /// <summary>An alias that represents a NavigateUrlField from ViewState</summary>
        private const string NAVIGATEURL = "n5";
        /// <summary>An alias that represents a TargetField from ViewState</summary>
        private const string TARGET = "n6";

		#region Members
		// ADDITIONS - TEXT BINDING FORMATTING - BEGIN //

		private readonly bool _isDesignMode;

		// PROPERTY DESCRIPTORS - BEGIN //
		PropertyDescriptor _textDescriptor;
		PropertyDescriptor _valueDescriptor;
		PropertyDescriptor _toolTipDescriptor;
		PropertyDescriptor _keyDescriptor;
		PropertyDescriptor _targetDescriptor;
		ArrayList _navigateUrlDescriptors;
		// PROPERTY DESCRIPTORS - END //

		// ADDITIONS - TEXT BINDING FORMATTING - END //
		#endregion // Members

		#region Constructors
        /// <summary>
		/// Constructor.
		/// </summary>
		public NavItemBinding() : base()
		{
			// A missing HTTP context is treated as design time. In that case BindValue sets only
			// the Text.
			this._isDesignMode = (System.Web.HttpContext.Current == null);
		}
		#endregion // Constructors

		#region Public properties
		
        // ADDITIONS - TEXT/NAVIGATEURL BINDING FORMATTING - BEGIN //

		#region DefaultText
        /// <summary>Gets or sets the string to use for the item's text when no data field is bound to it.</summary>
        [DefaultValue(""), LocalizedDescription("LD_NIB_P_DefaultText")]
		public string DefaultText 
		{ 
			get { return this.GetValue(DEFAULTTEXT, String.Empty); } 
			set { this.SetValue(DEFAULTTEXT, value); } 
		}
		#endregion DefaultText

		#region TextFormatString - done
		/// <summary>Gets or sets the string to use to format the text.</summary>
		[DefaultValue(""), LocalizedDescription("LD_NIB_P_TextFormatString")]
		public string TextFormatString 
		{ 
			get { return this.GetValue(NavItemBinding.TEXTFORMATSTRING, String.Empty); } 
			set { this.SetValue(NavItemBinding.TEXTFORMATSTRING, value); } 
		}
		#endregion TextFormatString

		#region NavigateUrlFormatString - done

		/// <summary>Gets or sets the format string that is applied when binding the value of the NavigateUrlField</summary>
		[DefaultValue(""), LocalizedDescription("LD_NIB_P_NavigateUrlFormatString")]
		public string NavigateUrlFormatString 
		{ 
			get { return this.GetValue(NavItemBinding.NAVIGATEURLFORMATSTRING, String.Empty); } 
			set { this.SetValue(NavItemBinding.NAVIGATEURLFORMATSTRING, value); } 
		}

		#endregion NavigateUrlFormatString

		// ADDITIONS - TEXT/NAVIGATEURL BINDING FORMATTING - END //

		#region TextField - done

		/// <summary>Gets or sets the name of the field that supplies the item's visible text.</summary>
		[
			DefaultValue(""),
            TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
			LocalizedDescription("LD_NIB_P_TextField") 
		]
		public string TextField
		{
			get { return this.GetValue(NavItemBinding.TEXT, String.Empty); } 
			set { this.SetValue(NavItemBinding.TEXT, value); }
		}

		#endregion TextField

		#region NavigateUrlFields - done

		/// <summary>
        /// Gets or sets the data fields that supply the menu item's NavigateUrl.
		/// To support multiple fields, separate each name with a comma.
		/// </summary>
		[
            DefaultValue(""), 
			TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
			LocalizedDescription("LD_NIB_P_NavigateUrlFields") 
		]
		public string NavigateUrlFields
		{
			get { return this.GetValue(NavItemBinding.NAVIGATEURL, String.Empty); } 
			set { this.SetValue(NavItemBinding.NAVIGATEURL, value); }
		}

		#endregion NavigateUrlFields

		#region TargetField - done

		/// <summary>Gets or sets the name of the data field that supplies the item's Target.</summary>
		[
			DefaultValue(""), 
			TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
			LocalizedDescription("LD_NIB_P_TargetField") 
		]
		public string TargetField
		{
			get { return this.GetValue(NavItemBinding.TARGET, String.Empty); } 
			set { this.SetValue(NavItemBinding.TARGET, value); }
		}
		#endregion TargetField

		#region ValueField - done

		/// <summary>Gets or sets the name of the field that supplies the item's value.</summary>
		[
            DefaultValue(""), 
            TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
            LocalizedDescription("LD_NIB_P_ValueField") 
        ]
		public string ValueField
		{
			get { return this.GetValue(NavItemProps.Value.ToString(), String.Empty); } 
			set { this.SetValue(NavItemProps.Value.ToString(), value); }
		}

		#endregion ValueField

		#region ToolTipField - done

		/// <summary>Gets or sets the name of the field that supplies the item's ToolTip.</summary>
		[
			DefaultValue(""), 
			TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
			LocalizedDescription("LD_NIB_P_ToolTipField") 
		]
		public string ToolTipField
		{
			get { return this.GetValue("N1", String.Empty); } 
			set { this.SetValue("N1", value); }
		}

		#endregion ToolTipField - done
		#endregion // Public properties

		#region Protected 

		#region Methods

		#region PreBind

		protected override void PreBind(PropertyDescriptorCollection descriptors)
		{

			// ADDITIONS - TEXT BINDING FORMATTING - BEGIN //
			// get the descriptor for the text field
			if (!string.IsNullOrEmpty(this.TextField))
			{
				this._textDescriptor = descriptors.Find(this.TextField, true);
			}

			// get the descriptor for the value field
			if (!string.IsNullOrEmpty(this.ValueField))
			{
				this._valueDescriptor = descriptors.Find(this.ValueField, true);
			}

			// get the descriptor for the tooltip field
			if (!string.IsNullOrEmpty(this.ToolTipField))
			{
				this._toolTipDescriptor = descriptors.Find(this.ToolTipField, true);
			}

			// get the descriptor for the key field
			if (!string.IsNullOrEmpty(this.KeyField))
			{
				this._keyDescriptor = descriptors.Find(this.KeyField, true);
			}

			// get the descriptor for the target field
			if (!string.IsNullOrEmpty(this.TargetField))
			{
				this._targetDescriptor = descriptors.Find(this.TargetField, true);
			}

			// get the descriptor for the url fields
			string[] urlFields = this.NavigateUrlFields.Split(',');
			if (urlFields.Length > 0)
			{
				this._navigateUrlDescriptors = new ArrayList(2);
				foreach (string urlField in urlFields)
				{
					// The lookup ignores case, because of the second argument to Find.
					var desc = descriptors.Find(urlField, true);
					if (desc != null)
					{
                        this._navigateUrlDescriptors.Add(desc);
					}
				}
			}

			// ADDITIONS - TEXT BINDING FORMATTING - END //
		}

        #endregion PreBind

        #region BindValue

        /// <summary>
		/// Called when a simple value is to be bound
		/// </summary>
		/// <param name="webObject"></param>
		/// <param name="value"></param>
		protected override void BindValue(IDataObject webObject, object value)
		{
			NavItem ni = (NavItem)webObject;

			// ADDITIONS - TEXT BINDING FORMATTING - BEGIN //
			if (this._textDescriptor != null)
			{
				object textValue = this._textDescriptor.GetValue(value);
				// A null or empty field value falls back to DefaultText. When neither exists, Text
				// is left unchanged.
				if (textValue != null && !string.IsNullOrEmpty(textValue.ToString()))
				{
					if (!string.IsNullOrEmpty(this.TextFormatString))
					{
						// The formatted argument is the string form of the value, not the raw
						// object, so numeric or date specifiers in the format string have no
						// effect on it. For example, "Item: {0}" with 5 gives "Item: 5".
						ni.Text = string.Format(CultureInfo.CurrentCulture, this.TextFormatString, textValue.ToString());
					}
					else
					{
						ni.Text = textValue.ToString();
					}
				}
				else if (!string.IsNullOrEmpty(this.DefaultText))
				{
					if (!string.IsNullOrEmpty(this.TextFormatString))
					{
						ni.Text = string.Format(CultureInfo.CurrentCulture, this.TextFormatString, this.DefaultText);
					}
					else 
					{
						ni.Text = this.DefaultText;
					}
				}
			}
			else if (!string.IsNullOrEmpty(this.DefaultText))
			{
				ni.Text = this.DefaultText;
			}
			else
			{
				// When no text field is bound and no DefaultText is set, the data item's own
				// ToString becomes the text.
				ni.Text = value.ToString();
			}

			if (this._isDesignMode)
			{
				return;
			}

			// bind the value field
			if (this._valueDescriptor != null)
			{
				object o = this._valueDescriptor.GetValue(value);
		        ni.Value = (o != null) ? o.ToString() : null;				
			}

			// bind the ToolTip
			if (this._toolTipDescriptor != null)
			{
				object o = this._toolTipDescriptor.GetValue(value);
				ni.ToolTip = (o != null) ? o.ToString() : null;
			}

			// bind the key
			if (this._keyDescriptor != null)
			{
                // A null key value maps to an empty string, so Key stays non-null.
                object o = this._keyDescriptor.GetValue(value);
                ni.Key = (o != null) ? o.ToString() : String.Empty;
			}

			// bind the target
			if (this._targetDescriptor != null)
			{
				object o = this._targetDescriptor.GetValue(value);
                ni.Target = (o != null) ? o.ToString() : null;
			}

			// process the urls
			if (this._navigateUrlDescriptors != null)
			{
				// set up the navUrl array
				ArrayList paramList = new ArrayList(2);

				foreach (PropertyDescriptor desc in this._navigateUrlDescriptors)
				{
					object o = desc.GetValue(value);
					// The parameters are added in the order the fields are listed, so they line up
					// with {0}, {1} and so on in NavigateUrlFormatString.
					paramList.Add((o != null) ? o.ToString() : null);
				}

				if (!string.IsNullOrEmpty(this.NavigateUrlFormatString))
				{
					try
					{
						// A format string that references more placeholders than there are fields
						// raises FormatException. That exception is swallowed, and NavigateUrl
						// keeps its previous value.
						ni.NavigateUrl = string.Format(CultureInfo.CurrentCulture, this.NavigateUrlFormatString, paramList.ToArray());
					}
					catch (FormatException)
					{
					}
				}
				else if (paramList.Count == 1 && paramList[0] is string)
				{
					ni.NavigateUrl = (string)paramList[0];
				}
			}

			// ADDITIONS - TEXT BINDING FORMATTING - END //
		}

		#endregion BindValue

		#endregion Methods

		#endregion // Protected
	
	}

	#endregion NavItemBinding

	#region NavItemCollection class
	/// <summary>
	/// Represents a collection of NavItem objects.
	/// </summary>
	public class NavItemCollection : HierarchicalObjectCollection, IStateManager
	{

		#region Properties
		protected internal virtual NavControl NavControl
		{
			get
			{
				return this.ControlMain as NavControl;
			}
		} 
		#endregion Properties

		#region Methods

		/// <summary>
		/// This method returns the NavItem the corresponds to the matching Text property
		/// </summary>
		/// <param name="text">The item text to search for</param>
		/// <returns></returns>
		public NavItem FindNavItemByText(string text) 
		{  
			foreach (NavItem n in this) 
			{ 
				if (n.Text == text) 
				{ 
					return n; 
				} 
			} 
			return null; 
		} 

		/// <summary>
		/// This method returns the NavItem the corresponds to the matching Value property
		/// </summary>
		/// <param name="value">The value to search for</param>
		/// <returns></returns>
		public NavItem FindNavItemByValue(string value) 
		{  
			foreach (NavItem n in this) 
			{ 
				if (n.Value == value) 
				{ 
					return n; 
				} 
			} 
			return null; 
		}

		/// <summary>
		/// This method returns the NavItem the corresponds to the matching Key property
		/// </summary>
		/// <param name="key">The key to search for</param>
		/// <returns></returns>
		public NavItem FindNavItemByKey(string key) 
		{  
			foreach (NavItem n in this) 
			{ 
				// Key is never null, because its getter defaults to empty, so Equals is safe on
				// the item side. Like the other finders, this one searches only this level of the
				// tree.
				if (n.Key.Equals(key)) 
				{ 
					return n; 
				} 
			} 
			return null; 
		} 

		#endregion Methods

	}
	#endregion NavItemCollection class



}
