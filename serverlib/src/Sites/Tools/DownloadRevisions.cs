using System;
using serverlib.Users.Roles;
using System.ServiceModel;
using System.Data.Odbc;
using serverlib.ContentUpdate;
using serverlib.Database;
using serverlib.Sites;
using serverlib.Sites.Tools;

namespace serverlib.Sites.Tools
{
    /// <summary>
    /// Holds one site and the release to push to it; set SiteRevId before calling Save.
    /// </summary>
    public class DownloadRevisions
    {
        /// <summary>
        /// The SiteId of the content that is to have its revision id updated. [PRIVATE MEMBER]
        /// </summary>
        private int _LORNETIX_SiteId;

        /// <summary>
        /// The site release id that is to be pushed out to all kiosks in the site. [PRIVATE MEMBER]
        /// </summary>
        private int _LORNETIX_SiteRevId;

        /// <summary>
        /// Constructor that sets the site id of this site object.
        /// </summary>
        public DownloadRevisions(int SiteId)
        {
            _LORNETIX_SiteId = SiteId;
        }

        /// <summary>
        /// The normal destructor.  
        /// Destroys the managed resource(s) inside this object's container. [API]
        /// </summary>
        ~DownloadRevisions()
        {
            //Destroy any resource that simply has to be destroyed...
            _LORNETIX_SiteId = 0;
        }

        /// <summary>
        /// The site id of site to update. [READ-ONLY]
        /// </summary>
        public int SiteId
        {
            get
            {
                return _LORNETIX_SiteId;
            }
        }

        /// <summary>
        /// The site release id that is to be pushed out to all kiosks in the site.
        /// </summary>
        public int SiteRevId
        {
            get
            {
                return _LORNETIX_SiteRevId;
            }
            set
            {
                _LORNETIX_SiteRevId = value;
            }
        }

        //***********************************************************************
        /// <summary>
        /// Method that will store the settings of this object in the DB.  
        /// Throws TokenPermissionException
        /// </summary>
        /// <param name="ut">The user token of the admin issuing this edit.</param>
        //***********************************************************************
        public void Save(UserToken ut)
        {
            // Permission is checked before anything else, so a token without site edit rights
            // never reaches the release lookup or the database.
            if (!ut.DoesTokenAllow(RolePerms.EditProjectsFull, _LORNETIX_SiteId, RoleAccessType.Site))
            {
                throw new TokenPermissionException(
                        "The user token provided does not have the necessary" +
                        " permissions for updating kiosks in this site."
                    );
            }

            // Keeps a release from another site from being pushed to this site's kiosks. If
            // SiteRevId was never set, the id checked here is 0.
            if (!serverlib.ContentUpdate.UtilityFunctions.SiteIdLinkedToReleaseId(_LORNETIX_SiteId, _LORNETIX_SiteRevId))
            {
                throw new Exception("The specified release id does not belong to the specified site id.");
            }

            string sQry = string.Empty;
            OdbcCommand myCmd = null;
            OdbcConnection myConn = null;
            // Sets the download release on every kiosk whose project belongs to this site; a site
            // with no projects or kiosks updates no rows and raises no error.
            sQry = "UPDATE tbl_kiosk"
                + " SET Dl_SiteRevId = ?"
                + " FROM tbl_project INNER JOIN tbl_kiosk ON tbl_project.Project_ID = tbl_kiosk.project_ID"
                + " WHERE (tbl_project.site_id = ?)";

            myConn = serverlib.Database.UtilityFunctions.GetDBConnection();
            myConn.Open();
            myCmd = new OdbcCommand(sQry, myConn);
            // ODBC binds parameters by position, not by name, so these two must be added in the
            // same order as the question marks: release id first, then site id.
            myCmd.Parameters.AddWithValue("@SiteRevId", _LORNETIX_SiteRevId);
            myCmd.Parameters.AddWithValue("@SiteId", _LORNETIX_SiteId);
            myCmd.ExecuteNonQuery();
            myCmd = null;
            myConn.Close();
            myConn = null;
        }
    }
}
