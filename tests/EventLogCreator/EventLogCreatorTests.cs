using System.IO;
using Xunit;

namespace Tests.EventLogCreator
{
    public class EventLogCreatorTests
    {
        static (int, string, string) Creator(string dir, string args) =>
            Run.Program("EventLogCreator.exe", args, ("MONO_EVENTLOG_TYPE", "local:" + dir));

        [Fact]
        public void CreatesAndDeletesALogWithItsSource()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evlog-" + System.Guid.NewGuid().ToString("N"));
            var created = Creator(dir, "/logname=KioskTest /sourcename=KioskSource");
            Assert.Equal(0, created.Item1);
            Assert.Equal("Operation completed successfully.", created.Item2);
            Assert.True(Directory.Exists(Path.Combine(dir, "KioskTest", "KioskSource")));

            var deleted = Creator(dir, "/d /logname=KioskTest");
            Assert.Equal(0, deleted.Item1);
            Assert.False(Directory.Exists(Path.Combine(dir, "KioskTest")));

            // Deleting it again is an error the user is told about.
            var again = Creator(dir, "/d /logname=KioskTest");
            Assert.Equal(1, again.Item1);
            Assert.Equal("Invalid log name specified or log does not exist.", again.Item3);
        }

        [Fact]
        public void AnOverflowPolicyTheLogCannotTakeIsReportedAndABadValueClearsIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evlog-" + System.Guid.NewGuid().ToString("N"));
            // Mono's local event log keeps no overflow policy, so asking for one fails as users see it.
            var refused = Creator(dir, "/logname=PolicyLog /overflow=1");
            Assert.Equal(1, refused.Item1);
            Assert.StartsWith("Failed to create the specified event log.\r\n", refused.Item3);
            // A value other than 1..3 clears the policy chosen before it, so nothing is asked of the log.
            var cleared = Creator(dir, "/logname=OtherLog /sourcename=Other /overflow=1 /overflow=9");
            Assert.Equal(0, cleared.Item1);
        }
    }
}
