// Lets the App_Browsers/*.browser files reach the pages under Mono: Mono's default capabilities
// provider copies only the capability values and drops the control adapters the files map.
using System.Web;
using System.Web.Configuration;

[assembly: PreApplicationStartMethod(typeof(BRIRONO.DormeRoServer.AppBrowsersCapabilitiesProvider), "Register")]

namespace BRIRONO.DormeRoServer
{
    /// <summary>
    /// Hands each request the capabilities built from the browser files as they are, adapters
    /// included, so App_Browsers/ViewStateAdapter.browser puts LORNETIXViewStateAdapter on every page.
    /// </summary>
    public class AppBrowsersCapabilitiesProvider : HttpCapabilitiesProvider
    {
        public static void Register()
        {
            HttpCapabilitiesBase.BrowserCapabilitiesProvider = new AppBrowsersCapabilitiesProvider();
        }

        public override HttpBrowserCapabilities GetBrowserCapabilities(HttpRequest request)
        {
            return (HttpBrowserCapabilities)HttpCapabilitiesBase.GetConfigCapabilities(null, request);
        }
    }
}
