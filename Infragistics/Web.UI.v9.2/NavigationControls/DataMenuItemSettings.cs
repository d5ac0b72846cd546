using System;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Defines a default set of behaviors and appearance properties for the DataMenu object.
    /// </summary>
    public class DataMenuItemSettings : ObjectBase
    {
        #region Member Variables
        /// <summary>
        /// The template is held in a field, not in the indexed state, so it is not part of view
        /// state.
        /// </summary>
        private ITemplate _template;
        #endregion //

        #region Public Properties
        #region CssClass

         /// <summary>
        /// Returns/sets the name of the default CSS style class name to be applied when no other styles are applied.
        /// </summary>
        /// <remarks>
        ///	This property is used to get or set the name of the default CSS style class to be applied to 
        ///	the DataMenu when no other styles are applied.
        /// <p class="body">See the "Using CSS" topic in the User Guide
        ///	for more information.</p>
        /// </remarks>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_IS_CssClass")]
        public string CssClass
        {
            get
            {
                // Slots 23–30 are used here; all must stay below PropCount (31).
                return GetValue<string>(23, string.Empty);
            }
            set
            {
                SetValue(23, value);
            }
        }
        #endregion //CssClass

        #region HoverCssClass

        /// <summary>
        /// Returns/sets the name of the CSS class to be applied to the default <see cref="HierarchicalItem"/> object's hovered state.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        ///	This property is used to get or set the name of the CSS class to be applied to 
        ///	a <see cref="WebDataMenu"/> item when the cursor is over the element. 
        /// </para>
        /// <p class="body">
        ///	See the User Guide for more information.
        /// </p>
        /// </remarks>
        /// <example>
        ///    <b>ASPX</b>
        ///    <code>    
        ///    &lt;ig:WebDataMenu ...
        ///        &lt;ItemSettings 
        ///            HoverCssClass="HoverCss" /&gt;
        ///    &lt;/ig:WebDataMenu&gt;
        ///    </code>
        ///   
        ///    <b>CSS</b>
        ///    <code>
        ///    .HoverCss 
        ///    {
        ///        font-weight: bold; 
        ///        text-decoration: underline;
        ///    }
        ///    </code>
        /// </example>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IS_HoverCssClass")]
        public string HoverCssClass
        {
            get
            {
                return GetValue<string>(25, string.Empty );
            }
            set
            {
                SetValue(25, value);
            }
        }
        #endregion //HoverCssClass

        #region ImageUrl
        /// <summary>
        /// Container for the ImageUrl of a specific item.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property gets and sets the ImageUrl of a DataMenu item.
        /// </para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IS_ImageUrl")]
        public string ImageUrl
        {
            get
            {
                return GetValue<string>(26, string.Empty);
            }
            set
            {
                SetValue(26, value);
            }
        }


        #endregion //ImageUrl

        #region ImageToolTip
        /// <summary>
        /// Container for a specific DataMenu image tool tip.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property gets and sets the ImageToolTip of a DataMenu item.
        /// </para>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IS_ImageToolTip")]
        public string ImageToolTip
        {
            get
            {
                return GetValue<string>(30, string.Empty);
            }
            set
            {
                SetValue(30, value);
            }
        }
        #endregion //ImageToolTip

        #region Target
        /// <summary>
        /// Container for a specific item target.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property gets adn sets the URL target of a DataMenu item.
        /// </para>
        /// </remarks>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_DM_IS_Target")]
        [NotifyParentProperty(true)]
        public string Target
        {
            get
            {
                return GetValue<string>(27, string.Empty);
            }
            set
            {
                SetValue(27, value);
            }
        }
        #endregion //Target

        #region NavigateUrl
        /// <summary>
        /// Container for a specific item NavigateUrl.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property gets and sets the NavigateUrl of a DataMenu item.
        /// </para>
        /// </remarks>
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_IS_NavigateUrl")]
        [DefaultValue("")]
        public string NavigateUrl
        {
            get
            {
                return GetValue<string>(28, string.Empty);
            }
            set
            {
                SetValue(28, value);
            }
        }
        #endregion //NavigateUrl

        #region ResolvedNavigateUrl
        /// <summary>
        /// Container for a specific item ResolvedNavigateUrl.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property gets the ResolvedNavigateUrl of a DataMenu item.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal string ResolvedNavigateUrl
        {
            get
            {
                // Only app-relative paths starting with "~/" after trimming are resolved. For
                // example, "~/a.aspx" in an application at /app becomes "/app/a.aspx". Other URLs
                // are returned unchanged.
                if (this.NavigateUrl != null && this.NavigateUrl.Trim().IndexOf("~/") == 0)
                {
                    return System.Web.VirtualPathUtility.ToAbsolute(this.NavigateUrl);
                }
                return this.NavigateUrl;
            }
        }
        #endregion //ResolvedNavigateUrl

        #region SelectedCssClass

        /// <summary>
        /// Returns/sets the name of the CSS class to be applied to a selected item.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue("")]
        [LocalizedDescription("LD_DM_IS_SelectedCssClass")]
		[NotifyParentProperty(true)]
        public string SelectedCssClass
        {
            get
            {
                return GetValue<string>(29, string.Empty);
            }
            set
            {
                SetValue(29, value);
            }
        }
        #endregion //SelectedCssClass

        #region Template
        /// <summary>
        /// Returns/sets a custom template used for displaying items in the menu.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property is used to get or set the default ItemTemplate that will be applied
        /// to all items in the WebDataMenu.  To override this value, use the 
        /// <see cref="DataMenuItem.Template" /> property.
        ///	See the "Templating" topic in the User Guide for more information.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        public ITemplate Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
            }
        }

        #endregion //Template
        #endregion //Public Properties

        #region Private Properties
        #region PropCount

        /// <summary>
        /// Returns int value
        /// </summary>
        protected override int PropCount
        { 
            // There are 31 slots, to cover the highest key used, 30.
            get { return 31; } 
        }

        #endregion // PropCount
        #endregion //Private Properties

        #region ToString
        /// <summary>
        /// Returns a string representing this DataMenuItemSettings object
        /// </summary>
        public override string ToString()
        {
            // Shows "Has Data" in the designer's property grid only when some value has been
            // changed.
            if (IsDirty())
                return "Has Data";

            return "";
        }
        #endregion //ToString
    }
}
