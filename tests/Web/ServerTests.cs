using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The server pages over HTTP: the server menu (servermgmt.aspx, from the left navigation),
    /// the server settings and licences (sysconf.aspx), server commands queued for kiosks
    /// (server_cmd_mgmt.aspx) and system commands with their files (syscmdconfig.aspx, syscmdmgmt.aspx).
    /// </summary>
    [Collection("web console")]
    public class ServerTests
    {
        private readonly ConsoleSite _site;

        public ServerTests(ConsoleSite site) { _site = site; }

        /// <summary>Signs in as admin and opens the server menu through the left navigation.</summary>
        Browser ServerMenu()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            b.FollowLink("lnk_server");
            Assert.Equal("/servermgmt.aspx", b.Page);
            return b;
        }

        /// <summary>
        /// The server menu keeps the tab last shown when a page returns to it, and the left
        /// navigation's link opens it on its first tab again.
        /// </summary>
        [Fact]
        public void TheServerMenuReturnsToItsLastTabUnlessOpenedFromTheNavigation()
        {
            var b = ServerMenu();
            Assert.Contains("LB_SystemConfiguration", b.Html);
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("tabServerReports"));
            Assert.Contains("LB_DatabaseInformation", b.Html);
            b.Open("sysconf.aspx");
            b.Post(new Dictionary<string, string>(), eventTarget: b.NameOf("btnCancel_l_button"));
            Assert.Equal("/servermgmt.aspx", b.Page);
            Assert.Contains("LB_DatabaseInformation", b.Html);
            Assert.DoesNotContain("LB_SystemConfiguration", b.Html);
            b.FollowLink("lnk_server");
            Assert.Contains("LB_SystemConfiguration", b.Html);
        }

        [Fact]
        public void AdminChangesAServerSettingAndSeesItKept()
        {
            string before = ConsoleSite.Sql("SELECT description FROM tbl_conf WHERE parameter = 'dbclean_rm_days'");
            string model = ConsoleSite.Sql("SELECT description FROM tbl_conf WHERE parameter = 'lic_model_num'");
            try
            {
                var b = ServerMenu();
                b.Click("LB_SystemConfiguration");
                Assert.Equal("/sysconf.aspx", b.Page);
                string days = (new Random().Next(100, 900)).ToString();
                b.Post(new Dictionary<string, string> { { b.NameOf("numRMDays"), days } }, eventTarget: b.NameOf("btn_SaveServerChanges_l_button"));
                Assert.Equal("/servermgmt.aspx", b.Page);
                Assert.Equal(days, ConsoleSite.Sql("SELECT description FROM tbl_conf WHERE parameter = 'dbclean_rm_days'"));
                b.Click("LB_SystemConfiguration");
                Assert.Matches("name=\"" + Regex.Escape(b.NameOf("numRMDays")) + "\"[^>]*value=\"" + days + "\"", b.Html);
            }
            finally
            {
                ConsoleSite.Sql("UPDATE tbl_conf SET description = ? WHERE parameter = 'dbclean_rm_days'", before);
                // Saving rewrites the licence rows; with no licence that drops the model row CreateDB seeded.
                if (model != "" && ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_conf WHERE parameter = 'lic_model_num'") == "0")
                    ConsoleSite.Sql("INSERT INTO tbl_conf (parameter, description) VALUES ('lic_model_num', ?)", model);
            }
        }

        [Fact]
        public void ALicenceKeyEnteredOnTheSettingsPageIsRefused()
        {
            var b = ServerMenu();
            b.Click("LB_SystemConfiguration");
            b.Post(new Dictionary<string, string>
            {
                { b.NameOf("txtNewLicCompanyName"), "Example Company" }, { b.NameOf("numNewLicSiteLicCount"), "3" }, { b.NameOf("txtNewLicCode"), "ABCD-EFGH-IJKL-MNOP" },
            }, eventTarget: b.NameOf("btnSaveNewLicense_l_button"));
            Assert.Contains("The license information provided is not valid.", b.Html);
            Assert.Contains("txtNewLicCode", b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_conf WHERE parameter LIKE 'lic_license_code%'"));
        }

        /// <summary>
        /// Registers a kiosk through the kiosk example, queues the command for every kiosk of the
        /// site on the server command page and returns the kiosk's name.
        /// </summary>
        string QueueForTheSite(string command, Dictionary<string, string> fields)
        {
            string kiosk = KioskExample.NewName("cmd");
            KioskExample.Register(kiosk);
            var b = _site.SiteMenu("tabSiteTools");
            b.Click("LB_SrvrCmdMgmt");
            Assert.Equal("/server_cmd_mgmt.aspx", b.Page);
            fields[b.NameOf("ddlCommandType")] = command;
            b.Post(fields, eventTarget: b.NameOf("btnAdd_l_button"));
            Assert.Contains("Command successfully queued for all kiosks in this site.", b.Html);
            return kiosk;
        }

        [Fact]
        public void AServerCommandQueuedForTheSiteReachesTheKioskOnItsNextPoll()
        {
            try
            {
                string kiosk = QueueForTheSite("7", new Dictionary<string, string>());
                Assert.Contains("Cmd=\"7\"", KioskExample.Send(kiosk, "server_command", "Delta=600"));
            }
            finally
            {
                ConsoleSite.Sql("DELETE FROM tbl_server_cmd WHERE cmd = 7 AND cmd_sent_server_ts IS NULL");
            }
        }

        [Fact]
        public void AServerCommandToRunTomorrowIsNotHandedOutToday()
        {
            try
            {
                string kiosk = QueueForTheSite("6", new Dictionary<string, string> { { "ctl00$cphMain$wdteExecDate", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm") } });
                Assert.Contains("Cmd=\"0\"", KioskExample.Send(kiosk, "server_command", "Delta=600"));
                Assert.Equal("1", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_server_cmd c INNER JOIN tbl_kiosk k ON k.kiosk_id = c.kiosk_id WHERE k.kiosk_name = ? AND c.cmd = 6 AND c.cmd_sent_server_ts IS NULL", kiosk));
            }
            finally
            {
                ConsoleSite.Sql("DELETE FROM tbl_server_cmd WHERE cmd = 6 AND cmd_sent_server_ts IS NULL");
            }
        }

        static readonly string CommandFolder = Path.Combine(ConsoleSite.Top, "site", "data_transfer", "dormero_lornetix_syscmd");

        /// <summary>
        /// Creates a system command of the site with an uploaded file on the command page, opened
        /// from the site menu, and returns its id.
        /// </summary>
        string NewSystemCommand(Browser b, string desc, string file)
        {
            b.SiteMenu("tabSiteTools");
            b.Click("LB_SysCmdConfig");
            Assert.Equal("/syscmdconfig.aspx", b.Page);
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSiteCommands"), "0" } }, b.NameOf("btnSelectCommand"));
            b.Upload(new Dictionary<string, string> { { b.NameOf("txtCmdDesc"), desc }, { b.NameOf("ddlExecuteType"), "cmd" }, { b.NameOf("ddlCommandScope"), "site" } },
                b.NameOf("SlickUpload1"), file, Encoding.ASCII.GetBytes("echo hello\r\n"));
            Assert.Contains("Command saved successfully!", b.Html);
            Assert.Matches("<option selected=\"selected\" value=\"\\d+\">" + desc + "</option>", b.Html);
            return ConsoleSite.Sql("SELECT syscmd_id FROM tbl_syscmd WHERE syscmd_desc = ? AND site_id = 1 AND syscmd_command = 'cmd'", desc);
        }

        /// <summary>
        /// The file goes where the upload control's name generator puts it and the page moves it
        /// into the folder the kiosks download command files from; deleting the command through the
        /// page removes row and file again.
        /// </summary>
        [Fact]
        public void ASystemCommandIsCreatedWithItsUploadedFileAndOfferedForTheKiosks()
        {
            string desc = KioskExample.NewName("syscmd");
            string file = KioskExample.NewName("u") + ".bat";
            var b = _site.Admin();
            string id = NewSystemCommand(b, desc, file);
            string stored = ConsoleSite.Sql("SELECT syscmd_file FROM tbl_syscmd WHERE syscmd_id = ?", id);
            Assert.StartsWith(file, stored);
            Assert.Equal("echo hello\r\n", File.ReadAllText(Path.Combine(CommandFolder, stored)));
            Assert.False(File.Exists(Path.Combine(ConsoleSite.Top, "site", "App_Data", "SlickUpload", file.Substring(0, 1), file)));

            b.SiteMenu("tabSiteTools");
            b.Click("LB_SysCmdMgmt");
            Assert.Equal("/syscmdmgmt.aspx", b.Page);
            Assert.Contains("<option value=\"" + id + "\">" + desc + "</option>", b.Html);

            b.FollowLink("lnk_server");
            b.FollowLink("lnkCommands");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSiteCommands"), id } }, b.NameOf("btnSelectCommand"));
            b.Post(new Dictionary<string, string>(), b.NameOf("btnDelCmd"));
            Assert.Equal("/syscmdconfig.aspx", b.Page);
            Assert.DoesNotContain(desc, b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_syscmd WHERE syscmd_id = ?", id));
            Assert.False(File.Exists(Path.Combine(CommandFolder, stored)));
        }

        /// <summary>
        /// A command made on the command page and a seeded one (reboot.bat), applied to a kiosk from
        /// its System Commands page, are pending there and in the kiosk's next content-update list;
        /// applying with no command chosen is answered with the page's message.
        /// </summary>
        [Fact]
        public void SystemCommandsAppliedToAKioskReachItsNextContentUpdateList()
        {
            string desc = KioskExample.NewName("apply");
            var b = _site.Admin();
            string id = NewSystemCommand(b, desc, KioskExample.NewName("u") + ".bat");
            string stored = ConsoleSite.Sql("SELECT syscmd_file FROM tbl_syscmd WHERE syscmd_id = ?", id);
            try
            {
                ReportsTests.WithKiosk((kiosk, kid) =>
                {
                    b.KioskMenu(kid, "lb_utilities");
                    b.Click("LB_SysCmdMgmt");
                    Assert.Equal("/syscmdmgmt.aspx", b.Page);
                    b.Press("btnAddNew");
                    Assert.Contains("alert('Please select a command.');", b.Html);
                    foreach (string cmd in new[] { id, "1" })
                        b.Press("btnAddNew", new Dictionary<string, string> { { b.NameOf("ddlAction"), cmd }, { b.NameOf("wdteExecDate"), DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm") } });
                    Assert.Equal(new[] { "Reboot the Kiosk", desc }, b.Rows("GridActions").Select(r => r[1]).OrderBy(d => d, StringComparer.Ordinal));

                    string list = KioskExample.Send(kiosk, "upd_con_list_stdcomp", @"Base=C:\Kiosk");
                    Assert.StartsWith("OK", list);
                    Assert.Contains("File=\"" + stored + "\"", list);
                    Assert.Contains("File=\"reboot.bat\"", list);
                });
            }
            finally
            {
                ConsoleSite.Sql("DELETE FROM tbl_syscmd WHERE syscmd_id = ?", id);
                File.Delete(Path.Combine(CommandFolder, stored));
            }
        }

        /// <summary>
        /// A new command saved without a file (the page's script would stop that in a browser) is
        /// refused by the page's own check, and nothing is stored.
        /// </summary>
        [Fact]
        public void ANewSystemCommandSavedWithoutItsFileIsRefused()
        {
            string desc = KioskExample.NewName("nofile");
            var b = ServerMenu();
            b.FollowLink("lnkCommands");
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlSiteCommands"), "0" } }, b.NameOf("btnSelectCommand"));
            b.Post(new Dictionary<string, string> { { b.NameOf("txtCmdDesc"), desc } }, b.NameOf("btnSaveCommand"));
            Assert.Contains("An error occurred while creating the command: EventArgs to btnSaveCommand_Click is not a btnSaveEventArgs even though SelectedSysCmdId is 0.", b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_syscmd WHERE syscmd_desc = ?", desc));
        }
    }
}
