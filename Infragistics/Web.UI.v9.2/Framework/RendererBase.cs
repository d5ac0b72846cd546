/*
 * Base renderer that holds the RunBot, StyleBot and WebControl it works with, and exposes them
 * along with page and ID shortcuts. Design mode is detected by the absence of a current
 * HttpContext. The default RenderContents writes the hidden client state input, which derived
 * renderers get by calling the base first. The remaining helpers queue a WebControl's standard
 * properties, styles and attributes onto the writer's next tag, or pass x-attributes on to RunBot.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Globalization;
using System.ComponentModel;
using System.CodeDom;

namespace Infragistics.Web.UI.Framework
{
    public class RendererBase
    {

        #region attribute constants

        // Do not compile in obfuscated mode.  If strings must be shorter, then they should be defined in one
        // place so that is it clear to anyone maintaining the code that the same short string is being used
        // both client-side and server-side.
        public const string ClientAttributeAddress = "adr";

        public const string ClientAttributeObject = "obj";

        /// <summary>
        /// ProgressBarRenderer uses this marker with values such as "fill" and "f_label" on its
        /// inner elements.
        /// </summary>
        public const string ClientAttributeMarker = "mkr";

        public const string ClientAttributeNoWalk = "nw";

        public const string ClientAttributeMain = "CtlMain";
        public const string ClientValueForLayoutAttributeMain = "layout";

        /// <summary>
        /// The hidden input's id and name are the control's ClientID plus this suffix, for example
        /// "pb1_clientState".
        /// </summary>
        public const string ClientStateIDSuffix = "_clientState";


        public const string quotes = "\"";
        public const string space = " ";
        public const string comma = ",";
        public const string dash = "-";
        public const string semicolon = ";";
        public const string colon = ":";
        public const string forwardSlash = "/";
        public const string period = ".";

        #endregion

        /// <summary>
        /// These fields are internal and have no setters in this class. The accessors below read
        /// them directly, and Page, ClientID and UniqueID dereference _control.
        /// </summary>
        internal RunBot _runBot;
        internal StyleBot _styleBot;

        internal WebControl _control;

        public RendererBase()
        {
        }

        protected RunBot RunBot
        {
            get
            {
                return _runBot;
            }
        }

        protected StyleBot StyleBot
        {
            get
            {
                return _styleBot;
            }
        }

        protected System.Web.UI.WebControls.WebControl Control
        {
            get
            {
                return _control;
            }
        }

        public Page Page
        {
            get
            {
                return _control.Page;
            }
        }

        public string ClientID
        {
            get
            {
                return _control.ClientID;
            }
        }

        public string UniqueID
        {
            get
            {
                return _control.UniqueID;
            }
        }

        public bool DesignMode
        {
            get
            {
                // This is true whenever no request is being processed, for example when a designer
                // renders the control.
                return System.Web.HttpContext.Current == null;
            }
        }

        protected internal virtual void RenderContents( HtmlTextWriter writer )
        {
            RenderClientStateField(writer);
        }


        protected void RenderClientStateField( HtmlTextWriter writer )
        {
            // No client state input is written in design mode.
            if ( DesignMode )
                return;

            // The id and the name are both set to the same string. In a form post, the field's
            // value comes back under that name.
            writer.AddAttribute( HtmlTextWriterAttribute.Type, "hidden" );
            String stateID = _control.ClientID + ClientStateIDSuffix;
            writer.AddAttribute( HtmlTextWriterAttribute.Id, stateID );
            writer.AddAttribute( HtmlTextWriterAttribute.Name, stateID );
            writer.RenderBeginTag( HtmlTextWriterTag.Input );
            writer.RenderEndTag();
        }

        protected void NewLine( HtmlTextWriter writer )
        {
        }

        protected void AddXAttribute( HtmlTextWriter writer, string attributes )
        {
            // The single-argument overload passes a null value to RunBot.
            AddXAttribute( writer, attributes, null );
        }

        protected void AddXAttribute( HtmlTextWriter writer, string attribute, string value )
        {
            this.RunBot.AddXAttribute( writer, attribute, value );
        }

        protected void AddXAttributeToClassName( HtmlTextWriter writer, string className, string attribute, string val )
        {
            this.RunBot.AddXAttributeToClassName( writer, className, attribute, val );
        }

        /// <summary>
        /// All three helpers only queue attributes, so they must be called before the
        /// RenderBeginTag of the element they belong to.
        /// </summary>
        protected virtual void AddAttributesToRender( HtmlTextWriter writer )
        {
            AddStandardPropertiesToRender( writer );
            AddStyleAttributeToRender( writer );
            AddStandardAttributesToRender( writer );
        }

        protected virtual void AddStandardPropertiesToRender( HtmlTextWriter writer )
        {
            // The id is written only when ID is set, and it is the ClientID rather than the ID
            // itself.
            if ( Control.ID != null )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Id, Control.ClientID );
            }

            String accessKey = Control.AccessKey;
            if ( accessKey.Length > 0 )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Accesskey, accessKey );
            }

            if ( !Control.Enabled )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Disabled, "disabled" );
            }

#pragma warning disable 0612 // Obsolete

            int tabIndex = Control.TabIndex;
            // A tab index of 0 is left out, and other values are formatted with the invariant
            // culture.
            if ( tabIndex != 0 )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Tabindex, tabIndex.ToString( NumberFormatInfo.InvariantInfo ) );
            }

#pragma warning restore 0612

            string toolTip = Control.ToolTip;
            if ( toolTip.Length > 0 )
            {
                writer.AddAttribute( HtmlTextWriterAttribute.Title, toolTip );
            }
        }

        protected virtual void AddStyleAttributeToRender( HtmlTextWriter writer )
        {
            // Checking ControlStyleCreated first avoids reading ControlStyle, because WebControl
            // creates the style object on first access.
            if ( Control.ControlStyleCreated && !Control.ControlStyle.IsEmpty )
            {
                Control.ControlStyle.AddAttributesToRender( writer, Control );
            }

            // Inline CSS entries from the control's Attributes are copied one by one as style
            // attributes.
            CssStyleCollection styles = Control.Attributes.CssStyle;
            foreach ( string key in styles.Keys )
            {
                writer.AddStyleAttribute( key, styles[key] );
            }
        }

        protected virtual void AddStandardAttributesToRender( HtmlTextWriter writer )
        {
            AddStandardAttributesToRender( writer, Control.Attributes );
        }

        protected virtual void AddStandardAttributesToRender( HtmlTextWriter writer, System.Web.UI.AttributeCollection attrs )
        {
            foreach ( string key in attrs.Keys )
            {
                // The comparison is case-insensitive, so "Style" or "class" are skipped too. Style
                // entries are written instead by AddStyleAttributeToRender.
                string upperCaseKey = key.ToUpper( CultureInfo.InvariantCulture );
                //Style and Class attributes should not be copied because it has no meaning
                //in scope of igControls
                if ( "STYLE" != upperCaseKey && "CLASS" != upperCaseKey )
                {
                    writer.AddAttribute( key, attrs[key] );
                }
            }
        }
    }
}
