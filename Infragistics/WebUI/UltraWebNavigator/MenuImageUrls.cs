/*
 * Groups a menu's image settings (scroll arrows and their disabled forms, item, check, background
 * and spacer images) and carries them across postbacks through ASP.NET view state. Each image
 * object is created lazily by its property getter. The getter starts the image's tracking when
 * this object already tracks. For the scroll and submenu images, it also applies defaults once
 * SetDefaults has run. Saving writes a positional list of fourteen slots: slot 0 for the own
 * StateBag, then slots 1 to 13 for the images in a fixed order. Loading reads those same slots
 * back, so both methods must keep that order.
 */
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebControls;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
namespace Infragistics.WebUI.UltraWebNavigator
{
	public class MenuImageUrls : IStateManager
	{
		/// <summary>
		/// Default values shared by the getters and SetDefaults; the scroll and submenu images read
		/// their DefaultUrl from here.
		/// </summary>
		private class DefaultConstants
		{
			internal class Urls
			{
				public static readonly string SubMenuImage = "";

				public static readonly string ScrollTopImage = "";

				public static readonly string ScrollBottomImage = "";

				public static readonly string ScrollTopDisabledImage = "";

				public static readonly string ScrollBottomDisabledImage = "";
			}
		}

		/// <summary>
		/// Set by the tracking constructors or TrackViewState. Getters read it so that an image
		/// created after tracking began also starts tracking, and its later changes are then saved.
		/// </summary>
		private bool _isTrackingViewState;

		/// <summary>
		/// Own StateBag, created on the first read of ViewState and saved in slot 0.
		/// </summary>
		private StateBag _viewState;

		/// <summary>
		/// Style handed to the background image when that image is created; null unless the
		/// three-argument constructor supplied it.
		/// </summary>
		private Style _style;

		/// <summary>
		/// Raised by SetDefaults and never cleared, not even by Reset. The scroll and submenu
		/// getters check it so that an image created after SetDefaults still gets its defaults.
		/// </summary>
		private bool setDefaultsAlreadyCalled;

		/// <summary>
		/// Each image field stays null until its property is first read. Save, reset, tracking and
		/// ShouldSerialize skip null fields, so an untouched image adds only a null slot to view
		/// state.
		/// </summary>
		private SimpleImage _scrollTopDisabledImage;

		private SimpleImage _scrollBottomDisabledImage;

		private SimpleImage _leafItemImage;

		private SimpleBackgroundImage _backgroundImage;

		private SimpleImage _parentItemImage;

		private SimpleImage _subMenuImage;

		private SimpleImage _topLevelItemImage;

		private SimpleImage _checkedImage;

		private SimpleImage _uncheckedImage;

		private SimpleImage _defaultImage;

		private SimpleImage _scrollBottomImage;

		private SimpleImage _scrollTopImage;

