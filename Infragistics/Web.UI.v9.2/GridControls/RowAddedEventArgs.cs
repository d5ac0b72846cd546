namespace Infragistics.Web.UI.GridControls {

    using System;

    /// <summary>
    ///  Provides data for the <see cref="Band.RowAdded"/> event.
    /// </summary>
    public class RowAddedEventArgs : EditedEventArgs {
        /// <summary>
        /// Initializes a new <see cref="RowAddedEventArgs"/> classs.
        /// </summary>
        /// <param name="rowID">The rowID for the new row.</param>
        /// <param name="exception">A System.Exception value.</param>
        public RowAddedEventArgs(IDPair rowID, Exception exception) : base(rowID, exception) {
        }

    }
}
