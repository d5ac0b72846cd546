using System;
using System.Collections;
using System.Data;
using Infragistics.Web.UI.DataSourceControls;
using System.Web.UI;
using System.Collections.Generic;
using System.Reflection;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// A concrete class that assumes basic functionality of being able to access from a generic collection such as
	/// <see cref="IList(Of T)"/> interface such as <see cref="T:List(Of T)"/> - for the purpose of using it via
	/// <see cref="DataSourceObjectView"/> interface.
	/// </summary>
	public class GenericCollectionDataSourceAdapter : EnumerableDataSourceAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GenericCollectionDataSourceAdapter"/> class.
		/// </summary>
		public GenericCollectionDataSourceAdapter()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericCollectionDataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public GenericCollectionDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source)
		{ }

		/// <summary>
		/// Gets data item type.
		/// </summary>
		/// <returns>Returns the <see cref="Type"/> of data item.</returns>
		protected Type GetCollectionItemType()
		{
			// The item type is read from the first ICollection<T> the source implements; null if
			// there is none.
			foreach (Type type in Source.GetType().GetInterfaces())
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ICollection<>))
				{
					return type.GetGenericArguments()[0];
				}
			}

			return null;
		}

		/// <summary>
		/// Inserts data objects into the underlying collection.
		/// </summary>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields to be used as the basis to insert a row.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous insert operation completes.</param>
		/// <exception cref="Exception">Data Object can not be inserted because old and new values do not agree. This exception occurs when sets are read-only and when the underlying data source contains a Source, a key which is not in the records or values which are not in oldValues.</exception >
		public override void Insert(IDictionary values, DataSourceViewOperationCallback callback)
		{
			base.Insert(values, callback);
			if (Source == null)
				return;

			Type itemType = GetCollectionItemType();
			if (itemType == null)
			{
				Exception ex = new Exception("Can not determine data item Type.");
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}

			// Check for a parameterless constructor
			ConstructorInfo constructor = itemType.GetConstructor(Type.EmptyTypes);
			if (constructor == null)
			{
				Exception ex = new Exception(string.Format("Can not create data item. Type {0} does not contain parameterless constructor.", itemType.Name));
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}

			try
			{
				object obj = constructor.Invoke(null);
				PopulateObject(obj, values, null);

				// Add is found by reflection because the collection's element type is only known
				// at run time.
				MethodInfo addMethod = Source.GetType().GetMethod("Add", new Type[] { obj.GetType() });
				addMethod.Invoke(Source, new object[] { obj });

				// The cached count is cleared so the next GetRecordCount reads the new size.
				recordCount = -1;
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
		/// <exception cref="Exception">Data Object can not be deleted because old and new values don't agree. This exception occurs when values contain a key which is not in the records and oldValues and keys do not pass the same parameters.</exception >
		public override void Delete(IDictionary keys, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			base.Delete(keys, oldValues, callback);

			if (Source == null)
				return;

			try
			{
				object dataItem = GetSourceItemByKeys(keys);

				MethodInfo addMethod = Source.GetType().GetMethod("Remove", new Type[] { dataItem.GetType() });
				addMethod.Invoke(Source, new object[] { dataItem });

				// The cached count is cleared so the next GetRecordCount reads the new size.
				recordCount = -1;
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
		/// Returns the total number of records available from this data source.
		/// </summary>
		/// <returns></returns>
		public override int GetRecordCount()
		{
			if (recordCount == -1)
			{
				if (this.FilterRecord != null)
				{
					recordCount = Records.Count;
				}
				else
				{
					// Count is tried first and Length second, which also covers arrays.
					PropertyInfo countProperty = Source.GetType().GetProperty("Count");
					if (countProperty == null)
					{
						countProperty = Source.GetType().GetProperty("Length");
					}

					recordCount = (int)countProperty.GetValue(Source, null);
				}
			}

			return recordCount;
		}
	}
}
