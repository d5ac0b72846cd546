/*
 * Tests the server library directly against the database: most tests get a token for the seeded
 * admin, create a site or user with a unique name, call the library's create, move, delete and
 * status methods, and check the results through the library's readers and raw scalar queries.
 * Tests that create a site delete it in a finally block, and the first create test shows that
 * deleting the site also removes its projects and kiosks. Db opens a new connection each time and
 * the caller disposes it. The trial test saves one configuration row, replaces it for each case,
 * resets the cached license values after every change, and restores the row at the end.
 */
using System;
using System.Data;
using System.Data.Odbc;
using CS_Utility_Lib.Database;
using CS_Utility_Lib.EZCrypto;
using FenmeVan;
using serverlib;
using serverlib.Kiosks;
using serverlib.Projects;
using serverlib.Sites;
using serverlib.Users;
using serverlib.Users.Roles;
using Xunit;

namespace Tests.Serverlib
{
    /// <summary>serverlib and FenmeVan against the database CreateDB made (DormeRoServer.ini of scripts/db.sh).</summary>
    public class ServerlibTests
    {
        /// <summary>
        /// Returns a connection that is already open, built from the library's own configuration;
        /// the caller owns it and must dispose it.
        /// </summary>
        static OdbcConnection Db()
        {
            var dbc = serverlib.Database.UtilityFunctions.GetDBConnection();
            dbc.Open();
            return dbc;
        }

