using System;
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// Tests in one xUnit collection share a single ConsoleSite and never run in parallel, so the
    /// password change and the site restarts below cannot overlap another test.
    /// </summary>
    [CollectionDefinition("web console")]
    public class WebConsoleCollection : ICollectionFixture<ConsoleSite> { }

    /// <summary>The console's first jobs over HTTP against the running site (scripts/web.sh).</summary>
    [Collection("web console")]
    public class WebConsoleTests
    {
        private readonly ConsoleSite _site;

        public WebConsoleTests(ConsoleSite site) { _site = site; }

        [Fact]
        public void TheSiteRootSendsTheBrowserToTheSignInPage()
        {
            var b = new Browser(_site);
            Assert.Equal(HttpStatusCode.OK, b.Open(""));
            Assert.Equal("/login.aspx", b.Page);
            Assert.Contains("txtPassword", b.Html);
        }

        [Fact]
        public void AdminSignsInAndLandsOnTheStatusOverviewWithTheKioskStatusGrid()
        {
            int kiosk = FailingKiosk.Add();
            try
            {
                var b = new Browser(_site);
                b.SignIn("admin", "admin");
                Assert.Equal("/main.aspx", b.Page);
                Assert.Contains("id=\"ctl00_cphMain_GridStatus\"", b.Html);
                // The link's "&" is HTML-encoded in the markup, so the assertion must look for
                // "&amp;".
                Assert.Contains("kioskmgmt.aspx?resettab=true&amp;selected_kiosk_id=" + kiosk, b.Html);
                Assert.Contains(FailingKiosk.Name, b.Html);
                Assert.Contains("Severity: Error", b.Html);
            }
            finally { FailingKiosk.Remove(kiosk); }
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithThePagesMessage()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "not-the-password");
            Assert.Equal("/login.aspx", b.Page);
            Assert.Contains("Invalid Logon or Password.", b.Html);
        }

        [Fact]
        public void AnAnswerPostedBeforeTheNoBotDelayIsRefused()
        {
            var b = new Browser(_site);
            b.Open("login.aspx");
            // The answer is posted right after the page is opened, so it arrives before the page's
            // delay has run out.
            b.Post(new Dictionary<string, string> { { b.NameOf("txtUsername"), "admin" }, { b.NameOf("txtPassword"), "admin" } }, b.NameOf("btn_login"));
            Assert.Equal("/login.aspx", b.Page);
            Assert.Contains("Error while logging in.  Please try again.", b.Html);
        }

        [Fact]
        public void ChangingThePasswordWorksAndTheOldPasswordIsThenRefused()
        {
            // Both columns are saved first and written back in finally, so later tests can still
            // sign in as admin/admin even if an assertion here fails.
            string salt = ConsoleSite.Sql("SELECT salt FROM tbl_user WHERE logon = 'admin'");
            string password = ConsoleSite.Sql("SELECT password FROM tbl_user WHERE logon = 'admin'");
            try
            {
                var b = new Browser(_site);
                b.SignIn("admin", "admin");
                Assert.Equal("/main.aspx", b.Page);
                b.Post(new Dictionary<string, string>
                {
                    { b.NameOf("txtOldPass"), "admin" }, { b.NameOf("txtNewPass"), "n3w-Secret" }, { b.NameOf("txtConfirm"), "n3w-Secret" },
                }, eventTarget: b.NameOf("btnSubmit"));
                Assert.Contains("Password successfully changed.", b.Html);

                // Signing out first means the old password is tried as a fresh sign-in, not inside
                // the session that changed it.
                b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lnkbtn_SignOut"));
                b.SignIn("admin", "admin");
                Assert.Equal("/login.aspx", b.Page);
                Assert.Contains("Invalid Logon or Password.", b.Html);
                b.SignIn("admin", "n3w-Secret");
                Assert.Equal("/main.aspx", b.Page);
            }
            finally
            {
                ConsoleSite.Sql("UPDATE tbl_user SET salt = ?, password = ? WHERE logon = 'admin'", salt, password);
            }
        }

        [Fact]
        public void AWrongCurrentPasswordLeavesThePasswordAsItWas()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            b.Post(new Dictionary<string, string>
            {
                { b.NameOf("txtOldPass"), "wrong" }, { b.NameOf("txtNewPass"), "other" }, { b.NameOf("txtConfirm"), "other" },
            }, eventTarget: b.NameOf("btnSubmit"));
            Assert.Contains("Current password is invalid.", b.Html);
            // A new Browser has no session of its own, so this checks the stored password rather
            // than the still-open session.
            var again = new Browser(_site);
            again.SignIn("admin", "admin");
            Assert.Equal("/main.aspx", again.Page);
        }

        [Fact]
        public void SigningOutReturnsToTheSignInPageAndEndsTheSession()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            Assert.Equal("/main.aspx", b.Page);
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("lnkbtn_SignOut"));
            Assert.Equal("/login.aspx", b.Page);
            // Asking for main.aspx after signing out still lands on the sign-in page, which shows
            // the session itself ended.
            b.Open("main.aspx");
            Assert.Equal("/login.aspx", b.Page);
        }

        [Fact]
        public void AnUnknownErrorIdShowsTheErrorPage()
        {
            var b = new Browser(_site);
            // A fresh GUID never matches a stored error id.
            Assert.Equal(HttpStatusCode.OK, b.Open("error.aspx?err=" + Guid.NewGuid().ToString("N")));
            Assert.Equal("/error.aspx", b.Page);
            Assert.Contains("An error occurred", b.Html);
            Assert.DoesNotContain("color: #f00", b.Html);
        }

        /// <summary>
        /// An unreadable trial record counts as a spent trial; the site is restarted around the
        /// change so that no cached trial state hides it, and the record is put back afterwards.
        /// </summary>
        [Fact]
        public void WithTheTrialSpentThePagesGoToDemoExpired()
        {
            // A page is served first, so the trial record is read only after the site is up, and
            // must then be non-empty.
            new Browser(_site).Open("login.aspx");
            string record = ConsoleSite.Sql("SELECT description FROM tbl_conf WHERE parameter = 'chester'");
            Assert.False(string.IsNullOrEmpty(record));
            ConsoleSite.Sql("UPDATE tbl_conf SET description = 'spent' WHERE parameter = 'chester'");
            try
            {
                _site.Start();
                var b = new Browser(_site);
                b.Open("lost_passwd.aspx");
                Assert.Equal("/demoexpired.aspx", b.Page);
                // Without a session this page goes to sign-in rather than to demoexpired.aspx.
                b.Open("changeuserpassword.aspx");
                Assert.Equal("/login.aspx", b.Page);
                b.SignIn("admin", "admin");
                Assert.Equal("/demoexpired.aspx", b.Page);
                Assert.Contains("numSiteLicCount", b.Html);
            }
            finally
            {
                ConsoleSite.Sql("UPDATE tbl_conf SET description = ? WHERE parameter = 'chester'", record);
                // The restart after restoring the record clears the cached spent state for the
                // tests that follow.
                _site.Start();
            }
        }
    }
}
