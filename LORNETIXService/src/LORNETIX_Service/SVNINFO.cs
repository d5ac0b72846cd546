/*
 * Holds build and revision details as compile-time constants, giving the revision as both text and
 * an integer.
 */
namespace LORNETIX_Service
{
    public class SVNINFO
    {
        public const string BuildTime = "10/4/2017 5:06:08 PM";
        public const string BuildMachine = "BUILD2";
        public const string RevisionString = "129";
        /// <summary>
        /// Numeric form of the revision strings; nothing in this code keeps the three in step.
        /// </summary>
        public const int RevisionNumber = 129;
        public const string RevisionNumberString = "129";
    }
}
