using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Reflection;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// A concrete class that assumes basic functionality of being able to access data from an object that implements
	/// <see cref="IBindingList"/> interface such as <see cref="DataView"/>, an indexed collection that is optimized for data binding
	/// - for the purpose of using it via <see cref="DataSourceObjectView"/> interface.
	/// </summary>
	public class BindingListDataSourceAdapter : CollectionDataSourceAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BindingListDataSourceAdapter"/> class.
		/// </summary>
		public BindingListDataSourceAdapter()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="BindingListDataSourceAdapter"/> class using the specified owner and data source.
		/// </summary>
		/// <param name="owner">The <see cref="DataSourceObjectView"/> that owns the <see cref="DataSourceAdapter"/>.</param>
		/// <param name="source">The underlying data source.</param>
		public BindingListDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source)
		{ }

		/// <summary>
		/// Gets or sets the underlying data source.
		/// </summary>
		/// <value></value>
		public virtual IBindingList Source
		{
			get { return (object)base.Source as IBindingList; }
			set { base.Source = value; }
		}

		/// <summary>
		/// Deletes data object in underlying collection.
		/// </summary>
		/// <param name="keys">An IDictionary object of name/value pairs that consists of names and values of primary key fields for the row to be deleted.</param>
		/// <param name="oldValues">An IDictionary object of name/value pairs that consists of names and original, unmodified values of editable fields.</param>
		/// <param name="callback">An OperationCallback delegate that is called when an asynchronous delete operation completes.</param>
		/// <exception cref="Exception">Data Object can not be deleted because old and new values don't agree. This exception occurs when values contain a key which is not in the records
		/// or allowRemove is false for Source.</exception >
		public override void Delete(IDictionary keys, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			base.Delete(keys, oldValues, callback);

			if (Source == null)
				return;

			// Counts removed rows, which is reported to the callback as the number affected.
			int removeCount = 0;

			if (!Source.AllowRemove)
			{
				Exception ex = new Exception("Original data source does not support deletes.");
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}

			try
			{
				List<int> positions = new List<int>();
				foreach (DictionaryEntry entry in keys)
				{
					// Only integer key values are removed, and they are used as row positions, not
					// key values; other keys are ignored.
					if (entry.Value is int)
					{
						positions.Add((int) entry.Value);
					}
				}
				// Remove from the highest position down so earlier removals do not shift later ones.
				positions.Sort();
				positions.Reverse();
				foreach (int position in positions)
				{
					Source.RemoveAt(position);
					removeCount++;
				}
			}
			catch (Exception ex)
			{
				if (!callback(0, ex))
				{
					throw ex;
				}
				return;
			}
			callback(removeCount, null);
		}

		/// <summary>
		/// Retrieves the records and initializes the default sort.
		/// </summary>
		/// <param name="arguments">An instance of the <see cref="DataSourceSelectArguments"/> object that extends the <see cref="DataSourceView.ExecuteSelect"/> call.</param>
		protected override void CreateRecords(DataSourceSelectArguments arguments)
		{
			// Sorting on multiple fields or not supported - use the default records
			string sortOn = arguments.SortExpression;
			// Sorts the list cannot perform itself, including multi-field sorts like "A, B", fall
			// back to the base sortable records.
			if (!Source.SupportsSorting || sortOn.IndexOf(',') != -1)
			{
				base.CreateRecords(arguments);
				return;
			}
				

			// Sort underlying Source
			if (sortOn.Length > 0)
			{
				ListSortDirection direction = ListSortDirection.Ascending;
				// The direction suffix is case-insensitive; "Name DESC" sorts "Name" descending
				// after the 5-character " desc" is cut off.
				if (sortOn.ToLower().EndsWith(" desc"))
				{
					direction = ListSortDirection.Descending;				
				}

				string sortOnColumn = sortOn;
				if (direction == ListSortDirection.Descending)
				{
					sortOnColumn = sortOnColumn.Remove(sortOnColumn.Length - 5, 5);
				}

				IEnumerator iFirst = ((IEnumerable)Source).GetEnumerator();
				iFirst.Reset();
				// Sort descriptors come from the first item, so an empty list or an unknown field
				// leaves the order unchanged.
				if (iFirst.MoveNext())
				{
					PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(iFirst.Current);
					PropertyDescriptor descriptor = descriptors[sortOnColumn];
					if (descriptor != null)
					{
						Source.ApplySort(descriptor, direction);
					}
				}
			}

			if (this.FilterRecord != null)
			{
				// A filter needs a filterable collection; the pageable one below then replaces it,
				// so paging wins when both apply.
				if (Records == null || !(Records is FilterableRecordsCollection))
				{
					SetRecords(new FilterableRecordsCollection(this));
				}
			}

			if (Records == null || !(Records is PageableRecordsCollection))
			{
				SetRecords(new PageableRecordsCollection(this));
			}
		}
	}
}
