using System;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	#region SelectedRowCollection
	/// <summary>
	/// Provides a collection of selected rows.
	/// </summary>
	public class SelectedRowCollection : GridIDPairCollection<GridRecord>
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="grid">The grid object to which the collection is related.</param>
		public SelectedRowCollection(WebDataGrid grid) : base(grid)
		{
		}

		/// <summary>
		/// Retrieves the ID pair of the specified row.
		/// </summary>
		/// <param name="item"><see cref="GridField"/>, <see cref="GridRecord"/> or <see cref="GridRecordItem"/>.</param>
		/// <returns>Dictionary in IDPair format.</returns>
        protected override Dictionary<string, object> ResolveIDPair(GridRecord item)
		{
			// A null row yields a null ID pair, so it is never found as a duplicate.
			if (item != null)
				return item.IDPair;
			return null;
		}

		/// <summary>
		/// Retrieves the row identified by the specified ID pair.
		/// </summary>
		/// <param name="idPair">Dictionary in IDPair format.</param>
		/// <returns>Row retrieved from specified dictionary.</returns>
        protected override GridRecord ResolveItemFromIDPair(Dictionary<string, object> idPair)
		{
			// The row must be in Grid.Rows to resolve; rows on other pages come back null and are
			// pruned when the page index changes.
			return Grid.Rows.FromIDPair(idPair as IDPair);
		}

		/// <summary>
		/// Determines whether two ID pairs are identical.
		/// </summary>
		/// <param name="itemA">Dictionary in IdPair format.</param>
		/// <param name="itemB">Dictionary in IdPair format.</param>
		/// <returns>Result of comparing two IDPairs.</returns>
        protected override bool EqualsIDPairs(Dictionary<string, object> itemA, Dictionary<string, object> itemB)
		{
			// Rows match on the key when both have one, otherwise on the index.
			IDPair pairA = itemA as IDPair;
			IDPair pairB = itemB as IDPair;
			if (pairA == null || pairB == null)
				return false;
			if (pairA.Key != null && pairB.Key != null)
				return AreKeysEqual(pairA.Key, pairB.Key);
			return pairA.Index == pairB.Index;
		}
	}
	#endregion //SelectedRowCollection
}
