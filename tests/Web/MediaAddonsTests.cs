using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The media add-ons over HTTP, as admin: Media Management (LWPlaylistMgmtAddon) from the site
    /// menu with its media upload, the ad and playlist pages it opens (MediaManagement) and the
    /// proof-of-play reports (lwpop). Each test has its own media folder (site/&lt;name&gt;/Content, as
    /// the installer makes the site's), made the Default Site's URL base path through the site
    /// settings page, and its own vendor, who owns its media and, unless another is picked, its ads.
    /// </summary>
    [Collection("web console")]
    public class MediaAddonsTests : IDisposable
    {
        private static readonly Dictionary<string, string> NoFields = new Dictionary<string, string>();
        // A 1x1 PNG: the media file each test uploads under its own names.
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        private readonly ConsoleSite _site;
        private readonly string _folder = KioskExample.NewName("media");
        private readonly string _settingsBefore;
        private readonly string _vendorName = KioskExample.NewName("vendor");
        private long _vendor;
        private long _otherVendor;
        private long _playlist;

        public MediaAddonsTests(ConsoleSite site)
        {
            _site = site;
            _settingsBefore = ConsoleSite.Sql("SELECT CONCAT(COALESCE(file_server_host, ''), '|', COALESCE(url_base_path, '')) FROM tbl_site WHERE site_name = 'Default Site'");
            Directory.CreateDirectory(Path.Combine(ConsoleSite.Top, "site", _folder, "Content"));
        }

        public void Dispose()
        {
            string[] v = _settingsBefore.Split('|');
            ConsoleSite.Sql("UPDATE tbl_site SET file_server_host = NULLIF(?, ''), url_base_path = NULLIF(?, '') WHERE site_name = 'Default Site'", v[0], v[1]);
            ConsoleSite.Sql("DELETE FROM tCatGroup WHERE lCatId = ?", _playlist);
            ConsoleSite.Sql("DELETE FROM tCatProd WHERE lCatId = ?", _playlist);
            ConsoleSite.Sql("DELETE FROM tCat WHERE lCatId = ?", _playlist);
            long[] vendors = new[] { _vendor, _otherVendor }.Where(v => v > 0).ToArray();
            foreach (long vendor in vendors)
            {
                foreach (string table in new[] { "tAdPlayLogMsg", "tCatProd", "tAd" })
                    ConsoleSite.Sql("DELETE FROM " + table + " WHERE lProdId IN (SELECT lProdId FROM tProd WHERE lBusId = ?)", vendor);
            }
            foreach (long vendor in vendors)
            {
                ConsoleSite.Sql("DELETE FROM tCopy WHERE lBusId = ?", vendor);
                AddonsTests.RemoveBusiness(vendor);
            }
            ConsoleSite.Sql("DELETE FROM tResourceServer WHERE vcUrl LIKE ?", "%/" + _folder);
            Directory.Delete(Path.Combine(ConsoleSite.Top, "site", _folder), true);
        }

        /// <summary>
        /// Signs in as admin, creates the test's vendor through business management, gives the site
        /// the test's media folder in its site settings and opens Media Management, all from the site menu.
        /// </summary>
        Browser MediaManagement()
        {
            var b = new Browser(_site);
            b.SignIn("admin", "admin");
            _vendor = NewVendor(b, _vendorName);

            b.SiteMenu("tabSiteTools");
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_SiteSettings"));
            var f = b.Fields();
            f[b.NameOf("txtFileServerHost")] = "127.0.0.1";
            f[b.NameOf("txtURLBasePath")] = "/" + _folder;
            b.Post(f, eventTarget: b.NameOf("btnSave_l_button"));
            Assert.Equal("/sitemgmt.aspx", b.Page);

            AddonsTests.FromSiteMenu(b, "tabSiteTools", "Media Management");
            Assert.Equal("/addons/lwplaylistmgmtaddon/mediamgmt.aspx", b.Page);
            return b;
        }

        /// <summary>Creates a vendor through business management, from the site menu; returns its id.</summary>
        static long NewVendor(Browser b, string name)
        {
            AddonsTests.FromSiteMenu(b, "tabSiteTools", "Business Management");
            b.Press("kbtnCreateBusiness");
            b.Press("kbtnDetailSave", new Dictionary<string, string>
            {
                { b.NameOf("txtBusName"), name }, { b.NameOf("ddlState"), "IL" }, { b.NameOf("chkVendor"), "on" },
            });
            Assert.Contains("Business detail save successfully.", b.Html);
            return long.Parse(Regex.Match(b.Html, "id=\"[^\"]*lblBusId\">(\\d+)<").Groups[1].Value);
        }

        /// <summary>Uploads the file into the Content folder from Media Management's media tab as the vendor's image; returns its copy id.</summary>
        long Upload(Browser b, string file)
        {
            b.Post(NoFields, eventTarget: b.NameOf("ktabCopies_LinkButton1"));
            b.Press("kbtnCreateNewCopy");
            Assert.Equal("/addons/lwplaylistmgmtaddon/copyedit.aspx", b.Page);
            b.Upload(new Dictionary<string, string>
            {
                { b.NameOf("ddlResourceType"), b.OptionValue("ddlResourceType", "Image") }, { b.NameOf("ddlBusiness"), _vendor.ToString() },
                { "__EVENTTARGET", b.NameOf("kbtnSave_l_button") }, { "__EVENTARGUMENT", "" },
            }, b.NameOf("fuCopySrc"), file, Png);
            Assert.Equal("/addons/lwplaylistmgmtaddon/mediamgmt.aspx", b.Page);
            Assert.Contains("Media uploaded successfully.", b.Html);
            string[] row = b.Row("gvCopies", file);
            Assert.Equal("Image", row[2]);
            return long.Parse(row[0]);
        }

        /// <summary>
        /// Makes an ad of the copy from Media Management's ads tab: the file in the ad page's folder
        /// tree, its row in the media list, the ad's details. The owner the page offers is the
        /// vendor, who owns the media; another can be picked. Returns the ad's id from the ads tab.
        /// </summary>
        long NewAd(Browser b, string file, long copy, string description, long owner = 0)
        {
            b.Post(NoFields, eventTarget: b.NameOf("ktabAds_LinkButton1"));
            b.Press("kbtnCreateNewAd");
            Assert.Equal("/addons/mediamanagement/adcreate.aspx", b.Page);
            b.ClickTreeNode(file);
            Assert.Equal(HttpStatusCode.OK, b.FollowMatch("window.location=&#39;(AdCreate\\.aspx\\?[^&]*&amp;id=new&amp;newId=" + copy + ")&#39;"));
            Assert.Equal("/" + _folder + "/Content/" + file, b.Value("txtFilePath"));
            var f = b.Fields();
            Assert.Equal(_vendor.ToString(), f[b.NameOf("ddlOwner")]);
            if (owner != 0)
                f[b.NameOf("ddlOwner")] = owner.ToString();
            f[b.NameOf("txtDescription")] = description;
            f[b.NameOf("txtDuration")] = "15";
            f[b.NameOf("chkLoggingEnabled")] = "on";
            f[b.NameOf("txtLogText")] = description;
            b.Press("kbtnSave", f);
            Assert.Equal("/addons/lwplaylistmgmtaddon/mediamgmt.aspx", b.Page);
            return long.Parse(b.Row("gvAds", description)[0]);
        }

        /// <summary>Clicks the grid row with a cell holding the text, as the page's row script does (Select$index).</summary>
        static void SelectRow(Browser b, string grid, string cell)
        {
            int index = b.Rows(grid).FindIndex(r => r.Contains(cell));
            Assert.True(index >= 0, cell + " is not in " + grid);
            b.PostForm(NoFields, b.Href("__doPostBack\\(&#39;([^&]*" + grid + ")&#39;,&#39;Select\\$"), "Select$" + index);
        }

        [Fact]
        public void TwoAdsAreMadeOfUploadedMediaForTheOwnersPickedAndOneAdsTextIsEdited()
        {
            string otherName = KioskExample.NewName("vendor");
            _otherVendor = NewVendor(_site.Admin(), otherName);
            var b = MediaManagement();
            long copy1 = Upload(b, "spring.png"), copy2 = Upload(b, "summer.png");
            Assert.NotEqual(copy1, copy2);
            // The summer ad is given to another vendor than the one who owns its media.
            long ad1 = NewAd(b, "spring.png", copy1, "Spring sale"), ad2 = NewAd(b, "summer.png", copy2, "Summer sale", _otherVendor);

            string spring = "/" + _folder + "/Content/spring.png", summer = "/" + _folder + "/Content/summer.png";
            SelectRow(b, "gvAds", spring);
            Assert.Equal("/addons/mediamanagement/adcreate.aspx", b.Page);
            Assert.Equal(ad1.ToString(), Regex.Match(b.Html, "id=\"[^\"]*lblAdEditId\">(\\d+)<").Groups[1].Value);
            var f = b.Fields();
            f[b.NameOf("txtAdEditDescription")] = "Spring sale: two for one";
            b.Press("kbtnAdEditSave", f);
            Assert.Contains("Ad data saved.", b.Html);

            AddonsTests.FromSiteMenu(b, "tabSiteTools", "Media Management");
            b.Post(NoFields, eventTarget: b.NameOf("ktabAds_LinkButton1"));
            Assert.Equal(new[] { ad1.ToString(), "Spring sale: two for one", spring, _vendorName, "15" }, b.Row("gvAds", spring));
            Assert.Equal(new[] { ad2.ToString(), "Summer sale", summer, otherName, "15" }, b.Row("gvAds", summer));
        }

        [Fact]
        public void BothAdsArePutInAPlaylistThatIsPublishedToTheKiosksGroup()
        {
            string kiosk = KioskExample.NewName();
            KioskExample.Register(kiosk);
            var b = MediaManagement();
            NewAd(b, "spring.png", Upload(b, "spring.png"), "Spring sale");
            NewAd(b, "summer.png", Upload(b, "summer.png"), "Summer sale");

            b.Post(NoFields, eventTarget: b.NameOf("ktabPlaylists_LinkButton1"));
            b.Press("kbtnCreateNewPlaylist");
            Assert.Equal("/addons/mediamanagement/playlistcreate.aspx", b.Page);
            string name = KioskExample.NewName("playlist");
            var f = b.Fields();
            f[b.NameOf("txtDisplayName")] = name;
            f[b.NameOf("txtDescription")] = "Lobby screens";
            b.Press("kbtnSave", f);
            _playlist = long.Parse(Regex.Match(b.Url, "[?&]id=(\\d+)").Groups[1].Value);
            foreach (string file in new[] { "summer.png", "spring.png" })
                b.PostForm(NoFields, b.Href("__doPostBack\\(&#39;([^&]*gvAds)&#39;,&#39;Assign\\$"), "Assign$" + (b.RowOf("gvAds", "/" + _folder + "/Content/" + file) - 1));
            b.Press("kbtnSave", b.Fields());
            Assert.Equal("/addons/lwplaylistmgmtaddon/mediamgmt.aspx", b.Page);
            Assert.Equal("2", b.Row("gvPlaylists", name)[2]);

            SelectRow(b, "gvPlaylists", name);
            Assert.Equal("/addons/mediamanagement/playlistcreate.aspx", b.Page);
            string playlistPage = b.Url;
            Assert.Equal(name, b.Value("txtDisplayName"));
            Assert.Equal(new[] { "1|Summer sale", "2|Spring sale" }, b.Rows("gvPlaylistItems").Select(r => r[0] + "|" + r[1]));

            // Publishing wants a content distribution group that holds the playlist.
            b.Press("kbtnPublish", b.Fields());
            Assert.Contains("Playlist not assigned to any Content Distribution Group", b.Html);

            AddonsTests.FromSiteMenu(b, "tabSiteTools", "Content Distribution Groups");
            b.Post(NoFields, b.NameOf("btnNewGroup"));
            string group = KioskExample.NewName("grp");
            b.Post(new Dictionary<string, string> { { b.NameOf("txtNewGroupName"), group } }, b.NameOf("btnNewSave"));
            string manage = b.Url;
            AddonsTests.AddKioskToGroup(b, kiosk);
            b.Post(NoFields, eventTarget: b.NameOf("ktabCatalogs_LinkButton1"));
            b.Post(NoFields, b.NameOf("btnAddCatalog"));
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlCatTypeList"), b.OptionValue("ddlCatTypeList", "Ad Playlist") } }, eventTarget: b.NameOf("ddlCatTypeList"));
            b.Post(new Dictionary<string, string> { { b.NameOf("ddlCatList"), _playlist.ToString() } }, b.NameOf("btnAddSelectedCatalog"));
            b.Post(NoFields, b.NameOf("btnSave"));
            Assert.Equal("/addons/lwcontentdistributionaddon/grouplist.aspx", b.Page);

            b.Open(playlistPage);
            b.Press("kbtnPublish", b.Fields());
            Assert.Contains("Revision has been created for Content Distribution Group(s).", b.Html);
            int groupId = int.Parse(Regex.Match(manage, "GID=(\\d+)").Groups[1].Value);
            string files = ConsoleSite.Sql("SELECT GROUP_CONCAT(d.full_server_url ORDER BY d.Change_ID) FROM tbl_release_det d INNER JOIN tbl_group g ON g.Dl_GroupRevId = d.ID WHERE g.group_id = ?", groupId);
            Assert.Matches("^/Content/summer\\.png,/Content/spring\\.png,/Data/CatalogData/\\d{14}/" + _playlist + "\\.xml$", files);
            string xml = File.ReadAllText(Path.Combine(ConsoleSite.Top, "site", _folder + files.Substring(files.LastIndexOf(",/") + 1)));
            Assert.Matches("(?s)<Ad [^>]*file=\"/Content/summer.png\"[^>]*>Summer sale</Ad>.*<Ad [^>]*file=\"/Content/spring.png\"[^>]*>Spring sale</Ad>", xml);

            b.Open(manage);
            b.Post(NoFields, eventTarget: b.NameOf("ktabProps_LinkButton1"));
            b.Post(NoFields, b.NameOf("btnDeleteGroup"));
            Assert.Equal("/addons/lwcontentdistributionaddon/grouplist.aspx", b.Page);
        }

        /// <summary>
        /// The kiosks' plays reach no page or endpoint of the console (the kiosk endpoint takes no
        /// play log), so the test stores the kiosk's plays as the proof-of-play view reads them:
        /// counts by ad, device and hour in tAdPlayLogMsg.
        /// </summary>
        [Fact]
        public void PlaysOfBothAdsByTheKioskAreCountedOnBothProofOfPlayReportsAndSortedByTheClickedColumn()
        {
            int kiosk = KioskExample.Register(KioskExample.NewName());
            var b = MediaManagement();
            long ad1 = NewAd(b, "spring.png", Upload(b, "spring.png"), "Spring sale");
            long ad2 = NewAd(b, "summer.png", Upload(b, "summer.png"), "Summer sale");
            string device = ConsoleSite.Sql("SELECT device_id FROM tbl_kiosk WHERE kiosk_id = ?", kiosk);
            DateTime one = DateTime.Today.AddHours(1), two = DateTime.Today.AddHours(2);
            foreach (var play in new[] { Tuple.Create(ad1, one, 6), Tuple.Create(ad1, two, 1), Tuple.Create(ad2, one, 5) })
                ConsoleSite.Sql("INSERT INTO tAdPlayLogMsg (lDeviceId, lProdId, dtEntryDT, lOccurCount) VALUES (?, ?, ?, ?)", device, play.Item1, play.Item2, play.Item3);
            string spring = "/" + _folder + "/Content/spring.png", summer = "/" + _folder + "/Content/summer.png";

            // Media Management hides the left navigation until its own switch shows it.
            b.Post(NoFields, eventTarget: b.NameOf("btnSwitchToNavigation"));
            AddonsTests.FromSiteMenu(b, "tabSiteReports", "Proof of Play");
            Assert.Equal("/addons/lwpop/proofofplayrpt1.aspx", b.Page);
            Assert.Equal("7", b.Row("gvRpt1", spring)[2]);
            Assert.Equal("5", b.Row("gvRpt1", summer)[2]);
            b.Submit("btnViewReport", "ddlBusiness", _vendor.ToString());
            Assert.Equal(new[] { spring + "|7", summer + "|5" }, b.Rows("gvRpt1").Select(r => r[1] + "|" + r[2]));
            // A header click sorts the report by its column.
            b.PostForm(new Dictionary<string, string> { { b.NameOf("ddlBusiness"), _vendor.ToString() } },
                b.Href("__doPostBack\\(&#39;([^&]*gvRpt1)&#39;,&#39;Sort\\$PlayCount"), "Sort$PlayCount");
            Assert.Equal(new[] { summer + "|5", spring + "|7" }, b.Rows("gvRpt1").Select(r => r[1] + "|" + r[2]));

            AddonsTests.FromSiteMenu(b, "tabSiteTools", "Media Management");
            b.Post(NoFields, eventTarget: b.NameOf("ktabReports_LinkButton1"));
            Assert.Equal(HttpStatusCode.OK, b.Click("LB_ProofOfPlayReport2"));
            Assert.Equal("/addons/lwpop/proofofplayrpt2.aspx", b.Page);
            Func<DateTime, string> hour = dt => Regex.Match(b.Html, "(?s)<h3>" + dt.ToString("yyyy-MM-dd HH:mm") + "</h3>(.*?)(<h3>|$)").Groups[1].Value;
            Assert.Matches("<td>" + spring + "</td><td>6</td>", hour(one));
            Assert.Matches("<td>" + summer + "</td><td>5</td>", hour(one));
            Assert.Matches("<td>" + spring + "</td><td>1</td>", hour(two));
            Assert.DoesNotContain(summer, hour(two));

            // A header click sorts an hour by its column; the hour 01:00 is the repeater's second item (ctl01).
            b.Submit("btnViewReport", "ddlBusiness", _vendor.ToString());
            Assert.Equal(new[] { spring + "|6", summer + "|5" }, b.Rows("ctl01_gvReport").Select(r => r[1] + "|" + r[2]));
            b.PostForm(new Dictionary<string, string> { { b.NameOf("ddlBusiness"), _vendor.ToString() } },
                b.Href("__doPostBack\\(&#39;([^&]*ctl01\\$gvReport)&#39;,&#39;Sort\\$PlayCount"), "Sort$PlayCount");
            Assert.Equal(new[] { summer + "|5", spring + "|6" }, b.Rows("ctl01_gvReport").Select(r => r[1] + "|" + r[2]));
        }
    }
}
