/*
 * Holds the image URLs a grid uses for expand and collapse, the current and editing row, the new
 * row, group-by, sorting, filtering, fixed headers and blank filler images, and exposes each one
 * as a string property the designer can edit. Every public property reads and writes through one
 * ImageUrlsEx instance in innerImpl, so the image values, the directory and the persisted state
 * all live there. Each internal *Resolved property pairs the user's URL with a built-in file name
 * from the IMG_ constants and passes both to LocalImgPath, which leaves the path building to
 * innerImpl. Clone and CopyFrom copy settings through the public setters, and the IStateManager
 * members forward to innerImpl as well.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
    using System;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using System.Web.SessionState;
    using System.Drawing.Design;
    using System.Security.Permissions;
    using Infragistics.WebUI.Shared;


    /// <summary>
    /// The ImageUrls specify the images that are used in the grid.
    /// </summary>
    public class ImageUrls : IStateManager
    {
		/// <summary>
		/// The directory default is null, while the image defaults below are empty strings, so
		/// DefaultValue treats ImageDirectory as unchanged only while it is null.
		/// </summary>
		internal const string imageDirectoryDefault = null;
        /// <summary>
        /// Built-in image file names, one for each image role; each *Resolved property passes one
        /// of them to LocalImgPath next to the user's URL. IMG_blankImage serves three roles:
        /// BlankImage, RowLabelBlankImage and GridCornerImage.
        /// </summary>
        internal const string IMG_blankImage = "ig_tblBlank.gif";
        internal const string IMG_fixedHeaderOffImage = "ig_tblFixedOff.gif";
        internal const string IMG_fixedHeaderOnImage = "ig_tblFixedOn.gif";
        internal const string IMG_groupByImage = "ig_tblGroupBy.gif";
        internal const string IMG_collapseImage = "ig_tblMinus.gif";
        internal const string IMG_newRowImage = "ig_tblNewrow.gif";
        internal const string IMG_groupDownArrow = "ig_tblPimgDn.gif";
        internal const string IMG_groupUpArrow = "ig_tblPimgUp.gif";
        internal const string IMG_expandImage = "ig_tblPlus.gif";
        internal const string IMG_sortAscending = "ig_tblSortAsc.gif";
        internal const string IMG_sortDescending = "ig_tblSortDesc.gif";
        internal const string IMG_currentRowImage = "ig_tblTri.gif";
        internal const string IMG_currentEditRowImage = "ig_tblTriEdit.gif";
        internal const string IMG_unGroupByImage = "ig_tblUnGroupBy.gif";
        internal const string IMG_filterImage = "ig_tblFilter.gif";
        internal const string IMG_filterAppliedImage = "ig_tblFilterApplied.gif";
        internal const string IMG_filterEqualsImage = "ig_tblFilterEquals.gif";

        /// <summary>
        /// Empty-string defaults named in the DefaultValue attributes of the matching public
        /// properties; the designer treats a property equal to its default as unchanged and does
        /// not persist it. RowLabelBlankImage and GridCornerImage have no defaults of their own and
        /// reuse blankImageDefault.
        /// </summary>
        internal const string blankImageDefault = "";
        internal const string fixedHeaderOffImageDefault = "";
        internal const string fixedHeaderOnImageDefault = "";
        internal const string groupByImageDefault = "";
        internal const string collapseImageDefault = "";
        internal const string newRowImageDefault = "";
        internal const string groupDownArrowDefault = "";
        internal const string groupUpArrowDefault = "";
        internal const string expandImageDefault = "";
        internal const string sortAscendingDefault = "";
        internal const string sortDescendingDefault = "";
        internal const string currentRowImageDefault = "";
        internal const string currentEditRowImageDefault = "";
        internal const string unGroupByImageDefault = "";


        /// <summary>
        /// Dotted prefix that ends in a period, so a file name can be appended to it directly.
        /// </summary>
        internal const string IMG_Path = "Infragistics.WebUI.UltraWebGrid.img.";
        
        /// <summary>
        /// The filter defaults follow the same empty-string convention as the other image defaults.
        /// </summary>
        internal const string filterAppliedImageDefault = "";

        internal const string filterImageDefault = "";
        internal const string filterEqualsImageDefault = "";


        /// <summary>
        /// Backing implementation that owns every value this class exposes. It is created once in
        /// the constructor and never replaced here, so all properties, Reset, LocalImgPath and the
        /// IStateManager members act on the same instance.
        /// </summary>
        internal ImageUrlsEx innerImpl;


        /// <summary>
        /// The owning grid is stored on innerImpl rather than in a field here, so the inner
        /// implementation sees the same grid. RaiseComponentChanged depends on it having been
        /// assigned.
        /// </summary>
        internal  UltraWebGrid grid
        {
        // Reads straight from innerImpl; nothing is cached on this object.
        get
        {
            return innerImpl.grid;
        }
        // Assigning the grid here is the only way the inner implementation learns its owner
        // through this class.
        set
        {
            innerImpl.grid = value;
        }
        }
  



        /// <summary>
        /// Constructor for ImageUrls
        /// </summary>
        public ImageUrls() 
        {
            // innerImpl has to exist before any property is touched, because every accessor
            // dereferences it. ViewState is not created here; it is built on first read.
            innerImpl  = new ImageUrlsEx();
        }

		/// <summary>
        /// Returns the value for ImageUrls as a string.
		/// </summary>
        public override string ToString()
        {
            // Returns an empty string whatever images are set, so the object shows no text
            // wherever it is turned into a string, such as a property grid.
            return "";
        }
        
            
		/// <summary>
		/// Gets/sets the directory under which the images used in the grid are located.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue(imageDirectoryDefault)]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_ImageDirectory")]
        public string ImageDirectory
        {
            // The directory string is stored on innerImpl unchanged; how it joins with the image
            // URLs is decided there.
            get
            {
                return  innerImpl.ImageDirectory;
            }
            // A null assignment matches the null DefaultValue, so the designer treats it as the
            // default.
            set
            {
                innerImpl.ImageDirectory = value;
            }
        }
        
        
        /// <summary>
        /// Gets/sets the image displayed when a row or band can be collapsed.
        /// </summary>
        [LocalizedDescription("LD_ImageUrls_P_CollapseImage")]
        [UrlProperty()]
        [DefaultValue(collapseImageDefault)]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string CollapseImage
        {
            get
            {
                // Each image property forwards to the Url of an image object on innerImpl. The
                // same getter and setter pattern repeats for every image below.
                return innerImpl.CollapseImage.Url;
            }
            set
            {
                innerImpl.CollapseImage.Url = value;
            }
        
        }
        
        
         /// <summary>
        /// Gets/sets the image displayed in a column's filter when a filter condition has been applied.
        /// </summary>
		[LocalizedDescription("LD_ImageUrls_P_FilterAppliedImage")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(UITypeEditor))]
        [UrlProperty()]
        [DefaultValue(filterAppliedImageDefault)]
        [NotifyParentProperty(true)]
        public string  FilterAppliedImage
        {
            get
            {
                return  innerImpl.FilterAppliedImage.Url;
            }
            set
            {
                innerImpl.FilterAppliedImage.Url = value;
            }
        }

        /// <summary>
        /// Pairs FilterAppliedImage with the built-in ig_tblFilterApplied.gif name, so innerImpl
        /// receives both the user's URL and the built-in name.
        /// </summary>
        internal string FilterAppliedImageResolved
        {
            get
            {
                return LocalImgPath(FilterAppliedImage,IMG_filterAppliedImage);

            }
        }
        
        
        /// <summary>
        /// Gets/sets the image displayed in the Column's UI to provide a dropdown for selecting filter conditions. 
        /// </summary>

        [LocalizedDescription("LD_ImageUrls_P_FilterImage")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [UrlProperty()]
        [DefaultValue(filterImageDefault)]
        [NotifyParentProperty(true)]
        public string FilterImage
        {
            get
            {
                return innerImpl.FilterImage.Url;
            }
            set
            {
                innerImpl.FilterImage.Url = value;
            }
        }


        internal string FilterImageResolved
        {
            get
            {
                // Pairs FilterImage with the built-in ig_tblFilter.gif name.
                return LocalImgPath(FilterImage, IMG_filterImage);
            
            }
        }

        /// <summary>
        /// Single funnel for every *Resolved property. The choice between img and defImg, and all
        /// path building, is done by innerImpl.LocalImgPath, not by this class.
        /// </summary>
        internal string LocalImgPath(string img, string defImg)
        {
            return this.innerImpl.LocalImgPath(img, defImg);
        }





        internal string CollapseImageResolved
        {
            get
            {
                // Pairs CollapseImage with ig_tblMinus.gif; the expand image below uses
                // ig_tblPlus.gif.
                return LocalImgPath(CollapseImage,IMG_collapseImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed in expandable grid rows indicating unexpanded child rows.
        /// </summary>
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_ExpandImage")]
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [DefaultValue(expandImageDefault)]
        public string ExpandImage
        {
            get
            {
                return innerImpl.ExpandImage.Url;
            }
            set
            {
                innerImpl.ExpandImage.Url = value;
            }
        
        }


        internal string ExpandImageResolved
        {
            get
            {
                // Pairs ExpandImage with the built-in ig_tblPlus.gif name.
                return LocalImgPath(ExpandImage,IMG_expandImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed next to the current row.
        /// </summary>
				[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue(currentRowImageDefault)]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_CurrentRowImage")]
        public string CurrentRowImage
        {
            get
            {
                return innerImpl.CurrentRowImage.Url;
            }
            set
            {
                innerImpl.CurrentRowImage.Url = value;
            }
        
        }


        internal string CurrentRowImageResolved
        {
            get
            {
                // Pairs CurrentRowImage with ig_tblTri.gif; the editing variant below uses
                // ig_tblTriEdit.gif.
                return LocalImgPath(CurrentRowImage,IMG_currentRowImage);
            
            }
        }



        /// <summary>
        /// Gets/sets the image displayed next to the current row while it is being edited.
        /// </summary>
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [DefaultValue(currentEditRowImageDefault)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_CurrentEditRowImage")]
        public string CurrentEditRowImage
        {
            get
            {
                return innerImpl.CurrentEditRowImage.Url;
            }
            set
            {
                innerImpl.CurrentEditRowImage.Url = value;
            }
        
        }


        internal string CurrentEditRowImageResolved
        {
            get
            {
                // Pairs CurrentEditRowImage with the built-in ig_tblTriEdit.gif name.
                return LocalImgPath(CurrentEditRowImage,IMG_currentEditRowImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed next to the row used to add a new row.
        /// </summary>
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [DefaultValue(newRowImageDefault)]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_NewRowImage")]
        public string NewRowImage
        {
            get
            {
                return innerImpl.NewRowImage.Url;
            }
            set
            {
                innerImpl.NewRowImage.Url = value;
            }
        
        }


        internal string NewRowImageResolved
        {
            get
            {
                // Pairs NewRowImage with the built-in ig_tblNewrow.gif name.
                return LocalImgPath(NewRowImage,IMG_newRowImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed in the area used to group rows by columns.
        /// </summary>
        [DefaultValue(groupByImageDefault)]
        [UrlProperty()]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ImageUrls_P_GroupByImage")]
        public string GroupByImage
        {
            get
            {
                return innerImpl.GroupByImage.Url;
            }
            set
            {
                innerImpl.GroupByImage.Url = value;
            }
        
        }


        internal string GroupByImageResolved
        {
            get
            {
                // Pairs GroupByImage with ig_tblGroupBy.gif; UnGroupByImage below uses its own
                // ig_tblUnGroupBy.gif.
                return LocalImgPath(GroupByImage,IMG_groupByImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed to remove a column from the grouping.
        /// </summary>
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue(unGroupByImageDefault)]
        [LocalizedDescription("LD_ImageUrls_P_UnGroupByImage")]
        [UrlProperty()]
        public string UnGroupByImage
        {
            get
            {
                return innerImpl.UnGroupByImage.Url;
            }
            set
            {
                innerImpl.UnGroupByImage.Url = value;
            }
        
        }


        internal string UnGroupByImageResolved
        {
            get
            {
                // Pairs UnGroupByImage with the built-in ig_tblUnGroupBy.gif name.
                return LocalImgPath(UnGroupByImage,IMG_unGroupByImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the down arrow image used in the group-by area.
        /// </summary>
        [UrlProperty()]
        [DefaultValue(groupDownArrowDefault)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ImageUrls_P_GroupDownArrow")]
        public string GroupDownArrow
        {
            get
            {
                // The public name GroupDownArrow maps to GroupDownArrowImage on innerImpl. The
                // public and inner names also differ for the up arrow, FilterEquals and the two
                // sort images.
                return innerImpl.GroupDownArrowImage.Url;
            }
            set
            {
                innerImpl.GroupDownArrowImage.Url = value;
            }
        
        }


        internal string GroupDownArrowResolved
        {
            get
            {
                // Pairs GroupDownArrow with the built-in ig_tblPimgDn.gif name.
                return LocalImgPath(GroupDownArrow,IMG_groupDownArrow);
            
            }
        }




        /// <summary>
        /// Gets/sets the up arrow image used in the group-by area.
        /// </summary>
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ImageUrls_P_GroupUpArrow")]
        [DefaultValue(groupUpArrowDefault)]
        [UrlProperty()]
        public string GroupUpArrow
        {
            get
            {
                return innerImpl.GroupUpArrowImage.Url;
            }
            set
            {
                innerImpl.GroupUpArrowImage.Url = value;
            }
        
        }


        internal string GroupUpArrowResolved
        {
            get
            {
                // Pairs GroupUpArrow with the built-in ig_tblPimgUp.gif name.
                return LocalImgPath(GroupUpArrow,IMG_groupUpArrow);
            
            }
        }




        /// <summary>
		/// Gets/sets the image displayed for the "equals" filter condition.
        /// </summary>
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue(filterEqualsImageDefault)]
        [NotifyParentProperty(true)]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_FilterEqualsImage")]
		public string FilterEquals
        {
            get
            {
                // FilterEquals maps to innerImpl.FilterEqualsImage, and its default constant is
                // filterEqualsImageDefault.
                return innerImpl.FilterEqualsImage.Url;
            }
            set
            {
                innerImpl.FilterEqualsImage.Url = value;
            }
        
        }


        internal string FilterEqualsResolved
        {
            get
            {
                // Pairs FilterEquals with the built-in ig_tblFilterEquals.gif name.
                return LocalImgPath(FilterEquals,IMG_filterEqualsImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed for a column sorted in descending order.
        /// </summary>
        [NotifyParentProperty(true)]
        [UrlProperty()]
        [DefaultValue(sortDescendingDefault)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_SortDescending")]
        public string SortDescending
        {
            get
            {
                return innerImpl.SortDescendingImage.Url;
            }
            set
            {
                innerImpl.SortDescendingImage.Url = value;
            }
        
        }


        internal string SortDescendingResolved
        {
            get
            {
                // Pairs SortDescending with ig_tblSortDesc.gif; SortAscending below uses
                // ig_tblSortAsc.gif.
                return LocalImgPath(SortDescending,IMG_sortDescending);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed for a column sorted in ascending order.
        /// </summary>
        [DefaultValue(sortAscendingDefault)]
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_SortAscending")]
        public string SortAscending
        {
            get
            {
                return innerImpl.SortAscendingImage.Url;
            }
            set
            {
                innerImpl.SortAscendingImage.Url = value;
            }
        
        }


        internal string SortAscendingResolved
        {
            get
            {
                // Pairs SortAscending with the built-in ig_tblSortAsc.gif name.
                return LocalImgPath(SortAscending,IMG_sortAscending);
            
            }
        }




        /// <summary>
        /// Gets/sets the blank image used by the grid.
        /// </summary>
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_BlankImage")]
        [NotifyParentProperty(true)]
        [UrlProperty()]
        [DefaultValue(blankImageDefault)]
        public string BlankImage
        {
            get
            {
                return innerImpl.BlankImage.Url;
            }
            set
            {
                innerImpl.BlankImage.Url = value;
            }
        
        }


        internal string BlankImageResolved
        {
            get
            {
                // Pairs BlankImage with the built-in ig_tblBlank.gif name.
                return LocalImgPath(BlankImage,IMG_blankImage);
            
            }
        }




        /// <summary>
		/// Gets/sets the blank image used for the row labels.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(blankImageDefault)]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_RowLabelBlankImage")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public string RowLabelBlankImage
        {
            get
            {
                return innerImpl.RowLabelBlankImage.Url;
            }
            set
            {
                innerImpl.RowLabelBlankImage.Url = value;
            }
        
        }


        internal string RowLabelBlankImageResolved
        {
            get
            {
                // The row-label blank image has no file of its own and pairs with the same
                // ig_tblBlank.gif as BlankImage, though its URL is stored separately on innerImpl.
                return LocalImgPath(RowLabelBlankImage,IMG_blankImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed in the upper left corner of the grid.
        /// </summary>
        [UrlProperty()]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [LocalizedDescription("LD_ImageUrls_P_GridCornerImage")]
        [DefaultValue(blankImageDefault)]
        public string GridCornerImage
        {
            get
            {
                return innerImpl.GridCornerImage.Url;
            }
            set
            {
                innerImpl.GridCornerImage.Url = value;
            }
        
        }


        internal string GridCornerImageResolved
        {
            get
            {
                // The grid corner also pairs with ig_tblBlank.gif, so three of the resolved
                // properties share one built-in file name.
                return LocalImgPath(GridCornerImage,IMG_blankImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed in a column header when the column is not fixed.
        /// </summary>
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_FixedHeaderOffImage")]
        [NotifyParentProperty(true)]
        [DefaultValue(fixedHeaderOffImageDefault)]
        public string FixedHeaderOffImage
        {
            get
            {
                return innerImpl.FixedHeaderOffImage.Url;
            }
            set
            {
                innerImpl.FixedHeaderOffImage.Url = value;
            }
        
        }


        internal string FixedHeaderOffImageResolved
        {
            get
            {
                // Pairs FixedHeaderOffImage with ig_tblFixedOff.gif; the "on" image below uses
                // ig_tblFixedOn.gif.
                return LocalImgPath(FixedHeaderOffImage,IMG_fixedHeaderOffImage);
            
            }
        }




        /// <summary>
        /// Gets/sets the image displayed in a column header when the column is fixed.
        /// </summary>
		[UrlProperty()]
        [LocalizedDescription("LD_ImageUrls_P_FixedHeaderOnImage")]
        [Editor("Infragistics.WebUI.Design.FilePathUIEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue(fixedHeaderOnImageDefault)]
        [NotifyParentProperty(true)]
        public string FixedHeaderOnImage
        {
            get
            {
                return innerImpl.FixedHeaderOnImage.Url;
            }
            set
            {
                innerImpl.FixedHeaderOnImage.Url = value;
            }
        
        }


        internal string FixedHeaderOnImageResolved
        {
            get
            {
                // Pairs FixedHeaderOnImage with the built-in ig_tblFixedOn.gif name.
                return LocalImgPath(FixedHeaderOnImage,IMG_fixedHeaderOnImage);
            
            }
        }

        /// <summary>
        /// Private helper that reaches the grid through innerImpl, so a grid must have been
        /// assigned before it is called.
        /// </summary>
        void RaiseComponentChanged()
        {
            grid.RaiseComponentChanged();
        }

		/// <summary>
		/// Resets the ImageUrls back to its default values. 
		/// </summary>
		public void Reset() 
		{
			// Dropping the local StateBag means the next ViewState read builds a new one, tracked
			// if TrackViewState has already run. The image values themselves are cleared by
			// innerImpl.Reset.
			_viewState = null;
			innerImpl.Reset();
		}

		/// <summary>
		/// Makes a deep copy of the ImageUrls object.
		/// </summary>
		/// <returns>New ImageUrls object.</returns>
		public ImageUrls Clone() 
		{
			// The copy is a new instance with its own innerImpl. Only the values CopyFrom sets are
			// carried over; the grid and view-state tracking are not.
			ImageUrls imgUrl = new ImageUrls();
			imgUrl.CopyFrom(this);
			return imgUrl;
		}

		/// <summary>
		/// Copies another ImageUrls object.
		/// </summary>
		/// <param name="passin">The ImageUrls object to be copied.</param>
		/// <returns>The copied ImageUrls object.</returns>
		public ImageUrls CopyFrom(ImageUrls passin)
		{
			// Copying onto itself returns at once. A null passin is not checked and throws
			// NullReferenceException at the first property read.
			if (passin == this) return this;

			
			// Values go through the public setters, so each string lands on this object's
			// innerImpl rather than sharing passin's image objects. The list covers all twenty
			// public string properties; a new image property needs its own line here or it will
			// not be copied.
			this.CollapseImage = passin.CollapseImage;
			this.ExpandImage = passin.ExpandImage;
			this.ImageDirectory = passin.ImageDirectory;
			this.NewRowImage = passin.NewRowImage;
			this.CurrentRowImage = passin.CurrentRowImage;
			this.GroupByImage = passin.GroupByImage;
			this.UnGroupByImage = passin.UnGroupByImage;
            this.GroupDownArrow = passin.GroupDownArrow;
            this.GroupUpArrow = passin.GroupUpArrow;
			this.SortAscending = passin.SortAscending;
			this.SortDescending = passin.SortDescending;
			this.BlankImage = passin.BlankImage;
			this.RowLabelBlankImage = passin.RowLabelBlankImage;
			this.GridCornerImage = passin.GridCornerImage;
			this.CurrentEditRowImage = passin.CurrentEditRowImage;
			this.FixedHeaderOffImage = passin.FixedHeaderOffImage;
			this.FixedHeaderOnImage = passin.FixedHeaderOnImage;
			this.FilterImage = passin.FilterImage;
			this.FilterAppliedImage = passin.FilterAppliedImage;
			this.FilterEquals = passin.FilterEquals;
			return this;
		}


		/// <summary>
		/// Set by TrackViewState and read when ViewState creates its StateBag, so a bag created
		/// after tracking starts is tracked from the beginning.
		/// </summary>
		private bool _isTrackingViewState = false;


		/// <summary>
		/// Created on first read of ViewState and discarded by Reset; the IStateManager members
		/// below do not use it.
		/// </summary>
		private StateBag _viewState;

		/// <summary>
		/// ViewState, used for state persistence.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{ 
			get
			{
				// The bag is built only on first access; the false argument makes its keys
				// case-sensitive.
				if (_viewState == null)
				{
					_viewState = new StateBag(false);
					// Tracking is switched on at once if this object is already tracking, so the
					// new bag does not miss changes made afterwards.
					if (_isTrackingViewState)
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		/// <summary>
		/// Tracks ViewState for state persistence.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{ 
			get
			{
				// Reports the tracking state of innerImpl, not _isTrackingViewState.
				return ((IStateManager)innerImpl).IsTrackingViewState;
			}
		}

		/// <summary>
		/// Loading is left entirely to innerImpl; the local ViewState bag takes no part.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) 
		{
			((IStateManager)innerImpl).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState() 
		{
			// Saving is also left to innerImpl, so the saved object contains only what the inner
			// implementation records.
			return ((IStateManager)innerImpl).SaveViewState();
		}

		/// <summary>
		/// innerImpl starts tracking first; the local flag is then set so any StateBag that
		/// ViewState creates later is tracked as well.
		/// </summary>
		void IStateManager.TrackViewState() 
		{
			((IStateManager)innerImpl).TrackViewState();
			_isTrackingViewState = true;
		}
	}
}
