/*
 * Adapts the hierarchical binding manager to WebDataTree: it supplies node bindings and the tree's
 * DataBindings, maps each parent to the Nodes collection that receives its children, creates each
 * node through the tree and adds it there, and raises the tree's NodeBound event after each node
 * is bound.
 */
using System.Web;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Collections;
using Infragistics.Shared;


namespace Infragistics.Web.UI.NavigationControls
{
	public class DataTreeBindingManager : HierarchicalBindingManager
	{
		private WebDataTree _dataTree = null;

		public DataTreeBindingManager( System.Web.UI.WebControls.WebControl  control)
			:base( control )
		{
			this._dataTree = control as WebDataTree;
		}

		protected override NavItemBinding CreateNavItemBinding()
		{
			DataTreeNodeBinding nodeBinding = new DataTreeNodeBinding();
			return nodeBinding;
		}

		public override DataBindingCollection DataBindings
		{
			get
			{
				return this._dataTree.DataBindings;
			}
		}

		public override void DataBind( object dataSource )
		{
			// Binding is skipped only when ForceDataBinding is false, AJAX and view state are on,
			// the page is a postback and the request is not a callback; a missing Page counts as
			// no postback.
			if ( this._dataTree.ForceDataBinding == false )
			{
				if ( this._dataTree.EnableAjax )
				{
					if ( this._dataTree.EnableViewState	)
					{
                        bool isPostBack = false;

                        if (this._dataTree.Page != null)
                            isPostBack = this._dataTree.Page.IsPostBack;

						if ( isPostBack &&
							this._dataTree.IsInsideCallback == false )
						{
							return;
						}
					}
				}
			}
			// Set before base.DataBind runs.
			this.EnableAjax = this._dataTree.EnableAjax;

			// Consider mdae the root web object the tree. Especially inside the Data Menu the root node
			// could be different.
			//
			if ( this.RootWebObject == null )
				this.RootWebObject = this._dataTree.RootItem;
			
			base.DataBind( dataSource );
		}

		protected internal override IList CreateCollection( IDataObject parent )
		{
			// A null or RootItem parent maps to the top-level Nodes; any other parent is cast to
			// DataTreeNode.
			if ( parent == null || parent is RootItem )
				return this._dataTree.Nodes;
			else
			{
				DataTreeNode node = parent as DataTreeNode;
				return node.Nodes;
			}
		}

		protected internal override IDataObject CreateWebObject(IList collection)
		{
			DataTreeNodeCollection treeNodes = collection as DataTreeNodeCollection;
			IDataObject  newNode = this._dataTree.CallCreateItem( );
			// The node is added to its collection before it is returned for binding.
			treeNodes.Add(newNode as DataTreeNode);
			return newNode;
		}

		protected internal override void OnItemBound( IDataObject dataObject )
		{
			DataTreeNode node = dataObject as DataTreeNode;
			DataTreeNodeEventArgs e = new DataTreeNodeEventArgs( node );
			this._dataTree.OnNodeBound( e );
		}
	}
}
