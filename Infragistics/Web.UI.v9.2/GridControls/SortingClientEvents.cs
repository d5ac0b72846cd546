using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.EditorControls;
using Infragistics.WebUI.WebDataInput;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Client events exposed by the sorting behavior.
	/// </summary>
	public class SortingClientEvents : ClientEventsBase
	{
		#region Member Variables
		/// <summary>
		/// These ids index the two names in _namesLocal, counting from 1.
		/// </summary>
		private const int ColumnSortingID = 1;
		private const int ColumnSortedID = 2;
		private const int NumberOfPropertiesLocal = 2;
		/// <summary>
		/// Number of client event properties.
		/// </summary>
		protected const int NumberOfProperties = 3;

		private string[] _namesLocal = {"ColumnSorting", "ColumnSorted" };
		private Sorting _sorting = null;
		#endregion Member Variables

		#region Events

		/// <summary>
		/// Called before a column is sorted.
		/// </summary>
		[LocalizedDescription("LE_Sorting_ColumnSorting")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ColumnSorting
		{
			get { return this.GetProperty(ColumnSortingID); }
			set { this.SetProperty(ColumnSortingID, value); }
		}
		/// <summary>
		/// Called after a column has been sorted.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LE_Sorting_ColumnSorted")]
		[DefaultValue("")]
		public string ColumnSorted
		{
			get { return this.GetProperty(ColumnSortedID); }
			set { this.SetProperty(ColumnSortedID, value); }
		}
		#endregion Events

		#region Ctor

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="sorting"></param>
		/// <param name="trackViewState"></param>
		public SortingClientEvents(WebDataGrid owner, Sorting sorting, bool trackViewState)
			: base(owner, trackViewState)
		{					
			AddNames(_namesLocal);					
			this._sorting = sorting;
		}
		#endregion Ctor

		#region Properties

		private Sorting Sorting
		{
			get { return this._sorting; }
		}
		#endregion Properties

		/// <summary>
		/// Returns the post back action for a client event.
		/// </summary>
		/// <param name="indexOfClientEventName"></param>
		/// <returns></returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// Sorting posts back: async when AJAX is on, a full postback otherwise.
			if (indexOfClientEventName == SortingClientEvents.ColumnSortingID)
			{
				if (this.Sorting.Grid.EnableAjax)
					return AutoPostBackFlag.Async;
				return AutoPostBackFlag.On;
			}
			else if (indexOfClientEventName == SortingClientEvents.ColumnSortedID)
				return AutoPostBackFlag.Off;

			return base.PostBackAction(indexOfClientEventName);
		}
	}

	/// <summary>
	/// Event arguments for the column sorting event.
	/// </summary>
	public class SortingEventArgs : EventArgs
	{
		SortedColumnInfoCollection _sortedColumns;
		ControlDataField _column;

		/// <summary>
		/// Initializes a new instance of the column sorting event.
		/// </summary>
		/// <param name="sortedColumns">The current sorted columns collection.</param>
		/// <param name="column">The last sorted column.</param>
		public SortingEventArgs(SortedColumnInfoCollection sortedColumns, ControlDataField column)
		{
			this._sortedColumns = sortedColumns;
			this._column        = column;
		}

		/// <summary>
		/// the current sorted columns collection.
		/// </summary>
		public SortedColumnInfoCollection SortedColumns
		{
			get { return this._sortedColumns; }
		}

		/// <summary>
		/// the last sorted Column.
		/// </summary>
		public ControlDataField Column
		{
			get { return this._column; }
		}
	}

	/// <summary>
	/// Reads typed values from a dictionary.
	/// </summary>
	public static class DictionarySerialization
	{ 
        /// <summary>
        /// Returns the value stored under the name, or the default value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="name"></param>
        /// <returns></returns>
		public static T GetValue<T>(object dictionary, string name)
		{
			return GetValue<T>(dictionary as IDictionary<string,object>, name);
		}
        /// <summary>
        /// Returns the value stored under the name, or the default value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="name"></param>
        /// <returns></returns>
		public static T GetValue<T>(IDictionary<string,object> dictionary, string name)
		{
			// A missing key or dictionary gives default(T); a stored value of another type throws
			// on the cast.
			if (dictionary != null && dictionary.ContainsKey(name))
			{
				return (T)dictionary[name];
			}

			return default(T);
		}
	}
}
