/*
 * Creates or deletes a Windows event log based on command-line switches. Main parses each argument
 * into static fields, then calls DeleteEventLog when the "d" switch is present, or CreateEventLog
 * otherwise. Either path reports failure through LogError, which ends the process with exit code
 * 1, so the final success message prints only when no check failed.
 */
using System;
using System.Diagnostics;

namespace EventLogCreator
{
    class Program
    {
        static void Main(string[] args)
        {
            Environment.ExitCode = 0;

            for (int i = 0; i < args.Length; i++)
            {
                // The switch name is the text before the first '=', lowercased, with leading '/'
                // or '-' removed. For example, "-LogName=MyApp" gives "logname". Values are read
                // from the original argument, so their case is kept. Unrecognised switches are
                // ignored.
                string argVal = args[i].ToLower().Split('=')[0].TrimStart(new Char[] { '/', '-' });

                switch (argVal)
                {
                    case "d":
                        uninstall = true;
                        break;

                    case "logname":
                        if (args[i].Split('=').Length >= 2)
                        {
                            // Only the text between the first and second '=' is kept, so
                            // "/logname=A=B" yields "A".
                            LogName = args[i].Split('=')[1];
                        }
                        break;

                    case "sourcename":
                        if (args[i].Split('=').Length >= 2)
                        {
                            AddSource = true;
                            SourceName = args[i].Split('=')[1];
                        }
                        break;

                    case "maxkb":
                        if (args[i].Split('=').Length >= 2)
                        {
                            if (!Int64.TryParse(args[i].Split('=')[1], out MaxKB))
                            {
                                // A value that fails to parse becomes 0, which CreateEventLog
                                // treats as "leave the size unchanged".
                                MaxKB = 0;
                            }
                        }
                        break;

                    case "mindays":
                        if (args[i].Split('=').Length >= 2)
                        {
                            if (!Int32.TryParse(args[i].Split('=')[1], out MinDays))
                            {
                                MinDays = 0;
                            }
                        }
                        break;

                    case "overflow":
                        if (args[i].Split('=').Length >= 2)
                        {
                            int OFArgVal = 0;
                            if (!int.TryParse(args[i].Split('=')[1], out OFArgVal))
                            {
                                OFArgVal = 0;
                            }
                            // Only 1, 2 and 3 select a policy. Any other number, or text that does
                            // not parse, leaves SetOFAction false so the current overflow action
                            // is kept.
                            switch (OFArgVal)
                            {
                                case 1:
                                    SetOFAction = true;
                                    OFAction = OverflowAction.DoNotOverwrite;
                                    break;

                                case 2:
                                    SetOFAction = true;
                                    OFAction = OverflowAction.OverwriteOlder;
                                    break;

                                case 3:
                                    SetOFAction = true;
                                    OFAction = OverflowAction.OverwriteAsNeeded;
                                    break;

                                default:
                                    SetOFAction = false;
                                    OFAction = OverflowAction.OverwriteOlder;
                                    break;
                            }
                        }
                        break;
                }
            }

            if (uninstall)
            {
                DeleteEventLog();
            }
            else
            {
                CreateEventLog();
            }

            Console.Write("Operation completed successfully.");
        }

        static void CreateEventLog()
        {
            try
            {
                // LogError exits the process, so no later step runs after a failed check.
                if (LogName == null || LogName.Length == 0)
                {
                    LogError("Invalid log name specified or log already exists");
                }

                // Without a sourcename switch, the log must not exist yet. With one, an existing
                // log is allowed so the source can be added to it.
                if (!AddSource)
                {
                    if (EventLog.Exists(LogName))
                    {
                        LogError("Invalid log name specified or log already exists");
                    }
                }

                EventLog log = new EventLog(LogName);
                log.Source = SourceName;
                // Writing the first entry under this Source is what registers the source, and
                // creates the log if it is missing.
                log.WriteEntry("Event Log or source created.", EventLogEntryType.Information);

                if (MaxKB > 0)
                {
                    log.MaximumKilobytes = MaxKB;
                }
                // Any setting that was not supplied reuses the log's current value. For example,
                // overflow=3 with mindays absent gives OverwriteAsNeeded with the existing
                // retention days.
                if (SetOFAction || (MinDays > 0))
                {
                    log.ModifyOverflowPolicy((SetOFAction) ? OFAction : log.OverflowAction,
                                             (MinDays > 0) ? MinDays : log.MinimumRetentionDays);
                }
                log.Close();
            }
            catch (Exception Ex)
            {
                LogError("Failed to create the specified event log.\r\n" + Ex.Message);
            }
        }

        static void DeleteEventLog()
        {
            try
            {
                // Checking existence first gives a clear message instead of the exception that
                // Delete would raise.
                if (LogName == null || LogName.Length == 0 || !(EventLog.Exists(LogName)))
                {
                    LogError("Invalid log name specified or log does not exist.");
                }

                EventLog.Delete(LogName);
            }
            catch (Exception Ex)
            {
                LogError("Failed to remove the specified event log.\r\n" + Ex.Message);
            }
        }

        /// <summary>
        /// Records the failure in the exit code, writes the message to standard error, and
        /// terminates immediately with code 1.
        /// </summary>
        static void LogError(String ErrorMessage)
        {
            Environment.ExitCode = 1;
            Console.Error.Write(ErrorMessage);
            Environment.Exit(1);
        }

        private static bool uninstall = false;
        private static string LogName = string.Empty;
        private static Int64 MaxKB = 0;
        private static Int32 MinDays = 0;
        private static bool SetOFAction = false;
        private static OverflowAction OFAction = OverflowAction.OverwriteOlder;
        /// <summary>
        /// Used when no sourcename switch gives a value, so the creation entry always has a source.
        /// </summary>
        private static string SourceName = "Event Log Creator";
        /// <summary>
        /// Set only by a sourcename switch with a value. This relaxes the "log already exists"
        /// check in CreateEventLog.
        /// </summary>
        private static bool AddSource = false;

    }
}
