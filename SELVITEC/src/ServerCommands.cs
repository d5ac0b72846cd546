/*
 * Finds the screenshot folder for the current request's kiosk and reads the site's screenshot
 * limit. Both depend on Globals.CurrentClientRequest.
 */
using System;
using System.IO;
using Database = CS_Utility_Lib.Database;

namespace SELVITEC
{
    public static partial class ServerCommands
    {
        /// <summary>
        /// Uses the tbl_conf screenshot_base_path value, or else the ASP_Folder setting plus
        /// data_transfer\Screenshots. For example, C:\web gives C:\web\data_transfer\Screenshots.
        /// The base must exist or an exception is thrown. The per-kiosk subfolder, such as ...\2\15
        /// for site 2 and kiosk 15, is then created if absent.
        /// </summary>
        private static String GetScreenShotDirectory()
        {
            string basePathQr = "SELECT description FROM tbl_conf WHERE parameter = 'screenshot_base_path'";
            object basePathObj = Database.Utils.GetDataObject(basePathQr, Globals.GlobalDBConn);

            if (basePathObj == null || basePathObj == DBNull.Value)
            {
                basePathObj = Globals.Settings.LORNETIXBaseKey.GetString(string.Empty, "ASP_Folder", string.Empty);
                if (!(basePathObj as string).EndsWith("\\"))
                {
                    basePathObj = (basePathObj as string) + "\\";
                }
                basePathObj = (basePathObj as string) + "data_transfer\\Screenshots";
            }

            string _baseDir = basePathObj.ToString();
            if (!Directory.Exists(_baseDir))
            {
                throw new Exception(string.Format("Screenshot base path ({0}) does not exist.", _baseDir));
            }
            _baseDir = string.Format("{0}\\{1}\\{2}", _baseDir, Globals.CurrentClientRequest.SiteID, Globals.CurrentClientRequest.KioskID);

            Directory.CreateDirectory(_baseDir);
            return _baseDir;

        }

        /// <summary>
        /// Returns the screenshot limit for the current request's site, using the shared
        /// connection.
        /// </summary>
        private static int GetMaxKioskScreenshots()
        {
            return serverlib.Sites.UtilityFunctions.GetMaxKioskScreenshots(Globals.CurrentClientRequest.SiteID, Globals.GlobalDBConn);
        }
    }
}
