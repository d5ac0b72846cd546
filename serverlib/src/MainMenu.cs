/*
 * Builds the site and project lists for a user's main menu as DataTables, limited to what the
 * user's memberships include. Each list has an overload that takes a fresh connection from
 * GetDBConnection and disposes it after the table comes back, and one that uses the caller's
 * connection. Membership ids are collected without duplicates and joined into an IN clause filled
 * in by string.Format.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace serverlib
{
    /// <summary>
    /// Summary description for MainMenu.
    /// </summary>
    public class MainMenu
    {
        public static DataTable GetSiteListDT(Users.Roles.UserToken ut, bool fShowInActiveSites)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                return MainMenu.GetSiteListDT(ut, fShowInActiveSites, dbc);
            }
        }
        public static DataTable GetSiteListDT(Users.Roles.UserToken ut, bool fShowInActiveSites, IDbConnection dbc)
        {
            // Site memberships of the user drive the IN list; duplicate site ids are kept out.
            Users.Membership.UserSiteMembershipCollection membershipColl = Users.Membership.UserSiteMembershipCollection.GetUserSiteMembershipCollection(ut.UserID, dbc);
            List<string> siteIds = new List<string>(membershipColl.Count);
            for (int i = 0; i < membershipColl.Count; i++)
            {
                string curItem = membershipColl[i].SiteID.ToString();
                if (!siteIds.Contains(curItem)) siteIds.Add(curItem);
            }
            // With no memberships, IN (NULL) matches no row, so an empty table comes back instead
            // of a syntax error.
            if (siteIds.Count < 1) siteIds.Add("NULL");   // add dummy data to produce empty results if we get nothing back from above method
                
            int maxSites = Globals.MaxSiteCount;
            // The site list is capped at Globals.MaxSiteCount by TOP on MSSQL or LIMIT on MySQL;
            // other database types get no cap.
            string topSql = ((Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MSSQL) ? " TOP " + maxSites : "");
            string limitSql = ((Database.Settings.DataBaseType == Database.LORNETIXDatabaseType.DB_MYSQL41) ? " LIMIT " + maxSites : "");

            string activeSitesSql = "SELECT{1} site_id, site_name, active FROM tbl_site WHERE site_id IN ({0}) AND active > 0{2}";
            string inactiveSitesSql = "(SELECT site_id, site_name, active FROM tbl_site WHERE site_id IN ({0}) AND active < 1)";

            string sql;
            if (!fShowInActiveSites)
            {
                sql = activeSitesSql;
                // ORDER BY goes in front of LIMIT, so on MySQL with a cap of 50 the query ends
                // "active > 0 ORDER BY site_name LIMIT 50".
                limitSql = " ORDER BY site_name" + limitSql;
            }
            else
            {
                sql = activeSitesSql;
                // Here the cap applies only to the bracketed active query, while inactive sites
                // come in uncapped and the union is ordered by name.
                sql = "(" + sql + ") UNION " + inactiveSitesSql + " ORDER BY site_name";
            }

            // Both templates use {0}, so one Format call fills the id list into the active and
            // inactive parts alike.
            sql = string.Format(sql, string.Join(",", siteIds.ToArray()), topSql, limitSql);

            DataTable retDT = CS_Utility_Lib.Database.Utils.GetDataTable(sql, dbc);
            return retDT;
        } // END method

        public static DataTable GetProjectListDT(Users.Roles.UserToken ut, int SiteID, bool fShowInActiveProjects)
        {
            using (IDbConnection dbc = Database.UtilityFunctions.GetDBConnection())
            {
                return MainMenu.GetProjectListDT(ut, SiteID, fShowInActiveProjects, dbc);
            }
        }
        public static DataTable GetProjectListDT(Users.Roles.UserToken ut, int SiteID, bool fShowInActiveProjects, IDbConnection dbc)
        {
            // Only the user's project memberships within the given site are used.
            Users.Membership.UserProjectMembershipCollection membershipColl = Users.Membership.UserProjectMembershipCollection.GetUserProjectMembershipCollection(ut.UserID, SiteID, dbc);
            List<string> projectIds = new List<string>(membershipColl.Count);
            for (int i = 0; i < membershipColl.Count; i++)
            {
                string curItem = membershipColl[i].ProjectID.ToString();
                if (!projectIds.Contains(curItem)) projectIds.Add(curItem);
            }
            // Same IN (NULL) placeholder as for sites, giving an empty result.
            if (projectIds.Count < 1) projectIds.Add("NULL"); // add dummy data to produce empty results if we get nothing back from above method 

            // The project list has no row cap, unlike the site list.
            string sql = "SELECT Project_ID, Project, active FROM tbl_project WHERE site_id = {0} AND Project_ID IN ({1})";
            if (!fShowInActiveProjects) sql += " AND active > 0";
            sql += " ORDER BY Project";
            sql = string.Format(sql, SiteID, string.Join(",", projectIds.ToArray()));

            DataTable retDT = CS_Utility_Lib.Database.Utils.GetDataTable(sql, dbc);
            return retDT;
        } // END method

    } // END class MainMenu
} // END namespace serverlib
