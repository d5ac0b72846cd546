using System;
using System.Linq;
using KioskClient;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// Kiosks of the default site as the kiosk example (stubs/KioskClient) makes them: requests
    /// posted to the running kiosk endpoint, the first heartbeat registering the kiosk.
    /// </summary>
    public static class KioskExample
    {
        public const string Site = "Default Site";
        public static string Url => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("DORMERO_WEB_PORT") ?? "8080") + "/kiosk/default.aspx";

        /// <summary>A kiosk name no other test uses.</summary>
        public static string NewName(string prefix = "k") => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>Posts one request for the kiosk (unit U1) and returns the endpoint's answer; the web host drops an answer now and then (HTTP 502), so on a 502 the request is posted once more.</summary>
        public static string Send(string kiosk, string command, params string[] body)
        {
            var request = new KioskRequest(Site, kiosk, "U1", command, body);
            string answer = request.Post(Url);
            return answer.StartsWith("HTTP 502") ? request.Post(Url) : answer;
        }

        /// <summary>A heartbeat of the kiosk as its first one registers it (15 minute interval, up an hour, UTC) with more values; the endpoint must take it.</summary>
        public static void Heartbeat(string kiosk, params string[] more) =>
            Assert.StartsWith("OK", Send(kiosk, "mon_kiosk_heartbeat", new[] { "HB@heartbeat_interval=15", "HB@up_time=3600", "HB@time_zone_bias=0" }.Concat(more).ToArray()));

        /// <summary>Registers the kiosk with a first heartbeat (with more values when given) and returns its id.</summary>
        public static int Register(string kiosk, params string[] heartbeat)
        {
            Heartbeat(kiosk, heartbeat);
            return int.Parse(ConsoleSite.Sql("SELECT kiosk_id FROM tbl_kiosk WHERE kiosk_name = ?", kiosk));
        }
    }
}
