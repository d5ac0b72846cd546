using System;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// This class implements the data associated with raising the RowSelectionChanged or  <b>PreviousRowSelectionChanged</b> event.
	/// </summary>
	public class SelectedRowEventArgs : EventArgs
	{
		/// <summary>
		/// Both collections are stored as passed, so handlers see the same instances the caller
		/// holds and a later change to either is visible here.
		/// </summary>
		SelectedRowCollection previousSelectedRows;
		SelectedRowCollection currentSelectedRows;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="previousSelectedRows"></param>
		/// <param name="currentSelectedRows"></param>
		public SelectedRowEventArgs( SelectedRowCollection previousSelectedRows, SelectedRowCollection currentSelectedRows )
		{
			// Either argument may be null; nothing here checks or replaces it.
			this.previousSelectedRows = previousSelectedRows;
			this.currentSelectedRows = currentSelectedRows;
		}

		/// <summary>
		/// Gets  <b>PreviousSelectedRows</b> collection.
		/// </summary>
		public SelectedRowCollection PreviousSelectedRows
		{
			get
			{
				return this.previousSelectedRows;
			}
		}

		/// <summary>
		/// Gets  <b>CurrentSelectedRows</b> collection.
		/// </summary>
		public SelectedRowCollection CurrentSelectedRows
		{
			get
			{
				return this.currentSelectedRows;
			}
		}
	}
	
	/// <summary>
	/// This class implements the data associated with raising the ColumnSelectionChanged or  <b>PreviousColumnSelectionChanged</b> event.
	/// </summary>
	public class SelectedColumnEventArgs : EventArgs
	{
		/// <summary>
		/// Same shape as the row arguments: previous and current column selections are kept as
		/// passed, with no copy.
		/// </summary>
		SelectedColumnCollection previousSelectedColumns;
		SelectedColumnCollection currentSelectedColumns;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="previousSelectedColumns"></param>
		/// <param name="currentSelectedColumns"></param>
		public SelectedColumnEventArgs( SelectedColumnCollection previousSelectedColumns, SelectedColumnCollection currentSelectedColumns )
		{
			// Either argument may be null; nothing here checks or replaces it.
			this.previousSelectedColumns = previousSelectedColumns;
			this.currentSelectedColumns = currentSelectedColumns;
		}

		/// <summary>
		/// Gets  <b>PreviousSelectedColumns</b> collection.
		/// </summary>
		public SelectedColumnCollection PreviousSelectedColumns
		{
			get
			{
				return this.previousSelectedColumns;
			}
		}

		/// <summary>
		/// Gets  <b>CurrentSelectedColumns</b> collection.
		/// </summary>
		public SelectedColumnCollection CurrentSelectedColumns
		{
			get
			{
				return this.currentSelectedColumns;
			}
		}
	}
}
