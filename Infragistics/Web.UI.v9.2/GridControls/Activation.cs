/*
 * Tracks a single active cell for a grid as an ItemIDPair and renders it by appending CSS classes
 * to the cell, its row, its row selector and its column header. OnLoad builds the active-cell
 * style selector, subscribes the pre-render handler and, for a ContainerGrid, a RowCollapsing
 * handler on the main grid; OnUnload detaches both. The ID pair goes to the client in positional
 * slot 1 and comes back through LoadPositionalProperty, which compares the old and new active cell
 * and queues a change in EventList. RaiseServerEvents later turns each queued change into an
 * ActiveCellChanged call on the grid's handler.
 */
namespace Infragistics.Web.UI.GridControls
{
	using System;
	using System.Web.UI;
	using System.ComponentModel;
    using System.Collections.Generic;
    using Infragistics.Web.UI.Framework;




    #region Activation

    /// <summary>
    /// Represents the Activation behavior. It enables the options for activation in the WebDataGrid.
    /// </summary>
    [BandLevelSupport(false), LocalizedDescription("BHVRD_Activation"), LocalizedDisplayName("BHVR_Activation")]
    public class Activation : GridBehavior, IActivationBehavior, IBehaviorInterface, IHierarchicalBehavior
    {
        #region Constants

        /// <summary>
        /// Returned by the Name override, which replaces the base class's default behavior name.
        /// </summary>
        internal const string BehaviorName = "Activation";


        // Class constants
        private const string ACTIVECELLCSSCLASS = "P0";
        /// <summary>
        /// Like the other keys here, this is only a key passed to GetValue/SetValue for the
        /// matching CssClass property.
        /// </summary>
        private const string ACTIVECOLUMNCSSCLASS = "P1";
        private const string ACTIVEROWCSSCLASS = "P2";
        private const string ACTIVEROWSELECTORIMAGECSSCLASS = "P3";
        private const string ACTIVEROWSELECTORCSSCLASS = "P4";        
        #endregion



        #region Constructor


        #endregion

        #region Base Overrides

        #region Public Overrides

        #region Load

        /// <summary>
        /// Loads the behavior.
        /// </summary>
        protected override void OnLoad()
		{
            // IE6 changes the selector in two ways: the role name and selector get an "IE6"
            // suffix, and rows and cells are matched by descendant (space) instead of child (">")
            // combinators.
            String explorer = this.Grid.RunBot.UserAgent.IsIE6 ? "IE6" : String.Empty;
            String parenthesis = this.Grid.RunBot.UserAgent.IsIE6 ? " " : ">";
            
            // Placeholders: {0} is the style-set prefix, {1} the browser suffix, {2} the
            // combinator. Without IE6 this gives "TBODY>TR>TD.igg_" + placeholder + "ActiveCell";
            // with IE6 it gives "TBODY TR TD.igg_" + placeholder + "ActiveCellIE6".
            string activeCellSelectorTemplate = "TBODY{2}TR{2}TD.{0}ActiveCell{1}";
            this._roleInfos[0].RoleName += explorer;
            this._roleInfos[0].Selector = String.Format(activeCellSelectorTemplate
                , "igg_" + Framework.AppStyling.StyleInfoCatalog.SelectorStyleSetNamePlaceHolder
                , explorer, 
                parenthesis);

            // OnLoad can run again when Enabled is switched back on or the behavior is re-added to
            // a collection. The old delegate is removed first so the pre-render handler is not
            // subscribed twice.
            if (this._gridPreRender != null)
            {
                this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;
            }
            this.Grid.BehaviorEvents.RenderingContent += this._gridPreRender = new GridBehaviorEvents.RenderingContentHandler(this.BehaviorEvents_PreRender);

            // Matches only the exact ContainerGrid type. The null check keeps a second OnLoad from
            // subscribing the collapse handler to the main grid again.
            if (this.Grid.GetType() == typeof(ContainerGrid) && this._rowCollapsing == null)
            {
                this._rowCollapsing = new GridHierarchicalBehaviorEvents.RowCollapsingHandler(BehaviorEvents_RowCollapsing);
                ((ContainerGrid)this.Grid).MainGrid.BehaviorEvents.RowCollapsing += this._rowCollapsing;
            }
		} // OnLoad


