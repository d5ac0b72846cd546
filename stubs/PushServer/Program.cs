// Stand-in for the mobile push server (and the host of its key file), listening on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PushServer
{
    /// <summary>
    /// Usage: PushServer.exe PORT FOLDER. GET /NAME answers with FOLDER/NAME (the key file).
    /// POST /gcm/send takes a push request in the push server's JSON form and answers per
    /// registration id, from FOLDER/registrations.txt: a line "ID" is a known id, a line "OLD NEW"
    /// a known id whose canonical id is NEW; any other id is NotRegistered, an empty one
    /// InvalidRegistration. When FOLDER/auth_key exists, "Authorization: key=..." must match it
    /// (401 otherwise). Requests that are not JSON with registration_ids get 400. Each push is
    /// printed on standard output.
    /// </summary>
    static class Program
    {
        static long _messageId;

        static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Push server stand-in on 127.0.0.1:" + args[0] + ", files in " + folder);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { Handle(ctx, folder); }
                catch (Exception ex) { Console.WriteLine("Error: " + ex.Message); }
                finally { ctx.Response.Close(); }
            }
        }

        static void Handle(HttpListenerContext ctx, string folder)
        {
            string name = ctx.Request.Url.AbsolutePath.TrimStart('/');
            if (ctx.Request.HttpMethod == "GET")
            {
                string file = Path.Combine(folder, Path.GetFileName(name));
                if (name.Length == 0 || !File.Exists(file)) { ctx.Response.StatusCode = 404; return; }
                Write(ctx, "application/octet-stream", File.ReadAllBytes(file));
                return;
            }
            if (ctx.Request.HttpMethod != "POST" || name != "gcm/send") { ctx.Response.StatusCode = 404; return; }

            string keyFile = Path.Combine(folder, "auth_key");
            if (File.Exists(keyFile) && ctx.Request.Headers["Authorization"] != "key=" + File.ReadAllText(keyFile).Trim())
            {
                ctx.Response.StatusCode = 401;
                return;
            }

            JArray ids;
            try
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                ids = JObject.Parse(body)["registration_ids"] as JArray;
                Console.WriteLine("Push: " + body);
            }
            catch (JsonException) { ids = null; }
            if (ids == null) { ctx.Response.StatusCode = 400; return; }

            Dictionary<string, string> known = Registrations(folder);
            int success = 0, failure = 0, canonical = 0;
            JArray results = new JArray();
            foreach (JToken id in ids)
            {
                string regId = (string)id ?? string.Empty;
                JObject result = new JObject();
                string canonicalId;
                if (regId.Length == 0) { result["error"] = "InvalidRegistration"; failure++; }
                else if (!known.TryGetValue(regId, out canonicalId)) { result["error"] = "NotRegistered"; failure++; }
                else
                {
                    result["message_id"] = "0:" + (++_messageId);
                    success++;
                    if (canonicalId != null) { result["registration_id"] = canonicalId; canonical++; }
                }
                results.Add(result);
            }
            JObject answer = new JObject();
            answer["multicast_id"] = ++_messageId;
            answer["success"] = success;
            answer["failure"] = failure;
            answer["canonical_ids"] = canonical;
            answer["results"] = results;
            Write(ctx, "application/json", Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)));
        }

        /// <summary>Known ids, each with its canonical id or null.</summary>
        static Dictionary<string, string> Registrations(string folder)
        {
            Dictionary<string, string> known = new Dictionary<string, string>();
            string file = Path.Combine(folder, "registrations.txt");
            if (!File.Exists(file)) return known;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0) known[parts[0]] = parts.Length > 1 ? parts[1] : null;
            }
            return known;
        }

        static void Write(HttpListenerContext ctx, string contentType, byte[] data)
        {
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
