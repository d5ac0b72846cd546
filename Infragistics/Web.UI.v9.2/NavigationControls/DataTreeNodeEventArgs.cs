/*
 * Event argument types for the tree's server events: a single node, a node click with a button
 * number, before-and-after lists for selection and for checkbox changes, a node drag-and-drop with
 * source, destination, effect and drop point, and a command raised from a node. Every value is
 * supplied at construction or filled into a list, and each type exposes it only through read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.NavigationControls
{
    #region DataTreeNodeEventArgs class
    /// <summary>
    /// Carries the node an event concerns; the node cannot be replaced after construction.
    /// </summary>
    public class DataTreeNodeEventArgs : System.EventArgs
	{
		private DataTreeNode _node;

		public DataTreeNodeEventArgs(DataTreeNode node)
		{
			_node = node;
		}

        public DataTreeNode Node
        {
            get { return _node; }
        }
	}
    #endregion // DataTreeNodeEventArgs class

    #region DataTreeNodeClickEventArgs class
    public class DataTreeNodeClickEventArgs : DataTreeNodeEventArgs
	{
		/// <summary>
		/// The -1 default is always overwritten, because the only constructor assigns the button
		/// passed in.
		/// </summary>
		private int _button = -1;

		public DataTreeNodeClickEventArgs(DataTreeNode node, int button) : base(node)
		{
			_button = button;
		}

		public int Button
		{
            get { return _button; }
		}
	}
    #endregion // DataTreeNodeClickEventArgs class

    #region DataTreeSelectionEventArgs class
    /// <summary>
    /// Both lists start empty and are internal fields, so code in this assembly fills them. The
    /// getters return the same list instances, so handlers see, and can change, those very lists.
    /// </summary>
    public class DataTreeSelectionEventArgs : System.EventArgs
    {
        internal List<DataTreeNode> _oldSelectedNodes;
        internal List<DataTreeNode> _newSelectedNodes;

        public DataTreeSelectionEventArgs()
        {
            _oldSelectedNodes=new List<DataTreeNode>();
            _newSelectedNodes=new List<DataTreeNode>();
        }

        public List<DataTreeNode> OldSelectedNodes
        {
            get { return _oldSelectedNodes; }
        }

        public List<DataTreeNode> NewSelectedNodes
        {
            get { return _newSelectedNodes; }
        }

    }

    #endregion // DataTreeSelectionEventArgs class




    #region DataTreeCheckBoxSelectionEventArgs class
    /// <summary>
    /// Built the same way as the selection arguments: two empty lists, filled through the internal
    /// fields and returned as live instances.
    /// </summary>
    public class DataTreeCheckBoxSelectionEventArgs : System.EventArgs
    {
        internal List<DataTreeNode> _oldCheckedNodes;
        internal List<DataTreeNode> _newCheckedNodes;

        public DataTreeCheckBoxSelectionEventArgs()
        {
            _oldCheckedNodes = new List<DataTreeNode>();
            _newCheckedNodes = new List<DataTreeNode>();
        }

        public List<DataTreeNode> OldCheckedNodes
        {
            get { return _oldCheckedNodes; }
        }

        public List<DataTreeNode> NewCheckedNodes
        {
            get { return _newCheckedNodes; }
        }

    }

    #endregion // DataTreeCheckBoxSelectionEventArgs class

    #region DataTreeNodeDroppedEventArgs class

    /// <summary>
    /// Every value is fixed in the constructor with no setters. The source and destination trees
    /// are stored separately, alongside the source id, effect, drop point and text.
    /// </summary>
    public class DataTreeNodeDroppedEventArgs : System.EventArgs
    {
        private WebDataTree _sourceTree;
        private WebDataTree _destTree;

        private DataTreeNode _sourceNode;
        private DataTreeNode _destNode;
        private string _sourceId;
        private DragDropEffect _dragDropEffect;
        private DragDropPoint _dropPoint;
        private string _dataText;


        public DataTreeNodeDroppedEventArgs(WebDataTree sourceTree, WebDataTree destTree, DataTreeNode sourceNode, DataTreeNode destNode, string sourceId, DragDropEffect dragDropEffect, DragDropPoint dropPoint, string dataText)
        {
            _sourceTree = sourceTree;
            _destTree = destTree;

            _sourceNode = sourceNode;

            _destNode = destNode;
            _sourceId = sourceId;

            _dragDropEffect = dragDropEffect;
            _dropPoint = dropPoint;
            _dataText = dataText;
        }

        public WebDataTree SourceTree
        {
            get { return _sourceTree; }
        }
        public WebDataTree DestTree
        {
            get { return _destTree; }
        }

        public DataTreeNode SourceNode
        {
            get { return _sourceNode; }
        }

        public DataTreeNode DestNode
        {
            get { return _destNode; }
        }

        public string SourceId
        {
            get { return _sourceId; }
        }

        public DragDropEffect DragDropEffect
        {
            get { return _dragDropEffect; }
        }

        public DragDropPoint DragDropPoint
        {
            get { return _dropPoint; }
        }

        public string DataText
        {
            get { return _dataText; }
        }
    }
    #endregion // DataTreeNodeDroppedEventArgs class


    #region DataTreeCommandEventArgs class
    public class DataTreeCommandEventArgs : CommandEventArgs
    {
        private object commandSource;
        private DataTreeNode node;

        /// <summary>
        /// The CommandEventArgs base constructor copies the command name and argument from
        /// originalArgs; the node and the command source are added on top of them.
        /// </summary>
        public DataTreeCommandEventArgs(DataTreeNode node, object commandSource, CommandEventArgs originalArgs) : base(originalArgs)
        {
            this.node = node;
            this.commandSource = commandSource;
        }

        public object CommandSource
        {
            get { return commandSource; }
        }


        public DataTreeNode Node
        {
            get { return node; }
        }
    }
    #endregion // DataTreeCommandEventArgs class
}
