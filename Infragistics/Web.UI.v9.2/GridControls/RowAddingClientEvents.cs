using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Provides the client events for WebDataGrid RowAdding behavior.
	/// </summary>
	public class RowAddingClientEvents : EditableClientEvents
	{
		#region Constructor

        /// <summary>
        /// Initialized a new instance of the <see cref="Framework.ClientEventsBase"></see> class.
        /// </summary>
        /// <param name="owner">The Grid that 'owns' this Client Events object.</param>
        /// <param name="trackViewState"></param>
		public RowAddingClientEvents(WebDataGrid owner, bool trackViewState) 
            : base(owner, trackViewState)
        {
        } 

        #endregion //Constructor
	}
}
