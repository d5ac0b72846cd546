/*
 * Default appearance and navigation values for the items of a WebDataMenu: CSS classes for the
 * normal, hover and selected states, an image URL and tooltip, a target, a navigate URL, and an
 * item template. The strings sit in ObjectBase slots keyed by Prop index, each with an
 * empty-string fallback. The template is kept in a plain field instead. IsEmpty tests the seven
 * strings, and ToString uses it for the designer's display. ResolvedNavigateUrl turns an
 * application-relative path into an absolute one.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Settings applied to the items displayed inside <see cref="WebDataMenu"/>. 
    /// </summary>
    public class DataMenuItemSettings : ObjectBase
    {
        #region Members

        /// <summary>
        /// Kept outside the property slots, so IsEmpty does not consider it.
        /// </summary>
        private ITemplate _template = null;
        #endregion //Members

        #region CssClass

        [LocalizedDescription("LD_DM_IS_CssClass"),
		LocalizedCategory("LC_Appearance")]
        [NotifyParentProperty(true),
        DefaultValue("")]
        public string CssClass
        {
            get { return (string)this.GetValue((int)Prop.CssClass, string.Empty); }
            set { this.SetValue((int)Prop.CssClass, value); }
        }
        #endregion //CssClass

        #region HoverCssClass

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_HoverCssClass")]
        [NotifyParentProperty(true),
        DefaultValue("")]        
        public string HoverCssClass
        {
            get { return (string)this.GetValue((int)Prop.HoverCssClass, string.Empty); }
            set { this.SetValue((int)Prop.HoverCssClass, value); }
        }
        #endregion //HoverCssClass

        #region ImageUrl

        /// <summary>
        /// Gives the property the designer's URL picker.
        /// </summary>
        [Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_ImageUrl")]
        [NotifyParentProperty(true),
        DefaultValue("")]      
        public string ImageUrl
        {
            get 
            {

                string url = (string)this.GetValue((int)Prop.ImageUrl, string.Empty); 

                return url; 
            }

            set { this.SetValue((int)Prop.ImageUrl, value); }
        }
        #endregion //ImageUrl
                        
        #region ImageToolTip

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_ImageToolTip")]
        [NotifyParentProperty(true),
        DefaultValue("")]
        public string ImageToolTip
        {
            get { return (string)this.GetValue((int)Prop.ImageToolTip, string.Empty); }
            set { this.SetValue((int)Prop.ImageToolTip, value); }
        }
        #endregion //ImageToolTip

        #region Target

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_Target"),
		NotifyParentProperty(true),
        DefaultValue("")]
        public string Target
        {
            get { return (string)this.GetValue((int)Prop.Target, string.Empty); }
            set { this.SetValue((int)Prop.Target, value); }
        }
        #endregion //Target

        #region NavigateUrl

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_NavigateUrl"),
        NotifyParentProperty(true),
        DefaultValue("")]
        public string NavigateUrl
        {
            get { return (string)this.GetValue((int)Prop.NavigateUrl, string.Empty); }
            set { this.SetValue((int)Prop.NavigateUrl, value); }
        }
        #endregion //NavigateUrl

        #region ResolvedNavigateUrl

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal string ResolvedNavigateUrl
        {
            get
            {
                // Only a value that starts with "~/" after trimming is resolved. In an application
                // rooted at "/app", "~/a/b.aspx" becomes "/app/a/b.aspx". Relative and absolute
                // paths, and a "~/" appearing later in the string, are returned unchanged.
                if (this.NavigateUrl != null && this.NavigateUrl.Trim().IndexOf("~/") == 0)
                    return System.Web.VirtualPathUtility.ToAbsolute(this.NavigateUrl);
                else
                    return this.NavigateUrl;
            }
        }
        #endregion // ResolvedNavigateUrl

        #region SelectedCssClass

        [LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DM_IS_SelectedCssClass")]
        [NotifyParentProperty(true),
        DefaultValue("")]
        public string SelectedCssClass
        {
            get { return (string)this.GetValue((int)Prop.SelectedCssClass, string.Empty); }
            set { this.SetValue((int)Prop.SelectedCssClass, value); }
        }
        #endregion //SelectedCssClass

		#region Template
		[ Browsable( false ) ]
		public ITemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}
		#endregion

		#region Overridden Properties

		#region PropCount

		protected override int PropCount
		{
			// Sized by Prop.TotalCount, the same enum whose indexes the getters use.
			get { return (int)Prop.TotalCount; }
		}
		#endregion //PropCount
		
		#region ToString

		public override string ToString()
		{
			// In the designer this shows nothing for empty settings and a localized marker
			// otherwise.
			if (this.IsEmpty)
				return string.Empty;
			else
				return SR.GetString("LD_HasData");
		}
		#endregion //ToString

		#region IsEmpty

		[Browsable( false )]
		public bool IsEmpty
		{
			get
			{
				// Only the seven strings are tested. Settings that carry just a template still
				// count as empty, and ToString shows nothing for them.
				return this.CssClass == string.Empty
					&& this.HoverCssClass == string.Empty
					&& this.ImageUrl == string.Empty
					&& this.ImageToolTip == string.Empty
					&& this.Target == string.Empty
					&& this.NavigateUrl == string.Empty
					&& this.SelectedCssClass == string.Empty;
			}
		}
		#endregion // IsEmpty
   		#endregion  //Properties

    }
}
