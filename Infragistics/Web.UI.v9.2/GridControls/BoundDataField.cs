using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web;

using System.ComponentModel;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ComboControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.DataSourceControls.Wizard;
using Infragistics.Web.UI.DataSourceControls.Wizard.ExtendedUI;

namespace Infragistics.Web.UI.GridControls
{
	#region GridFields
	#region General Grid Fields
	#region BoundDataField
	/// <summary>
	/// Represents a field that is bound to the data source. This field is used to display and edit
	/// data in the grid.
	/// </summary>
	public class BoundDataField : GridField
	{
		#region constructor
		/// <summary>
		/// Constructor for the class
		/// </summary>
		public BoundDataField()
		{
		}
		/// <summary>
		/// Constructor for the class
		/// </summary>
		/// <param name="trackViewState"></param>
		public BoundDataField( bool trackViewState )
			: base( trackViewState )
		{
		}
		#endregion
		#region Properties
		#region DataFieldName
		/// <summary>
		/// Gets or sets the name of the field in the underlying data source that is bound to this field. 
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[System.ComponentModel.DefaultValue(typeof(string), "")]
		[LocalizedDescription("LD_WDG_BDF_DataFieldName")]
		public string DataFieldName
		{
			// An empty stored name falls back to Key, so a field with only a Key still binds to
			// the data source column of that name.
			get
			{
				string dataFieldName = this.GetValue( DataFieldNameProp, string.Empty );
				if ( dataFieldName.Length == 0 )
				{
					dataFieldName = this.Key;
				}
				return dataFieldName;
			}
			set
			{
				// When this object is a grid column, the value is also copied to the field with
				// the same Key in Grid.Fields so both describe the same binding. The copy only
				// goes from column to field.
				this.SetValue( DataFieldNameProp, value, string.Empty );
				if ( this.Grid != null && ( this.Grid.Columns.Contains( this ) && this.Grid.Fields.Count > 0 ) )
				{
					BoundDataField dfCorresponding = this.Grid.Fields.FromKey( this.Key ) as BoundDataField;
					if ( dfCorresponding != null )
					{
						dfCorresponding.DataFieldName = value;
					}	
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the reference to the field in the designer's data source.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public Infragistics.Web.UI.Framework.Data.DataField DataSourceField
		{
			get
			{
				return this._dataField;
			}
			set
			{
				// The name is written straight into state rather than through DataFieldName, so
				// the column-to-field copy in that setter does not run here. The mirror below
				// handles both directions instead.
				this._dataField = value;
				if ( this._dataField == null )
				{
					SetValue( DataFieldNameProp, string.Empty, string.Empty );
				}
				else
				{
					SetValue( DataFieldNameProp, this._dataField.Name, string.Empty );
				}

				// The counterpart (same Key) gets only the raw reference, not the property, so its
				// own setter is not re-entered and the two objects cannot bounce the value back
				// and forth.
				if ( this.Grid != null )
				{
					if ( this.Grid.Columns.Contains( this ) && this.Grid.Fields.Count > 0 )
					{
						BoundDataField dfCorresponding = this.Grid.Fields.FromKey( this.Key ) as BoundDataField;
						if ( dfCorresponding != null )
						{
							dfCorresponding._dataField = value;
						}
					}
					else if ( this.Grid.Fields.Contains(this) && this.Grid.Columns.Count > 0 )
					{
						BoundDataField dfCorresponding = this.Grid.Columns.FromKey( this.Key ) as BoundDataField;
						if ( dfCorresponding != null )
						{
							dfCorresponding._dataField = value;
						}
					}
				}
			}
		}
		/// <summary>
        /// Gets or sets the format string that controls how values are displayed. For example, the format string {0:F2} specifies a fixed-point number with two decimal places.
        /// </summary>
        [LocalizedDescription("WDG_GF_Format")]
        [LocalizedCategory( "LC_Data" )]
        [DefaultValue( "" )]
        public string DataFormatString
        {
            get
            {
                return GetValue(FormatProp, string.Empty);
            }
            set
            {
                SetValue(FormatProp, value, string.Empty);
				if ( this.Grid != null && ( this.Grid.Columns.Contains( this ) && this.Grid.Fields.Count > 0 ) )
				{
					BoundDataField dfCorresponding = this.Grid.Fields.FromKey( this.Key ) as BoundDataField;
					if ( dfCorresponding != null )
					{
						dfCorresponding.DataFormatString = value;
					}
				}
            }
        }

		/// <summary>
		/// Gets or sets a flag that indicates whether to HTML-encode cell values.
		/// </summary>
		[DefaultValue( true )]
		[LocalizedDescription( "WDG_GF_HtmlEncode" )]
		public bool HtmlEncode
		{		
			get
			{
				return this.GetValue( HtmlEncodeProp, true );
			}
			set
			{
				this.SetValue( HtmlEncodeProp, value, true );
				if ( this.Grid != null && ( this.Grid.Columns.Contains( this ) && this.Grid.Fields.Count > 0 ) )
				{
					BoundDataField dfCorresponding = this.Grid.Fields.FromKey( this.Key ) as BoundDataField;
					if ( dfCorresponding != null )
					{
						dfCorresponding.HtmlEncode = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a string value with the underlying data type.
		/// </summary>
		[LocalizedCategory( "LC_Data" )]
		[DefaultValue( "" )]
		[LocalizedDescription("LD_BDF_P_DataType")]
		[Editor(
			"Infragistics.Web.UI.Design.DataTypeEditor, Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof( System.Drawing.Design.UITypeEditor )
		)]
		public string DataType
		{
			get
			{
				return this.GetValue( DataTypeProp, string.Empty );
			}
			set
			{
				this.SetValue( DataTypeProp, value );
			}
		}

		/// <summary>
		/// Gets the <see cref="BoundDataField"/>'s <see cref="Type"/>. 
		/// </summary>
		public override Type Type
		{
			get
			{
				// A Type other than string is taken as set explicitly and wins. Otherwise the data
				// source field's type comes first, then the DataType name.
				if ( base.Type != typeof(string) )
				{
					return base.Type;
				}
				if ( this.DataSourceField != null )
				{
					return this.DataSourceField.Type;
				}
				else if ( !string.IsNullOrEmpty( this.DataType ) )
				{
					// Type.GetType returns null when the name cannot be resolved, so callers of
					// Type can see null here.
					return System.Type.GetType( this.DataType );
				}
				return base.Type;
			}
			set
			{
				base.Type = value;
			}
		}

		#endregion
		#region Methods
		#region CopyPropertiesTo
		/// <summary>
		/// Copies properties between column and field.
		/// </summary>
		/// <param name="field">The target column/field.</param>
		public override void CopyPropertiesTo(ControlDataField field)
		{
			base.CopyPropertiesTo(field);
			BoundDataField dataField = field as BoundDataField;
			if (dataField != null)
			{
				// The property setters also push these values to the matching field when the
				// target is a grid column.
				dataField.DataFormatString = this.DataFormatString;
				dataField.DataFieldName = this.DataFieldName;
			}
		}
		#endregion
		#region Save Client Properties
        /// <summary>
        /// Saves the client properties of this field into the client state.
        /// </summary>
        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
            // Handle client properties
			WriteClientOnlyProperty( "cf", this.DataFormatString );
        }
		#endregion
		#region FormatValue 
		/// <summary>
		/// Called when the column is rendered to format a value.
		/// </summary>
		/// <param name="value">Current cell value</param>
		/// <returns>Formatted string</returns>
        public override string FormatValue(object value)
        {
            // A non-null result from the base class is returned as is, with no DataFormatString
            // and no HTML encoding applied.
            string strVal = base.FormatValue(value);

            if (strVal == null)
            {
                // With no format string, strVal stays null and null is returned, which lets
                // FormattedString pick its own fallback. For example, "{0:F2}" with 3.14159 gives
                // "3.14".
                if (DataFormatString.Length > 0)
                {
                    strVal = String.Format(this.DataFormatString, value);
                }
				// Encoding runs after formatting, so markup from either the value or the format
				// string is escaped. For example, "<b>" becomes "&lt;b&gt;".
				if ( this.HtmlEncode && strVal != null )
				{
					strVal = HttpUtility.HtmlEncode( strVal );
				}
            }
		
            return strVal; 
        }
		#endregion
		#region FormattedString
		/// <summary>
		/// Returns the display string for a value, falling back to the value's own string
		/// form (short date pattern for dates) when no format applies.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
        protected internal override string FormattedString(object value)
        {
			string strVal = this.FormatValue( value );
			// For DateTime columns, a null value with no formatted result stays null rather than
			// becoming an empty string.
			if ( strVal != null || ( this.Type != null && this.Type.FullName == "System.DateTime" ) )
			{
				if ( value != null && strVal == null )
				{
					if ( value is DateTime )
					{
						// The "d" pattern is the current culture's short date, so output varies
						// with the request culture.
						strVal = ((DateTime)value).ToString("d");
					}
					else
					{
						strVal = value.ToString();
					}
				}
			}
			else if ( value != null )
			{
				strVal = value.ToString();
			}
            else
            {
                // A null value in a non-date column renders as an empty string, never null.
                strVal = string.Empty;
            }
			return strVal;
        }
        #endregion
        #endregion
        #region Private properties
		/// <summary>
		/// These keys identify values in the view state bag. Renaming one breaks state already
		/// saved under the old key.
		/// </summary>
		private const string DataFieldNameProp = "BDF0";
		private const string FormatProp = "BDF1";
		private const string HtmlEncodeProp = "BDF2";
		private const string DataTypeProp = "BDF3";
		#region DataField (just to help with preserving this property)
		/// <summary>
		/// The reference is kept only in memory, not in view state. Only its Name survives, through
		/// DataFieldNameProp.
		/// </summary>
		Infragistics.Web.UI.Framework.Data.DataField _dataField;
		#endregion
        #endregion
	}
	#endregion
	#region AutoGeneratedDataField 
	/// <summary>
	/// Represents a bound <see cref="GridField"/> that automatically
	/// has its <see cref="BoundDataField.DataFieldName"/> child property set to the corresponding data source
	/// field for that column.
	/// </summary>
	public class AutoGeneratedDataField : BoundDataField
	{
		#region constructor
		/// <summary>
		/// Constructor for the class
		/// </summary>
		public AutoGeneratedDataField()
		{
		}
		/// <summary>
		/// Constructor for the class
		/// </summary>
		/// <param name="trackViewState">Determines whether the control's state on the server should be persisted.</param>
		public AutoGeneratedDataField(bool trackViewState)
			: base( trackViewState )
		{
		}
		#endregion
	}
	#endregion
	#endregion
	#endregion
	#region Web Grid Sub grids
	#region ActivationAutoPostBackFlags
	/// <summary>
	/// A set of AutoPostBack flags that control whether the corresponding mouse event causes
	/// AutoPostBack to happen - <see cref="System.Web.UI.Control.EnableViewState"/>.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "Infragistics.Web.UI.GridControls.ActivationAutoPostBackFlags")]
	public class ActivationAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
	{
		#region Constructor
		/// <summary>
		/// Initialize a new instance - <see cref="ActivationAutoPostBackFlags.ActivationAutoPostBackFlags"/> class.
		/// </summary>
		/// <param name="trackViewState">if set to <c>true</c> [track view state].</param>
		public ActivationAutoPostBackFlags( bool trackViewState )
            : base( trackViewState )
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Determines whether to raise an event to the server when the active cell is changed on the client. This property is off by default.
		/// </summary>
		/// <value>The active cell changed.</value>
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_ActivationAutoPostBackFlags_P_ActiveCellChanged" )]
		public bool ActiveCellChanged
		{
            get {return this.GetValue<bool>(ActiveCellChangedID, false); }
            set { this.SetValue<bool>(ActiveCellChangedID, value); }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
		/// </value>
		public override bool IsEmpty
		{
			get
			{
				// Only ActiveCellChanged counts, so the object is empty whenever that flag is off.
				return !this.ActiveCellChanged;
			}
		}

		#endregion //Properties
		#region Overrides
		#region ToString
		/// <summary>
		/// Returns the object as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if ( this.IsEmpty )
			{
				return string.Empty;
			}
			// If the localized resource is missing or empty, the fixed English text is used.
			string str = SR.GetString( "LD_HasData" );
			if ( str != null && str.Length != 0 )
			{
				return str;
			}
			return "(Has Data)";
		}
		#endregion
		#endregion //Overrides

		#region Private properties
		/// <summary>
		/// This key names the flag's state entry.
		/// </summary>
		private const string ActiveCellChangedID = "activeCellChanged";
		#endregion
	}
	#endregion

	#region ActivationClientEvents
	/// <summary>
	/// Represents the client events of the Grid selection behavior.
	/// </summary>
	public class ActivationClientEvents : ClientEventsBase
	{
		#region Constructor (Internal)
		/// <summary>
		/// Creates a new instance of the ActivationClientEvents class
		/// </summary>
		/// <param name="owner">The owner that contains the collection.</param>
		public ActivationClientEvents( WebDataGrid owner, Activation activation, bool trackViewState)
			: base(owner, trackViewState)
		{
			// Local names are appended after the base class names. Their positions must match
			// ActiveCellChangingID and ActiveCellChangedID.
			this.AddNames(ActivationClientEvents._namesLocal);
			this._activation = activation;
		}
		#endregion              

		#region Private Members [Properties]

		private WebDataGrid Grid
		{
			get
			{
				// The grid comes from the owning Activation, so _activation must be set before
				// Grid or PostBackAction is used.
				return this._activation.Grid;
			}
		}
		#endregion //Private Members [Properties]
		#region Properties
		#region ActiveCellChanging
		/// <summary>
		/// Gets or sets the name of the Client-side event handler that is called when the current active cell is about to change on the client.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_ActiveCellChanging")]
		public string ActiveCellChanging
		{
			get
			{
				return this.GetProperty( ActivationClientEvents.ActiveCellChangingID );
			}
			set
			{
				this.SetProperty( ActivationClientEvents.ActiveCellChangingID, value );
			}
		}
		#endregion //ActiveCellChanging
		#region ActiveCellChanged
		/// <summary>
		/// Gets or sets the name of the Client-side event handler that is called when the current active cell is changed on the client.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_ActiveCellChanged")]
		public string ActiveCellChanged
		{
			get
			{
				return this.GetProperty( ActivationClientEvents.ActiveCellChangedID );
			}
			set
			{
				this.SetProperty( ActivationClientEvents.ActiveCellChangedID, value );
			}
		}
		#endregion //ActiveCellChanged
		#endregion //Properties
		#region Methods

		#region PostBackAction
		/// <summary>
		/// Gets a value that indicate how post back will be executed if this event occur.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the client event name.</param>
		/// <returns></returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// ActiveCellChanging always defers to the base class. Only ActiveCellChanged can
			// trigger a postback, and only when the flag is set.
			if ( indexOfClientEventName == ActivationClientEvents.ActiveCellChangedID )
			{
				if ( this._activation.AutoPostBackFlags.ActiveCellChanged )
				{
					// With AJAX disabled, a full postback is used. Otherwise the event goes to the
					// server asynchronously.
					if ( !this.Grid.EnableAjax )
					{
						return AutoPostBackFlag.On;
					}
					return AutoPostBackFlag.Async;
				}
				return AutoPostBackFlag.Off;
			}
			return base.PostBackAction( indexOfClientEventName );
		}
		#endregion
		
		#endregion //Methods
		#region Private Members
		/// <summary>
		/// The order here fixes the indices below: "ActiveCellChanging" is 1 and
		/// "ActiveCellChanged" is 2.
		/// </summary>
		private static string[] _namesLocal = new string[] { "ActiveCellChanging", "ActiveCellChanged" };
		private const int ActiveCellChangingID = 1;
		private const int ActiveCellChangedID = 2;

		/// <summary>
		/// This is the count of local names in _namesLocal. NumberOfProperties is the next free
		/// index, one past ActiveCellChangedID, and must be raised whenever a name is added.
		/// </summary>
		private const int NumberOfPropertiesLocal = 2;
		/// <summary>
		/// Keep in sync with # of properties. Representes next available index for properties.
		/// </summary>
		protected new const int NumberOfProperties = 3;

		//Owner
		private Activation _activation;
		#endregion
	}

	#endregion

	#endregion //Web Grid Sub grids
}
