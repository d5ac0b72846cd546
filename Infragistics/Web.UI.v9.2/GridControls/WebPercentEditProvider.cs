using System;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// WebPercentEditProvider has been obsolete.  Please use PercentEditorProvider instead.
	/// A Provider for WebPercentEdit in the WebDataGrid row editing.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// This Provider has properties that allow you to configure the format and spin buttons of the editor.
	/// Custom behavior can be implemented if you handle the editor's client value change events.
	/// </p>
	/// </remarks>
	[System.Obsolete("This class is obsolete. Use the PercentEditorProvider instead.")]
	public class WebPercentEditProvider : WebNumericEditProvider
	{
		/// <summary>
		/// Initializes a new instance of the WebPercentEditProvider class.
		/// </summary>
		/// <remarks>
		/// <p class="body">This constructor allows the default Provider ID to be used.</p>
		/// </remarks>
		public WebPercentEditProvider()
		{
			// just leave the ID to be the default editor ID
		}

		/// <summary>
		/// Initializes a new instance of the WebPercentEditProvider class.
		/// </summary>
		/// <param name="id">A unique identifier to use for the Provider.</param>
		/// <remarks>
		/// <p class="body">This constructor allows a specific Provider ID to be specified (e.g. when in a collection).</p>
		/// </remarks>
		public WebPercentEditProvider(string id)
			: base(id)
		{
		}

		#region Overrides

        /// <summary>
		/// Gets the Provider's editor name.
		/// </summary>
        public override string Name
		{
			get
			{
				// Only the editor name differs from the numeric provider. Type checks and
				// properties are inherited.
				return "WebPercentEdit";
			}
		}

		#endregion Overrides
	}
}
