/*
 * Carries a column resize to ColumnResized handlers: the column the user dragged, the columns
 * whose widths changed, and the widths from before the resize, all set once in the constructor and
 * read-only afterward.
 */
using System;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
    public class ColumnResizingEventArgs : EventArgs
	{
        private Unit[] _originalWidths;
        private GridField _column;
        private GridField[] _columnsResized;
        public ColumnResizingEventArgs(GridField column, GridField[] columnsResized, Unit[] originalWidths)
        {
            _originalWidths = originalWidths;
            _column = column;
            _columnsResized = columnsResized;
        }

        public GridField Column
        {
            get { return _column; }
        }

        public GridField[] ColumnsResized
        {
            get { return _columnsResized; }
        }

        /// <summary>
        /// Each entry is the result of Unit.Parse on a string sent by the client.
        /// </summary>
        public Unit[] OriginalWidths
        {
            get { return _originalWidths; }
            
        }
    }
}
