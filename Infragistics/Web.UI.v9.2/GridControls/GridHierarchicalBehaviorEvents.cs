using System;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Contains the WebHierarchicalDataGrid events for hierarchical behaviors.
	/// </summary>
	public class GridHierarchicalBehaviorEvents
	{
		/// <summary>
		/// Null when the parameterless constructor is used. Handlers then receive a null sender.
		/// </summary>
		private WebHierarchicalDataGrid _grid;

		#region RowCollapsingEvent

		/// <summary>
		/// Delegate of the RowCollapsing event handler.
		/// </summary>
		public delegate void RowCollapsingHandler(object sender, RowCollapsingEventArgs e);

		private RowCollapsingHandler RowCollapsingEvent;

		/// <summary>
		/// Provides data for the RowCollapsing event of a ContainerGridRecord element.
		/// </summary>
		public class RowCollapsingEventArgs : EventArgs
		{
			private ContainerGridRecord _row;

			/// <summary>
			/// RowCollapsingEventArgs contructor
			/// </summary>
			/// <param name="row">The record that will be collapsed.</param>
			public RowCollapsingEventArgs(ContainerGridRecord row)
			{
				this._row = row;
			}

			/// <summary>
			/// Gets the record that will be collapsed.
			/// </summary>
			public ContainerGridRecord Row
			{
				get { return this._row; }
			}
		}


		/// <summary>
		/// This event is raised before a row collapses
		/// </summary>
		public event GridHierarchicalBehaviorEvents.RowCollapsingHandler RowCollapsing
		{
			// Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
			// calls do not lose a handler.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.RowCollapsingEvent = (GridHierarchicalBehaviorEvents.RowCollapsingHandler)Delegate.Combine(RowCollapsingEvent, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.RowCollapsingEvent = (GridHierarchicalBehaviorEvents.RowCollapsingHandler)Delegate.Remove(RowCollapsingEvent, value);
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether or not the RowCollapsing event is being handled.
		/// </summary>
		public bool RowCollapsingHandled
		{
			get { return this.RowCollapsingEvent != null; }
		}

		/// <summary>
		/// Used to support the RowCollapsing event handler.
		/// </summary>
		public void OnRowCollapsing(ContainerGridRecord row)
		{
			// Raised only when a handler is attached. The sender is the owning main grid.
			if (RowCollapsingHandled)
			{
				RowCollapsingEventArgs args = new RowCollapsingEventArgs(row);
				RowCollapsingEvent(Grid, args);
			}
		}

		#endregion RowCollapsingEvent

		#region ShowFooterChangedEvent

		/// <summary>
		/// Delegate of the ShowFooterChanged event handler.
		/// </summary>
		public delegate void ShowFooterChangedHandler(object sender);

		private ShowFooterChangedHandler ShowFooterChangedEvent;


		/// <summary>
		/// This event is raised after the ShowFooter behavior changes.
		/// </summary>
		public event ShowFooterChangedHandler ShowFooterChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.ShowFooterChangedEvent = (ShowFooterChangedHandler)Delegate.Combine(ShowFooterChangedEvent, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.ShowFooterChangedEvent = (ShowFooterChangedHandler)Delegate.Remove(ShowFooterChangedEvent, value);
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether or not the ShowFooterChanged event is being handled.
		/// </summary>
		public bool ShowFooterChangedHandled
		{
			get { return this.ShowFooterChangedEvent != null; }
		}

		/// <summary>
		/// Used to support the ShowFooterChanged event.
		/// </summary>
		/// <param name="band">The affected band.</param>
		public void OnShowFooterChanged(IBand band)
		{
			if (ShowFooterChangedHandled)
			{
				// The band is passed as the sender, and the handler gets no event args.
				ShowFooterChangedEvent(band);
			}
		}

		#endregion

		#region ShowHeaderChangedEvent

		/// <summary>
		/// Delegate of the ShowHeaderChanged event handler.
		/// </summary>
		public delegate void ShowHeaderChangedHandler(object sender);

		private ShowHeaderChangedHandler ShowHeaderChangedEvent;

		/// <summary>
		/// This event is raised after the ShowHeaderChanged behavior changes.
		/// </summary>
		public event ShowHeaderChangedHandler ShowHeaderChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.ShowHeaderChangedEvent = (ShowHeaderChangedHandler)Delegate.Combine(ShowHeaderChangedEvent, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.ShowHeaderChangedEvent = (ShowHeaderChangedHandler)Delegate.Remove(ShowHeaderChangedEvent, value);
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether or not the ShowHeaderChanged event is being handled.
		/// </summary>
		public bool ShowHeaderChangedHandled
		{
			get { return this.ShowHeaderChangedEvent != null; }
		}

		/// <summary>
		/// Used to support the ShowHeaderChanged event.
		/// </summary>
		/// <param name="band">The affected band.</param>
		public void OnShowHeaderChanged(IBand band)
		{
			if (ShowHeaderChangedHandled)
			{
				// The band is passed as the sender, as in ShowFooterChanged.
				ShowHeaderChangedEvent(band);
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the GridHierarchicalBehaviorEvents class.
		/// </summary>
		public GridHierarchicalBehaviorEvents()
		{
		}

		/// <summary>
		/// Initializes a new instance of the GridHierarchicalBehaviorEvents class.
		/// </summary>
		/// <param name="owner">The WebHierarchicalDataGrid object that owns this object.</param>
		public GridHierarchicalBehaviorEvents(WebHierarchicalDataGrid owner)
		{
			this._grid = owner;
		}

		/// <summary>
		/// Returns the grid that is associated with this instance of the
		/// GridHierarchicalBehaviorEvents class.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public WebHierarchicalDataGrid Grid
		{
			get { return this._grid; }
		}
	}
}
