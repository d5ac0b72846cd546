/*
 * Marks a member with a property-grid category whose shown text is the SR lookup of the key passed
 * in.
 */
namespace Infragistics.WebUI.UltraWebNavigator
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category) : 
                base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            // SR returns the key itself when no resource matches it.
            return SR.GetString(value);
        }
    }
}
