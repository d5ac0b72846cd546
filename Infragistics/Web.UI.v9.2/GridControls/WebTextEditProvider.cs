using System;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// WebTextEditProvider has been obsolete.  Please use TextEditorProvider instead.
	/// A Provider for WebTextEdit in the WebDataGrid row editing.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// Custom behavior can be implemented if you handle the editor's client value change events.
	/// </p>
	/// </remarks>
	[System.Obsolete("This class is obsolete. Use the TextEditorProvider instead.")]
	public class WebTextEditProvider : WebDataInputProviderBase
	{
		/// <summary>
		/// Initializes a new instance of the WebTextEditProvider class.
		/// </summary>
		/// <remarks>
		/// <p class="body">This constructor allows the default Provider ID to be used.</p>
		/// </remarks>
		public WebTextEditProvider()
		{
			// just leave the ID to be the default editor ID
		}

		/// <summary>
		/// Initializes a new instance of the WebTextEditProvider class.
		/// </summary>
		/// <param name="id">A unique identifier to use for the Provider.</param>
		/// <remarks>
		/// <p class="body">This constructor allows a specific Provider ID to be specified (e.g. when in a collection).</p>
		/// </remarks>
		public WebTextEditProvider(string id)
		{
			// A null or empty id keeps the default ID.
			if (null != id && id.Length > 0)
				this.ID = id;
		}

		#region Overrides

		/// <summary>
		/// Returns a value indicating whether the given type can be edited. This method always returns True.
		/// </summary>
		protected override bool CanEditType(Type t)
		{
			// all basic types can be editted in the textedit
			return true;
		}

        /// <summary>
		/// Gets the Provider's editor name.
		/// </summary>
        public override string Name
		{
			get
			{
				return "WebTextEdit";
			}
		}

		#endregion Overrides

		#region Properties

		#region MaxLength

		/// <summary>
		/// Gets or sets the maximum number of characters.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be an integer. It can be used to set the maximum 
		/// string length that the user can type into the editor. If 0,
		/// there is no limit.
		/// </p>
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// Default is 0.
		/// </p>
		/// </remarks>
		[NotifyParentProperty( true )]
		[DefaultValue( 0 )]
		[LocalizedDescription("LD_WDG_WTEP_P_MaxLength")]
		public int MaxLength
		{
			get
			{
				object pair = this.GetEditorProp( "MaxLength" );
				if( pair is int )
					return (int)pair;

				// Zero means no length limit.
				return 0;
			}
			set
			{
				this.SetEditorProp( value, "MaxLength" );
			}
        }

        #endregion //MaxLength

        #endregion //Properties
	}
}
