using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	#region CellEditing class

	/// <summary>
	/// A behavior for defining per-column editing settings
	/// </summary>
	[LocalizedDescription("BHVRD_CellEditing")]
	[LocalizedDisplayName("BHVR_CellEditing")]
	[ParentObjectType(typeof(EditingCore))]
	public class CellEditing : EditableBehaviorBase
	{
		/// <summary>
		/// This value is returned by Name and must be unique among the grid's behaviors.
		/// </summary>
		internal const string BehaviorName = "CellEditing";

		#region Properties

		#region Public Properties

		#region ColumnSettings

		/// <summary>
		/// Binded to provide enhanced property sheet editing support
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ColumnEditors")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public EditingColumnSettings ColumnSettings
		{
			get
			{
				// This is null if the collection held by the base class is not an
				// EditingColumnSettings. CreateColumnSettings is the place that ensures it is one.
				return ((IColumnSettings)this).ColumnSettings as EditingColumnSettings;
			}
		}

        #endregion // ColumnSettings

        #region CellEditingClientEvents

        /// <summary>
		/// Gets a reference to the client events
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_ClientEvents")]
		[LocalizedCategory("LC_Behavior")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CellEditingClientEvents CellEditingClientEvents
		{
			get
			{
				// This returns the instance made by CreateClientEvents.
				return this.ClientEvents as CellEditingClientEvents;
			}
		}

        #endregion // CellEditingClientEvents

        #endregion // Public Properties

        #endregion // Properties

        #region Base class Overrides

		#region Protected Methods

		#region CreateClientEvents

		/// <summary>
		/// Creates a client events instance to be used internally
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			// The second argument, true, starts view-state tracking when the events are created.
			return new CellEditingClientEvents(this.Grid, true);
		}

		#endregion CreateClientEvents

        #region LoadClientCollections
        /// <summary>
		/// Initializes the settings retrieved from the client.
		/// </summary>
		protected override void LoadClientCollections(object[] data)
		{
			// This will be the columnSettings
			var dic = (data != null && data.Length > 0) ? data[0] as Dictionary<string, object> : null;

			// data[0] must be a dictionary from column key to that column's client property array.
			// A null dictionary loads nothing.
			if (dic != null)
			foreach (KeyValuePair<string, object> pair in dic)
			{
				// Keys with no matching column setting are skipped without an error.
				EditingColumnSetting columnSetting = this.ColumnSettings[pair.Key];

				if (columnSetting != null)
				{
					((IClientState)columnSetting).LoadClientProperties(pair.Value as object[]);
				}
			}
		}

		#endregion // LoadClientCollections

		#region RegisterScripts

		/// <summary>
		/// Allows registration of a client implementation script.
		/// </summary>
		/// <param name="scriptReferences" type="ScriptReferenceCollection">The list of script references.</param>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);

			ScriptReference script = new ScriptReference();
			// The script is embedded in the assembly that holds this concrete type, so a subclass
			// placed in another assembly must embed it too.
			script.Assembly = this.GetType().Assembly.FullName;
			// Debug builds load the readable script. Other builds load the variant under js_obf.
			// Both resource names must exist in the assembly.
			script.Name = FrameworkAssemblyRef.IsDebug
				? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridCellEditing.js"
				: "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridCellEditing.js";

			scriptReferences.Add(script);
		}

		#endregion // RegisterScripts

		#region Name

		/// <summary>
		/// Gets the name of this behaviors, which must be unique for each behavior in the collection.
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}

		#endregion // Name

		#region PropCount

		/// <summary>
		/// Gets the number of properties of this behavior that must be included in the client object array.
		/// </summary>
		/// <remarks>
		/// <p>Indicates the number of Property.  Since the class has one collection to serialize, the count is 1.</p>
		/// </remarks>
		protected override int PropCount
		{
			get
			{
				// This count must equal the number of collections the client sends back, and
				// LoadClientCollections reads only data[0].
				return 1;
			}
		}

		#endregion // PropCount

		#region CreateColumnSettings

		/// <summary>
		/// Called when the columnsettings are to be loaded into the behaviors ViewState
		/// </summary>
		public override ColumnSettingCollection CreateColumnSettings()
		{
			EditingColumnSettings settings = new EditingColumnSettings(this.Grid);
			// A collection created after tracking has begun must track as well, otherwise changes
			// made to it in this request are not saved to view state.
			if (this.IsTrackingViewState)
				((IStateManager)settings).TrackViewState();

			return settings;
		}

		#endregion // CreateColumnSettings

		#region OnLoad

		/// <summary>
		/// Called during the Load phase
		/// </summary>
		protected override void OnLoad()
		{
			base.OnLoad();
		}

		#endregion // OnLoad

		#region OnUnload

		/// <summary>
		/// Called during the Unload phase
		/// </summary>
		protected override void OnUnload()
		{
			base.OnUnload();
		}

		#endregion // OnUnload

		#endregion // Protected Methods

		#endregion // Base class overrides
	}

	#endregion // CellEditing class

	#region CellEditingClientEvents class

	/// <summary>
	/// Client-side events for the CellEditing class
	/// </summary>
	public class CellEditingClientEvents : EditableClientEvents
	{
		/// <summary>
		/// Initializes an instance of the CellEditingClientEvents class.
		/// </summary>
		public CellEditingClientEvents(WebDataGrid owner, bool trackViewState) : base(owner, trackViewState) { }
	}
	#endregion // CellEditingClientEvents class
}
