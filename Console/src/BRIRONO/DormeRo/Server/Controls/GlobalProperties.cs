/*
 * Keeps the web console's per-user state in the ASP.NET session, and adds version checks, an SSL
 * redirect, display helpers and a tree node that renders click handlers. The sign-in result sits
 * in the session; assigning one with a token also records a ConsoleUser in an application-wide
 * list that every session shares. The current site, group trail, project and kiosk are stored
 * under session keys that include the current site id. Their setters look up the owning site and
 * switch cSiteID before they store, so each value lands under the key of its own site. Database
 * access goes through one open connection per request, held in HttpContext.Items by cDBConn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Data.Odbc;

using System.ComponentModel;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.IO.Compression;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Xml.Serialization;
using System.Web.Hosting;
using System.Text.RegularExpressions;

using serverlib;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.Statistics;
using serverlib.Sites;
using serverlib.FailureMgr;
using serverlib.Database;
using serverlib.Kiosks;
using System.Collections.Generic;
using serverlib.Reports;

using System.ComponentModel;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.IO.Compression;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Xml.Serialization;
using System.Web.Hosting;

using System.Web.Security;
using Newtonsoft.Json;
using System.Web.UI.HtmlControls;

/// <summary>
/// Pairs a custom data type with the name of the property it describes.
/// </summary>
internal struct LicenseParameterInfo
{
    public serverlib.CustomData.CustomDataType PropertyType;
    public string PropertyName;
}

public class GlobalProperties
{
    /// <summary>
    /// Numeric values of the "mode" query-string parameter, which cPageMode reads and checks
    /// against this list.
    /// </summary>
    public enum PageModes
    {
        Unknown = 0,
        Site = 1,
        Group = 2,
        Project = 3,
        Kiosk = 4,
        // Modes only database_information.aspx names; it runs no report in them.
        ClientSetup = 5,
        RegisterLORNETIX = 6,
        Registry = 7,
        Registry64 = 8,
    }

    /// <summary>
    /// Values that CheckLibVersions compares against the loaded serverlib and CS Utility Lib
    /// assemblies.
    /// </summary>
    public const string RequiredServerLibVersion = "4.9.6";
    public static readonly int MinServerLibRev = 1222;
    public static readonly int MinCSUtilityLibRev = 101;

    /// <summary>
    /// Runs four checks in turn and throws VersionMismatchException at the first one that fails, so
    /// callers get either no exception or one message naming a single mismatch.
    /// </summary>
    public static void CheckLibVersions()
    {
        // The serverlib version string must match exactly; a higher version fails here just as a
        // lower one does.
        if (Globals.DllVersion!=RequiredServerLibVersion)
        {
            throw new VersionMismatchException("Serverlib version ('" + Globals.DllVersion + "') is not equal to the required version ('" + RequiredServerLibVersion + "').");
        }
        
        if (svn_rev.REVNUM < MinServerLibRev)
        {
            if (svn_rev.REVNUM.ToString() != (MinServerLibRev - 1).ToString() + "M")
            {
                throw new VersionMismatchException("'serverlib.dll' version ('" + svn_rev.REVNUM.ToString() + "') is below the minimum required version ('" + MinServerLibRev.ToString() + "')");
            }
        }

        // Only a lower bound is checked for the utility library, so any revision from 101 upward
        // passes.
        if (CS_Utility_Lib.svn_rev.REVNUM < MinCSUtilityLibRev)
        {
            throw new VersionMismatchException("'CS Utility Lib.dll' version ('" + CS_Utility_Lib.svn_rev.REVNUM.ToString() + "') is below the minimum required version ('" + MinCSUtilityLibRev.ToString() + "')");
        }

        // The assembly version and the data structure version that serverlib reports must agree.
        if (Globals.DllVersion != Globals.DataStructureVersion)
        {
            throw new VersionMismatchException("Serverlib version ('" + Globals.DllVersion + "') is not equal to the data structure version ('" + Globals.DataStructureVersion + "')");
        }
    }

    /// <summary>
    /// When a non-zero numeric port is configured, redirects plain-HTTP requests to HTTPS on that
    /// port; otherwise it does nothing.
    /// </summary>
    public static void CheckSSLStatus()
    {
        // Without a current request there is nothing to redirect, for example outside a page call.
        if ((HttpContext.Current == null)
            || (HttpContext.Current.Request == null))
            return;
        if (HttpContext.Current.Request.IsSecureConnection) // If we're already using SSL don't redirect
            return;

        OdbcConnection _conn = serverlib.Database.UtilityFunctions.GetDBConnection();
        object _ExternalPortRaw = CS_Utility_Lib.Database.Utils.GetDataObject("SELECT description FROM tbl_conf WHERE parameter = 'ssl_redirect_port'", _conn);
        // A missing, null, non-numeric or "0" value in tbl_conf all leave the request on plain
        // HTTP.
        if ((_ExternalPortRaw == null) || (_ExternalPortRaw == DBNull.Value) || (!CS_Utility_Lib.Utils.IsNumeric(Convert.ToString(_ExternalPortRaw))) || (Convert.ToString(_ExternalPortRaw)=="0"))
        {
            // SSL is disabled, so it doesn't matter
            return;
        }

        HttpResponse _response = HttpContext.Current.Response;
        _response.Redirect("https://" + HttpContext.Current.Request.Url.Host + ":" + Convert.ToString(_ExternalPortRaw) + HttpContext.Current.Request.Url.PathAndQuery);
    }

    /// <summary>
    /// Reads "mode" from the query string: "?mode=4" gives Kiosk, while "?mode=9", "?mode=abc" or
    /// no mode give Unknown.
    /// </summary>
    public static PageModes cPageMode
    {
        get
        {
            try
            {
                if ((HttpContext.Current == null) || (HttpContext.Current.Request == null) || (HttpContext.Current.Request.QueryString == null))
                    return PageModes.Unknown;
                if ((HttpContext.Current.Request.QueryString["mode"] == null) || (!CS_Utility_Lib.Utils.IsNumeric(HttpContext.Current.Request.QueryString["mode"])))
                    return PageModes.Unknown;
                if (!Enum.IsDefined(typeof(PageModes), Convert.ToInt32(HttpContext.Current.Request.QueryString["mode"])))
                    return PageModes.Unknown;
                // A numeric string too large for Int32 makes Convert.ToInt32 throw, and the catch
                // below turns that into Unknown as well.
                return (PageModes)Convert.ToInt32(HttpContext.Current.Request.QueryString["mode"]);
            }
            catch
            {
                return PageModes.Unknown;
            }
        }
    }

    public static UserToken cUsertoken
    {
        get
        {
            // Null when nobody is signed in, or when the stored auth result holds no token.
            if ((cAuthResult == null) || (cAuthResult.UserToken == null))
                return null;

            return cAuthResult.UserToken;
        }
        set
        {
            // The mobile sign-in keeps a bare token; null signs the session out.
            cAuthResult = new AuthResult { UserToken = value };
        }
    }

    public static AuthResult cAuthResult
    {
        // Reads the session slot "cAuthResult", and returns null when there is no session or the
        // slot holds something other than an AuthResult.
        get
        {
            if ((HttpContext.Current == null)
                || (HttpContext.Current.Session == null)
                || (HttpContext.Current.Session["cAuthResult"] == null)
                || !(HttpContext.Current.Session["cAuthResult"] is AuthResult))
                return null;

            return HttpContext.Current.Session["cAuthResult"] as AuthResult;
        }
        set
        {
            // Assumes a current HttpContext with a session; unlike the getter, this setter does
            // not check for one.
            HttpContext.Current.Session["cAuthResult"] = value;

            // Each assignment with a token appends a new ConsoleUser stamped with the current
            // time, and the collection's Add keeps duplicates, so repeated assignments in one
            // session add more entries.
            if (value != null && value.UserToken != null)
                LoggedOnUsers.Add(new ConsoleUser(HttpContext.Current.Session.SessionID, value.UserToken, DateTime.Now));
        }
    }

    /// <summary>
    /// Builds the HTML kiosk and unit header for the selected kiosk; names are HTML-encoded and an
    /// empty description shows as "...".
    /// </summary>
    public static string GetKioskHeaderString()
    {
        string kName = null;
        String unitID = null;
        string kDesc = null;

        if (serverlib.Kiosks.UtilityFunctions.GetKioskNameFromID(cSelectedKioskID, ref kName, ref unitID, ref kDesc))
        {
            return "<div class='unitnamekioskname'><span class='kiosklbl'>Kiosk: </span>" + HttpUtility.HtmlEncode(kName) + " | <span class='unitlbl'>Unit: </span>" + HttpUtility.HtmlEncode(unitID)
                + "</div><div class='desccontainer'><span class='desclabel'>Desc.: </span>" + (kDesc.Length > 0 ? HttpUtility.HtmlEncode(kDesc) : "...") + "</div>";
        }
        else
        {
            // Returned when the kiosk lookup fails, for instance when no kiosk is selected and
            // cSelectedKioskID is 0.
            return String.Empty;
        }
    }

    public static string GetLandingPage()
    {
        // Order of choice: a landing page stored with the auth result, then the main page for
        // users allowed the site overview report on the current site, then site management. Throws if
        // nobody is logged on.
        if (cAuthResult.GetAdditionalDataItem(AuthResultDataItems.InitialPage) != null)
            return (string)cAuthResult.GetAdditionalDataItem(AuthResultDataItems.InitialPage);

        if (cAuthResult.UserToken.DoesTokenAllow(RolePerms.ViewSiteOverviewReport, cSiteID, RoleAccessType.Site))
            return "~/main.aspx";

        return "~/sitemgmt.aspx?resettab=true";
    }

    public static ConsoleUser cConsoleUser
    {
        get
        {
            // Null when the slot is empty or holds an object of another type.
            if ((HttpContext.Current.Session["cConsoleUser"] == null) || (HttpContext.Current.Session["cConsoleUser"].GetType() != typeof(ConsoleUser)))
                return null;
            return ((ConsoleUser)HttpContext.Current.Session["cConsoleUser"]);
        }
    }

    public static int cSiteID
    {
        get
        {
            // On first use, seeds the session with the signed-in user's default site, or 0 when
            // nobody is signed in, so later reads return a stable value.
            if ((HttpContext.Current.Session["cSiteID"] == null) || (HttpContext.Current.Session["cSiteID"].GetType() != typeof(int)))
                HttpContext.Current.Session["cSiteID"] = (cUsertoken == null ? 0 : cUsertoken.DefaultSiteID);

            return Convert.ToInt32(HttpContext.Current.Session["cSiteID"]);
        }
        set
        {
            HttpContext.Current.Session["cSiteID"] = value;
        }
    }

    /// <summary>
    /// Holds the path of group ids chosen on the current site; the last element is the current
    /// group, which cGroupID reads.
    /// </summary>
    public static int[] cGroupTrail
    {
        get
        {
            // The session key includes the site id, so every site keeps its own trail and
            // switching sites brings back that site's last trail.
            int[] groupTrail = HttpContext.Current.Session["cGroupTrail_" + cSiteID] as int[];
            if (groupTrail == null)
            {
                // With no stored trail, a one-element trail holding the group that the site maps
                // to is returned, but it is not stored.
                groupTrail = new int[1] { serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(cSiteID) };
            }

            return groupTrail;
        }
        set
        {
            // The first element decides which site owns the trail. For {12, 40} where group 12
            // belongs to site 3 while site 1 is current, cSiteID becomes 3 and the trail is stored
            // as "cGroupTrail_3".
            if (value != null && value.Length > 0)
            {
                int siteId = serverlib.Sites.UtilityFunctions.GetSiteIdFromGroupId(value[0], cDBConn);
                if (siteId != cSiteID)
                {
                    cSiteID = siteId;
                }
            }

            // A null or empty value is stored under the current site without a site lookup; null
            // makes the getter fall back to its default again.
            HttpContext.Current.Session["cGroupTrail_" + cSiteID] = value;
        }
    }

    public static int cGroupID
    {
        get
        {
            int[] trail = cGroupTrail;
            // Covers an empty array stored through the setter; the default one-element trail is
            // then stored, which may also reset cSiteID.
            if (trail == null || trail.Length < 1)
            {
                trail = new int[1] { serverlib.Sites.UtilityFunctions.GetGroupIdFromSiteId(cSiteID) };
                cGroupTrail = trail;
            }

            // The last element is the current group: for the trail {12, 40} this returns 40.
            return trail[trail.Length - 1];
        }
    }

    public static int cProjectID
    {
        get
        {
            // 0 means no project has been chosen on the current site.
            if ((HttpContext.Current.Session["cProjectID_" + cSiteID] == null) || (HttpContext.Current.Session["cProjectID_" + cSiteID].GetType() != typeof(int)))
                return 0;
            return Convert.ToInt32(HttpContext.Current.Session["cProjectID_" + cSiteID]);
        }
        set
        {
            // The site is looked up before the store, so the project is kept under its own site's
            // key and becomes the current site.
            int siteId = serverlib.Sites.UtilityFunctions.GetSiteIdFromProjectId(value, cDBConn);
            if (siteId != cSiteID)
            {
                cSiteID = siteId;
            }

            HttpContext.Current.Session["cProjectID_" + cSiteID] = value;
        }
    }

    /// <summary>
    /// Same value and session slot as cKioskID; either name reads and writes the kiosk stored for
    /// the current site.
    /// </summary>
    public static int cSelectedKioskID
    {
        get
        {
            return GlobalProperties.cKioskID;
        }
        set
        {
            GlobalProperties.cKioskID = value;
        }
    }

    public static int cKioskID
    {
        get
        {
            // 0 means no kiosk has been chosen on the current site.
            if ((HttpContext.Current.Session["cSelectedKioskID_" + cSiteID] == null) || (HttpContext.Current.Session["cSelectedKioskID_" + cSiteID].GetType() != typeof(int)))
                return 0;
            return Convert.ToInt32(HttpContext.Current.Session["cSelectedKioskID_" + cSiteID]);
        }
        set
        {
            // As with projects, the kiosk's site becomes the current site before the id is stored
            // under that site's key.
            int? siteId = serverlib.Sites.UtilityFunctions.GetSiteIdFromKioskId(value, cDBConn);
            if (siteId != cSiteID)
            {
                cSiteID = siteId.Value;
            }

            HttpContext.Current.Session["cSelectedKioskID_" + cSiteID] = value;
        }
    }

    /// <summary>
    /// Creates a connection object only to read its connection string; that connection is not
    /// opened here.
    /// </summary>
    public static string ServlibConnString
    {
        get
        {
            OdbcConnection _conn = serverlib.Database.UtilityFunctions.GetDBConnection();
            return _conn.ConnectionString;
        }
    }

    /// <summary>
    /// Any exception from writing to the event log is swallowed, so a failed log write never breaks
    /// the caller.
    /// </summary>
    public static void LogEvent(string Message, EventLogEntryType EntryType)
    {
        try
        {
            EventLog.WriteEntry("DormeRo Server Console", Message, EntryType);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Registers a browser alert that runs on page load; returns false instead of throwing if
    /// registration fails.
    /// </summary>
    public static bool AddStartupAlert(Page CurrentPage, string Message)
    {
        try
        {
            // A fresh GUID key lets several alerts register on one page without replacing each
            // other. Only single quotes are escaped, so It's becomes alert('It\'s');.
            CurrentPage.ClientScript.RegisterStartupScript(typeof(string), Guid.NewGuid().ToString(), "alert('" + Message.Replace("'", @"\'") + "');", true);

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Lives in Application state, so every session sees and adds to the same list; it is created
    /// on first access.
    /// </summary>
    public static ConsoleUserCollection LoggedOnUsers
    {
        get
        {
            if ((HttpContext.Current.Application["LoggedOnUsers"] == null) || (HttpContext.Current.Application["LoggedOnUsers"].GetType() != typeof(ConsoleUserCollection)))
                HttpContext.Current.Application["LoggedOnUsers"] = new ConsoleUserCollection();
            return ((ConsoleUserCollection)HttpContext.Current.Application["LoggedOnUsers"]);
        }
    }

    public static bool ShowInactiveProjSite
    {
        get
        {
            // Cached in the session on first read and seeded from the user's
            // "LORNETIXConsoleShowInactive" setting; a missing or unparsable setting makes
            // TryParse leave false.
            if (HttpContext.Current.Session["ShowInactiveProjSite"] == null || HttpContext.Current.Session["ShowInactiveProjSite"].GetType() != typeof(bool))
            {
                bool val = false;
                if (cUsertoken != null)
                {
                    bool.TryParse(cUsertoken["LORNETIXConsoleShowInactive"], out val);
                }
                HttpContext.Current.Session["ShowInactiveProjSite"] = val;
            }
            return (bool)HttpContext.Current.Session["ShowInactiveProjSite"];
        }
        set
        {
            // Writes the choice to the token's setting as well as to the session, so a later
            // session can seed from it.
            if (cUsertoken != null)
            {
                cUsertoken["LORNETIXConsoleShowInactive"] = value.ToString();
            }
            HttpContext.Current.Session["ShowInactiveProjSite"] = value;
        }
    }
    /// <summary>
    /// The time-zone choice remembered for a report drop-down, kept apart for each page file and
    /// page mode.
    /// </summary>
    public static KioskTimezoneType KioskTimezoneTypeDDLDefault
    {
        get
        {
            string key = GetReportDDLGlobalPropertyKeyName();

            if (HttpContext.Current.Session[key] == null || HttpContext.Current.Session[key].GetType() != typeof(KioskTimezoneType))
            {
                int val = 0;
                // With a token whose stored text does not parse, ServerLocalTime is used. Without
                // a token, val stays 0 and 0 is cast to the enum.
                if (cUsertoken != null && !Int32.TryParse(cUsertoken[key], out val))
                {
                    val = (int)KioskTimezoneType.ServerLocalTime;
                }
                // A parsed number is cast without a range check, so any integer stored in the
                // token becomes the cached value.
                HttpContext.Current.Session[key] = (KioskTimezoneType)val;
            }
            return (KioskTimezoneType)HttpContext.Current.Session[key];
        }
        set
        {
            string key = GetReportDDLGlobalPropertyKeyName();

            if (cUsertoken != null)
            {
                cUsertoken[key] = ((int)value).ToString();
            }
            HttpContext.Current.Session[key] = value;
        }
    }


    /// <summary>
    /// Combines the script's file name with the page mode: a request to /kiosk_report.aspx?mode=4
    /// gives "kiosk_report.aspx_Kiosk_ddldefault".
    /// </summary>
    private static string GetReportDDLGlobalPropertyKeyName()
    {
        return Path.GetFileName(HttpContext.Current.Request.ServerVariables["SCRIPT_NAME"]) + "_" + cPageMode.ToString() + "_ddldefault";
    }

    /// <summary>
    /// Picks a culture from the browser's first Accept-Language entry, falling back to the server's
    /// current culture at each missing step.
    /// </summary>
    public static CultureInfo cBrowserCulture
    {
        get
        {
            if(HttpContext.Current == null)
                return CultureInfo.CurrentCulture;

            HttpRequest request = HttpContext.Current.Request;

            if (request == null)
                return CultureInfo.CurrentCulture;

            if (request.UserLanguages == null)
                return CultureInfo.CurrentCulture;

            if(request.UserLanguages.Length<1)
                return CultureInfo.CurrentCulture;

            string culture = request.UserLanguages[0];

            if (string.IsNullOrEmpty(culture))
                return CultureInfo.CurrentCulture;

            // Short codes are doubled into a region form: "de" becomes "de-DE". A value such as
            // "*" becomes "*-*", which fails below and falls back.
            if (culture.Length < 3)
                culture = culture + "-" + culture.ToUpper();

            try
            {
                return CultureInfo.CreateSpecificCulture(culture);
            }
            catch (Exception)
            {
                return CultureInfo.CurrentCulture;
            }
        }
    }
    /// <summary>
    /// Builds the add-on list once per session from the subfolders of ~/Addons, each read from its
    /// own addon.cfg file.
    /// </summary>
    public static AddonCollection Addons
    {
        get
        {
            if ((HttpContext.Current.Session["Addons"] == null) || (HttpContext.Current.Session["Addons"].GetType() != typeof(AddonCollection)))
            {
                // The empty collection is stored before loading, so if loading fails the session
                // keeps a partial or empty list and loading is not tried again in that session.
                HttpContext.Current.Session["Addons"] = new AddonCollection();
                try
                {
                    VirtualDirectory addonRoot = HostingEnvironment.VirtualPathProvider.GetDirectory("~/Addons");
                    Addon new_addon;
                    foreach (VirtualDirectory vdir in addonRoot.Directories)
                    {
                        try
                        {
                            // The add-on's root is joined to the relative URLs of its addon.cfg, so it
                            // ends in '/' (Mono gives a folder's VirtualPath without one).
                            new_addon = new Addon(new FileInfo(HttpContext.Current.Server.MapPath(vdir.VirtualPath) + "\\addon.cfg"), VirtualPathUtility.AppendTrailingSlash(vdir.VirtualPath));
                            ((AddonCollection)HttpContext.Current.Session["Addons"]).Add(new_addon);
                        }
                        catch (Exception ex)
                        {
                            // A folder that fails to load is logged as an error and skipped, and
                            // the other folders still load.
                            LogEvent("Failed to load the addon in '" + vdir.VirtualPath + "'.\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogEvent("Failed to load addons.\r\nDetails:\r\n" + ex.ToString(), EventLogEntryType.Warning);
                }
            }
            return ((AddonCollection)HttpContext.Current.Session["Addons"]);
        }
    }


    public static int cTabIndex
    {
        get
        {
            // Defaults to tab 0 when nothing of type int is stored.
            if ((HttpContext.Current.Session["cTabIndex"] == null)
                || (HttpContext.Current.Session["cTabIndex"].GetType() != typeof(int)))
                HttpContext.Current.Session["cTabIndex"] = 0;
            return Convert.ToInt32(HttpContext.Current.Session["cTabIndex"]);
        }
        set
        {
            HttpContext.Current.Session["cTabIndex"] = value;
        }
    }

    /// <summary>
    /// Returns the value's Description attribute text, or the enum name when it has none, and
    /// "Unknown" when neither gives text.
    /// </summary>
    public static string GetFailStatusDescription(FailStatusType Val)
    {
        string retVal = null;
        try
        {
            // A value with no named member, such as (FailStatusType)999, turns into the field name
            // "999"; GetField then returns null, the next line throws NullReferenceException, and
            // the finally block supplies "Unknown".
            FieldInfo fi = Val.GetType().GetField(Val.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            retVal = (attributes.Length > 0 ? attributes[0].Description : Val.ToString());
        }
        catch (NullReferenceException)
        {
        }
        finally
        {
            // Also turns an empty Description text into "Unknown".
            if (string.IsNullOrEmpty(retVal))
            {
                retVal = "Unknown";
            }
        }

        return retVal;
    }

    /// <summary>
    /// Treats ktt as a bit mask and adds one item for each flag it contains, always in the order
    /// kiosk UTC, server UTC, kiosk local, server local; item values are the flags' integer values
    /// as text.
    /// </summary>
    public static void PopulateDateTimezoneTypeCombo(DropDownList ddl, KioskTimezoneType ktt, KioskTimezoneType kttSelected)
    {
        if (((int)ktt & (int)KioskTimezoneType.KioskUTCTime) == (int)KioskTimezoneType.KioskUTCTime)
        {
            ddl.Items.Add(new ListItem(StringEnum.GetStringValue(KioskTimezoneType.KioskUTCTime), ((int)KioskTimezoneType.KioskUTCTime).ToString()));
        }
        if (((int)ktt & (int)KioskTimezoneType.ServerUTCTime) == (int)KioskTimezoneType.ServerUTCTime)
        {
            ddl.Items.Add(new ListItem(StringEnum.GetStringValue(KioskTimezoneType.ServerUTCTime), ((int)KioskTimezoneType.ServerUTCTime).ToString()));
        }
        if (((int)ktt & (int)KioskTimezoneType.KioskLocalTime) == (int)KioskTimezoneType.KioskLocalTime)
        {
            ddl.Items.Add(new ListItem(StringEnum.GetStringValue(KioskTimezoneType.KioskLocalTime), ((int)KioskTimezoneType.KioskLocalTime).ToString()));
        }
        if (((int)ktt & (int)KioskTimezoneType.ServerLocalTime) == (int)KioskTimezoneType.ServerLocalTime)
        {
            ddl.Items.Add(new ListItem(StringEnum.GetStringValue(KioskTimezoneType.ServerLocalTime), ((int)KioskTimezoneType.ServerLocalTime).ToString()));
        }

        // kttSelected is expected to be one of the flags that were added, since the list only
        // holds values taken from ktt.
        ddl.SelectedValue = ((int)kttSelected).ToString();
    }

    /// <summary>
    /// XML-serializes the object by its runtime type and returns the bytes as Base64, which
    /// DeSerializeObject reverses; a null obj throws at GetType.
    /// </summary>
    public static string SerializeObject(object obj)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            XmlSerializer xs = new XmlSerializer(obj.GetType());
            xs.Serialize(memoryStream, obj);
            byte[] xmlBytes = memoryStream.ToArray();

            return Convert.ToBase64String(xmlBytes);
        }
    }

    /// <summary>
    /// The type passed in must be the one the data was serialized as; text that is not Base64 makes
    /// FromBase64String throw FormatException.
    /// </summary>
    public static object DeSerializeObject(string data, Type objtype)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            byte[] bdata = Convert.FromBase64String(data);

            memoryStream.Write(bdata, 0, bdata.Length);
            // The stream is rewound after writing, because XmlSerializer reads from the current
            // position.
            memoryStream.Position = 0;

            XmlSerializer xs = new XmlSerializer(objtype);

            return xs.Deserialize(memoryStream);
        }
    }

    /// <summary>
    /// Sets the background image of the master page's "rightheader" panel; it does nothing if there
    /// is no page, no master or no such panel.
    /// </summary>
    public static void SetHeaderGraphic(Page currPage, string ImageURL)
    {
        if (currPage == null || currPage.Master == null)
            return;

        Panel headerPanel = currPage.Master.FindControl("rightheader") as Panel;
        if (headerPanel == null)
            return;

        headerPanel.CssClass = "rightheader";

        headerPanel.BackImageUrl = ImageURL;
    }

    /// <summary>
    /// One open connection per HTTP request, cached in HttpContext.Items so every property called
    /// during the request shares it.
    /// </summary>
    public static IDbConnection cDBConn
    {
        get
        {
            var conn = HttpContext.Current.Items["GlobalProperties_cDBConn"] as IDbConnection;
            if (conn != null)
                return conn;
            
            conn = serverlib.Database.UtilityFunctions.GetDBConnection();
            // Opened once here; later reads in the same request return this same open connection.
            conn.Open();
            HttpContext.Current.Items["GlobalProperties_cDBConn"] = conn;

            string cachedOdbcDriver = HttpContext.Current.Cache["GlobalProperties_cODBCDriver"] as string;
            string newOdbcDriver = Settings.GetDatabaseDriverName();
            // Compares the current driver name with the application cache and logs only when it
            // differs or has not been cached yet, so the log gets one entry per change rather than
            // one per request.
            if (string.IsNullOrEmpty(cachedOdbcDriver) || newOdbcDriver.CompareTo(cachedOdbcDriver) != 0)
            {
                HttpContext.Current.Cache.Insert(
                    key: "GlobalProperties_cODBCDriver",
                    value: newOdbcDriver,
                    dependencies: null,
                    absoluteExpiration: Cache.NoAbsoluteExpiration,
                    slidingExpiration: Cache.NoSlidingExpiration,
                    priority: CacheItemPriority.NotRemovable,
                    onRemoveCallback: null);
                
                Globals.LogEvent(string.Format("The current ODBC driver name is '{0}'.", newOdbcDriver), EventLogEntryType.Information);
            }

            return conn;
        }
        set
        {
            // Replaces the request's cached connection; setting null makes the next read open a
            // new one.
            HttpContext.Current.Items["GlobalProperties_cDBConn"] = value;
        }
    }

    /// <summary>
    /// Creates an HtmlLink that represents a link to a Cascading Style Sheet
    /// </summary>
    /// <param name="cssFilePath">Path to the Cascading Style Sheet</param>
    /// <param name="forPrint">Set to true if the Cascading Style Sheet was designed for printers (i.e. sets the media attribute of the link to "print")</param>
    /// <returns>An HtmlLink that represents &lt;link&gt; to the requested Cascading Style Sheet</returns>
    public static HtmlLink CreateCssLink(string cssFilePath, bool forPrint)
    {
        var result = new HtmlLink();
        result.Attributes.Add("type", "text/css");
        result.Attributes.Add("rel", "stylesheet");
        result.Href = result.ResolveUrl(cssFilePath);

        if (forPrint)
        {
            // Without this attribute the stylesheet applies to all media.
            result.Attributes.Add("media", "print");
        }

        return result;
    }

    /// <summary>
    /// Creates an HtmlGenericControl that represents a link to a JavaScript file
    /// </summary>
    /// <param name="scriptFilePath">Path to the JavaScript File</param>
    /// <returns>An HtmlGenericControl that represents &lt;script&gt; to the requested JavaScript File</returns>
    public static HtmlGenericControl CreateJavaScriptLink(string scriptFilePath)
    {
        var result = new HtmlGenericControl();
        result.TagName = "script";
        result.Attributes.Add("type", "text/javascript");
        result.Attributes.Add("src", result.ResolveUrl(scriptFilePath));

        return result;
    }

    /// <summary>
    /// Creates an HtmlGenericControl containing the given JavaScript code
    /// </summary>
    /// <returns>An HtmlGenericControl that represent &lt;script&gt; with the given JavaScript code</returns>
    public static HtmlGenericControl CreateJavaScriptBlock(string code)
    {
        var result = new HtmlGenericControl();
        result.TagName = "script";
        result.Attributes.Add("type", "text/javascript");
        // The code goes into the tag unencoded, so the caller must pass JavaScript that is already
        // fit for the page.
        result.InnerHtml = code;

        return result;
    }

    /// <summary>
    /// Enables or disables a LinkButton and modifies its style to reflect its new state
    /// </summary>
    /// <param name="lnkButton">LinkButton to modify</param>
    /// <param name="isEnabled">True to enable the Button, False to disable the Button</param>
    public static void LinkbuttonSetEnabledFlagAndStyle(LinkButton lnkButton, bool isEnabled)
    {
        lnkButton.Enabled = isEnabled;

        // Enabling does not change the CSS class back; only disabling rewrites it.
        if (isEnabled == false)
        {
            string strCssClass = lnkButton.CssClass;

            // The placeholder protects "m_item_" classes while a bare "m_item" is renamed. For
            // "m_item m_item_sel", the steps give "m_item Sentinlsel", then "m_item_disabled
            // Sentinlsel", then "m_item_disabled m_item_sel". Running it again on
            // "m_item_disabled" returns the same text.
            strCssClass = strCssClass.Replace("m_item_", "Sentinl");
            strCssClass = strCssClass.Replace("m_item", "m_item_disabled");
            strCssClass = strCssClass.Replace("Sentinl", "m_item_");
            lnkButton.CssClass = strCssClass;
        }
    }

    /// <summary>
    /// What the mobile console (~/m/) shows: the signed-in user's sites, the current site's
    /// projects, the current group's items and the current project's kiosks.
    /// </summary>
    public static class MobileProperties
    {
        /// <summary>
        /// The kinds of client that cAppMode can report.
        /// </summary>
        public enum MobileAppMode
        {
            None = 0,
            Android = 1,
        }

        /// <summary>
        /// The mobile application the request comes from: the Android application (the master
        /// page loads its AndroidApp.js), known by its web view's User-Agent; None for any other
        /// browser, which the mobile master refuses.
        /// </summary>
        public static MobileAppMode cAppMode
        {
            get
            {
                string agent = HttpContext.Current.Request.UserAgent;
                // Any User-Agent that contains "Android" counts as the Android application.
                return (agent != null && agent.Contains("Android")) ? MobileAppMode.Android : MobileAppMode.None;
            }
        }

        /// <summary>
        /// The group shown on the site view (the mobile master chooses it on each page).
        /// </summary>
        public static int cGroupID
        {
            get
            {
                // Returns 0 when no group of type int is stored for the current site.
                if ((HttpContext.Current.Session["cMobileGroupID_" + cSiteID] == null) || (HttpContext.Current.Session["cMobileGroupID_" + cSiteID].GetType() != typeof(int)))
                    return 0;
                // Keyed by site like the desktop selections, but in its own "cMobileGroupID_"
                // slots, so it does not move the desktop group trail.
                return Convert.ToInt32(HttpContext.Current.Session["cMobileGroupID_" + cSiteID]);
            }
            set
            {
                HttpContext.Current.Session["cMobileGroupID_" + cSiteID] = value;
            }
        }

        public static DataTable cSiteList
        {
            get
            {
                // Each of these lists queries the database on every read through the request's
                // shared connection; nothing is cached between reads.
                return MainMenu.GetSiteListDT(cUsertoken, ShowInactiveProjSite, cDBConn);
            }
        }

        public static DataTable cProjectList
        {
            get
            {
                return MainMenu.GetProjectListDT(cUsertoken, cSiteID, ShowInactiveProjSite, cDBConn);
            }
        }

        public static DataTable cGroupList
        {
            get
            {
                // Lists the children of the mobile group chosen above, not of the desktop
                // cGroupID.
                return new serverlib.Groups.GroupSettings(cGroupID, cDBConn).GetGroupChildrenDT(ShowInactiveProjSite, cDBConn);
            }
        }

        public static DataTable cKioskList
        {
            get
            {
                return serverlib.Kiosks.UtilityFunctions.GetProjectKioskListDT(cUsertoken, cProjectID, ShowInactiveProjSite, cDBConn);
            }
        }
    }

}

// Allows for collections of ConsoleUser
public class ConsoleUserCollection
{
    /// <summary>
    /// Untyped list of ConsoleUser entries; the indexer casts each item back to ConsoleUser.
    /// </summary>
    ArrayList _users;

    public ConsoleUser this[int index]
    {
        // Read from the array
        get { return (ConsoleUser)_users[index]; }
        set { _users[index] = value; }
    }

    public int Count
    {
        get { return _users.Count; }
    }

    public int IndexOf(ConsoleUser UserToFind)
    {
        return _users.IndexOf(UserToFind);
    }

    /// <summary>
    /// Returns the new item's index; duplicates are not checked.
    /// </summary>
    public int Add(ConsoleUser UserToAdd)
    {
        return _users.Add(UserToAdd);
    }

    public void RemoveAt(int index)
    {
        _users.RemoveAt(index);
    }

    public void Remove(ConsoleUser UserToRemove)
    {
        _users.Remove(UserToRemove);
    }

    /// <summary>
    /// Returns the data table
    /// </summary>
    public DataTable GetUserListDT()
    {
        // Create the datatable
        DataTable dt = new DataTable("User List");

        dt.Columns.Add("LastName", typeof(string));
        dt.Columns.Add("FirstName", typeof(string));
        dt.Columns.Add("UserName", typeof(string));
        dt.Columns.Add("UserID", typeof(int));
        dt.Columns.Add("SessionLength", typeof(string));

        // Sort the datatable default view
        dt.DefaultView.Sort = "LastName ASC, FirstName ASC";

        // Add the rows
        for (int i = 0; i < this.Count; i++)
        {
            DataRow dr = dt.NewRow();

            dr["LastName"] = this[i].LastName;
            dr["FirstName"] = this[i].FirstName;
            dr["UserName"] = this[i].UserName;
            dr["UserID"] = this[i].UserId;
            // Whole seconds since LoginTime; Convert.ToInt32 rounds the fractional seconds.
            dr["SessionLength"] = GetTimespanString(Convert.ToInt32(DateTime.Now.Subtract(this[i].LoginTime).TotalSeconds));

            dt.Rows.Add(dr);
            dr = null;
        }

        // Return a copy of the datatable
        return dt.DefaultView.ToTable();
    }

    // Gets the time in a string format
    private string GetTimespanString(int Seconds)
    {
        TimeSpan ts = new TimeSpan(0, 0, Seconds);
        string strRetVal = ts.Seconds.ToString() + (ts.Seconds != 1 ? " seconds" : " second");

        if (ts.Minutes > 0)
            strRetVal = ts.Minutes.ToString() + (ts.Minutes != 1 ? " minutes " : " minute ") + strRetVal;
        if (ts.Hours > 0)
            strRetVal = ts.Hours.ToString() + (ts.Hours != 1 ? " hours " : " hour ") + strRetVal;
        if (ts.Days > 0)
            strRetVal = ts.Days.ToString() + (ts.Days != 1 ? " days " : " day ") + strRetVal;

        return strRetVal;
    }

    // Construct and deconstruct the logged on users
    public ConsoleUserCollection()
    {
        _users = new ArrayList();
    }

    ~ConsoleUserCollection()
    {
        try
        {
            if (_users != null)
            {
                _users.Clear();
                _users = null;
            }
        }
        catch
        {
        }
    }
}

// Wrapper class for console users
public class ConsoleUser
{
    /// <summary>
    /// The name and id properties below read the token at each access, so they reflect its current
    /// state.
    /// </summary>
    UserToken _ut;
    DateTime _dtlogin;
    string _SID;

    // Accessor for LoginTime
    public DateTime LoginTime
    {
        get { return _dtlogin; }
    }

    // Accessor for the first name
    public string FirstName
    {
        get { return _ut.FirstName; }
    }

    // Accessor for the last name
    public string LastName
    {
        get { return _ut.LastName; }
    }

    // Accessor for the user name
    public string UserName
    {
        get { return _ut.UserName; }
    }

    // Accessor for the user ID
    public int UserId
    {
        get { return _ut.UserID; }
    }

    /// <summary>
    /// The session id passed in when the user was recorded, which ties the entry to its ASP.NET
    /// session.
    /// </summary>
    public string SessionID
    {
        get { return _SID; }
    }

    // Construct and destruct the user
    public ConsoleUser(string SID, UserToken NewUserToken, DateTime TimeOfLogin)
    {
        _SID = SID;
        _ut = NewUserToken;
        _dtlogin = TimeOfLogin;
    }

    ~ConsoleUser()
    {
        _ut = null;
        _dtlogin = DateTime.MinValue;
        _SID = null;
    }
}

// Tree node that renders client-side click handlers, a CSS class and a style around its text
namespace BRIRONO.DormeRo.Server.Controls
{
    /// <summary>
    /// Writes an opening span with the optional handlers, class and style before the base text and
    /// closes it after, so the extra markup wraps each node's text.
    /// </summary>
    public class LORNETIXTreeNode : TreeNode
    {
        public LORNETIXTreeNode() : base()
        {
        }

        public LORNETIXTreeNode(TreeView owner, bool isRoot)
            : base(owner, isRoot)
        {
        }

        public LORNETIXTreeNode(string text)
            : base(text)
        {
        }

        public LORNETIXTreeNode(string text, string value)
            : base(text, value)
        {
        }

        public LORNETIXTreeNode(string text, string value, string imageUrl)
            : base(text, value, imageUrl)
        {
        }

        public LORNETIXTreeNode(string text, string value, string imageUrl, string navigateUrl, string target)
            : base(text, value, imageUrl, navigateUrl, target)
        {
        }

        public string OnClientClick { get; set; }
        public string OnClientDoubleClick { get; set; }
        public string CssClass { get; set; }
        public string CssStyle { get; set; }

        protected override void RenderPreText(HtmlTextWriter writer)
        {
            string onClientClick = OnClientClick;
            if (!String.IsNullOrEmpty(onClientClick))
            {
                int lastChar = onClientClick.Length;
                if (lastChar > 0 && onClientClick[lastChar - 1] != ';') // That way we don't get a double semicolon at the end
                    onClientClick += ";";
            }

            string onClientDoubleClick = OnClientDoubleClick;
            if (!String.IsNullOrEmpty(onClientDoubleClick))
            {
                int lastChar = onClientDoubleClick.Length;
                if (lastChar > 0 && onClientDoubleClick[lastChar - 1] != ';') // That way we don't get a double semicolon at the end
                    onClientDoubleClick += ";";
            }

            writer.WriteBeginTag("span");
            if (!String.IsNullOrEmpty(onClientClick))
            {
                // The last argument makes WriteAttribute HTML-encode the value, so quotes in the
                // script do not break the attribute.
                writer.WriteAttribute("onclick", onClientClick, true);
            }
            if (!String.IsNullOrEmpty(onClientDoubleClick))
            {
                writer.WriteAttribute("ondblclick", onClientDoubleClick, true);
            }
            if (!String.IsNullOrEmpty(CssClass))
            {
                writer.WriteAttribute("class", CssClass, true);
            }
            if (!String.IsNullOrEmpty(CssStyle))
            {
                writer.WriteAttribute("style", CssStyle, true);
            }
            writer.Write(HtmlTextWriter.TagRightChar);

            base.RenderPreText(writer);
        }

        /// <summary>
        /// Closes the span opened in RenderPreText; the span is written whether or not any
        /// attributes were set, so the tags always pair up.
        /// </summary>
        protected override void RenderPostText(HtmlTextWriter writer)
        {
            writer.Write("</span>");
            base.RenderPostText(writer);
        }
    }
}
