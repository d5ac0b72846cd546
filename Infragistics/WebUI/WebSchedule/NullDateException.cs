using System;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// This exception is thrown when a required date is missing
	/// </summary>
	public class NullDateException : Exception
	{
		private string strError;

		/// <summary>
		/// The default message comes from resources and fails if the resource is missing.
		/// </summary>
		public NullDateException() : this(SR.GetString( "NullDateExceptionMessage" ))
		{
		}

		public NullDateException(string strErrorMsg)
		{
			this.strError 	= strErrorMsg;
		}

		public override string Message
		{
			get
			{
				// Message is overridden, so the text given to the base exception constructor is
				// not used.
				return this.strError;
			}
		}
	}
}
