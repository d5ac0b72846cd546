/*
 * Wires the application's lifecycle events: each request has its culture set, is checked for login
 * and for a demo time or license in AcquireRequestState, and has its stored database connection
 * disposed at EndRequest. Unhandled errors are logged, cached under a fresh ID and sent to an
 * error page, or to the demo-expired page when a demo exception was thrown. When a session ends,
 * the user is logged off and removed from the application-wide list of logged-on users.
 */
using System;
using System.Web;
using System.Web.Configuration;
using CS_Utility_Lib;
using serverlib;
using serverlib.Users.Roles;
using System.Configuration;
using System.IO;
using serverlib.License;

namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            Application["Telerik.Web.UI.Key"] = @"Contoso Kiosk Group LLC";
        }

        void Application_End(object sender, EventArgs e)
        {
        }

        void Application_Error(object sender, EventArgs e)
        {


            try
            {
                // Only one level of InnerException is unwrapped, so the logged and cached
                // exception is the wrapped one when there is one.
                Exception me = Server.GetLastError();
                if (me.InnerException != null)
                    me = me.InnerException;

                GlobalProperties.LogEvent("An unhandled exception occurred in the DormeRo Server Console.\r\nDetails:\r\n" +
                      me.ToString(), System.Diagnostics.EventLogEntryType.Error);

                if (me is DemoTimeExpiredException || me is DemoTimeException)
                {
                    if (Response != null)
                    {
                        Server.ClearError();
                        // Redirect with endResponse true ends the request by raising
                        // ThreadAbortException, which the empty outer catch absorbs.
                        Response.Redirect("~/demoexpired.aspx", true);
                        return;
                    }
                }


                Guid errorID = Guid.NewGuid();
                if (Context != null && Context.Cache != null)
                {
                    // The exception is kept under "errorid::" plus the GUID with a five-minute
                    // sliding expiry, so a later request carrying the encoded ID can look it up
                    // while it is still in use.
                    Context.Cache.Insert("errorid::" + errorID, me, null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                    TimeSpan.FromMinutes(5), System.Web.Caching.CacheItemPriority.NotRemovable, null);
                }

                try
                {
                    CustomErrorsSection customSection = System.Configuration.ConfigurationManager.GetSection("system.web/customErrors") as CustomErrorsSection;
                    // With customErrors Off the error is left uncleared so ASP.NET shows its own
                    // error page; if the section is missing, the NullReferenceException is
                    // swallowed and the redirect below still happens.
                    if (customSection.Mode == System.Web.Configuration.CustomErrorsMode.Off)
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                }

                Server.ClearError();

                Response.Redirect("~/error.aspx?err=" + Utils.EncodeGuid(errorID), true);
            }
            catch (Exception)
            {

            }

        }

        void Session_Start(object sender, EventArgs e)
        {
            if (Session == null)
                return;

            // Storing a value in the session keeps its SessionID stable across requests, and
            // Session_End matches logged-on users by that ID.
            Session["SessionID"] = Session.SessionID;
        }
        void Application_BeginRequest(object sender, EventArgs e)
        {
            // Worker threads are pooled, so the culture is set again on every request rather than
            // once.
            System.Threading.Thread.CurrentThread.CurrentCulture = GlobalProperties.cBrowserCulture;
        }
        void Application_EndRequest(object sender, EventArgs e)
        {
            // The request's own connection (GlobalProperties.cDBConn) is closed with the request;
            // Mono does not reclaim a connection that is only dropped.
            IDisposable conn = Context.Items["GlobalProperties_cDBConn"] as IDisposable;
            if (conn != null)
                conn.Dispose();
        }
        void Application_AcquireRequestState(object sender, EventArgs e)
        {

            // Example: ApplicationPath "/App" and Path "/App/Login.aspx" give "/login.aspx"; with
            // ApplicationPath "/" the leading slash is stripped and then put back by the next
            // check.
            String lPath = Request.Path.ToLower();
            String lBasePath = Request.ApplicationPath.ToLower();

            if (lPath.StartsWith(lBasePath))
                lPath = lPath.Substring(lBasePath.Length);

            if (!lPath.StartsWith("/"))
                lPath = "/" + lPath;

            // Resource handlers, the login page and the error page skip the login and license
            // checks, so they can still be served to users who are not logged in.
            if (lPath.EndsWith(".axd", StringComparison.InvariantCultureIgnoreCase))
                return;

            if (String.Compare(lPath, "/login.aspx", true) == 0)
                return;

            if (String.Compare(lPath, "/error.aspx", true) == 0)
                return;

            if (GlobalProperties.cUsertoken == null)
            {
         
                if (Security.AuthRequired(lPath))
                {
                    // A key from the request header is tried first; if there is none, the
                    // "debug_auto_login" ini value is used instead.
                    string invoke_key = Request.Headers["DORMERO_SERVER_API_KEY"];

                    if (String.IsNullOrEmpty(invoke_key))
                        invoke_key = serverlib.Configuration.SysConfig.GetIniString("", "debug_auto_login", "");


                    if (!String.IsNullOrEmpty(invoke_key))
                    {
                        AuthResult result = Security.AuthenticateUser(invoke_key, GlobalProperties.cDBConn);
                        if (result != null)
                        {
                            GlobalProperties.cAuthResult = result;
                            // The site falls back to the user's default site when the auth result
                            // carries no site ID; project and kiosk IDs are set only when present.
                            GlobalProperties.cSiteID = result.GetAdditionalDataItem(AuthResultDataItems.SiteId) == null ? result.UserToken.DefaultSiteID : (int)result.GetAdditionalDataItem(AuthResultDataItems.SiteId);

                            if (result.GetAdditionalDataItem(AuthResultDataItems.ProjectId) != null)
                                GlobalProperties.cProjectID = (int)result.GetAdditionalDataItem(AuthResultDataItems.ProjectId);

                            if (result.GetAdditionalDataItem(AuthResultDataItems.KioskId) != null)
                                GlobalProperties.cKioskID = (int)result.GetAdditionalDataItem(AuthResultDataItems.KioskId);

                            if (!lPath.EndsWith(".ashx", StringComparison.InvariantCultureIgnoreCase) &&
                                !lPath.EndsWith(".asmx", StringComparison.InvariantCultureIgnoreCase) &&
                                !lPath.EndsWith(".axd", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Browser pages go to the landing page once logged in, while
                                // handler and service calls carry on and are served under the new
                                // identity.
                                Response.Redirect(GlobalProperties.GetLandingPage());
                            }

                            return;
                        }
                    }

                    // Paths under /m/ use their own login page.
                    Response.Redirect(lPath.StartsWith("/m/") ? "~/m/login.aspx" : "~/login.aspx", true);
                }
            }

            if (String.Compare(lPath, "/demoexpired.aspx", true) != 0)
            {
                // This check also runs for logged-in users and for pages that need no login; the
                // exception it throws is turned into a redirect to demoexpired.aspx by
                // Application_Error.
                if (!Globals.HasDemoTimeOrLicense())
                {
                    throw new DemoTimeExpiredException();
                }

            }
        }

        void Session_End(object sender, EventArgs e)
        {
            serverlib.Users.Roles.AuthResult lAuthResult = Session["cAuthResult"] as serverlib.Users.Roles.AuthResult;



            if (lAuthResult != null && lAuthResult.UserToken!=null)
                Security.DoUserLogoff(this, lAuthResult.UserToken);



            if (Application["LoggedOnUsers"] == null)
                return;


            // The exact-type check rejects a subclass of ConsoleUserCollection, so such an entry
            // is left untouched.
            if (Application["LoggedOnUsers"].GetType() != typeof(ConsoleUserCollection))
                return;

            // Walking backwards lets RemoveAt drop every entry with this session's ID without
            // skipping the item that shifts into the removed slot.
            for (int lLoop = ((ConsoleUserCollection)Application["LoggedOnUsers"]).Count - 1; lLoop >= 0; lLoop--)
            {
                if (((ConsoleUserCollection)Application["LoggedOnUsers"])[lLoop].SessionID != Session.SessionID)
                    continue;

                ((ConsoleUserCollection)Application["LoggedOnUsers"]).RemoveAt(lLoop);
            }
        }
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)Context.Profile;
            }
        }
    }
}
