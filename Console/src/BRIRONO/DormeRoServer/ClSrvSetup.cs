using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Data;

/// <summary>
/// Orders FileInfo objects by CreationTime for use with non-generic sorts such as Array.Sort(array,
/// IComparer); a cast of anything that is not a FileInfo throws InvalidCastException.
/// </summary>
public class FileComparer : System.Collections.IComparer
{
    public FileComparer()
    {

    }

    /// <summary>
    /// Without this constructor m_direction keeps its default value, which is
    /// SortDirection.Ascending.
    /// </summary>
    public FileComparer(System.Web.UI.WebControls.SortDirection direction)
    {
        m_direction = direction;
    }
    private System.Web.UI.WebControls.SortDirection m_direction;
    #region IComparer Members

    int System.Collections.IComparer.Compare(Object x, Object y)
    {
        System.IO.FileInfo file1 = (System.IO.FileInfo)x;
        System.IO.FileInfo file2 = (System.IO.FileInfo)y;

        // Uses the non-short-circuit & operator, but each side is only a null test, so the result
        // matches &&.
        if (file1 == null & file2 == null)
        {
            return 0;
        }
        // A null entry sorts before every file when ascending and after every file when
        // descending.
        if (file1 == null & file2 != null)
        {
            if (m_direction == System.Web.UI.WebControls.SortDirection.Descending)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        if (file1 != null & file2 == null)
        {
            if (m_direction == System.Web.UI.WebControls.SortDirection.Descending)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else
        {

            // Descending order is made by swapping the operands rather than negating the result,
            // so an equal pair still returns 0.
            if (m_direction == System.Web.UI.WebControls.SortDirection.Descending)
            {
                return file2.CreationTime.CompareTo(file1.CreationTime);
            }
            else
            {
                return file1.CreationTime.CompareTo(file2.CreationTime);
            }

        }

    }

    #endregion
}


/// <summary>
/// Dormero.Server specific Server-Side ViewState Adapter
/// </summary>
namespace BRIRONO.DormeRoServer
{
    /// <summary>
    /// Keeps page view state in the session instead of a hidden form field, so pages stay small but
    /// session memory grows with each page held in state.
    /// </summary>
    public class LORNETIXViewStateAdapter : System.Web.UI.Adapters.PageAdapter
    {
        public override System.Web.UI.PageStatePersister GetStatePersister()
        {
            return new SessionPageStatePersister(this.Page);
        }
    } 
}


/// <summary>
/// Class to help facilitate communication with the DormeRo Server Service
/// </summary>
public class ASPHostUtils
{
    #region enum/Struct Declaration

    //stores all possible server functions called from ASP website.
    //-- Any changes to these enums and structs requires the same changes 
    //-- inside the service as well.
    public enum WebServiceFunctions
    {
        /// <summary>
        /// The numeric values are sent over the wire in the JSON request, so an entry must never be
        /// renumbered or reordered without the service changing too.
        /// </summary>
        Unknown = -1,
        GetSVNINFO = 0,
        CreateSite,
        CreateSiteUser,
        UpdateSiteDetails,
        MarkSiteForDeletion,
        GetKioskCount,
        GetAllSiteNames,
        /// <summary>
        /// The explicit 8 matches the implicit count from GetSVNINFO = 0, so inserting a member
        /// above this line would clash with it.
        /// </summary>
        GetSiteOverview = 8,
    }

    //stores the possible results from talking to the server. these results should
    //match the result enum on the server side.
    public enum WebServiceResults
    {
        /// <summary>
        /// The reply header holds the name or number of one of these values and is parsed with
        /// Enum.Parse.
        /// </summary>
        Success = 0,
        Exception = 1
    }

    //Struct used when query the server for SVN Info. Only used for Query.
    public struct SVNInfo
    {
        public string BuildTime;
        public string BuildMachine;
        public string RevisionString;
        public Nullable<int> RevisionNumber;
        public string RevisionNumberString;

        /// <summary>
        /// Indented JSON of every field, for display or logging.
        /// </summary>
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }
    }

    
    /// <summary>
    /// Class used any time parameters need to be passed to the service. Uses 
    /// Nullable Types to denote if a variable has been assigned a value or not
    /// </summary>
    public class RequestParameters
    {
        /// <summary>
        /// Unknown is the default, so a request sent without setting Function carries -1.
        /// </summary>
        public WebServiceFunctions Function = WebServiceFunctions.Unknown;
        public string SiteName;
        /// <summary>
        /// A null field means "not given"; the Set* flags below say separately whether a field
        /// should be applied on update, since a null value may itself be what the caller wants to
        /// apply.
        /// </summary>
        public Nullable<ulong> NewVHDSize = null;
        public Nullable<bool> SetSiteExpireDate = null;
        public Nullable<DateTime> SiteExpireDate = null;
        public Nullable<bool> SetMaxKioskCount = null;
        public Nullable<int> MaxKioskCount = null;
        public Nullable<bool> SetSiteDeleteDays = null;
        public Nullable<int> SiteDeleteDays = null;
        public Nullable<bool> SetSiteActive = null;
        public Nullable<bool> SiteActive = null;
        public NewUserDetails NewUserDet;
    }

    //used as return from getsiteconfig -- settings flags and values are different here because of Nullable Types
    public class SiteConfig
    {
        public Nullable<int> MaxKioskCount;
        public Nullable<DateTime> SiteExpireDate;
        public Nullable<int> SiteDeleteDays;
        public Nullable<bool> Active;
    }

    //used if you want to create a new user with an existing site.
    public class NewUserDetails
    {
        public string FirstName;
        public string Lastname;
        public string EmailAddress;
        public string LogonName;
        public string Password;
        public bool IsSiteAdmin;
    }


    #endregion

    private Uri webSvcUri;
    private string apiKey;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="serviceUri">Uri to the Dormero.Serverweb service</param>
    /// <param name="serviceAPIKey">API key used to communicate with the service. Should match the key in the ASP sites web.config</param>
    public ASPHostUtils(Uri serviceUri, string serviceAPIKey)
    {
        webSvcUri = serviceUri;
        // A null key is sent as an empty header value instead of making Headers.Add fail.
        apiKey = (serviceAPIKey ?? string.Empty); // assign the api key.. if its null, define it as empty
    }

    //****************************************
    #region Service Method Wrappers

    /// <summary>
    /// This grabs the svn information from the server. The version of the server
    /// can be gathered from this.
    /// </summary>
    /// <returns></returns>
    public SVNInfo GetSVNInfo()
    {

        RequestParameters rp = new RequestParameters(); //allocate params
        rp.Function = WebServiceFunctions.GetSVNINFO;

        byte[] retbytes = ProcessRequest(rp); //call the service

        SVNInfo retval = Newtonsoft.Json.JsonConvert.DeserializeObject<SVNInfo>( //convert json back to SVNInfo
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;

    }

    /// <summary>
    /// Gets a list of all the active site names on the server.
    /// </summary>
    /// <returns></returns>
    public string[] GetAllSiteNames()
    {

        RequestParameters rp = new RequestParameters(); //allocate params
        rp.Function = WebServiceFunctions.GetAllSiteNames;

        byte[] retbytes = ProcessRequest(rp); //call the service

        string[] retval = 
            Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>( //convert json back to string array
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;

    }





    /// <summary>
    /// Creates a new site on the server
    /// </summary>
    /// <param name="newSiteName">name of the new site. Currently limited to 50 characters including the -!-</param>
    /// <param name="newVHDSizeBytes">size of the folder (not in Megabytes). Can pass null to assign the default</param>
    /// <param name="maxKioskCount">number of allowed kiosks to connect to the server eg: 1</param>
    /// <param name="siteExpireDate">Date to disable the site</param>
    /// <param name="siteDeleteDays">Days to hold a site thats expired or is set to deactive before deletion. Use null</param>
    /// <returns>Returns the Dormero.Server siteid on success</returns>
    public string CreateSite(string newSiteName, Nullable<ulong> newVHDSizeBytes, Nullable<int> maxKioskCount, Nullable<DateTime> siteExpireDate, Nullable<int> siteDeleteDays)
    {

        RequestParameters rp = new RequestParameters(); //allocate params
        rp.Function = WebServiceFunctions.CreateSite;
        rp.SiteName = newSiteName;
        rp.NewVHDSize = newVHDSizeBytes;
        rp.MaxKioskCount = maxKioskCount;
        rp.SiteExpireDate = siteExpireDate;
        rp.SiteDeleteDays = siteDeleteDays;

        byte[] retbytes = ProcessRequest(rp); //call the service

        // The reply is a JSON string literal, quoted, so it is deserialized and not decoded as
        // plain text.
        string retval = Newtonsoft.Json.JsonConvert.DeserializeObject<string>( //convert json back to the site id string
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;

    }

    /// <summary>
    /// Creates a new user within a site. 
    /// </summary>
    /// <param name="siteName">Site name to apply user to</param>
    /// <param name="userDet">user details class. Requires Firstname, lastname, email, logon, password, site admin set</param>
    /// <returns>New user id</returns>
    public int CreateNewUser(string siteName, NewUserDetails userDet)
    {
        RequestParameters rp = new RequestParameters();
        rp.Function = WebServiceFunctions.CreateSiteUser;
        rp.SiteName = siteName;
        rp.NewUserDet = userDet;

        byte[] retbytes = ProcessRequest(rp);

        int retval = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;
    }

    /// <summary>
    /// Updates an already created site
    /// </summary>
    /// <param name="siteName">Site to be updated</param>
    /// <param name="config">Class containing the config of the site. All settings can be null</param>
    /// <param name="setMaxKiosks">if true, will set all maxkiosk to value defined in config</param>
    /// <param name="setSiteExpire">if true, sets site expire date to date defined in config</param>
    /// <param name="setDeleteDays">if true, sets delete days to days defined in config</param>
    /// <param name="setActive">if true, sets site to be active or deactive based off config value</param>
    public void SetSiteConfig(string siteName, SiteConfig config, bool setMaxKiosks, bool setSiteExpire, bool setDeleteDays, bool setActive)
    {
        RequestParameters rp = new RequestParameters();
        rp.Function = WebServiceFunctions.UpdateSiteDetails;
        rp.SiteName = siteName;
        rp.SetMaxKioskCount = setMaxKiosks;
        rp.MaxKioskCount = config.MaxKioskCount;
        rp.SetSiteExpireDate = setSiteExpire;
        rp.SiteExpireDate = config.SiteExpireDate;
        rp.SetSiteDeleteDays = setDeleteDays;
        rp.SiteDeleteDays = config.SiteDeleteDays;
        rp.SetSiteActive = setActive;
        rp.SiteActive = config.Active;

        byte[] retbytes = ProcessRequest(rp);

        // The reply is parsed only to surface a malformed response as an exception; the resulting
        // object is discarded.
        SiteConfig retval = Newtonsoft.Json.JsonConvert.
            DeserializeObject<SiteConfig>(
            System.Text.Encoding.UTF8.GetString(retbytes));
    }

    /// <summary>
    /// Gets the info about a site. This will include alot of the defaults. 
    /// </summary>
    /// <param name="siteName">name of the site to gather info about</param>
    /// <returns></returns>
    public SiteConfig GetSiteConfig(string siteName)
    {
        RequestParameters rp = new RequestParameters();
        // Sends the same function code as SetSiteConfig, but with every Set* flag left null, so
        // the call reads the current settings and changes none of them.
        rp.Function = WebServiceFunctions.UpdateSiteDetails;
        rp.SiteName = siteName;

        byte[] retbytes = ProcessRequest(rp);

        SiteConfig retval = Newtonsoft.Json.JsonConvert.
            DeserializeObject<SiteConfig>(
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;
    }

    /// <summary>
    /// Marks a site to be deleted. Server will actually perform deletion of the vhd and remove the site from kioship tables. 
    /// </summary>
    /// <param name="siteName">name of the site to delete</param>
    public void MarkSiteForDeletion(string siteName)
    {
        RequestParameters rp = new RequestParameters();
        rp.Function = WebServiceFunctions.MarkSiteForDeletion;
        rp.SiteName = siteName;

        byte[] retbytes = ProcessRequest(rp);

        // The boolean result is discarded; failure reaches the caller only through an exception
        // from ProcessRequest.
        bool retval = Newtonsoft.Json.JsonConvert.DeserializeObject<bool>(
            System.Text.Encoding.UTF8.GetString(retbytes));
    }

    /// <summary>
    /// Gets the number of allowed kiosks for the given site
    /// </summary>
    /// <param name="siteName">Name of the site</param>
    /// <returns>Max Kiosk count</returns>
    public int GetKioskCount(string siteName)
    {
        RequestParameters rp = new RequestParameters();
        rp.Function = WebServiceFunctions.GetKioskCount;
        rp.SiteName = siteName;

        byte[] retbytes = ProcessRequest(rp);

        int retval = Newtonsoft.Json.JsonConvert.DeserializeObject<int>(
            System.Text.Encoding.UTF8.GetString(retbytes));

        return retval;
        
    }

    /// <summary>
    /// Returns an overview of the site, showing info like vhd size and react version.
    /// </summary>
    /// <returns></returns>
    public DataTable GetSiteOverview()
    {
        // An empty array leaves SiteName null, which asks the service for every site.
        return GetSiteOverview(new string[0]);
    }




    /// <summary>
    ///  Returns an overview of the sites, showing info like vhd size and react version. Allows 
    ///  for passing in a set of sites to see info about.
    /// </summary>
    /// <param name="siteNames">names of the sites</param>
    /// <returns></returns>
    public DataTable GetSiteOverview(params string[] siteNames)
    {
        RequestParameters rp = new RequestParameters();
        rp.Function = WebServiceFunctions.GetSiteOverview;

        //convert any input names to comma seperated to pass to the service
        if (siteNames != null && siteNames.Length > 0)
        {
            // Names are joined with commas without escaping, so a name that itself contains a
            // comma would be split apart.
            rp.SiteName = string.Join(",", siteNames);
        }

        byte[] retbytes = ProcessRequest(rp);

        DataTable ret =
            Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(
            System.Text.Encoding.UTF8.GetString(retbytes));

        // If the reply is JSON null, ret is null and this line throws NullReferenceException.
        ret.TableName = "tbl_site"; //name needs to set since there is no easy way to serialize/deserialize a datatable

       return ret;
               
    }

    #endregion

    /// <summary>
    /// Handles all the communication with the server. 
    /// </summary>
    /// <param name="rp">Class containing variables need to perform a set operation on the server.</param>
    /// <returns>Byte array contain the bytes of the returned value</returns>
    /// <remarks>Tries to use WebClient to communicate. For best results, use RequestParameters for set variables</remarks>
    private byte[] ProcessRequest(RequestParameters rp)
    {
        using (System.Net.WebClient slurper = new System.Net.WebClient())
        {
            slurper.Headers.Add("DORMERO_SERVER_API_KEY", apiKey);
            slurper.Encoding = System.Text.Encoding.UTF8;
            var paramsHolder = new System.Collections.Specialized.NameValueCollection();

            //encode class to json, uses the newtonsoft json dll
            paramsHolder.Add("DORMERO_SERVER_ASP_PARAMS",
                Newtonsoft.Json.JsonConvert.SerializeObject(rp));


            // UploadValues form-encodes the collection, so the whole request travels as a single
            // JSON field of a form post.
            byte[] retBytes = slurper.UploadValues(webSvcUri, "POST", paramsHolder); // performs the http post and gathers back the reply (as bytes) 
           
            string header = slurper.ResponseHeaders["DORMERO_SERVER_ASP_RESULT"]; // used to determine if the function call was successful

            if (header == null) //check header, if its blank, throw exception
            {
                throw new Exception("Invalid result header from web service.");
            }

            //convert the response header back into an enum which denotes success/exception
            WebServiceResults result = (WebServiceResults)Enum.Parse(typeof(WebServiceResults), header);

            switch (result) //process results
            {
                case WebServiceResults.Success: //success. return bytes received from server speaking json.
                    return retBytes;

                case WebServiceResults.Exception: //exception. Determine the type of exception thrown on the server
                    //and throw a local one back
                    Type expType = Type.GetType(slurper.ResponseHeaders["DORMERO_SERVER_ASP_RESULT_EXC_TYPE"], false);
                    // Keeps the reply from being deserialized into any type that is not an
                    // exception.
                    if (expType != null && !typeof(Exception).IsAssignableFrom(expType))
                    {
                        expType = null; //only exception types are rebuilt from the reply
                    }
                    Exception innerException = Newtonsoft.Json.JsonConvert.DeserializeObject(
                            slurper.Encoding.GetString(retBytes), expType) as Exception;

                    // The server exception, when it could be rebuilt, is attached as
                    // InnerException; otherwise InnerException is null.
                    throw new System.Exception("Web service call returned an exception.", innerException);

                default: //some unknown result type...
                    throw new System.Exception(string.Format("Unknown result type '{0}' returned from web service.",
                        result));
            } 
        }
    }


    
}
