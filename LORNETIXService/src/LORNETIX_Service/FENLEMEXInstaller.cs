using System.Configuration.Install;
using System.ServiceProcess;

namespace LORNETIX_Service
{
    /// <summary>
    /// Class derived from Installer to provide service installation tasks.
    /// </summary>
    public class FENLEMEXInstaller : Installer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FENLEMEXInstaller(string SvcName, string DispName) : base()
        {
            // Service will run under System account.
            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            // LocalSystem runs with full local rights and needs no password at install time.
            processInstaller.Account = ServiceAccount.LocalSystem;

            // Service will have Start Type of Automatic with a Delayed Start.
            ServiceInstaller serviceInstaller = new ServiceInstaller();
            serviceInstaller.ServiceName = SvcName;
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            // Delayed start lets the service start after the other automatic services, off the
            // boot critical path.
            serviceInstaller.DelayedAutoStart = true;
            serviceInstaller.DisplayName = DispName;

            // Add all installers to collection
            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);
        }
    }
}