        /// <summary>
        /// Walks up from the active cell's record through each owning grid's parent row, stopping
        /// at null or at a grid whose Band equals the sender. If one of those parent rows is the
        /// row being collapsed, the active cell is cleared. The first visible cell of the
        /// collapsing row then becomes active in that row's own grid, so activation moves from the
        /// hidden child onto the collapsing row.
        /// </summary>
        private void BehaviorEvents_RowCollapsing(object sender, GridHierarchicalBehaviorEvents.RowCollapsingEventArgs e)
        {
            if (this.ActiveCell != null)
            {
                ContainerGridRecord containerRecord = this.ActiveCell.Record as ContainerGridRecord;
                WebHierarchicalDataGrid hgrid = sender as WebHierarchicalDataGrid;
                while (containerRecord != null && containerRecord.OwnerControl.Band != hgrid)
                {
                    containerRecord = containerRecord.OwnerControl.ParentRow;
                    if (containerRecord == e.Row)
                    {
                        this.ActiveCell = null;
                        // Uses the first visible field of the grid that owns the collapsing row.
                        // That grid's Activation behavior receives the new active cell, not this
                        // one.
                        int colIndex = e.Row.OwnerControl.Fields.GetFirstVisbleColumn().Index;
                        e.Row.OwnerControl.Behaviors.Activation.ActiveCell = e.Row.Items[colIndex];
                        return;
                    }
                }
            }
        }

        #endregion

        #region Unload

        /// <summary>
        /// Unloads the behavior.
        /// </summary>
        protected override void OnUnload()
		{

            // Both delegate fields are set back to null so the null checks in OnLoad allow a later
            // reload to subscribe again.
            if (this._gridPreRender != null)
            {
                this.Grid.BehaviorEvents.RenderingContent -= this._gridPreRender;
                this._gridPreRender = null;
            }
            if (this._rowCollapsing != null && this.Grid.GetType() == typeof(ContainerGrid))
            {
                ((ContainerGrid)this.Grid).MainGrid.BehaviorEvents.RowCollapsing -= this._rowCollapsing;
                this._rowCollapsing = null;
            }
		} // OnUnload

        #endregion

        #region Other





        public override String Name
        {
            get { return Activation.BehaviorName; }
        }

        /// <summary>
        /// Must match the length of _roleInfos, because GetRoleInfo uses it as the upper bound.
        /// </summary>
        protected override Int32 GetRoleCount()
        {
            return 5;
        }

        /// <summary>
        /// Array positions are the role indices passed to ResolveCssClass elsewhere: 0 ActiveCell,
        /// 1 ActiveRow, 2 ActiveColumn, 3 ActiveRowSelectorImage, 4 ActiveRowSelector. Reordering
        /// entries changes which class each element receives.
        /// </summary>
        private Framework.AppStyling.RoleInfo[] _roleInfos = new Framework.AppStyling.RoleInfo[]
        {
            new Framework.AppStyling.RoleInfo("ActiveCell", -1, String.Empty, 400)
            , new Framework.AppStyling.RoleInfo("ActiveRow", -1, null, 400)
            , new Framework.AppStyling.RoleInfo("ActiveColumn", -1, null, 400)
            , new Framework.AppStyling.RoleInfo("ActiveRowSelectorImage", -1, null, 400)
            , new Framework.AppStyling.RoleInfo("ActiveRowSelector", -1, null, 400) 
        };
        /// <summary>
        /// Returns null for any index outside 0..4 instead of throwing.
        /// </summary>
        protected override Framework.AppStyling.RoleInfo GetRoleInfo(Int32 index)
        {
            if (index < 0 || index >= this.GetRoleCount())
                return null;
            return this._roleInfos[index];
        }




        #endregion

        /// <summary>
        /// Slot 0 holds the behavior name set by the base constructor; slot 1 holds the active
        /// cell's ID pair.
        /// </summary>
        protected override int PropCount
        {
            get { return 2; }
        }


        #endregion  

        #endregion

        #region Internal Properties

        #endregion

        #region Public Properties

        #region Activation Properties



        /// <summary>
        /// Only the cell's identity is stored, so the ActiveCell getter looks up the current item
        /// on every read. The result follows the grid's current rows and becomes null when no cell
        /// matches.
        /// </summary>
        ItemIDPair _activeCellIDPair = null;

