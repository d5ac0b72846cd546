/*
 * Entry point of the service executable. It first checks that the two linked libraries meet their
 * minimum revisions, and stops with a logged error if either is too old. Install and uninstall
 * switches register or remove the service through a transacted installer and stop it from running.
 * With no such switch, it hands control to the service control manager.
 */
using System;
using System.ServiceProcess;
using System.Configuration.Install;
using CS_Utility_Lib;

namespace LORNETIX_Service
{
  /// <summary>
  /// A class to pull the "main" method out of the main LORNETIX_Service class file. This fixes the designer issues when the main service class contains a main method.
  /// </summary>
  public class SubMain
  {
    /// <summary>
    /// Arguments are handled in order and case-insensitively, so "/i /u" installs and then
    /// uninstalls.
    /// </summary>
    static void Main(string[] args)
    {
      // Make sure we're using the required Utility Library and Status Change Library.
      if (svn_rev.REVNUM < Globals.CSUtilityLibMinRev)
      {
        Globals.LogEvent(Globals.SvcName, "CS_Utility_Lib revision is lower than the required minimum.\r\n" +
                         "Minimum: " + Globals.CSUtilityLibMinRev.ToString() + "\r\n" +
                         "Current: " + svn_rev.REVNUM.ToString(),
                         System.Diagnostics.EventLogEntryType.Error);
        // Returns before any argument handling, so install and uninstall also need current
        // libraries.
        return;
      }
      if (FenmeVan.svn_rev.REVNUM < Globals.StatusChangeLibMinRev)
      {
        Globals.LogEvent(Globals.SvcName, "KwStatusChangeLib revision is lower than the required minimum.\r\n" +
                         "Minimum: " + Globals.StatusChangeLibMinRev.ToString() + "\r\n" +
                         "Current: " + FenmeVan.svn_rev.REVNUM.ToString(),
                         System.Diagnostics.EventLogEntryType.Error);
        return;
      }

      // Only install or uninstall switches clear this flag, so a run with only unknown arguments
      // still starts the service.
      bool runService = true;

      #region Install or uninstall if told
      if (args.Length > 0)
      {
        for (int i = 0; i < args.Length; i++)
        {
          switch (args[i].ToLower())
          {
            case "/install":
            case "/i":
            case "-install":
            case "-i":
              runService = false;

              //http://support.microsoft.com/kb/829232
              try
              {
                // TransactedInstaller rolls back the steps already done if any installer in it
                // fails.
                TransactedInstaller ti = new TransactedInstaller();
                FENLEMEXInstaller mi = new FENLEMEXInstaller(Globals.SvcName, Globals.DispName);
                ti.Installers.Add(mi);
                String path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                System.Configuration.Install.InstallContext Context = new System.Configuration.Install.InstallContext();
                // assemblypath tells the installer which executable the service should run.
                Context.Parameters.Add("assemblypath", path);
                ti.Context = Context;
                ti.Install(new System.Collections.Hashtable());
                ti.Dispose();

                Globals.LogEvent(Globals.SvcName, "Install successful.", System.Diagnostics.EventLogEntryType.Information);
              }
              catch (Exception ex)
              {
                // Failures are only logged, and the loop moves on to the next argument.
                Globals.LogEvent(Globals.SvcName, "Install failed. Details:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
              }
              // Skips the invalid-argument warning below, which is reached only by a switch that
              // matched no case.
              continue;

            case "/uninstall":
            case "/u":
            case "-uninstall":
            case "-u":
              runService = false;

              //http://support.microsoft.com/kb/829232
              try
              {
                TransactedInstaller ti = new TransactedInstaller();
                FENLEMEXInstaller mi = new FENLEMEXInstaller(Globals.SvcName, Globals.DispName);
                ti.Installers.Add(mi);
                String path = System.Reflection.Assembly.GetExecutingAssembly().Location;
                System.Configuration.Install.InstallContext Context = new System.Configuration.Install.InstallContext();
                Context.Parameters.Add("assemblypath", path);
                ti.Context = Context;
                // Null is passed as the saved state, since no state from the install is kept.
                ti.Uninstall(null);
                ti.Dispose();

                Globals.LogEvent(Globals.SvcName, "Uninstall successful.", System.Diagnostics.EventLogEntryType.Information);
              }
              catch (Exception ex)
              {
                Globals.LogEvent(Globals.SvcName, "Uninstall failed. Details:\r\n" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
              }
              continue;
          }

          // An unknown argument is logged as a warning, but it does not stop the other arguments
          // or the service from running.
          Globals.LogEvent(Globals.SvcName, args[i] + " is not a valid argument.", System.Diagnostics.EventLogEntryType.Warning);
        }
      }
      #endregion

      // ServiceBase.Run blocks until the service stops. It only works when the service control
      // manager starts the process.
      if (runService) { ServiceBase.Run(new FENLEMEX()); }
    }
  }
}
