using System;
using System.Security.Permissions;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
 

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Contains extra information about the SplitterPane.CollapsedExpanded event.
	/// </summary>
	public class SplitterPaneCollapsedEventArgs : EventArgs
	{
		#region Member Variables
		/// <summary>
		/// Holds the pane given when the event was raised; nothing here checks whether it is null.
		/// </summary>
		private SplitterPane _pane;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Only code in this assembly creates these arguments, each one for a single pane.
		/// </summary>
		internal SplitterPaneCollapsedEventArgs( SplitterPane pane )
		{
			_pane = pane;
		}
		#endregion //Constructor

		#region Properties

		#region Pane
		/// <summary>
		/// Gets the pane that was collapsed.
		/// </summary>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
		#endregion //Pane
		
		#endregion //Properties
	}

	#region SplitterPaneExpandedEventArgs
	/// <summary>
	/// Contains extra information about the SplitterPane.PaneExpanded event.
	/// </summary>
	public class SplitterPaneExpandedEventArgs : EventArgs
	{
		#region Member Variables
		private SplitterPane _pane;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Only code in this assembly creates these arguments, for the pane that was expanded.
		/// </summary>
		internal SplitterPaneExpandedEventArgs( SplitterPane pane )
		{
			_pane = pane;
		}
		#endregion //Constructor

		#region Properties

		#region Pane
		/// <summary>
		/// Gets the pane that was expanded.
		/// </summary>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
		#endregion //Pane
		
		#endregion //Properties
	}
	#endregion //SplitterPaneExpandedEventArgs

	#region SplitterPaneSizeChangedEventArgs
	/// <summary>
	/// Contains extra information about the SplitterPane.PaneSizeChanged event.
	/// </summary>
	public class SplitterPaneSizeChangedEventArgs : EventArgs
	{
		#region Member Variables
		private SplitterPane _pane;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Only code in this assembly creates these arguments; they carry the pane, not its old or
		/// new size.
		/// </summary>
		internal SplitterPaneSizeChangedEventArgs( SplitterPane pane )
		{
			_pane = pane;
		}
		#endregion //Constructor

		#region Properties

		#region Pane
		/// <summary>
		/// Gets the pane that was resized.
		/// </summary>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
		#endregion //Pane
		
		#endregion //Properties
	}
	#endregion //SplitterPaneSizeChangedEventArgs

	#region SplitterBarPositionChangedEventArgs
	/// <summary>
	/// Contains extra information about the WebSplitter.SplitterBarPositionChanged event.
	/// </summary>
	public class SplitterBarPositionChangedEventArgs : EventArgs
	{
		#region Member Variables

		/// <summary>
		/// A splitter bar lies between two panes; these are the panes before and after the bar that
		/// moved.
		/// </summary>
		private SplitterPane _previousPane;
		private SplitterPane _nextPane;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// The order of the arguments matters: the first is the pane before the bar and the second
		/// is the pane after it.
		/// </summary>
		internal SplitterBarPositionChangedEventArgs( SplitterPane previousPane, SplitterPane nextPane )
		{
			_previousPane = previousPane;
			_nextPane = nextPane;
		}
		#endregion //Constructor

		#region Properties

		#region PreviousPane
		/// <summary>
		/// Gets the previous pane in the set of splitter panes.
		/// </summary>
		public SplitterPane PreviousPane
		{
			get { return _previousPane; }
		}
		#endregion //PreviousPane

		#region NextPane
		/// <summary>
		/// Gets the next pane in the set of splitter panes.
		/// </summary>
		public SplitterPane NextPane
		{
			get { return _nextPane; }
		}
		#endregion //NextPane
		
		#endregion //Properties
	}
	#endregion //SplitterBarPositionChangedEventArgs
}
