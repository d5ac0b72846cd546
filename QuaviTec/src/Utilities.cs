using System;
using System.Text;
using CreateDB;

namespace QuaviTec
{
    /// <summary>
    /// Helpers shared by the upgrade modules.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Passkey of the stored SMTP passwords; the same key db_4_4_0 uses for the trial record, so
        /// the server library reads both with one key.
        /// </summary>
        private const string CryptKey = "YOUR_ENCRYPTION_KEY";

        public static void DebugWriteToLog(string Message)
        {
            Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : " + Message);
        }

        public static void DebugWriteToLog(string Operation, string Details)
        {
            Callbacks.DebugWriteToLog(DateTime.Now.ToString() + " : " + Operation + " : " + Details);
        }

        /// <summary>
        /// UTF-16 text encrypted with AES under CryptKey; the server library's
        /// Globals.DecryptString reverses it.
        /// </summary>
        public static byte[] EncryptString(string Value)
        {
            return CS_Utility_Lib.EZCrypto.Crypto.AES_Encrypt(Encoding.Unicode.GetBytes(Value ?? string.Empty), CryptKey);
        }
    }
}
