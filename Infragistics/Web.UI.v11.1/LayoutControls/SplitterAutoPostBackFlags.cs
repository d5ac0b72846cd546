using System.Text;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Determines whether server-side events are automatically sent back to the server (*auto postback*) or are communicated by the client directly through *Xml Http-Request* or callback.
	/// </summary>
	public class SplitterAutoPostBackFlags : ObjectBase
	{
		#region Constants
		/// <summary>
		/// Short keys for the stored values; changing one breaks loading of any state already
		/// saved.
		/// </summary>
		private const string CollapsedID = "C";
		private const string ExpandedID = "E";
		private const string SplitterBarPositionChangedID = "P";
		#endregion Constants
		/// <summary>
		/// Initializes an instance of the <see cref="SplitterAutoPostBackFlags"/> class
		/// </summary>
		/// <param name="trackViewState"></param>
		public SplitterAutoPostBackFlags(bool trackViewState)
			: base(trackViewState)
		{
		}

		#region Collapsed
		/// <summary>
		/// Determines if the Collapsed event asynchronously posts back to the server.
		/// </summary>
		[DefaultValue(AutoPostBackFlag.Off)]
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_Collapsed")]
		[NotifyParentProperty(true)]
		public AutoPostBackFlag Collapsed
		{
			get
			{
				// Stored as an int, with Off as the value when nothing has been set.
				return (AutoPostBackFlag)GetValue(CollapsedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(CollapsedID, (int)value);
			}
		}
		#endregion //Collapsed

		#region Expanded
		/// <summary>
		/// Determines if the Expanded event asynchronously posts back to the server.
		/// </summary>
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_Expanded")]
		public AutoPostBackFlag Expanded
		{
			get
			{
				return (AutoPostBackFlag)GetValue(ExpandedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(ExpandedID, (int)value);
			}
		}
		#endregion //Expanded

		#region SplitterBarPositionChanged
		/// <summary>
		/// Determines if the SplitterBarPositionChanged event asynchronously posts back to the server.
		/// </summary>
		[DefaultValue(AutoPostBackFlag.Off)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SplitterAutoPostBackFlags_P_SplitterBarPositionChanged")]
		public AutoPostBackFlag SplitterBarPositionChanged
		{
			get
			{
				return (AutoPostBackFlag)GetValue(SplitterBarPositionChangedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				SetValue(SplitterBarPositionChangedID, (int)value);
			}
		}
		#endregion //SplitterBarPositionChanged

		#region IsEmpty
		/// <summary>
		/// Determines whether there is anything in the object that needs serializing.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// When no data can be stored, the object always counts as empty, whatever the
				// flags say.
				if (!this.IsDataPossible)
					return true;
				else
					return ((int)this.Collapsed == 0 && (int)this.Expanded == 0 && this.SplitterBarPositionChanged == AutoPostBackFlag.Off);
			}
		}
		#endregion //IsEmpty

		/// <summary>
		/// Returns a string representation of the object.
		/// </summary>
		public override string ToString()
		{
			if (this.IsEmpty)
				return string.Empty;

			// The localized text is preferred; the fixed text is used when the resource is missing
			// or empty.
			string text = SR.GetString("LD_HasData");
			if (!string.IsNullOrEmpty(text))
				return text;
			return "(Has Data)";
		}
	}
}
