using System.Web;
using System.Web.UI;
using Infragistics.Shared;
using Infragistics.Web.UI.DataSourceControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary> 
	/// 	
	/// A collection of ContainerGridRecord objects.
	/// 
	/// </summary>
	public class ContainerGridRecordCollection : GridRecordCollection
	{

		/// <summary>
		/// Gets an object from the specified index.
		/// </summary>
		public new ContainerGridRecord this[int index]
		{
			get
			{
				return this.GetItem(index) as ContainerGridRecord;
			}
		}

		/// <summary>
		/// Creates a generic record based on the generic record type.
		/// </summary>
		/// <returns>The generic record object.</returns>
		public override ControlDataRecord CreateRecord()
		{
			// The record gets the collection's tracking state, owner and ControlMain before it is
			// returned.
			ContainerGridRecord record = Grid.CreateRecord() as ContainerGridRecord;

			if (((IStateManager)this).IsTrackingViewState)
				((IStateManager)record).TrackViewState();

			record.ControlMain = ControlMain;
			((CollectionUIObject)record).Owner = this;

			return record;
		}

		/// <summary>
		/// Gets the control main object.
		/// </summary>
		protected new ContainerGrid Grid
		{
			get { return ControlMain as ContainerGrid; }
			
		}

		/// <summary>
		/// Gets a record by a data key.
		/// </summary>
		/// <param name="dataKey">An array of objects to search for.</param>
		/// <returns>A ContainerGridRecord object on match, null otherwise.</returns>
		public new ContainerGridRecord FromKey(object[] dataKey)
		{
			return base.FromKey(dataKey) as ContainerGridRecord;
		}

		/// <summary>
		/// Gets a record from the passed ID pair.
		/// </summary>
		/// <param name="idPair">Idpair value containing key values.</param>
		/// <returns>A ContainerGridRecord object on match, null otherwise.</returns>
		public new ContainerGridRecord FromIDPair(IDPair idPair)
		{
			return base.FromIDPair(idPair) as ContainerGridRecord;
		}

		/// <summary>
		/// Gets the control main object.
		/// </summary>
		public new ContainerGrid ControlMain
		{
			get { return (ContainerGrid)base.ControlMain; }
		}


		/// <summary>
		/// Clears the row islands of the records and, when item templates are bound, their templates.
		/// </summary>
		protected override void ClearChildControls()
		{
			// Templates are cleared only when the grid is bound and has item-template columns.
			bool flag = ((Grid != null) && Grid.HasDataSource) && Grid.Columns.HasItemTemplates;
			
			for (int inx = 0; inx < InnerList.Count; inx++)
			{
				// Every item is assumed to be a ContainerGridRecord. A different item would give a
				// null reference here.
				ContainerGridRecord childRecord = InnerList[inx] as ContainerGridRecord;
				if (childRecord.HasRowIslands)
				{
					childRecord.RowIslands.Clear();
				}
				if (flag)
				{
					ClearTemplates(childRecord);
				}
			}
		}

	}
}
