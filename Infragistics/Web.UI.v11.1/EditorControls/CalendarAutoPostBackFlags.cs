using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	#region CalendarAutoPostBackFlags

	/// <summary>
	/// An object that contains OnPostback properties for all WebMonthCalendar events.
	/// </summary>
	public class CalendarAutoPostBackFlags : ObjectBase
	{
		#region Private Variables

		/// <summary>
		/// The short key stores this flag in the object's state; it must stay distinct from
		/// VisibleMonthChangedID, or both properties would read and write the same slot.
		/// </summary>
		private const string SelectionChangedID = "A";

		private const string VisibleMonthChangedID = "B";

		#endregion Private Variables

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="trackViewState"></param>
		public CalendarAutoPostBackFlags(bool trackViewState) : base(trackViewState)
		{
		}
		#endregion Constructor

		#region Base Class Overrides

		#region SelectionChanged

		/// <summary>
		/// OnPostback property for the SelectionChanged event.
		/// </summary>
		[ NotifyParentProperty( true ), DefaultValue( AutoPostBackFlag.Off ) ]
		[ LocalizedDescription( "LD_CalendarAutoPostBackFlags_SelectionChanged" ) ]
		public AutoPostBackFlag SelectionChanged
		{
			get
			{
				// Off is returned when nothing is stored, matching the DefaultValue attribute; the
				// enum is kept as an int.
				return (AutoPostBackFlag)this.GetValue(CalendarAutoPostBackFlags.SelectionChangedID, (int) AutoPostBackFlag.Off);
			}
			set
			{
				this.SetValue(CalendarAutoPostBackFlags.SelectionChangedID, (int) value);
			}
		}

		#endregion SelectionChanged

		#region VisibleMonthChanged

		/// <summary>
		/// OnPostback property for the VisibleMonthChanged event.
		/// </summary>
		[ NotifyParentProperty( true ), DefaultValue( AutoPostBackFlag.Off ) ]
		[ LocalizedDescription( "LD_CalendarAutoPostBackFlags_VisibleMonthChanged" ) ]
		public AutoPostBackFlag VisibleMonthChanged
		{
			get
			{
				return (AutoPostBackFlag)this.GetValue(CalendarAutoPostBackFlags.VisibleMonthChangedID, (int) AutoPostBackFlag.Off);
			}
			set
			{
				this.SetValue(CalendarAutoPostBackFlags.VisibleMonthChangedID, (int) value);
			}
		}

		#endregion VisibleMonthChanged

		#region IsEmpty

		/// <summary>
		/// Overridden.  Returns true if none of the properties are set.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// A flag explicitly set to Off counts as empty, the same as one never set.
				return (this.SelectionChanged == AutoPostBackFlag.Off &&
						this.VisibleMonthChanged == AutoPostBackFlag.Off);
			}
		}
		#endregion IsEmpty

		#region ToString

		/// <summary>
		/// Overridden. Returns an empty string when no property is set, otherwise a text indicating that data is present.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.IsEmpty)
				return string.Empty;

			// Any non-empty state yields the same localized text, whatever flags are on.
			string dataType = SR.GetString("LD_HasData");
			return dataType;
		}
		#endregion ToString

		#endregion Base Class Overrides
	}
	#endregion CalendarAutoPostBackFlags
}
