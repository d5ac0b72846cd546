/*
 * Connects the WebDataGrid server control to its client-side script object. It names the client
 * type and the script resources, and writes grid properties, enabled behaviors, fields and editor
 * providers into client state, then reads the matching state back on postback. Loading happens in
 * steps the base RunBot drives: LoadClientObjects keeps the behavior arrays and reports how many
 * entries to expect, and LoadClientCollections later hands each enabled behavior its array by
 * position before applying field and editor-provider changes. Style roles for the grid and all its
 * behaviors are gathered into one AppStyleInfo, and postback actions and server events are passed
 * to behaviors, recursing into behavior containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;
using System.Globalization;


using Infragistics.Web.UI.Framework.AppStyling;
namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Runtime helper for one grid; nearly every member goes through Grid, so the control passed in
	/// is expected to be a WebDataGrid.
	/// </summary>
	internal class GridBot : RunBot
	{
        /// <summary>
        /// Prefixed to the style set placeholder to build the Item and Alt selectors, and also
        /// passed as the style prefix of the AppStyleInfo.
        /// </summary>
        protected internal const string CssStylePrefix = "igg_";
        protected internal const string CssFileName = "ig_dataGrid.css";

		private WebDataGrid			_grid;
		/// <summary>
		/// Behavior client-state arrays held from LoadClientObjects until LoadClientCollections,
		/// indexed by position among enabled behaviors only.
		/// </summary>
		private object[]			_behaviorClientObjects;
		
		public GridBot(IControlMain iControlMain) : base(iControlMain)
		{
			// The as-cast gives null for any other control type, leaving Grid null.
			this._grid = iControlMain as WebDataGrid;
		}

		public WebDataGrid Grid
		{
			get { return this._grid; }
		}

		#region client side scripts

		#region code that load client side descriptors to the page
		protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
		{
			base.PopulateScriptDescriptor(descriptor);

            // The client component takes the server control's ID as its name.
            descriptor.Name = this.Control.ID;
			descriptor.Type = "Infragistics.Web.UI.WebDataGrid";
		}
		#endregion

		#region code that load client side script libraries to the page

        /// <summary>
        /// Assembly whose embedded scripts the grid references; being virtual, a derived bot can
        /// return a different assembly.
        /// </summary>
        protected virtual string AssemblyName
        {
            get
            {
                return typeof(GridBot).Assembly.FullName;
            }
        }

		/// <summary>
		/// References are added in this order: grid base script, the optional editor-provider
		/// script, the main grid script, the shared animation script, then whatever behaviors add.
		/// FrameworkAssemblyRef.IsDebug picks between the debug and release resource path of each
		/// name.
		/// </summary>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
            ScriptReference scriptReference = new ScriptReference();
			scriptReference.Assembly = this.AssemblyName;
            scriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridBase.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridBase.js";
			scriptReferences.Add(scriptReference);
			// The editor-provider script is added only when the grid reports that it needs it.
			if (this.Grid.ShouldRegisterEditorProviders)
			{
				scriptReference = new ScriptReference();
                scriptReference.Assembly = this.AssemblyName;
                scriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridEditorProviders.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridEditorProviders.js";
				scriptReferences.Add(scriptReference);
			}
            scriptReference = new ScriptReference();
            scriptReference.Assembly = this.AssemblyName;
			scriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGrid.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGrid.js";
			scriptReferences.Add(scriptReference);
            ScriptReference sharedScriptReference = new ScriptReference();
            // The shared script comes from the assembly that holds ControlMain, not from
            // AssemblyName.
            sharedScriptReference.Assembly = typeof(Infragistics.Web.UI.Framework.ControlMain).Assembly.FullName;
            sharedScriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igAnimation.js" : "Infragistics.Web.UI.SharedScripts_obf.igAnimation.js";
            scriptReferences.Add(sharedScriptReference);
			// Behaviors append their own references after all of the grid's scripts.
			this.Grid.BehaviorEvents.OnRegisterScripts(scriptReferences);
		}
		#endregion

		#region manage client properties (serialize and save)
		/// <summary>
		/// Positional slot 1 gets the row count, and short client-only keys carry the width-empty,
		/// set-visible, AJAX, enabled and tab index values before the base writes its own
		/// properties.
		/// </summary>
		protected override void SaveClientProperties()
		{
            this.SetValue(1, this.Grid.Rows.Count);
            if (Grid.IsWidthEmpty)
            {
                // 'we' is written in both branches, so the client always receives it; 'sv' is
                // written only when IsSetVisibleOnClient is true.
                this.WriteClientOnlyProperty("we", "true");
            }
            else
            {
                this.WriteClientOnlyProperty("we", "false");
            }
            if (this.Grid.IsSetVisibleOnClient)
                this.WriteClientOnlyProperty("sv", "1");
            // Booleans are lowercased, so True is sent as true.
            this.WriteClientOnlyProperty("ea", this.Grid.EnableAjax.ToString().ToLower());
            this.WriteClientOnlyProperty("en", this.Grid.Enabled.ToString().ToLower());
            this.WriteClientOnlyProperty("ti", this.Grid.TabIndex);
			base.SaveClientProperties();
		}
		/// <summary>
		/// Only enabled behaviors are added, in collection order; LoadClientCollections maps the
		/// returned arrays back using this same order.
		/// </summary>
		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			base.SaveClientObjects(propertyObjectList);
            for (int i = 0; i < this.Grid.BehaviorsInternal.Count; i++)
            {
                if (this.Grid.BehaviorsInternal[i].Enabled)
                    propertyObjectList.Add(this.Grid.BehaviorsInternal[i]);
            }
		}
		/// <summary>
		/// On load, LoadClientCollections reads fields from index 0 and editor providers from index
		/// 1 of the collections array.
		/// </summary>
		protected override void SaveClientCollections(ArrayList collectionList)
		{
			base.SaveClientCollections(collectionList);
			collectionList.Add(this._grid.Fields);
			collectionList.Add(this._grid.EditorProviders);
		}
		#endregion

		#region manage client side tansaction lists (server side)

		/// <summary>
		/// Behaviors are not loaded here; their arrays are only stored. The number of enabled
		/// behaviors is added to the base count, so 3 behaviors with 1 disabled gives the base
		/// count plus 2.
		/// </summary>
		protected override int LoadClientObjects(object[] objects)
		{
			// store the objects until the client state is ready for loading
			this._behaviorClientObjects = objects;

            // reduce the count of properties expected for each behavior by the number disabled
            int objectCount = this.Grid.BehaviorsInternal.Count;
            for (int i = 0; i < this.Grid.BehaviorsInternal.Count; i++)
            {
                if (!this.Grid.BehaviorsInternal[i].Enabled)
                    objectCount--;
            }
            return base.LoadClientObjects(objects) + objectCount;
		}

		/// <summary>
		/// Replaces the base step; every behavior loads its transaction list, including disabled
		/// ones.
		/// </summary>
		protected override void LoadClientObjectsTransactionList()
		{
            for (int i = 0; i < this.Grid.BehaviorsInternal.Count; i++)
            {
                ((IClientState)this.Grid.BehaviorsInternal[i]).LoadTransationList(false);
            }
		}

        protected override void LoadClientCollections(object[] collections)
		{
            // behaviorIndex advances only on enabled behaviors, matching SaveClientObjects.
            // Example: A enabled, B disabled, C enabled means A reads array 0 and C reads array 1.
            int behaviorIndex = 0;
            for (int i = 0; i < Grid.BehaviorsInternal.Count; i++)
            {
                if (Grid.BehaviorsInternal[i].Enabled)
                {
                    ((IClientState)Grid.BehaviorsInternal[i]).LoadClientState(_behaviorClientObjects[behaviorIndex] as object[]);
                    behaviorIndex++;
                }
            }

			// Field state is a dictionary keyed by field index as text; a missing or
			// non-dictionary entry skips the field step.
			Dictionary<string, object> gridFieldDict = (collections != null && collections.Length > 0) ? collections[0] as Dictionary<string, object> : null;
            GridField field1, field2;
			if (gridFieldDict != null)
			foreach (KeyValuePair<string, object> pair in gridFieldDict)
			{
				// The key is parsed as a Fields index, so key "2" loads Fields[2].
				field1 = (GridField)this.Grid.Fields[int.Parse(pair.Key)];
				if (field1 != null)
				{
					((IClientState)field1).LoadClientProperties(pair.Value as object[]);
					// The changes loaded into the Fields entry are copied onto the column with the
					// same key, so both collections hold the same values.
					field2 = this.Grid.Columns.FromKey(field1.Key) as GridField; ;
					if (field2 != null)
					{
						field1.CopyPropertiesTo(field2);
					}
				}
			}

            if (collections != null && collections.Length > 1)
            {
                // Editor-provider state is keyed by provider index, parsed with the invariant
                // culture.
                Dictionary<string, object> editorProviderDict = collections[1] as Dictionary<string, object>;
                if (editorProviderDict != null)
                {
                    foreach (KeyValuePair<string, object> pair in editorProviderDict)
                    {
                        string key = pair.Key;
                        if ((key != null) && (key.Length > 0))
                        {
                            // Any exception for one entry, such as a non-numeric key or an index
                            // outside EditorProviders, is caught and ignored, and the loop moves
                            // to the next entry.
                            try
                            {
                                int index = int.Parse(pair.Key, CultureInfo.InvariantCulture);
                                object[] editorProviderClientState = pair.Value as object[];
                                EditorProviderBase editorProvider = this.Grid.EditorProviders[index];
                                if (editorProvider != null &&
                                    editorProviderClientState != null)
                                {
                                    ((IClientState)editorProvider).LoadClientProperties(editorProviderClientState);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            // The base collections load only after the grid's fields and editor providers.
            base.LoadClientCollections(collections);
		}

		/// <summary>
		/// Applies single-property changes. Each dictionary value is an array of field index (as
		/// text), property position and new value. Example: ["1", 4, x] sets positional property 4
		/// of Fields[1] to x and then copies Fields[1] onto the column with the same key.
		/// </summary>
		protected override void LoadClientCollectionsTransactionList(object[] collections)
		{
			base.LoadClientCollectionsTransactionList(collections);
			Dictionary<string, object> gridFieldDict = (collections != null && collections.Length > 0) ? collections[0] as Dictionary<string, object> : null;
			if (gridFieldDict != null && gridFieldDict.Count > 0)
			{
                GridField field1, field2;
				object[] pair;
				foreach (KeyValuePair<string, object> pair2 in gridFieldDict)
				{
					pair = (object[])pair2.Value;
					field1 = this.Grid.Fields[int.Parse((string)pair[0])] as GridField;
					if (field1 != null)
					{
						((IClientState)field1).LoadPositionalProperty((int)pair[1], pair[2]);
						field2 = this.Grid.Columns.FromKey(field1.Key) as GridField;
						if (field2 != null)
						{
							field1.CopyPropertiesTo(field2);
						}
					}
				}
			}
		}

		#endregion

		#endregion

		#region Styling Support
		/// <summary>
		/// Number of positional client properties this bot declares to the base.
		/// </summary>
		protected override int PropCount
		{
			get
			{
                return 4;
			}
		}

        /// <summary>
        /// Rebuilds the style role info; the returned AppStyleInfo is not kept here.
        /// </summary>
        internal void RefreshAppStyleInfo()
        {
            this.AppStyleInfo();
        }

        /// <summary>
        /// Fills indexes 0 to 9 with fixed grid roles, then adds every behavior's roles from index
        /// 10 on. The array length is 10 plus Grid.BehaviorsInternal.GetRoleCount().
        /// </summary>
        protected override AppStyleInfo AppStyleInfo()
        {
            int roleCount = 10;
            roleCount += Grid.BehaviorsInternal.GetRoleCount();
            RoleInfo[] roles = new RoleInfo[roleCount];
            roles[0] = new RoleInfo("Control", 0, null, 0);
            roles[1] = new RoleInfo("Header", 9, null, 0);
            roles[2] = new RoleInfo("HeaderCaption", -1, null, 0);
            roles[3] = new RoleInfo("Footer", 10, null, 0);
            roles[4] = new RoleInfo("FooterCaption", -1, null, 0);
            
            // On IE6 the Item and Alt roles get an IE6 suffix and use descendant selectors (a
            // space) instead of child selectors (>).
            string ie6Key = (UserAgent.IsIE6) ? "IE6" : string.Empty;
			string gtOrSp = (UserAgent.IsIE6) ? " " : ">";
            string itemImageSelector = "TBODY.{0}Item{1}{2}TR{2}TD";
            // With style set placeholder P, other browsers get TBODY.igg_PItem>TR>TD, while IE6
            // gets TBODY.igg_PItemIE6 TR TD.
            roles[5] = new RoleInfo("Item" + ie6Key, 1, string.Format(itemImageSelector,
                CssStylePrefix + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, ie6Key, gtOrSp), 0);
            string rowImageSelector = "TBODY{2}TR.{0}Alt{1}{2}TD";
            // With placeholder P, other browsers get TBODY>TR.igg_PAlt>TD.
            roles[6] = new RoleInfo("Alt" + ie6Key, 14, string.Format(rowImageSelector,
                CssStylePrefix + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder, ie6Key, gtOrSp), 100);

            roles[7] = new RoleInfo("ScrollbarIntersection", -1, null, 0);
            roles[8] = new RoleInfo("HeaderScrollbarIntersection", -1, null, 200);
            roles[9] = new RoleInfo("FooterScrollbarIntersection", -1, null, 200);

            int index = 10; // one higher than the last index above
            this.FillBehaviorsRoleInfoArray(roles, index, Grid.BehaviorsInternal);
            
			return new AppStyleInfo("WebDataGrid", CssFileName, CssStylePrefix, roles);
        }

        /// <summary>
        /// Works depth first: each behavior's roles are copied in order, then any container
        /// behavior's nested behaviors follow directly after. It returns the next free index, and
        /// returns roleIndex unchanged for a null collection.
        /// </summary>
        private int FillBehaviorsRoleInfoArray(RoleInfo[] roles, int roleIndex, GridBehaviorCollection behaviors)
        {
            if (behaviors == null)
                return roleIndex;
            for (int i = 0; i < behaviors.Count; i++)
            {
                for (int j = 0; j < ((IGridBehavior)behaviors[i]).GetRoleCount(); j++)
                {
                    RoleInfo roleInfo = ((IGridBehavior)behaviors[i]).GetRoleInfo(j);
                    // Index is set before Clone, so the stored copy carries its final array
                    // position.
                    roleInfo.Index = roleIndex;
                    roles[roleIndex++] = roleInfo.Clone();
                }
                if (behaviors[i] is IGridBehaviorContainer)
                {
                    roleIndex = this.FillBehaviorsRoleInfoArray(roles, roleIndex, ((IGridBehaviorContainer)behaviors[i]).Behaviors);
                }
            }
            return roleIndex;
        }

		#endregion

		#region initializer method registration for client side

		/// <summary>
		/// When the error is shown through an error template, no client descriptors are registered
		/// and behaviors are not asked to register theirs.
		/// </summary>
		public override void RegisterScriptDescriptors()
		{
			if (this.Grid.IsError && this.Grid.HasErrorTemplate)
				return;
			this.Grid.BehaviorEvents.OnRegisterScriptDescriptors();
			base.RegisterScriptDescriptors();
		}
		#endregion

		#region general

		/// <summary>
		/// The base pre-render runs before the behaviors get theirs.
		/// </summary>
		public override void HandlePreRender()
		{
			base.HandlePreRender();
			this.Grid.BehaviorEvents.OnPreRender();
		}

		/// <summary>
		/// DeferLoadPostDataProcessing returns true in this class, so RequireDataBinding is skipped
		/// here and called in HandleRaisePostDataChangedEvent instead.
		/// </summary>
		protected internal override bool HandleLoadPostData(String postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
            if (!this.DeferLoadPostDataProcessing)
                this.Grid.RequireDataBinding(false);
            return base.HandleLoadPostData(postDataKey, postCollection);
		}

        /// <summary>
        /// Each state item is a dictionary with ownerName, type, id, value and tag; ownerName
        /// selects the behavior, and the other four go to its OnAction.
        /// </summary>
        protected override void LoadAdditionalClientState(object state)
        {
            base.LoadAdditionalClientState(state);
            foreach (object stateItem in state as object[])
            {
                Dictionary<string, object> action = stateItem as Dictionary<string, object>;
                GridBehavior behavior = this.Grid.BehaviorsInternal.GetBehavior(action["ownerName"] as string);
                try
                {
                    ((IGridBehavior)behavior).OnAction(action["type"] as string, action["id"], action["value"], action["tag"]);
                }
                catch (Exception ex)
                {
                    // Outside a callback the error is recorded on the grid; with an error
                    // template, the template is bound and the next action is processed, otherwise
                    // the exception is rethrown. In a callback it is always rethrown.
                    if (!this.IsCallback)
                    {
                        this._grid.IsError = true;
                        this._grid.ErrorMessage = ex.Message;
                        this._grid.ErrorStackTrace = ex.StackTrace;
                        if (ex.InnerException != null)
                        {
                            // When an inner exception exists, its stack trace replaces the outer
                            // one.
                            this._grid.ErrorStackTrace = ex.InnerException.StackTrace;
                        }
                        if (this._grid.HasErrorTemplate)
                        {
                            this._grid.ErrorTemplateContainer.DataBind();
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
        }

		/// <summary>
		/// The deferred RequireDataBinding call runs before the base raises the data-changed
		/// events.
		/// </summary>
		protected internal override void HandleRaisePostDataChangedEvent()
		{
			if (this.DeferLoadPostDataProcessing)
				this.Grid.RequireDataBinding(false);
			base.HandleRaisePostDataChangedEvent();
		}
		/// <summary>
		/// After the base raises its events, every behavior, nested ones included, raises its
		/// server events.
		/// </summary>
		protected override void RaisePostDataChangedEvent()
		{
			base.RaisePostDataChangedEvent();
            this.RaiseBehaviorServerEvents(Grid.BehaviorsInternal);
		}

        /// <summary>
        /// Each container raises its own events before its nested behaviors, so parents fire before
        /// children.
        /// </summary>
        private void RaiseBehaviorServerEvents(GridBehaviorCollection behaviors)
        {
            if (behaviors == null)
                return;
            for (int i = 0; i < behaviors.Count; i++)
            {
                behaviors[i].RaiseServerEvents();
                if (behaviors[i] is IGridBehaviorContainer)
                    this.RaiseBehaviorServerEvents(((IGridBehaviorContainer)behaviors[i]).Behaviors);
            }
        }

        /// <summary>
        /// Makes the deferral flag readable by other internal code.
        /// </summary>
        protected internal bool DeferDataLoading
        {
            get
            {
                return this.DeferLoadPostDataProcessing;
            }
        }

        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Tells the base that the grid supports an AJAX indicator.
        /// </summary>
        protected override Boolean SupportsAjaxIndicator
        {
            get
            {
                return true;
            }
        }

		#endregion
	}
}
