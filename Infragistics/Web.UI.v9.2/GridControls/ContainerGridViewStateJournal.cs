using System;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{ 
	/// <summary>
	/// Journaling semantics for a ContainerGrid object.
	/// </summary>
	public class ContainerGridViewStateJournal : ViewStateJournal
	{

		/// <summary>
		/// Adds one journal entry to the control.
		/// </summary>
		/// <param name="index">Which item was changed.</param>
		/// <param name="Flag">What was performed on the object.</param>
		/// <param name="collectionObject">The object that was added or removed to the collection.</param>
		public override void AddRecord(int index, string Flag, ICollectionObject collectionObject)
		{
			base.AddRecord(index, Flag, collectionObject);
			
			// For "t" entries, the data member and key are added to the journal after a ".". In
			// each, '.' becomes '~' and '_' becomes '^' so the entry separators stay unambiguous.
			// For example, "a.b" is written as "a~b".
			if ( Flag == "t")
			{	// set some properties if this was a record journaling
				
				ContainerGrid grid = collectionObject as ContainerGrid;

				// for handling self-ref grids, we need to know the dataMember and the Key
				Actions.Append(".");
				Actions.Append(grid.DataMember.Replace('.', '~').Replace('_', '^'));
				Actions.Append(".");
				Actions.Append(grid.Key.Replace('.', '~').Replace('_', '^'));
			}
		}

		/// <summary>
		/// Due to the self-ref grid - band objects we need to look for possibly another band and thus the band key and band dataMember
		/// </summary>
		/// <param name="objectCollection">The collection the object is created for.</param>
		/// <param name="units">The parts of the journal entry.</param>
		/// <param name="objectType">The type of collection object to create.</param>
		/// <returns>The collection object created.</returns>
		protected override ICollectionObject CreateCollectionObject(ObjectCollection objectCollection, string[] units, string objectType)
		{
			// More than four units means the entry carries a data member (units[3]) and a key
			// (units[4]). Both are decoded by reversing the '~' and '^' substitutions.
			if (units.Length > 4) // band datamember, band key
				return ((ContainerGridCollection)objectCollection).CreateCollectionObject(objectType, units[3].Replace('~', '.').Replace('^', '_'), units[4].Replace('~', '.').Replace('^', '_'));
			else
				return base.CreateCollectionObject(objectCollection, units, objectType);
		}

	}
}
