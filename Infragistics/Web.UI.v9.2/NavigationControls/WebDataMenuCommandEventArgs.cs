using System;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Provides any additional data required by event handlers for the <see cref="WebDataMenu.Click"/> event.
    /// </summary>
    public class WebDataMenuCommandEventArgs : CommandEventArgs
    {
        private DataMenuItem item;
        private object commandSource;

        /// <summary>
        /// Initializes a new instance of <see cref="WebDataMenuCommandEventArgs"/>. 
        /// </summary>
        /// <param name="commandSource"><see cref="System.Object"/> instance that provides references to 
        /// the the command source, such as the <see cref="WebDataMenu"/>.</param>
        /// <param name="originalArgs"><see cref="CommandEventArgs"/> object that defines the command name and command argument used to create a new
        /// instance of this class.</param>
        /// <param name="item">The <see cref="DataMenuItem"/> that issued the command.</param>
        public WebDataMenuCommandEventArgs( DataMenuItem item, object commandSource, CommandEventArgs originalArgs ) : base( originalArgs )
        {
            this.item = item;
            // commandSource is stored as given and may be any object, including null.
            this.commandSource = commandSource;
        }

        /// <summary>
        /// Returns the originating source of the command.
        /// </summary>
        public object CommandSource
        {
            get
            {
                return commandSource;
            }
        }

        /// <summary>
        /// Returns the <see cref="DataMenuItem"/> instance that issued the command.
        /// </summary>
        public DataMenuItem Item
        {
            get
            {
                return item;
            }
        }
    }
}
