using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Synobex.CommonUtilities.AddonUtilLib
{
    /// <summary>
    /// What every add-on page does: reach the console's database and fit into the console's
    /// master page.
    /// </summary>
    public static class CommonAddonsUtil
    {
        /// <summary>
        /// The console database as the Synobex libraries take it (a SQL Server style connection
        /// string), from serverlib's settings.
        /// </summary>
        public static string GetDBConnStringUsingKioServerLib()
        {
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.DataSource = serverlib.Database.Settings.DataBaseServer;
            sb.InitialCatalog = serverlib.Database.Settings.DataBaseName;
            sb.UserID = serverlib.Database.Settings.DataBaseUser;
            sb.Password = serverlib.Database.Settings.DataBasePassword;
            return sb.ConnectionString;
        }

        /// <summary>
        /// Links the add-on's style sheet (addon.css beside the page) into the current page's head.
        /// </summary>
        public static void LoadAddonCss()
        {
            HtmlLink css = new HtmlLink();
            css.Href = "addon.css";
            css.Attributes["rel"] = "stylesheet";
            css.Attributes["type"] = "text/css";
            ((Page)HttpContext.Current.Handler).Header.Controls.Add(css);
        }

        /// <summary>
        /// Gives the master page's right header (the panel "rightheader") the page's CSS class.
        /// </summary>
        public static void AssignCSSToRightHeader(string CssClass)
        {
            ((Panel)((Page)HttpContext.Current.Handler).Master.FindControl("rightheader")).CssClass = CssClass;
        }

        /// <summary>
        /// The right header with the master page's own class.
        /// </summary>
        public static void AssignCSSToRightHeader()
        {
            AssignCSSToRightHeader("rightheader");
        }
    }
}
