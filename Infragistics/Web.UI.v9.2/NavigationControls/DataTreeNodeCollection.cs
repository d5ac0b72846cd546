using System;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// A collection of <see cref="DataTreeNode"/> instances.
	/// </summary>
	public class DataTreeNodeCollection :NavItemCollection
	{
		#region Properties

		internal WebDataTree DataTree
		{
			get
			{
				return NavControl as WebDataTree;
			}
		}
		#endregion Properties

		#region Methods

		#region Public Methods

		/// <summary>
		/// Creates a <see cref="DataTreeNode"/> with the specified text.  
		/// </summary>
		///<remarks>If the accompanying <see cref="DataTree"/> is in an Ajax/callback situation, then a 
		///reference to the tree is not available for use by the <see cref="DataTreeNode"/> collection.</remarks>
		/// <param name="text">the text to be assigned to the new <see cref="DataTreeNode"/>.</param>
		/// <returns>A DataTreeNode.</returns>
		public DataTreeNode Add( string text )
		{
			DataTreeNode node = (DataTreeNode)this.CreateItem();
			// The node is added before Text is set, so references are in place before any property
			// is written.
			this.Add( node );

			node.Text = text;

			return node;
		}

		/// <summary>
		/// Creates a <see cref="DataTreeNode"/> with the specified text and key.  
		/// </summary>
		///<remarks>If the accompanying <see cref="DataTree"/> is in an Ajax/callback situation, then a 
		///reference to the tree is not available for use by the <see cref="DataTreeNode"/> collection.  
		///Thus - the added <see cref=" DataTreeNode"/> will not appear to have a reference back to its
		///parent DataTree instance.  In this case, the method <see cref="DataTreeNodeCollection.Add(DataTreeNode)"/>
		///can be used to pass in a properly configured <see cref="DataTreeNode"/> from the sever.
		///Please see <see cref=" DataTreeNodeCollection.Add(DataTreeNode)"/> for more information.</remarks>
		/// <param name="text">the text to be assigned to the new <see cref="DataTreeNode"/>.</param>
		/// <param name="key">Unique identifying string for a <see cref="DataTreeNode"/>.</param>
		/// <returns>A DataTreeNode</returns>
		public DataTreeNode Add( string text, string key )
		{
			DataTreeNode node = (DataTreeNode)this.CreateItem();
			this.Add(node);

			node.Text = text;
			node.Key = key;

			return node;
		}


		/// <summary>
		/// Adds a <see cref="DataTreeNode"/> node instance to the collection.  
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// This method is most useful when issuing ajax/callbacks with a configured node on the back end - and there
		/// is no access from the <see cref="DataTreeNode"/>s - being a child of a <see cref="DataTreeNode"/> in a collection - to its relative parent tree instance.  
		/// Setting the parent in this <see cref="DataTreeNode"/> scenario can help resolve ajax callbacks to expand or shrink nodes.
		/// </p>
		/// </remarks>
		public void Add( DataTreeNode item )
		{
			InternalAdd( item );

			// References are initialised only once the collection tracks view state; earlier, a
			// node keeps whatever ControlMain and Owner it already had.
			if ( ((System.Web.UI.IStateManager)this).IsTrackingViewState )
				InitializeReferences( item );
		}

		/// <summary>
		/// Creates a new <see cref="UIObject"/> to be 
		/// added to the <see cref="Infragistics.Web.UI.Framework.UIObjectCollection"/>.
		/// </summary>
		protected internal override HierarchicalUIObject CreateItem( )
		{
			// if the tree is null, return a new node.  This scenario is 
			// neccessary because in the parsing of the controll, we can't
			// be sure that a reference has been set.

			if ( this.ControlMain == null )
				return new DataTreeNode();
			else
				return base.CreateItem();
		}

		/// <summary>
		/// Sets ControlMain and Owner through the whole subtree, so a node built separately,
		/// children included, joins this tree.
		/// </summary>
		internal void InitializeReferences( DataTreeNode node )
		{
			node.ControlMain = this.ControlMain;
			node.Owner = this;

			if ( node.HasChildren )
			{
				node.Nodes.ControlMain = this.ControlMain;
			}

			foreach ( DataTreeNode childNode in node.Nodes )
			
				node.Nodes.InitializeReferences( childNode );
		}


		/// <summary>
		/// Adds New DataTreeNode objects.
		/// </summary>
		/// <param name="items">DataTreeNode objects to be added.</param>
		public void AddRange( DataTreeNode[] items )
		{
			// A null array is ignored; each node goes through Add, so the references rule for Add
			// applies here too.
			if ( items != null )
				foreach ( DataTreeNode node in items )
					this.Add( node );
		}

		/// <summary>
		/// Inserts a DataTreeNode into the collection.
		/// </summary>
		/// <param name="index">Position to be inserted.</param>
		/// <param name="item">DataTreeNode to be inserted.</param>
		public void Insert( int index, DataTreeNode item )
		{
			// Unlike Add, Insert never calls InitializeReferences.
			base.InternalInsert( index, item );
		}

		/// <summary>
		/// Moves a DataTreeNode to a given position in the collection.
		/// </summary>
		/// <param name="item">DataTreeNode instance to be moved.</param>
		/// <param name="index">Index of position where item is to be located.</param>
		public void Move( DataTreeNode item, int index )
		{
			this.InternalMove( item, index );
		}

		/// <summary>
		/// Returns the index of a specified DataTreeNode.
		/// </summary>
		/// <param name="item">DataTreeNode to return index of.</param>
		/// <returns>Returns the index of specified group of DataTreeNode.</returns>
		public int IndexOf( DataTreeNode item )
		{
			return base.IndexOf( item ); 
		}

		/// <summary>
		/// Returns whether a given DataTreeNode is in the collection.
		/// </summary>
		/// <param name="item">Indicates a DataTreeNode instance to be checked.</param>
		/// <returns>Returns a boolean indicating that a DataTreeNode selected exists in the collection.</returns>
		public bool Contains( DataTreeNode item )
		{
			return base.Contains( item );
		}

		/// <summary>
		/// Removes a DataTreeNode from the collection.
		/// </summary>
		/// <param name="item">DataTreeNode to be removed.</param>
		public void Remove( DataTreeNode item )
		{
			this.InternalRemove( item );
		}
		#endregion

		#endregion Methods

		/// <summary>
		/// Gets or sets the <see cref="DataTreeNode"/> at the specified index.
		/// </summary>
		public DataTreeNode this[int index]
		{
			get { return (DataTreeNode)(base[index]); }
			set { base[index] = value; }
		}

		/// <summary>
		/// Returns the first <see cref="DataTreeNode"/> with the specified text, or null if not found.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public DataTreeNode FindNodeByText(string text)
		{
			return (DataTreeNode)this.FindNavItemByText(text);
		}

		/// <summary>
		/// Returns the first <see cref="DataTreeNode"/> with the specified value, or null if not found.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public DataTreeNode FindNodeByValue(string value)
		{
			return (DataTreeNode)this.FindNavItemByValue( value );
		}

		/// <summary>
		/// Returns the first <see cref="DataTreeNode"/> with the specified key, or null if not found.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public DataTreeNode FindNodeByKey(string key)
		{
			return (DataTreeNode)this.FindNavItemByKey( key );
			
		}
	}
}