        /// <summary>
        /// Authenticates on a short-lived connection and keeps only the token, which the tests then
        /// use after that connection is closed.
        /// </summary>
        static UserToken Admin()
        {
            using (var dbc = Db())
                return Security.AuthenticateUser("admin", "admin", dbc).UserToken;
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so repeated runs against the same database
        /// do not collide on names.
        /// </summary>
        static string Unique(string p) => p + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Returns the first column of the first row, or null when there is no row; ODBC parameters
        /// are positional, so the values bind to the ? marks in order and the "?" name given to
        /// AddWithValue plays no part in matching.
        /// </summary>
        static object Sql(OdbcConnection dbc, string sql, params object[] values)
        {
            using (var cmd = new OdbcCommand(sql, dbc))
            {
                foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void SeededAdminSignsInAndWrongPasswordIsRefused()
        {
            using (var dbc = Db())
            {
                AuthResult ok = Security.AuthenticateUser("admin", "admin", dbc);
                Assert.NotNull(ok.UserToken);
                Assert.Equal("admin", ok.UserToken.UserName);
                // The ?. lets this pass whether a refused sign-in returns null or returns a result
                // whose token is null.
                Assert.Null(Security.AuthenticateUser("admin", "not-the-password", dbc)?.UserToken);
            }
        }

        /// <summary>
        /// Creates a site, a project and a kiosk, reads each back by id, then deletes only the site
        /// and counts the project and kiosk rows to confirm they were removed with it.
        /// </summary>
        [Fact]
        public void SiteProjectAndKioskAreCreatedReadBackAndDeleted()
        {
            UserToken ut = Admin();
            string siteName = Unique("site"), kioskName = Unique("k");
            SiteSettings site = SiteSettings.CreateSite(ut, siteName);
            ProjectSettings proj = ProjectSettings.CreateProject(ut, site.SiteID, "Unassigned");
            KioskSettings kiosk = KioskSettings.CreateKiosk(ut, proj.ProjectID, kioskName, "unit 1", "lobby");

            Assert.Equal(siteName, new SiteSettings(site.SiteID).SiteName);
            Assert.Equal("Unassigned", new ProjectSettings(proj.ProjectID).ProjectName);
            var back = new KioskSettings(kiosk.KioskID);
            Assert.Equal(kioskName, back.KioskName);
            Assert.Equal("unit 1", back.UnitName);
            Assert.Equal(site.SiteID, serverlib.Sites.UtilityFunctions.GetSiteIdFromKioskId(kiosk.KioskID));
            // The kiosk and unit names are already taken in this project, so creating it again
            // must throw the dedicated exception, even with a null last argument.
            Assert.Throws<KioskNameUnitNameExistsException>(() => KioskSettings.CreateKiosk(ut, proj.ProjectID, kioskName, "unit 1", null));

            SiteSettings.DeleteSite(ut, site.SiteID, null);
            Assert.False(serverlib.Sites.UtilityFunctions.SiteNameExists(siteName, false));
            using (var dbc = Db())
            {
                Assert.Equal(0L, Convert.ToInt64(Sql(dbc, "SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_id = ?", kiosk.KioskID)));
                Assert.Equal(0L, Convert.ToInt64(Sql(dbc, "SELECT COUNT(*) FROM tbl_project WHERE Project_ID = ?", proj.ProjectID)));
            }
        }

        /// <summary>A kiosk moved to the project its name matches ("[Auto Using Regex]") has the move in its history.</summary>
        [Fact]
        public void AKioskMovedByTheProjectsNamePatternHasTheMoveInItsHistory()
        {
            UserToken ut = Admin();
            SiteSettings site = SiteSettings.CreateSite(ut, Unique("site"));
            try
            {
                ProjectSettings from = ProjectSettings.CreateProject(ut, site.SiteID, "Unassigned");
                string toName = Unique("lobby");
                ProjectSettings to = ProjectSettings.CreateProject(ut, site.SiteID, toName);
                string kioskName = Unique("lobby-k");
                KioskSettings kiosk = KioskSettings.CreateKiosk(ut, from.ProjectID, kioskName, "U1", null);
                // The test writes the pattern straight to the row; it is anchored at the start, so
                // the kiosk name built from "lobby-k" matches it and the "Unassigned" project has
                // no pattern to match.
                using (var dbc = Db())
                    Sql(dbc, "UPDATE tbl_project SET kiosk_name_regex = '^lobby-' WHERE Project_ID = ?", to.ProjectID);

                // A null project id is the case under test: the kiosk should end up in the project
                // whose pattern its name matches.
                KioskSettings.ChangeProject(ut, new[] { kiosk.KioskID }, (int?)null);

                Assert.Equal(to.ProjectID, new KioskSettings(kiosk.KioskID).ProjectID);
                // Exactly one 'Move' row is expected, and it records the target project by name,
                // not by id.
                using (var dbc = Db())
                    Assert.Equal(1L, Convert.ToInt64(Sql(dbc, "SELECT COUNT(*) FROM tbl_kiosk_history WHERE kiosk_id = ? AND action = 'Move' AND new_project = ?", kiosk.KioskID, toName)));
            }
            finally
            {
                SiteSettings.DeleteSite(ut, site.SiteID, null);
            }
        }

        /// <summary>The failure reasons of a status change are given for the kiosk it belongs to, not for another kiosk.</summary>
        [Fact]
        public void StatusChangeReasonsAreGivenOnlyForTheKioskOfTheChange()
        {
            UserToken ut = Admin();
            SiteSettings site = SiteSettings.CreateSite(ut, Unique("site"));
            try
            {
                ProjectSettings proj = ProjectSettings.CreateProject(ut, site.SiteID, "Unassigned");
                int k1 = KioskSettings.CreateKiosk(ut, proj.ProjectID, Unique("k"), "u", null).KioskID;
                int k2 = KioskSettings.CreateKiosk(ut, proj.ProjectID, Unique("k"), "u", null).KioskID;
                int hist;
                // The status change and its single reason row are inserted for k2 only;
                // LAST_INSERT_ID is read on the same connection, because MySQL returns that value
                // per connection.
                using (var dbc = Db())
                {
                    Sql(dbc, "INSERT INTO tbl_status_hist (kiosk_id, severity_level, status_timestamp) VALUES (?, 2, NOW())", k2);
                    hist = Convert.ToInt32(Sql(dbc, "SELECT LAST_INSERT_ID()"));
                    Sql(dbc, "INSERT INTO tbl_status_hist_det (statushist_id, failtype_id, fail_count, triggered) VALUES (?, 1, 5, 1)", hist);
                }
                // Both calls use the same history id: the kiosk that owns it gets one reason row
                // and the other kiosk gets none, so the report must filter on the kiosk as well as
                // the history id.
                Assert.Equal(1, serverlib.Reports.FailureStatus.HistoryReport.GetHistoryReasonsDT(ut, k2, hist).Rows.Count);
                Assert.Equal(0, serverlib.Reports.FailureStatus.HistoryReport.GetHistoryReasonsDT(ut, k1, hist).Rows.Count);
            }
            finally { SiteSettings.DeleteSite(ut, site.SiteID, null); }
        }

        /// <summary>A revision two groups share (as a playlist's revision is) stays the download revision of the group it was not deleted from.</summary>
        [Fact]
        public void DeletingASharedRevisionFromOneGroupLeavesTheOtherGroupsDownloadRevision()
        {
            UserToken ut = Admin();
            SiteSettings site = SiteSettings.CreateSite(ut, Unique("site"));
            try
            {
                // Two kiosk groups in the new site; the library creates the revision for g1 only.
                int g1 = serverlib.Groups.GroupSettings.CreateGroup(ut, site.SiteID, Unique("g"), serverlib.Groups.GroupItemType.Kiosks).GroupID;
                int g2 = serverlib.Groups.GroupSettings.CreateGroup(ut, site.SiteID, Unique("g"), serverlib.Groups.GroupItemType.Kiosks).GroupID;
                int rev = serverlib.ContentUpdate.GroupRevision.Create(ut, g1).RevisionId;
                // The test links g2 to the same release by hand and points both groups' download
                // revision at it, which reproduces a shared revision.
                using (var dbc = Db())
                {
                    Sql(dbc, "INSERT INTO tbl_group_release (group_id, release_id) VALUES (?, ?)", g2, rev);
                    Sql(dbc, "UPDATE tbl_group SET Dl_GroupRevId = ? WHERE group_id IN (?, ?)", rev, g1, g2);
                }

                // The revision is deleted through g1's view of it.
                new serverlib.ContentUpdate.GroupRevision(g1, rev).Delete(ut);

                using (var dbc = Db())
                {
                    // g1's download revision drops to 0 while g2's is unchanged, and the release
                    // row survives because g2 still uses it.
                    Assert.Equal(0L, Convert.ToInt64(Sql(dbc, "SELECT Dl_GroupRevId FROM tbl_group WHERE group_id = ?", g1)));
                    Assert.Equal((long)rev, Convert.ToInt64(Sql(dbc, "SELECT Dl_GroupRevId FROM tbl_group WHERE group_id = ?", g2)));
                    Assert.Equal(1L, Convert.ToInt64(Sql(dbc, "SELECT COUNT(*) FROM tbl_release WHERE ID = ?", rev)));
                }
            }
            finally { SiteSettings.DeleteSite(ut, site.SiteID, null); }
        }

        /// <summary>
        /// A newly created user of site 1 is refused full project editing there, and the create
        /// calls throw instead of returning.
        /// </summary>
        [Fact]
        public void UserWithoutPermissionGetsTokenPermissionException()
        {
            UserToken admin = Admin();
            string logon = Unique("u");
            UserSettings us = UserSettings.CreateUser(admin, 1, logon, "pw-123");
            try
            {
                // Builds the token directly from the logon and password, without going through
                // Security.AuthenticateUser.
                UserToken plain = new UserToken(logon, "pw-123");
                Assert.False(plain.DoesTokenAllow(RolePerms.EditProjectsFull, 1, RoleAccessType.Site));
                Assert.Throws<TokenPermissionException>(() => ProjectSettings.CreateProject(plain, 1, Unique("p")));
                Assert.Throws<TokenPermissionException>(() => SiteSettings.CreateSite(plain, Unique("s")));
            }
            finally
            {
                // The admin token deletes the user even when an assertion above fails.
                UserSettings.DeleteUser(admin, us.UserID);
            }
        }

        [Fact]
        public void FailTypesSavedByFenmeVanAreReadBack()
        {
            UserToken ut = Admin();
            SiteSettings site = SiteSettings.CreateSite(ut, Unique("site"));
            try
            {
                ProjectSettings proj = ProjectSettings.CreateProject(ut, site.SiteID, "Unassigned");
                int kid = KioskSettings.CreateKiosk(ut, proj.ProjectID, Unique("k"), "u", null).KioskID;
                // This connection is a plain variable, not a using, because Load and Save take it
                // by ref and a using variable cannot be passed by ref; the finally disposes
                // whatever dbc refers to after those calls.
                OdbcConnection dbc = Db();
                try
                {
                    var ftc = new FailTypeCollection(kid);
                    ftc.Load(ref dbc, DatabaseTypes.MySQL);
                    // Adding the same failure twice should count 2 after the reload, while the
                    // fail type that was never added reads 0.
                    ftc.AddFailure(FailTypeIDs.HardDriveFreeSpaceLow);
                    ftc.AddFailure(FailTypeIDs.HardDriveFreeSpaceLow);
                    ftc.AddFailure(FailTypeIDs.EventLogAppError);
                    // Save returns true when it wrote something; the new kiosk was Good before it,
                    // and this first save cleared no failures.
                    Assert.True(ftc.Save(ref dbc, DatabaseTypes.MySQL, out KioskStatuses oldStatus, out KioskStatuses newStatus, out FailTypeIDs[] cleared));
                    Assert.Equal(KioskStatuses.Good, oldStatus);
                    Assert.Empty(cleared);

                    var back = new FailTypeCollection(kid);
                    back.Load(ref dbc, DatabaseTypes.MySQL);
                    Assert.Equal(2, back[FailTypeIDs.HardDriveFreeSpaceLow].CurrentCount);
                    Assert.Equal(1, back[FailTypeIDs.EventLogAppError].CurrentCount);
                    Assert.Equal(0, back[FailTypeIDs.KioskMissedHeartbeats].CurrentCount);
                    // The reloaded collection must report the same status that Save gave as the
                    // new one.
                    Assert.Equal(newStatus, back.CurrentStatus);
                    // Nothing changed since the load: nothing to save.
                    Assert.False(back.Save(ref dbc, DatabaseTypes.MySQL, out oldStatus, out newStatus, out cleared));
                }
                finally { dbc.Dispose(); }
            }
            finally { SiteSettings.DeleteSite(ut, site.SiteID, null); }
        }

        /// <summary>
        /// Stores a daily window that starts at 23:00 and lasts two hours, then reads it back
        /// through a new SiteQuietHours on the same connection.
        /// </summary>
        [Fact]
        public void QuietHoursScheduleIsStoredAndItsWindowRunsPastMidnight()
        {
            UserToken ut = Admin();
            SiteSettings site = SiteSettings.CreateSite(ut, Unique("site"));
            try
            {
                using (var dbc = Db())
                {
                    var quiet = new serverlib.Scheduling.QuietHours.SiteQuietHours(ut, site.SiteID, dbc);
                    var s = new serverlib.Scheduling.QuietHours.Schedule(Guid.NewGuid());
                    s.Mode = serverlib.Scheduling.QuietHours.ScheduleMode.Daily;
                    s.StartDate = new DateTime(2024, 3, 1);
                    s.StartTime = TimeSpan.FromHours(23);
                    s.Duration = TimeSpan.FromHours(2);
                    quiet.Add(s);
                    quiet.SaveSchedules(dbc);

                    var back = new serverlib.Scheduling.QuietHours.SiteQuietHours(ut, site.SiteID, dbc);
                    Assert.Equal(1, back.Count);
                    // The window opens at 23:00 and ends at 01:00, so 00:30 falls inside the
                    // window from the evening before, 01:30 is outside, and 23:30 on the day
                    // before the start date is outside because the schedule has not begun yet.
                    Assert.True(back.CheckDateTime(new DateTime(2024, 3, 5, 0, 30, 0)));
                    Assert.False(back.CheckDateTime(new DateTime(2024, 3, 5, 1, 30, 0)));
                    Assert.False(back.CheckDateTime(new DateTime(2024, 2, 29, 23, 30, 0)));
                }
            }
            finally { SiteSettings.DeleteSite(ut, site.SiteID, null); }
        }

        /// <summary>The trial record CreateDB writes: first start and latest time seen, encrypted.</summary>
        static string TrialRecord(DateTime start, DateTime seen) =>
            Crypto.AES_Encrypt("{699EF76F-0088-404a-AB93-91545CF62D3E}" + start.ToBinary() + "||$$||" + seen.ToBinary(), "YOUR_ENCRYPTION_KEY");

        [Fact]
        public void SpentTrialEndsAccessAndTurningTheClockBackGainsNothing()
        {
            using (var dbc = Db())
            {
                // Keeps the current record, which may be null or DBNull, so the finally can put it
                // back.
                object saved = Utils.GetDataObject("SELECT description FROM tbl_conf WHERE parameter = 'chester'", dbc);
                // Replaces the record, or removes it when rec is null, then resets the cached
                // license values so the next check reads the new record.
                Action<string> setRecord = rec =>
                {
                    Utils.ExecuteNonQuery("DELETE FROM tbl_conf WHERE parameter = 'chester'", dbc);
                    if (rec != null)
                        Sql(dbc, "INSERT INTO tbl_conf (parameter, description) VALUES ('chester', ?)", rec);
                    Globals.ResetCachedLicenseValues();
                };
                try
                {
                    DateTime now = DateTime.UtcNow;
                    setRecord(TrialRecord(now.AddDays(-2), now.AddDays(-2)));
                    Assert.True(Globals.HasDemoTimeOrLicense());
                    // The trial started 2 days ago and about 28 days remain, which makes the trial
                    // 30 days long; the range allows for the time the test itself takes.
                    Assert.InRange(Globals.DemoTimeRemaining.TotalDays, 27.9, 28.1);

                    setRecord(TrialRecord(now.AddDays(-31), now.AddDays(-31)));
                    Assert.False(Globals.HasDemoTimeOrLicense());
                    // Expiry also reaches permission checks: even the admin's server check throws
                    // instead of returning false.
                    Assert.Throws<serverlib.License.DemoTimeExpiredException>(() => Admin().DoesTokenAllow(RolePerms.EditSitesFull, 0, RoleAccessType.Server));

                    // Started 2 days ago, but a time 40 days ahead was already seen: the clock was turned back.
                    setRecord(TrialRecord(now.AddDays(-2), now.AddDays(38)));
                    Assert.False(Globals.HasDemoTimeOrLicense());

                    // A deleted record does not start a new trial.
                    setRecord(null);
                    Assert.False(Globals.HasDemoTimeOrLicense());
                }
                finally
                {
                    // Puts the saved record back; a missing row or a DBNull value is restored as
                    // no row.
                    setRecord(saved == null || saved == DBNull.Value ? null : Convert.ToString(saved));
                }
            }
        }
    }
}
