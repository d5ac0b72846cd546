using System;

namespace DBCleanupSettingsFix
{
    class Program
    {
        private static void Exit(int ExitCode)
        {
            string strMessage = null;
            switch (ExitCode)
            {
                case 1:
                    break;
                case 0:
                    strMessage = "Site DB cleanup settings successfully updated.";
                    break;
                case 2:
                    strMessage = "Server is in ASP mode.  No update will be performed.";
                    break;
            }

            // Exit code 1 and any code not listed leave the message null, so the process ends with
            // that code and prints nothing.
            Exit(strMessage, ExitCode);
        }

        private static void Exit(string Message, int ExitCode)
        {
            if (!String.IsNullOrEmpty(Message))
                Console.Write(Message);

            // Environment.Exit ends the process here, so callers never get control back.
            Environment.Exit(ExitCode);
        }
    }
}
