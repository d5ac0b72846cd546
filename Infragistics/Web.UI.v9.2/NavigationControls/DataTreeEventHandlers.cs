using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework.Hierarchical;
using System.Web.Script.Serialization;
using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.Shared;

namespace Infragistics.Web.UI.NavigationControls
{	
#if OTHER_COPY // the event arguments are built from Infragistics/Web.UI.v11.1/NavigationControls/WebDataTree.cs
    	#region QA
	
    /// <summary>
    /// Event arguments for node events.
    /// </summary>
	public class DataTreeNodeEventArgs : EventArgs
	{
		/// <summary>
		/// Assigned once by the internal constructor. Only code in this assembly can create these
		/// arguments.
		/// </summary>
		private DataTreeNode _item;

		internal DataTreeNodeEventArgs(DataTreeNode item)
		{
			_item = item;
		}

		/// <summary>
		/// Gets a reference to the tree node object which was impacted by the event.
		/// </summary>
		public DataTreeNode Node
		{
			get { return _item; }
		}
	}

    /// <summary>
    /// Event arguments for node click event.
    /// </summary>
	public class DataTreeNodeClickEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the clicked node, which is set only through the internal constructor.
		/// </summary>
		private DataTreeNode _node;

		internal DataTreeNodeClickEventArgs(DataTreeNode node)
		{
			_node = node;
		}

		/// <summary>
		/// Gets a reference to the tree node object on which the click was performed.
		/// </summary>
		public DataTreeNode Node
		{
			get { return _node; }
		}
	}

	/// <summary>
	/// Event arguments for a drop of one node onto another. Both nodes are fixed at construction
	/// and are read-only afterwards.
	/// </summary>
	public class DataTreeNodeDroppedEventArgs : EventArgs
	{
		private DataTreeNode target = null;
		private DataTreeNode source = null;

		/// <summary>
		/// The parameter order is target first and then source, so callers must not swap them.
		/// </summary>
		internal DataTreeNodeDroppedEventArgs(DataTreeNode target, DataTreeNode source)
		{
			this.target = target;
			this.source = source;
		}

		public DataTreeNode Target
		{
			get { return this.target; }
		}
		public DataTreeNode Source
		{
			get { return this.source; }
		}
	}
	/// <summary>
	/// Event arguments for node selection events.
	/// </summary>
	public class DataTreeSelectionEventArgs : EventArgs
	{

		#region Private Members
		/// <summary>
		/// Holds the collection reference as passed. It can be null if the caller passes null.
		/// </summary>
		private DataTreeNodeCollection _nodes;
		#endregion

		#region Constructor

		internal DataTreeSelectionEventArgs(DataTreeNodeCollection nodes)
		{
			
			this._nodes = nodes;
		}

		#endregion

		#region Public Properties

        /// <summary>
        /// Gets a reference to the collection of selected nodes.
        /// </summary>
        public DataTreeNodeCollection SelectedNodes
		{
			get { return this._nodes; }
		}

		#endregion

	}

    /// <summary>
    /// Event arguments for a command event.
    /// </summary>
	public class DataTreeCommandEventArgs : CommandEventArgs
	{
		#region Private Members

		/// <summary>
		/// The field is protected so that derived argument types can read or replace the node.
		/// </summary>
		protected DataTreeNode _node;
		#endregion

		#region Constructor

		internal DataTreeCommandEventArgs(string commandName, object argument, DataTreeNode node)
			: base(commandName, argument)
		{
			_node = node;
		}

		#endregion

		#region Public Properties

        /// <summary>
        /// Gets a reference to the tree node object for which the command was executed.
        /// </summary>
		public DataTreeNode Node
		{
			get { return _node; }
		}

		#endregion

	}

	/// <summary>
	/// Event arguments for check box selection. Unlike the selection arguments, Nodes has a setter,
	/// so a handler can replace the collection.
	/// </summary>
	public class DataTreeCheckBoxSelectionEventArgs : EventArgs
	{
		#region Private Members
		private DataTreeNodeCollection _nodes;
		#endregion

		#region Constructor
		internal DataTreeCheckBoxSelectionEventArgs(DataTreeNodeCollection nodes)
		{
			
			this._nodes = nodes;
		}

		#endregion

		#region Public Properties

		public DataTreeNodeCollection Nodes
		{
			get { return this._nodes; }
			// Replacing the collection here changes what later readers of these arguments see.
			set { this._nodes = value; }
		}

		#endregion
	}



	#endregion

#endif
	public delegate void DataTreeCheckBoxSelectionEventHandler(object sender, DataTreeCheckBoxSelectionEventArgs e);

	public delegate void DataTreeCommandEventHandler(object sender, DataTreeCommandEventArgs e);

	public delegate void DataTreeNodeClickEventHandler(object sender, DataTreeNodeClickEventArgs e);

	public delegate void DataTreeNodeDroppedEventHandler(object sender, DataTreeNodeDroppedEventArgs e);

	public delegate void DataTreeNodeEventHandler(object sender, DataTreeNodeEventArgs e);

	public delegate void DataTreeSelectionEventHandler(object sender, DataTreeSelectionEventArgs e);
}
