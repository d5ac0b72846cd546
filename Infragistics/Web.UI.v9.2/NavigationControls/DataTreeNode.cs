using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Web.UI.HtmlControls;
using System.Resources;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Represents an individual node in the WebDataTree.
	/// </summary>
	public class DataTreeNode :NavItem, INamingContainer
	{
		/// <summary>
		/// The numeric IDs index this node's property store and must stay unique and below
		/// PropCount (18); they are kept apart from the IDs the base class uses, so renumbering one
		/// shifts which stored slot a property reads after a postback.
		/// </summary>
		private enum PropertyIDs
		{
			Expanded = 7,
			Editable = 10,
			CssClass = 11,
			SelectedCssClass = 12,
			ActiveCssClass = 13,
			HoverCssClass = 14,
			DisabledCssClass = 15,
			CheckState = 16
		}

		/// <summary>
		/// Created lazily by CheckBox and kept in step with CheckState through the CheckState
		/// setter.
		/// </summary>
		private Infragistics.Web.UI.Framework.ImageCheckBox _checkBox;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DataTreeNode()
		{
		}

		/// <summary>
		/// Specifies the css class to be applied to the node.
		/// </summary>
		[DefaultValue( "" )]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_CssClass")]
		public string CssClass
		{
			get
			{
                return (string)this.GetValue( PropertyIDs.CssClass, string.Empty );
			}
			set
			{
                this.SetValue( PropertyIDs.CssClass, value );
			}
		}

		/// <summary>
		/// Specifies the css class to be applied to the node when it is selected.
		/// </summary>
		[DefaultValue( "" )]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_SelectedCssClass")]
		public string SelectedCssClass
		{
			get
			{
				return (string)this.GetValue( PropertyIDs.SelectedCssClass, string.Empty );
			}
			set
			{
				this.SetValue( PropertyIDs.SelectedCssClass, value );
			}
		}

		/// <summary>
		/// Specifies the css class to be applied to the node when it is active.
		/// </summary>
		[DefaultValue( "" )]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_ActiveCssClass")]
		public string ActiveCssClass
		{
			get
			{
				return (string)this.GetValue( PropertyIDs.ActiveCssClass, string.Empty );
			}
			set
			{
				this.SetValue( PropertyIDs.ActiveCssClass, value );
			}
		}

		/// <summary>
		/// Specifies the css class to be applied to the node when the mouse is hovering over it.
		/// </summary>
		[DefaultValue( "" )]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_HoverCssClass")]
		public string HoverCssClass
		{
			get
			{
				return (string)this.GetValue( PropertyIDs.HoverCssClass, string.Empty );
			}
			set
			{
				this.SetValue( PropertyIDs.HoverCssClass, value );
			}
		}

		/// <summary>
		/// Specifies the css class to be applied to the node when it is disabled.
		/// </summary>
		[DefaultValue( "" )]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DTN_P_DisabledCssClass")]
		public string DisabledCssClass
		{
			get
			{
				return (string)this.GetValue( PropertyIDs.DisabledCssClass, string.Empty );
			}
			set
			{
				this.SetValue( PropertyIDs.DisabledCssClass, value );
			}
		}

		/// <summary>
		/// Specifies whether the node is expanded.
		/// </summary>
		[DefaultValue( false )]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Expanded")]
		public bool Expanded
		{
			get
			{
				return (bool)this.GetValue( PropertyIDs.Expanded, false );
			}
			set
			{
				// The value is stored before the active-node check so that EnsureActiveVisible
				// sees the node as already collapsed.
				this.SetValue( PropertyIDs.Expanded, value );

                // Collapsing can hide the active node inside this subtree, so the tree is asked to
                // move it to a visible node; this is skipped while the node does not yet belong
                // to a WebDataTree.
                if ( !value && this.DataTree != null )
                    this.DataTree.EnsureActiveVisible( this );
			}
		}

		/// <summary>
		/// Specifies whether the node is selected.
		/// </summary>
		[DefaultValue( false )]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_DTN_P_Selected")]
		public bool Selected
		{
			get
			{
				// Selection is kept as a client UI flag, not in the PropertyIDs store, so the
				// client can round-trip it with the other flags.
				return (bool)this.GetValue( ClientUIFlags.Selected, false, ClientUIFlagType.Boolean );
			}
			set
			{
                // Skipping an unchanged value avoids writing the flag, so setting the current
                // state leaves the flag storage untouched.
                if ( this.Selected == value )
                    return;
				this.SetValue( ClientUIFlags.Selected, value );
			}
		}

		/// <summary>
		/// Specifies whether the node is checked.
		/// </summary>
		[DefaultValue( CheckBoxState.Unchecked )]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_DTN_P_CheckState")]
		public CheckBoxState CheckState
		{
			get
			{
				return (CheckBoxState)this.GetValue( PropertyIDs.CheckState, CheckBoxState.Unchecked );
			}
			set
			{
				// The stored value comes first; the checkbox, when it already exists, only mirrors
				// it for rendering.
				this.SetValue( PropertyIDs.CheckState, value );

                if (_checkBox != null)
                    _checkBox.State = value;
			}
		}

		/// <summary>
		/// Specifies whether the node is editable.
		/// </summary>
		[DefaultValue( DataTreeNodeEditableProps.Auto )]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DTN_P_Editable")]
		public DataTreeNodeEditableProps Editable
		{
			get
			{
				return (DataTreeNodeEditableProps)this.GetValue( PropertyIDs.Editable, DataTreeNodeEditableProps.Auto );
			}
			set
			{
				this.SetValue( PropertyIDs.Editable, value );
			}
		}

        /// <summary>
		/// Returns the <see cref="ImageCheckBox"/> used to display the check state.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal ImageCheckBox CheckBox
		{
			get
			{
                // Built on first use and seeded from CheckState; from then on the CheckState
                // setter keeps it current.
                if (_checkBox == null)
                {
                    // Needs DataTree to be set, because RunBot is read from it.
                    _checkBox = new ImageCheckBox(this, this.DataTree.RunBot, "check", string.Empty);
                    _checkBox.State = this.CheckState;
                }

				return _checkBox;
			}
		}

		/// <summary>
		/// Returns the containing DataTree.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public WebDataTree DataTree
		{
			get
			{
				return this.NavControl as WebDataTree;
			}
		}

		/// <summary>
		/// Gets a reference to the node that proceeds this one.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public DataTreeNode PreviousNode
		{
			get
			{
				// see if this node has siblings
				int index = this.Index;
				// Siblings are the parent's children, or the tree's root Items for a top-level
				// node.
				DataTreeNodeCollection nodes;

				if ( this.ParentNode != null )
					nodes = this.ParentNode.Nodes;
				else
					nodes = this.NavControl.Items as DataTreeNodeCollection;

				// if the index is not the first in the parent collection return it.
				if (index > 0)
					return nodes[index - 1];
				else
					return null;
			}
		}

		/// <summary>
		/// Gets a reference to the node that proceeds this one.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public DataTreeNode NextNode
		{
			get
			{
				// see if this node has siblings
				int index = this.Index;
                
				DataTreeNodeCollection nodes;

				if ( this.ParentNode != null )
					nodes = this.ParentNode.Nodes;
				else
					nodes = this.NavControl.Items as DataTreeNodeCollection;

				// if the index is not the last in the parent collection return it.
				if ( index < nodes.Count - 1 )
					return nodes[ index + 1 ];
				else
					return null;
			}
		}

		/// <summary>
		/// Gets a reference to the node that is the parent of this one.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public DataTreeNode ParentNode
		{
			get
			{
				return this.ParentItem as DataTreeNode;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="DataTreeNodeCollection"/> which contains the child nodes.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content ), Browsable( false )]
		[PersistenceModeAttribute( PersistenceMode.InnerProperty )]
		public DataTreeNodeCollection Nodes
		{
			get
			{
                // A node not yet attached to a control, for example during markup parsing, gets
                // its own child collection, so Nodes is never null before the node joins a tree.
                if (this.NavControl == null && !this.InnerItemsInitialized)
                {
                    DataTreeNodeCollection coll = new DataTreeNodeCollection();
                    this.InitializeReferences(coll, this.NavControl, this);
                    
                    this.InnerItems = coll;
                }

				return (DataTreeNodeCollection)this.InnerItems;
			}
		}

		/// <summary>
		/// Expands the node and all child nodes.
		/// </summary>
		public void ExpandChildren()
		{
			this.Expanded = true;

			// Recursion covers every descendant depth-first; each node is expanded before its
			// children.
			foreach ( DataTreeNode node in this.Nodes )
				node.ExpandChildren();
		}

		/// <summary>
		/// Expands the node and all its anscestors.
		/// </summary>
		public void ExpandAnscestors()
		{
			// Only the ancestors are expanded; this node's own Expanded value is left unchanged.
			if ( this.ParentNode != null )
			{
				this.ParentNode.Expanded = true;
				this.ParentNode.ExpandAnscestors();
			}
		}

		/// <summary>
		/// Collapses the node and all child nodes.
		/// </summary>
		public void CollapseChildren()
		{
			// Every descendant collapses through the Expanded setter, so each one runs the
			// active-node visibility check.
			this.Expanded = false;

			foreach ( DataTreeNode node in this.Nodes )
				node.CollapseChildren();
		}
		

		/// <summary>
		/// Collapses the node and all its anscestors.
		/// </summary>
		public void CollapseAncestors()
		{
			if ( this.ParentNode != null )
			{
				// Only the ancestors are collapsed; this node's own Expanded value is left
				// unchanged.
				this.ParentNode.Expanded = false;
				this.ParentNode.CollapseAncestors();
			}
		}

		/// <summary>
		/// Removes this node from its collection.
		/// </summary>
		public void Remove()
		{
			// A top-level node has no ParentNode and is removed from the tree's root collection,
			// which requires ControlMain to be a WebDataTree.
			if ( this.ParentNode != null )
				this.ParentNode.Nodes.Remove( this );
			else
				((WebDataTree)this.ControlMain).Nodes.Remove( this );
		}

		internal void CallLoadClientProperties( object[] values )
		{
			LoadClientProperties( values );
		}

		/// <summary>
		/// Returns the address of the node relative to all other nodes based on its position in the heirarchy.
		/// </summary>
		protected internal override string FullAddress
		{
			get
			{
                // Outside an HTTP request, for example at design time, the normal hierarchical
                // address is used.
                if (System.Web.HttpContext.Current == null)
                    return base.FullAddress;

                // see if this is a callback
                if (false == ((WebDataTree)Owner.ControlMain).IsInsideCallback)
                    return base.FullAddress;

                // if the viewstate is enabled then we will get child items w/ original indexes
                if (((WebDataTree)Owner.ControlMain).EnableViewStateInternal)
                    return base.FullAddress;


                // A root node's address is just its index, for example "2".
                if (Level == 0)
                    return this.Index.ToString();

                // When we're in a callback, we should use the callback address 
                // since the node may not have a reference to its parent to get the address.
                string parent = ((WebDataTree)Owner.ControlMain).CallbackNodeAddress;

                return parent + "." + Index;
			}
		}

		/// <summary>
		/// Deep copies the object instance.
		/// </summary>
		/// <returns>An object that is a clone of the object instance.</returns>
		public override object Clone( )
		{
			// The copy comes from the owning control's factory, so this node must already belong
			// to a control.
			DataTreeNode copy = (DataTreeNode) this.NavControl.CreateItem() as DataTreeNode;

			copy.Value					= this.Value;
			copy.Text					= this.Text;
			copy.ToolTip				= this.ToolTip;
			copy.Enabled				= this.Enabled;
			copy.NavigateUrl			= this.NavigateUrl;
			copy.Target					= this.Target;
			copy.CssClass				= this.CssClass;
			copy.DataItem				= this.DataItem;
			copy.DataPath				= this.DataPath;
			copy.Enabled				= this.Enabled;
			copy.Expanded				= this.Expanded;
			copy.ImageUrl				= this.ImageUrl;
			copy.ImageToolTip			= this.ImageToolTip;
			copy.Key					= this.Key;
			copy.NavigateUrl			= this.NavigateUrl;
			copy.Selected				= this.Selected;
			copy.CheckState				= this.CheckState;
			copy.Target					= this.Target;
			copy.TemplateId				= this.TemplateId;
			copy.Text					= this.Text;
			copy.ToolTip				= this.ToolTip;
			copy.Value					= this.Value;
			
			((IStateManager)copy).TrackViewState();

            // The copy has a control reference but no Owner collection until something adds it to
            // one.
            copy.NavControl = this.NavControl;
			return copy;

		}

		/// <summary>
		/// Clones the DataTreeNode.  Specifying whether to clone child nodes if any.
		/// </summary>
		/// <param name="deepClone">Determines whether to clone child nodes.</param>
		/// <returns>A DataTreeNode cloned from the instance.</returns>
		public virtual DataTreeNode Clone( bool deepClone )
		{
			DataTreeNode copy = (DataTreeNode) Clone();

			// Each child is cloned recursively and then added to the copy's collection, so the
			// whole subtree is duplicated.
			if ( deepClone == true && this.HasChildren == true )
					foreach ( DataTreeNode node in this.Nodes )
					{
						DataTreeNode nodeCopy = node.Clone( deepClone );
						copy.Nodes.Add( nodeCopy );
                        // Owner and ControlMain are set again after Add so that the cloned child
                        // resolves its collection and control even when Add did not initialise
                        // references.
                        nodeCopy.Owner = copy.Nodes;
                        copy.Nodes.ControlMain = copy.ControlMain;
					}

			return copy;
		}




		
		#region Base Class Overrides

		/// <summary>
		/// Ensures the selection flag has been updated to track the current state of the object.
		/// </summary>
		protected override void EnsureFlags()
		{
			base.EnsureFlags();

			// The Selected flag is rewritten every time, so the client flag always matches the
			// current server value.
			if ( Selected == true )
				// keep track of the selected index
				EnsureFlag( ClientUIFlags.Selected, true );
			else
				EnsureFlag( ClientUIFlags.Selected, false );
		}

		/// <summary>
		/// Retrieves the number of properties stored for the object.
		/// </summary>
		protected override int PropCount
		{
			// Must stay greater than the highest PropertyIDs value (16) and also cover the slots
			// the base class uses.
			get { return 18; }
		}
		#endregion //Base Class Overrides
	}

	/// <summary>
	/// A <see cref="DataTreeNode"/> used for callback scenarios.
	/// </summary>
	public class CallbackParentNode :DataTreeNode
	{
		private WebDataTree _dataTree;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataTree">A reference to the <see cref="WebDataTree"/>.</param>
		public CallbackParentNode(WebDataTree dataTree)
		{
			this._dataTree = dataTree;
		}
		/// <summary>
		/// Returns an empty address.
		/// </summary>
		protected internal override string FullAddress
		{
			get
			{
				// An empty address stops a parent prefix from being added in front of the
				// children's addresses.
				return "";
			}
		}

		/// <summary>
		/// Returns the Level.
		/// </summary>
		public override int Level
		{
			get
			{
				return 0;
			}
		}
		
		#region NavControl

		/// <summary>
		/// Gets or sets a reference to the containing control.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new virtual NavControl NavControl
		{
			// The setter casts to WebDataTree, so any other NavControl type throws
			// InvalidCastException; it also sets ControlMain so both references match.
			set 
			{ 
				this._dataTree = (WebDataTree)value;
				ControlMain = value; 
			}
			get 
			{
				return this._dataTree;
			}
		}

		#endregion // NavControl



	}

}
