/*
 * Renders a layout pane whose body is either an iframe pointing at ContentUrl or the pane's child
 * controls or template, with a non-breaking space as the fallback. Each property value is read and
 * written through GetValue/SetValue under a short key, and PropCount reports 5. While
 * RenderControl runs, the ID getter returns null. SetAsync has to be called before rendering to
 * take effect; after that, only the iframe or the placeholder can be written.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Util;


namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// The pane is persisted as an inner property of its parent, and its nested markup is not
    /// persisted as child controls.
    /// </summary>
    [PersistChildren( false )]
    [PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
    public class ContentPane : LayoutPane
    {
        /// <summary>
        /// The CssClass property allows to get/set the css class on the content pane
        /// which allows the application to match the look of the content pane with
        /// the application theme.
        /// </summary>
        [LocalizedDescription("LD_P_CssClass")]
        [NotifyParentProperty( true )]
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                // An unset value reads as an empty string, never null.
                return GetValue<string>(CssClassID, string.Empty);
            }
            set
            {
                SetValue(CssClassID, value);
            }
        }
        /// <summary>
        /// CssClass is stored under this key, which has to stay distinct from "FB", "FS" and the
        /// slot 4 used below.
        /// </summary>
        private const string CssClassID = "C";


        /// <summary>
        /// The url to retrieve the Content for this content pane.   This Url must be in the same domain as the host page.
        /// </summary>
        [LocalizedDescription("LD_ContentPane_P_ContentUrl")]
        [DefaultValue("")]
        [NotifyParentProperty( true )]
        public string ContentUrl
        {
            get
            {
                // The value sits in numeric slot 4 rather than under a named key. The empty
                // default sends RenderContents past the iframe branch.
                return GetValue<string>(4, string.Empty);
            }
            set
            {
                SetValue(4, value);
            }
        }

        

        /// <summary>
        /// FrameBorder allows you to set or get the frame Border.
        /// </summary>
        [LocalizedDescription("LD_ContentPane_P_FrameBorder")]
        [DefaultValue(DefaultableBoolean.NotSet)]
        [NotifyParentProperty( true )]
        public DefaultableBoolean FrameBorder
        {
            get
            {
                // With the NotSet default, RenderContents writes no frameborder attribute and the
                // browser's own default applies.
                return GetValue<DefaultableBoolean>(FrameBorderID, DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(FrameBorderID, value);
            }
        }
        private const string FrameBorderID = "FB";


        /// <summary>
        /// FrameScrolling allows you to set or get the frame scrolling.
        /// </summary>
        [LocalizedDescription("LD_ContentPane_P_FrameScrolling")]
        [DefaultValue(DefaultableBoolean.NotSet)]
        [NotifyParentProperty( true )]
        public DefaultableBoolean FrameScrolling
        {
            get
            {
                // With the NotSet default, RenderContents writes no scrolling attribute.
                return GetValue<DefaultableBoolean>(FrameScrollingID, DefaultableBoolean.NotSet);
            }
            set
            {
                SetValue(FrameScrollingID, value);
            }
        }
        private const string FrameScrollingID = "FS";


        /// <summary>
        /// The template that supplies the content of the pane.
        /// </summary>
        [TemplateContainer( typeof( TemplateContainer ) )]
        [DefaultValue( (string)null )]
        [TemplateInstance(TemplateInstance.Single)]
        public override ITemplate Template
        {
            get
            {
                // This override only passes the value through to the base; it exists to attach the
                // template container and single-instance attributes.
                return base.Template;
            }
            set
            {
                base.Template = value;
            }
        }


        #region Hiding Members

        /// <summary>
        /// This and the following overrides only pass through to the base. They hide the members
        /// from the designer and IntelliSense, but values set in code still reach the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable( false )]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override short TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool EnableViewState
        {
            get
            {
                return base.EnableViewState;
            }
            set
            {
                base.EnableViewState = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = value;
            }
        }

        #endregion

        protected override int PropCount
        {
            get
            {
                // The pane declares five property slots to the base class.
                return 5;
            }
        }

        /// <summary>
        /// This flag is true only while RenderControl is executing, and it switches the ID getter
        /// to null.
        /// </summary>
        private bool _renderTime;

        public override string ID
        {
            get
            {
                // While rendering, the ID is hidden so that the render time ID logic does not override it.
                if ( !this._renderTime )
                {
                    return base.ID;
                }

                return null;
            }
            set
            {
                base.ID = value;
            }
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            // The flag is raised before the base render, so every read of ID during rendering sees
            // null. It is cleared as soon as the base render returns.
            this._renderTime = true;
            base.RenderControl(writer);
            this._renderTime = false;
        }

        /// <summary>
        /// SetAsync is the only place in this class that sets this flag, and nothing here resets
        /// it. Once set, children and template are never rendered.
        /// </summary>
        private bool _async;

        /// <summary>
        /// Marks the pane as async, which prevents rendering of its template.
        /// </summary>
        internal void SetAsync( )
        {
            this._async = true;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string contentUrl = this.ContentUrl;
            // A one-character URL is treated as no URL. For example, "a" has length 1, so the pane
            // falls through to the child or template branches, while "a.htm" renders an iframe.
            if( contentUrl.Length > 1 )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Src, contentUrl );
                // Setting width and height to 100% makes the iframe fill the pane.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");

                DefaultableBoolean frameBorder = this.FrameBorder;
                if (frameBorder != DefaultableBoolean.NotSet)
                {
                    // True writes "1" and False writes "0". NotSet was already excluded, so the
                    // attribute is omitted in that case.
                    writer.AddAttribute("frameborder", (frameBorder == DefaultableBoolean.True) ? "1" : "0");
                }

                DefaultableBoolean frameScrolling = this.FrameScrolling;

                if (frameScrolling != DefaultableBoolean.NotSet)
                {
                    // True writes "yes" and False writes "no". NotSet leaves scrolling to the
                    // browser.
                    writer.AddAttribute("scrolling", (frameScrolling == DefaultableBoolean.True) ? "yes" : "no");
                }                    

                // Attributes queued on the writer attach to this tag. The iframe is closed at once
                // with no inner content.
                writer.RenderBeginTag( HtmlTextWriterTag.Iframe );
                writer.RenderEndTag();
            }
            else if ( !this._async && (Template != null || this.HasControls()) )
            {                
                // This branch runs only for a pane that is not async and has either a Template or
                // controls already added.
                base.RenderChildren(writer);
            }
            else if ( !this._async && this.HasTemplate )
            {                
                // This is reached when Template is null and no controls exist, but HasTemplate is
                // still true. The template container renders itself directly.
                this.TemplateContainer.RenderControl(writer);
            }
            else
            {
                // This is the fallback: an async pane without a URL, or a pane with no content at
                // all. The non-breaking space keeps the pane's element from being empty.
                writer.Write( "&nbsp;" );                
            }
        }


        
    }
}
