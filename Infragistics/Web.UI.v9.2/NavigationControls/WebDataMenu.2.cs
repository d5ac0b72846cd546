using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Event arguments for the command events of the DataMenu.
	/// </summary>
	public class WebDataMenuCommandEventArgs : CommandEventArgs
	{
		#region Private Members

        /// <summary>
        /// Set only by the constructor, and no setter is exposed.
        /// </summary>
        private DataMenuItem _item;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="commandName"> The command name of the event.</param>
		/// <param name="commandArgument">The command argument of the event.</param>
		/// <param name="item">The <see cref="DataMenuItem"/> which raised the command event.</param>
	    public WebDataMenuCommandEventArgs(string commandName, string commandArgument, DataMenuItem item)
	        : base(commandName, commandArgument)
		{
			// The item is stored as given. A null is accepted and is returned as is by Item.
			_item = item;
		}

		#endregion

		#region Public Properties
        /// <summary>
        /// Gets a reference to the DataMenuItem which originated the command event.
        /// </summary>
		public DataMenuItem Item
		{
			get { return _item; }
		}

        /// <summary>
        /// Gets or Sets the location a Menu Item was clicked. 
        /// </summary>
        public string ClickedLocation
        {
            // This is an auto-property that starts as null and is not set by the constructor.
            get;
            set;
        }

		#endregion
	}

	/// <summary>
	/// Handler for item events. It takes the item event arguments, not the command arguments
	/// defined above.
	/// </summary>
	public delegate void DataMenuItemEventHandler(object sender, DataMenuItemEventArgs e);

	public delegate void WebDataMenuCommandEventHandler(object sender, WebDataMenuCommandEventArgs e);

}
