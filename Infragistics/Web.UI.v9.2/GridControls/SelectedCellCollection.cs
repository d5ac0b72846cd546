using System;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	#region SelectedCellCollection
	/// <summary>
	/// Provides a collection of selected cells.
	/// </summary>
	public class SelectedCellCollection : GridIDPairCollection<GridRecordItem>
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="grid">The grid object to which the collection is related.</param>
		public SelectedCellCollection(WebDataGrid grid) : base(grid)
		{}

		/// <summary>
		/// Retrieves the ID pair of the specified cell.
		/// </summary>
		/// <param name="item"><see cref="GridField"/>, <see cref="GridRecord"/> or <see cref="GridRecordItem"/>.</param>
		/// <returns>Dictionary of actual item's ID pair.</returns>
        protected override Dictionary<string, object> ResolveIDPair(GridRecordItem item)
		{
			// Null items have no ID pair, so they can never match an existing entry.
			if (item != null)
				return item.IDPair;
			return null;
		}

		/// <summary>
		/// Retrieves the cell identified by the specified ID pair.
		/// </summary>
		/// <param name="idPair">Dictionary in IdPair format.</param>
		/// <returns>Grid item retrieved from specified IDPair.</returns>
        protected override GridRecordItem ResolveItemFromIDPair(Dictionary<string, object> idPair)
		{
			// Cells resolve only through the grid's rows, so a cell whose row is not loaded
			// resolves to null.
			return Grid.Rows.GetCellFromIDPair(idPair as ItemIDPair);
		}

		/// <summary>
		/// Determines whether two ID pairs are identical.
		/// </summary>
		/// <param name="itemA">Dictionary in IdPair format.</param>
		/// <param name="itemB">Dictionary in IdPair format.</param>
		/// <returns>Result of comparing two IDPairs.</returns>
        protected override bool EqualsIDPairs(Dictionary<string, object> itemA, Dictionary<string, object> itemB)
		{
			// Two cells match on field index and, as in the row collection, on the record key when
			// both records have one, otherwise on the record index.
			ItemIDPair pairA = itemA as ItemIDPair;
			ItemIDPair pairB = itemB as ItemIDPair;
			if (pairA == null || pairB == null)
				return false;
			if (pairA.FieldIDPair.Index != pairB.FieldIDPair.Index)
				return false;
			if (pairA.RecordIDPair.Key != null && pairB.RecordIDPair.Key != null)
				return AreKeysEqual(pairA.RecordIDPair.Key, pairB.RecordIDPair.Key);
			return pairA.RecordIDPair.Index == pairB.RecordIDPair.Index;
		}
	}
	#endregion //SelectedCellCollection
}
