/*
 * Supports the server-side tree control with three parts: constant script names, a set of
 * per-event flags saying which tree events post back, and a binding manager that builds tree nodes
 * from a data source. The flags object reads and writes each event's setting through the base
 * class's keyed value store, which yields zero when nothing is stored. The binding manager is
 * created with the tree control and, on DataBind, first decides whether binding can be skipped.
 * Otherwise it hands the tree's root to the base hierarchical binding. Its remaining overrides
 * give that binding the tree-specific node lists, new nodes and the bound-node notification.
 */
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Groups the tree's script file and folder names as compile-time constants; the class has no
	/// instance state.
	/// </summary>
	internal class WebDataTreeAssemblyRef
	{
		public WebDataTreeAssemblyRef()
		{
		}
		#region WebDataTree
		internal const string WebDataTree = "igWebDataTree.js";
		internal const string WebDataTreeNode = "igWebDataTreeNode.js";
		internal const string WebDataTreeFolder = "Infragistics.Web.UI.NavigationControls.WebDataTree.js";
		/// <summary>
		/// The release folder name is the folder name with a fixed suffix appended at compile time.
		/// </summary>
		internal const string WebDataTreeFolder_release = WebDataTreeFolder + "_obf";
		#endregion // WebDataTree
	}

	/// <summary>
	/// Each event's flag is stored as an int under a one-letter key; every key must stay unique and
	/// unchanged, or stored state maps to the wrong event.
	/// </summary>
	public class DataTreeAutoPostBackFlags : ObjectBase
	{
		#region Constructors
		public DataTreeAutoPostBackFlags( bool trackViewState ) : base( trackViewState )
		{
		}

		public DataTreeAutoPostBackFlags(  )
		{
		}
		#endregion

		#region Private Members
		#region IDs

		private const string NodeClickID = "A";
		private const string NodeEditingTextChangedID = "B";
		private const string SelectionChangedID = "C";
		private const string NodeExpandedID = "D";
		private const string NodeCollapsedID = "E";
		private const string CheckBoxSelectionChangedID = "F";
		private const string NodeAddedID = "G";
		private const string NodeRemovedID = "H";
        private const string NodeDroppedID = "I";
		#endregion
		#endregion Private Members

		#region public Properties

		#region NodeClick
		/// <summary>
		/// AutoPostBack for the NodeClick event
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue( AutoPostBackFlag.Off )]
		[LocalizedDescription("LD_DT_APF_P_NodeClick")]
		public AutoPostBackFlag NodeClick
		{
			get
			{
				// Reads the int stored under this event's key, falling back to 0 when none is
				// stored, and casts it to the enum, so an unset flag reads as the enum member
				// whose number is 0.
				return (AutoPostBackFlag)this.GetValue( NodeClickID, 0 );
			}
			set
			{
				// Stores the enum as its int value under the same key the getter reads; every
				// other property here follows this pattern with its own key.
				this.SetValue( NodeClickID, (int)value );
			}
		}
		#endregion NodeClick
		#region NodeEditingTextChanged
		[DefaultValue( AutoPostBackFlag.Off )]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DT_APF_P_NodeEditingTextChanged")]
		public AutoPostBackFlag NodeEditingTextChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeEditingTextChangedID, 0 );
			}
			set
			{
				this.SetValue( NodeEditingTextChangedID, (int)value );
			}
		}
		#endregion NodeEditingTextChanged
		#region SelectionChanged
		[NotifyParentProperty(true)]
		[DefaultValue( AutoPostBackFlag.Off )]
		[LocalizedDescription("LD_DT_APF_P_SelectionChanged")]
		public AutoPostBackFlag SelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( SelectionChangedID, 0 );
			}
			set
			{
				this.SetValue( SelectionChangedID, (int)value );
			}
		}
		#endregion SelectionChanged
		#region CheckBoxSelectionChanged
		[NotifyParentProperty(true)]
		[DefaultValue( AutoPostBackFlag.Off )]
		[LocalizedDescription("LD_DT_APF_P_CheckBoxSelectionChanged")]
		public AutoPostBackFlag CheckBoxSelectionChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( CheckBoxSelectionChangedID, 0 );
			}
			set
			{
				this.SetValue( CheckBoxSelectionChangedID, (int)value );
			}
		}
		#endregion CheckBoxSelectionChanged
		#region NodeExpanded
		[NotifyParentProperty(true)]
		[DefaultValue( AutoPostBackFlag.Off )]
		[LocalizedDescription("LD_DT_APF_P_NodeExpanded")]
		public AutoPostBackFlag NodeExpanded
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeExpandedID, 0 );
			}
			set
			{
				this.SetValue( NodeExpandedID, (int)value );
			}
		}
		#endregion NodeExpanded
		#region NodeCollapsed
		[DefaultValue( AutoPostBackFlag.Off )]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DT_APF_P_NodeCollapsed")]
		public AutoPostBackFlag NodeCollapsed
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeCollapsedID, 0 );
			}
			set
			{
				this.SetValue( NodeCollapsedID, (int)value );
			}
		}
		#endregion NodeCollapsed
		#region NodeAdded
		[NotifyParentProperty(true)]
		[DefaultValue( AutoPostBackFlag.Off )]
		[LocalizedDescription("LD_DT_APF_P_NodeAdded")]
		public AutoPostBackFlag NodeAdded
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeAddedID, 0 );
			}
			set
			{
				this.SetValue( NodeAddedID, (int)value );
			}
		}
		#endregion NodeAdded
		#region NodeRemoved
		[DefaultValue( AutoPostBackFlag.Off )]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DT_APF_P_NodeRemoved")]
		public AutoPostBackFlag NodeRemoved
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue( NodeRemovedID, 0 );
			}
			set
			{
				this.SetValue( NodeRemovedID, (int)value );
			}
		}
		#endregion NodeRemoved
		#region NodeDropped

        [NotifyParentProperty(true)]
        [DefaultValue(AutoPostBackFlag.Off)]
        [LocalizedDescription("LD_DT_APF_P_DragDrop")]
        public AutoPostBackFlag NodeDropped
		{
			get
			{
                // Uses key I, like the other properties, although its description resource is
                // named for drag and drop rather than for the property.
                return (AutoPostBackFlag)this.GetValue(NodeDroppedID, 0);
			}
			set
			{
                this.SetValue(NodeDroppedID, (int)value);
			}
		}
		#endregion NodeDropped
		#endregion //public Properties

		#region Base Class Overrides

		#region IsEmpty
		/// <summary>
		/// True only when every flag holds its default of zero, so the owner can skip persisting
		/// the object.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// Each of the first eight flags is cast to int and compared with zero, matching
				// the getters' fallback of 0, while NodeDropped is compared with
				// AutoPostBackFlag.Off.
				return (int)NodeClick == 0
					&& (int)NodeEditingTextChanged == 0
					&& (int)SelectionChanged == 0
					&& (int)NodeExpanded == 0
					&& (int)NodeCollapsed == 0
					&& (int)CheckBoxSelectionChanged == 0
					&& (int)NodeAdded == 0
					&& (int)NodeRemoved == 0
                    && NodeDropped == AutoPostBackFlag.Off;
			}
		}
		#endregion //IsEmpty

		#endregion //Base Class Overrides
	}

	/// <summary>
	/// Binds hierarchical data into a WebDataTree by supplying the base HierarchicalBindingManager
	/// with tree-specific bindings, collections, node creation and bound notifications.
	/// </summary>
	public class DataTreeBindingManager : HierarchicalBindingManager
	{
		#region Member Variables

		WebDataTree _dataTree;

		#endregion //Member Variables

		#region Constructor

		public DataTreeBindingManager(System.Web.UI.WebControls.WebControl control)
			: base(control)
		{
			// The as-cast yields null for any other control type, and the other members use
			// _dataTree directly, so the control passed in must be a WebDataTree.
			_dataTree = control as WebDataTree;
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region CreateNavItemBinding

		protected override NavItemBinding CreateNavItemBinding()
		{
			// Each binding created through this override is a DataTreeNodeBinding, the
			// tree-specific binding type.
			return new DataTreeNodeBinding();
		}		

		#endregion //CreateNavItemBinding

		#region DataBindings

		public override DataBindingCollection DataBindings
		{
			get
			{
				// Returns the tree's own collection, so the bindings configured on the control are
				// the ones this manager uses.
				return _dataTree.DataBindings;
			}
		}
		#endregion //DataBindings

		#region DataBind

		public override void DataBind(object dataSource)
		{
            // Without a page the request counts as not a postback, so the skip check below never
            // returns early.
            bool isPostBack = false;
            if (_dataTree.Page != null)
            {
                isPostBack = _dataTree.Page.IsPostBack;
            }


            // A tree already bound, not forced, with Ajax and view state on, keeps its restored
            // nodes on an ordinary postback; only first requests and callbacks rebind.
            if (_dataTree.IsDataBound &&
                 !_dataTree.ForceDataBinding &&
                _dataTree.EnableAjax &&
                 _dataTree.EnableViewState)
            {
                // For example, a bound tree with Ajax and view state on returns here on a normal
                // postback, but it binds again inside a callback or when ForceDataBinding is set.
                if (isPostBack && !_dataTree.IsInsideCallback)
                {
                    return;
                }
            }

			// Copies the tree's Ajax setting onto the manager before the base bind runs, so the
			// bind uses the control's current value.
			this.EnableAjax = _dataTree.EnableAjax;

			// The root is assigned on the first bind only; later binds reuse it.
			if (this.RootWebObject == null)
				this.RootWebObject = _dataTree.RootItem;

			// Binding proceeds only after the skip check and the root assignment above, so the
			// base class always sees the tree's root item.
			base.DataBind( dataSource );
		}

		#endregion //DataBind

		#region CreateCollection

		protected internal override System.Collections.IList CreateCollection(IDataObject parent)
		{
			// Null or the root item maps to the tree's top-level nodes; any other parent must be a
			// DataTreeNode.
			if ( parent == null || parent is RootItem)
				return _dataTree.Nodes;

			DataTreeNode parentNode = parent as DataTreeNode;

			return parentNode.Nodes;

		}

		#endregion //CreateCollection

		#region CreateWebObject
		protected internal override IDataObject CreateWebObject(System.Collections.IList collection)
		{
			// The collection passed in is expected to be one returned by CreateCollection above,
			// which is always a tree node collection.
			DataTreeNodeCollection nodes = collection as DataTreeNodeCollection;

			// The node goes through the tree's creation method so any override applies, and it is
			// added to its collection before being returned for the data to fill.
			IDataObject node = _dataTree.CallCreateItem();
			
			nodes.Add( node as DataTreeNode );

			return node;
		}
		#endregion CreateWebObject

		#region OnItemBound

		protected internal override void OnItemBound(IDataObject dataObject)
		{
			// Wraps the bound object as a DataTreeNode and passes it to the tree's OnNodeBound, so
			// tree-level handling runs for each node as it is bound.
			_dataTree.OnNodeBound( new DataTreeNodeEventArgs( dataObject as DataTreeNode ) );
		}

		#endregion //OnItemBound

		#endregion //Base Class Overrides
	}
}