        /// <summary>
        /// Gets or sets the active cell of the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public GridRecordItem ActiveCell
        {
            get
            {
                if (this._activeCellIDPair == null)
                    return null;

                return this.Grid.Rows.GetCellFromIDPair(this._activeCellIDPair);
            }
            set 
            {
                // A cell in a hidden column is ignored without error, and the previous active cell
                // stays in place. A cell whose Column is null is accepted.
                if (value != null && value.Column != null && value.Column.Hidden)
                {
                    return;
                }

                if (value != null)
                {
                    this._activeCellIDPair = value.IDPair;
                }
                else
                {
                    this._activeCellIDPair = null;
                }
            }
        }


        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class to be applied to the active cell.
        /// </summary>
        [DefaultValue(""), LocalizedDescription("LD_Act_ActiveCellCssClass"),
        NotifyParentProperty(true)]
        public string ActiveCellCssClass
        {
            // An empty default means ResolveCssClass adds no extra class beyond the style-set role
            // class.
            get { return this.GetValue<string>(ACTIVECELLCSSCLASS, ""); }
            set { this.SetValue(ACTIVECELLCSSCLASS, value); }
        }
        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class to be applied to the active row.
        /// </summary>
        [DefaultValue(""), LocalizedDescription("LD_Act_ActiveRowCssClass"),
        NotifyParentProperty(true)]
        public string ActiveRowCssClass
        {
            get { return this.GetValue<string>(ACTIVEROWCSSCLASS, ""); }
            set { this.SetValue(ACTIVEROWCSSCLASS, value); }
        }
        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class to be applied to the active column.
        /// </summary>
        [DefaultValue(""), LocalizedDescription("LD_Act_ActiveColumnCssClass"),
        NotifyParentProperty(true)]
        public string ActiveColumnCssClass
        {
            get { return this.GetValue<string>(ACTIVECOLUMNCSSCLASS, ""); }
            set { this.SetValue(ACTIVECOLUMNCSSCLASS, value); }
        }

        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class to be applied to the active row selector image.
        /// </summary>
        [DefaultValue(""), LocalizedDescription("LD_Act_ActiveRowSelectorImageCssClass"),
        NotifyParentProperty(true)]
        public string ActiveRowSelectorImageCssClass
        {
            get { return this.GetValue<string>(ACTIVEROWSELECTORIMAGECSSCLASS, ""); }
            set { this.SetValue(ACTIVEROWSELECTORIMAGECSSCLASS, value); }
        }
        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class to be applied to the active row selector.
        /// </summary>
        [DefaultValue(""), LocalizedDescription("LD_Act_ActiveRowSelectorCssClass"),
        LocalizedCategory("LC_Appearance"), NotifyParentProperty(true)]
        public string ActiveRowSelectorCssClass
        {
            get { return this.GetValue<string>(ACTIVEROWSELECTORCSSCLASS, ""); }
            set { this.SetValue(ACTIVEROWSELECTORCSSCLASS, value); }
        }



        #endregion // Properties

        #endregion







        #region Internal Members

        #region Save / Load State



        protected override void SaveClientProperties()
        {
            // Each class is resolved with its role index from _roleInfos and written under a short
            // client-only key.
            this.WriteClientOnlyProperty("acc", this.ResolveCssClass(this.ActiveCellCssClass, 0));
            this.WriteClientOnlyProperty("arc", this.ResolveCssClass(this.ActiveRowCssClass, 1));
            this.WriteClientOnlyProperty("arsi", this.ResolveCssClass(this.ActiveRowSelectorImageCssClass, 3));
            this.WriteClientOnlyProperty("arsc", this.ResolveCssClass(this.ActiveRowSelectorCssClass, 4));
            this.WriteClientOnlyProperty("ahc", this.ResolveCssClass(this.ActiveColumnCssClass, 2));
            // The ID pair (or null) is put into positional slot 1 before the base call runs.
            this.SetValue(1, (object)this._activeCellIDPair);

            base.SaveClientProperties();   
        }

