using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Defines the behavior that lets users move grid columns by dragging their headers.
    /// </summary>
	[LocalizedDescription("BHVRD_ColumnMoving")]
	[LocalizedDisplayName("BHVR_ColumnMoving")]
	public class ColumnMoving : GridBehavior, IColumnSettings, IColumnMoving
    {
            #region Member Variables

        /// <summary>
        /// Created lazily by ColumnSettings; stays null until first read so view state can skip it.
        /// </summary>
        private ColumnMoveSettings _ColumnMoveSettings;
        /// <summary>
        /// Held in a plain field, not in the state bag, so unlike the other CSS class properties it
        /// is not saved in view state.
        /// </summary>
        private string _dragMarkupCssClass;

            #endregion // Member Variables
        #region Constructor
        public ColumnMoving()
        {
        }

            #endregion // Constructor

            #region Public

        /// <summary>
        /// Returns the collection of all ColumnMoveSettings objects in the grid.
        /// </summary>
        [NotifyParentProperty(true)]    // VS Properties Window
		[PersistenceMode(PersistenceMode.InnerProperty)]    // ASP.NET Code Behind
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]    // VS Tag Serialization
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_P_ColumnMoveSettings")]
        public ColumnMoveSettings ColumnSettings
        {
            get
            {
                if (this._ColumnMoveSettings == null)
                {
                    // Built with the owning grid, so the grid must already be set when this getter
                    // is first read.
                    this._ColumnMoveSettings = new ColumnMoveSettings(Grid);

                    // If tracking has already begun, a collection created late must start tracking
                    // too, or its changes would be left out of view state.
                    if (IsTrackingViewState)
                        ((IStateManager)this._ColumnMoveSettings).TrackViewState();
                }
                return this._ColumnMoveSettings;
            }
        }

		/// <summary>
        /// Gets the name of the type of Behavior.  This will also be used as the client type that is created.
        /// </summary>
		public override string Name
		{
			get { return ColumnMoving.BehaviorName; }
		}

		/// <summary>
        /// Gets/sets the top drag indicator CSS class.
        /// </summary>
		[DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_TopDragIndicatorCssClass")]
        public string TopDragIndicatorCssClass
        {
            get { return this.GetValue<string>(TOPDRAGINDICATORCSSCLASS, ""); }
            set { this.SetValue(TOPDRAGINDICATORCSSCLASS, value); }
		}

		/// <summary>
        /// Gets/sets the middle drag indicator CSS class.
        /// </summary>
		[DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_MiddleDragIndicatorCssClass")]
        public string MiddleDragIndicatorCssClass
        {
            get { return this.GetValue<string>(MIDDLEDRAGINDICATORCSSCLASS, ""); }
            set { this.SetValue(MIDDLEDRAGINDICATORCSSCLASS, value); }
		}

		/// <summary>
        /// Gets/sets the botttom drag indicator CSS class.
        /// </summary>
		[DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_BottomDragIndicatorCssClass")]
        public string BottomDragIndicatorCssClass
        {
            get { return this.GetValue<string>(BOTTOMDRAGINDICATORCSSCLASS, ""); }
            set { this.SetValue(BOTTOMDRAGINDICATORCSSCLASS, value); }
		}

		/// <summary>
        /// Gets/sets the drag markup CSS class.
        /// </summary>
		[DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_DragMarkupCssClass")]
        public string DragMarkupCssClass
        {
            get { return this._dragMarkupCssClass; }
            set { this._dragMarkupCssClass = value; }
        }

		/// <summary>
        /// Gets/sets the drag style.
        /// </summary>
		[DefaultValue(HeaderDragStyle.Slide)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_P_HeaderDragStyle")]
        public HeaderDragStyle DragStyle
        {
            // The default is boxed to object because this GetValue overload takes and returns
            // object; the result is cast back to the enum.
            get { return (HeaderDragStyle)this.GetValue(DRAGSTYLE, (object)HeaderDragStyle.Slide); }
            set { this.SetValue(DRAGSTYLE, value); }
        }

            #endregion // Public

            #region Protected

        /// <summary>
        /// Adds the scripts for the control designer.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            ScriptReference script;
            script = new ScriptReference();
            script.Assembly = this.GetType().Assembly.FullName;
            // The debug build serves the readable script and other builds serve the js_obf copy;
            // both are embedded resources of this assembly.
            script.Name = (FrameworkAssemblyRef.IsDebug) ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridColumnMoving.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridColumnMoving.js";
            scriptReferences.Add(script);

            script = new ScriptReference();
            // The drag-drop script is embedded in the framework assembly, so that assembly's name
            // is used here rather than this one's.
            script.Assembly = typeof(Infragistics.Web.UI.Framework.ControlMain).Assembly.FullName;
            script.Name = (FrameworkAssemblyRef.IsDebug) ? "Infragistics.Web.UI.SharedScripts.igDragDrop.js" : "Infragistics.Web.UI.SharedScripts_obf.igDragDrop.js";
            scriptReferences.Add(script);
        }

		[LocalizedDescription("LD_P_ClientEvents")]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]    // VS PropertyBrowser support
		[PersistenceMode(PersistenceMode.InnerProperty)]    // ASP.NET designer support
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]    // VS Tag Serialization
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
        public ColumnMovingClientEvents ColumnMovingClientEvents
        {
            // Returns null if the base ClientEvents is not a ColumnMovingClientEvents;
            // CreateClientEvents below always makes that type.
            get { return base.ClientEvents as ColumnMovingClientEvents; }
        }

        /// <summary>
        /// Creates the client events defined for this behavior.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new ColumnMovingClientEvents(this.Grid, true);
        }

        /// <summary>
        /// Occurs when a column has been moved to a new visible index.
        /// </summary>
        [LocalizedDescription("LD_WDG_ColumnMoving_E_ColumnMoved")]
        [Browsable(false)]
        public event ColumnMovedEventHandler ColumnMoved
        {
            // Handlers are stored on the grid, not on this behavior, so HasColumnMovedHandled and
            // OnColumnMoved read them from Grid.GridEvents.
            add { this.Grid.ColumnMoved += value; }
            remove { this.Grid.ColumnMoved -= value; }
        }

        /// <summary>
        /// Checks if the ColumnMoved even has a handle on it
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasColumnMovedHandled
        {
            get { return this.Grid.GridEvents[WebDataGrid.EventColumnMovedID] != null; }
        }

        /// <summary>
        /// Called when ColumnMoved fires on the server at a PostBack
        /// </summary>
        /// <param name="e"></param>
        protected internal void OnColumnMoved(ColumnMovingEventArgs e)
        {
            // Skips the lookup when nothing is subscribed; the "as" cast also guards against a
            // stored delegate of another type.
            if (this.HasColumnMovedHandled)
            {
                ColumnMovedEventHandler handler = this.Grid.GridEvents[WebDataGrid.EventColumnMovedID] as ColumnMovedEventHandler;
                if (handler != null)
                {
                    // The sender is this behavior, not the grid that holds the handler list.
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Handles the "HeaderDropped" post-back from the client. Its value is a JSON string with
        /// SourceColumn (column key), TargetIndex and OriginalIndex.
        /// </summary>
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            base.OnAction(actionType, id, value, tag);

            if (actionType == "HeaderDropped")
            {
                // Deserialize the object to give us a Dictionary<string, object>
                System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Missing keys throw KeyNotFoundException, and a null or non-object JSON gives a
                // null map, so the indexing below would throw.
                var map = oSerializer.DeserializeObject((string)value) as Dictionary<string, object>;

                // Get the column being moved
                ControlDataField sourceColumn = this.Grid.Fields.FromKey((string)map["SourceColumn"]);

                // Get the target visible index
                int targetIndex = (int)map["TargetIndex"];

                // Get the original visibile index
                int originalIndex = (int)map["OriginalIndex"];

                // Create the event args
                var ea = new ColumnMovingEventArgs(sourceColumn, originalIndex);

                // Fix for server-side target index being off by one when moved to a new column location
                if (targetIndex > originalIndex)
                    targetIndex--;

                // Move the column to its new visible index.
                this.Grid.Fields.FromKey(sourceColumn.Key).VisibleIndex = targetIndex;
                // Raised after VisibleIndex is changed, so handlers see the new position and get
                // the old one from PreviousVisibleIndex.
                this.OnColumnMoved(ea);
            }
        }

        /// <summary>
        /// Asks for a full async render so the whole grid is redrawn in its new column order after
        /// a callback.
        /// </summary>
        protected override void OnCallbackCreated(CallbackObject callbackObject)
        {
            base.OnCallbackCreated(callbackObject);
            this.Grid.RequestFullAsyncRender();
        }

            #region StateManagement

        /// <summary>
        /// Property count used in storing client state.
        /// </summary>
        protected override int PropCount {
            get
            {
                // Stays 2 even though five client-only properties are written in
                // SaveClientProperties; it must match the positional layout the base class
                // expects.
                return 2;
            }
        }

        /// <summary>
        /// Collects client properties from their serialized state into the underlying state arrays.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The CSS class is resolved against its AppStyling role index, so an empty class can
            // still fall back to the role's styling.
            base.WriteClientOnlyProperty("tdic",  this.ResolveCssClass(this.TopDragIndicatorCssClass, TopDragIndicatorRoleIndex));
            base.WriteClientOnlyProperty("mdic",  this.ResolveCssClass(this.MiddleDragIndicatorCssClass, MiddleDragIndicatorRoleIndex));
            base.WriteClientOnlyProperty("bdic",  this.ResolveCssClass(this.BottomDragIndicatorCssClass, BottomDragIndicatorRoleIndex));
            // Written as-is with no role lookup, even though the DragMarkup role exists at index
            // 3.
            base.WriteClientOnlyProperty("dmc",  this.DragMarkupCssClass);
            base.WriteClientOnlyProperty("hds",  this.DragStyle);
            base.SaveClientProperties();
        }

        /// <summary>
        /// Collects client collections into the collection list for serialization to the client.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);
            // Settings are added after the base collections, so their position in collectionList
            // must match the index LoadClientCollections reads.
            collectionList.Add(this.ColumnSettings);
        }

        /// <summary>
        /// Restores state from the client, based on the serialized collection array passed in.
        /// </summary>
        /// <param name="collections"></param>
        protected override void LoadClientCollections(object[] collections)
        {
            if (collections == null || collections.Length == 0)
                return;

            // Index 0 is this behavior's settings dictionary, keyed by column key. It may be null
            // if no settings were sent.
            Dictionary<string, object> columnMoveds = collections[0] as Dictionary<string, object>;
            if (columnMoveds == null)
                return;
            foreach (var entry in columnMoveds)
            {
                // Get the Setting object for the column, if any.
                ColumnMoveSetting setting = this.ColumnSettings[entry.Key];

                // If no Setting object exists for that column, create it.
                if (setting == null)
                {
                    // The setting is created without a grid, and it is added through the field;
                    // that is safe because reading ColumnSettings above created the field.
                    setting = new ColumnMoveSetting();
                    setting.ColumnKey = entry.Key;
                    this._ColumnMoveSettings.Add(setting);
                }
                // If the Setting object exists, load the properties.
                if (setting != null)
                    ((IClientState)setting).LoadClientProperties(entry.Value as object[]);
            }
        }

        /// <summary>
        /// Restores state from the client, based on the serialized collection array passed in.
        /// </summary>
        /// <param name="collections"></param>
        protected override void LoadClientCollectionsTransactionList(object[] collections)
        {
            base.LoadClientCollectionsTransactionList(collections);
            if (collections == null || collections.Length == 0)
                return;

            // Each entry value is an object[] of [column key, property index, value], read using
            // the Transaction*Index constants.
            Dictionary<string, object> columnMovededs = collections[0] as Dictionary<string, object>;
            // The dictionary may be null if no settings are being changed.
            if (columnMovededs != null && columnMovededs.Count > 0)
            {
                foreach (var entry in columnMovededs)
                {
                    object[] item = (object[])entry.Value;

                    // Get the Setting object for the column, if any.
                    ColumnMoveSetting setting = this.ColumnSettings[(string)item[TransactionColumnKeyIndex]];

                    // If no Setting object exists for that column, create it.
                    if (setting == null)
                    {
                        setting = new ColumnMoveSetting();
                        setting.ColumnKey = (string)item[TransactionColumnKeyIndex];
                        this._ColumnMoveSettings.Add(setting);
                    }
                    // If the Setting object exists, load the properties.
                    if (setting != null)
                        ((IClientState)setting).LoadPositionalProperty((int)item[TransactionPropertyIndex], item[TransactionPropertyValueIndex]);
                }
            }
        }

        #region StyleProperties

		/// <summary>
        /// Returns the RoleInfo object for a given style/role index.
        /// </summary>
		/// <param name="index">The index for which to retrieve the role info.</param>
        protected override RoleInfo GetRoleInfo(int index)
        {
            // Optimized for multiple existance checks performed by the framework...
            if (index < 0 || index >= this.GetRoleCount())
                return null;

            // Note that the order of elements in this array should match the order of 
            // Role index constants defined in the sr.resx file.
            RoleInfo[] roleInfos = this._roleInfos;
            // Array order must follow the *RoleIndex constants: Top 0, Middle 1, Bottom 2, with
            // DragMarkup at 3.
            return roleInfos[index];
        }

        /// <summary>
        /// Private field for holding information about available roles (AppStyling).
        /// </summary>
        private RoleInfo[] _roleInfos = new RoleInfo[4]{
                              new RoleInfo("TopDragIndicator", -1, null, 0)
                              , new RoleInfo("MiddleDragIndicator", -1, null, 0)
                              , new RoleInfo("BottomDragIndicator", -1, null, 0)
                              , new RoleInfo("DragMarkup", -1, null, 0)};

        /// <summary>
        /// Identifies the number of roles supported by the control for AppStyling purposes.
        /// </summary>
        protected override int GetRoleCount()
        {
            // Must equal the length of _roleInfos; GetRoleInfo relies on it as the bounds check.
            return 4;
        }

		#endregion // StyleProperties

            #endregion // StateManagement

            #region IColumnSettings Members

		
		ColumnSettingCollection IColumnSettings.ColumnSettings
        {
            get { return this.ColumnSettings; }
        }

		
		string IColumnSettings.ItemName
        {
            get { return SR.GetString("ColumnMovingSettingName"); }
        }
		#endregion //IColumnSettings Members
            #endregion // Protected

            #region Private

        internal const string BehaviorName = "ColumnMoving";
        /// <summary>
        /// State-bag keys; each one must be unique within this behavior.
        /// </summary>
        private const string TOPDRAGINDICATORCSSCLASS = "P0";
        private const string MIDDLEDRAGINDICATORCSSCLASS = "P1";
        private const string BOTTOMDRAGINDICATORCSSCLASS = "P2";
        /// <summary>
        /// This key is an int while the others are strings, so it goes through the non-generic
        /// GetValue/SetValue overloads.
        /// </summary>
        private const int DRAGSTYLE = 1;

        private const int TopDragIndicatorRoleIndex = 0;
        private const int MiddleDragIndicatorRoleIndex = 1;
        private const int BottomDragIndicatorRoleIndex = 2;

        /// <summary>
        /// Positions inside one transaction entry: [column key, property index, new value].
        /// </summary>
        private const int TransactionColumnKeyIndex = 0;
        private const int TransactionPropertyIndex = 1;
        private const int TransactionPropertyValueIndex = 2;

            #endregion // private
		
            #region IViewState

        /// <summary>
		/// Causes tracking of view state changes to the server control so that they can be stored in the server control's StateBag object.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// The collection is only told to track if it already exists; one created later starts
			// tracking in the ColumnSettings getter.
			if(this.IsTrackingViewState)
			{
                if (null != this._ColumnMoveSettings)
                    ((IStateManager)this._ColumnMoveSettings).TrackViewState();
            }
		}

        /// <summary>
		/// Returns the View State information associated with the control as an object
		/// </summary>
		/// <returns>View state as an object</returns>
		protected override object SaveViewState()
		{
            // Slot 0 holds the base state and slot 1 the settings; LoadViewState reads the same
            // two positions.
            return new ArrayList
				{
					base.SaveViewState(),
                    (_ColumnMoveSettings == null) ? null : ((IStateManager)this.ColumnSettings).SaveViewState()
				};
		}

		/// <summary>
		/// Restores the property information saved with the object by a previous call to the Page object's SaveViewState method.
		/// </summary>
		/// <param name="savedState">An object returned from a previous call to the SaveViewState method that contains the state information of the control.</param>
		protected override void LoadViewState(object savedState)
		{
			ArrayList values = (ArrayList)savedState;
			base.LoadViewState(values[0]);
            // Slot 1 is null when no settings existed at save time; in that case the collection
            // stays uncreated.
            if (values[1] != null)
                ((IStateManager)this.ColumnSettings).LoadViewState(values[1]);
        }
		#endregion IViewState
    }
}
