using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Class used to contain sort information
	/// </summary>
	public class SortedColumnInfo
	{
		/// <summary>
		/// Key and index come from the stored id pair; the column is looked up again on each read.
		/// </summary>
		SortDirection _sortDirection;
		FieldCollection _fields;
		IDPair _columnID;

		/// <summary>
		/// Initializes a new instance of the SortedColumnInfo class
		/// </summary>
		/// <param name="fieldCollection"></param>
		/// <param name="columnID"></param>
		/// <param name="direction"></param>
		public SortedColumnInfo(FieldCollection fieldCollection, IDPair columnID, SortDirection direction)
		{
			this._fields = fieldCollection;
			this._columnID = columnID;
			this._sortDirection = direction;
		}

		/// <summary>
		/// Sorting direction
		/// </summary>
		public SortDirection SortDirection
		{
			get
			{
				return this._sortDirection;
			}
			set 
			{
				this._sortDirection = value;
			}
		}

		/// <summary>
		/// Column ID
		/// </summary>
		public IDPair ColumnID
		{
			get 
			{
				return this._columnID;
			}
			set
			{
				this._columnID = value;
			}
		}

		/// <summary>
		/// Column Key
		/// </summary>
		public string ColumnKey
		{
			get
			{
				if (this._columnID != null)
					return this._columnID.Key[0] as string;
				return string.Empty;
			}
		}

		/// <summary>
		/// Column Index
		/// </summary>
		public int ColumnIndex
		{
			get
			{
				if (this._columnID != null)
					return this._columnID.Index;
				return -1;
			}
		}

		/// <summary>
		/// Gets the currently sorted column in the grid
		/// </summary>
		public GridField Column
		{
			get
			{
				if (this._fields != null && this._columnID != null)
					return this._fields.FromIDPair(this._columnID) as GridField;
				return null;
			}
		}
	}

	/// <summary>
	/// Collection of sorted columns
	/// </summary>
	public class SortedColumnInfoCollection : CollectionBase
	{
		WebDataGrid _grid;

		/// <summary>
		/// Initializes a new instance of the SortedColumnInfoCollection class
		/// </summary>
		/// <param name="grid"></param>
		public SortedColumnInfoCollection(WebDataGrid grid)
		{
			this._grid = grid;
		}

		internal void Add(SortedColumnInfo item)
		{
			// Internal adds skip duplicate keys silently and request no rebind.
			if (item != null && !this.Contains(item.ColumnKey))
				InnerList.Add(item);
		}
		/// <summary>
		/// Adds a column to the list of sorted columns
		/// </summary>
		/// <param name="column">Column to sort</param>
		/// <param name="sortDirection">Direction of the sort</param>
		public void Add(GridField column, SortDirection sortDirection)
		{
			if (column != null)
			{
				// A key already present keeps its position and only takes the new direction.
				if (!this.Contains(column.Key))
					InnerList.Add(new SortedColumnInfo(column.OwnerCollection.Grid.Fields, 
						column.IDPair, sortDirection));
				else
					this[column.Key].SortDirection = sortDirection;
				this._grid.RequireDataBinding(true);
			}
		}
		/// <summary>
		/// Adds a column to the list of sorted columns
		/// </summary>
		/// <param name="columnKey">Key/Name of the column to sort</param>
		/// <param name="sortDirection">Direction of the sort</param>
		public void Add(string columnKey, SortDirection sortDirection)
		{
			if (string.IsNullOrEmpty(columnKey))
				return;

			// Null or empty keys are ignored; otherwise same rules as adding by column.
			if (!this.Contains(columnKey))
				InnerList.Add(new SortedColumnInfo(_grid.Fields, 
					new IDPair(new object[] { columnKey }, -1), sortDirection));
			else
				this[columnKey].SortDirection = sortDirection;
			this._grid.RequireDataBinding(true);
		}

		/// <summary>
		/// Returns the 0-based index of the first occurrence of the specified column in the collection
		/// </summary>
		/// <param name="item">A SortedColumnInfo value for which to search</param>
		/// <returns>A 0-based index of the first occurrence of that value in the collection</returns>
		public int IndexOf(SortedColumnInfo item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Inserts a column into the collection before an existing element
		/// </summary>
		/// <param name="index">Element before which to add the new item</param>
		/// <param name="item">The SortedColumnInfo to add</param>
		public void Insert(int index, SortedColumnInfo item)
		{
			// Insert does not check for duplicate keys, unlike Add.
			InnerList.Insert(index, item);
			this._grid.RequireDataBinding(true);
		}

		/// <summary>
		/// Determines whether a value is in the collection
		/// </summary>
		/// <param name="item">A SortedColumnInfo value to find</param>
		/// <returns>true if the value is found in the collection; otherwise false</returns>
		public bool Contains(SortedColumnInfo item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// Determines whether a value is in the collection
		/// </summary>
		/// <param name="key">A string value representing the column key (name)</param>
		/// <returns>true if the value is found in the collection; otherwise false</returns>
		public bool Contains(string key)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (((SortedColumnInfo)InnerList[i]).ColumnKey == key)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Removes an element from a collection
		/// </summary>
		/// <param name="item">A SortedColumnInfo value to remove</param>
		public void Remove(SortedColumnInfo item)
		{
			InnerList.Remove(item);
			this._grid.RequireDataBinding(true);
		}
		
		/// <summary>
		/// Removes all elements from a collection
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();

			// Clearing away a sort forces a rebind, like the other changes. Clearing an empty list,
			// as restoring the sort from view state does, only asks for a first bind.
			this._grid.RequireDataBinding(this.Count > 0);
		}

		/// <summary>
		/// Gets or sets an element at a specified index
		/// </summary>
		/// <param name="index">The index</param>
		/// <returns>The element at the specified index</returns>
		public SortedColumnInfo this[int index]
		{
			get
			{
				return (SortedColumnInfo)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
				this._grid.RequireDataBinding(true);
			}
		}

		/// <summary>
		/// Gets or sets an element at a specified key
		/// </summary>
		/// <param name="key">The name of the column</param>
		/// <returns>The element at the specified key</returns>
		public SortedColumnInfo this[string key]
		{
			get
			{
				for (int i = 0; i < InnerList.Count; i++)
				{
					if (((SortedColumnInfo)InnerList[i]).ColumnKey == key)
						return (SortedColumnInfo)InnerList[i];
				}
				// Returns the first match, or null when no entry has the key.
				return null;
			}
		}
	}
}
