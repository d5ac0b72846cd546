using System;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	#region SelectedColumnCollection
	/// <summary>
	/// Provides a collection of selected columns.
	/// </summary>
	public class SelectedColumnCollection : GridIDPairCollection<GridField>
	{
		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="grid">The grid object to which the collection is related.</param>
		public SelectedColumnCollection(WebDataGrid grid) : base(grid)
		{}

		/// <summary>
		/// Retrieves the ID pair of the specified column.
		/// </summary>
		/// <param name="item"><see cref="GridField"/>, <see cref="GridRecord"/> or <see cref="GridRecordItem"/>.</param>
		/// <returns>Dictionary in IDPair format.</returns>
        protected override Dictionary<string, object> ResolveIDPair(GridField item)
		{
			// A null column yields a null ID pair, which EqualsIDPairs never treats as equal to
			// anything.
			if (item != null)
				return item.IDPair;
			return null;
		}

		/// <summary>
		/// Retrieves the column identified by the specified ID pair.
		/// </summary>
		/// <param name="idPair">Dictionary in IDPair format.</param>
		/// <returns>Column retrieved from specified dictionary.</returns>
        protected override GridField ResolveItemFromIDPair(Dictionary<string, object> idPair)
		{
			// The cast yields null when the matching field is not a GridField.
			return Grid.Fields.FromIDPair(idPair as IDPair) as GridField;
		}

		/// <summary>
		/// Determines whether two ID pairs are identical.
		/// </summary>
		/// <param name="itemA">Dictionary in IdPair format.</param>
		/// <param name="itemB">Dictionary in IdPair format.</param>
		/// <returns>Result of comparing two IDPairs.</returns>
        protected override bool EqualsIDPairs(Dictionary<string, object> itemA, Dictionary<string, object> itemB)
		{
			// Columns match only when both the index and the key are equal.
			IDPair pairA = itemA as IDPair;
			IDPair pairB = itemB as IDPair;
			if (pairA == null || pairB == null)
				return false;
			return pairA.Index == pairB.Index && AreKeysEqual(pairA.Key, pairB.Key);
		}
	}
	#endregion //SelectedColumnCollection
}
