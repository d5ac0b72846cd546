using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// What one run of the service (ServiceRun) did: one fact per job.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceRun>
    {
        /// <summary>
        /// One ServiceRun per class through IClassFixture, built before the first fact and shared
        /// by all of them.
        /// </summary>
        readonly ServiceRun run;

        public ServiceTests(ServiceRun run)
        {
            this.run = run;
        }

        [Fact]
        public void StartsLogsItsStartAndStopsCleanly()
        {
            Assert.Contains("LORNETIX Service rev. 129 is starting.", run.Log);
            Assert.True(run.Exited, "mono-service did not end after SIGTERM");
            Assert.Contains("LORNETIX Service stopped successfully.", run.Log);
        }

        [Fact]
        public void MissedHeartbeatsMarkTheKioskAndSendOneMail()
        {
            // Exactly one such subject across every heartbeat pass, including the extra 15 seconds
            // after the jobs finished.
            Assert.Single(Regex.Matches(run.Mail, "^Subject: DormeRo Missed heartbeat: " + run.KioskName + " - u1", RegexOptions.Multiline));
            Assert.Equal("1", run.Left["hb_missed_email"]);
            // The kiosk's status history holds the misses at its error status (2).
            Assert.Equal("2", run.Left["status"]);
        }

        [Fact]
        public void KioskHeardOfWithinItsIntervalIsLeftAlone()
        {
            Assert.DoesNotContain("Missed heartbeat: " + run.KioskName + " - u2", run.Mail);
            Assert.Equal("0|0", run.Left["fresh"]);
        }

        [Fact]
        public void QueuedChecksumIsWorkedOff()
        {
            // 14 characters of text plus the 11-character kiosk name: 25 bytes.
            Assert.Equal(run.FileHash + "|" + ("kiosk content ".Length + 11), run.Left["checksum"]);
        }

        [Fact]
        public void TimeZoneColumnsAreFilledFromTheKioskZone()
        {
            // 12:00 UTC at a bias of -300 minutes is 07:00 at the kiosk.
            Assert.Equal("07:00:00", run.Left["local"]);
        }

        [Fact]
        public void ChangedStatisticsAclRecategorisesPages()
        {
            // Only the shop.example page stays and moves to NewCat. The other.example and
            // myshop.example rows leave the ACL.
            Assert.Equal("http://shop.example/a:" + run.NewCat, run.Left["acl"]);
        }

        [Fact]
        public void CleanupAtItsHourRemovesOnlyRowsOlderThanTheRetention()
        {
            Assert.Contains("DBCleanupLoop:  Finished Running DB Cleanup.", run.Log);
            // The 40-day-old heartbeat and event are gone; the recent ones remain.
            Assert.Equal(run.NewHeartbeat.ToString(), run.Left["heartbeats"]);
            Assert.Equal(run.NewEvent.ToString(), run.Left["events"]);
        }

        [Fact]
        public void QueuedPushStopsAtTheLicenceServerRefusal()
        {
            // The exact answer, line ending included.
            Assert.Equal("OK\r\n", run.PushAnswer);
            Assert.Matches("Error in Mobile Notification Loop[\\s\\S]*licence server refused to decode", run.Log);
        }
    }
}
