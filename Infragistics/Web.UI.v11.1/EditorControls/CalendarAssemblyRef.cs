namespace Infragistics.Web.UI.EditorControls
{
	#region CalendarAssemblyRef

	/// <summary>
	/// Assembly reference used for script files for jscript code.
	/// </summary>
	internal class CalendarAssemblyRef
	{
		#region Member variables

		/// <summary>
		/// Type of the editor.
		/// </summary>
		internal const string CalendarTypeName = "Infragistics.Web.UI.WebMonthCalendar";

		/// <summary>
		/// Filename of the calendar editor behavior file.
		/// </summary>
		internal const string CalendarBehavior = "igCalendar.js";

		/// <summary>
		/// Folder for embedded resource files for Jscript.
		/// </summary>
		internal const string CalendarFolder = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js";

		/// <summary>
		/// Folder for embedded resource files for Jscript server release version.
		/// </summary>
		internal const string CalendarFolder_release = "Infragistics.Web.UI.EditorControls.WebMonthCalendar.js_obf";

		#endregion //Member variables
	}

	#endregion //CalendarAssemblyRef
}
