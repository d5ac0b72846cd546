/*
 * Holds build stamp constants, namely the build time, build machine and revision, giving the
 * revision both as text and as an integer.
 */
namespace QuaviTec
{
    public class SVNINFO
    {
        public const string BuildTime = "11/7/2017 8:32:38 PM";
        public const string BuildMachine = "BUILD2";
        public const string RevisionString = "85";
        public const int RevisionNumber = 85;
        public const string RevisionNumberString = "85";
    }
}
