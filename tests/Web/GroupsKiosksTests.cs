using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using KioskClient;
using serverlib.Kiosks;
using serverlib.Users.Roles;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The group and kiosk pages over HTTP: the group view, its groups and their kiosks, kiosk
    /// management, kiosk settings, kiosk creation, screenshots and the deletion of several kiosks.
    /// </summary>
    [Collection("web console")]
    public class GroupsKiosksTests : IDisposable
    {
        private readonly ConsoleSite _site;
        /// <summary>
        /// Names are recorded as they are made, so Dispose can remove them even when a test fails.
        /// </summary>
        private readonly List<string> _kiosks = new List<string>(), _groups = new List<string>();

        public GroupsKiosksTests(ConsoleSite site) { _site = site; }

        /// <summary>A kiosk name no other test uses; the kiosk is deleted after the test.</summary>
        string NewKiosk(string prefix = "k")
        {
            string name = KioskExample.NewName(prefix);
            _kiosks.Add(name);
            return name;
        }

        /// <summary>Removes the groups and kiosks the test made, so that they do not crowd the other tests' pages.</summary>
        public void Dispose()
        {
            // Each group's kiosk links and its links as a child group are removed before its own
            // row, so no link rows are left pointing at a removed group.
            foreach (string group in _groups)
            {
                string id = ConsoleSite.Sql("SELECT group_id FROM tbl_group WHERE group_name = ?", group);
                // A name with no row, because its test stopped before creating it, is skipped;
                // int.Parse would throw on an empty id.
                if (string.IsNullOrEmpty(id)) continue;
                ConsoleSite.Sql("DELETE FROM tbl_group_kiosk WHERE group_id = ?", int.Parse(id));
                ConsoleSite.Sql("DELETE FROM tbl_group_group WHERE group_child_id = ?", int.Parse(id));
                ConsoleSite.Sql("DELETE FROM tbl_group WHERE group_id = ?", int.Parse(id));
            }
            UserToken admin = null;
            foreach (string kiosk in _kiosks)
            {
                string id = ConsoleSite.Sql("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ?", kiosk);
                if (string.IsNullOrEmpty(id)) continue;
                // The admin token is made only when a kiosk is actually left to delete, then
                // reused for the rest.
                KioskSettings.DeleteKiosk(admin = admin ?? new UserToken("admin", "admin"), int.Parse(id));
            }
        }

        /// <summary>
        /// Shared by every post that only fires an event, so it must stay empty.
        /// </summary>
        static readonly Dictionary<string, string> None = new Dictionary<string, string>();

        /// <summary>A kiosk group made in the group view (left navigation, Create Group); the browser is on it.</summary>
        string CreateKioskGroup(Browser b)
        {
            string name = KioskExample.NewName("g");
            _groups.Add(name);
            b.FollowLink("lnk_groupview");
            Assert.Equal("/groupview.aspx", b.Page);
            b.CreateGroup(name, "3");
            return name;
        }

        /// <summary>The form name of the picker's check box for the kiosk (unit U1), or null when the tree does not offer it.</summary>
        static string PickerBox(Browser b, string kiosk) => b.PickerBox(kiosk + " / U1");

        [Fact]
        public void AdminCreatesAKioskGroupPutsTwoKiosksInItSeesThemInTheGroupViewAndOpensOne()
        {
            string k1 = NewKiosk(), k2 = NewKiosk();
            KioskExample.Register(k1);
            KioskExample.Register(k2);
            var b = _site.Admin();
            string group = CreateKioskGroup(b);
            // The Group Items link is on the management tab, so that tab is posted first.
            b.Post(None, eventTarget: b.NameOf("tab_Grpmgmt"));
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_GroupItems"));
            Assert.Equal("/groupitems.aspx", b.Page);
            Assert.Contains("This group has no items.", b.Html);

            b.Post(None, eventTarget: b.NameOf("ImageButton3_l_button"));
            b.Post(new Dictionary<string, string> { { PickerBox(b, k1), "on" }, { PickerBox(b, k2), "on" } }, eventTarget: b.NameOf("ImageButton4_l_button"));
            Assert.Contains(k1 + "<br />U1", b.Html);
            Assert.Contains(k2 + "<br />U1", b.Html);
            b.Post(None, eventTarget: b.NameOf("btnSave_l_button"));

            // Saving returns to the group view's management tab; its items tab lists the kiosks.
            Assert.Equal("/groupview.aspx", b.Page);
            b.Post(None, eventTarget: b.NameOf("tab_GrpItems"));
            Assert.Contains("<b>Group: </b>" + group, b.Html);
            // Registered kiosks show in the OK status style, as kiosk management confirms with
            // "Current Status: OK".
            Assert.Matches("class=\"group_Kiosk_OK\"[^>]*>" + k1 + "<br />U1</a>", b.Html);
            Assert.Matches("class=\"group_Kiosk_OK\"[^>]*>" + k2 + "<br />U1</a>", b.Html);

            // A kiosk already in the group is not offered again; removing one keeps the other.
            b.Post(None, eventTarget: b.NameOf("tab_Grpmgmt"));
            b.Click("LB_GroupItems");
            b.Post(None, eventTarget: b.NameOf("ImageButton3_l_button"));
            // Both kiosks are already in the group, so the picker offers neither and PickerBox
            // returns null.
            Assert.Null(PickerBox(b, k1));
            Assert.Null(PickerBox(b, k2));
            b.Post(None, eventTarget: b.NameOf("ImageButton5_l_button"));
            // The check box name does not identify the kiosk, so the row is found through the
            // hidden field beside it that holds the kiosk's id.
            Match row = Regex.Match(b.Html, "name=\"([^\"]*chkSel)\" /><input type=\"hidden\"[^>]*value=\""
                + ConsoleSite.Sql("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ?", k1) + "\"");
            Assert.True(row.Success, "No row for " + k1);
            b.Post(new Dictionary<string, string> { { row.Groups[1].Value, "on" } }, eventTarget: b.NameOf("ImageButton2_l_button"));
            b.Post(None, eventTarget: b.NameOf("btnSave_l_button"));
            Assert.Equal("/groupview.aspx", b.Page);
            b.Post(None, eventTarget: b.NameOf("tab_GrpItems"));
            // The saved group keeps k2, which the next step opens.
            Assert.DoesNotContain(k1 + "<br />U1", b.Html);

            // A kiosk of the group opens in kiosk management.
            Match item = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*lbItem)&#39;,&#39;&#39;\\)\">" + k2 + "<br />U1</a>");
            Assert.True(item.Success, "No item for " + k2);
            b.Post(None, eventTarget: item.Groups[1].Value);
            Assert.Equal("/kioskmgmt.aspx", b.Page);
            Assert.Contains("Kiosk: </span>" + k2 + " | <span class='unitlbl'>Unit: </span>U1", b.Html);
            Assert.Contains("Current Status: OK", b.Html);
        }

        [Fact]
        public void AKiosksPollIntervalChangedInItsSettingsIsKeptAndGivenToTheKiosk()
        {
            string kiosk = NewKiosk();
            int id = KioskExample.Register(kiosk);
            var b = _site.Admin();
            b.KioskMenu(id, "lb_utilities");
            Assert.Equal(HttpStatusCode.OK, b.Click("btnKioskSettings"));
            Assert.Equal("/kiosk_settings.aspx", b.Page);
            // A newly registered kiosk starts with an interval of 0.
            Assert.Contains("name=\"" + b.NameOf("numSvrCmdInt") + "\" value=\"0\"", b.Html);

            b.Post(new Dictionary<string, string> { { b.NameOf("numSvrCmdInt"), "450" }, { b.NameOf("chkActive"), "on" } }, b.NameOf("btnSave"));
            Assert.Equal("/kioskmgmt.aspx", b.Page);
            Assert.Equal("450", ConsoleSite.Sql("SELECT server_cmd_delta FROM tbl_kiosk WHERE kiosk_id = ?", id));
            // The reply carries the stored interval of 450, not the 600 the kiosk reports.
            Assert.Contains("Delta=\"450\"", KioskExample.Send(kiosk, "server_command", "Delta=600"));

            b.Post(None, eventTarget: b.NameOf("lb_utilities"));
            b.Click("btnKioskSettings");
            Assert.Contains("name=\"" + b.NameOf("numSvrCmdInt") + "\" value=\"450\"", b.Html);
            Assert.Contains("value=\"" + kiosk + "\"", b.Html);
            Assert.Equal("1", ConsoleSite.Sql("SELECT active FROM tbl_kiosk WHERE kiosk_id = ?", id));
        }

        [Fact]
        public void AKiosksActiveBoxSurvivesAVisitToItsCustomPropertiesAndASave()
        {
            string kiosk = NewKiosk();
            int id = KioskExample.Register(kiosk);
            var b = _site.Admin();
            b.KioskMenu(id, "lb_utilities");
            b.Click("btnKioskSettings");
            Assert.True(b.IsChecked("Active"));

            // The tabs post as a browser does: the second post comes from a view that does not show the box.
            b.PostForm(None, b.NameOf("lb_properties"));
            b.PostForm(None, b.NameOf("lb_settings"));
            Assert.True(b.IsChecked("Active"));
            b.Post(b.Fields(), b.NameOf("btnSave"));
            Assert.Equal("/kioskmgmt.aspx", b.Page);
            Assert.Equal("1", ConsoleSite.Sql("SELECT active FROM tbl_kiosk WHERE kiosk_id = ?", id));
        }

        /// <summary>Opens the kiosk creation page of the site's first project, chosen on the site menu's projects tab.</summary>
        static void CreateKioskPage(Browser b)
        {
            b.SiteMenu();
            Match project = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*lbProject)&#39;,&#39;&#39;\\)\">Unassigned</a>");
            Assert.True(project.Success, "No project Unassigned on the site menu");
            b.Post(None, eventTarget: project.Groups[1].Value);
            // The project page links its Create Kiosk button here.
            Assert.Equal(HttpStatusCode.OK, b.Open("createkiosk.aspx?mode=3"));
            Assert.Contains("<b>Project: </b>Unassigned", b.Html);
        }

        [Fact]
        public void AKioskCreatedInTheConsoleIsShownInKioskManagement()
        {
            string kiosk = NewKiosk();
            var b = _site.Admin();
            CreateKioskPage(b);
            // Unit U7 instead of the usual U1 shows that the unit comes from the form.
            b.Post(new Dictionary<string, string> { { b.NameOf("TB_Kiosk_Name"), kiosk }, { b.NameOf("TB_Unit_Name"), "U7" }, { b.NameOf("TB_Kiosk_Desc"), "made in the console" } },
                eventTarget: b.NameOf("btnAddKiosk_l_button"));
            Assert.Equal("/kioskmgmt.aspx", b.Page);
            Assert.Contains("Kiosk: </span>" + kiosk + " | <span class='unitlbl'>Unit: </span>U7", b.Html);
            Assert.Contains("made in the console", b.Html);
            // Creating a kiosk in the console also sets its install date.
            Assert.Equal("1", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_name = ? AND unit_name = 'U7' AND install_date IS NOT NULL", kiosk));
        }

        [Fact]
        public void AKioskWithoutANameOrOneThatExistsIsRefusedWithThePagesMessage()
        {
            string kiosk = NewKiosk();
            KioskExample.Register(kiosk);
            var b = _site.Admin();
            CreateKioskPage(b);

            b.Post(new Dictionary<string, string> { { b.NameOf("TB_Kiosk_Name"), "" }, { b.NameOf("TB_Unit_Name"), "U1" } }, eventTarget: b.NameOf("btnAddKiosk_l_button"));
            Assert.Equal("/createkiosk.aspx", b.Page);
            Assert.Contains("alert('ERROR: You must specify both a kiosk and unit name.');", b.Html);

            b.Post(new Dictionary<string, string> { { b.NameOf("TB_Kiosk_Name"), kiosk }, { b.NameOf("TB_Unit_Name"), "U1" } }, eventTarget: b.NameOf("btnAddKiosk_l_button"));
            Assert.Equal("/createkiosk.aspx", b.Page);
            Assert.Contains("alert('ERROR: The kiosk/unit already exists.');", b.Html);
            // The refused duplicate adds no second row.
            Assert.Equal("1", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_name = ?", kiosk));
        }

        [Fact]
        public void AScreenshotUploadedByTheKioskIsShownAsAnImageAndCanBeDeleted()
        {
            string kiosk = NewKiosk();
            int id = KioskExample.Register(kiosk);
            byte[] jpeg;
            using (var bmp = new Bitmap(320, 200))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.SteelBlue);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }
            // "Bitmap@name=shot" refers to the file part named "shot" that AddFile attaches.
            string answer = new KioskRequest(KioskExample.Site, kiosk, "U1", "screen_capture", "Bitmap@name=shot").AddFile("shot", jpeg).Post(KioskExample.Url);
            Assert.StartsWith("OK", answer);

            var b = _site.Admin();
            b.KioskMenu(id);
            Assert.Equal(HttpStatusCode.OK, b.Click("btnScreenshots"));
            Assert.Equal("/kiosk_screenshots.aspx", b.Page);
            b.Post(None, eventTarget: b.NameOf("lb_iconview"));
            // The first group is the thumbnail URL the page shows; the ssid in the second group,
            // without size, fetches the full image.
            Match thumb = Regex.Match(b.Html, "<img src='(/screenshotimgsvc.aspx\\?size=1&ssid=([^']+))'");
            Assert.True(thumb.Success, "No screenshot thumbnail");

            using (var full = Image.FromStream(new MemoryStream(b.Download("screenshotimgsvc.aspx?ssid=" + thumb.Groups[2].Value, "image/jpeg"))))
                Assert.Equal(new Size(320, 200), full.Size);
            using (var small = Image.FromStream(new MemoryStream(b.Download(thumb.Groups[1].Value, "image/jpeg"))))
                Assert.Equal(new Size(150, 94), small.Size);

            // The kiosk is new and has only the uploaded screenshot, so the first selection box is
            // that screenshot's.
            string box = Regex.Match(b.Html, "name=\"([^\"]*chkSel)\"").Groups[1].Value;
            b.Post(new Dictionary<string, string> { { box, "on" } }, b.NameOf("btnDelete"));
            Assert.Contains("alert('Screenshots deleted successfully.');", b.Html);
            Assert.Contains("This kiosk has no screenshots.", b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk_screenshot WHERE kiosk_id = ?", id));
        }

        [Fact]
        public void TwoKiosksDeletedAtOnceFromTheSiteMenuAreGone()
        {
            // Names that sort first, so that both stand on the grid's first page.
            string k1 = NewKiosk("0"), k2 = NewKiosk("0");
            KioskExample.Register(k1);
            KioskExample.Register(k2);
            // Other tests' kiosks are in the table too, so the count is compared with this one to
            // show exactly two were removed.
            int before = int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk"));
            var b = _site.SiteMenu("tabSiteTools");
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_MultiDeleteKiosks"));
            Assert.Equal("/multikioskdelete.aspx", b.Page);

            var ticks = new Dictionary<string, string>();
            foreach (string kiosk in new[] { k1, k2 })
            {
                // Singleline lets the dot cross line breaks, and the (?!</tr>) guard keeps the
                // match inside one table row, so a check box is never paired with a kiosk name
                // from a later row.
                Match row = Regex.Match(b.Html, "name=\"([^\"]*checkBox_delete)\" />(?:(?!</tr>).)*<td>" + kiosk + "</td>", RegexOptions.Singleline);
                Assert.True(row.Success, "No row for " + kiosk);
                ticks[row.Groups[1].Value] = "on";
            }
            b.Post(ticks, eventTarget: b.NameOf("btnDelete_l_button"));
            Assert.Contains("You have successfully deleted 2 out of 2 kiosks.", b.Html);
            Assert.DoesNotContain("<td>" + k1 + "</td>", b.Html);
            Assert.DoesNotContain("<td>" + k2 + "</td>", b.Html);
            Assert.Equal(before - 2, int.Parse(ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk")));
            // Dispose finds no rows for these names and skips them.
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tbl_kiosk WHERE kiosk_name IN (?, ?)", k1, k2));
        }

        [Fact]
        public void AGroupOfGroupsTakesAGroupThroughAddItems()
        {
            var b = _site.Admin();
            string member = CreateKioskGroup(b);
            // Up to the site's group, where the group of groups is made beside the kiosk group.
            b.Post(None, b.NameOf("btnUpOneLevel"));
            string group = KioskExample.NewName("g");
            _groups.Add(group);
            b.CreateGroup(group, "1");
            b.Post(None, eventTarget: b.NameOf("tab_Grpmgmt"));
            b.Click("LB_GroupItems");

            // Add Items offers the site's groups under the site's own group.
            Assert.Equal(HttpStatusCode.OK, b.Post(None, eventTarget: b.NameOf("ImageButton3_l_button")));
            // A group has no unit, so its box is looked up by the group name alone, without " /
            // U1".
            string box = b.PickerBox(member);
            Assert.True(box != null, "No " + member + " in the group picker");
            b.Post(new Dictionary<string, string> { { box, "on" } }, eventTarget: b.NameOf("ImageButton4_l_button"));
            b.Post(None, eventTarget: b.NameOf("btnSave_l_button"));
            Assert.Equal("/groupview.aspx", b.Page);
            b.Post(None, eventTarget: b.NameOf("tab_GrpItems"));
            Assert.Contains(">" + member + "</a>", b.Html);
        }
    }
}
