using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The add-ons (site/Addons/&lt;name&gt;/) over HTTP, as admin: each reached from the site menu or
    /// the left navigation through navigateaddon.aspx, with kiosks from the kiosk example.
    /// </summary>
    [Collection("web console")]
    public class AddonsTests
    {
        private readonly ConsoleSite _site;
        private static readonly Dictionary<string, string> NoFields = new Dictionary<string, string>();

        public AddonsTests(ConsoleSite site) { _site = site; }

        /// <summary>Signs in as admin and opens the add-on's item of the site menu's tab (tabSiteTools or tabSiteReports).</summary>
        Browser FromSiteMenu(string tab, string title)
        {
            var b = _site.Admin();
            FromSiteMenu(b, tab, title);
            return b;
        }

        /// <summary>From a page with the left navigation, opens the add-on's item of the site menu's tab (through navigateaddon.aspx).</summary>
        internal static void FromSiteMenu(Browser b, string tab, string title)
        {
            b.SiteMenu(tab);
            Assert.Equal(HttpStatusCode.OK, b.FollowMatch("<a[^>]*href=\"(navigateaddon\\.aspx\\?aid=\\d+&amp;mid=\\d+)\"[^>]*>" + Regex.Escape(title) + "</a>"));
        }

        [Fact]
        public void EachAddonIsOnTheSiteMenuAndInTheLeftNavigationAndNavigateaddonTakesTheUserIn()
        {
            var pages = new Dictionary<string, string>
            {
                { "Business Management", "/addons/businessmanagement/busmgmt.aspx" },
                { "Content Distribution Groups", "/addons/lwcontentdistributionaddon/grouplist.aspx" },
                { "Order Report", "/addons/transactionmgmt/orderview.aspx" },
                { "Missed Heartbeats", "/addons/missedhbreport/missedhbreport.aspx" },
            };
            foreach (var item in pages)
            {
                var b = FromSiteMenu(item.Key == "Order Report" || item.Key == "Missed Heartbeats" ? "tabSiteReports" : "tabSiteTools", item.Key);
                Assert.Equal(item.Value, b.Page);
                Assert.Equal(HttpStatusCode.OK, b.FollowMatch("<a[^>]*class=\"lnkbtn\"[^>]*href=\"([^\"]*navigateaddon\\.aspx\\?aid=\\d+&amp;nid=\\d+)\"><span>" + item.Key + "</span>"));
                Assert.Equal(item.Value, b.Page);
            }

            var wrong = new Browser(_site);
            wrong.SignIn("admin", "admin");
            wrong.Open("navigateaddon.aspx?aid=0");
            Assert.Equal("/error.aspx", wrong.Page);
            Assert.Contains("Invalid menu/nav index specified.", wrong.Html);
        }

        /// <summary>Creates a retailer in Illinois through the business management pages and returns its id.</summary>
        static long NewRetailer(Browser b, string name)
        {
            b.Press("kbtnCreateBusiness");
            Assert.Equal("/addons/businessmanagement/businessdetail.aspx", b.Page);
            var fields = new Dictionary<string, string>
            {
                { b.NameOf("txtBusName"), name }, { b.NameOf("txtDesc"), "Coffee and snacks" }, { b.NameOf("txtContactName"), "Ann Lee" },
                { b.NameOf("txtAddr1"), "1 Main St" }, { b.NameOf("txtCity"), "Springfield" }, { b.NameOf("txtPostalCode"), "62701" },
                { b.NameOf("txtPhone1"), "555-0100" }, { b.NameOf("txtEmail"), "ann@example.com" }, { b.NameOf("chkRetailer"), "on" },
                { b.NameOf("ddlState"), "IL" },
            };
            b.Press("kbtnDetailSave", fields);
            Assert.Contains("Business detail save successfully.", b.Html);
            return long.Parse(Regex.Match(b.Html, "id=\"[^\"]*lblBusId\">(\\d+)<").Groups[1].Value);
        }

        /// <summary>Removes what the tests stored for the business (its locations' kiosks, locations, users, products, addresses).</summary>
        internal static void RemoveBusiness(long bus)
        {
            string addresses = ConsoleSite.Sql("SELECT GROUP_CONCAT(lAddressId) FROM (SELECT lAddressId FROM tStore WHERE lBusId = ? UNION SELECT lAddressId FROM tBus WHERE lBusId = ?) a", bus, bus);
            ConsoleSite.Sql("DELETE FROM tStoreDevice WHERE lStoreId IN (SELECT lStoreId FROM tStore WHERE lBusId = ?)", bus);
            ConsoleSite.Sql("DELETE FROM tStore WHERE lBusId = ?", bus);
            ConsoleSite.Sql("DELETE FROM tOrderItem WHERE lProdId IN (SELECT lProdId FROM tProd WHERE lBusId = ?)", bus);
            ConsoleSite.Sql("DELETE FROM tProd WHERE lBusId = ?", bus);
            ConsoleSite.Sql("DELETE FROM tBus WHERE lBusId = ?", bus);
            ConsoleSite.Sql("DELETE FROM tAddress WHERE FIND_IN_SET(lAddressId, ?)", addresses);
        }

        [Fact]
        public void ARetailerIsCreatedWithItsAddressAndFoundAgainAfterAReloadAndItsLastLocationIsDeleted()
        {
            var b = FromSiteMenu("tabSiteTools", "Business Management");
            b.Press("kbtnCreateBusiness");
            b.Press("kbtnDetailSave", new Dictionary<string, string> { { b.NameOf("txtBusName"), "no state" } });
            Assert.Contains("Must select a state for this business.", b.Html);
            Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tBus WHERE vcName = 'no state'"));
            b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
            b.Press("kbtnCreateLocation");
            Assert.Contains("Must save business before adding users or locations.", b.Html);

            string name = KioskExample.NewName("bus");
            b.Open("Addons/BusinessManagement/BusMgmt.aspx");
            long bus = NewRetailer(b, name);
            try
            {
                Assert.Equal(HttpStatusCode.OK, b.Open("Addons/BusinessManagement/BusinessDetail.aspx?lBusId=" + bus));
                Assert.Equal(name, b.Value("txtBusName"));
                Assert.Equal("1 Main St", b.Value("txtAddr1"));
                Assert.Equal("Springfield", b.Value("txtCity"));
                Assert.Equal("62701", b.Value("txtPostalCode"));
                Assert.Contains("<option selected=\"selected\" value=\"IL\">Illinois</option>", b.Html);
                Assert.Matches("<input[^>]*id=\"[^\"]*chkRetailer\"[^>]*checked=\"checked\"", b.Html);
                Assert.DoesNotMatch("<input[^>]*id=\"[^\"]*chkVendor\"[^>]*checked=\"checked\"", b.Html);

                // A location added on the Locations tab and deleted there again leaves the tab empty.
                b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
                b.Press("kbtnCreateLocation");
                b.Press("kbtnSave", new Dictionary<string, string>
                {
                    { b.NameOf("txtDesc"), "Kiosk corner" }, { b.NameOf("txtAddr1"), "9 Mill Lane" }, { b.NameOf("txtCity"), "Ogdenville" },
                    { b.NameOf("txtPostalCode"), "62566" }, { b.NameOf("ddlState"), "OH" },
                });
                Assert.Contains("Manage Details of Location: 9 Mill Lane, Ogdenville, OH", b.Html);
                Assert.Equal(HttpStatusCode.OK, b.Open("Addons/BusinessManagement/BusinessDetail.aspx?lBusId=" + bus));
                b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
                Assert.Equal("9 Mill Lane", b.Rows("gvRetailLocations").Single()[1]);
                b.Press("kbtnLocSave", new Dictionary<string, string> { { b.NameOf("hdnChangeLocRows"), b.RowOf("gvRetailLocations", ">9 Mill Lane<") + ";" } });
                Assert.Equal("0", ConsoleSite.Sql("SELECT COUNT(*) FROM tStore WHERE lBusId = ?", bus));
                Assert.Empty(b.Rows("gvRetailLocations"));
                Assert.DoesNotContain("9 Mill Lane", b.Html);

                b.Open("Addons/BusinessManagement/BusMgmt.aspx");
                b.Post(NoFields, eventTarget: b.NameOf("ktabRetailers_LinkButton1"));
                Assert.Contains(">" + name + "</a>", b.Html);
                b.Post(NoFields, eventTarget: b.NameOf("ktabVendors_LinkButton1"));
                Assert.DoesNotContain(">" + name + "</a>", b.Html);
            }
            finally { RemoveBusiness(bus); }
        }

        [Fact]
        public void ALocationWithAKioskOfTheKioskExampleShowsOnTheBusinessDetailPageAndHoldsItsBusiness()
        {
            string kiosk = KioskExample.NewName();
            KioskExample.Register(kiosk);
            var b = FromSiteMenu("tabSiteTools", "Business Management");
            string name = KioskExample.NewName("bus");
            long bus = NewRetailer(b, name);
            try
            {
                b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
                b.Press("kbtnCreateLocation");
                Assert.Equal("/addons/businessmanagement/locationdetail.aspx", b.Page);
                var fields = new Dictionary<string, string>
                {
                    { b.NameOf("txtDesc"), "Lobby" }, { b.NameOf("txtAddr1"), "2 Station Rd" }, { b.NameOf("txtCity"), "Shelbyville" },
                    { b.NameOf("txtPostalCode"), "62565" },
                };
                string state = b.NameOf("ddlState");
                b.Press("kbtnSave", fields);
                Assert.Contains("Must select a state for this business.", b.Html);
                // Return brings the location's details back as they were typed.
                b.Press("kbtnReturnError");
                Assert.DoesNotContain("Must select a state for this business.", b.Html);
                Assert.Equal("2 Station Rd", b.Value("txtAddr1"));
                fields[state] = "OH";
                b.Press("kbtnSave", fields);
                Assert.Contains("Manage Details of Location: 2 Station Rd, Shelbyville, OH", b.Html);

                b.Post(NoFields, eventTarget: b.NameOf("ktabLocDevices_LinkButton1"));
                b.Press("kbtnAddDevice");
                Assert.Equal("/addons/businessmanagement/adddevice.aspx", b.Page);
                b.Press("kbtnSave", new Dictionary<string, string> { { b.NameOf("hdnChangeDevRows"), b.RowOf("gvDevices", ">" + kiosk + "<") + ";" } });
                Assert.Equal("/addons/businessmanagement/locationdetail.aspx", b.Page);

                Assert.Equal(HttpStatusCode.OK, b.Open("Addons/BusinessManagement/BusinessDetail.aspx?lBusId=" + bus));
                b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
                Assert.Matches("<td[^>]*>Lobby</td><td[^>]*>2 Station Rd</td><td[^>]*>Shelbyville</td><td[^>]*>OH</td><td[^>]*>1</td>", b.Html);

                // A business with a location and a location with a kiosk are not deleted.
                b.Post(NoFields, eventTarget: b.NameOf("ktabBusDetails_LinkButton1"));
                b.Press("kbtnDelete");
                Assert.Contains("Delete all locations before deleting business " + name + ".", b.Html);
                // The location opened from its row shows its description, and a save of another box keeps it.
                b.Post(NoFields, eventTarget: b.NameOf("ktabLocations_LinkButton1"));
                b.FollowMatch("window.location=&#39;(LocationDetail\\.aspx\\?lLocId=\\d+&amp;lBusId=" + bus + ")&#39;");
                Assert.Equal("Lobby", b.Value("txtDesc"));
                b.Submit("kbtnSave", "txtCity", "Capital City");
                Assert.Contains("Manage Details of Location: 2 Station Rd, Capital City, OH", b.Html);
                b.Press("kbtnDelete");
                Assert.Contains("Delete all devices before deleting location Lobby.", b.Html);
            }
            finally { RemoveBusiness(bus); }
        }

        [Fact]
        public void ASiteUserIsAddedToABusinessAndListedAfterAReload()
        {
            var b = FromSiteMenu("tabSiteTools", "Business Management");
            string name = KioskExample.NewName("bus") + " & Sons";
            long bus = NewRetailer(b, name);
            try
            {
                b.Post(NoFields, eventTarget: b.NameOf("ktabBusUsers_LinkButton1"));
                Assert.DoesNotContain("<td>Server Administrator</td>", b.Html);
                b.Press("kbtnAddBusUser");
                Assert.Equal("/addons/businessmanagement/addbusinessuser.aspx", b.Page);
                Assert.Contains("<b>Business:</b> " + WebUtility.HtmlEncode(name) + "<br/>", b.Html);
                b.Press("kbtnSave", new Dictionary<string, string> { { b.NameOf("hdnChangeUserRows"), b.RowOf("gvUsers", ">Server Administrator<") + ";" } });
                Assert.Equal("/addons/businessmanagement/businessdetail.aspx", b.Page);

                Assert.Equal(HttpStatusCode.OK, b.Open("Addons/BusinessManagement/BusinessDetail.aspx?lBusId=" + bus));
                b.Post(NoFields, eventTarget: b.NameOf("ktabBusUsers_LinkButton1"));
                Assert.Equal(1, b.RowOf("gvUsers", ">Server Administrator<"));
            }
            finally { RemoveBusiness(bus); }
        }

        [Fact]
        public void TheOrderReportListsAnOrderOfTheBusinessByIdAndByBarCode()
        {
            var b = FromSiteMenu("tabSiteTools", "Business Management");
            string name = KioskExample.NewName("bus");
            long bus = NewRetailer(b, name);
            string barcode = KioskExample.NewName("bc");
            // Orders come from the kiosks' sales, which no page makes: one is stored as they are.
            int product = ConsoleSite.Insert("INSERT INTO tProd (lBusId, vcName) VALUES (?, 'Espresso')", bus);
            int order = ConsoleSite.Insert("INSERT INTO tOrder (BarCode, dtOrderDT) VALUES (?, NOW())", barcode);
            ConsoleSite.Sql("INSERT INTO tOrderItem (lOrderId, lProdId, iQty, mPrice) VALUES (?, ?, 2, 3.50)", order, product);
            try
            {
                b = FromSiteMenu("tabSiteReports", "Order Report");
                b.Press("kbtnCreate");
                Assert.Contains("Please enter search criteria", b.Html);

                string line = "<td>" + order + "</td><td>" + barcode + "</td><td>[^<]+</td><td>" + name + "</td><td>Espresso</td><td>2</td><td>3.50</td>";
                b.Press("kbtnCreate", new Dictionary<string, string> { { b.NameOf("txtOrderId"), order.ToString() } });
                Assert.Matches(line, b.Html);
                Assert.DoesNotContain("Please enter search criteria", b.Html);
                b.Press("kbtnCreate", new Dictionary<string, string> { { b.NameOf("txtOrderId"), "" }, { b.NameOf("txtBarcode"), barcode } });
                Assert.Matches(line, b.Html);
                b.Press("kbtnCreate", new Dictionary<string, string> { { b.NameOf("txtOrderId"), "0" }, { b.NameOf("txtBarcode"), "" } });
                Assert.Contains("Order Not Found", b.Html);
                Assert.DoesNotMatch(line, b.Html);
            }
            finally
            {
                RemoveBusiness(bus);
                ConsoleSite.Sql("DELETE FROM tOrder WHERE lOrderId = ?", order);
            }
        }

        [Fact]
        public void AContentDistributionGroupWithTheKiosksProjectGetsTheKioskAndLosesItAgain()
        {
            string kiosk = KioskExample.NewName();
            KioskExample.Register(kiosk);
            var b = FromSiteMenu("tabSiteTools", "Content Distribution Groups");
            b.Post(NoFields, b.NameOf("btnNewGroup"));
            Assert.Equal("/addons/lwcontentdistributionaddon/groupmanage.aspx", b.Page);
            b.Post(new Dictionary<string, string> { { b.NameOf("txtNewGroupName"), "" } }, b.NameOf("btnNewSave"));
            Assert.Contains("alert('The group name field cannot be empty.')", b.Html);
            string group = KioskExample.NewName("grp");
            b.Post(new Dictionary<string, string> { { b.NameOf("txtNewGroupName"), group } }, b.NameOf("btnNewSave"));
            string manage = b.Url;
            Assert.Contains("GID=", manage);

            // The kiosk example's kiosks are in the project Unassigned; with the project in the
            // group, the kiosk picker still offers the kiosk.
            b.Post(NoFields, eventTarget: b.NameOf("ktabProjects_LinkButton1"));
            b.Post(NoFields, b.NameOf("btnAddProj"));
            string project = b.PickerBox("Unassigned");
            Assert.True(project != null, "No Unassigned in the project picker");
            b.Post(new Dictionary<string, string> { { project, "on" } }, b.NameOf("btnAddSelectedProj"));
            Assert.Contains("<td>Unassigned</td>", b.Html);
            AddKioskToGroup(b, kiosk);
            b.Post(NoFields, b.NameOf("btnSave"));
            Assert.Equal("/addons/lwcontentdistributionaddon/grouplist.aspx", b.Page);

            b.Post(NoFields, eventTarget: b.Href("<a[^>]*href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + group + "</a>"));
            Assert.Equal(manage, b.Url);
            b.Post(NoFields, eventTarget: b.NameOf("ktabKiosks_LinkButton1"));
            Assert.Matches("<td>" + kiosk + "</td><td>U1</td>", b.Html);
            int row = b.RowOf("gvKiosks", "<td>" + kiosk + "</td>");
            string tick = Regex.Matches(b.Html, "<input[^>]*name=\"([^\"]*gvKiosks[^\"]*chkSel)\"")[row - 1].Groups[1].Value;
            b.Post(new Dictionary<string, string> { { tick, "on" } }, b.NameOf("btnDelKiosk"));
            Assert.DoesNotContain("<td>" + kiosk + "</td>", b.Html);
            b.Post(NoFields, b.NameOf("btnSave"));

            b.Open(manage);
            b.Post(NoFields, eventTarget: b.NameOf("ktabKiosks_LinkButton1"));
            Assert.DoesNotContain("<td>" + kiosk + "</td>", b.Html);
            b.Post(NoFields, eventTarget: b.NameOf("ktabProps_LinkButton1"));
            b.Post(NoFields, b.NameOf("btnDeleteGroup"));
            Assert.Equal("/addons/lwcontentdistributionaddon/grouplist.aspx", b.Page);
            Assert.DoesNotContain(">" + group + "</a>", b.Html);
        }

        /// <summary>On a content distribution group's page, adds the kiosk (unit U1) through the picker of its kiosks tab.</summary>
        internal static void AddKioskToGroup(Browser b, string kiosk)
        {
            b.Post(NoFields, eventTarget: b.NameOf("ktabKiosks_LinkButton1"));
            b.Post(NoFields, b.NameOf("btnAddKiosk"));
            Match box = Regex.Match(b.Html, "<input name=\"([^\"]+)\" type=\"checkbox\" /><span[^>]*>" + kiosk + " :: U1</span>");
            Assert.True(box.Success, "No " + kiosk + " in the kiosk picker");
            b.Post(new Dictionary<string, string> { { box.Groups[1].Value, "on" } }, b.NameOf("btnAddSelectedKiosk"));
        }

        [Fact]
        public void TheMissedHeartbeatReportListsTheGapOfAKioskWhoseHeartbeatsStopped()
        {
            string kiosk = KioskExample.NewName();
            int id = KioskExample.Register(kiosk);
            var b = _site.SiteMenu();
            // Kiosk management for the kiosk, as the landing page's status grid links a kiosk, links the report.
            b.KioskMenu(id);
            Assert.Equal(HttpStatusCode.OK, b.Click("btnMissedHeartbeats"));
            Assert.Equal("/addons/missedhbreport/missedhbreport.aspx", b.Page);
            Assert.Contains("No heartbeats were missed in this time.", b.Html);

            // The kiosk's heartbeats stop: its one heartbeat is two hours old (the kiosk example's
            // heartbeats are stamped with the server's time, so the test ages it).
            ConsoleSite.Sql("UPDATE tbl_heartbeat SET server_timestamp = server_timestamp - INTERVAL 2 HOUR, kiosk_timestamp_local = kiosk_timestamp_local - INTERVAL 2 HOUR WHERE kiosk_id = ?", id);
            FromSiteMenu(b, "tabSiteReports", "Missed Heartbeats");
            Assert.Contains("Kiosk: </span>" + kiosk + " | <span class='unitlbl'>Unit: </span>U1", b.Html);
            Assert.Equal(1, b.RowOf("gvData1", "<td>1</td>"));
            Assert.DoesNotContain("No heartbeats were missed in this time.", b.Html);

            b.Press("kbutton1", new Dictionary<string, string> { { b.NameOf("chkOnePerRow"), "on" } });
            Match missed = Regex.Match(b.Html, "id=\"[^\"]*gvData2\".*?<td>[^<]+</td><td>[^<]*</td><td>(\\d+)</td>", RegexOptions.Singleline);
            Assert.True(missed.Success, "No missed heartbeat listed");
            Assert.True(int.Parse(missed.Groups[1].Value) > 0);
        }
    }
}
