using System;
using System.Collections;
using System.Data;
using Infragistics.Web.UI.DataSourceControls;
using System.Web.UI;
using System.Reflection;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// A concrete class that provides the <i>minimum</i> functionality by <see cref="DataSourceAdapter"/>
	/// when underlying data source implements <see cref="IEnumerable"/> interface.  This allows applications to access data in this type of
	/// datasource using the <see cref="DataSourceObjectView"/> interface.
	/// </summary>
	public class EnumerableDataSourceAdapter : DataSourceAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EnumerableDataSourceAdapter"/> class.
		/// </summary>
		public EnumerableDataSourceAdapter()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumerableDataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public EnumerableDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source)
		{ }

		/// <summary>
		/// Gets or sets the underlying data source.
		/// </summary>
		/// <value></value>
		public virtual IEnumerable Source
		{
			get { return base.Source as IEnumerable; }
			set { base.Source = value; }
		}

		/// <summary>
		/// Gets a data item by its primary keys. 
		/// </summary>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the row to be deleted.</param>
		protected object GetSourceItemByKeys(IDictionary keys)
		{
			// Linear search by reflection: each key name must be a public property of the item,
			// and values compare with Equals; the first item matching all keys wins.
			foreach (object dataItem in Source)
			{
				bool itemFound = true;	// this one is what we are looking for
				Type dataItemType = dataItem.GetType();

				foreach (string key in keys.Keys)
				{
					// A missing property or a null property value makes this line throw.
					if (!dataItemType.GetProperty(key).GetValue(dataItem, null).Equals(keys[key]))
					{
						itemFound = false;
						break;
					}
				}

				if (itemFound)
				{
					return dataItem;
				}
			}

			// No matching item is reported as an exception, which callers pass to the callback.
			throw new Exception("Data item is not found.");
		}

		/// <summary>
		/// Populates row using its view.
		/// </summary>
		/// <param name="dataRowView">The row view.</param>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields.</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields.</param>
		protected void PopulateObject(WebHierarchyData dataRowView, IDictionary values, IDictionary oldValues)
		{
			// Only items wrapping a DataRowView are supported; anything else throws here.
			DataRow dataRow = (dataRowView.Item as DataRowView).Row;

			if (dataRow != null)
			{
				// The edit is always closed in finally, so a failed assignment does not leave the
				// row in edit mode.
				dataRow.BeginEdit();

				try
				{
					foreach (DictionaryEntry entry in values)
					{

						if (oldValues.Contains(entry.Key) && oldValues[entry.Key] != entry.Value)
						{
							// DataRow columns cannot hold null, so null is stored as DBNull.
							if (entry.Value == null)
							{
								dataRow[entry.Key.ToString()] = DBNull.Value;
							}
							else
							{
								dataRow[entry.Key.ToString()] = entry.Value;
							}
						}
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					dataRow.EndEdit();
				}
			}
		}

		/// <summary>
		/// Populates row using its view.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields.</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields.</param>
		protected void PopulateObject(object obj, IDictionary values, IDictionary oldValues)
		{
			if (obj is WebHierarchyData)
			{
				PopulateObject(obj as WebHierarchyData, values, oldValues);
				return;
			}
				
			Type objType = obj.GetType();

			// Ensure that all properties are present and writable
			foreach (string name in values.Keys)
			{
				// A value counts as changed unless both are null or Equals holds; with no
				// oldValues every value is written.
				if (oldValues == null || !((values[name] == null && oldValues[name] == null) || (values[name] != null && values[name].Equals(oldValues[name]))))
				{
					PropertyInfo pi = objType.GetProperty(name);
					if (pi == null)
					{
						throw new Exception(string.Format("Property {0} not found.", name));
					}

					if (!pi.CanWrite)
					{
						throw new Exception(string.Format("Property {0} can not be written.", name));
					}

					// All properties are checked and converted first, so a bad value throws before
					// any property is changed.
					try
					{
						DataBot.ChangeType(values[name], pi.PropertyType);
					}
					catch (Exception ex)
					{
						string message = string.Format("Property {0} value can not be converted to {1}", name, pi.PropertyType.Name);
						throw new Exception(message, ex);
					}
				}
			}

			// Now that we are sure that object is going to be updated - do it
			foreach (string name in values.Keys)
			{
				if (oldValues == null || !((values[name] == null && oldValues[name] == null) || (values[name] != null && values[name].Equals(oldValues[name]))))
				{
					PropertyInfo pi = objType.GetProperty(name);
					object value = DataBot.ChangeType(values[name], pi.PropertyType);
					pi.SetValue(obj, value, null);
				}
			}
		}

		/// <summary>
		/// Modifies values of data records.
		/// </summary>
		/// <param name="dataItem">The object that represents original data record.</param>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the data records to be modified.</param>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields (a subset of all the fields).</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields (a subset of all the fields).</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous update operation completes.</param>
		/// <exception cref="Exception">Object can not be updated because old and new values do not agree. This exception occurs if the values contain key which is not in records or values collection contain different keys from oldValues.</exception >
		public override void Update(object dataItem, IDictionary keys, IDictionary values, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			// The base call updates the cached records; the source item is then changed directly.
			base.Update(dataItem, keys, values, oldValues, callback);

			if (Source == null)
				return;

			try
			{
				PopulateObject(dataItem, values, oldValues);
			}
			catch (Exception ex)
			{
				// The callback is told of failure with 0 affected rows; a false result means the
				// error was not handled, so it is rethrown.
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}
			callback(1, null);
		}

		/// <summary>
		/// Retrieves the records.
		/// </summary>
		/// <param name="arguments"></param>
		protected override void CreateRecords(DataSourceSelectArguments arguments)
		{
			// The count is reset so it is recomputed for the new record set.
			recordCount = -1;
			SetRecords(new SortableRecordsCollection(this, arguments.SortExpression));
		}

		/// <summary>
		/// Initializes the schema.
		/// </summary>
		/// <param name="dsArguments"></param>
		protected internal override void InitSchema(DataSourceSelectArguments dsArguments)
		{
			if (Source == null)
			{
				return;
			}
			InitSchemaFromEnumerable(Source);
		}

		/// <summary>
		/// Initializes data records.
		/// </summary>
		/// <param name="arguments"></param>
		protected override void InitRecords(DataSourceSelectArguments arguments)
		{
			if (Source == null)
			{
				return;
			}
			
			CreateRecords(arguments);
			Records.SelectArguments = arguments;
			Records.SetOriginalEnumerator(Source.GetEnumerator());
		}

		/// <summary>
		/// Returns the total number of records available from this data source.
		/// </summary>
		/// <returns></returns>
		public override int GetRecordCount()
		{
			// The count is cached; enumerating the whole source happens only once until the cache
			// is reset.
			if (recordCount == -1)
			{
				if (this.FilterRecord != null)
				{
					// A filtered source counts only the records that pass the filter.
					recordCount = Records.Count;
				}
				else
				{
					IEnumerator it = Source.GetEnumerator();
					try
					{
						it.Reset();
					}
					catch (NotSupportedException)
					{
					}
					catch (NotImplementedException)
					{
					}

					recordCount = 0;

					while (it.MoveNext())
					{
						recordCount++;
					}
				}
			}
			return recordCount;
		}

		/// <summary>
		/// Inserts data objects into the underlying collection.
		/// </summary>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields to be used as the basis to insert a row.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous insert operation completes.</param>
		/// <exception cref="Exception">Data Object can not be inserted because old and new values do not agree. This exception occurs when collection Objects are read-only and when underlying data source contains keys that are not in the records or contain globals that are not in oldValues.</exception >
		public override void Insert(IDictionary values, DataSourceViewOperationCallback callback)
		{
			base.Insert(values, callback);

			if (Source != null)
			{
				// The record enumerator is pointed back at the source so later reads see it rather
				// than the inner list.
				Records.SetOriginalEnumerator(Source.GetEnumerator());
			}
			else if (Records != null)
			{
				// With no source the inserted record only exists in Records, so the count comes
				// from there.
				recordCount = Records.Count;
			}
		}
	}
}
