using System;
using Infragistics.Web.UI;

using System.Web.UI;
using Infragistics.Shared;
using System.Web;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
#region QA

	/// <summary>
	/// Event arguments for when the user selects an autocomplete item.
	/// </summary>
	public class DropDownAutoCompleteStartEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor. Stores the current text of the autocomplete value list editor and sets whether the autocomleted text value will be set into the 
		/// value editor automatically or if it will be up to the dev to programmatically set the value.
		/// </summary>
		/// <param name="text">The text of the autocomplete value list editor</param>
		/// <param name="setValueBackInEditor">Whether the autocompleted text value will be set into the value editor automatically or if it will be up to 
		/// the developer to programmatically do so.</param>
		public DropDownAutoCompleteStartEventArgs(string text, bool setValueBackInEditor)
		{
			// Both values are stored as given. The text is not trimmed or checked for null.
			this._text = text;
			this._setValueBackInEditor = setValueBackInEditor;
		}

		private string _text;
		private bool _setValueBackInEditor;

		/// <summary>
		/// Gets the text displayed in the autocomplete value list editor when the event fires.
		/// </summary>
		[WebLocalizable(false), WebSysDisplayName("Text")]
		public string Text
		{
			get { return this._text; }
			set { this._text = value; }
		}

		/// <summary>
		/// Gets and sets whether the selected autocomplete item should be set in the value list automatically when the event returns or if it will be up to 
		/// the developer to programmatically do so.
		/// </summary>
		[WebLocalizable(false), WebSysDefaultValue("true"), WebSysDisplayName("SetValueBackInEditor")]
		public bool SetValueBackInEditor
		{
			// Handlers can change this value, and the control reads it back after the event
			// returns.
			get { return this._setValueBackInEditor; }
			set { this._setValueBackInEditor = value; }
		}
	}

#endregion QA

	public delegate void DataBindingHandler(object sender, EventArgs e);

	public delegate void DataBoundHandler(object sender, EventArgs e);

	public delegate void DropDownAutoCompleteStartEventHandler(object sender, DropDownAutoCompleteStartEventArgs e);

	public delegate void DropDownItemAddedEventHandler(object sender, DropDownItemAddedEventArgs e);

	public delegate void DropDownItemBoundEventHandler(object sender, DropDownItemBoundEventArgs e);

	public delegate void DropDownItemInsertedEventHandler(object sender, DropDownItemInsertedEventArgs e);

	public delegate void DropDownItemRemovedEventHandler(object sender, DropDownItemRemovedEventArgs e);

	public delegate void DropDownItemsBoundEventHandler(object sender, DropDownItemsBoundEventArgs e);

	public delegate void DropDownItemsRequestedEventHandler(object sender, DropDownItemsRequestedEventArgs e);

	public delegate void DropDownSelectionChangedEventHandler(object sender, DropDownSelectionChangedEventArgs e);

	public delegate void DropDownValueChangedEventHandler(object sender, DropDownValueChangedEventArgs e);

	public delegate void DropDownValueDoesNotExistEventHandler(object sender, DropDownValueDoesNotExistEventArgs e);

}
