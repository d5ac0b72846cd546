#region Using Directives

using System.Collections;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

#endregion //Using Directives

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// Ties data binding to a WebImageViewer. Bound rows become ImageItems in the viewer's Items
    /// collection.
    /// </summary>
    public class ImageViewerDataBindingManager : DataBindingManager
    {
        /// <summary>
        /// This field is null if the owner control is not a WebImageViewer, and every override
        /// below would then throw on first use.
        /// </summary>
        private WebImageViewer _imageViewer;

        /// <summary>
        /// Initializes a new instance of <see cref="ImageViewerDataBindingManager"/>
        /// </summary>
        /// <param name="control">An owner control for the binding manager</param>
        public ImageViewerDataBindingManager(System.Web.UI.WebControls.WebControl control)
            : base(control)
        {
            // The "as" cast yields null, rather than throwing, when the control is another
            // WebControl type.
            _imageViewer = control as WebImageViewer;
        }

        #region Base overrides

        /// <summary>
        /// Creates a native collection to operate with the DataSource object returned by the <see cref="DataBindingManager.AdapterCreated"/> call.
        /// </summary>
        /// <param name="parent">The instance of the parent item</param>
        /// <returns>A native collection scoped by the parent collection instance</returns>
        protected internal override IList CreateCollection( IDataObject parent )
        {
            // Every parent gets the same viewer-wide Items collection, so the bound items form one
            // flat list.
            return _imageViewer.Items;
        }

        /// <summary>
        /// Creates a web object bound to a given data item
        /// </summary>
        /// <returns>An instance of the object that wraps a datasource</returns>
        protected internal override IDataObject CreateWebObject(IList collection)
        {
            // This cast assumes the collection passed in is the one returned by CreateCollection.
            ImageItemCollection items = collection as ImageItemCollection;
            // The viewer creates the item, which keeps item construction in the control's own
            // factory.
            CollectionUIObject item = _imageViewer.CallCreateItem();
            // The new item is added to the collection before it is returned, so the base binding
            // fills an item that already has its parent set.
            items.Add( item as ImageItem );
            return item;
        }

        /// <summary>
        /// OnItemBound is invoked after <see cref="DataBindingManager.ItemBound"/> was called.
        /// </summary>
        /// <param name="dataObject">The data object that was bound</param>
        protected internal override void OnItemBound(IDataObject dataObject)
        {
            // The item is already filled from its data row by the time the viewer's ItemBound
            // event is raised with it.
            _imageViewer.CallOnItemBound(new ImageItemEventArgs(dataObject as ImageItem));
        }

        /// <summary>
        /// Creates a default binding that represents the settings of the WebImageViewer.ImageItemBinding exposed as a public property
        /// </summary>
        /// <returns>A valid instance of a <see cref="DataBinding"/> class</returns>
        public override DataBinding GetDefaultBinding()
        {
            // Returns the viewer's public ImageItemBinding, so field mappings set on the control
            // apply to every bound item.
            return _imageViewer.ImageItemBinding;
        }

        #endregion //Base overrides
    }
}
