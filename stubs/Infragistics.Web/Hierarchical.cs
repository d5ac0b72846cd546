// Stand-in for the library's hierarchical item model: a control's root item, items with child collections, and the collections that hold them.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.NavigationControls;

namespace Infragistics.Web.UI.Framework.Data
{
	public abstract partial class HierarchicalDataBoundControlMain
	{
		private RootItem _rootItem;

		/// <summary>The invisible item whose children are the control's top-level items.</summary>
		public RootItem RootItem
		{
			get
			{
				if (_rootItem == null)
				{
					_rootItem = new RootItem();
					_rootItem.ControlMain = this;
				}
				return _rootItem;
			}
		}

		internal HierarchicalObjectCollection CallCreateItemsCollection(HierarchicalUIObject item) { return CreateItemsCollection(item); }
		internal HierarchicalUIObject CallCreateItemForCollection() { return CreateItem(); }
	}
}

namespace Infragistics.Web.UI.Framework
{
	/// <summary>The root of a control's item tree; it is never rendered.</summary>
	public partial class RootItem : HierarchicalUIObject { }
}

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>An item that may hold child items; the control creates the child collection on first use.</summary>
	public partial class HierarchicalUIObject
	{
		private HierarchicalObjectCollection _innerItems;
		private WebControl _controlMain;

		public WebControl ControlMain { get { return _controlMain; } set { _controlMain = value; } }
		public HierarchicalObjectCollection Owner { get; set; }
		public bool InnerItemsInitialized { get { return _innerItems != null; } }

		public HierarchicalObjectCollection InnerItems
		{
			get
			{
				if (_innerItems == null)
				{
					Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain control = _controlMain as Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain;
					if (control != null)
						InitializeReferences(control.CallCreateItemsCollection(this), control, this);
				}
				return _innerItems;
			}
			set { _innerItems = value; }
		}

		private AttributeCollection _attributes;
		/// <summary>Extra HTML attributes written on the item's element.</summary>
		public AttributeCollection Attributes { get { return _attributes ?? (_attributes = new AttributeCollection(new StateBag(true))); } }

		public bool HasChildren { get { return _innerItems != null && _innerItems.Count > 0; } }
		/// <summary>Marks an item whose children are not loaded yet, so it shows as a parent.</summary>
		public bool IsEmptyParent { get; set; }

		/// <summary>The item that holds this one; null for a top-level item.</summary>
		public HierarchicalUIObject ParentItem
		{
			get
			{
				HierarchicalUIObject parent = Owner == null ? null : Owner.Owner;
				return parent is Infragistics.Web.UI.Framework.RootItem ? null : parent;
			}
		}

		public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
		public virtual int Level { get { HierarchicalUIObject p = ParentItem; return p == null ? 0 : p.Level + 1; } }

		/// <summary>Position in the tree, the indexes from the top joined by '.', e.g. "0.2.1".</summary>
		protected internal override string FullAddress
		{
			get { HierarchicalUIObject p = ParentItem; return (p == null ? "" : p.FullAddress + ".") + Index; }
		}

		/// <summary>Gives the collection this item as owner and the control, and makes it this item's child collection.</summary>
		public void InitializeReferences(HierarchicalObjectCollection items, WebControl control, HierarchicalUIObject owner)
		{
			if (items != null)
			{
				items.ControlMain = control;
				items.Owner = owner;
			}
			_innerItems = items;
		}
	}

	/// <summary>The child items of one item; new items come from the owning control.</summary>
	public partial class HierarchicalObjectCollection
	{
		public HierarchicalUIObject Owner { get; set; }

		public void InitializeReferences(WebControl control, HierarchicalUIObject owner)
		{
			ControlMain = control;
			Owner = owner;
			foreach (object o in this)
			{
				HierarchicalUIObject item = o as HierarchicalUIObject;
				if (item == null) continue;
				item.ControlMain = control;
				item.Owner = this;
				if (item.InnerItemsInitialized) item.InnerItems.InitializeReferences(control, item);
			}
		}

		protected internal virtual HierarchicalUIObject CreateItem()
		{
			Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain control = ControlMain as Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain;
			return control == null ? null : control.CallCreateItemForCollection();
		}

		protected internal override int InternalInsert(int index, Infragistics.Web.UI.Framework.ICollectionObject collectionObject)
		{
			HierarchicalUIObject item = collectionObject as HierarchicalUIObject;
			if (item != null)
			{
				item.Owner = this;
				if (item.ControlMain == null) item.ControlMain = ControlMain;
			}
			return base.InternalInsert(index, collectionObject);
		}
	}
}

namespace Infragistics.Web.UI.Framework
{
	public partial class UIObject : ITemplatedObject
	{
		dynamic ITemplatedObject.HasTemplate { get { return Template != null; } set { } }
		dynamic ITemplatedObject.TemplateContainer { get { return TemplateContainer; } set { TemplateContainer = value; } }
	}
}
