using System;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Defines the data for the <see cref="WebDialogWindow.StateChanged"/> event.
	/// </summary>
	public class DialogWindowStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both states are captured when the event is raised; the arguments stay the same even if
		/// WindowState changes later.
		/// </summary>
		private DialogWindowState _oldState;
		private DialogWindowState _newState;

		/// <summary>
		/// Only code in this assembly creates these arguments, with the state before and the state
		/// after the change.
		/// </summary>
		internal DialogWindowStateChangedEventArgs(DialogWindowState oldState, DialogWindowState newState)
		{
			_oldState = oldState;
			_newState = newState;
		}

		/// <summary>
		/// Returns the old window state;
		/// </summary>
		public DialogWindowState OldState
		{
			get
			{
				return _oldState;
			}
		}

		/// <summary>
		/// Returns the new window state;
		/// </summary>
		public DialogWindowState NewState
		{
			get
			{
				return _newState;
			}
		}
	}
}
