/*
 * Holds a resource key as a member's description and swaps it for the text that SR looks up for
 * that key, the first time the description is read.
 */
namespace Infragistics.WebUI.UltraWebNavigator
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited = true)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string description) : 
                base(description)
        {
        }
        
        #region Properties
        public override string Description 
        {
            get 
            {
                // The first read overwrites DescriptionValue with the looked-up text. Later reads
                // return the stored text without another lookup. The flag is set before the
                // lookup, so a lookup that throws is not retried.
                if (!loaded) 
                {
                    loaded = true;
                    this.DescriptionValue = SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
        #endregion Properties
        
        #region Data
        private bool loaded;
        #endregion Data
    }
}
