/*
 * Carries the moved column and the visible index it held before the drop to ColumnMoved handlers;
 * both values are set once in the constructor and are read-only afterward.
 */
using System;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
    /// EventArgs for ColumnMoving. 
    /// </summary>
    public class ColumnMovingEventArgs : EventArgs
	{
		private ControlDataField _column;
        private int _previousVisibleIndex;
        public ColumnMovingEventArgs(ControlDataField column, int previousVisibleIndex)
        {
            this._column = column;
            this._previousVisibleIndex = previousVisibleIndex;
        }
        public ControlDataField Column
        {
			get { return _column; }
            
        }

        /// <summary>
        /// Holds the client's OriginalIndex, before the target index is adjusted.
        /// </summary>
        public int PreviousVisibleIndex
        {
            get { return _previousVisibleIndex; }
        }

    }
}