		private SpacerImage _xpSpacerImage;

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_ScrollImageTopDisabled"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage ScrollTopDisabledImage
		{
			// Creates the image on first read. It applies the default URL if SetDefaults already
			// ran, then starts tracking if this object tracks. Later reads return the same
			// instance.
			get
			{
				if (this._scrollTopDisabledImage == null)
				{
					this._scrollTopDisabledImage = new SimpleImage();
					if (this.setDefaultsAlreadyCalled)
					{
						this._scrollTopDisabledImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollTopDisabledImage;
					}
					if (this._isTrackingViewState)
					{
						((IStateManager)this._scrollTopDisabledImage).TrackViewState();
					}
				}
				return this._scrollTopDisabledImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_ScrollImageBottomDisabled"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage ScrollBottomDisabledImage
		{
			// Same pattern as ScrollTopDisabledImage, with its own default URL.
			get
			{
				if (this._scrollBottomDisabledImage == null)
				{
					this._scrollBottomDisabledImage = new SimpleImage();
					if (this.setDefaultsAlreadyCalled)
					{
						this._scrollBottomDisabledImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollBottomDisabledImage;
					}
					if (this._isTrackingViewState)
					{
						((IStateManager)this._scrollBottomDisabledImage).TrackViewState();
					}
				}
				return this._scrollBottomDisabledImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_LeafItemImageUrl"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage LeafItemImage
		{
			// Built through the constructor taking one argument, here null; it receives no
			// defaults, only tracking.
			get
			{
				if (this._leafItemImage == null)
				{
					this._leafItemImage = new SimpleImage(null);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._leafItemImage).TrackViewState();
					}
				}
				return this._leafItemImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_BackImageUrl"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleBackgroundImage BackgroundImage
		{
			// Receives the style given to the constructor, so the background image is bound to the
			// same style as this object, or to null when no style was passed.
			get
			{
				if (this._backgroundImage == null)
				{
					this._backgroundImage = new SimpleBackgroundImage(null, this._style);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._backgroundImage).TrackViewState();
					}
				}
				return this._backgroundImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_ParentItemImageUrl"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage ParentItemImage
		{
			// Plain lazy creation with tracking; SetDefaults never touches this image.
			get
			{
				if (this._parentItemImage == null)
				{
					this._parentItemImage = new SimpleImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._parentItemImage).TrackViewState();
					}
				}
				return this._parentItemImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_SubMenuImage"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage SubMenuImage
		{
			// Besides the URL, this applies a localized default alternate text from the resources.
			// These are the same values SetDefaults gives an image that existed before it ran.
			get
			{
				if (this._subMenuImage == null)
				{
					this._subMenuImage = new SimpleImage();
					if (this.setDefaultsAlreadyCalled)
					{
						this._subMenuImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.SubMenuImage;
						this._subMenuImage.DefaultAlternateText = SR.GetString("LD_UltraWebMenu_P_SubMenuImageAltDef");
					}
					if (this._isTrackingViewState)
					{
						((IStateManager)this._subMenuImage).TrackViewState();
					}
				}
				return this._subMenuImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_TopLevelItemImageUrl"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage TopLevelItemImage
		{
			// Lazy creation with tracking only; later reads return the same instance.
			get
			{
				if (this._topLevelItemImage == null)
				{
					this._topLevelItemImage = new SimpleImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._topLevelItemImage).TrackViewState();
					}
				}
				return this._topLevelItemImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_CheckedImage"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage CheckedImage
		{
			// Lazy creation with tracking only, like TopLevelItemImage.
			get
			{
				if (this._checkedImage == null)
				{
					this._checkedImage = new SimpleImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._checkedImage).TrackViewState();
					}
				}
				return this._checkedImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_UncheckedImage"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage UncheckedImage
		{
			// Same lazy creation as CheckedImage.
			get
			{
				if (this._uncheckedImage == null)
				{
					this._uncheckedImage = new SimpleImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._uncheckedImage).TrackViewState();
					}
				}
				return this._uncheckedImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_DefaultImage"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage DefaultImage
		{
			// Lazy creation with tracking; SetDefaults never touches this image.
			get
			{
				if (this._defaultImage == null)
				{
					this._defaultImage = new SimpleImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._defaultImage).TrackViewState();
					}
				}
				return this._defaultImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_ScrollImageBottom"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage ScrollBottomImage
		{
			// Same pattern as ScrollTopImage, each with its own default URL.
			get
			{
				if (this._scrollBottomImage == null)
				{
					this._scrollBottomImage = new SimpleImage();
					if (this.setDefaultsAlreadyCalled)
					{
						this._scrollBottomImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollBottomImage;
					}
					if (this._isTrackingViewState)
					{
						((IStateManager)this._scrollBottomImage).TrackViewState();
					}
				}
				return this._scrollBottomImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_ScrollImageTop"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SimpleImage ScrollTopImage
		{
			get
			{
				if (this._scrollTopImage == null)
				{
					this._scrollTopImage = new SimpleImage();
					if (this.setDefaultsAlreadyCalled)
					{
						this._scrollTopImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollTopImage;
					}
					if (this._isTrackingViewState)
					{
						((IStateManager)this._scrollTopImage).TrackViewState();
					}
				}
				return this._scrollTopImage;
			}
		}

		[NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DefaultValue(""), LocalizedDescription("LD_XPSpacerImage"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SpacerImage XPSpacerImage
		{
			// Holds a SpacerImage rather than a SimpleImage, with the same lazy creation and
			// tracking.
			get
			{
				if (this._xpSpacerImage == null)
				{
					this._xpSpacerImage = new SpacerImage();
					if (this._isTrackingViewState)
					{
						((IStateManager)this._xpSpacerImage).TrackViewState();
					}
				}
				return this._xpSpacerImage;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected StateBag ViewState
		{
			// Created on demand with case-sensitive keys (the false argument) and tracked at once
			// if tracking is on. OnSaveViewState reads Count through this getter, so saving always
			// creates the bag.
			get
			{
				if (this._viewState == null)
				{
					this._viewState = new StateBag(false);
					if (this._isTrackingViewState)
					{
						((IStateManager)this._viewState).TrackViewState();
					}
				}
				return this._viewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				// Reports the flag only; tracking of the StateBag and images is driven separately
				// by OnTrackViewState and the getters.
				return this._isTrackingViewState;
			}
		}

		/// <summary>
		/// Leaves tracking off and the style null; a background image created later then gets a
		/// null style.
		/// </summary>
		public MenuImageUrls()
		{
		}

		public MenuImageUrls(bool isTrackingViewState)
		{
			// No image exists yet, so setting the flag is enough; each getter starts tracking as
			// it creates its image.
			this._isTrackingViewState = isTrackingViewState;
		}

		public MenuImageUrls(bool isTrackingViewState, Style menuStyle)
		{
			this._isTrackingViewState = isTrackingViewState;
			// Kept only to be passed to the background image when BackgroundImage first creates
			// it.
			this._style = menuStyle;
		}

		/// <summary>
		/// Returns true as soon as any created image says it should serialize, checking in field
		/// order and stopping at the first hit. Images never created count as unchanged, and the
		/// own StateBag is not consulted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerialize()
		{
			return (this._scrollTopDisabledImage != null && this._scrollTopDisabledImage.ShouldSerialize()) || (this._scrollBottomDisabledImage != null && this._scrollBottomDisabledImage.ShouldSerialize()) || (this._leafItemImage != null && this._leafItemImage.ShouldSerialize()) || (this._backgroundImage != null && this._backgroundImage.ShouldSerialize()) || (this._parentItemImage != null && this._parentItemImage.ShouldSerialize()) || (this._subMenuImage != null && this._subMenuImage.ShouldSerialize()) || (this._topLevelItemImage != null && this._topLevelItemImage.ShouldSerialize()) || (this._checkedImage != null && this._checkedImage.ShouldSerialize()) || (this._uncheckedImage != null && this._uncheckedImage.ShouldSerialize()) || (this._defaultImage != null && this._defaultImage.ShouldSerialize()) || (this._scrollBottomImage != null && this._scrollBottomImage.ShouldSerialize()) || (this._scrollTopImage != null && this._scrollTopImage.ShouldSerialize()) || (this._xpSpacerImage != null && this._xpSpacerImage.ShouldSerialize());
		}

		/// <summary>
		/// Resets only the images that exist, without creating any, then clears the StateBag.
		/// setDefaultsAlreadyCalled stays raised, so images created after a reset still get their
		/// defaults.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			if (this._scrollTopDisabledImage != null)
			{
				this._scrollTopDisabledImage.Reset();
			}
			if (this._scrollBottomDisabledImage != null)
			{
				this._scrollBottomDisabledImage.Reset();
			}
			if (this._leafItemImage != null)
			{
				this._leafItemImage.Reset();
			}
			if (this._backgroundImage != null)
			{
				this._backgroundImage.Reset();
			}
			if (this._parentItemImage != null)
			{
				this._parentItemImage.Reset();
			}
			if (this._subMenuImage != null)
			{
				this._subMenuImage.Reset();
			}
			if (this._topLevelItemImage != null)
			{
				this._topLevelItemImage.Reset();
			}
			if (this._checkedImage != null)
			{
				this._checkedImage.Reset();
			}
			if (this._uncheckedImage != null)
			{
				this._uncheckedImage.Reset();
			}
			if (this._defaultImage != null)
			{
				this._defaultImage.Reset();
			}
			if (this._scrollBottomImage != null)
			{
				this._scrollBottomImage.Reset();
			}
			if (this._scrollTopImage != null)
			{
				this._scrollTopImage.Reset();
			}
			if (this._xpSpacerImage != null)
			{
				this._xpSpacerImage.Reset();
			}
			if (this._viewState != null)
			{
				this._viewState.Clear();
			}
		}

		/// <summary>
		/// Applies defaults only to images that already exist, and the localized alternate texts
		/// come from resource keys. The flag set at the end makes the scroll and submenu getters
		/// apply defaults to images created later. Calling this twice just assigns the same values
		/// again.
		/// </summary>
		internal void SetDefaults()
		{
			if (this._scrollTopDisabledImage != null)
			{
				this._scrollTopDisabledImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollTopDisabledImage;
			}
			if (this._scrollBottomDisabledImage != null)
			{
				this._scrollBottomDisabledImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollBottomDisabledImage;
			}
			if (this._subMenuImage != null)
			{
				this._subMenuImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.SubMenuImage;
				this._subMenuImage.DefaultAlternateText = SR.GetString("LD_UltraWebMenu_P_SubMenuImageAltDef");
			}
			if (this._topLevelItemImage != null)
			{
				this._topLevelItemImage.DefaultAlternateText = SR.GetString("LD_UltraWebMenu_P_TopLevelItemImageAltDef");
			}
			if (this._checkedImage != null)
			{
				this._checkedImage.DefaultAlternateText = SR.GetString("LD_UltraWebMenu_P_CheckImageAltDef");
			}
			if (this._uncheckedImage != null)
			{
				this._uncheckedImage.DefaultAlternateText = SR.GetString("LD_UltraWebMenu_P_UncheckImageAltDef");
			}
			if (this._scrollBottomImage != null)
			{
				this._scrollBottomImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollBottomImage;
			}
			if (this._scrollTopImage != null)
			{
				this._scrollTopImage.DefaultUrl = MenuImageUrls.DefaultConstants.Urls.ScrollTopImage;
			}
			this.setDefaultsAlreadyCalled = true;
		}

		/// <summary>
		/// A null state means nothing was saved, since SaveViewState returns null when every slot
		/// is empty, so there is nothing to restore.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				this.OnLoadViewState(savedState);
			}
		}

		protected virtual void OnLoadViewState(object savedState)
		{
			// Anything that is not an array of at least fourteen entries is ignored whole. Entries
			// beyond the fourteenth, such as ones a subclass appends, are not read here.
			object[] array = savedState as object[];
			if (array != null && array.Length >= 14)
			{
				// Slots are read through the properties, so an image is created (with defaults and
				// tracking) only when its slot holds data. Each index must match the position that
				// image got in OnSaveViewState; for example, slot 6 is SubMenuImage.
				if (array[0] != null)
				{
					((IStateManager)this.ViewState).LoadViewState(array[0]);
				}
				if (array[1] != null)
				{
					((IStateManager)this.ScrollTopDisabledImage).LoadViewState(array[1]);
				}
				if (array[2] != null)
				{
					((IStateManager)this.ScrollBottomDisabledImage).LoadViewState(array[2]);
				}
				if (array[3] != null)
				{
					((IStateManager)this.LeafItemImage).LoadViewState(array[3]);
				}
				if (array[4] != null)
				{
					((IStateManager)this.BackgroundImage).LoadViewState(array[4]);
				}
				if (array[5] != null)
				{
					((IStateManager)this.ParentItemImage).LoadViewState(array[5]);
				}
				if (array[6] != null)
				{
					((IStateManager)this.SubMenuImage).LoadViewState(array[6]);
				}
				if (array[7] != null)
				{
					((IStateManager)this.TopLevelItemImage).LoadViewState(array[7]);
				}
				if (array[8] != null)
				{
					((IStateManager)this.CheckedImage).LoadViewState(array[8]);
				}
				if (array[9] != null)
				{
					((IStateManager)this.UncheckedImage).LoadViewState(array[9]);
				}
				if (array[10] != null)
				{
					((IStateManager)this.DefaultImage).LoadViewState(array[10]);
				}
				if (array[11] != null)
				{
					((IStateManager)this.ScrollBottomImage).LoadViewState(array[11]);
				}
				if (array[12] != null)
				{
					((IStateManager)this.ScrollTopImage).LoadViewState(array[12]);
				}
				if (array[13] != null)
				{
					((IStateManager)this.XPSpacerImage).LoadViewState(array[13]);
				}
			}
		}

		object IStateManager.SaveViewState()
		{
			// OnSaveViewState must hand back an ArrayList, or the cast throws, so overrides should
			// add to and return the list they receive.
			ArrayList arrayList = new ArrayList();
			object[] array = ((ArrayList)this.OnSaveViewState(arrayList)).ToArray();
			// Counts the non-null slots. If only SubMenuImage holds changes, 13 of the 14 slots
			// are null, the count ends at 1 and the full array is returned. If all 14 slots are
			// null, the count reaches 0 and null is returned, letting the parent skip this object.
			int nonNullCount = array.Length;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == null)
				{
					nonNullCount--;
				}
			}
			if (nonNullCount == 0)
			{
				return null;
			}
			return array;
		}

		protected virtual IList OnSaveViewState(IList stateList)
		{
			// Slot 0 holds the StateBag, saved only when it has entries; otherwise null keeps the
			// slot in place.
			object obj = null;
			if (this.ViewState.Count > 0)
			{
				obj = ((IStateManager)this.ViewState).SaveViewState();
			}
			stateList.Add(obj);
			// Each image adds exactly one entry, null when it was never created, so positions 1 to
			// 13 stay fixed whether or not an image exists. The saved value comes from the image
			// itself and may also be null.
			object obj2 = null;
			if (this._scrollTopDisabledImage != null)
			{
				obj2 = ((IStateManager)this.ScrollTopDisabledImage).SaveViewState();
			}
			stateList.Add(obj2);
			object obj3 = null;
			if (this._scrollBottomDisabledImage != null)
			{
				obj3 = ((IStateManager)this.ScrollBottomDisabledImage).SaveViewState();
			}
			stateList.Add(obj3);
			object obj4 = null;
			if (this._leafItemImage != null)
			{
				obj4 = ((IStateManager)this.LeafItemImage).SaveViewState();
			}
			stateList.Add(obj4);
			object obj5 = null;
			if (this._backgroundImage != null)
			{
				obj5 = ((IStateManager)this.BackgroundImage).SaveViewState();
			}
			stateList.Add(obj5);
			object obj6 = null;
			if (this._parentItemImage != null)
			{
				obj6 = ((IStateManager)this.ParentItemImage).SaveViewState();
			}
			stateList.Add(obj6);
			object obj7 = null;
			if (this._subMenuImage != null)
			{
				obj7 = ((IStateManager)this.SubMenuImage).SaveViewState();
			}
			stateList.Add(obj7);
			object obj8 = null;
			if (this._topLevelItemImage != null)
			{
				obj8 = ((IStateManager)this.TopLevelItemImage).SaveViewState();
			}
			stateList.Add(obj8);
			object obj9 = null;
			if (this._checkedImage != null)
			{
				obj9 = ((IStateManager)this.CheckedImage).SaveViewState();
			}
			stateList.Add(obj9);
			object obj10 = null;
			if (this._uncheckedImage != null)
			{
				obj10 = ((IStateManager)this.UncheckedImage).SaveViewState();
			}
			stateList.Add(obj10);
			object obj11 = null;
			if (this._defaultImage != null)
			{
				obj11 = ((IStateManager)this.DefaultImage).SaveViewState();
			}
			stateList.Add(obj11);
			object obj12 = null;
			if (this._scrollBottomImage != null)
			{
				obj12 = ((IStateManager)this.ScrollBottomImage).SaveViewState();
			}
			stateList.Add(obj12);
			object obj13 = null;
			if (this._scrollTopImage != null)
			{
				obj13 = ((IStateManager)this.ScrollTopImage).SaveViewState();
			}
			stateList.Add(obj13);
			object obj14 = null;
			if (this._xpSpacerImage != null)
			{
				obj14 = ((IStateManager)this.XPSpacerImage).SaveViewState();
			}
			stateList.Add(obj14);
			// The same list that was passed in is returned, which SaveViewState relies on when it
			// casts the result to ArrayList.
			return stateList;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set before propagating, so images created afterwards also track through
			// their getters.
			this._isTrackingViewState = true;
			this.OnTrackViewState();
		}

		protected virtual void OnTrackViewState()
		{
			// Starts tracking only on the StateBag and images that exist; the rest begin tracking
			// when their getters create them.
			if (this._viewState != null)
			{
				((IStateManager)this._viewState).TrackViewState();
			}
			if (this._scrollTopDisabledImage != null)
			{
				((IStateManager)this._scrollTopDisabledImage).TrackViewState();
			}
			if (this._scrollBottomDisabledImage != null)
			{
				((IStateManager)this._scrollBottomDisabledImage).TrackViewState();
			}
			if (this._leafItemImage != null)
			{
				((IStateManager)this._leafItemImage).TrackViewState();
			}
			if (this._backgroundImage != null)
			{
				((IStateManager)this._backgroundImage).TrackViewState();
			}
			if (this._parentItemImage != null)
			{
				((IStateManager)this._parentItemImage).TrackViewState();
			}
			if (this._subMenuImage != null)
			{
				((IStateManager)this._subMenuImage).TrackViewState();
			}
			if (this._topLevelItemImage != null)
			{
				((IStateManager)this._topLevelItemImage).TrackViewState();
			}
			if (this._checkedImage != null)
			{
				((IStateManager)this._checkedImage).TrackViewState();
			}
			if (this._uncheckedImage != null)
			{
				((IStateManager)this._uncheckedImage).TrackViewState();
			}
			if (this._defaultImage != null)
			{
				((IStateManager)this._defaultImage).TrackViewState();
			}
			if (this._scrollBottomImage != null)
			{
				((IStateManager)this._scrollBottomImage).TrackViewState();
			}
			if (this._scrollTopImage != null)
			{
				((IStateManager)this._scrollTopImage).TrackViewState();
			}
			if (this._xpSpacerImage != null)
			{
				((IStateManager)this._xpSpacerImage).TrackViewState();
			}
		}
	}
}
