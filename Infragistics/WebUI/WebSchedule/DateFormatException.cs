using System;

namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// This exception is called when the WebUI attempts to parse an invalid date string
	/// </summary>
	public class DateFormatException : Exception
	{
		string date;
		public DateFormatException(string date)
		{
			this.date = date;
		}		

		public override string Message
		{
			get
			{
				// The raw input is placed in the message unchanged; null shows as "()".
				return @"Please enter a valid Date string.  The value entered (" + date + @"), is not a valid format.";
			}
		}
	}
}
