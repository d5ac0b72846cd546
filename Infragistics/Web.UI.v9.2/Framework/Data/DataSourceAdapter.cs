using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// An abstract class that serves as a base class to provide all of the basic functionality 
	/// for default <see cref="DataSourceObjectView"/> implementation.
	/// </summary>
	public abstract class DataSourceAdapter : IDataSourceAdapter, IStateManager
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceAdapter"/> class.
		/// </summary>
		public DataSourceAdapter()
		{
           
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public DataSourceAdapter(DataSourceObjectView owner, object source)
		{
			this.owner = owner;
			// Assigning through the property also resets the schema to an empty collection, so
			// Schema is never null after construction with a source.
			this.Source = source;
		}
		private DataSourceObjectView owner;

		/// <summary>
		/// Gets the <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>
		/// </summary>
		/// <value></value>
		public DataSourceObjectView OwnerView
		{
			get { return owner; }
			set { owner = value; }
		}
		private object source;

		/// <summary>
		/// Gets or sets the underlying data source.
		/// </summary>
		/// <value></value>
		public virtual object Source
		{
			get { return source; }
			set
			{
				source = value;
				// Every new source starts with an empty schema; fields are only added later by
				// InitSchema during Select, so callers must not assume the old fields survive a
				// source change.
				_schema = new DataFieldCollection();
			}
		}

		/// <summary>
		/// Gets a value indicating the row filter expression.
		/// </summary>
		/// <value></value>
		public virtual string RowFilter
		{
			get
			{
				if (OwnerView != null && OwnerView.OwnerDataSource != null)
				{
					return OwnerView.OwnerDataSource.RowFilter;
				}
				// With no owner view or owning data source, an empty filter is reported rather
				// than null.
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating a collection of query string parameters associated with this
		/// view that are used to modify data objects during update operations.
		/// </summary>
		/// <value></value>
		public virtual ParameterCollection UpdateParameters
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating a collection of query string parameters associated with this
		/// view that are used to delete data objects with the specified parameter values.
		/// </summary>
		/// <value></value>
		public virtual ParameterCollection DeleteParameters
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating a collection of query string parameters associated with this
		/// view that are used to insert data objects.
		/// </summary>
		/// <value></value>
		public virtual ParameterCollection InsertParameters
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating a sequence for an old value parameter name.
		/// </summary>
		/// <value></value>
		public virtual string OldValuesParameterFormatString
		{
			get
			{
				// Old-value parameter names are used unchanged, e.g. field "Name" stays "Name".
				return "{0}";
			}
		}

		/// <summary>
		/// Returns the total number of records available from this data source.
		/// </summary>
		/// <returns>The total number of records</returns>
		public virtual int GetRecordCount()
		{
			// Returns -1 until a derived class or InitRecordCount sets a count; callers treat -1
			// as unknown.
			return recordCount;
		}

		/// <summary>
		/// The cached total number of records, or -1 when it is not known yet.
		/// </summary>
		protected int recordCount = -1;

		/// <summary>
		/// Sets the total number of records available from this data source.
		/// </summary>
		/// <param name="recordCount">The total number of records</param>
		protected void InitRecordCount(int recordCount)
		{
			this.recordCount = recordCount;
		}

		/// <summary>
		/// Returns the total number of records available for view after paging and filtering are applied.
		/// </summary>
		/// <returns>The total number of records for view</returns>
		public virtual int GetRecordViewCount()
		{
			// An unknown total makes the visible count unknown too, so -1 propagates.
			if (Records == null || GetRecordCount() == -1)
			{
				return -1;
			}

			if (Records.SelectArguments != null && Records.SelectArguments.MaximumRows > 0)
			{
				// The last page may be short: with 23 records, StartRowIndex 20 and MaximumRows
				// 10, this returns 23 - 20 = 3.
				if (Records.SelectArguments.StartRowIndex + Records.SelectArguments.MaximumRows > GetRecordCount())
				{
					return GetRecordCount() - Records.SelectArguments.StartRowIndex;
				}
				return Records.SelectArguments.MaximumRows;
			}
			
			// Without paging, a filtered view counts the records that pass the filter instead of
			// the whole source.
			if (this.FilterRecord != null)
			{
				// FilterableRecords. count
				return Records.Count;
			}
			else
			{
				return GetRecordCount();
			}
		}

		/// <summary>
		/// Retrieves the public property value for a specified data item.
		/// </summary>
		/// <param name="record">The data source object.</param>
		/// <param name="fieldName">The name of the property to retrieve.</param>
		/// <returns>The property value for the specified data source object and property name.</returns>
		public virtual object GetValue(DataRecord record, string fieldName)
		{
			if (record == null || record.DataItem == null)
			{
				return null;
			}

			// Fields are resolved through TypeDescriptor, so custom descriptors such as
			// DataRowView columns work as well as plain properties.
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(record.DataItem);
			PropertyDescriptor pd = propertyDescriptorCollection[fieldName];
			// An unknown field name yields null rather than an exception.
			if (pd == null)
			{
				return null;
			}
			return pd.GetValue(record.DataItem);
		}

		/// <summary>
		/// Sets the value of the specified data field.
		/// </summary>
		/// <param name="record">The data source object.</param>
		/// <param name="fieldName">The name of the property to set.</param>
		/// <param name="value">The value to assign to the specified property field.</param>
		public virtual void SetValue(DataRecord record, string fieldName, object value)
		{
			if (record == null || record.DataItem == null)
			{
				return;
			}

			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(record.DataItem);
			PropertyDescriptor pd = propertyDescriptorCollection[fieldName];
			// Unlike GetValue, an unknown field name is not checked here, so it fails on pd being
			// null.
			pd.SetValue(record.DataItem, value);
		}

		private DataFieldCollection _schema;

		/// <summary>
		/// Gets the data field schema.
		/// </summary>
		/// <value></value>
		public virtual DataFieldCollection Schema
		{
			get { return _schema; }
		}
		
		/// <summary>
		/// Sets the data field schema.
		/// </summary>
		/// <param name="schema"></param>
		protected virtual void SetSchema(DataFieldCollection schema)
		{
			_schema = schema;
		}

		private DataRecordCollection _records;

		/// <summary>
		/// Gets the records.
		/// </summary>
		/// <value></value>
		public virtual DataRecordCollection Records
		{
			get { return _records; }
		}
		
		/// <summary>
		/// Sets the records.
		/// </summary>
		/// <param name="records"></param>
		protected virtual void SetRecords(DataRecordCollection records)
		{
			this._records = records;
		}

		/// <summary>
		/// Returns the primary key.
		/// </summary>
		public DataField[] PrimaryKey
		{
			get
			{
				return primaryKey;
			}
			set
			{
				// Clear the flag on the previous key fields first so a field dropped from the key
				// does not stay marked.
				if (primaryKey != null)
				{
					for (int i = 0; i < primaryKey.Length; i++)
					{
						primaryKey[i].IsDataKeyField = false;
					}
				}

				primaryKey = value;

				if (primaryKey != null)
				{
					for (int i = 0; i < primaryKey.Length; i++)
					{
						DataField field = primaryKey[i];
						// Every key field must belong to the current schema; fields from an
						// earlier schema are rejected.
						if (!Schema.Contains(field))
						{
							throw new InvalidOperationException(SR.GetString("DataSourceAdapter_InvalidDataKeyField"));
						}
						field.IsDataKeyField = true;
					}
				}
			}
		}
		private DataField[] primaryKey;

		/// <summary>
		/// Retrieves the records and initializes the schema of which data fields will be accessible.
		/// </summary>
		/// <param name="arguments">An instance of the <see cref="DataSourceSelectArguments"/> object that extends the <see cref="DataSourceView.ExecuteSelect"/> call.</param>
		/// <returns>Returns a <see cref="DataRecordCollection"/> object.</returns>
		public virtual DataRecordCollection Select(DataSourceSelectArguments arguments)
		{
			if (Source != null)
			{
				// The schema must exist before the key names below can be resolved against it.
				InitSchema(arguments);
				if (!String.IsNullOrEmpty(OwnerView.DataKeyFields) && Schema.Count > 0)
				{
					// DataKeyFields is a comma-separated list; each name may be wrapped in square
					// brackets, e.g. " [Id], Name " gives "Id" and "Name".
					string[] dkf = OwnerView.DataKeyFields.Split(',');
					DataField[] key = new DataField[dkf.Length];
					for (int i = 0; i < key.Length; i++)
					{
						string field = dkf[i].Trim();
						if (field.StartsWith("["))
						{
							field = field.Substring(1);
						}
						if (field.EndsWith("]"))
						{
							field = field.Substring(0, field.Length - 1);
						}
						DataField dataField = Schema[field];
						if (dataField == null)
						{
							throw new InvalidOperationException(SR.GetString("DataSourceAdapter_InvalidDataKeyField"));
						}
						key[i] = dataField;
					}
					PrimaryKey = key;
				}
				// The filter is built before the records so record collections can consult
				// FilterRecord while they are created.
				filterRecord = CreateFilterRecord();
				InitRecords(arguments);
				if (arguments != null && arguments.RetrieveTotalRowCount)
				{
					arguments.TotalRowCount = GetRecordCount();
				}
			}
			else if (Records != null)
			{
				// With no source, for example after records were restored from view state, the
				// count comes from the saved select arguments.
				InitRecordCount(Records.SelectArguments.TotalRowCount);
				if (arguments != null && arguments.RetrieveTotalRowCount)
				{
					arguments.TotalRowCount = GetRecordCount();
				}
			}

			return Records;
		}

		/// <summary>
		/// Creates <see cref="FilterRecord"/> object.
		/// </summary>
		/// <returns></returns>
		protected virtual FilterRecord CreateFilterRecord()
		{
			// Assumes an owner view with an owning data source; RowFilter is read without a null
			// check.
			if (OwnerView.OwnerDataSource.RowFilter.Length > 0)
			{
				return new FilterRecord(this, OwnerView.OwnerDataSource.RowFilter);
			}
			return null;
		}

		private FilterRecord filterRecord;

		/// <summary>
		/// Returns a <see cref="FilterRecord"/> object that is used to evaluate a record against the expression assigned.
		/// </summary>
		public FilterRecord FilterRecord
		{
			get { return filterRecord; }
		}

		/// <summary>
		/// Modifies values of data records.
		/// </summary>
		/// <param name="dataItem">The object that represents original data record.</param>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the data records to be modified.</param>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields (a subset of all the fields).</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields (a subset of all the fields).</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous update operation completes.</param>
		/// <exception cref="InvalidOperationException">Object can not be updated because old and new values do not agree. This exception occurs if the values contain key which is not in records or values collection contain differentkeys from oldValues.</exception >
		public virtual void Update(object dataItem, IDictionary keys, IDictionary values, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			if (Records != null && Records.InnerList != null)
			{		
				// Each key value locates one record; keys with no matching record are skipped.
				foreach (DictionaryEntry keyEntry in keys)
				{
					DataRecord record = Records.FromKeyInner(keyEntry.Value);
					if (record != null)
					{
						foreach (DictionaryEntry entry in values)
						{
							// Only values whose old value is present and differs by reference are
							// written; boxed values compare by reference here, so equal values in
							// separate boxes are still written.
							if (oldValues.Contains(entry.Key) && oldValues[entry.Key] != entry.Value)
							{
								record.SetValue(entry.Key.ToString(), entry.Value);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes data object in underlying collection.
		/// </summary>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the row to be deleted.</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous delete operation completes.</param>
		/// <exception cref="InvalidOperationException">Data Object can not be deleted because old and new values don't agree. This exception occurs when values contain a key which is not in the records. oldValues and keys do not pass the same parameters.</exception >
		public virtual void Delete(IDictionary keys, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
            if (Records != null && Records.InnerList != null)
			{
				foreach (DictionaryEntry entry in keys)
				{
					Records.RemoveInner(entry.Value);
				}
				// The enumerator is reset to the changed inner list and the total updated so later
				// paging reflects the removal.
				Records.SetOriginalEnumerator(Records.InnerList.GetEnumerator());
				Records.SelectArguments.TotalRowCount = Records.InnerList.Count;
			}
		}

		/// <summary>
		/// Inserts data objects into the underlying collection.
		/// </summary>
		/// <param name="values">An IDictionary object of name/value pairs that consists of names and updated values of editable fields to be used as the basis to insert a row.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous insert operation completes.</param>
		/// <exception cref="InvalidOperationException">Data Object can not be inserted because old and new values do not agree. This exception occurs when collection Objects are read-only and when Underlying data source contains a Source, a key which is not in the records or oldValues with global values.</exception >
		public virtual void Insert(IDictionary values, DataSourceViewOperationCallback callback)
		{
			if (Records != null && Records.InnerList != null)
			{
				// Values go into a new record in the inner list; the source itself is changed only
				// by derived classes.
				DataRecord record = Records.AddNewInner();
				foreach (DictionaryEntry entry in values)
				{
					record.SetValue(entry.Key.ToString(), entry.Value);
				}
				Records.SetOriginalEnumerator(Records.InnerList.GetEnumerator());
				Records.SelectArguments.TotalRowCount = Records.InnerList.Count;
			}
		}

		/// <summary>
		/// Creates schema from <see cref="IBindingList"/>
		/// </summary>
		/// <param name="bindingList"></param>
		protected virtual bool InitSchemaFromBindingList(IBindingList bindingList)
		{
			if (bindingList == null)
			{
				return false;
			}

			// The list is only enumerated here; no schema fields are added.
			foreach (object record in bindingList)
			{
			}
			return true;	
		}

		/// <summary>
		/// Creates schema from <see cref="IEnumerable"/>
		/// </summary>
		/// <param name="enumerable"></param>
		protected virtual void InitSchemaFromEnumerable(IEnumerable enumerable)
		{
			IEnumerator iterator = enumerable.GetEnumerator();
			try
			{
				// Some enumerators cannot reset; a fresh enumerator is already at the start, so
				// those exceptions are ignored.
				iterator.Reset();
			}
			catch (NotSupportedException)
			{
			}
			catch (NotImplementedException)
			{
			}

			PropertyDescriptorCollection props = null;

			// A typed list describes its columns even when empty; otherwise the first item is
			// used, and an empty untyped source leaves the schema untouched.
			if (enumerable is ITypedList)
			{
				ITypedList typedList = (ITypedList)enumerable;
				props = typedList.GetItemProperties(null);
			}
			else if (iterator.MoveNext())
			{
				props = TypeDescriptor.GetProperties(iterator.Current);
			}

			if (props != null)
			{
				// The descriptors are handed to the schema before clearing and refilling its
				// fields.
				Schema.Init(props);
				Schema.Clear();
				foreach (PropertyDescriptor property in props)
				{
					// List-typed and non-serializable properties are left out, since schema fields
					// are saved in view state.
					if (!typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType.IsSerializable)
					{
						Schema.Add(new DataField(property.Name, property.PropertyType, property, ((IStateManager)this).IsTrackingViewState));
					}
				}
			}
		}

		private System.Web.UI.StateBag _viewState;

		/// <summary>
		/// Gets a dictionary of state information that allows you to save and restore the view state of a <see cref="DataSourceAdapter"/> across multiple requests for the same page.
		/// </summary>
		/// <value></value>
		/// <returns>An <see cref="T:System.Web.UI.StateBag"/> object that contains the view state for this <see cref="T:System.Web.UI.BaseDataBoundControl"/> control.</returns>
		protected StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					_viewState = new StateBag();
				}
				return _viewState;
			}
		}

		#region IStateManager Members

		/// <summary>
		/// Restores the view-state information from a previous page request that was saved by the <see cref="IStateManager.SaveViewState"/> method.
		/// </summary>
		/// <param name="state">An <see cref="object"/> that represents the control state to be restored.</param>
		protected virtual void LoadViewState(object state)
		{
			// State is the four-slot list written by SaveViewState: bag, schema, key indexes,
			// records. Order must match.
			ArrayList sa = state as ArrayList;
			if (sa[0] != null)
			{
				((IStateManager)ViewState).LoadViewState(sa[0]);
			}

			if (sa[1] != null)
			{
				// A fresh schema is created so restored fields do not mix with fields from the
				// current source.
				SetSchema(new DataFieldCollection());
				if (((IStateManager)this).IsTrackingViewState)
				{
					((IStateManager)Schema).TrackViewState();
				}
				((IStateManager)Schema).LoadViewState(sa[1]);
			}

			if (sa[2] != null)
			{
				// Key fields were saved as schema positions, so the schema must be restored before
				// this step.
				int[] indexes = (int[])sa[2];
				DataField[] primaryKey = new DataField[indexes.Length];
				for (int i = 0; i < primaryKey.Length; i++)
				{
					primaryKey[i] = Schema[indexes[i]];
				}
				this.PrimaryKey = primaryKey;
			}

			if (sa[3] != null)
			{
				if (Records == null)
				{
					SetRecords(new DataRecordCollection(this));
				}

				((IStateManager)Records).LoadViewState(sa[3]);

				// Restored records give the count; a missing inner list counts as zero.
				InitRecordCount(Records.InnerList == null ? 0 : Records.InnerList.Count);
			}
		}

		/// <summary>
		/// Saves the current view state of the <see cref="DataSourceAdapter"/> object.
		/// </summary>
		/// <returns>The current view state of the managed object, or null if no view state exists.</returns>
		protected virtual object SaveViewState()
		{
			ArrayList array = new ArrayList();
			array.Add(((IStateManager)ViewState).SaveViewState());
			array.Add(Schema == null ? null : ((IStateManager)Schema).SaveViewState());

			if (PrimaryKey != null && PrimaryKey.Length > 0)
			{
				int[] indexes = new int[PrimaryKey.Length];

				for (int i = 0; i < PrimaryKey.Length; i++)
				{
					// Keys are stored by position, not by object, since field objects are
					// recreated on load.
					indexes[i] = Schema.IndexOf(PrimaryKey[i]);
				}
				array.Add(indexes);
			}
			else
			{
				array.Add(null);
			}

			array.Add(Records == null ? null : ((IStateManager)Records).SaveViewState());
			return array;
		}

		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the <see cref="DataSourceAdapter"/> as part of the <see cref="DataSourceAdapter"/> object's view state.
		/// </summary>
		protected virtual void TrackViewState()
		{
			((IStateManager)ViewState).TrackViewState();
			if (Schema != null)
			{
				((IStateManager)Schema).TrackViewState();
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)ViewState).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();			
		}

		#endregion

		/// <summary>
		/// Retrieves the records.
		/// </summary>
		/// <param name="arguments"></param>
		protected abstract void CreateRecords(DataSourceSelectArguments arguments);

		/// <summary>
		/// Initializes the schema.
		/// </summary>
		/// <param name="arguments"></param>
		protected internal abstract void InitSchema(DataSourceSelectArguments arguments);

		/// <summary>
		/// Initializes the records.
		/// </summary>
		/// <param name="arguments"></param>
		protected abstract void InitRecords(DataSourceSelectArguments arguments);
	}
}
