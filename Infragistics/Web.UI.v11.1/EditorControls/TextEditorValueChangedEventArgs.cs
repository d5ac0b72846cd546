namespace Infragistics.Web.UI.EditorControls
{
    using System;

	/// <summary>
	/// Arguments passed to the client-side event handler when <see cref="WebTextEditor.ValueChanged"/> event is raised.
	/// </summary>
	public class TextEditorValueChangedEventArgs : EventArgs
	{

		#region Constructor
		/// <summary>
		/// Both values are kept exactly as passed, and either may be null.
		/// </summary>
		internal TextEditorValueChangedEventArgs(object newValue, object oldValue)
		{
			this._newValue = newValue;
			this._oldValue = oldValue;
		}
		#endregion //Constructor	


		#region Members

		// private members
		private object _newValue = null;
		private object _oldValue = null;
		#endregion

		#region Properties

		/// <summary>
		/// Value of the <see cref="WebTextEditor"/> before it has been changed.
		/// </summary>
		public object OldValue
		{
			get { return this._oldValue; }
		}

		/// <summary>
		/// The value to be assigned to <see cref="WebTextEditor"/>.
		/// </summary>
		public object NewValue
		{
			get { return this._newValue; }
		}

		#endregion //Properties	
    }
}
