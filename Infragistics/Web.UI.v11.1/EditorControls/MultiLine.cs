namespace Infragistics.Web.UI.EditorControls
{
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI;
	using System.Security.Permissions;
	using Infragistics.Web.UI.LayoutControls;


	/// <summary>
	/// Multiline settings of the <see cref="WebTextEditor"/> when the <see cref="WebTextEditor.MultiLineEditingEnabled"/>
	/// property is <b>true</b>.
	/// </summary>
	public class MultiLine : ObjectBase
	{
		#region Key Constants
		/// <summary>
		/// These single-letter keys index this object's stored state; changing one drops any value
		/// stored under the old key.
		/// </summary>
		private const string ColumnsID = "A";
		private const string RowsID = "B";
		private const string WrapID = "C";
		private const string OverflowID = "D";

		#endregion // Key Constants

		#region Constructor

		internal MultiLine(bool trackViewState)
			: base(trackViewState)
		{

		}
		#endregion // Constructor


		#region Properties
		/// <summary>
		/// Gets/sets what to do when the text exceeds the number of <see cref="Rows"/> and/or <see cref="Columns"/>.
		/// </summary>
		[LocalizedDescription("LD_TextEditor_MultiLine_Overflow")]
		[NotifyParentProperty(true), DefaultValue(ContentOverflow.Auto)]
		public ContentOverflow Overflow
		{
			get
			{
				// Stored as an int and cast back to the enum; the default is Auto.
				return (ContentOverflow)base.GetValue(OverflowID, (int)ContentOverflow.Auto);
			}
			set
			{
				base.SetValue(OverflowID, (int)value);
			}
		}

		/// <summary>
		/// Gets/Sets the total number of rows displayed when in <see cref="WebTextEditor.MultiLineEditingEnabled"/> mode.
		/// </summary>
		/// <remarks>
		/// <p class="note">Using both a fixed <see cref="Columns"/> setting and setting any of the <b>Width</b> and/or <b>Height</b>
		/// properties of the element is not recommended as it can cause unexpected results.</p>
		/// </remarks>
		[LocalizedDescription("LD_TextEditor_MultiLine_Rows")]
		[NotifyParentProperty(true), DefaultValue(2)]
		public int Rows
		{
			get
			{
				// Nothing here limits the range, so zero or a negative value is stored as given.
				return base.GetValue<int>(RowsID, 2);
			}
			set
			{
				base.SetValue(RowsID, value);
			}
		}

		/// <summary>
		/// Gets/Sets the total number of columns to display when in <see cref="WebTextEditor.MultiLineEditingEnabled"/> mode and the scrolling
		/// is disabled (for both horizontal and vertical)
		/// </summary>
		/// <remarks>
		/// <p class="note">Using both a fixed <see cref="Columns"/> setting and setting any of the <b>Width</b> and/or <b>Height</b>
		/// properties of the element is not recommended as it can cause unexpected results.</p>
		/// </remarks>
		[LocalizedDescription("LD_TextEditor_MultiLine_Columns")]
		[NotifyParentProperty(true), DefaultValue(20)]
		public int Columns
		{
			get
			{
				return base.GetValue<int>(ColumnsID, 20);
			}
			set
			{
				base.SetValue(ColumnsID, value);
			}
		}

		/// <summary>
		/// Gets/Sets whether you want to wrap or scroll lines of text.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true)]
		[LocalizedDescription("LD_TextEditor_MultiLine_Wrap")]
		public bool Wrap
		{
			get
			{
				return base.GetValue<bool>(WrapID, true);
			}
			set
			{
				base.SetValue(WrapID, value);
			}
		}
		#endregion // Properties

		#region Base Class Overrides
		/// <summary>
		/// Returns an empty string when all properties are default; otherwise a localized "has data" text.
		/// </summary>
		public override string ToString()
		{
			if (this.IsEmpty)
				return string.Empty;

			// There is no fallback text here, unlike SliderTrackCssClasses.ToString, so the lookup
			// result is returned as is.
			return SR.GetString("LD_HasData");
		}

		/// <summary>
		/// Returns true if all of the option's properties are default.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				if (!this.IsDataPossible)
					return true;

				// These defaults must match the DefaultValue attributes and the getter fallbacks
				// (Wrap true, Columns 20, Rows 2, Overflow Auto), or IsEmpty will report data for
				// a default object.
				return this.Wrap == true && this.Columns == 20 && this.Rows == 2 && this.Overflow == ContentOverflow.Auto;
			}
		}
		#endregion // Base Class Overrides
	}
}
