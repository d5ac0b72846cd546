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
	/// Defines the properties of columns that can be resized.
    /// </summary>
	[LocalizedDescription("BHVRD_ColumnResizing")]
	[LocalizedDisplayName("BHVR_ColumnResizing")]
	public class ColumnResizing : GridBehavior, IColumnSettings, IColumnResizing
    {
        #region Member Variables

        private ColumnResizeSettings _columnResizeSettings;
		/// <summary>
		/// Created lazily by AutoPostBackFlags, with the tracking state current at that moment.
		/// </summary>
		private ColumnResizingAutoPostBackFlags _columnResizingAutoPostBackFlags;

        #endregion // Member Variables

        #region Constructor
        public ColumnResizing()
        {
        }

        #endregion // Constructor

		#region AutoPostBackFlags

		/// <summary>
		/// Gets the object which when set to true will trigger a roundtrip for that particular feature.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]    // VS Tag Serialization
		[NotifyParentProperty(true)]    // VS Properties Window
		[PersistenceMode(PersistenceMode.InnerProperty)]    // ASP.NET designer support
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]    // VS PropertyBrowser support
		[LocalizedDescription("LD_P_ColumnResizingAutoPostBackFlags")]
		public ColumnResizingAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_columnResizingAutoPostBackFlags == null)
					_columnResizingAutoPostBackFlags = new ColumnResizingAutoPostBackFlags(this.IsTrackingViewState);
				return _columnResizingAutoPostBackFlags;
			}
		}
		#endregion //AutoPostBackFlags
	
        #region Public

        /// <summary>
        /// Returns the collection of all ColumnResizeSetting objects in the grid.
        /// </summary>
		[NotifyParentProperty(true)]    // VS Properties Window
		[PersistenceMode(PersistenceMode.InnerProperty)]    // ASP.NET Code Behind
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]    // VS Tag Serialization
        [Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_P_ColumnResizeSettings")]
        public ColumnResizeSettings ColumnSettings
        {
            get
            {
                if (this._columnResizeSettings == null)
                {
                    this._columnResizeSettings = new ColumnResizeSettings(this.Grid);

                    if (this.IsTrackingViewState)
                        ((IStateManager)this._columnResizeSettings).TrackViewState();
                }
                return this._columnResizeSettings;
            }
        }

        /// <summary>
        /// Gets the name of the type of Behavior.  This will also be used as the client type that is created.
        /// </summary>
        public override string Name
        {
            get { return ColumnResizing.BehaviorName; }
        }

		/// <summary>
        /// Gets/sets the resize indicator CSS class.
        /// </summary>
        [LocalizedDescription("LD_P_ResizeIndicatorCssClass")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ResizeIndicatorCssClass
        {
            get { return this.GetValue<string>(RESIZEINDICATORCSSCLASS, ""); }
            set { this.SetValue(RESIZEINDICATORCSSCLASS, value); }
        }

        /// <summary>
        /// Adds the scripts for the control designer.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            ScriptReference script;
            script = new ScriptReference();
            script.Assembly = this.GetType().Assembly.FullName;
            script.Name = (FrameworkAssemblyRef.IsDebug) ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridColumnResizing.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridColumnResizing.js";
            scriptReferences.Add(script);

            script = new ScriptReference();
            script.Assembly = typeof(Infragistics.Web.UI.Framework.ControlMain).Assembly.FullName;
            script.Name = (FrameworkAssemblyRef.IsDebug) ? "Infragistics.Web.UI.SharedScripts.igDragDrop.js" : "Infragistics.Web.UI.SharedScripts_obf.igDragDrop.js";
            scriptReferences.Add(script);
        }

		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]    // VS PropertyBrowser support
		[PersistenceMode(PersistenceMode.InnerProperty)]    // ASP.NET designer support
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]    // VS Tag Serialization
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ClientEvents")]
        public ColumnResizingClientEvents ColumnResizingClientEvents
        {
            get { return base.ClientEvents as ColumnResizingClientEvents; }
        }

        /// <summary>
        /// Creates the client events defined for this behavior.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new ColumnResizingClientEvents(this.Grid, true);
        }

        /// <summary>
        /// Occurs when columns have been resized.
        /// </summary>
        [LocalizedDescription("LD_WDG_COLUMNRESIZING_E_ColumnResized")]
        [Browsable(false)]
        public event ColumnResizedEventHandler ColumnResized
        {
            add { this.Grid.ColumnResized += value; }
            remove { this.Grid.ColumnResized -= value; }
        }

        /// <summary>
        /// Checks if the ColumnResized even has a handle on it
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasColumnResizedHandled
        {
            get { return this.Grid.GridEvents[WebDataGrid.EventColumnResizedID] != null; }
        }

        /// <summary>
        /// Called when ColumnResized fires on the server at a PostBack
        /// </summary>
        /// <param name="e"></param>
        protected internal void OnColumnResized(ColumnResizingEventArgs e)
        {
            if (this.HasColumnResizedHandled)
            {
                ColumnResizedEventHandler handler = this.Grid.GridEvents[WebDataGrid.EventColumnResizedID] as ColumnResizedEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

     
        protected override void OnAction(string actionType, object id, object value, object tag)
        {
            base.OnAction(actionType, id, value, tag);

            if (actionType == "ColumnResized")
            {
				// Handles the "ColumnResized" post-back. Its value is JSON with SourceColumn,
				// ResizedColumns (keys) and OriginalWidths (strings).
				System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

				// Deserialize the object to give us a Dictionary<string, object>
				var map = oSerializer.DeserializeObject((string)value) as Dictionary<string, object>;

                // Get the column being resized
                GridField sourceColumn = this.Grid.Columns[(string)map["SourceColumn"]];

                // Get the columns that were resized
				object[] columnResized = (object[])map["ResizedColumns"];
				GridField[] resizedColumns = new GridField[columnResized.Length];
                for (int i = 0; i < columnResized.Length; i++)
                {
                    // A key that no longer exists may leave a null or throw, depending on the
                    // Columns indexer.
                    resizedColumns[i] = this.Grid.Columns[(string)columnResized[i]];
                }

                // Get the original widths
				object[] columnResizeds = (object[])map["OriginalWidths"];
                // ResizedColumns and OriginalWidths are paired by index; the lengths are not
                // checked against each other.
                Unit[] originalWidths = new Unit[columnResizeds.Length];
                for (int i = 0; i < columnResizeds.Length; i++)
                {
                    // Unit.Parse takes forms like "120px" or "20%" and throws FormatException on
                    // bad text.
                    originalWidths[i] = Unit.Parse((string)columnResizeds[i]);
                }

                // Create the event args
                var ea = new ColumnResizingEventArgs(sourceColumn, resizedColumns, originalWidths);

                this.OnColumnResized(ea);
            }
        }

		
		#region StateManagement

        /// <summary>
        /// Property count used in storing client state.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // Counts the state slots; it must match the base class's positional layout.
                return 3;
            }
        }

        /// <summary>
        /// Collects client properties from their serialized state into the underlying state arrays.
        /// </summary>
        protected override void SaveClientProperties()
        {
            base.WriteClientOnlyProperty("ric",  this.ResolveCssClass(this.ResizeIndicatorCssClass, ResizeIndicatorRoleIndex)); 
            // Tells the client whether a finished resize should post back to the server.
            base.WriteClientOnlyProperty("apcr",  this.AutoPostBackFlags.ColumnResized);
            base.SaveClientProperties();
        }

        /// <summary>
        /// Collects client collections into the collection list for serialization to the client.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);
            // The position must match the index LoadClientCollections reads.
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

            // It may be null if no settings were sent.
            Dictionary<string, object> columnResizes = collections[0] as Dictionary<string, object>;
            if (columnResizes == null)
                return;

            foreach (var entry in columnResizes)
            {
                // Get the Setting object for the column, if any.
                ColumnResizeSetting setting = this.ColumnSettings[entry.Key];

                // If no Setting object exists for that column, create it.
                if (setting == null)
                {
                    setting = new ColumnResizeSetting();
                    setting.ColumnKey = entry.Key;
                    this._columnResizeSettings.Add(setting);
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

            Dictionary<string, object> columnResizeds = collections[0] as Dictionary<string, object>;
            // The dictionary may be null if no settings are being changed.
            if (columnResizeds != null && columnResizeds.Count > 0)
            {
                foreach (var entry in columnResizeds)
                {
                    object[] item = (object[])entry.Value;

                    // Get the Setting object for the column, if any.
                    ColumnResizeSetting setting = this.ColumnSettings[(string)item[TransactionColumnKeyIndex]];

                    // If no Setting object exists for that column, create it.
                    if (setting == null)
                    {
                        setting = new ColumnResizeSetting();
                        setting.ColumnKey = (string)item[TransactionColumnKeyIndex];
                        this._columnResizeSettings.Add(setting);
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
            return roleInfos[index];
        }

 		/// <summary>
        /// Private field for holding information about available roles (AppStyling).
        /// </summary>
        private RoleInfo[] _roleInfos = new RoleInfo[1]{
                               new RoleInfo( "ResizeIndicator",-1, null, 0) 
								};



        /// <summary>
        /// Identifies the number of roles supported by the control for AppStyling purposes.
        /// </summary>
        protected override int GetRoleCount()
        {
            // Must equal the length of _roleInfos.
            return 1;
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
            get { return SR.GetString("ColumnResizingSettingName"); }
        }
		#endregion //IColumnSettings Members
            #endregion // Protected

            #region Private

        internal const string BehaviorName = "ColumnResizing";
        /// <summary>
        /// Shares the key "P0" with other behaviors, which is fine because each behavior has its
        /// own state bag.
        /// </summary>
        private const string RESIZEINDICATORCSSCLASS = "P0";

        private const int ResizeIndicatorRoleIndex = 0;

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
			if(this.IsTrackingViewState)
			{
                if (null != this._columnResizeSettings)
                    ((IStateManager)this._columnResizeSettings).TrackViewState();
            }
		}

        /// <summary>
		/// Returns the View State information associated with the control as an object
		/// </summary>
		/// <returns>View state as an object</returns>
		protected override object SaveViewState()
		{
            // Slot 0 holds the base state and slot 1 the settings; the order must match
            // LoadViewState.
            return new ArrayList
				{
					base.SaveViewState(),
                    (_columnResizeSettings == null) ? null : ((IStateManager)this.ColumnSettings).SaveViewState()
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
            if (values[1] != null)
                ((IStateManager)this.ColumnSettings).LoadViewState(values[1]);
        }
		#endregion IViewState
    }
}
