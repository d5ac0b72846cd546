/*
 * Loads the service's settings and provides shared helpers for logging, database queries, mail and
 * COM security. The settings INI path comes from the default value of a registry key, and the file
 * is opened once and cached, with failures logged and returned as null. LogEvent writes every
 * entry under DispName in the "DormeRo Server" log. The push auth key is kept as a Base64 string
 * in that INI and cached in memory after the first read or write. Kiosk lookups query the project,
 * site and group tables and collect a kiosk's group ids, including every ancestor group reached
 * through group-to-group links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;
using CS_Utility_Lib;
using System.IO;

namespace LORNETIX_Service
{
  /// <summary>
  /// Provides LORNETIXService-level shared state.
  /// </summary>
  public static class Globals
  {
    /// <summary>
    /// Service name used as the Source argument in LogEvent calls.
    /// </summary>
    internal const string SvcName = "LORNETIXService";
    internal const string DispName = "LORNETIX Service";
    /// <summary>
    /// Compared in Main against FenmeVan.svn_rev.REVNUM; a lower revision makes the process log an
    /// error and exit.
    /// </summary>
    internal const int StatusChangeLibMinRev = 240;
    /// <summary>
    /// Compared in Main against svn_rev.REVNUM of CS_Utility_Lib before anything else runs.
    /// </summary>
    internal const int CSUtilityLibMinRev = 48;

    /// <summary>
    /// Cached INI; it stays null until a load succeeds, so a failed load is tried again on the next
    /// access.
    /// </summary>
    private static IniFile _SettingsIni;
    internal static IniFile SettingsIni
    {
      get
      {
        try
        {
          // If the registry key is missing, rk is null and the next line throws; the catch below
          // logs that and returns null.
          if (_SettingsIni == null)
          {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\DormeRo Server");
            string iPath = (string)rk.GetValue(string.Empty, string.Empty);
            if (iPath == null) { iPath = string.Empty; }
            // Ensures a separator before the file name, e.g. "C:\LORNETIX" becomes
            // "C:\LORNETIX\DormeRoServer.ini". A missing value resolves to "\DormeRoServer.ini".
            if (!iPath.EndsWith(@"\")) { iPath += @"\"; }
            iPath += "DormeRoServer.ini";

            // A missing file is treated as an error rather than creating a new INI, so callers see
            // null.
            if (!File.Exists(iPath)) { throw new System.IO.FileNotFoundException("The ini file could not be found.", iPath); }

            _SettingsIni = new IniFile(iPath);
          }

          return _SettingsIni;
        }
        catch (Exception ex)
        {
          // Callers must handle a null result, since every failure in loading ends here.
          LogEvent(Globals.SvcName, "Error loading ini file.\r\nDetails:\r\n\r\n" + ex.ToString(), EventLogEntryType.Error);
          return null;
        }
      }
    }

    /// <summary>
    /// Exceptions from registry access, source creation or writing are swallowed, so logging can
    /// never break the caller. Creating or deleting an event source usually needs administrator
    /// rights.
    /// </summary>
    internal static void LogEvent(string Source, string Message, EventLogEntryType EntryType)
    {
      try
      {
        // A source can belong to only one log, so if DispName was registered under a different log
        // it is removed before being recreated under "DormeRo Server".
        if (EventLog.SourceExists(Globals.DispName) && (EventLog.LogNameFromSourceName(Globals.DispName, System.Environment.MachineName) != "DormeRo Server")) { EventLog.DeleteEventSource(Globals.DispName); }
        // The check runs again because the previous line may have just deleted the source.
        if (!EventLog.SourceExists(Globals.DispName)) { EventLog.CreateEventSource(Globals.DispName, "DormeRo Server"); }
        EventLog.WriteEntry(Globals.DispName, Message, EntryType);
      }
      catch { }
    }

    /// <summary>
    /// Set once any read or write has run, after which the getter returns only the cached value and
    /// no longer reads the INI.
    /// </summary>
    private static bool __AndroidPushAuthKeyCached = false;
    private static string __AndroidPushAuthKey = null;
    internal static string AndroidPushAuthKey
    {
      get
      {
        string ret = null;

        try
        {
          // A cached null also returns here, so after a failed read the key stays null until the
          // setter is called.
          if (__AndroidPushAuthKeyCached) { ret = __AndroidPushAuthKey; return ret; }

          // Each access of SettingsIni may retry the load, and a failure there is logged before
          // null is returned.
          if (SettingsIni == null) { ret = null; return ret; }
          ret = SettingsIni.GetString(string.Empty, "AndroidPushAuthKey", null);
          if (String.IsNullOrEmpty(ret)) { ret = null; return ret; }
          // The stored value is Base64. The decoded bytes are passed by ref to D, and the
          // resulting buffer is read as UTF-8.
          byte[] buf = System.Convert.FromBase64String(ret);
          BRIRONO.DormeRo.Licensing.LicenseServerLib.D(ref buf);
          ret = Encoding.UTF8.GetString(buf);
          if (String.IsNullOrEmpty(ret)) { ret = null; return ret; }

          return ret;
        }
        catch (Exception)
        {
          // Any failure, including invalid Base64, gives null instead of an exception.
          ret = null; return ret;
        }
        finally
        {
          // Runs on every path, including the early returns and the catch, so the result is cached
          // whether or not it succeeded.
          __AndroidPushAuthKeyCached = true;
          __AndroidPushAuthKey = ret;
        }
      }
      set
      {
        try
        {
          // The cache is updated before the INI write, so the new value is used in memory even if
          // saving it fails. An empty string is cached as null.
          __AndroidPushAuthKeyCached = true;
          __AndroidPushAuthKey = String.IsNullOrEmpty(value) ? null : value;

          if (SettingsIni == null) { return; }
          // A null or empty value is still written, as the Base64 of the empty buffer after E, and
          // it reads back as null.
          if (value == null) { value = string.Empty; }
          byte[] buf = Encoding.UTF8.GetBytes(value);
          BRIRONO.DormeRo.Licensing.LicenseServerLib.E(ref buf);
          string fValue = System.Convert.ToBase64String(buf);
          SettingsIni.WriteString(string.Empty, "AndroidPushAuthKey", fValue);
        }
        catch (Exception)
        {
        }
      }
    }

    internal static string SmartDBFixString(string input)
    {
      return SmartDBFixString(input, false);
    }
    internal static string SmartDBFixString(string input, bool wrapInQuotes)
    {
      return SmartDBFixString(input, wrapInQuotes, false);
    }
    /// <summary>
    /// With handleNull set, a null input gives the bare SQL keyword NULL, which is never quoted
    /// even if wrapInQuotes is true.
    /// </summary>
    internal static string SmartDBFixString(string input, bool wrapInQuotes, bool handleNull)
    {
      if (handleNull && input == null) return "NULL";

      // The second argument is false here. The wrapping quotes, if wanted, are added separately
      // below.
      string rtn = serverlib.Database.UtilityFunctions.SmartFixStr(input, false);

      if (wrapInQuotes)
      {
        rtn = string.Format("'{0}'", rtn);
      }

      return rtn;
    }

    internal static string ArrayToCSVForSQL<T>(T[] input)
    {
      return ArrayToCSVForSQL<T>(input, false);
    }
    /// <summary>
    /// Joins the ToString of each element with commas, for example {1, 2, 3} gives "1,2,3", or
    /// "'1','2','3'" with wrapInTicks. A null array or a null element throws. Values are not
    /// escaped.
    /// </summary>
    internal static string ArrayToCSVForSQL<T>(T[] input, bool wrapInTicks)
    {
      StringBuilder sb = new StringBuilder();

      foreach (T o in input)
      {
        // The separator depends on the builder's length, not on the index, so unquoted empty
        // strings add nothing: {"", "a"} gives "a".
        if (sb.Length > 0) sb.Append(',');
        if (wrapInTicks) sb.AppendFormat("'{0}'", o.ToString()); else sb.Append(o.ToString());
      }

      // An empty result becomes NULL, so something like "IN (NULL)" still parses as SQL.
      if (sb.Length < 1) sb.Append("NULL");
      return sb.ToString();
    }

    #region Database stuff
    internal static bool GetKioskParentIds(int kioskId, System.Data.IDbConnection dbc, out int siteId, out int projId)
    {
      int siteGroupId;
      return GetKioskParentIds(kioskId, dbc, out siteId, out projId, out siteGroupId);
    }
    /// <summary>
    /// The outputs are all zero whenever false is returned. Only the first row is read.
    /// </summary>
    internal static bool GetKioskParentIds(int kioskId, System.Data.IDbConnection dbc, out int siteId, out int projId, out int siteGroupId)
    {
      siteId = 0;
      projId = 0;
      siteGroupId = 0;

      // The inner joins mean a kiosk whose project or site row is missing returns no row, just
      // like an unknown kiosk.
      string str = "SELECT tbl_kiosk.project_ID AS pid, tbl_project.site_id AS sid, tbl_site.group_id AS sgid FROM " +
                   "tbl_kiosk INNER JOIN tbl_project ON tbl_kiosk.project_ID = tbl_project.Project_ID INNER JOIN " +
                   "tbl_site ON tbl_project.site_id = tbl_site.site_id WHERE (tbl_kiosk.kiosk_id = {0})";
      str = string.Format(str, kioskId);

      System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(str, dbc);
      if (dt.Rows.Count < 1) { return false; }

      siteId = Convert.ToInt32(dt.Rows[0]["sid"]);
      projId = Convert.ToInt32(dt.Rows[0]["pid"]);
      siteGroupId = Convert.ToInt32(dt.Rows[0]["sgid"]);

      return true;
    }

    /// <summary>
    /// Adds to groupList without clearing it, and ids already in the list are skipped. The Kiosks
    /// and Projects queries come before the walk up through parent groups. The site's own group id
    /// is taken out at the end.
    /// </summary>
    internal static void GetAllGroupsFromKioskId(List<int> groupList, int kioskId, System.Data.IDbConnection dbc)
    {
      int projId, siteId, siteGroupId;

      // An unknown kiosk throws rather than returning an empty list.
      if (!GetKioskParentIds(kioskId, dbc, out siteId, out projId, out siteGroupId)) { throw new Exception("Couldn't get site id or project id."); }
      GetGroupsGeneric(serverlib.Groups.GroupItemType.Kiosks, groupList, kioskId, dbc);
      GetGroupsGeneric(serverlib.Groups.GroupItemType.Projects, groupList, projId, dbc);
      // i is fixed at the starting count; the Groups mode recurses by itself, so the parents added while
      // looping do not need another pass.
      for (int i = groupList.Count, j = 0; j < i; j++) { GetGroupsGeneric(serverlib.Groups.GroupItemType.Groups, groupList, groupList[j], dbc); }
      // Removes only one occurrence, which is all there is for ids added by GetGroupsGeneric,
      // since it never adds duplicates.
      groupList.Remove(siteGroupId);
    }
    /// <summary>
    /// Fetches the groups of a specified type for the specified ID into the specified list.
    /// </summary>
    /// <param name="mode">The mode to fetch the groups by (Kiosks - kiosk to group ID, Projects - project to group ID, Groups - group to group ID).</param>
    /// <param name="groupList">The list where the group data should be placed.</param>
    /// <param name="ID">The ID of the item for which its groups are being fetched.</param>
    /// <param name="dbc">The DB connection to fetch the group information.</param>
    /// <returns>Returns whether or not any data was returned from the database.</returns>
    private static bool GetGroupsGeneric(serverlib.Groups.GroupItemType mode, List<int> groupList, int ID, System.Data.IDbConnection dbc)
    {
      string SQLStr = null;
      switch (mode)
      {
        case serverlib.Groups.GroupItemType.Groups:
          SQLStr = "SELECT group_parent_id FROM tbl_group_group WHERE (group_child_id = " + ID.ToString() + ");";
          break;
        case serverlib.Groups.GroupItemType.Projects:
          SQLStr = "SELECT tbl_group.group_id FROM tbl_group_project INNER JOIN tbl_group ON tbl_group_project.group_id = tbl_group.group_id WHERE (project_id = " + ID.ToString() + ") ORDER BY group_name;";
          break;
        case serverlib.Groups.GroupItemType.Kiosks:
          SQLStr = "SELECT tbl_group.group_id FROM tbl_group_kiosk INNER JOIN tbl_group ON tbl_group_kiosk.group_id = tbl_group.group_id WHERE (kiosk_id = " + ID.ToString() + ") ORDER BY group_name;";
          break;
        default:
          // Any other mode runs no query and adds nothing.
          return false;
      }

      // Set to true only when at least one new id is added, so rows that are all duplicates give
      // false.
      bool RetVal = false;

      System.Data.DataTable dt = CS_Utility_Lib.Database.Utils.GetDataTable(SQLStr, dbc);
      foreach (System.Data.DataRow dr in dt.Rows)
      {
        int gId = Convert.ToInt32(dr[0]);
        // The Contains check also stops the Groups recursion on cyclic parent links, because a
        // group already seen is not expanded again.
        if (!groupList.Contains(gId))
        {
          groupList.Add(gId);
          RetVal = true;
          if (mode == serverlib.Groups.GroupItemType.Groups) { GetGroupsGeneric(serverlib.Groups.GroupItemType.Groups, groupList, gId, dbc); }
        }
      }

      return RetVal;
    }
    #endregion

    #region MailUtils
    /// <summary>
    /// Uses the System.Net.Mail.MailMessage and System.Net.Mail.SmtpClient classes.
    /// </summary>
    public static class MailUtils
    {
      /// <summary>
      /// Uses the System.Net.Mail.MailMessage and System.Net.Mail.SmtpClient classes.
      /// </summary>
      public static bool SendEmail(string To, string From, string Cc, string Bcc, string Subject, string Message, bool HtmlFormat, System.Net.Mail.MailPriority Priority, string SmtpServer, string SmtpUsername, string SmtpPassword, int SmtpPort, bool SmtpSsl)
      {
        // Returns true or throws. Empty To, From, Message or SmtpServer all throw, and an empty
        // Subject becomes "<No Subject>". The using block disposes the message on every path.
        using (System.Net.Mail.MailMessage Email = new System.Net.Mail.MailMessage())
        {
          #region Stage Email
          //To
          if ((To == null) || (To.Length == 0)) { throw new Exception("The 'To' field cannot be empty."); }
          // MailAddressCollection.Add accepts a comma-separated list, so To, Cc and Bcc can each
          // hold several addresses.
          Email.To.Add(To);

          //From
          if ((From == null) || (From.Length == 0)) { throw new Exception("The 'From' field cannot be empty."); }
          Email.From = new System.Net.Mail.MailAddress(From);
          // Sender is set to the same address as From.
          Email.Sender = Email.From;

          //Cc
          if ((Cc != null) && (Cc.Length > 0)) { Email.CC.Add(Cc); }

          //Bcc
          if ((Bcc != null) && (Bcc.Length > 0)) { Email.Bcc.Add(Bcc); }

          //Subject
          if ((Subject != null) && (Subject.Length > 0)) { Email.Subject = Subject; }
          else { Email.Subject = "<No Subject>"; }

          //Body
          if ((Message != null) && (Message.Length > 0)) { Email.Body = Message; }
          else { throw new Exception("The 'Message' field cannot be empty."); }

          Email.IsBodyHtml = HtmlFormat;
          Email.Priority = Priority;
          #endregion

          #region Send Email
          System.Net.Mail.SmtpClient smtp = null;
          try
          {
            smtp = new System.Net.Mail.SmtpClient();
            if (!((SmtpServer != null) && (SmtpServer.Length > 0))) { throw new Exception("The 'SmtpServer' field cannot be emtpy."); }
            smtp.Host = SmtpServer;
            smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            // Zero keeps the SmtpClient default port.
            if (SmtpPort != 0) { smtp.Port = SmtpPort; }
            smtp.EnableSsl = SmtpSsl;
            // Credentials are set when either value is non-empty, and the missing one becomes an
            // empty string. Otherwise the client's default credential settings are left as they
            // are.
            if ((!string.IsNullOrEmpty(SmtpUsername)) || (!string.IsNullOrEmpty(SmtpPassword)))
            {
              if (SmtpUsername == null) { SmtpUsername = string.Empty; }
              if (SmtpPassword == null) { SmtpPassword = string.Empty; }
              smtp.UseDefaultCredentials = false;
              smtp.Credentials = new System.Net.NetworkCredential(SmtpUsername, SmtpPassword);
            }

            smtp.Send(Email);
            return true;
          }
          finally
          {
            smtp = null;
          }
          #endregion
        }
      }
    }
    #endregion

    #region Native
    internal static class Native
    {
      #region Enums
      /// <summary>
      /// Values follow the COM RPC_C_IMP_LEVEL constants passed to CoInitializeSecurity.
      /// </summary>
      public enum RpcImpLevel
      {
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4
      }

      /// <summary>
      /// Values follow the COM RPC_C_AUTHN_LEVEL constants.
      /// </summary>
      public enum RpcAuthnLevel
      {
        Default = 0,
        None = 1,
        Connect = 2,
        Call = 3,
        Pkt = 4,
        PktIntegrity = 5,
        PktPrivacy = 6
      }

      /// <summary>
      /// Bit flags from the COM EOAC capabilities, which can be combined with OR for
      /// dwCapabilities.
      /// </summary>
      public enum EoAuthnCap
      {
          None            = 0x00,
          MutualAuth      = 0x01,
          StaticCloaking  = 0x20,
          DynamicCloaking = 0x40,
          AnyAuthority    = 0x80,
          MakeFullSIC     = 0x100,
          Default         = 0x800,
          SecureRefs      = 0x02,
          AccessControl   = 0x04,
          AppID           = 0x08,
          Dynamic         = 0x10,
          RequireFullSIC  = 0x200,
          AutoImpersonate = 0x400,
          NoCustomMarshal = 0x2000,
          DisableAAA      = 0x1000
      }
      #endregion

      #region EntryPoints

      /// <summary>
      /// Returns an HRESULT instead of throwing, so callers must check it. COM allows this call
      /// only once per process, before other COM security is set up.
      /// </summary>
      [System.Runtime.InteropServices.DllImport("ole32.dll")]
          public static extern int CoInitializeSecurity(
              IntPtr pVoid,
              int cAuthSvc,
              IntPtr asAuthSvc,
              IntPtr pReserved1,
              RpcAuthnLevel level,
              RpcImpLevel impers,
              IntPtr pAuthList,
              EoAuthnCap dwCapabilities,
              IntPtr pReserved3);

      #endregion
    }
    #endregion
  }
}
