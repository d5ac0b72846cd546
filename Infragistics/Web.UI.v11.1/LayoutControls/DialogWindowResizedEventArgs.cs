using System;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Defines the data for the <see cref="WebDialogWindow.Resized"/> event.
	/// </summary>
    public class DialogWindowResizedEventArgs : EventArgs
    {
		/// <summary>
		/// Sizes are kept as Unit values, so a side may be empty or in any unit type; nothing here
		/// converts or compares them.
		/// </summary>
		private Unit _oldWidth;
		private Unit _oldHeight;
		private Unit _newWidth;
		private Unit _newHeight;

		/// <summary>
		/// Only code in this assembly creates these arguments, so handlers receive the sizes before
		/// and after one resize.
		/// </summary>
		internal DialogWindowResizedEventArgs(Unit oldWidth, Unit oldHeight, Unit newWidth, Unit newHeight)
		{
			_oldWidth = oldWidth;
			_oldHeight = oldHeight;
			_newWidth = newWidth;
			_newHeight = newHeight;
		}


		/// <summary>
		/// Returns the old window width;
		/// </summary>
		public Unit OldWidth
		{
			get
			{
				return _oldWidth;
			}
		}

		/// <summary>
		/// Returns the old window height;
		/// </summary>
		public Unit OldHeight
		{
			get
			{
				return _oldHeight;
			}
		}

		/// <summary>
		/// Returns the new window width;
		/// </summary>
		public Unit NewWidth
		{
			get
			{
				return _newWidth;
			}
		}

		/// <summary>
		/// Returns the new window height;
		/// </summary>
		public Unit NewHeight
		{
			get
			{
				return _newHeight;
			}
		}
	}
}
