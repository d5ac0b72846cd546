using System;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Provides any additional data required by event handlers for the <see cref="DataMenu.AfterDataMenuItemCreated"/> event.
    /// </summary>
    public class DataMenuItemEventArgs : EventArgs
    {
        private DataMenuItem _item;

        /// <summary>
        /// Constructs a new DataMenuItemEventArgs.
        /// </summary>
        /// <param name="item">The <see cref="DataMenuItem"/> the event refers to.</param>
        public DataMenuItemEventArgs(DataMenuItem item)
        {
            // The item is stored as given; null is not rejected.
            this._item = item;
        }

        /// <summary>
        /// Returns the <see cref="DataMenuItem"/> argument for an afterdataMenuItemcreated event.
        /// That item is the DataMenuItem that has just been created.
        /// </summary>
        public DataMenuItem Item
        {
            get
            {
                return this._item;
            }
        }

    }
}
