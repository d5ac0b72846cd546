/*
 * Holds a caption's text and visibility as UIObject state values and sends them to the client.
 * Text lives in value slot 1 and Visible in the Visible client UI flag. SaveClientProperties
 * writes a hidden state explicitly before base serializes, and ToString gives the designer either
 * an empty string or a localized marker.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
    public class DropDownCaptionArea : UIObject
    {
        [LocalizedDescription("LD_P_CaptionAreaText")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public String Text
        {
            get
            {
                return GetValue(1, "") as String;
			}
			set 
			{
				SetValue(1, value);
			}
		}
		
		[LocalizedDescription("LD_P_CaptionAreaVisible")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public Boolean Visible
		{
			get
			{  
				return GetValue(ClientUIFlags.Visible, true, ClientUIFlagType.DefaultableBoolean);
			}
			set
			{   
				// Stores an explicit True or False rather than clearing the flag, so the default
				// of true is replaced either way.
				if(value)
					SetValue(ClientUIFlags.Visible, DefaultableBoolean.True);
				else
					SetValue(ClientUIFlags.Visible, DefaultableBoolean.False);
			}
		}

        protected override void SaveClientProperties()
        {
            if (this.Visible == false)
                this.SetValue(ClientUIFlags.Visible, DefaultableBoolean.False);

            base.SaveClientProperties();
        }

        #region PropCount
        protected override Int32 PropCount
        {
            get
            {
                return 2;
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// Returns the string that represent the object in the design panel
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Empty only when the caption is hidden and has no text. A hidden caption with text
            // "Hi", or a visible one with no text, still shows the LD_HasData string.
            if (this.Visible == false && this.Text.Length == 0)
                return String.Empty;

            return SR.GetString("LD_HasData");
        }
        #endregion
    }
}
