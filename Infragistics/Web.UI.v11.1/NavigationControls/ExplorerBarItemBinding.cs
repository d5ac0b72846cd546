/*
 * Exposes the data-binding field names for explorer bar items as designer properties, forwarding
 * every get and set to one DataTreeNodeBinding held inside. Each property reaches that object
 * through the guarded DataTreeNodeBinding property, so all settings live in one place and nothing
 * is copied into this class. The two explicit conversions share that same inner object with code
 * that works with node bindings, making both types views over one set of settings.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Infragistics.Web.UI.Framework.Data;
namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Field mapping for items bound from a data source; every property stores its value in one
    /// inner DataTreeNodeBinding rather than in this object.
    /// </summary>
    public class ExplorerBarItemBinding : Framework.Data.DataBinding
    {
        /// <summary>
        /// The only state this class holds. It can be null after a cast from a null node binding,
        /// so code should reach it through the DataTreeNodeBinding property rather than reading the
        /// field directly.
        /// </summary>
        private DataTreeNodeBinding _binding;

        public ExplorerBarItemBinding()
        {
            // Creating the binding here gives a new instance its storage at once; the conversion
            // from a node binding replaces it straight after construction.
            _binding = new DataTreeNodeBinding();
        }
        /// <summary>
        /// Recreates the inner binding if it was cleared, so the property getters and setters never
        /// dereference null.
        /// </summary>
        private DataTreeNodeBinding DataTreeNodeBinding
        {
            get
            {
                if (_binding == null)
                    _binding = new DataTreeNodeBinding();

                return _binding;
            }
        }

        /// <summary>
        /// DefaultValue only tells the designer which value to skip when serializing and what to
        /// reset to; it does not set anything, as the actual value always comes from the inner
        /// binding.
        /// </summary>
        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_NavigateUrlFields")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string NavigateUrlField
        {
            // The property name is singular while the inner member is NavigateUrlFields; the
            // string passes through unchanged in both directions.
            get { return DataTreeNodeBinding.NavigateUrlFields; }
            set { DataTreeNodeBinding.NavigateUrlFields = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TargetField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string TargetField
        {
            get { return DataTreeNodeBinding.TargetField; }
            set { DataTreeNodeBinding.TargetField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TextField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string TextField
        {
            get { return DataTreeNodeBinding.TextField; }
            set { DataTreeNodeBinding.TextField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_TextFormatString")]
        public string TextFormatString
        {
            // No schema converter here because the value is a format pattern applied to text, not
            // the name of a field.
            get { return DataTreeNodeBinding.TextFormatString; }
            set { DataTreeNodeBinding.TextFormatString = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_ToolTipField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ToolTipField
        {
            get { return this.DataTreeNodeBinding.ToolTipField; }
            set { DataTreeNodeBinding.ToolTipField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("WebBinding_KeyField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public override string KeyField
        {
            // Overrides the base DataBinding member, so code that reads the key through the base
            // type also gets the value stored in the inner binding.
            get { return this.DataTreeNodeBinding.KeyField; }
            set { DataTreeNodeBinding.KeyField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_WEB_NIB_ImageUrlField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ImageUrlField
        {
            get { return this.DataTreeNodeBinding.ImageUrlField; }
            set { DataTreeNodeBinding.ImageUrlField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("WebBinding_DataMember")]
        public override string DataMember
        {
            // Also an override, so DataMember set through the base type lands in the inner binding
            // as well.
            get { return this.DataTreeNodeBinding.DataMember; }
            set { DataTreeNodeBinding.DataMember = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_NavigateUrlFormatString")]
        public string NavigateUrlFormatString
        {
            get { return DataTreeNodeBinding.NavigateUrlFormatString; }
            // Like TextFormatString, this holds a pattern rather than a field name, so it has no
            // schema converter.
            set { DataTreeNodeBinding.NavigateUrlFormatString = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_ValueField")]
        [TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string ValueField
        {
            get { return DataTreeNodeBinding.ValueField; }
            set { DataTreeNodeBinding.ValueField = value; }
        }

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_NIB_P_DefaultText")]
        public string DefaultText
        {
            // A literal text value, not a field name, which is why it has no schema converter.
            get { return DataTreeNodeBinding.DefaultText; }
            set { DataTreeNodeBinding.DefaultText = value; }
        }

        /// <summary>
        /// Wraps the given node binding instead of copying it, so later edits through either object
        /// show in both. The binding made by the constructor is dropped, and a null argument is
        /// replaced with a new binding on the next property access.
        /// </summary>
        public static explicit operator ExplorerBarItemBinding(DataTreeNodeBinding nodeBinding)
        {
            // The initializer writes the field directly and skips the guarded property, so a null
            // argument is stored as null here.
            return new ExplorerBarItemBinding() { _binding = nodeBinding };
        }

        /// <summary>
        /// Returns the inner instance itself, not a copy, so changes made to the result also change
        /// this binding. A null binding throws NullReferenceException.
        /// </summary>
        public static explicit operator DataTreeNodeBinding(ExplorerBarItemBinding binding)
        {
            // Going through the property rather than the field means a wrapper holding null
            // returns a fresh binding, which then stays attached to this wrapper, instead of
            // returning null.
            return binding.DataTreeNodeBinding;
        }
    }
}
