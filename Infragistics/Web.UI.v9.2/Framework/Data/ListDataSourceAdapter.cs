using System;
using System.Collections;
using System.Reflection;
using System.Web.UI;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// A concrete class that assumes basic functionality of being able to access data from an object that implements
	/// <see cref="IList"/> interface such as <see cref="T:ArrayList"/> and similar collections - for the purpose of
	/// using it via <see cref="DataSourceObjectView"/> interface.
	/// </summary>
	public class ListDataSourceAdapter : CollectionDataSourceAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ListDataSourceAdapter"/> class.
		/// </summary>
		public ListDataSourceAdapter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListDataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public ListDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source)
		{}

		/// <summary>
		/// Gets or sets the underlying data source.
		/// </summary>
		/// <value></value>
		public virtual IList Source
		{
			get { return (object)base.Source as IList; }
			set { base.Source = value; }
		}

		/// <summary>
		/// Inserts data objects into the underlying collection.
		/// </summary>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields to be used as the basis to insert a row.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous insert operation completes.</param>
		/// <exception cref="Exception">Data Object can not be inserted because old and new values do not agree. This exception occurs when Collection Objects are read-only and when underlying data source contains keys which are not present 
		/// in the records or when oldValues contains keys which are <b>not</b> in oldValues.</exception >
		public override void Insert(IDictionary values, DataSourceViewOperationCallback callback)
		{
			base.Insert(values, callback);

			if (Source == null)
				return;

			// The type of a new item is taken from the first element, so an empty list cannot
			// accept inserts.
			if (Source.Count < 1)
			{
				Exception ex = new Exception("DataSource is empty. Can not determine data item type.");
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}

			Type sourceType = Source[0].GetType();

			// Check for a parameterless constructor
			ConstructorInfo constructor = sourceType.GetConstructor(Type.EmptyTypes);
			if (constructor == null)
			{
				Exception ex = new Exception(string.Format("Can not create data item. Type {0} does not contain parameterless constructor.", sourceType.Name));
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}

			try
			{
				object obj = constructor.Invoke(null);
				// Passing null old values makes every supplied value be written.
				PopulateObject(obj, values, null);
			
				Source.Add(obj);
			}
			catch (Exception ex)
			{
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}
			callback(1, null);
		}

		/// <summary>
		/// Deletes data object in underlying collection.
		/// </summary>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the row to be deleted.</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous delete operation completes.</param>
		/// <exception cref="Exception">Data Object can not be deleted because old and new values don't agree. This exception occurs when values contain a key which is not in the records.
		/// This also occurs when oldValues and keys do not pass the same information.</exception >
		public override void Delete(IDictionary keys, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			base.Delete(keys, oldValues, callback);

			if (Source == null)
				return;

			try
			{
				// The item is found by matching its key properties, then removed by reference.
				object dataItem = GetSourceItemByKeys(keys);
				Source.Remove(dataItem);
			}
			catch (Exception ex)
			{
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}
			callback(1, null);
		}
	}
}
