/*
 * Server-side helper that prepares a WebProgressBar for its client script. The constructor builds
 * six token entries, each pairing a localized name in braces with a positional placeholder from
 * "{0}" to "{5}". SaveClientProperties sends those tokens as JSON, together with the bar's height
 * and width, before the base properties are written. The remaining overrides name the client type
 * and register the scripts it needs. They also declare the style roles and the stylesheet that
 * ProgressBarRenderer resolves through StyleBot.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Collections.Specialized;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using System.Drawing.Design;
using System.Web.Script.Serialization;

namespace Infragistics.Web.UI.DisplayControls
{

    public class ProgressBarBot : RunBot
    {
        WebProgressBar _progressBar;
        static JavaScriptSerializer _jsSerializer;

        /// <summary>
        /// Index i holds a "key" of "{" plus a localized name plus "}", and a "value" of "{i}". The
        /// array order is therefore the placeholder order. Serialized, the array looks like
        /// [{"key":"{...}","value":"{0}"}, ...].
        /// </summary>
        private ListDictionary[] _tokens = new ListDictionary[6];

        public ProgressBarBot( IControlMain iControlMain )
            : base( iControlMain )
        {
            // The cast gives null when the owner is not a WebProgressBar. SaveClientProperties
            // reads Height and Width through this field.
            _progressBar = iControlMain as WebProgressBar;

            _tokens[0] = new ListDictionary();
            // Each key wraps the resource string in braces. Swapping two blocks would pair a name
            // with the wrong placeholder number.
            _tokens[0].Add("key", "{" + SR.GetString( "LD_ProgressValue" ) + "}");
            _tokens[0].Add("value", "{0}");

            _tokens[1] = new ListDictionary();
            _tokens[1].Add("key", "{" + SR.GetString( "LD_PercentProgress" ) + "}");
            _tokens[1].Add("value", "{1}");

            _tokens[2] = new ListDictionary();
            _tokens[2].Add("key", "{" + SR.GetString( "LD_RemainingProgress" ) + "}");
            _tokens[2].Add("value", "{2}");

            _tokens[3] = new ListDictionary();
            _tokens[3].Add("key", "{" + SR.GetString( "LD_PercentageRemaining" ) + "}");
            _tokens[3].Add("value", "{3}");

            _tokens[4] = new ListDictionary();
            _tokens[4].Add("key", "{" + SR.GetString( "LD_Min" ) + "}");
            _tokens[4].Add("value", "{4}");

            _tokens[5] = new ListDictionary();
            _tokens[5].Add("key", "{" + SR.GetString( "LD_Max" ) + "}");
            _tokens[5].Add("value", "{5}");
        }


        /// <summary>
        /// The serializer is created on first use and then shared by every instance, because the
        /// backing field is static.
        /// </summary>
        internal static JavaScriptSerializer JavaScriptSerializer
        {
            get
            {
                if (_jsSerializer == null)
                {
                    _jsSerializer = new JavaScriptSerializer();
                }
                return _jsSerializer;
            }
        }
       
        protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);
            // The client behavior is registered under the control's ID rather than its ClientID.
            descriptor.Name = Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebProgressBar";
        }

        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            ScriptReference sr = new ScriptReference();
            // The shared animation script comes from the assembly that holds RunBot, and is added
            // before the progress bar script.
            sr.Assembly = typeof(RunBot).Assembly.FullName;
            sr.Name = "Infragistics.Web.UI.SharedScripts.igAnimation.js";

            scriptReferences.Add(sr);

            sr = new ScriptReference();
            sr.Assembly = typeof(WebProgressBar).Assembly.FullName;
            // FrameworkAssemblyRef.IsDebug chooses between two embedded resource names for the
            // same script.
            sr.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.DisplayControls.WebProgressBar.js.igProgressBar.js"
                : "Infragistics.Web.UI.DisplayControls.WebProgressBar.js_obf.igProgressBar.js";
            scriptReferences.Add(sr);
        }


        protected override void SaveClientProperties()
        {
            // Unit.ToString gives strings such as "30px". An unset Unit gives an empty string.
            WriteClientOnlyProperty("pbh", _progressBar.Height.ToString());
            WriteClientOnlyProperty("pbw", _progressBar.Width.ToString());

            //data tokens
            WriteClientOnlyProperty("pbt", JavaScriptSerializer.Serialize(_tokens));
            
            // The base call runs after the progress bar properties have been written.
            base.SaveClientProperties();
        }

        protected override int PropCount
        {
            get
            {
                return 16;
            }
        }

        #region IStyleable Members

        protected override AppStyleInfo AppStyleInfo()
        {
            // These role names match the ProgressBarRoles members that ProgressBarRenderer casts
            // to int and passes to StyleBot.
            RoleInfo[] roles ={
					new RoleInfo("Control", 0, null, 0),
					new RoleInfo("Container", -1, null, 0),
					new RoleInfo("InnerDiv", -1, null, 0),
                    new RoleInfo("BaseLabel", -1, null, 0),
                    new RoleInfo("ForegroundLabel", -1, null, 0),
                    new RoleInfo("BackgroundLabel", -1, null, 0),
                    new RoleInfo("Fill_Horiz", -1, null, 0),
                    new RoleInfo("Fill_Vert", -1, null, 0),
                    new RoleInfo("Background_Horiz", -1, null, 0),
                    new RoleInfo("Background_Vert", -1, null, 0)
			    };

            // The style set is named "WebProgressBar", with its stylesheet file and the class
            // prefix "igpb_".
            return new AppStyleInfo("WebProgressBar", "ig_progressbar.css", "igpb_", roles);
        }
        

        #endregion

    }

}
