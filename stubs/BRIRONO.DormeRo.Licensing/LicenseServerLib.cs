// Stand-in for the licence-server library (not here): every request to it is refused.
using System;

namespace BRIRONO.DormeRo.Licensing
{
    /// <summary>
    /// The licence server's encoding of keys. Without the licence server nothing can be encoded or
    /// decoded, so both calls refuse and leave the buffer as it was.
    /// </summary>
    public static class LicenseServerLib
    {
        public static void D(ref byte[] buffer)
        {
            Refuse("decode", buffer);
        }

        public static void E(ref byte[] buffer)
        {
            Refuse("encode", buffer);
        }

        /// <summary>
        /// Asks the licence server to issue the hash and model for a licence code; refused here.
        /// </summary>
        public static bool RequestLicense(string LicenseCode, string Company, int SiteCount, out string LicenseHash, out int Model)
        {
            LicenseHash = null;
            Model = 0;
            return false;
        }

        /// <summary>
        /// Asks the licence server whether a stored licence and its hash are genuine; refused here.
        /// </summary>
        public static bool VerifyLicense(string LicenseCode, string Company, int SiteCount, string LicenseHash, int Model)
        {
            return false;
        }

        private static void Refuse(string what, byte[] buffer)
        {
            throw new UnauthorizedAccessException(string.Format(
                "The licence server refused to {0} {1} bytes: no licence server is available.", what, buffer == null ? 0 : buffer.Length));
        }
    }
}
