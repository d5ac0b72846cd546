using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls 
{
	/// <summary>
	/// Provides editing options for this column when adding new rows (<see cref="RowAddingBehavior"/>) to the table.
	/// </summary>
    public class RowAddingColumnSetting : ColumnEditSetting
    {
    
        /// <summary>
        /// Initializes a new instance of the <see cref="RowAddingColumnSetting"/> class.
        /// </summary>
        /// <param name="grid">Owner grid</param>
        public RowAddingColumnSetting(WebDataGrid grid) 
            : base(grid)
        {
        }

	    /// <summary>
        /// Initializes a new instance of the <see cref="RowAddingColumnSetting"/> class.
        /// </summary>
        public  RowAddingColumnSetting()
            : base()
	    {
        }

    }
}
