/*
 * Holds compile-time constants naming the build's time, machine and revision, as text and as an
 * integer.
 */
namespace SELVITEC
{
    public class SVNINFO
    {
        public const string BuildTime = "10/4/2017 5:06:00 PM";
        public const string BuildMachine = "BUILD2";
        public const string RevisionString = "436";
        public const int RevisionNumber = 436;
        public const string RevisionNumberString = "436";
    }
}
