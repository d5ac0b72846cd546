using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;
using System.Text;

using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Infragistics.Web.UI.Framework;
using Infragistics.Shared;

using System.Web.Security;

namespace Infragistics.Web.UI.EditorControls
{
	#region CalendarAssemblyRef

	internal class CalendarAssemblyRef
	{
		
		internal const string CalendarTypeName = "Infragistics.Web.UI.WebMonthCalendar";
		/// <summary>
		/// The two entries name the same client script in two resource folders.
		/// </summary>
		internal const string CalendarBehavior = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js.igCalendar.js";
		internal const string CalendarBehavior_release = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js_obf.igCalendar.js";

	}

	#endregion // CalendarAssemblyRef

	
	#region CalendarAutoPostBackFlags

	/// <summary>
	/// Container of auto postback flags that specifies when control should cause postback to the server.
	/// </summary>
	public class CalendarAutoPostBackFlags : ObjectBase
	{
		/// <summary>
		/// These one-letter keys identify each flag in ObjectBase storage. Changing them breaks the
		/// link to state saved under the old keys.
		/// </summary>
		private const string SelectionChangedID = "A";
		private const string VisibleMonthChangedID = "B";

		/// <summary>
		/// Initializes a new instance of the CalendarAutoPostBackFlags class. 
		/// </summary>
		/// <param name="trackViewState"><see langword="true" /> to track the <see cref="T:System.Web.UI.IStateManager" /> interface state; otherwise <see langword="false" />.</param>
		public CalendarAutoPostBackFlags(bool trackViewState) 
			: base(trackViewState)
		{
		}

		/// <summary>
		/// Indicates when postbacks (server trips) should occur for changes to the Selection of the calendar control.
		/// </summary>
		[LocalizedDescription("LD_CalendarAutoPostBackFlags_SelectionChanged")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(AutoPostBackFlag), "Off")]
		public AutoPostBackFlag SelectionChanged
		{
			get
			{
				// Stored as int and cast back. Off is the default when nothing has been set.
				return (AutoPostBackFlag)this.GetValue(SelectionChangedID, (int)AutoPostBackFlag.Off);
			}
			set
			{
				this.SetValue(SelectionChangedID, (int)value);
			}
		}

		/// <summary>
		/// Indicates when roundtrips should occur for changes to the VisibleMonth of the Calendar control.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CalendarAutoPostBackFlags_VisibleMonthChanged")]
		[DefaultValue(typeof(AutoPostBackFlag), "Off")]
		public AutoPostBackFlag VisibleMonthChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue(VisibleMonthChangedID, (int)AutoPostBackFlag.Off);

			}
			set
			{
				this.SetValue(VisibleMonthChangedID, (int)value);
			}
		}

		/// <summary>
		/// Returns true if all flags are off.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// Counts as empty only when both flags are Off.
				return this.SelectionChanged == AutoPostBackFlag.Off
					&& this.VisibleMonthChanged == AutoPostBackFlag.Off;
			}
		}

		/// <summary>
		/// Returns a String that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// An empty string when every flag is off; otherwise a localized marker saying the
			// object holds data.
			if (this.IsEmpty)
			{
				return string.Empty;
			}

			string str = SR.GetString("LD_HasData");
			return str;
		}
	}

	#endregion //CalendarAutoPostBackFlags

}
