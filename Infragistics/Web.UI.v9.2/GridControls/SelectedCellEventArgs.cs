using System;
using System.Web.UI;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
	#region SelectedCellEventArgs
	/// <summary>
	/// Provides data for the <see cref="WebDataGrid.CellSelectionChanged"/> event. 
	/// </summary>
	public class SelectedCellEventArgs : EventArgs 
	{
		/// <summary>
		/// From Selection, the previous set is a detached copy, but the current set is the
		/// behavior's live collection, so later changes to the selection show up through it.
		/// </summary>
		private SelectedCellCollection previousSelectedCells;
		private SelectedCellCollection currentSelectedCells;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="previousSelectedCells">The selected cell collection prior to change.</param>
        /// <param name="currentSelectedCells">The current selected cell collection.</param>
		public SelectedCellEventArgs( SelectedCellCollection previousSelectedCells, SelectedCellCollection currentSelectedCells )            
		{
			this.previousSelectedCells = previousSelectedCells;
			this.currentSelectedCells = currentSelectedCells;            
		}

		/// <summary>
		/// The contents of the cell selection prior to the change.
		/// </summary>
		public SelectedCellCollection PreviousSelectedCells
		{
			get { return this.previousSelectedCells; }
		}

		/// <summary>
		/// The contents of the cell selection after the change.
		/// </summary>
		public SelectedCellCollection CurrentSelectedCells
		{
			get { return this.currentSelectedCells; }
		}
	}
	#endregion //SelectedCellEventArgs
}
