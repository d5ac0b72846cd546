using System.ComponentModel;


namespace Infragistics.Web.UI.ListControls
{
	#region ImageViewerClientEvents
	/// <summary>
	/// Provides a class that holds all images client events.
	/// </summary>
	/// 	
	public class ImageViewerClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase
	{
		/// <summary>
		/// The names are registered in the constructor so they exist before any property reads or
		/// writes them by ID.
		/// </summary>
		protected internal ImageViewerClientEvents( WebImageViewer owner, bool trackViewState ) : base ( owner, trackViewState )
		{
			this.AddNames( _namesLocal );
		}
		/// <summary>
		/// The IDs are one-based while _namesLocal is zero-based, so each ID is taken to line up
		/// with the base offset that AddNames applies; keeping the name order and the ID order in
		/// step is what ties a property to its client event name.
		/// </summary>
		private const int ImageMouseOverID			= 1;
		private const int ImageMouseOutID			= 2;
		private const int ImageClickID				= 3;
		private const int NextButtonClickedID		= 4;
		private const int PrevButtonClickedID		= 5;
		private const int ImageSelectedId			= 6;
		private const int ImageItemAddedID			= 7;
		private const int ImageItemRemovedID		= 8;
		private const int ImageItemInsertedID		= 9;
		
		/// <summary>
		/// This must equal the number of IDs and the length of _namesLocal, since the array is
		/// sized by it and an extra initializer would fail to compile.
		/// </summary>
		private const int NumberOfPropertiesLocal	= 9;

		/// <summary>
		/// Returns the number of properties contained within this class.
		/// </summary>
		protected const int NumberOfProperties		= NumberOfPropertiesLocal + 1;


		/// <summary>
		/// The order here must match the ID constants above; swapping two entries would wire a
		/// property to the other event's client name.
		/// </summary>
		private static string[] _namesLocal =
			new string [NumberOfPropertiesLocal] 
			{	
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
		/// The Javascript function name (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageMouseOver") ]
		[DefaultValue( "" )]
		public string ImageMouseOver
		{
			get
			{
				return this.GetProperty( ImageMouseOverID );
			}
			set
			{
				this.SetProperty( ImageMouseOverID, value );
			}
		}



		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageMouseOut") ]
		[DefaultValue( "" )]
		public string ImageMouseOut
		{
			get
			{
				return this.GetProperty( ImageMouseOutID );
			}
			set
			{
				this.SetProperty( ImageMouseOutID, value );
			}
		}



		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageClick") ]
		[DefaultValue( "" )]
		public string ImageClick
		{
			get
			{
				return this.GetProperty( ImageClickID );
			}
			set
			{
				this.SetProperty( ImageClickID, value );
			}
		}


		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_NextButtonClicked") ]
		[DefaultValue( "" )]
		public string NextButtonClicked
		{
			get
			{
				return this.GetProperty( NextButtonClickedID );
			}
			set
			{
				this.SetProperty( NextButtonClickedID, value );
			}
		}



		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_PrevButtonClicked") ]
		[DefaultValue( "" )]
		public string PrevButtonClicked
		{
			get
			{
				return this.GetProperty( PrevButtonClickedID );
			}
			set
			{
				this.SetProperty( PrevButtonClickedID, value );
			}
		}
	
		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageSelected") ]
		[DefaultValue( "" )]
		public string ImageSelected
		{
			get
			{
				return this.GetProperty( ImageSelectedId );
			}
			set
			{
				this.SetProperty( ImageSelectedId, value );
			}
		}
		

		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageItemAdded") ]
		[DefaultValue( "" )]
		public string ImageItemAdded
		{
			get
			{
				return this.GetProperty( ImageItemAddedID );
			}
			set
			{
				this.SetProperty( ImageItemAddedID, value );
			}
		}
		
		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageItemRemoved") ]
		[DefaultValue( "" )]
		public string ImageItemRemoved
		{
			get
			{
				return this.GetProperty( ImageItemRemovedID );
			}
			set
			{
				this.SetProperty( ImageItemRemovedID, value );
			}
		}



		/// <summary>
		/// The Javascript function name  (Function reference)
		/// </summary>
		[NotifyParentProperty(true)]
		[ LocalizedDescription("LD_CV_ImageItemInserted") ]
		[DefaultValue( "" )]
		public string ImageItemInserted
		{
			get
			{
				return this.GetProperty( ImageItemInsertedID );
			}
			set
			{
				this.SetProperty( ImageItemInsertedID, value );
			}
		}

		// Encapsulates the logic used to determine whether autopostback is needed.
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// Only set Auto PostBack for ImageSelectedID if HasSelectedIndex Changed
			if ( indexOfClientEventName == ImageSelectedId && ( (WebImageViewer)this.Owner ).HasSelectedIndexChanged )
			{
				return AutoPostBackFlag.On;
			}

			return base.PostBackAction( indexOfClientEventName );
		}
	}
	#endregion //ImageViewerClientEvents
}
