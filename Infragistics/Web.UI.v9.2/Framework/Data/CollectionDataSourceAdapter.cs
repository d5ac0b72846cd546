using System.Collections;
using System.Data;
using Infragistics.Web.UI.DataSourceControls;
using System.Web.UI;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// A concrete class that assumes basic functionality of being able to access data from a non-generic collection such as
	/// <see cref="DataTable"/> and similar collections - for the purpose of using it via <see cref="DataSourceObjectView"/> interface.
	/// </summary>
	public class CollectionDataSourceAdapter : EnumerableDataSourceAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionDataSourceAdapter"/> class.
		/// </summary>
		public CollectionDataSourceAdapter()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionDataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public CollectionDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source)
		{ }

		/// <summary>
		/// Gets or sets the underlying data source.
		/// </summary>
		/// <value></value>
		public virtual ICollection Source
		{
			get { return (object)base.Source as ICollection; }
			set { base.Source = value; }
		}

		/// <summary>
		/// Returns the total number of records available from this data source.
		/// </summary>
		/// <returns></returns>
		public override int GetRecordCount()
		{
			// Without a source, restored records supply the count.
			if (Source == null && Records != null)
			{
				return Records.Count;
			}
			// No filter is applied here; the count is always the whole collection.
			return Source.Count;
		}
	}
}
