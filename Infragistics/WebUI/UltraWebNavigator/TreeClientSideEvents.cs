namespace Infragistics.WebUI.UltraWebNavigator
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using Infragistics.WebUI.UltraWebNavigator;

	/// <summary>
	/// Contains string properties whose assigned values represent subroutines that can react to events raised
	/// by the Tree control within the client application.  
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// In any given subroutine containing a client-side event response, the name of the
	/// Tree control itself can be retrieved within the context of your client-side script:
	/// </p>
	/// <p class="body">
	/// <B>var</B> oTree = igtree_getTreeById('UltraWebTree1' );<BR/>
	/// In this example, 'UltraWebTree1' is assumed to be the string ID of a UltraWebTree control.
	/// The UltraWebTree control in this example is assumed to be client-side scriptable. 
	/// </p>
	/// </remarks>
    [Serializable()]
    public class TreeClientSideEvents : IStateManager
    {
		#region  Class Level Declarations
		/// <summary>
		/// Type name the designer resolves to edit handler names; it is only loaded at design time.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Midenix.WebUI.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
        /// <summary>
        /// This flag is remembered so that a StateBag created after TrackViewState also starts
        /// tracking.
        /// </summary>
        private bool _isTrackingViewState;
        /// <summary>
        /// The bag stays null until some property is read or written; see the ViewState getter.
        /// </summary>
        private StateBag _viewState;
		#endregion
		
		#region DragStart
		/// <summary>
		/// The name of the subroutine invoked when the client DragStart event has been raised.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DragStart")]
		[NotifyParentProperty( true )]
		public string DragStart
		{
			get
			{
				// An unset handler reads back as null. The cast requires any value stored under
				// this key to be a string.
				return ((string) ViewState["DragStart"]);
			
			}
			set
			{

				// Once tracking has started, setting through the bag marks the key dirty, so the
				// value is kept in the saved page state.
				ViewState["DragStart"] = value;


			}
		
		}
		/// <summary>
		/// The name of the subroutine invoked when the client Drag event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[LocalizedDescription("LD_TreeClientSideEvents_P_Drag")]
		[NotifyParentProperty( true )]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		public string Drag
		{
			get
			{
				return ((string) ViewState["Drag"]);
			}
			set
			{
				ViewState["Drag"] = value;
			}
		
		}

		/// <summary>
		/// The name of the subroutine invoked when the client Drop event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_Drop")]
		public string Drop
		{
			get
			{
				return ((string) ViewState["Drop"]);
			}
			set
			{
				ViewState["Drop"] = value;
			}
		
		}

		/// <summary>
		/// The name of the subroutine invoked when the client DragEnd event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DragEnd")]
		public string DragEnd
		{
			get
			{
				return ((string) ViewState["DragEnd"]);
			}
			set
			{
				ViewState["DragEnd"] = value;
			}
		
		}
		/// <summary>
		/// The name of the subroutine invoked when the client DragEnter event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DragEnter")]
		public string DragEnter
		{
			get
			{
				return ((string) ViewState["DragEnter"]);
			}
			set
			{
				ViewState["DragEnter"] = value;
			}
		
		}

		/// <summary>
		/// The name of the subroutine invoked when the client DragLeave event has been raised.
		/// </summary>		
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DragLeave")]
		public string DragLeave
		{
			get
			{
				return ((string) ViewState["DragLeave"]);
			}
			set
			{
				ViewState["DragLeave"] = value;
			}
		
		}

		/// <summary>
		/// The name of the subroutine invoked when the client DragOver event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("oTree, oNode, oDataTransfer, oEvent")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DragOver")]
		public string DragOver
		{
			get
			{
				return ((string) ViewState["DragOver"]);
			}
			set
			{
				ViewState["DragOver"] = value;
			}
		}
		#endregion
		#region AfterBeginNodeEdit
		/// <summary>
		/// The name of the subroutine invoked when the client AfterBeginNodeEdit event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_AfterBeginNodeEdit")]
		public string AfterBeginNodeEdit
		{
			get
			{
				// All handler properties follow the same pattern: one bag key per property, named
				// exactly as the property, so renaming a key changes what earlier saved state
				// restores.
				return ((string) ViewState["AfterBeginNodeEdit"]);
			}
			set
			{
				ViewState["AfterBeginNodeEdit"] = value;
			}
		
		}
		#endregion
		#region AfterEndNodeEdit
		/// <summary>
		/// The name of the subroutine invoked when the client AfterEndNodeEdit event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_AfterEndNodeEdit")]
		public string AfterEndNodeEdit
		{
			get
			{
				return ((string) ViewState["AfterEndNodeEdit"]);
			}
			set
			{
				ViewState["AfterEndNodeEdit"] = value;
			}
		
		}
		#endregion
		#region AfterNodeSelectionChange
		/// <summary>
		/// The name of the subroutine invoked when the client AfterNodeSelectionChange event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_AfterNodeSelectionChange")]
		public string AfterNodeSelectionChange
		{
			get
			{
				return ((string) ViewState["AfterNodeSelectionChange"]);
			}
			set
			{
				ViewState["AfterNodeSelectionChange"] = value;
			}
		}
		#endregion
		#region AfterNodeUpdate
		/// <summary>
		/// The name of the subroutine invoked when the client AfterNodeUpdate event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_TreeClientSideEvents_P_AfterNodeUpdate")]
		[NotifyParentProperty( true )]
		public string AfterNodeUpdate
		{
			get
			{
				return ((string) ViewState["AfterNodeUpdate"]);
			}
			set
			{
				ViewState["AfterNodeUpdate"] = value;
			}
		
		}
		#endregion
		#region BeforeBeginNodeEdit
		
		/// <summary>
		/// The name of the subroutine invoked when the client BeforeBeginNodeEdit event has been raised.
		/// </summary>
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_BeforeBeginNodeEdit")]
		public string BeforeBeginNodeEdit
		{
			get
			{
				return ((string) ViewState["BeforeBeginNodeEdit"]);
			}
			set
			{
				ViewState["BeforeBeginNodeEdit"] = value;
			}
		
		}
		#endregion
		#region BeforeEndNodeEdit
		
		/// <summary>
		/// The name of the subroutine invoked when the client BeforeEndNodeEdit event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, newValue")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_BeforeEndNodeEdit")]
		public string BeforeEndNodeEdit
		{
			get
			{
				return ((string) ViewState["BeforeEndNodeEdit"]);
			}
			set
			{
				ViewState["BeforeEndNodeEdit"] = value;
			}
		
		}
		#endregion
		#region BeforeNodeSelectionChange
		/// <summary>
		/// The name of the subroutine invoked when the client BeforeNodeSelectionChange event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, oldNodeId, newNodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_BeforeNodeSelectionChange")]
		public string BeforeNodeSelectionChange
		{
			get
			{
				return ((string) ViewState["BeforeNodeSelectionChange"]);
			}
			set
			{
				ViewState["BeforeNodeSelectionChange"] = value;
			}
		}
		#endregion
		#region BeforeNodeUpdate
		/// <summary>
		/// The name of the subroutine invoked when the client BeforeNodeUpdate event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, newValue")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_BeforeNodeUpdate")]
		public string BeforeNodeUpdate
		{
			get
			{
				return ((string) ViewState["BeforeNodeUpdate"]);
			}
			set
			{
				ViewState["BeforeNodeUpdate"] = value;
			}
		
		}
		#endregion
		#region NodeChecked
		/// <summary>
		/// The name of the subroutine invoked when the client NodeChecked event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, bChecked")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_NodeChecked")]
		public string NodeChecked
		{
			get
			{
				return ((string) ViewState["NodeChecked"]);
			}
			set
			{
				ViewState["NodeChecked"] = value;
			}
		
		}
		#endregion 
		#region EditKeyDown
		/// <summary>
		/// The name of the subroutine invoked when the client EditKeyDown event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, keyCode")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_EditKeyDown")]
		public string EditKeyDown
		{
			get
			{
				return ((string) ViewState["EditKeyDown"]);
			}
			set
			{
				ViewState["EditKeyDown"] = value;
			}
		
		}
		#endregion 
		#region EditKeyUp
		/// <summary>
		/// The name of the subroutine invoked when the client EditKeyUp event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, keyCode")]
		[
		Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)),
		NotifyParentProperty( true ),
		LocalizedDescription("LD_TreeClientSideEvents_P_EditKeyUp")
		]
		public string EditKeyUp
		{
			get
			{
				return ((string) ViewState["EditKeyUp"]);
			}
			set
			{
				ViewState["EditKeyUp"] = value;
			}
		
		}
		#endregion
		#region InitializeTree
		/// <summary>
		/// The name of the subroutine invoked when the client InitializeTree event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_InitializeTree")]
		public string InitializeTree
		{
			get
			{
				return ((string) ViewState["InitializeTree"]);
			}
			set
			{
				ViewState["InitializeTree"] = value;
			}
		
		}
		#endregion
		#region KeyDown
		/// <summary>
		/// The name of the subroutine invoked when the client KeyDown event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, keyCode")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_KeyDown")]
		public string KeyDown
		{
			get
			{
				return ((string) ViewState["KeyDown"]);
			}
			set
			{
				ViewState["KeyDown"] = value;
			}
		
		}
		#endregion
		#region KeyUp
		/// <summary>
		/// The name of the subroutine invoked when the client KeyUp event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, keyCode")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_KeyUp")]
		public string KeyUp
		{
			get
			{
				return ((string) ViewState["KeyUp"]);
			}
			set
			{
				ViewState["KeyUp"] = value;
			}
		}
		#endregion
		#region NodeClick
		/// <summary>
		/// The name of the subroutine invoked when the client NodeClick event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId, button")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_NodeClick")]
		public string NodeClick
		{
			get
			{
				return ((string) ViewState["NodeClick"]);
			}
			set
			{
				ViewState["NodeClick"] = value;
			}
		
		}
		#endregion
		#region NodeCollapse
		/// <summary>
		/// The name of the subroutine invoked when the client NodeCollapse event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_NodeCollapse")]
		public string NodeCollapse
		{
			get
			{
				return ((string) ViewState["NodeCollapse"]);
			}
			set
			{
				ViewState["NodeCollapse"] = value;
			}
		
		}
		#endregion
		#region NodeExpand
		/// <summary>
		/// The name of the subroutine invoked when the client NodeExpand event has been raised.
		/// </summary>
				
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_NodeExpand")]
		public string NodeExpand
		{
			get
			{
				return ((string) ViewState["NodeExpand"]);
			}
			set
			{
				ViewState["NodeExpand"] = value;
			}
		
		}
		#endregion
		#region DemandLoad
		/// <summary>
		/// The name of the subroutine invoked when the client DemandLoad event has been raised.
		/// </summary>
		
		[Infragistics.WebUI.Design.ClientSideEventArguments("treeId, nodeId")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		[LocalizedDescription("LD_TreeClientSideEvents_P_DemandLoad")]
		public string DemandLoad
		{
			get
			{
				return ((string) ViewState["DemandLoad"]);
			}
			set
			{
				ViewState["DemandLoad"] = value;
			}
		
		}
		#endregion
		#region "Overloaded Methods"
		
		/// <summary>
		/// Returns an empty string;  during design and run-time, the Property Builder dialog enumerates all
		/// public properties of this object and combines its name with its value in the dialog's interface.
		/// </summary>
		/// <returns></returns>
        public override string ToString()
        {
            // An empty string lets the property builder show no summary text for this object
            // itself, only its individual properties.
            return "";
        }		
		#endregion
		#region "Utility Methods"
		#region Reset
		/// <summary>
		/// Resets all properties of this object to their default value, causing the object
		/// to "disappear".
		/// </summary>
		public void Reset( )
		{
			// Handlers are set to empty strings, not null, so after Reset these keys exist in the
			// bag and read back as "".
			this.AfterBeginNodeEdit = "";
			this.AfterEndNodeEdit = "";
			this.AfterNodeSelectionChange = "";
			this.AfterNodeUpdate = "";
			this.BeforeBeginNodeEdit = "";
			this.BeforeEndNodeEdit = "";
			this.BeforeNodeSelectionChange = "";
			this.BeforeNodeUpdate = "";
			this.NodeChecked = "";
			this.EditKeyDown = "";
			this.EditKeyUp = "";
			this.InitializeTree = "";
			this.KeyDown = "";
			this.KeyUp = "";
			this.NodeClick = "";
			this.NodeCollapse = "";
			this.NodeExpand = "";
			this.DemandLoad = "";
			this.DragStart = "";
			this.Drag = "";
			this.Drop = "";
			this.DragEnd = "";
			this.DragEnter = "";
			this.DragLeave = "";
			this.DragOver = "";
		}
		#endregion 
		#region CopyFrom
		/// <summary>
		/// Copies all property values of the specified object into this object.
		/// </summary>
		/// <param name="passin"></param>
		public TreeClientSideEvents CopyFrom(TreeClientSideEvents passin)
		{
			// Null values are copied too, so a handler unset in passin clears the matching handler
			// here. The returned object is passin, not this.
			this.AfterBeginNodeEdit = passin.AfterBeginNodeEdit;
			this.AfterEndNodeEdit = passin.AfterEndNodeEdit;
			this.AfterNodeSelectionChange = passin.AfterNodeSelectionChange;
			this.AfterNodeUpdate = passin.AfterNodeUpdate;
			this.BeforeBeginNodeEdit = passin.BeforeBeginNodeEdit;
			this.BeforeEndNodeEdit = passin.BeforeEndNodeEdit;
			this.BeforeNodeSelectionChange = passin.BeforeNodeSelectionChange;
			this.BeforeNodeUpdate = passin.BeforeNodeUpdate;
			this.NodeChecked = passin.NodeChecked;
			this.EditKeyDown = passin.EditKeyDown;
			this.EditKeyUp = passin.EditKeyUp;
			this.InitializeTree = passin.InitializeTree;
			this.KeyDown = passin.KeyDown;
			this.KeyUp = passin.KeyUp;
			this.NodeClick = passin.NodeClick;
			this.NodeCollapse = passin.NodeCollapse;
			this.NodeExpand = passin.NodeExpand;
			this.DemandLoad = passin.DemandLoad;
			this.DragStart = passin.DragStart;
			this.Drag = passin.Drag;
			this.Drop = passin.Drop;
			this.DragEnd = passin.DragEnd;
			this.DragEnter = passin.DragEnter;
			this.DragLeave = passin.DragLeave;
			this.DragOver = passin.DragOver;
			return passin;
		}

		/// <summary>
		/// Copies all property values of the specified object into this object.
		/// </summary>
		/// <param name="passin"></param>
		internal TreeClientSideEvents CopyFromSerializable(TreeClientSideEvents passin)
        {
			// Only non-null values overwrite, so handlers unset in passin keep their current value
			// here, while empty strings still replace them.
			if(passin.AfterBeginNodeEdit != null)
				this.AfterBeginNodeEdit = passin.AfterBeginNodeEdit;
			
			if(passin.AfterEndNodeEdit != null)
				this.AfterEndNodeEdit = passin.AfterEndNodeEdit;
			
			if(passin.AfterNodeSelectionChange != null)
				this.AfterNodeSelectionChange = passin.AfterNodeSelectionChange;
			
			if(passin.AfterNodeUpdate != null)
				this.AfterNodeUpdate = passin.AfterNodeUpdate;

			if(passin.BeforeBeginNodeEdit != null)
				this.BeforeBeginNodeEdit = passin.BeforeBeginNodeEdit;

		

			if(passin.BeforeEndNodeEdit != null)
				this.BeforeEndNodeEdit = passin.BeforeEndNodeEdit;


			if(passin.BeforeNodeSelectionChange != null)
				this.BeforeNodeSelectionChange = passin.BeforeNodeSelectionChange;

			if(passin.BeforeNodeUpdate != null)
				this.BeforeNodeUpdate = passin.BeforeNodeUpdate;

			if(passin.NodeChecked != null)
				this.NodeChecked = passin.NodeChecked;

			if(passin.EditKeyDown != null)
				this.EditKeyDown = passin.EditKeyDown;

			if(passin.EditKeyUp != null)
				this.EditKeyUp = passin.EditKeyUp;

			if(passin.InitializeTree != null)
				this.InitializeTree = passin.InitializeTree;

			if(passin.KeyDown != null)
				this.KeyDown = passin.KeyDown;

			if(passin.KeyUp != null)
				this.KeyUp = passin.KeyUp;

			if(passin.NodeClick != null)
				this.NodeClick = passin.NodeClick;


			if(passin.NodeCollapse != null)
				this.NodeCollapse = passin.NodeCollapse;

			if(passin.NodeExpand != null)
				this.NodeExpand = passin.NodeExpand;

			if(passin.DemandLoad != null)
				this.DemandLoad = passin.DemandLoad;

			if(passin.DragStart != null)
				this.DragStart = passin.DragStart;

			if(passin.Drag != null)
				this.Drag = passin.Drag;

			if(passin.Drop != null)
				this.Drop = passin.Drop;

			if(passin.DragEnd != null)
				this.DragEnd = passin.DragEnd;

			if(passin.DragEnter != null)
				this.DragEnter = passin.DragEnter;

			if(passin.DragLeave != null)
				this.DragLeave = passin.DragLeave;

			if(passin.DragOver != null)
				this.DragOver = passin.DragOver;

            return passin;
        }
		#endregion 
		#endregion

		#region viewstate
		/// <summary>
		/// Returns a bag object into which the properties of this instance are stored.
		/// </summary>
		[Browsable( false ), 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected StateBag ViewState
		{
			get 
			{ 
				// The bag is created on first access; passing false makes its keys case-sensitive.
				if (null == this._viewState)
				{
					this._viewState = new StateBag(false);
					// A bag created after TrackViewState was called must begin tracking itself.
					// Otherwise changes made from now on would not be marked dirty and would not
					// be saved.
					if (this._isTrackingViewState)
					{
						((IStateManager) this._viewState).TrackViewState();
					}
				}
				return this._viewState;
			}

		}

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{			
			get
			{
				return this._isTrackingViewState;
			}
		}
		
		
		/// <summary>
		/// Loading through the property creates the bag if needed, so restored values have
		/// somewhere to go.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState( object savedState ) 
		{
			((IStateManager)this.ViewState).LoadViewState( savedState );
		}		
		
		object System.Web.UI.IStateManager.SaveViewState()
		{
			// When no property was ever touched, this returns null without creating a bag, which
			// keeps the saved state empty.
			if (this._viewState != null)
				return ((IStateManager) this.ViewState).SaveViewState();
			else
				return null;
		}	
		
		void System.Web.UI.IStateManager.TrackViewState() 
		{
			// The flag is set first so that a bag created later by the ViewState getter also
			// starts tracking.
			this._isTrackingViewState = true;
			if (this._viewState != null)
				((IStateManager) this._viewState).TrackViewState();
		}
		#endregion
    }	
}