        /// <summary>
        /// Slot 1 carries the active cell sent back from the client. A dictionary is rebuilt into
        /// an ItemIDPair, null clears the active cell, and any other value leaves it unchanged.
        /// </summary>
        protected override void LoadPositionalProperty(int index, object value)
        {
            if (index == 1)
            {
                // The previous item is read before the ID pair is replaced, so it can be reported
                // as the old cell.
                GridRecordItem e = this.ActiveCell;
                if (value is Dictionary<string, object>)
                {
                    this._activeCellIDPair = new ItemIDPair(value as Dictionary<string, object>);
                }
                else if (value == null)
                {
                    this.ActiveCell = null;
                }

                // A change is only queued here; RaiseServerEvents reports it later as
                // ActiveCellChanged with the previous and current items. Both sides come from
                // fresh lookups through the ActiveCell getter.
                if (e != this.ActiveCell)
                {
                    this.EventList.Add(new Pair(GridActivationProps.ActiveCell, new Pair(e, this.ActiveCell)));
                }
            }
            else
            {
                base.LoadPositionalProperty(index, value);
            }
        } // LoadPositionalProperty

        /// <summary>
        /// Restores the active cell from slot 1 when it holds a dictionary. No change event is
        /// queued on this path, unlike LoadPositionalProperty.
        /// </summary>
        protected override void LoadClientPropsTransactionList(Dictionary<string, object> list)
        {
            Dictionary<string, object> v = this.GetValue(1, (object)null) as Dictionary<string, object>;
            if (v != null)
                this._activeCellIDPair = new ItemIDPair(v);

            base.LoadClientPropsTransactionList(list);
        } // LoadClientPropsTransactionList



        #endregion

        #region Scripting
        /// <summary>
        /// Adds one script reference from this assembly after the base's references.
        /// FrameworkAssemblyRef.IsDebug picks which of the two resource names is used.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);
            ScriptReference r = new ScriptReference();
            r.Assembly = this.GetType().Assembly.FullName;
            r.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridActivation.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridActivation.js";
            scriptReferences.Add(r);
        }
        #endregion


        #endregion // Internal Members

        #region Private Members

        #region Private Methods





        #endregion


        #endregion // Private Methods


