/*
 * Holds the image viewer's scroll animation settings: one tracked value, the animation type,
 * stored in state slot 0 with Continuous as its default, and three child objects for the
 * continuous, next-item and page animations. The children are created on first access. Their
 * client state travels as a fixed three-entry list, saved in the order Continuous, NextItem, Page
 * and loaded back by the same positions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Provides the scrolling effects to the ImageViewer.
	/// </summary>
	[ TypeConverter( typeof( ExpandableObjectConverter ) ),
	PersistenceMode( PersistenceMode.InnerProperty ) ]
	public class ScrollAnimations : Infragistics.Web.UI.Framework.ObjectBase
	{
		#region Private members

		/// <summary>
		/// The only state slot this object tracks, matching a PropCount of 1.
		/// </summary>
		private const int AnimationTypeIndex	= 0;
		/// <summary>
		/// Backing fields for the child settings, left null until a getter first reads them.
		/// </summary>
		private ContinuousAnimation continuous;
		private NextItemAnimation nextItem;
		private PageAnimation page;
		#endregion Private members

		#region Properties

		/// <summary>
		/// Specifies the type of animation when the ImageViewer slides to next group of images.
		/// </summary>
		[ DefaultValue( ScrollAnimation.Continuous) , NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_SA_Type") ]
		public ScrollAnimation Type
		{
			get
			{
				// Returns Continuous when the slot holds no value.
				return (ScrollAnimation)this.GetValue(AnimationTypeIndex, ScrollAnimation.Continuous );
			}
			set
			{
				this.SetValue( AnimationTypeIndex, value );
			}
		}
		
		/// <summary>
		/// Provides properties for the continuous ScrollAnimation.
		/// </summary>
		[ DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Content ),
		PersistenceMode( PersistenceMode.InnerProperty ),
		TypeConverter( typeof( ExpandableObjectConverter ) ),
		NotifyParentProperty( true ) ]
		[ LocalizedDescription("LD_SA_Continuous") ]
		public ContinuousAnimation Continuous 
		{
			get
			{
				// Lazy creation: any read, including those from ToString or the client-state
				// methods, creates the child.
				if ( this.continuous == null )
				{
					this.continuous = new ContinuousAnimation();
				}
				return this.continuous;
			}
		}

		/// <summary>
		/// Provides properties for the NextItem ScrollAnimation.
		/// </summary>
		 [ DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Content ),
		 PersistenceMode( PersistenceMode.InnerProperty ),
		 TypeConverter( typeof( ExpandableObjectConverter ) ),
		 NotifyParentProperty( true ) ]
		 [ LocalizedDescription("LD_SA_NextItem") ]
		public NextItemAnimation NextItem
		{
			get
			{
				if ( this.nextItem == null )
				{
					this.nextItem = new NextItemAnimation();
				}
				return this.nextItem;
			}
		}

		/// <summary>
		/// Provides properties for the page ScrollAnimation.
		/// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content),
         PersistenceMode(PersistenceMode.InnerProperty),
         TypeConverter(typeof(ExpandableObjectConverter)),
         NotifyParentProperty(true)]
         [ LocalizedDescription("LD_SA_Page") ]
        public PageAnimation Page
		{
			get
			{
				if ( this.page == null )
				{
					this.page = new PageAnimation();
				}
				return this.page;
			}
		}
		#endregion Properties
        
        #region Base class overrides

        /// <summary>
        /// Returns the number of properites in this object that we track state for.
        /// </summary>
        protected override int PropCount
        {
            // Only the Type slot is counted; the three children keep their own state.
            get { return 1; }
        }
        
        public override string ToString()
        {
            // Returns the LD_HasData resource string when any child reports changes, otherwise an
            // empty string; calling it creates any child that does not yet exist.
            if (NextItem.IsDirty() || Continuous.IsDirty() || Page.IsDirty())
                return SR.GetString("LD_HasData");
            else
                return "";
        }
        
        protected override void SaveClientObjects( ArrayList propertyObjectList ) 
		{
			// The order here fixes the indexes that LoadClientObjects reads, so the two methods
			// must change together.
			propertyObjectList.Add( this.Continuous );
			propertyObjectList.Add( this.NextItem );
			propertyObjectList.Add( this.Page );
			base.SaveClientObjects( propertyObjectList );
		}

		/// <summary>
		/// An entry that is not an object array is passed on as null; the method returns 3,
		/// matching the three entries it reads.
		/// </summary>
		protected override int LoadClientObjects(object[] objects)
		{
			((IClientState)this.Continuous).LoadClientState( objects[0] as object[] );
			((IClientState)this.NextItem).LoadClientState( objects[1] as object[] );
			((IClientState)this.Page).LoadClientState( objects[2] as object[] );
			return 3;
		}

		/// <summary>
		/// Runs in the same Continuous, NextItem, Page order as the save and load methods.
		/// </summary>
		protected override void LoadClientObjectsTransactionList()
		{
			((IClientState)this.Continuous).LoadTransationList( false );
			((IClientState)this.NextItem).LoadTransationList( false );
			((IClientState)this.Page).LoadTransationList( false );
		}
		
		
		/// <summary>
		/// Adds nothing beyond the base behavior.
		/// </summary>
		protected override void SaveClientProperties() 
		{
			base.SaveClientProperties();
		}

		#endregion Base class overrides
	}

}
