using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
    #region QA

/// <summary>
 /// Represents an item in an WebImageSelector image control.
 /// </summary>
    public class ImageItem 
        : ListItem, IFramework
    {
        #region Private Members

        /// <summary>
        /// Backing storage for the properties below. They are read and written only through the
        /// IFramework members, never directly by the public properties.
        /// </summary>
        private string _imagePath;
        private string _altText;
        private string _hoverImageUrl;
        private string _cssClass;
        private string _selectedCssClass;
        private string _hoverCssClass;
        private string _disabledCssClass;

        #endregion

        #region ImageItem Constructors
        
        /// <summary>
        /// Instantiates an instance of the ImageItem class using the specified values.
        /// </summary>
        /// <param name="imagePath">The source path of its image.</param> 
		/// <param name="altText">The string that is displayed if the image is inaccessible.</param>
		/// <param name="hoverImageUrl">Specifies the URL to the image displayed when the mouse is over this ImageItem.</param>
		/// <param name="cssClass">Specifies the CSS class if the item is in its normal state.</param>
		/// <param name="hoverCssClass">Specifies the CSS class if the item is in its hover state.</param>
		/// <param name="selectedCssClass">Specifies the CSS class if the item is in its selected state.</param>
		/// <param name="disabledCssClass">Specifies the CSS class if the item is in its disabled state.</param>
        public ImageItem(string imagePath, string altText, string hoverImageUrl, string cssClass, string selectedCssClass, string hoverCssClass, string disabledCssClass)
        {
            // The constructor goes through the framework setter rather than assigning the fields,
            // so any handling that setProperty adds also applies to the initial values.
            IFrameworkHelper.setProperty(this, ImageItemProps.ImagePath, imagePath);
            IFrameworkHelper.setProperty(this, ImageItemProps.AltText, altText);
            IFrameworkHelper.setProperty(this, ImageItemProps.HoverImageUrl, hoverImageUrl);
            IFrameworkHelper.setProperty(this, ImageItemProps.CssClass, cssClass);
            IFrameworkHelper.setProperty(this, ImageItemProps.SelectedCssClass, selectedCssClass);
			IFrameworkHelper.setProperty(this, ImageItemProps.HoverCssClass, hoverCssClass);
			IFrameworkHelper.setProperty(this, ImageItemProps.DisabledCssClass, disabledCssClass);

        }
        #endregion

        #region ImageItem Properties

		/// <summary>
		/// Specifies the source path of its image.
		/// </summary>
        [WebSysDefaultValue(null)]
		public string ImagePath
		{
			// Every property routes through IFrameworkHelper keyed by ImageItemProps. Each key
			// must match a case in provideProperty and setProperty, or the value would be lost.
			get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.ImagePath); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.ImagePath, value); }
		}
        
        /// <summary>
        /// Specifies the string that is displayed if the icon is inaccessible.
        /// </summary>
        [WebSysDefaultValue(null)]
		public string AltText
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.AltText); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.AltText, value); }
        }


        /// <summary>
        /// Specifies the URL to the image displayed when the mouse is over this ImageItem.
        /// </summary>
        [WebSysDefaultValue(null)]
		public string HoverImageUrl
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.HoverImageUrl); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.HoverImageUrl, value); }
        }


        /// <summary>
        /// Specifies the CSS class if the item is in its normal state.
        /// </summary>
        [WebSysDefaultValue(null)]
		public string CssClass
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.CssClass); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.CssClass, value); }
        }


        /// <summary>
        /// Specifies the CSS class if the item is in its selected state.
        /// </summary>
        [WebSysDefaultValue(null)]
		public string SelectedCssClass
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.SelectedCssClass); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.SelectedCssClass, value); }
        }


        /// <summary>
        /// Specifies the CSS class if the item is in its hover state.
        /// </summary>
        [WebSysDefaultValue(null)]
		public string HoverCssClass
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.HoverCssClass); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.HoverCssClass, value); }
        }


        /// <summary>
        /// Specifies the CSS class if the item is in its disabled state.
        /// </summary>
        [WebSysDefaultValue(null)]
        public string DisabledCssClass
        {
            get { return IFrameworkHelper.getProperty<string>(this, ImageItemProps.DisabledCssClass); }
            set { IFrameworkHelper.setProperty(this, ImageItemProps.DisabledCssClass, value); }
        }
        #endregion     
        
        #region IFramework Members

        /// <summary>
        /// Returns the backing field for an ImageItemProps identifier. An identifier of any other
        /// enum type, or one with no case, yields null.
        /// </summary>
        object IFramework.provideProperty(Enum propId)
        {
            // The exact type is compared because enum identifiers from different types can share
            // numeric values, for example ImageItemProps.ImagePath, which is 5.
            if (typeof(ImageItemProps) == propId.GetType())
            {
                // The value is cast only after the type check, so the switch never sees an
                // identifier from another enum.
                ImageItemProps prop = (ImageItemProps)propId;
                switch (prop)
                {
                    case ImageItemProps.ImagePath:
                        return _imagePath;
                    case ImageItemProps.AltText:
                        return _altText;
                    case ImageItemProps.HoverImageUrl:
                        return _hoverImageUrl;
                    case ImageItemProps.CssClass: 
                        return _cssClass;
                    case ImageItemProps.HoverCssClass:
                        return _hoverCssClass;
                    case ImageItemProps.SelectedCssClass:
                        return _selectedCssClass;
                    case ImageItemProps.DisabledCssClass:
                        return _disabledCssClass;

                }
            }         
            return null;
        }

        /// <summary>
        /// Stores the initial value without any extra side effects. The cases must stay in step
        /// with setProperty.
        /// </summary>
        void IFramework.initProperty(Enum propId, object value)
        {
            if (typeof(ImageItemProps) == propId.GetType())
            {
                ImageItemProps prop = (ImageItemProps)propId;
                switch (prop)
                {
                    case ImageItemProps.ImagePath:
                        // The value is cast directly to string, so a non-string value throws
                        // InvalidCastException, while null is accepted.
                        _imagePath = (string)value;
                        break;
                    case ImageItemProps.AltText:
                        _altText = (string)value;
                        break;
                    case ImageItemProps.HoverImageUrl: 
                        _hoverImageUrl = (string)value;
                        break;
                    case ImageItemProps.CssClass:
                        _cssClass = (string)value;
                        break;
                    case ImageItemProps.SelectedCssClass:
                        _selectedCssClass = (string)value;
                        break;
                    case ImageItemProps.HoverCssClass:
                        _hoverCssClass = (string)value;
                        break;
                    case ImageItemProps.DisabledCssClass:
                        _disabledCssClass = (string)value;
                        break;
                        
                    // Unknown identifiers are ignored without an error.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Has the same mapping as initProperty. Adding a property means adding a case in all three
        /// members.
        /// </summary>
        void IFramework.setProperty(Enum propId, object value)
        {
            if (typeof(ImageItemProps) == propId.GetType())
            {
                ImageItemProps prop = (ImageItemProps)propId;
                switch (prop)
                {
                    case ImageItemProps.ImagePath:                        
                        _imagePath = (string)value;
                        break;
                    case ImageItemProps.AltText:
                        _altText = (string)value;
                        break;
                    case ImageItemProps.HoverImageUrl:
                        _hoverImageUrl = (string)value;
                        break;
                    case ImageItemProps.CssClass:
                        _cssClass = (string)value;
                        break;
                    case ImageItemProps.SelectedCssClass:
                        _selectedCssClass = (string)value;
                        break;
                    case ImageItemProps.HoverCssClass:
                        _hoverCssClass = (string)value;
                        break;
                    case ImageItemProps.DisabledCssClass:
                        _disabledCssClass = (string)value;
                        break;
                        
                    default:
                        break;
                }
            }           
        }
        #endregion
   }
    #endregion
}