        [PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), LocalizedCategory("LC_Behavior"), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        LocalizedDescription("LD_P_ClientEvents")]
        public ActivationClientEvents ActivationClientEvents
        {
            // Returns null if ClientEvents is not an ActivationClientEvents; CreateClientEvents
            // normally makes it one.
            get { return this.ClientEvents as ActivationClientEvents; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        LocalizedDescription("LD_P_ActivationAutoPostBackFlags")]
        public ActivationAutoPostBackFlags AutoPostBackFlags
        {
            get
            {
                // Created on first read with the behavior's view-state tracking flag as it stands
                // at that moment.
                if (this._activationAutoPostBackFlags == null)
                    this._activationAutoPostBackFlags = new ActivationAutoPostBackFlags(this.IsTrackingViewState);
                return this._activationAutoPostBackFlags;
            }
        }

        protected override ClientEventsBase CreateClientEvents()
        {
            return new ActivationClientEvents(this.Grid, this, true);
        }

        private ActivationAutoPostBackFlags _activationAutoPostBackFlags;
        /// <summary>
        /// Runs on the grid's RenderingContent event and does nothing when no cell is active. Each
        /// resolved class is appended to the existing class attribute, with a space only when that
        /// attribute is non-empty. For example, "c1" plus "r1 extra" becomes "c1 r1 extra", and an
        /// empty attribute becomes just "r1 extra".
        /// </summary>
        private void BehaviorEvents_PreRender(object sender)
        {
            if (this.ActiveCell != null)
            {
                var styleInfo = this.Grid.RunBot.StyleBot.StyleInfo;
                string value = this.ResolveCssClass(this.ActiveCellCssClass, 0);
                
                
                string xmlValue = this.ActiveCell.XmlAttributes["class"] as string;
                if (xmlValue != null && xmlValue.Length > 0)
                    xmlValue += " ";                
                xmlValue += value;
                this.ActiveCell.XmlAttributes["class"] = xmlValue;
                
                // Selector classes are added only when the collection holds a behavior
                // implementing IRowSelectorsBehavior. Both the active-row and the
                // active-row-selector classes go to the selector.
                IRowSelectorsBehavior selectorBehavior = OwnerCollection.GetBehaviorByInterface<IRowSelectorsBehavior>();
                if (selectorBehavior != null)
                {
                    selectorBehavior.AddSelectorClass(ActiveCell.Record as GridRecord, this.ResolveCssClass(this.ActiveRowCssClass, 1));
                    selectorBehavior.AddSelectorClass(ActiveCell.Record as GridRecord, this.ResolveCssClass(this.ActiveRowSelectorCssClass, 4));
                    selectorBehavior.AddSelectorImage(ActiveCell.Record as GridRecord, this.ResolveCssClass(this.ActiveRowSelectorImageCssClass, 3));
                                    
                }

                string rowValue = this.ResolveCssClass(this.ActiveRowCssClass, 1);                
                xmlValue = this.ActiveCell.Row.XmlAttributes["class"] as string;
                if (xmlValue != null && xmlValue.Length > 0)
                    xmlValue += " ";
                xmlValue += rowValue;
                this.ActiveCell.Row.XmlAttributes["class"] = xmlValue;

                // The column header receives the ActiveColumn role class, and only if the column
                // has a header caption.
                FieldCaption headerCaption = this.ActiveCell.Column.HeaderCaption;
                if (headerCaption != null)
                {
                    xmlValue = headerCaption.XmlAttributes["class"] as string;
                    if (!String.IsNullOrEmpty(xmlValue))
                        xmlValue += " ";
                    xmlValue += this.ResolveCssClass(this.ActiveColumnCssClass, 2);

                    headerCaption.XmlAttributes["class"] = xmlValue;
                }
            }
        }

        #region ActiveCellEventHandler

        /// <summary>
        /// No separate delegate store exists here: adding or removing a handler goes straight to
        /// the grid's ActiveCellChanged event.
        /// </summary>
        public event ActiveCellChangedEventHandler ActiveCellChanged
        {
            add { this.Grid.ActiveCellChanged += value; }
            remove { this.Grid.ActiveCellChanged -= value; }
        }

        protected internal virtual void OnActiveCellChanged(ActiveCellEventArgs e)
        {
            // Looks up the handler under WebDataGrid.EventActiveCellChangedID and invokes it with
            // the grid, not the behavior, as sender.
            ActiveCellChangedEventHandler handler = this.Grid.GridEvents[WebDataGrid.EventActiveCellChangedID] as ActiveCellChangedEventHandler;

            //Call handler if it's not null.
            if (null != handler)
            {
                handler(this.Grid, e);
            }
        }
        #endregion

        /// <summary>
        /// Base events are raised first. Then each queued ActiveCell entry is unpacked as
        /// (previous, current) for the event args. Entries with other property keys are skipped.
        /// </summary>
        protected internal override void RaiseServerEvents()
        {
            base.RaiseServerEvents();
            foreach (Pair o in this.EventList)
            {
                GridActivationProps prop = (GridActivationProps)o.First;
                if (prop == GridActivationProps.ActiveCell)
                {
                    Pair data = (Pair)o.Second;
                    this.OnActiveCellChanged(new ActiveCellEventArgs(data.First as GridRecordItem, data.Second as GridRecordItem));
                }
            }
        } // RaiseServerEvents

        /// <summary>
        /// Throws InvalidCastException if obj is not an Activation. The target's active cell is set
        /// to null whenever this behavior has an active cell.
        /// </summary>
        public override void CopyTo(ObjectBase obj)
        {
            base.CopyTo(obj);
            Activation other = (Activation)obj;

            // clear the current active cell
            if (this.ActiveCell != null)
            {
                other.ActiveCell = null;
            }

            // copy events    
            if (other.Grid != null && this.Grid != null)
            {
                // The grid's ActiveCellChanged handler is added to the target grid only when both
                // behaviors belong to grids.
                if (this.Grid.GridEvents[WebDataGrid.EventActiveCellChangedID] != null)
                {
                    other.Grid.GridEvents.AddHandler(WebDataGrid.EventActiveCellChangedID, this.Grid.GridEvents[WebDataGrid.EventActiveCellChangedID]);
                }
            }
            // Flags are copied only if they were created here. Reading other.AutoPostBackFlags
            // creates the target's flags when needed.
            if (this._activationAutoPostBackFlags != null)
            {
                this._activationAutoPostBackFlags.CopyTo(other.AutoPostBackFlags);
            }


        }

        /// <summary>
        /// The exact delegate instances are kept so OnUnload and a repeat OnLoad can remove them
        /// from the events.
        /// </summary>
        GridBehaviorEvents.RenderingContentHandler _gridPreRender;
        GridHierarchicalBehaviorEvents.RowCollapsingHandler _rowCollapsing;








    }
    #endregion
}
