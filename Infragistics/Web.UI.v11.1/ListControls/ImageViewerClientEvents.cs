#region Using Directives

using System;


using System.ComponentModel;
using System.Web.UI;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

using Infragistics.Web.UI.LayoutControls;

#endregion //Using Directives

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// A collection of properties that may be set for the client event handlers supported by the Image Viewer control.
	/// </summary>
	public class ImageViewerClientEvents : ClientEventsBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of ImageViewerClientEvents
		/// </summary>
		/// <param name="owner">The owner object the event collection belongs to.</param>
		protected internal ImageViewerClientEvents(WebImageViewer owner, bool trackViewState)
			: base(owner, trackViewState) 
		{
			// Fill the property names array and save the indices for the local client event names
			AddNames( _namesLocal );
		}

		#endregion // Constructor

		#region Base class overrides

		#region PostBackAction

		/// <summary>
		/// Called by the <see cref="ClientEventsBase.PostBackEnabled"/> property of the client events collection in order to determine 
		/// whether the event should be postbacked. Override this method to return <b>AutoPostBackFlag.On</b>
		/// if the postback is explicitly enabled for the particular event, <b>AutoPostBackFlag.Off</b> if the 
		/// event must not cause a postback and <b>AutoPostBackFlag.Undefined</b> otherwise, i.e. if no specific postback
		/// properties are set and the collection just proxies the AutoPostBack state ov the owner editor.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the name of the client event as it is stored internally in the
		/// property array.</param>
		/// <returns>enabled if the event should cause an autopostback, off if it should not, and undefined, if
		/// the autopostback setting is not explicit for this event.</returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// Only the ImageSelected event has its postback state decided here; every other event
			// index goes straight to the base class.
			if ( indexOfClientEventName == ImageSelectedId )
			{
				// A server-side SelectedIndexChanged handler forces ImageSelected to post back, so
				// the server can raise that event. Without a handler, the event falls through to
				// the base and follows the owner's AutoPostBack setting.
				if ( ( (WebImageViewer)Owner ).HasSelectedIndexChanged )
					return AutoPostBackFlag.On;
			}

			// Returning the base result rather than Off keeps any explicit per-event postback
			// setting and the owner's AutoPostBack state in force.
			return base.PostBackAction( indexOfClientEventName );
		}


		#endregion // PostBackAction

		#endregion // Base class overrides

		#region Private Members

		/// <summary>
		/// The order of these names must match the index constants below. The first local name,
		/// ImageMouseOver, takes index 3 because the base class already holds indices 0 to 2.
		/// </summary>
		private static string[] _namesLocal = {
												  "ImageMouseOver",
												  "ImageMouseOut",
												  "ImageClick",
												  "NextButtonClicked",
												  "PrevButtonClicked",
												  "ImageSelected",
												  "ImageItemAdded",
												  "ImageItemRemoved",
												  "ImageItemInserted"
											  };

		/// <summary>
		/// Each index is the base class count (3) plus the name's position in _namesLocal. For
		/// example, "ImageClick" sits at position 2, so its index is 3 + 2 = 5.
		/// </summary>
		private const int ImageMouseOverID		= 3;		// Index of "ImageMouseOver" client event name			 
		private const int ImageMouseOutID		= 4;		// Index of "ImageMouseOut" client event name			 
		private const int ImageClickID			= 5;		// Index of "ImageClick" client event name			 
		private const int NextButtonClickedID	= 6;		// Index of "NextButtonClicked" client event name			 
		private const int PrevButtonClickedID	= 7;		// Index of "PrevButtonClicked" client event name			 
		/// <summary>
		/// ImageSelected sits at position 5 in _namesLocal, so its index is 3 + 5 = 8.
		/// PostBackAction compares against this value, so it must stay in step with the array.
		/// </summary>
		private const int ImageSelectedId		= 8;
		private const int ImageItemAddedID		= 9;		// Index of "ImageItemAdded" client event name			 
		private const int ImageItemRemovedID	= 10;		// Index of "ImageItemRemoved" client event name			 
		private const int ImageItemInsertedID	= 11;		// Index of "ImageItemInserted" client event name			 

		/// <summary>
		/// This must equal the length of _namesLocal. Adding an event means updating the array,
		/// this count and NumberOfProperties together.
		/// </summary>
		private const int NumberOfPropertiesLocal = 9;
		/// <summary>
		/// Total number of client events, taking into account those of the parent class.
		/// </summary>
		protected const int NumberOfProperties = 12;

		#endregion // Private Members

		#region Public Properties

		#region ImageMouseOver
		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when the mouse is moved over the image data element displayed in the viewer.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageMouseOver event fires when the mouse is moved over an image data element displayed in the viewer.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when the mouse is moved over an image.
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.EventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageMouseOver")]
		[NotifyParentProperty(true)]
		public string ImageMouseOver
		{
			// Reads the handler name stored at the ImageMouseOver index of the shared property
			// array.
			get
			{
				return GetProperty( ImageMouseOverID );
			}
			// Stores the handler name at index 3. The attribute declares an empty string as the
			// default.
			set
			{
				SetProperty( ImageMouseOverID, value );
			}
		}

		#endregion //ImageMouseOver

		#region ImageMouseOut
		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when the mouse is moved off an image data element displayed in the viewer.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageMouseOut event fires when the mouse is moved off an image data element displayed in the viewer.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when the mouse is moved off an image.
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.EventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageMouseOut")]
		[NotifyParentProperty(true)]
		public string ImageMouseOut
		{
			// Reads the handler name stored at index 4.
			get
			{
				return GetProperty( ImageMouseOutID );
			}
			// Stores the handler name at index 4.
			set
			{
				SetProperty( ImageMouseOutID, value );
			}
		}

		#endregion //ImageMouseOut	

		#region ImageClick

		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when data element displayed in the viewer is clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageClick event fires when an image data element displayed in the viewer is clicked.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when an image data element is clicked.
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageClick")]
		[NotifyParentProperty(true)]
		public string ImageClick
		{
			// Reads the handler name stored at index 5.
			get
			{
				return GetProperty( ImageClickID );
			}
			// Stores the handler name at index 5.
			set
			{
				SetProperty( ImageClickID, value );
			}
		}
		
		#endregion //ImageClick

		#region NextButtonClicked

		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when the Next button is clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The NextButtonClicked event fires when the viewers Next button is clicked.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when the viewers Next button is clicked.
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerButtonEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_NextButtonClicked")]
		[NotifyParentProperty(true)]
		public string NextButtonClicked
		{
			// Reads the handler name stored at index 6.
			get
			{
				return GetProperty( NextButtonClickedID );
			}
			// Stores the handler name at index 6.
			set
			{
				SetProperty( NextButtonClickedID, value );
			}
		}

		#endregion //NextButtonClicked

		#region PrevButtonClicked

		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when the Previous button is clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The PrevButtonClicked event fires when the viewers Previous button is clicked.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when the viewers Previous button is clicked.
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerButtonEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_PrevButtonClicked")]
		[NotifyParentProperty(true)]
		public string PrevButtonClicked
		{
			// Reads the handler name stored at index 7.
			get
			{
				return GetProperty( PrevButtonClickedID );
			}
			// Stores the handler name at index 7.
			set
			{
				SetProperty( PrevButtonClickedID, value );
			}
		}

		#endregion //PrevButtonClicked

		#region ImageSelected
		/// <summary>
		/// Gets/sets the name of the client side event that handles event raised when the selected image in the viewer is changed.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageSelected event fires when the image viewer's Next or Prev button is clicked or the item selected in the ImageViewerDropDown changes.  
		/// 	</p>
        /// 	<p class="body">
		/// This event can be handled on the client-side using JavaScript/DHTML to perform some action when the currently selected image is changed. 
		/// 	</p>		
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageSelected")]
		[NotifyParentProperty(true)]
		public string ImageSelected
		{
			// Reads the handler name stored at index 8. This is the same index that PostBackAction
			// checks.
			get
			{
				return GetProperty( ImageSelectedId );
			}
			// Stores the handler name at index 8. Whether this event posts back is decided in
			// PostBackAction, not by this value.
			set
			{
				SetProperty( ImageSelectedId, value );
			}
		}
		#endregion //ImageSelected

		#region ImageItemAdded

		/// <summary>
		/// Gets/sets the name of the client side event that handles the event raised when item is added to the collection.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageItemAdded event fires when the ImageViewer control creates a new item bound to the data.
		/// 	</p>
		/// 	<p class="body">
		/// You can handle this event on the client-side to manipulate the new item, usually just created by the ImageViewer control.
		/// 	</p>
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageItemAdded")]
		[NotifyParentProperty(true)]
		public string ImageItemAdded
		{
			// Reads the handler name stored at index 9.
			get
			{
				return GetProperty( ImageItemAddedID );
			}
			// Stores the handler name at index 9.
			set
			{
				SetProperty( ImageItemAddedID, value );
			}
		}


		#endregion //ImageItemAdded

		#region ImageItemRemoved

		/// <summary>
		/// Gets/sets the name of the client side event that handles the event raised when item is removed from the collection.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageItemRemoved event fires when the ImageViewer gets notification about the source data change. 
		/// 	</p>
		/// 	<p class="body">
		/// You can handle this event on the client-side to manipulate the removed item.
		/// 	</p>
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Framework.ClientSideEventArguments("sender","Infragistics.Web.UI.WebImageViewer","eventArgs","Infragistics.Web.UI.ImageViewerEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageItemRemoved")]
		[NotifyParentProperty(true)]
		public string ImageItemRemoved
		{
			// Reads the handler name stored at index 10.
			get
			{
				return GetProperty( ImageItemRemovedID );
			}
			// Stores the handler name at index 10.
			set
			{
				SetProperty( ImageItemRemovedID, value );
			}
		}

		#endregion //ImageItemRemoved

		#region ImageItemInserted

		/// <summary>
		/// Gets/sets the name of the client side event that handles the event raised when item is inserted in the collection.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Note: </b>this property is intended for the client-side manipulation of the WebImageViewer control.
		/// </p>
		/// 	<p class="body">
		/// The ImageItemInserted event fires when the ImageViewer receives notification about new data inserted in the data source. 
		/// 	</p>
		/// 	<p class="body">
		/// You can handle this event on the client-side to manipulate the newly inserted item.
		/// 	</p>
		/// </remarks>		
		/// <seealso cref="Infragistics.Web.UI.ListControls.WebImageViewer.Items"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItem"/>
		/// <seealso cref="Infragistics.Web.UI.ListControls.ImageItemCollection"/>
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
            typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [Framework.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebImageViewer", "eventArgs", "Infragistics.Web.UI.ImageViewerEventArgs")]
		[Infragistics.Web.UI.Framework.SwitchToDesignView(true)]
		[LocalizedDescription("LD_CV_ImageItemInserted")]
		[NotifyParentProperty(true)]
		public string ImageItemInserted
		{
			// Reads the handler name stored at index 11, the last slot; NumberOfProperties is 12.
			get
			{
				return GetProperty( ImageItemInsertedID );
			}
			// Stores the handler name at index 11.
			set
			{
				SetProperty( ImageItemInsertedID, value );
			}
		}

		#endregion //ImageItemInserted

		#endregion  // Properties
	}
}
