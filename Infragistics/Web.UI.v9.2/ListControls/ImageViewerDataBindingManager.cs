using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.ListControls;
using System.Web.UI.Design;
using Infragistics.Web.UI.ListControls.Design;


namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Provides a class that participates in data binding to bind and deal with a data sources.
	/// </summary>
	public class ImageViewerDataBindingManager : DataBindingManager
	{
		#region Private Members
		private WebImageViewer _imageViewer;
		#endregion Private Members

		#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="ImageViewerDataBindingManager"/> class.
		/// </summary>
		/// <param name="control"><see cref="WebControl"/></param>
		public ImageViewerDataBindingManager( WebControl control ) : base( control )
		{
			this._imageViewer = control as WebImageViewer;
		}
		#endregion Constructor


		#region Overrides

		/// <summary>
		/// Returning the viewer's own Items makes bound items land in the live collection, so they
		/// are held in its view state rather than in a separate list.
		/// </summary>
		protected internal override IList CreateCollection( IDataObject parent )
		{
			// This guarantees the items are retrieved from the viewstate.
			return this._imageViewer.Items;
		}

		/// <summary>
		/// Each new item is created by the viewer and added before it is returned, so the binder
		/// fills an item that is already part of the collection.
		/// </summary>
		protected internal override IDataObject CreateWebObject( IList collection )
		{
			ImageItemCollection ic	= collection as ImageItemCollection;

			// The cast at line 288 assumes the collection is an ImageItemCollection; any other
			// list leaves ic null and the Add below throws.
			CollectionUIObject al = this._imageViewer.CallCreateItem();

			ic.Add( al as ImageItem);

			return al;
		}

		protected internal override void OnItemBound( IDataObject dataObject )
		{
			// Raises the viewer's item-bound event after each data row has been copied onto its
			// item.
			this._imageViewer.CallOnItemBound( new ImageItemEventArgs( dataObject as ImageItem ) );
		}

		/// <summary>
		/// With no explicit binding, the viewer's ImageItemBinding supplies the field mapping.
		/// </summary>
		public override DataBinding GetDefaultBinding()
		{
			return this._imageViewer.ImageItemBinding;
		}
		#endregion Overrides
	}
}
