using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// A <see cref="NavItemBinding"/> used for a <see cref="DataTree"/>.
	/// </summary>
	public class DataTreeNodeBinding :NavItemBinding
	{
		/// <summary>
		/// This key is the slot for ImageUrlField in the binding's property store.
		/// </summary>
		private const string ImageUrlFieldID = "node1";

		#region Properties

		#region Public Properties

		/// <summary>
		/// Specifies the field the will be used as the <see cref="DataTreeNode.ImageUrl"/> property for bound <see cref="DataTreeNode"/> instances.
		/// </summary>
		[DefaultValue("")]
		[TypeConverter( "System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" )]
		public string ImageUrlField
		{
			get
			{
				return (string)this.GetValue( ImageUrlFieldID, string.Empty );
			}
			set
			{
				this.SetValue( ImageUrlFieldID, value );
			}
		}


		#endregion Public Properties

		#endregion Properties




		#region Base Class Overrides

		/// <summary>
		/// Method called before any binding is done.  Override this method to
		/// initialize any logic prior to binding.
		/// </summary>
		/// <param name="descriptors">A collection of <see cref="PropertyDescriptor"/> objects that belong to the data that will be bound.</param>
		protected override void PreBind( PropertyDescriptorCollection descriptors )
		{
			base.PreBind( descriptors );
			// The descriptor is looked up once per bind, case-insensitively; an unknown field name
			// leaves it null, so no image is bound.
			if ( !string.IsNullOrEmpty( this.ImageUrlField ) )
			{
				this._imageUrlDescriptor = descriptors.Find( this.ImageUrlField, true );
			}
		}

		/// <summary>
		/// Called when a new data object is binding to provide a method to transfer the property mapped values.
		/// </summary>
		/// <param name="webObject"></param>
		/// <param name="value"></param>
		protected override void BindValue( IDataObject webObject, object value )
		{
			DataTreeNode node = (DataTreeNode) webObject;

			if ( this._imageUrlDescriptor != null )
			{
				object property = this._imageUrlDescriptor.GetValue( value );
				// A null data value leaves ImageUrl null, not the text "null".
				node.ImageUrl = property != null? property.ToString() : null;
			}


			// Runs after ImageUrl is set, so the base mappings are applied last and can overwrite
			// it.
			base.BindValue( webObject, value );
		}
 
		/// <summary>
		/// Determines whether to bind to subsequent levels.
		/// </summary>
		/// <param name="webObject"></param>
		/// <param name="hierarchyData"></param>
		/// <returns></returns>
		protected override bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, IHierarchyData hierarchyData )
		{
			DataTreeNode node = (DataTreeNode)webObject;

			WebDataTree tree = (WebDataTree)node.NavControl;

			// first check to make sure the levels are configured correctly
			if ( tree.InitialDataBindDepth != -1 && tree.InitialExpandDepth > tree.InitialDataBindDepth )
				throw new Exception("InitialExpandDepth can not be greater than InitialDataBindDepth.");

			// If it doesn't look like we have reached the max data bind depth and there is no child enumerator for this
			// node, we don't need to bind this node. It was causing problems to set the set IsParent to false for nodes
			// with hierarchy data, but no child enumerables, because WebDataTree sets the ServerOnClick to, "this.doNodeClick(}".
			// If the node has a child object, but no enumerable, doNodeClick fires a callback, which causes an error because
			// there is no eventArg to parse.
			if ( tree.MaxDataBindDepth > -1 && node.Level >= tree.MaxDataBindDepth )
			{
				node.IsEmptyParent = false;
				return false;
			}
			else if ( tree.EnableAjax == true )
			{
				// Fetching the first child only checks whether the node has any children; the rest
				// of the data is not read here.
				IHierarchicalEnumerable children = hierarchyData.GetChildren();
				System.Collections.IEnumerator childrenEnumerator = children.GetEnumerator();
				if ( childrenEnumerator.MoveNext() == false )
				{
					// Don't bind this node if there are no child nodes and we are doing an Ajax callback. It is a
					// wasted round trip to the server to bind objects which we know will not be used.
					return false;
				}

				// In AJAX scenarios we want to delay binding until necessary
				// if we don't need to expand the node we set it as an empty parent

				// The node should only be marked as an empty parent if it has any child nodes, which we checked above.
				node.IsEmptyParent = true;

				// Only set Expanded to false if we are not doing a callback. The DataTree will keep track of the preserved
				// nodes between callbacks.
				if ( tree.IsInsideCallback == false )
				{
					// Inside the initial bind depth, for example depth 2 means levels 0 and 1:
					// nodes below InitialExpandDepth open, and the others stay collapsed but still
					// bind.
					if ( tree.InitialDataBindDepth == -1 || tree.InitialDataBindDepth > node.Level )
					{
						if ( node.Level < tree.InitialExpandDepth )
						{
							// If the tree is expanded, this node should not be marked as an empty parent.
							node.Expanded				= true;
							node.IsEmptyParent = false;
						}
						else
						{
							node.Expanded			= false;
						
							// It could be that there are child nodes, but this is the AJAX enabled server scenario, so the children
							// are not being bound anyway.
							node.IsEmptyParent = tree.EnableAjax;
						}
					
						return true;
					}
					else if ( tree.ControlState != null )
					{
						// Beyond the initial depth, a node still binds when the saved control
						// state records it as expanded at this address.
						Pair pair					= (Pair)tree.ControlState;
						List<Pair> lstExpandedNodes = (List<Pair>)pair.First;

						foreach ( Pair expanded in lstExpandedNodes )
						{
							if ( node.FullAddress == (string)expanded.First && (bool)expanded.Second == true  )
								return true;
						}

						// It also binds when a pending CodedExpand transaction targets this
						// address with the parameter 1.
						DataTreeBot bot = ((IControlMain)tree).RunBot as DataTreeBot;
						object[] lists = (object[])bot.TransactionListsInternal[1];
						Dictionary<string, object> dictionary = (Dictionary<string, object>)lists[0];
						foreach ( KeyValuePair<string, object> pair1 in dictionary )
						{
							object[] obj = (object[])pair1.Value;

							string  id = (string)obj[0];

							int commandName = Convert.ToInt32( obj[1] );

							if ( commandName == (int)CommandName.CodedExpand && node.FullAddress == id )
							{
								int expandedParameter = Convert.ToInt32(obj[2]);
								if (expandedParameter == 1)
									return true;
							}
						}

					}

					return false;
				}

				// Inside a callback, nodes that need binding are tracked by the tree itself, so
				// this method does not bind them.
				return false;
			}
			else if ( tree.InitialExpandDepth > 0 )
			{
				// Without AJAX every level binds, and only the expanded state depends on
				// InitialExpandDepth.
				if ( node.Level < tree.InitialExpandDepth )
					node.Expanded = true;
			}

			return true;
			
			
		}

		#endregion



		private System.ComponentModel.PropertyDescriptor _imageUrlDescriptor;


	}
}
