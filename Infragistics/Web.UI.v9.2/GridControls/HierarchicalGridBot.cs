namespace Infragistics.Web.UI.GridControls
{
    using System.Collections;
    using System.Web.UI;
    using System.Web;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.AppStyling;
	using System;
	using System.ComponentModel.Design;

    /// <summary>
    /// A class that holds additional members related to <see cref="WebHierarchicalDataGrid"/>.
    /// </summary>
    internal class HierarchicalGridBot: RunBot 
    {
        protected internal const string CssStylePrefix = "ighg_";
        protected internal const string CssFileName = "ig_hierarchicalDataGrid.css";

        /// <summary>
        /// Null when the control passed in is not a WebHierarchicalDataGrid; every member that
        /// reads Grid then throws, so this bot is only usable with that control.
        /// </summary>
        private WebHierarchicalDataGrid _grid;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalGridBot"/> class.
        /// </summary>
        /// <param name="controlMain">The control main.</param>
        public HierarchicalGridBot(IControlMain controlMain)
            : base(controlMain)
        {
            _grid = controlMain as WebHierarchicalDataGrid;
        }

        /// <summary>
        /// Gets <see cref="WebHierarchicalDataGrid"/> control which will be processed by <see cref="HierarchicalGridBot"/>.
        /// </summary>
        /// <value>The grid.</value>
        public WebHierarchicalDataGrid Grid
        {
            get { return _grid; }
        }     

        #region AppStyleInfo

        /// <summary>
        /// Gets the application style information.
        /// </summary>
        /// <returns></returns>
        protected override AppStyleInfo AppStyleInfo()
        {
            // The role order and names are the contract with the style bot and the CSS file;
            // "Control" is the only role with index 0, and ExpandableArea alone carries a selector
            // pattern where {0} takes the role's class name.
            RoleInfo[] controlRoles = new RoleInfo[]{
			    new RoleInfo("Control", 0, null, 0),      //control
                new RoleInfo("ExpandButton", -1, null, 0),
                new RoleInfo("ExpandableArea", -1, "TBODY>TR>TD.{0}", 1000),
                new RoleInfo("ExpansionColumnHeader", -1, null, 0),
                new RoleInfo("ExpansionColumn", -1, null, 0),
                new RoleInfo("ExpansionColumnFooter", -1, null, 0)};

            return new AppStyleInfo("WebHierarchicalDataGrid", CssFileName, CssStylePrefix, controlRoles);
        }

        protected override StyleBot CreateStyleBot()
        {
            return new HierarchicalGridStyleBot(this.Control, this);
        }

        #endregion	//AppStyleInfo
        #region	PopulateScriptDescriptor

        /// <summary>
        /// Populates the script descriptor with the client properties defined.
        /// </summary>
        /// <param name="descriptor"></param>
        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
			base.PopulateScriptDescriptor(descriptor);

			// The client object is registered under the server ID, not the ClientID, so two grids
			// with the same ID in different naming containers would share a descriptor name.
			descriptor.Name = Grid.ID; 
			descriptor.Type = "Infragistics.Web.UI.WebHierarchicalDataGrid";
		}

		/// <summary>
		/// Registers each script descriptor added using the AddDescriptor method by calling the RegisterDescriptor method of the ScriptControlBot object.
		/// </summary>
		public override void RegisterScriptDescriptors()
		{
			base.RegisterScriptDescriptors();

            // The inner grid view has its own descriptors, and they are registered only after the
            // container's, so the client grid view is created after its parent.
            Grid.GridView.RunBot.RegisterScriptDescriptors();
        }

        #endregion	// PopulateScriptDescriptor

		protected override void SaveClientProperties()
		{
            // The client finds its inner grid view by this ClientID, so it must be written after
            // control IDs are final.
            this.WriteClientOnlyProperty("gvId", Grid.GridView.ClientID);

            this.WriteClientOnlyProperty("anim", Grid.ExpandCollapseAnimation.SaveToClient());
            
            // Written after the grid-specific properties, so base properties are appended behind
            // gvId and anim.
            base.SaveClientProperties();
		}

        /// <summary>
        /// Loads the control's saved state.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            // The layout must match SaveViewState: index 0 is base state, 1 the expand button, 2
            // the collapse button; a null slot means that button was never created and is left
            // untouched.
            ArrayList list = (ArrayList)savedState;

            base.LoadViewState(list[0]);

            if (list[1] != null)
                ((IStateManager)Grid.ExpandButton).LoadViewState(list[1]);

            if (list[2] != null)
                ((IStateManager)Grid.CollapseButton).LoadViewState(list[2]);

        }


        /// <summary>
        /// Saves the controls state.
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
#pragma warning disable 1720
            // The button slots are null unless the button exists, so reading view state never
            // creates a button just to save its defaults.
            return new ArrayList
            {    //control specific state and base state
                base.SaveViewState(),
                Grid.HasExpandButton ? ((IStateManager)Grid.ExpandButton).SaveViewState() : null,
                Grid.HasCollapseButton ? ((IStateManager)Grid.CollapseButton).SaveViewState() : null
            };
#pragma warning restore 1720
        }

        /// <summary>
        /// Turns on the AJAX progress indicator for this grid.
        /// </summary>
        protected override bool SupportsAjaxIndicator
        {
            get
            {
                return true;
            }
        }
    }
}
