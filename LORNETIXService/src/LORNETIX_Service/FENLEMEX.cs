/*
 * Runs as a Windows service. On start or resume, it creates four worker loop objects and gives
 * each its own thread running its MainLoop. It then enables every task that FENLEMEXTaskCollection
 * found by reflection. On stop, system shutdown or a suspend query it does the reverse: tasks are
 * disabled and given up to 30 seconds to finish, the loops are signalled through their ShouldStop
 * flags, threads still alive after a further 30 seconds are aborted, and all loop references are
 * dropped. StartUp and ShutDown share the four loop fields and the task list, so a StartUp after a
 * ShutDown builds fresh loop objects rather than reusing the old ones.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace LORNETIX_Service
{
    /// <summary>
    /// Class derived from ServiceBase, defining ways to control service.
    /// </summary>
    public class FENLEMEX : ServiceBase
    {
        // Private members
        private IKWSSThread hbLoop;
        private IKWSSThread csLoop;
        private IKWSSThread tzLoop;
        private IKWSSThread scLoop;
        /// <summary>
        /// Built once in the constructor and kept across every stop/start cycle; only the Enabled
        /// flags of its tasks change after that.
        /// </summary>
        private FENLEMEXTaskCollection taskList;

        private System.ComponentModel.Container components = null;

        // Internal members
        private bool shouldStop
        {
            // Pushes the same value to each loop that exists, so it can be set before the loops
            // are created or after they have been set to null.
            set
            {
                if (hbLoop != null) hbLoop.ShouldStop = value;
                if (csLoop != null) csLoop.ShouldStop = value;
                if (tzLoop != null) tzLoop.ShouldStop = value;
                if (scLoop != null) scLoop.ShouldStop = value;
            }
            get
            {
                // Reports true only when all four loops have ShouldStop set; a single loop with it
                // cleared makes the result false.
                return hbLoop.ShouldStop && csLoop.ShouldStop && tzLoop.ShouldStop && scLoop.ShouldStop;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FENLEMEX()
        {
            InitializeComponent();
            // Turns off ServiceBase's automatic event log entries for start, stop and other
            // commands; this class writes its own entries through Globals.LogEvent instead.
            AutoLog = false;
            taskList = new FENLEMEXTaskCollection();
            // Tasks are discovered once per process here, so StartUp and ShutDown only switch them
            // on and off and never reload the list.
            taskList.Autoload();
        }

        /// <summary>
        /// Method to allow all objects to be initialized for the service.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "LORNETIXService";
        }

        /// <summary>
        /// Method to clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Override method to add functionality before starting service.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            // LORNETIX Service startup tasks
            StartUp();
            base.OnStart(args); // this call must exist AFTER custom code for OnStart
        }

        /// <summary>
        /// Override method to add functionality when requesting service to be stopped.
        /// </summary>
        protected override void OnStop()
        {
            // LORNETIX Service shutdown tasks
            ShutDown();
            base.OnStop();
        }

        /// <summary>
        /// Override method to add functionality when pausing/resuming service.
        /// </summary>
        /// <param name="powerStatus"></param>
        /// <returns></returns>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            // A suspend query stops all work before the machine sleeps. A resume, or a suspend
            // that was refused, starts work again with newly created loops. Any other power status
            // leaves the service as it is.
            if (powerStatus == PowerBroadcastStatus.QuerySuspend) // suspend requested
            {
                // LORNETIX Service shutdown tasks
                ShutDown();
            }
            else if (powerStatus == PowerBroadcastStatus.ResumeSuspend ||
                     powerStatus == PowerBroadcastStatus.QuerySuspendFailed) // resume or suspend denied
            {
                // LORNETIX Service startup tasks
                StartUp();
            }
            // always return true to avoid denials
            return true;
        }

        /// <summary>
        /// Override method to add functionality when more time is needed for a shutdown.
        /// </summary>
        protected override void OnShutdown()
        {
            // Runs the same stop sequence as OnStop, here when the system itself is shutting down.
            ShutDown();
            base.OnShutdown();
        }

        /// <summary>
        /// Service startup tasks.
        /// </summary>
        private void StartUp()
        {
            try
            {
                // Logged before anything is built, so the start attempt appears in the event log
                // even if a later step throws.
                Globals.LogEvent("LORNETIXService", "LORNETIX Service rev. 129 is starting.",
                                EventLogEntryType.Information);

                //initialize worker threads
                hbLoop = new HBLoop();
                csLoop = new CheckSumLoop();
                tzLoop = new TZLoop();
                scLoop = new StatsCatLoop();
                // Set only after all four objects exist so the setter reaches each of them; each
                // loop therefore begins with ShouldStop false.
                shouldStop = false;

                //start worker threads
                System.Threading.ThreadStart hbLoopDelegate = new System.Threading.ThreadStart(hbLoop.MainLoop);
                hbLoop.WorkerThread = null;
                hbLoop.WorkerThread = new System.Threading.Thread(hbLoopDelegate);
                hbLoop.WorkerThread.Start();

                System.Threading.ThreadStart csLoopDelegate = new System.Threading.ThreadStart(csLoop.MainLoop);
                csLoop.WorkerThread = null;
                csLoop.WorkerThread = new System.Threading.Thread(csLoopDelegate);
                csLoop.WorkerThread.Start();

                System.Threading.ThreadStart tzLoopDelegate = new System.Threading.ThreadStart(tzLoop.MainLoop);
                tzLoop.WorkerThread = null;
                tzLoop.WorkerThread = new System.Threading.Thread(tzLoopDelegate);
                tzLoop.WorkerThread.Start();

                System.Threading.ThreadStart scLoopDelegate = new System.Threading.ThreadStart(scLoop.MainLoop);
                scLoop.WorkerThread = null;
                scLoop.WorkerThread = new System.Threading.Thread(scLoopDelegate);
                scLoop.WorkerThread.Start();

                // Tasks are enabled only after all four threads have started; an exception at any
                // earlier step skips this line and leaves the tasks' Enabled flags as they were.
                taskList.EnableAll();
            }
            catch (Exception ex)
            {
                // Signals any loop whose thread was already started to stop. The exception is
                // logged, not rethrown, so OnStart returns normally and the service still counts
                // as started.
                shouldStop = true;
                Globals.LogEvent("LORNETIXService", "An error occurred while starting the service:\r\n" + ex.ToString(),
                                              EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Service shutdown tasks.
        /// </summary>
        private void ShutDown()
        {
            try
            {
                //disable intensive tasks in taskList
                taskList.DisableAll();

                //wait up to 30 seconds for running tasks to complete
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Tasks were disabled first so no new work begins. This loop then polls every 100
                // ms until no task reports IsWorking or 30 seconds pass, which is about 300 polls
                // at most.
                while (taskList.HasWorkingTasks && sw.Elapsed.TotalSeconds < 30)
                {
                    try
                    {
                        // Asks the service controller for 250 ms more on each poll so a pending
                        // stop is not timed out; an InvalidOperationException from the request is
                        // swallowed so the wait carries on.
                        RequestAdditionalTime(250);
                    }
                    catch (InvalidOperationException) { }
                    System.Threading.Thread.Sleep(100);
                }

                Globals.LogEvent("LORNETIXService", "LORNETIX Service is stopping.", EventLogEntryType.Information);

                //signal to stop threads
                shouldStop = true;

                //wait at most 30 seconds for threads to join back
                int waitTimeElapsed; // milliseconds elapsed
                // Polls every 250 ms while any thread is alive, for up to 30000 ms, which is at
                // most 120 sleeps; a null WorkerThread counts as finished. The counter adds a
                // nominal 250 per pass rather than measuring real elapsed time.
                for (waitTimeElapsed = 0; (hbLoop.WorkerThread != null && hbLoop.WorkerThread.IsAlive ||
                                           csLoop.WorkerThread != null && csLoop.WorkerThread.IsAlive ||
                                           tzLoop.WorkerThread != null && tzLoop.WorkerThread.IsAlive ||
                                           scLoop.WorkerThread != null && scLoop.WorkerThread.IsAlive) &&
                                           waitTimeElapsed < 30000; waitTimeElapsed = waitTimeElapsed + 250)
                {
                    System.Threading.Thread.Sleep(250);
                }

                //if threads did not join back, kill them
                if (hbLoop.WorkerThread != null && hbLoop.WorkerThread.IsAlive)
                {
                    try
                    {
                        // Each of the four threads still alive after the wait is aborted and then
                        // joined for up to 2 seconds, so the worst case adds 8 seconds on top of
                        // the 30-second wait. Exceptions from Abort or Join are ignored so that
                        // one stuck thread does not block teardown of the others.
                        hbLoop.WorkerThread.Abort();
                    }
                    catch { }
                    try
                    {
                        hbLoop.WorkerThread.Join(2000); //wait for 2 seconds max to complete abortion/teardown
                    }
                    catch { }
                }
                if (csLoop.WorkerThread != null && csLoop.WorkerThread.IsAlive)
                {
                    try
                    {
                        csLoop.WorkerThread.Abort();
                    }
                    catch { }
                    try
                    {
                        csLoop.WorkerThread.Join(2000); //wait for 2 seconds max to complete abortion/teardown
                    }
                    catch { }
                }
                if (tzLoop.WorkerThread != null && tzLoop.WorkerThread.IsAlive)
                {
                    try
                    {
                        tzLoop.WorkerThread.Abort();
                    }
                    catch { }
                    try
                    {
                        tzLoop.WorkerThread.Join(2000); //wait for 2 seconds max to complete abortion/teardown
                    }
                    catch { }
                }
                if (scLoop.WorkerThread != null && scLoop.WorkerThread.IsAlive)
                {
                    try
                    {
                        scLoop.WorkerThread.Abort();
                    }
                    catch { }
                    try
                    {
                        scLoop.WorkerThread.Join(2000); //wait for 2 seconds max to complete abortion/teardown
                    }
                    catch { }
                }

                //teardown threads
                if (hbLoop.WorkerThread != null)
                {
                    try
                    {
                        // Dropping the thread references and then the loop objects means that any
                        // later StartUp has to create all of them anew.
                        hbLoop.WorkerThread = null;
                    }
                    catch { }
                }
                if (csLoop.WorkerThread != null)
                {
                    try
                    {
                        csLoop.WorkerThread = null;
                    }
                    catch { }
                }
                if (tzLoop.WorkerThread != null)
                {
                    try
                    {
                        tzLoop.WorkerThread = null;
                    }
                    catch { }
                }
                if (scLoop.WorkerThread != null)
                {
                    try
                    {
                        scLoop.WorkerThread = null;
                    }
                    catch { }
                }
                if (hbLoop != null)
                {
                    try
                    {
                        // Once the loop fields are null, the shouldStop setter skips them.
                        hbLoop = null;
                    }
                    catch { }
                }
                if (csLoop != null)
                {
                    try
                    {
                        csLoop = null;
                    }
                    catch { }
                }
                if (tzLoop != null)
                {
                    try
                    {
                        tzLoop = null;
                    }
                    catch { }
                }
                if (scLoop != null)
                {
                    try
                    {
                        scLoop = null;
                    }
                    catch { }
                }

                // The four loop fields were set to null just above, so the result here depends on
                // whether any task still reports IsWorking after the 30-second wait. The success
                // message is written only if none does.
                if (!taskList.HasWorkingTasks && hbLoop == null && csLoop == null && tzLoop == null && scLoop == null)
                {
                    Globals.LogEvent("LORNETIXService", "LORNETIX Service stopped successfully.", EventLogEntryType.Information);
                }
                else
                {
                    Globals.LogEvent("LORNETIXService", "LORNETIX Service did not shutdown properly.", EventLogEntryType.Warning);
                }
            }
            catch (Exception ex)
            {
                // Reached when a step outside the inner try blocks throws. The flag is set again
                // so any loop still present is told to stop, and the error is logged instead of
                // propagating to the caller.
                shouldStop = true;
                Globals.LogEvent("LORNETIXService", "An error occurred while stopping the service:\r\n" + ex.ToString(),
                                              EventLogEntryType.Error);
            }
        }
    }
}
