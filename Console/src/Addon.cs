/*
 * Builds an addon's runtime description from its XML settings file and stores per-addon custom
 * data. The constructor reads the file into a DataSet once and derives from it the name, version,
 * allowed sites, menu and navigation items, and an optional license plug-in that is loaded by
 * reflection. The Sites list and IsSiteAllowed combine the configured sites, site ids held in a
 * server property and the site count that the license plug-in returns. The license calls take
 * their arguments from the Get*Property methods, which read values stored per kiosk, user, site,
 * group, project or server under a key derived from the addon name and property name.
 * AddonMenuItemCollection holds the menu items and links each one back to its collection when it
 * is added.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Web;
using CS_Utility_Lib.EZCrypto;

using serverlib.Sites;
using serverlib.Users;
using serverlib.Users.Roles;
using serverlib.CustomData;

/// <summary>
/// Represents one installed addon; all configuration is fixed at construction, while Sites,
/// LicenseSiteCount and LicenseValid are recomputed on every call from the license plug-in and
/// stored properties.
/// </summary>
public class Addon
{
    /// <summary>
    /// Addon root path as passed to the constructor; it is also the prefix of every menu and nav
    /// URL.
    /// </summary>
    private string _path;
    private string _name;
    private string _version;
    /// <summary>
    /// Site ids read from the AllowedSites table; empty when none resolve, and duplicates are kept
    /// as listed.
    /// </summary>
    private int[] _sites;
    /// <summary>
    /// Name of a server property whose value is XML with extra SiteId rows; null when the setting
    /// is absent or empty.
    /// </summary>
    private string _sitepropname;
    private AddonMenuItemCollection _menuitems;
    private AddonNavMenuItemCollection _navitems;
    private AddonCollection _parent;
    /// <summary>
    /// Stays -1 until the owning collection assigns the position through the internal setter.
    /// </summary>
    private int _parentindex = -1;
    private DataSet _config_file_data;
    private FileInfo _config_file_info;
    private Assembly _licasm;
    /// <summary>
    /// Instance of the license class; null when licensing is off or any step of loading it failed.
    /// </summary>
    private object _licobj;
    private MethodInfo _licvalidate;
    private MethodInfo _licsitecount;
    /// <summary>
    /// License method arguments in call order, filled from the PropIndex of each LicenseParams row.
    /// </summary>
    private LicenseParameterInfo[] _licparams;
    /// <summary>
    /// True whenever the config has a LicenseAsm row, even if loading that assembly later fails;
    /// this is what separates "no licensing" from "broken licensing" in the license methods.
    /// </summary>
    private bool _shouldlicense;

	/// <summary>
	/// Requires a Settings table whose first row has Addon_Name, otherwise this throws; the URLs
	/// are built as addonroot plus the configured value with no separator added, so "/addons/x/"
	/// plus "page.aspx" gives "/addons/x/page.aspx".
	/// </summary>
	public Addon(FileInfo XMLFile, string addonroot)
	{
        _menuitems = new AddonMenuItemCollection();
        _menuitems.Parent = this;

        _navitems = new AddonNavMenuItemCollection();
        _navitems.Parent = this;

        DataSet ds = new DataSet();
        ds.ReadXml(XMLFile.FullName);

        _path = addonroot;
        _name = ds.Tables["Settings"].Rows[0]["Addon_Name"].ToString();
        // A missing Addon_Version column, or a value that is not a string such as DBNull, yields
        // an empty string rather than null.
        _version = ds.Tables["Settings"].Columns.Contains("Addon_Version") ? (ds.Tables["Settings"].Rows[0]["Addon_Version"] as String ?? String.Empty) : String.Empty;

        _config_file_data = ds;
        _config_file_info = XMLFile;

        _sitepropname = null;
        // An empty AllowedSitesPropName is treated as absent, so Sites never looks up a server
        // property for it.
        if (ds.Tables["Settings"].Columns.Contains("AllowedSitesPropName")) {
            string sitepropname = ds.Tables["Settings"].Rows[0]["AllowedSitesPropName"].ToString();
            if (!String.IsNullOrEmpty(sitepropname)) {
                _sitepropname = sitepropname;
            }
        }

        _sites = new int[0];
        if (ds.Tables.Contains("AllowedSites")) {
            ArrayList augmentedsites = new ArrayList();
            foreach (DataRow row in ds.Tables["AllowedSites"].Rows) {
                // A numeric SiteId wins; otherwise SiteName is resolved and -1 (unknown name) is
                // skipped. Rows {SiteId "7"} and {SiteName "Main"} with Main resolving to 3 give
                // [7, 3].
                if (ds.Tables["AllowedSites"].Columns.Contains("SiteId") && row["SiteId"] != null && row["SiteId"] != DBNull.Value && CS_Utility_Lib.Utils.IsNumeric(row["SiteId"].ToString())) {
                    augmentedsites.Add(Convert.ToInt32(row["SiteId"].ToString()));
                } else if (ds.Tables["AllowedSites"].Columns.Contains("SiteName") && row["SiteName"] != null && row["SiteName"] != DBNull.Value) {
                    int siteid = serverlib.Sites.UtilityFunctions.GetSiteIdFromSiteName(row["SiteName"].ToString());
                    if (siteid != -1) {
                        augmentedsites.Add(siteid);
                    }
                }
            }
            // With no resolvable rows the empty array from above is kept, never null.
            if (augmentedsites.Count > 0) {
                _sites = (int[])augmentedsites.ToArray(typeof(int));
            }
        }

        if (ds.Tables.Contains("Menu_Items")) {
            for (int i = 0; i < ds.Tables["Menu_Items"].Rows.Count; i++) {
                DataRow row = ds.Tables["Menu_Items"].Rows[i];
                // Int32.MinValue marks "no access level"; it is used when the column is missing,
                // the text is neither a number nor a RoleAccessType name, or the number is not a
                // defined RoleAccessType value.
                int accesslevel = Int32.MinValue;
                if (row.Table.Columns.Contains("AccessLevel")) {
                    string strAccessLevel = row["AccessLevel"].ToString();
                    // The text is tried as a number first and then as an enum name, so both "2"
                    // and a member name are accepted, each only if it is defined in
                    // RoleAccessType.
                    if (!Int32.TryParse(strAccessLevel, out accesslevel)) {
                        if (Enum.IsDefined(typeof(RoleAccessType), strAccessLevel)) {
                            accesslevel = (int)Enum.Parse(typeof(RoleAccessType), strAccessLevel);
                        } else {
                            accesslevel = Int32.MinValue;
                        }
                    } else {
                        if (!Enum.IsDefined(typeof(RoleAccessType), accesslevel)) {
                            accesslevel = Int32.MinValue;
                        }
                    }
                }
                string reqpermval = null;
                // A DBNull cell becomes an empty string here, not null, so it is PermissionDefined
                // that decides whether it survives; any permission it rejects is dropped to null.
                if (row.Table.Columns.Contains("ReqPermVal")) {
                    reqpermval = row["ReqPermVal"].ToString();
                    if (reqpermval != null) {
                        if (!serverlib.Users.Roles.UtilityFunctions.PermissionDefined(reqpermval)) {
                            reqpermval = null;
                        }
                    }
                }
                // When both a level and a permission are given they must agree: if the
                // permission's type is not the same value as the level, both are cleared and the
                // item carries neither restriction.
                if (Enum.IsDefined(typeof(RoleAccessType), accesslevel) && reqpermval != null) {
                    if ((int)serverlib.Users.Roles.UtilityFunctions.GetPermissionType(reqpermval) != accesslevel) {
                        accesslevel = Int32.MinValue;
                        reqpermval = null;
                    }
                }


                bool licrequired = false;
                if (row.Table.Columns.Contains("LicenseRequired")) {
                    string strlisenc = row["LicenseRequired"].ToString();
                    // Boolean.TryParse accepts only "true" or "false" in any letter case, so
                    // values such as "1" or "yes" count as false.
                    if (!Boolean.TryParse(strlisenc, out licrequired)) {
                        licrequired = false;
                    }
                }

                // Display_Page, Tab_Number, Nav_URL, Img_URL, Item_Title and Item_Desc columns are
                // required, and Tab_Number must convert to an int, or construction throws.
                AddonMenuItem item = new AddonMenuItem(row["Display_Page"].ToString(), Convert.ToInt32(row["Tab_Number"].ToString()),
                    accesslevel, reqpermval, addonroot + row["Nav_URL"].ToString(), addonroot + row["Img_URL"].ToString(),
                    row["Item_Title"].ToString(), row["Item_Desc"].ToString(), licrequired);
                // Add sets the item's Parent and ParentIndex, so items must go through it rather
                // than the indexer.
                _menuitems.Add(item);
            }
        }

        // Nav items repeat the access-level, permission and license parsing used for menu items,
        // add IsSiteSpecific, and take no page, image or description columns.
        if (ds.Tables.Contains("Nav_Items")) {
            foreach (DataRow row in ds.Tables["Nav_Items"].Rows) {
                int accesslevel = Int32.MinValue;
                if (row.Table.Columns.Contains("AccessLevel")) {
                    string strAccessLevel = row["AccessLevel"].ToString();
                    if (!Int32.TryParse(strAccessLevel, out accesslevel)) {
                        if (Enum.IsDefined(typeof(RoleAccessType), strAccessLevel)) {
                            accesslevel = (int)Enum.Parse(typeof(RoleAccessType), strAccessLevel);
                        } else {
                            accesslevel = Int32.MinValue;
                        }
                    } else {
                        if (!Enum.IsDefined(typeof(RoleAccessType), accesslevel)) {
                            accesslevel = Int32.MinValue;
                        }
                    }
                }
                string reqpermval = null;
                if (row.Table.Columns.Contains("ReqPermVal")) {
                    reqpermval = row["ReqPermVal"].ToString();
                    if (reqpermval != null) {
                        if (!serverlib.Users.Roles.UtilityFunctions.PermissionDefined(reqpermval)) {
                            reqpermval = null;
                        }
                    }
                }
                if (Enum.IsDefined(typeof(RoleAccessType), accesslevel) && reqpermval != null) {
                    if ((int)serverlib.Users.Roles.UtilityFunctions.GetPermissionType(reqpermval) != accesslevel) {
                        accesslevel = Int32.MinValue;
                        reqpermval = null;
                    }
                }

                bool licrequired = false;
                if (row.Table.Columns.Contains("LicenseRequired")) {
                    string strlisenc = row["LicenseRequired"].ToString();
                    if (!Boolean.TryParse(strlisenc, out licrequired)) {
                        licrequired = false;
                    }
                }

                bool issitespecific = false;
                if (row.Table.Columns.Contains("IsSiteSpecific")) {
                    // Parsed like LicenseRequired; anything but "true" or "false" leaves the item
                    // not site specific.
                    string strslisite = row["IsSiteSpecific"].ToString();
                    if (!Boolean.TryParse(strslisite, out issitespecific)) {
                        issitespecific = false;
                    }
                }

                AddonNavMenuItem item = new AddonNavMenuItem(Convert.ToInt32(row["Tab_Number"].ToString()),
                    accesslevel, reqpermval, addonroot + row["Nav_URL"].ToString(), row["Item_Title"].ToString(), licrequired, issitespecific);
                _navitems.Add(item);
            }
        }

        _licasm = null;
        _licobj = null;
        _licvalidate = null;
        _licsitecount = null;
        _shouldlicense = false;
        // Only the first LicenseAsm row is used; each loader below returns null when its input is
        // null, so a failure at any step leaves the later fields null without throwing.
        if (ds.Tables.Contains("LicenseAsm") && ds.Tables["LicenseAsm"].Rows.Count > 0) {
            _shouldlicense = true;
            DataRow row = ds.Tables["LicenseAsm"].Rows[0];
            // HttpContext.Current must be set, so the constructor has to run inside a web request;
            // the DLL path is mapped relative to the addon root, e.g. "/addons/x" plus "/" plus
            // "lic.dll".
            _licasm = LoadLicAssembly(HttpContext.Current.Server.MapPath(addonroot + "/" + row["DllPath"].ToString()));
            _licobj = GetLicObject(_licasm, row["LicClass"].ToString());
            // Both methods are found by name alone; the same helper serves the validate and
            // site-count lookups.
            _licvalidate = GetLicValidateMethod(_licobj, row["ValidateMethod"].ToString());
            _licsitecount = GetLicValidateMethod(_licobj, row["SiteCountMethod"].ToString());
        }
        _licparams = null;
        if (_shouldlicense && ds.Tables.Contains("LicenseParams")) {
            // The array is sized by row count and filled by PropIndex, so the indexes must be 0 to
            // count-1, each used once; an index outside that range throws.
            _licparams = new LicenseParameterInfo[ds.Tables["LicenseParams"].Rows.Count];
            foreach (DataRow row in ds.Tables["LicenseParams"].Rows) {
                LicenseParameterInfo paraminfo = new LicenseParameterInfo();
                paraminfo.PropertyName = row["PropName"].ToString();
                // PropType is stored as an integer and cast to CustomDataType, which selects the
                // property scope read in the license methods.
                paraminfo.PropertyType = (CustomDataType)Convert.ToInt32(row["PropType"]);
                _licparams[Convert.ToInt32(row["PropIndex"])] = paraminfo;
            }
            // With no parameter rows the field becomes null, and the license methods are then
            // invoked with a null argument array.
            if (_licparams.Length < 1) {
                _licparams = null;    // unnecessary extra array will be freed
            }
        }
    }

    public string AddonPath
    {
        get { return _path; }
    }

    public string AddonName
    {
        get { return _name; }
    }

    public string AddonVersion
    {
        get { return _version; }
    }

    public AddonMenuItemCollection MenuItems
    {
        get { return _menuitems; }
    }

    public AddonNavMenuItemCollection NavMenuItems
    {
        get { return _navitems; }
    }

    /// <summary>
    /// A site count of 0 returns an empty array (no site allowed). Otherwise configured and
    /// property sites are merged, sorted and, for a non-negative count, cut to the lowest ids: [9,
    /// 3] plus 5 with count 2 gives [3, 5].
    /// </summary>
    public int[] Sites
    {
        get {
            // Calls into the license plug-in on every read of this property.
            int sitecount = LicenseSiteCount();
            if (sitecount == 0) return new int[0];

            ArrayList sitelist = new ArrayList(_sites);
            // The property value is XML that the DataTable reads; each row must have a SiteId
            // convertible to int.
            if (!String.IsNullOrEmpty(_sitepropname) && !String.IsNullOrEmpty(GetServerProperty(_sitepropname))) {
                DataTable sitetbl = new DataTable();
                using (StringReader reader = new StringReader(GetServerProperty(_sitepropname))) {
                    sitetbl.ReadXml(reader);
                }
                foreach (DataRow datarow in sitetbl.Rows) {
                    int siteid = Convert.ToInt32(datarow["SiteId"]);
                    // Only ids taken from the property are de-duplicated; duplicates already in
                    // _sites stay.
                    if (!sitelist.Contains(siteid)) {
                        sitelist.Add(siteid);
                    }
                }
            }
            sitelist.Sort();
            // A negative count (licensing off) with no sites at all returns null, which
            // IsSiteAllowed treats as unrestricted; with sites present the whole sorted list is
            // returned.
            if (sitecount < 0 && sitelist.Count < 1) return null;
            if (sitecount > -1) {
                if (sitelist.Count > sitecount) {
                    sitelist.RemoveRange(sitecount, sitelist.Count - sitecount);
                }
            }
            return (int[])sitelist.ToArray(typeof(int));
        }
    }

    public AddonCollection Parent
    {
        get { return _parent; }
        internal set { _parent = value; }
    }

    public int ParentIndex
    {
        get { return _parentindex; }
        internal set { _parentindex = value; }
    }

    /// <summary>
    /// Null from Sites allows every site, while an empty array allows none; because Sites is
    /// recomputed, each call reaches the license plug-in and may read a server property.
    /// </summary>
    public bool IsSiteAllowed(int SiteId)
    {
        int[] sites = Sites;
        if (sites == null) return true;
        foreach (int site in sites) {
            if (site == SiteId) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null for an empty path and for any load failure, logging each failure kind as a
    /// warning instead of throwing.
    /// </summary>
    private Assembly LoadLicAssembly(string DllPath)
    {
        if (String.IsNullOrEmpty(DllPath)) return null;
        Assembly licasm = null;
        try {
            licasm = Assembly.LoadFrom(DllPath);
        }catch(FileNotFoundException){
            GlobalProperties.LogEvent("File not found, could not load .NET assembly " + DllPath, System.Diagnostics.EventLogEntryType.Warning);
        }catch(FileLoadException){
            GlobalProperties.LogEvent("File found, but could not load .NET assembly " + DllPath, System.Diagnostics.EventLogEntryType.Warning);
        }catch(BadImageFormatException){
            GlobalProperties.LogEvent("File found, but not valid .NET assembly " + DllPath, System.Diagnostics.EventLogEntryType.Warning);
        }catch(System.Security.SecurityException){
            GlobalProperties.LogEvent("File found, but security exception, could not load .NET assembly " + DllPath, System.Diagnostics.EventLogEntryType.Warning);
        }catch(System.Exception aex){
            GlobalProperties.LogEvent("Could not load .NET assembly " + DllPath + "\r\nDetails:\r\n" + aex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
        }
        return licasm;
    }

    /// <summary>
    /// The type name is matched case-sensitively and a missing type returns null without a log
    /// entry; Activator.CreateInstance needs a public parameterless constructor, and its failures
    /// are logged and give null.
    /// </summary>
    private object GetLicObject(Assembly licasm, string ObjName)
    {
        if (licasm == null) return null;
        if (String.IsNullOrEmpty(ObjName)) return null;
        object licobj = null;
        Type objtype = licasm.GetType(ObjName, false, false);
        if (objtype == null) return null;
        try {
            licobj = Activator.CreateInstance(objtype);
        }catch(MethodAccessException){
            GlobalProperties.LogEvent("Error creating object " + ObjName + ", method access exception.", System.Diagnostics.EventLogEntryType.Warning);
        }catch(System.Exception ex){
            GlobalProperties.LogEvent("Exception creating object " + ObjName + "\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
        }
        return licobj;
    }

    /// <summary>
    /// Looks up a public method by name only; a missing method gives null silently, while an
    /// overloaded name throws AmbiguousMatchException, which is logged and also gives null.
    /// </summary>
    private MethodInfo GetLicValidateMethod(object licobj, string MethodName)
    {
        if (licobj == null) return null;
        if (String.IsNullOrEmpty(MethodName)) return null;
        MethodInfo mi = null;
        try {
            mi = licobj.GetType().GetMethod(MethodName);
        } catch (Exception ex) {
            GlobalProperties.LogEvent("Failed to get the addon license method " + MethodName + "\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
        }
        return mi;
    }

    /// <summary>
    /// Picks the overload whose parameter types match the runtime types of the arguments; null is
    /// returned for a missing assembly or object, an empty name, any failure (logged), and also
    /// when the method itself returns null or nothing.
    /// </summary>
    public object CallLicenseMethod(string MethodName, object[] Parameters)
    {
        if (_licasm == null) return null;
        if (_licobj == null) return null;
        if (String.IsNullOrEmpty(MethodName)) return null;
        try {
            Type[] o_paramtypes = Type.EmptyTypes;
            if (Parameters != null && Parameters.Length > 0) {
                o_paramtypes = new Type[Parameters.Length];
                for (int i = 0; i < Parameters.Length; i++) {
                    // Every element must be non-null here, since its type is read for the overload
                    // lookup; a null element ends in the catch block.
                    o_paramtypes[i] = Parameters[i].GetType();
                }
            }
            MethodInfo licmethod = _licobj.GetType().GetMethod(MethodName, o_paramtypes);
            return licmethod.Invoke(_licobj, Parameters);
        } catch (Exception ex) {
            GlobalProperties.LogEvent("Error calling addon method '" + MethodName + "'.\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
            return null;
        }
    }

    /// <summary>
    /// Returns -1 when licensing is off, 0 when the license object or method is missing, when the
    /// call throws, or when it returns something other than a boxed int; otherwise the plug-in's
    /// count.
    /// </summary>
    public int LicenseSiteCount()
    {
        if (!_shouldlicense) return -1;
        if (_licobj == null) return 0;
        if (_licsitecount == null) return 0;

        object[] o_licparams = null;
        // The arguments are rebuilt on each call from the currently selected kiosk, user, site,
        // group, project and server, so the result can differ between requests.
        if (_licparams != null && _licparams.Length > 0) {
            o_licparams = new object[_licparams.Length];
            for (int i = 0; i < _licparams.Length; i++) {
                LicenseParameterInfo param = _licparams[i];
                // A PropertyType outside these six cases leaves its argument slot null.
                switch (param.PropertyType) {
                    case CustomDataType.Server:
                        o_licparams[i] = this.GetServerProperty(param.PropertyName);
                        break;
                    case CustomDataType.Site:
                        o_licparams[i] = this.GetSiteProperty(param.PropertyName);
                        break;
                    case CustomDataType.Group:
                        o_licparams[i] = this.GetGroupProperty(param.PropertyName);
                        break;
                    case CustomDataType.Project:
                        o_licparams[i] = this.GetProjectProperty(param.PropertyName);
                        break;
                    case CustomDataType.Kiosk:
                        o_licparams[i] = this.GetKioskProperty(param.PropertyName);
                        break;
                    case CustomDataType.User:
                        o_licparams[i] = this.GetUserProperty(param.PropertyName);
                        break;
                }
            }
        }

        object o_result = null;
        try {
            // The number and order of arguments must match the plug-in method's parameters, or
            // Invoke throws and the count falls back to 0.
            o_result = _licsitecount.Invoke(_licobj, o_licparams);
        } catch (Exception ex) {
            GlobalProperties.LogEvent("Failed to get license count for addon.\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
            o_result = (int)0;
        }
        // Only an exact int is accepted; a long or a string holding a number also yields 0.
        if (o_result.GetType() == typeof(int)) {
            return (int)o_result;
        }
        return 0;
    }

    /// <summary>
    /// Returns true when licensing is off; otherwise true only if the validate method returns a
    /// boxed Boolean true, so missing pieces, a thrown exception or any other result mean invalid.
    /// </summary>
    public bool LicenseValid()
    {
        if (!_shouldlicense) return true;
        if (_licobj == null) return false;
        if (_licvalidate == null) return false;

        // Arguments are built the same way as in LicenseSiteCount, from the current scope's
        // properties.
        object[] o_licparams = null;
        if (_licparams != null && _licparams.Length > 0) {
            o_licparams = new object[_licparams.Length];
            for (int i = 0; i < _licparams.Length; i++) {
                LicenseParameterInfo param = _licparams[i];
                switch (param.PropertyType) {
                    case CustomDataType.Server:
                        o_licparams[i] = this.GetServerProperty(param.PropertyName);
                        break;
                    case CustomDataType.Site:
                        o_licparams[i] = this.GetSiteProperty(param.PropertyName);
                        break;
                    case CustomDataType.Group:
                        o_licparams[i] = this.GetGroupProperty(param.PropertyName);
                        break;
                    case CustomDataType.Project:
                        o_licparams[i] = this.GetProjectProperty(param.PropertyName);
                        break;
                    case CustomDataType.Kiosk:
                        o_licparams[i] = this.GetKioskProperty(param.PropertyName);
                        break;
                    case CustomDataType.User:
                        o_licparams[i] = this.GetUserProperty(param.PropertyName);
                        break;
                }
            }
        }

        object o_result = null;
        try {
            o_result = _licvalidate.Invoke(_licobj, o_licparams);
        } catch (Exception ex) {
            GlobalProperties.LogEvent("Error while validating addon license.\r\nDetails:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Warning);
            o_result = false;
        }
        return (o_result.GetType() == typeof(Boolean) && (Boolean)o_result == true);
    }

    #region Access to Data Services

    /// <summary>
    /// Every property is stored under the value Crypto.MD5_HashW returns for the addon name
    /// followed by the property name, so two properties of one addon differ only by name; returns
    /// null when the kiosk has no item under that key.
    /// </summary>
    public string GetKioskProperty(int KID, string PropertyName)
    {
        CustomKioskData kdata = null;
        CustomDataItem kdataitem = null;
        string propertykey = null;
        try {
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            kdata = new CustomKioskData(KID, 0);
            kdataitem = kdata[propertykey];
            if (kdataitem == null) return null;
            return kdataitem.Data;
        } finally {
            kdata = null;
            kdataitem = null;
            propertykey = null;
        }       
    }

    public string GetKioskProperty(string PropertyName)
    {
        // Reads from the kiosk currently selected in GlobalProperties.
        return this.GetKioskProperty(GlobalProperties.cSelectedKioskID, PropertyName);
    }

    /// <summary>
    /// Writes to the selected kiosk. A new key is first registered in the kiosk name list, saved,
    /// and looked up again, so the item can be created with that name's NameID; an existing item
    /// just gets the new value.
    /// </summary>
    public void SetKioskProperty(string PropertyName, string Value)
    {
        CustomKioskData kdata = null;
        CustomDataItem kdataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            int kid = GlobalProperties.cSelectedKioskID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            kdata = new CustomKioskData(kid, 0);
            kdataitem = kdata[propertykey];
            if (kdataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.Kiosk);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        // Thrown when saving the name list did not make the key appear, so no item
                        // is written.
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to kiosk data
                kdataitem = new CustomDataItem(kid, datanamelist[nameindex].NameID, Value);
                kdata.Add(kdataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                kdataitem.Data = Value;
            }
            // Saved with the service token, not the current user's.
            kdata.SaveItems(UserToken.ServiceToken);
        } finally {
            kdata = null;
            kdataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    /// <summary>
    /// Reads for the user in GlobalProperties.cUsertoken, so that token must be set.
    /// </summary>
    public string GetUserProperty(string PropertyName)
    {
        CustomUserData udata = null;
        CustomDataItem udataitem = null;
        string propertykey = null;
        try {
            int uid = GlobalProperties.cUsertoken.UserID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            udata = new CustomUserData(uid, 0);
            udataitem = udata[propertykey];
            if (udataitem == null) return null;
            return udataitem.Data;
        } finally {
            udata = null;
            udataitem = null;
            propertykey = null;
        }
    }

    public void SetUserProperty(string PropertyName, string Value)
    {
        CustomUserData udata = null;
        CustomDataItem udataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            // The same create-or-update sequence as the kiosk setter, scoped to the current user's
            // id.
            int uid = GlobalProperties.cUsertoken.UserID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            udata = new CustomUserData(uid, 0);
            udataitem = udata[propertykey];
            if (udataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.User);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to user data
                udataitem = new CustomDataItem(uid, datanamelist[nameindex].NameID, Value);
                udata.Add(udataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                udataitem.Data = Value;
            }
            // Unlike the other setters, this save uses the current user's own token.
            udata.SaveItems(GlobalProperties.cUsertoken);
        } finally {
            udata = null;
            udataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    public string GetSiteProperty(string PropertyName)
    {
        CustomSiteData sdata = null;
        CustomDataItem sdataitem = null;
        string propertykey = null;
        try {
            // Scoped to GlobalProperties.cSiteID; Sites and the license parameters read site
            // values through here.
            int sid = GlobalProperties.cSiteID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            sdata = new CustomSiteData(sid, true);
            sdataitem = sdata[propertykey];
            if (sdataitem == null) return null;
            return sdataitem.Data;
        } finally {
            sdata = null;
            sdataitem = null;
            propertykey = null;
        }
    }

    public void SetSiteProperty(string PropertyName, string Value)
    {
        CustomSiteData sdata = null;
        CustomDataItem sdataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            // Same create-or-update sequence, registering the key in the site name list when
            // absent.
            int sid = GlobalProperties.cSiteID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            sdata = new CustomSiteData(sid, true);
            sdataitem = sdata[propertykey];
            if (sdataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.Site);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to site data
                sdataitem = new CustomDataItem(sid, datanamelist[nameindex].NameID, Value);
                sdata.Add(sdataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                sdataitem.Data = Value;
            }
            sdata.SaveItems(UserToken.ServiceToken);
        } finally {
            sdata = null;
            sdataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    public string GetGroupProperty(string PropertyName)
    {
        CustomGroupData gdata = null;
        CustomDataItem gdataitem = null;
        string propertykey = null;
        try {
            // Scoped to GlobalProperties.cGroupID.
            int gid = GlobalProperties.cGroupID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            gdata = new CustomGroupData(gid, true);
            gdataitem = gdata[propertykey];
            if (gdataitem == null) return null;
            return gdataitem.Data;
        } finally {
            gdata = null;
            gdataitem = null;
            propertykey = null;
        }
    }

    public void SetGroupProperty(string PropertyName, string Value)
    {
        CustomGroupData gdata = null;
        CustomDataItem gdataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            // Same create-or-update sequence, registering the key in the group name list when
            // absent.
            int gid = GlobalProperties.cGroupID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            gdata = new CustomGroupData(gid, true);
            gdataitem = gdata[propertykey];
            if (gdataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.Group);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to group data
                gdataitem = new CustomDataItem(gid, datanamelist[nameindex].NameID, Value);
                gdata.Add(gdataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                gdataitem.Data = Value;
            }
            gdata.SaveItems(UserToken.ServiceToken);
        } finally {
            gdata = null;
            gdataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    public string GetProjectProperty(string PropertyName)
    {
        CustomProjectData pdata = null;
        CustomDataItem pdataitem = null;
        string propertykey = null;
        try {
            // Scoped to GlobalProperties.cProjectID.
            int pid = GlobalProperties.cProjectID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            pdata = new CustomProjectData(pid, true);
            pdataitem = pdata[propertykey];
            if (pdataitem == null) return null;
            return pdataitem.Data;
        } finally {
            pdata = null;
            pdataitem = null;
            propertykey = null;
        }
    }

    public void SetProjectProperty(string PropertyName, string Value)
    {
        CustomProjectData pdata = null;
        CustomDataItem pdataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            // Same create-or-update sequence, registering the key in the project name list when
            // absent.
            int pid = GlobalProperties.cProjectID;
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            pdata = new CustomProjectData(pid, true);
            pdataitem = pdata[propertykey];
            if (pdataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.Project);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to project data
                pdataitem = new CustomDataItem(pid, datanamelist[nameindex].NameID, Value);
                pdata.Add(pdataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                pdataitem.Data = Value;
            }
            pdata.SaveItems(UserToken.ServiceToken);
        } finally {
            pdata = null;
            pdataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    /// <summary>
    /// Server properties have no scope id; Sites reads the allowed-sites XML through here.
    /// </summary>
    public string GetServerProperty(string PropertyName)
    {
        CustomServerData cdata = null;
        CustomDataItem cdataitem = null;
        string propertykey = null;
        try {   
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            cdata = new CustomServerData();
            cdataitem = cdata[propertykey];
            if (cdataitem == null) return null;
            return cdataitem.Data;
        } finally {
            cdata = null;
            cdataitem = null;
            propertykey = null;
        }
    }

    public void SetServerProperty(string PropertyName, string Value)
    {
        CustomServerData cdata = null;
        CustomDataItem cdataitem = null;
        CustomDataNameList datanamelist = null;
        string propertykey = null;
        try {
            // Same create-or-update sequence, registering the key in the server name list when
            // absent.
            propertykey = Crypto.MD5_HashW(this._name + PropertyName);
            cdata = new CustomServerData();
            cdataitem = cdata[propertykey];
            if (cdataitem == null) {
                // get name ID
                datanamelist = new CustomDataNameList(0, CustomDataType.Server);
                int nameindex = datanamelist.IndexOf(propertykey);
                if (nameindex == -1) { // this is a new or unknown name, so let's see if we can add it (try to just write it in the db)
                    datanamelist.AddName(propertykey);
                    datanamelist.SaveList();
                    nameindex = datanamelist.IndexOf(propertykey);
                    if (nameindex == -1) { // still not added
                        throw new Exception("Name '" + propertykey + "' is invalid.  It is not part of the available name list.");
                    }
                }
                // add to server data
                cdataitem = new CustomDataItem(0, datanamelist[nameindex].NameID, Value);
                cdata.Add(cdataitem);
            } else {
                // if we get here, we know the item exists, so just reassign the value
                cdataitem.Data = Value;
            }
            cdata.SaveItems(UserToken.ServiceToken);
        } finally {
            cdata = null;
            cdataitem = null;
            datanamelist = null;
            propertykey = null;
        }
    }

    #endregion
}

/// <summary>
/// Ordered list of an addon's menu items with an optional selected index; Add links each item back
/// to this collection by its position.
/// </summary>
public class AddonMenuItemCollection
{
    private ArrayList itemlist;
    private Addon _parent;
    /// <summary>
    /// -1 means no item is selected.
    /// </summary>
    private int _selected_idx = -1;

    public AddonMenuItemCollection()
    {
        itemlist = new ArrayList();
    }

    public AddonMenuItem this[int index]
    {
        get { return (AddonMenuItem)itemlist[index]; }
        // Setting through the indexer does not update the item's Parent or ParentIndex, unlike
        // Add.
        set { itemlist[index] = value; }
    }

    public int Count
    {
        get { return itemlist.Count; }
    }

    public Addon Parent
    {
        get { return _parent; }
        internal set { _parent = value; }
    }

    /// <summary>
    /// Returns the position the ArrayList assigned, which is also stored as the item's ParentIndex.
    /// </summary>
    public int Add(AddonMenuItem ItemToAdd)
    {
        int i = itemlist.Add(ItemToAdd);
        this[i].Parent = this;
        this[i].ParentIndex = i;
        return i;
    }

    /// <summary>
    /// Later items shift down by one, but their ParentIndex values and SelectedIndex are left as
    /// they were.
    /// </summary>
    public void RemoveAt(int index)
    {
        itemlist.RemoveAt(index);
    }

    public int SelectedIndex
    {
        get { return _selected_idx; }
        set {
            // Accepts -1 through Count-1; with 3 items, 3 throws and 2 is accepted.
            if (value < -1 || value >= itemlist.Count) {
                throw new IndexOutOfRangeException("The index value must be within the bounds of the collection or -1 for no selection.");    
            }
            _selected_idx = value; 
        }
    }

    /// <summary>
    /// The page name is compared ignoring case and the tab number exactly; matches come back in
    /// insertion order, or as an empty array when none match.
    /// </summary>
    public AddonMenuItem[] GetItemsForPageandTab(string PageName, int TabNumber)
    {
        ArrayList itemlist = new ArrayList();
        for (int i = 0; i < this.Count; i++) {
            if (String.Compare(this[i].DisplayPage, PageName, true) == 0 && this[i].TabNumber == TabNumber) {
                itemlist.Add(this[i]);
            }
        }
        return (AddonMenuItem[])itemlist.ToArray(typeof(AddonMenuItem));
    }
}
