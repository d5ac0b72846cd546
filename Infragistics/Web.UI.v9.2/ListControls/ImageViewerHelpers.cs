/*
 * Event data carrying one ImageItem, plus the matching handler delegate.
 */
using System;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
    #region QA

    public class ImageItemEventArgs : EventArgs
    {
        /// <summary>
        /// Internal, so only this assembly creates these; Item has no setter.
        /// </summary>
        internal ImageItemEventArgs(ImageItem item)
        {
            this.item = item;
        }

        ImageItem item;

        public ImageItem Item
        {
            get { return this.item; }
        }
    }

    public delegate void ImageItemEventHandler(object sender, ImageItemEventArgs e);

	#endregion QA
}
