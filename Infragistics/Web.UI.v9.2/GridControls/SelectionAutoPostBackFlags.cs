namespace Infragistics.Web.UI.GridControls
{
	using System.Text;
	using System.ComponentModel;
	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework;

	/// <summary>
	/// Represents the flags that specify the events that will result in the grid posting back when the selection changes.
	/// </summary>
	public class SelectionAutoPostBackFlags : ObjectBase
	{
		#region Constants

		/// <summary>
		/// These strings are the keys the three flags are stored under. Changing one moves where
		/// its value is read and written.
		/// </summary>
		private const string CellSelectionChangedID = "cellSelectionChanged";
		private const string ColumnSelectionChangedID = "columnSelectionChanged";
		private const string RowSelectionChangedID = "rowSelectionChanged";

		#endregion
		
		#region Constructors

		/// <summary>
		/// Constructors an instance of <see cref="SelectionAutoPostBackFlags"/>.
		/// </summary>
		/// <param name="trackViewState"></param>
		public SelectionAutoPostBackFlags(bool trackViewState )
			: base( trackViewState )
		{
		}
		#endregion

	
		#region Properties
		/// <summary>
		/// Gets or sets whether the grid should automatically post back on cell selection change.
		/// </summary>
		[ LocalizedDescription("LD_SelectionAutoPostBackFlags_P_CellSelectionChanged") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool CellSelectionChanged
		{
			get
			{
				// The fallback of false must match the DefaultValue attribute, or the designer and
				// runtime disagree on the default. The same holds for the other two flags.
				return this.GetValue<bool>( CellSelectionChangedID, false );
			}
			set
			{
				this.SetValue( CellSelectionChangedID, value );
			}
		}

		/// <summary>
		/// Gets or sets whether the grid should automatically post back on column selection change.
		/// </summary>
		[ LocalizedDescription("LD_SelectionAutoPostBackFlags_P_ColumnSelectionChanged") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool ColumnSelectionChanged
		{
			get
			{
				return this.GetValue<bool>( ColumnSelectionChangedID, false );
			}
			set
			{
				this.SetValue( ColumnSelectionChangedID, value );
			}
		}

		/// <summary>
		/// Gets or sets whether the grid should automatically post back on row selection change.
		/// </summary>
		[ LocalizedDescription("LD_SelectionAutoPostBackFlags_P_RowSelectionChanged") ]
		[ DefaultValue( false ) ]
		[ NotifyParentProperty( true ) ]
		public bool RowSelectionChanged
		{
			get
			{
				return this.GetValue<bool>( RowSelectionChangedID, false );
			}
			set
			{
				this.SetValue( RowSelectionChangedID, value );
			}
		}
		#endregion Properties

		#region Base class override

        /// <summary>
        /// Converts the <see cref="SelectionAutoPostBackFlags"/> instance into a human readable string representation.
        /// </summary>
        public override string ToString()
		{
			// With every flag false this prints nothing. Otherwise it prints a fixed marker, never
			// the individual flag values.
			if ( this.IsEmpty )
			{
				return string.Empty;
			}

            const string HasDataText = "(Has Data)";

            string localizedHasData = SR.GetString( "LD_HasData" );

            // The literal text is used when the resource is missing or empty.
            string hasData = ( localizedHasData != null && localizedHasData.Length > 0 ) ? localizedHasData : HasDataText;
	
			return hasData;
		}

        /// <summary>
        /// Returns a boolean value indicating whether all the settings on this object have their default value.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // This must list every flag. A flag left out here would make IsEmpty report true
                // while that flag is set.
                return !this.CellSelectionChanged && !this.ColumnSelectionChanged && !this.RowSelectionChanged;
            }
        }
		#endregion Base class override
	}
}
