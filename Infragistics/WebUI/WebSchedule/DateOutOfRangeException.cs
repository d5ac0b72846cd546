using System;

namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// This exception is thrown when a date falls outside the allowed range
	/// </summary>
	public class DateOutOfRangeException : Exception
	{
		DateTime supplied;
		DateTime min;
		DateTime max;

		/// <summary>
		/// All three dates are kept only to build the message.
		/// </summary>
		public DateOutOfRangeException(DateTime supplied, DateTime min, DateTime max)
		{
			this.supplied = supplied;
			this.min = min;
			this.max = max;
		}

		public override string Message
		{
			get
			{
				// The dates use the current culture's short date format.
				return @"The Date entered (" + supplied.ToShortDateString() + @") was out of range.  Please enter a date between " + 
					min.ToShortDateString() + " and " + max.ToShortDateString() + ".";
			}
		}
	}
}
