namespace Infragistics.Web.UI.GridControls
{
    using System.Web.UI;
    using Infragistics.Web.UI.Framework;
    /// <summary>
    /// UI object that represents the client-side display of a column in the WebDataGrid
    /// </summary>
    public class EditingColumnSetting : ColumnEditSetting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditingColumnSetting"/> class.
        /// </summary>
        /// <param name="grid"></param>
        public EditingColumnSetting( WebDataGrid grid )
            : base( grid )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditingColumnSetting"/> class.
        /// </summary>
        public EditingColumnSetting()
            : base()
        {
        }
    }
}
