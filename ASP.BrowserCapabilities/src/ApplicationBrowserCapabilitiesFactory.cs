namespace ASP {
    
    
    /// <summary>
    /// Replaces the default browser capabilities factory so that every request, whatever browser
    /// sent it, gets the same adapter mapping below.
    /// </summary>
    public class ApplicationBrowserCapabilitiesFactory : System.Web.Configuration.BrowserCapabilitiesFactory {
        
        public override void ConfigureCustomCapabilities(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
        }
        
        /// <summary>
        /// Skips the base browser matching entirely, so no per-browser definitions apply.
        /// </summary>
        protected override void DefaultProcessBrowsers(bool ignoreApplicationBrowsers, System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            this.DefaultrefbrowseridAProcess(headers, browserCaps);
        }

        private bool DefaultrefbrowseridAProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            System.Collections.IDictionary dictionary = browserCaps.Capabilities;
            // The key must match the assembly-qualified name of Page exactly, including version
            // and token, or the adapter is never looked up.
            browserCaps.Adapters["System.Web.UI.Page, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "BRIRONO.DormeRoServer.LORNETIXViewStateAdapter";
            return true;
        }
        
        protected override void PopulateMatchedHeaders(System.Collections.IDictionary dictionary) {
            base.PopulateMatchedHeaders(dictionary);
        }
    }
}
