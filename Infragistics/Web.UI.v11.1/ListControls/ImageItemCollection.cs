#region Using Directives

using System;
using System.Collections.Generic;

using System.Collections;

using System.Security.Permissions;

using Infragistics.Web.UI.Framework;
using System.Web;
using System.Web.UI;

#endregion //Using Directives

namespace Infragistics.Web.UI.ListControls
{
	#region ImageItemCollection

	/// <summary>
	/// Class that stores <see cref="ImageItem"/>s.
	/// </summary>
	/// <seealso cref="ImageItem"/>
	[AspNetHostingPermission( SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal )]
	public class ImageItemCollection : CollectionManager
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="ImageItemCollection"/>.
		/// </summary>
		/// <param name="owner">The parent item of the collection.</param>
		/// <param name="ownerProperty">The property owning the collection</param>
		public ImageItemCollection( IStateManager owner, string ownerProperty )
			: base( owner, ownerProperty )
		{
			// Tracking starts in the constructor so that items added from here on are recorded in
			// view state.
			this.TrackViewState();

			// The collection starts out marked dirty, so even an empty or unchanged collection
			// counts as changed from the outset.
			m_bDirtyEx = true;
		}

		#endregion

		#region Base class overrides
		#region OnInsertComplete

		/// <summary>
		/// Called when <see cref="CollectionBase"/> completes an insert operation for the 
		/// <see cref="IList"/> interface.
		/// </summary>
		/// <param name="index">The zero-based index at which <paramref name="value"/> is inserted.</param>
		/// <param name="value">The <see cref="Object"/> to insert.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			// The base completion step runs first, then the item is linked to this collection as
			// its parent. Any value that is not an ImageItem throws an InvalidCastException here.
			base.OnInsertComplete( index, value );
			( (ImageItem)value ).OnParentSet( this );
		}

		#endregion //OnInsertComplete		
    
		#region OnValidate

		/// <summary>
		/// Invoked when <see cref="IList"/> state is being validated.  It will call <see cref="ImageItem.Validate"/>
		/// of its item collection.
		/// </summary>
		/// <param name="value">Value requesting validation.</param>
		protected override void OnValidate(Object value)
		{
			// The base validation runs first. The cast then turns away any value that is not an
			// ImageItem before it is stored.
			base.OnValidate( value );

			( (ImageItem)value ).Validate( true );
		}
		#endregion //OnValidate
		#endregion //Base class overrides
		#region Base Class Overrides
		/// <summary>
		/// Tells the base collection that its indexer hands back ImageItem instances.
		/// </summary>
		protected override Type GetTypeForIndexer()
		{
			return typeof( Infragistics.Web.UI.ListControls.ImageItem );
		}


		#endregion//Base Class Overrides
	}

	#endregion //ImageItemCollection
}
