/*
 * Contract for a looping worker; TZLoop's MainLoop keeps running until ShouldStop becomes true.
 */
#region Usings

using System.Threading;

#endregion

namespace LORNETIX_Service
{
    internal interface IKWSSThread
    {
        bool ShouldStop { get; set; }

        void MainLoop();

        Thread WorkerThread { get; set; }
    }
}
