// Stand-in for the licence-server client: no licence server is reachable from this build, so every request is refused.
namespace LicenseServerLib
{
    public static class LicenseServer
    {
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
    }
}
