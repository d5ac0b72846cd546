/*
 * Server-side run bot for WebHierarchicalDataGrid: it describes the grid's CSS roles, registers
 * its client script and descriptors, and moves grid state between server and client. On output it
 * writes client-only properties, view state as a fixed four-slot list, and client objects that end
 * with grouping settings, a band count and one entry per band. On input it reads those objects in
 * the same order. It keeps band data in _bandsObjectData until LoadClientStateForBands runs,
 * because post-data processing is deferred. Callback items arrive as type/value dictionaries: the
 * pre-load pass hands them to the grid, and the later pass hands them to the grouping settings,
 * whose result SaveClientProperties echoes back.
 */
namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Web.UI;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;

    /// <summary>
    /// Running bot for .NET serving the HierarchicalGridControl:
    /// 	* build client-initialization 'startup' script
    /// 	* handle post-backs by loading client-state+postback-data
    /// </summary>
    internal class HierarchicalGridBot : Infragistics.Web.UI.Framework.RunBot
    {
        #region Constructor and Properties
        /// <summary>
        /// Constructs an instance of the HierarchicalGrid .NET server element for the specified grid.
        /// </summary>
        public HierarchicalGridBot(IControlMain controlMain)
            : base(controlMain)
        {
            // The as-cast leaves _grid null when the main control is not a
            // WebHierarchicalDataGrid, and nearly every member below dereferences Grid.
            _grid = controlMain as WebHierarchicalDataGrid;
        }

        public WebHierarchicalDataGrid Grid
        {
            get
            {
                return _grid;
            }
        }
        #endregion Constructor and Properties

        #region CSS stuff

        protected internal const string CssStylePrefix = "ighg_";

        protected internal const string CssFileName = "ig_hierarchicalDataGrid.css";

        /// <summary>
        /// All roles share the ighg_ prefix and the CSS file. Three of them, ExpandableArea,
        /// GroupIndentCell and GroupedRow, also carry an explicit selector built from a table path,
        /// the prefix, the style-set placeholder and the role name; the others pass null.
        /// </summary>
        protected override Infragistics.Web.UI.Framework.AppStyling.AppStyleInfo AppStyleInfo()
        {
            return new Infragistics.Web.UI.Framework.AppStyling.AppStyleInfo("WebHierarchicalDataGrid",
                                                                             CssFileName,
                                                                             CssStylePrefix,
                new Infragistics.Web.UI.Framework.AppStyling.RoleInfo[]
				{
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("Control", 0, null, 0), 
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ExpandButton", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ExpandableArea",
												-1,
												"TBODY>TR>TD."
												+ CssStylePrefix
												+ Infragistics.Web.UI.Framework.AppStyling.StyleInfoCatalog.SelectorStyleSetNamePlaceHolder
												+ "ExpandableArea",
												1000),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ExpansionColumnHeader", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ExpansionColumn", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ExpansionColumnFooter", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupArea", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupIndentHeaderCell", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupIndentFooterCell", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupIndentAddNewRowCell", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupIndentCell",
												-1,
												"TBODY>TR>TD."
												+ CssStylePrefix
												+ Infragistics.Web.UI.Framework.AppStyling.StyleInfoCatalog.SelectorStyleSetNamePlaceHolder
												+ "GroupIndentCell",
												1200),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedRow",
												-1,
												"TBODY>TR."
												+ CssStylePrefix
												+ Infragistics.Web.UI.Framework.AppStyling.StyleInfoCatalog.SelectorStyleSetNamePlaceHolder
												+ "GroupedRow>TD",
												1100),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedColumn", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedColumnRightEdge", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedColumnRightEdgeEnd", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedBand", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedBandRightEdge", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ColumnGroupingTopDragIndicator", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ColumnGroupingMiddleDragIndicator", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ColumnGroupingBottomDragIndicator", -1, null, 0),
					new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("GroupedColumnLeftEdge", -1, null, 0),
				});
        }

        protected override Infragistics.Web.UI.Framework.AppStyling.StyleBot CreateStyleBot()
        {
            return new HierarchicalGridStyleBot(this.Control, this);
        }

        #endregion CSS stuff

        #region startup-script and script-initialization

        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            // The client object is named after the server ID and created as the client
            // WebHierarchicalDataGrid type.
            descriptor.Name = this.Grid.ID;
            descriptor.Type = "Infragistics.Web.UI.WebHierarchicalDataGrid";
        }

        /// <summary>
        /// Register our scripts: default script and our client initialization script.
        /// </summary>
        protected override void RegisterIScriptControlScript(Control c, ArrayList scripts)
        {
            // On a callback, container grids other than the top GridView register no scripts.
            // Outside callbacks, and for controls that are not container grids, the base
            // registration always runs.
            if (c is ContainerGrid)
            {
                if (IsCallback)
                {					
					if ( c != this.Grid.GridView)
						return;
                }
            }
            base.RegisterIScriptControlScript(c, scripts);
        }

        #region override RegisterScriptDescriptors
        /// <summary>
        /// Registers the script descriptors of the control and of the container grids in its hierarchy.
        /// </summary>
        public override void RegisterScriptDescriptors()
        {
            // This grid's own descriptors are registered before those of its GridView tree.
            base.RegisterScriptDescriptors();

            // here we are recursively executing the registerscriptdescriptors against all the containergrids in the hierarchy.
            this.Grid.GridView.RunBot.RegisterScriptDescriptors();
        }
        #endregion
        #endregion startup-script and script-initialization

        #region client-state handling

        protected override void SaveClientProperties()
        {
            // Each value is written as a client-only property under the short keys declared at the
            // end of the class.
            WriteClientOnlyProperty(GridViewIdProp, this.Grid.GridView.ClientID);
            WriteClientOnlyProperty(AnimProp, this.Grid.ExpandCollapseAnimation.SaveToClient());
            WriteClientOnlyProperty(DataMemberProp, this.Grid.DataMember);            
            WriteClientOnlyProperty(KeyProp, Grid.Key);
            WriteClientOnlyProperty(IdxAdrProp, ((IBand)Grid).BandIndexAddress);

			// store callback info for callback events if any
			if (_callbackAction != null)
			{
				// _callbackAction is set only by LoadAdditionalClientState during the same
				// request. These two entries therefore appear only in responses to callbacks for
				// which the grouping settings returned an action.
				WriteClientOnlyProperty(CallbackAction, _callbackAction.Action);
				WriteClientOnlyProperty(CallbackBand, _callbackAction.BandAddress);
			}

            base.SaveClientProperties();
        }

        /// <summary>
        /// The four slots are read in the order SaveViewState writes them: base state, expand
        /// button, collapse button, grouping settings. A null slot is skipped.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            ArrayList list;
            list = (ArrayList)savedState;
            base.LoadViewState(list[0]);

            if (list[1] != null)
                ((IStateManager)this.Grid.ExpandButton).LoadViewState(list[1]);

            if (list[2] != null)
                ((IStateManager)this.Grid.CollapseButton).LoadViewState(list[2]);

            if (list[3] != null)
                ((IStateManager)this.Grid.GroupingSettings).LoadViewState(list[3]);
        }

        protected override object SaveViewState()
        {
            // A button's state is saved only when HasExpandButton or HasCollapseButton reports
            // that button; otherwise its slot holds null. Grouping settings are always saved.
            return new ArrayList() {
                base.SaveViewState(),
                Grid.HasExpandButton ? ((IStateManager)this.Grid.ExpandButton).SaveViewState() : null,
                Grid.HasCollapseButton ? ((IStateManager)this.Grid.CollapseButton).SaveViewState() : null,
                ((IStateManager)this.Grid.GroupingSettings).SaveViewState()
            };

        }

        protected override bool SupportsAjaxIndicator
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// LoadClientObjects depends on this order: base objects, then grouping settings, then a
        /// BandsCountObj, then each band. The count tells the loader how many band entries follow,
        /// even when the server has no bands yet.
        /// </summary>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            base.SaveClientObjects(propertyObjectList);

            // Save state of group settings last
            propertyObjectList.Add(this.Grid.GroupingSettings);

            BandsCountObj countObj = new BandsCountObj();
            countObj.Count = this.Grid.Bands.Count;
            propertyObjectList.Add(countObj);

            foreach(Band band in this.Grid.Bands)
            {
                propertyObjectList.Add(band);
            }
        }

        protected override int LoadClientObjects(object[] objects)
        {
            // counter is the index of the first object after the base class's entries.
            int counter = base.LoadClientObjects(objects);

            // Load group settings last
            ((IClientState)this.Grid.GroupingSettings).LoadClientState(objects[counter] as object[]);
            counter++;

            // om this point we might not have bands on the server if it 
            // is a flat grid and therefore ther do not perisst the bands bootstrap objects in the stream
            // the countObj is how ths number of bands is store in that case it will be 0
            var countObj = new BandsCountObj();
            ((IClientState)countObj).LoadClientState(objects[counter] as object[]);
            counter++;

            // For example, with two bands posted, objects[counter] holds a count of 2. The entries
            // at objects[counter] and objects[counter + 1], after the increment, are copied into
            // _bandsObjectData for later use.
            if (countObj.Count > 0)
            {
                // we can ony laod the ttate after the post data process as we need to get the proper deault rows id for the bands
                _bandsObjectData = new object[countObj.Count];

                for ( int i = 0;  i < _bandsObjectData.Length; i++)  
                {
                    _bandsObjectData[i] = objects[counter + i] as object[]; 
                }
            }
            // The returned index skips as many entries as the server grid currently has bands.
            return counter + this.Grid.Bands.Count;
        }

        /// <summary>
        /// Returns true so that band state waits until post data has been processed;
        /// LoadClientStateForBands then applies _bandsObjectData.
        /// </summary>
        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                return true;
            }
        }

		#region Client bootstrap data for bands

        internal void LoadClientStateForBands()
        {
            // Nothing is applied for a hidden grid or when no band data was posted.
            if (!this.Grid.Visible || _bandsObjectData == null || _bandsObjectData.Length == 0)
                return;

            // Server band i receives the i-th posted band entry, in the order SaveClientObjects
            // wrote them.
            for (int i = 0;  i < this.Grid.Bands.Count ; i++)
            {
                ((IClientState)this.Grid.Bands[i]).LoadClientState(_bandsObjectData[i] as object[]);
            }
        }


        #endregion // Client bootstrap data for bands

        /// <summary>
        /// Each item is a dictionary with a "type" string and an optional "value" dictionary. Items
        /// that have a type go to the grid's ProcessCallBack in posted order, before the main
        /// client state loads.
        /// </summary>
        protected override void PreLoadAdditionalClientState(object state)
        {
            try
            {
                var wrapper = state as object[];

                foreach (var item in wrapper)
                {
                    Dictionary<string, object> jsonValue = item as Dictionary<string, object>;
                    Dictionary<string, object> value = null;
                    if (jsonValue.ContainsKey("value"))
                    {
                        value = jsonValue["value"] as Dictionary<string, object>;
                    }

                    string type = null;
                    if (jsonValue.ContainsKey("type"))
                    {
                        type = jsonValue["type"] as string;
                    }

                    if (type != null && jsonValue != null)
                    {
                        this.Grid.ProcessCallBack(type, value);
                    }
                }
            }
            catch (Exception)
            {
                // With an error template and Ajax off, a failed callback marks the GridView as in
                // error and the exception is swallowed; in every other case the exception is
                // rethrown.
                if (this.Grid.GridView.HasErrorTemplate && !this.Grid.EnableAjax)
                {
                    this.Grid.GridView.IsError = true;
                }
                else
                    throw;
            }

        }

        /// <summary>
        /// Runs after the base load and sends the same kind of items to the grouping settings. Each
        /// handled item overwrites _callbackAction, so the last one is what SaveClientProperties
        /// sends back.
        /// </summary>
        protected override void LoadAdditionalClientState(object state)
        {
            base.LoadAdditionalClientState(state);

            try
            {
                var wrapper = state as object[];

                foreach (var item in wrapper)
                {
                    Dictionary<string, object> jsonValue = item as Dictionary<string, object>;
                    Dictionary<string, object> value = null;
                    if (jsonValue.ContainsKey("value"))
                    {
                        value = jsonValue["value"] as Dictionary<string, object>;
                    }

                    string type = null;
                    if (jsonValue.ContainsKey("type"))
                    {
                        type = jsonValue["type"] as string;
                    }

                    if (type != null && jsonValue != null)
                    {
						_callbackAction = this.Grid.GroupingSettings.ProcessCallBack(this.Grid, type, value);
                    }
                }
            }
            catch (Exception)
            {
                // Same error policy as PreLoadAdditionalClientState: swallow and flag the error
                // only with an error template and Ajax off.
                if (this.Grid.GridView.HasErrorTemplate && !this.Grid.EnableAjax)
                    this.Grid.GridView.IsError = true;
                else
                    throw;
            }
        }


        /// <summary>
        /// Exposes IsCallback to callers outside the bot.
        /// </summary>
        internal bool TreatEditorProvidersAsCallBack
        {
            get
            {
                return this.IsCallback;
            }
        }

        #endregion client-state handling

        #region Private Members

        WebHierarchicalDataGrid _grid = null;
		/// <summary>
		/// Holds posted band state from LoadClientObjects until LoadClientStateForBands runs; it
		/// stays null when no bands were posted.
		/// </summary>
		object[] _bandsObjectData;

		/// <summary>
		/// Result of the last callback item handled by the grouping settings; it is read by
		/// SaveClientProperties.
		/// </summary>
		private WHDG_CallBackAction _callbackAction;
        #endregion Private Members

        #region serialized property names

        /// <summary>
        /// Keys under which SaveClientProperties writes its client-only values.
        /// </summary>
        private const string GridViewIdProp = "gvId";
        private const string AnimProp = "anim";
        private const string DataMemberProp = "dataMem";
        private const string KeyProp = "key";
        private const string IdxAdrProp = "idxAdr";
        private const string CallbackBand = "cbBnd";
        private const string CallbackAction = "cbAct";


        #endregion serialized property names
    }
}
