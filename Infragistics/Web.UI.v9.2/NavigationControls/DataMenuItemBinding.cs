using System;
using System.ComponentModel;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Provides ability to bind the <see cref="DataMenuItemCollection"/> items to a data source.
    /// </summary>
    public class DataMenuItemBinding : NavItemBinding
    {
        #region Member Variables
        /// <summary>
        /// Key for the image URL field name within the binding's state store.
        /// </summary>
        private const string ImageUrlFieldID = "item1";
        private PropertyDescriptor _imageUrlDescriptor;
        #endregion //Member Variables

        #region Public Properties

        #region ImageUrlField
        /// <summary>
        /// Returns/sets a db column to use for a data bound ImageUrl.
        /// </summary>
        [LocalizedDescription("LD_MIB_P_ImageUrlField")]
        [DefaultValue("")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ImageUrlField
        {
            get
            {
                return GetValue<string>(ImageUrlFieldID, string.Empty);
            }
            set
            {
                SetValue(ImageUrlFieldID, value);
            }
        }
        #endregion //ImageUrlField

        #endregion //Public Properties

        #region Base Class Overrides

        #region PreBind
        /// <summary>
        /// Called just before binding.
        /// </summary>
        protected override void PreBind(PropertyDescriptorCollection descriptors)
        {
            base.PreBind(descriptors);

            // The column is looked up once per bind, ignoring case; a name that is not found
            // leaves the descriptor null and no image is bound.
            if (!string.IsNullOrEmpty(this.ImageUrlField))
            {
                _imageUrlDescriptor = descriptors.Find(this.ImageUrlField, true);
            }
        } 
        #endregion PreBind

        #region BindValue
        /// <summary>
        /// Binds a single object to the selected level.
        /// </summary>
        protected override void BindValue(IDataObject webObject, object value)
        {
            DataMenuItem item = (DataMenuItem)webObject;
            
            if (_imageUrlDescriptor != null)
            {
                // A null in the bound column yields an empty image URL. The image is set before base
                // binding, so base binding could overwrite it.
                item.ImageUrl = Convert.ToString(_imageUrlDescriptor.GetValue(value));
            }
            
            base.BindValue(webObject, value);
        }
        #endregion //BindValue

        #region ShouldBindToNextLevel

        /// <summary>
        /// Called to when the object is initially bound to check to see if 
        /// we should traverse this element to the next level.
        /// </summary>
        /// <param name="webObject"></param>
        /// <returns></returns>
        protected override bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, System.Web.UI.IHierarchyData hierarchyData)
        {
            // We should always bind to the next level since we don't care if the child items are enabled
            // for binding since we will only be binding to the same data source.
            return true;
        }
        #endregion //ShouldBindToNextLevel        
        #endregion //Base Class Overrides
    }
}
