namespace Infragistics.Web.UI.GridControls
{
    using System.ComponentModel;
    using Infragistics.Web.UI.Framework;
    /// <summary>
    /// UI object that represents the client-side display of a column in the WebDataGrid
    /// </summary>
    public class SortingColumnSetting : ColumnSetting
    {
        /// <summary>
        /// There is one stored property, Sortable, at slot 0. Raise this count when adding another
        /// slot.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                return 1;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SortingColumnSetting"/> class.
        /// </summary>
        /// <param name="grid"></param>
        public SortingColumnSetting( WebDataGrid grid )
            : base( grid )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortingColumnSetting"/> class.
        /// </summary>
        public SortingColumnSetting()
            : base()
        {
        }

        /// <summary>
        /// Gets/Sets whether the Column is sortable by end user interaction.
        /// </summary>
        [DefaultValue( true )]
        [ LocalizedDescription("LD_P_Sortable") ]
        public bool Sortable
        {
            get
            {
                // The fallback of true must match the DefaultValue attribute above.
                return GetValue<bool>( 0, true );
            }
            set
            {
                SetValue( 0, value );
            }
        }
    }
}
