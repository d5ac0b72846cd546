// Kiosk-side example (not the kiosk software): builds a <Kio ...> request from its arguments, posts it as the endpoint's multipart form and prints the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace KioskClient
{
    /// <summary>
    /// One request. Body items are "Elem@attr=value" (an attribute of child element Elem),
    /// "Elem=text" (its text), "Elem/Sub@attr=value" (an attribute of a new Sub element in Elem,
    /// "Elem/Sub@a=1;b=2" for several); file parts are added with AddFile.
    /// </summary>
    public class KioskRequest
    {
        /// <summary>The Cmd numbers of the endpoint's functions.</summary>
        public static readonly string[] Commands = { null, "version", "mon_kiosk_heartbeat", "mon_kiosk_event_query", "mon_kiosk_event_upload",
            "mon_kiosk_event_urgent_upload", "upd_con_update_needed", "upd_sys_update_needed", "upd_get_guid", "upd_con_list_custom",
            "upd_con_list_stdcomp", "upd_sys_list_stdcomp", "upd_file_log", "upd_con_update_complete", "upd_sys_update_complete",
            "upd_file_audit", "stat_save_summary", "stat_save_detail", "stat_save_surveys", "server_command", "screen_capture",
            "app_log_master", "app_log_data", "register_push_id", "perform_push_test" };

        public string Site, Kiosk, Unit, Build = "436", Platform = "Windows", Client, Knox;
        public DateTime Time = DateTime.UtcNow;
        public string Command;
        public readonly List<string> Body = new List<string>();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public KioskRequest(string site, string kiosk, string unit, string command, params string[] body)
        {
            Site = site; Kiosk = kiosk; Unit = unit; Command = command;
            Body.AddRange(body);
        }

        public KioskRequest AddFile(string name, byte[] data) { files[name] = data; return this; }

        public string ToXml()
        {
            int cmd;
            if (!int.TryParse(Command, out cmd)) cmd = Array.IndexOf(Commands, Command);
            if (cmd < 1) throw new ArgumentException("Unknown command '" + Command + "'.");
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Kio");
            doc.AppendChild(root);
            root.SetAttribute("Build", Build);
            root.SetAttribute("Time", Time.ToFileTimeUtc().ToString());
            root.SetAttribute("Cmd", cmd.ToString());
            root.SetAttribute("Site", Site);
            root.SetAttribute("Kiosk", Kiosk);
            root.SetAttribute("Unit", Unit);
            if (!string.IsNullOrEmpty(Client)) root.SetAttribute("Client", Client);
            if (!string.IsNullOrEmpty(Knox)) root.SetAttribute("KNOXv", Knox);
            foreach (string item in Body)
            {
                int eq = item.IndexOf('=');
                string path = eq < 0 ? item : item.Substring(0, eq), value = eq < 0 ? string.Empty : item.Substring(eq + 1);
                int at = path.IndexOf('@');
                string[] names = (at < 0 ? path : path.Substring(0, at)).Split('/');
                XmlElement e = root;
                for (int i = 0; i < names.Length; i++)
                {
                    XmlElement next = (i == names.Length - 1 && i > 0) ? null : e[names[i]];
                    if (next == null) next = (XmlElement)e.AppendChild(doc.CreateElement(names[i]));
                    e = next;
                }
                if (at < 0) { e.InnerText = value; continue; }
                string attrs = path.Substring(at + 1) + "=" + value;
                foreach (string pair in (names.Length > 1 ? attrs.Split(';') : new[] { attrs }))
                {
                    int peq = pair.IndexOf('=');
                    e.SetAttribute(pair.Substring(0, peq), pair.Substring(peq + 1));
                }
            }
            return doc.OuterXml;
        }

        /// <summary>Posts the request (or the given raw text as the client data) and returns the answer text.</summary>
        public string Post(string url, string rawClientData = null)
        {
            string boundary = "----kio" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"Platform\"\r\n\r\n" + Platform + "\r\n");
            var parts = new Dictionary<string, byte[]>(files);
            parts["ClientData"] = Encoding.UTF8.GetBytes(rawClientData ?? ToXml());
            foreach (var part in parts)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + part.Key + "\"; filename=\"" + part.Key
                    + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                body.Write(part.Value, 0, part.Value.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");

            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "multipart/form-data; charset=utf-8; boundary=" + boundary;
            byte[] data = body.ToArray();
            req.ContentLength = data.Length;
            using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            try
            {
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8)) return r.ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                using (var r = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    return "HTTP " + (int)((HttpWebResponse)ex.Response).StatusCode + "\r\n" + r.ReadToEnd();
            }
        }
    }

    public static class Program
    {
        const string Usage = "KioskClient <url> <site> <kiosk> <unit> <command> [Elem@attr=value | Elem=text | Elem/Sub@a=1;b=2 | file:name=path | --platform=P | --client=C | --knox=V | --build=B | --raw=text] ...\n"
            + "  e.g. KioskClient http://127.0.0.1:8080/kiosk/default.aspx \"Default Site\" K1 U1 mon_kiosk_heartbeat HB@heartbeat_interval=15 HB@time_zone_bias=0";

        public static int Main(string[] args)
        {
            if (args.Length < 5) { Console.Error.WriteLine(Usage); return 2; }
            var req = new KioskRequest(args[1], args[2], args[3], args[4]);
            string raw = null;
            for (int i = 5; i < args.Length; i++)
            {
                string a = args[i];
                if (a.StartsWith("--platform=")) req.Platform = a.Substring(11);
                else if (a.StartsWith("--client=")) req.Client = a.Substring(9);
                else if (a.StartsWith("--knox=")) req.Knox = a.Substring(7);
                else if (a.StartsWith("--build=")) req.Build = a.Substring(8);
                else if (a.StartsWith("--raw=")) raw = a.Substring(6);
                else if (a.StartsWith("file:")) { int eq = a.IndexOf('='); req.AddFile(a.Substring(5, eq - 5), File.ReadAllBytes(a.Substring(eq + 1))); }
                else req.Body.Add(a);
            }
            string answer = req.Post(args[0], raw);
            Console.WriteLine(answer);
            return answer.StartsWith("OK") ? 0 : 1;
        }
    }
}
