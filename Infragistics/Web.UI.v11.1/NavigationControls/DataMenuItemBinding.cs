/*
 * A data-binding rule for menu items that adds an image URL field to NavItemBinding. PreBind looks
 * up the named field's descriptor once per binding pass. BindValue reads that field from each
 * record into the item's ImageUrl before the base binding runs. ShouldBindToNextLevel returns
 * true, so child levels are bound.
 */
namespace Infragistics.Web.UI.NavigationControls
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using Infragistics.Web.UI.Framework.Data;

    public class DataMenuItemBinding : NavItemBinding
    {
		/// <summary>
		/// Storage key for ImageUrlField.
		/// </summary>
		private const string ImageUrlFieldID = "item1"; 

        #region Members

        PropertyDescriptor _imageUrlDescriptor;
        #endregion

        #region Constructors

        /// <summary>
        /// The control argument is not used.
        /// </summary>
        public DataMenuItemBinding(HierarchicalDataBoundControlMain control)
            : base()
        {
        }

        public DataMenuItemBinding()
        {
        }

        #endregion

        #region Properties

        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [LocalizedDescription("LD_MIB_P_ImageUrlField")]
        [DefaultValue("")]
        public string ImageUrlField
        {
            get { return (string)this.GetValue(ImageUrlFieldID, string.Empty); }
            set { this.SetValue(ImageUrlFieldID, value); }
        }
        #endregion

        #region Methods

        #region PreBind

        protected override void PreBind(PropertyDescriptorCollection descriptors)
        {
            base.PreBind(descriptors);

            // Find ignores case here, and it returns null when no field has that name, in which
            // case image URLs are not bound.
            if (!string.IsNullOrEmpty(this.ImageUrlField))
                this._imageUrlDescriptor = descriptors.Find(this.ImageUrlField, true);
        }
        #endregion
        #region BindValue
        protected override void BindValue(IDataObject webObject, object value)
        {
            DataMenuItem item = (DataMenuItem)webObject;

            // Convert.ToString turns a null field value into an empty string, which becomes the
            // item's ImageUrl.
            if (this._imageUrlDescriptor != null)
                item.ImageUrl = Convert.ToString(this._imageUrlDescriptor.GetValue(value));

            base.BindValue(webObject, value);
        }
        #endregion


        #region ShouldBindToNextLevel

        protected override bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, IHierarchyData hierarchyData)
        {
            // Returns true whatever the data object or hierarchy, so every child level is bound.
            return true;
        }
        #endregion
        #endregion
    }
}
