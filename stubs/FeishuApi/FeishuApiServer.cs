// Stand-in for the Feishu open API calls of the picture analysis (PicAnalysisHelper, FeishuAPIHelper),
// an HTTP server on 127.0.0.1 keeping everything in memory:
//   POST /open-apis/auth/v3/tenant_access_token/internal      a tenant token for any app (no sign-in is checked)
//   POST /open-apis/drive/v1/medias/upload_all                 stores the multipart "file", returns its file_token
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records          creates a record from "fields"
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records/search   lists the table's records (page_size)
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records/batch_delete   deletes "records" by id
// Calls other than the token need "Authorization: Bearer <a token it issued>". The table's AI columns
// (Ds, Ds2, DS3, Markdown, Result, FinalResult) are not worked out by a model here: a record with
// attachments gets in them a plain description of what it holds (name, image format and pixel size,
// bytes), so the program's reading of those columns runs. No verdict column (IsPass) is made.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FeishuStandIn
{
    public sealed class FeishuApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Dictionary<string, (string Name, byte[] Data)> files = new Dictionary<string, (string, byte[])>();
        private readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>();
        private int nextId;

        public FeishuApiServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        /// <summary>The records of one table, as the search returns them.</summary>
        public List<JObject> Records(string app, string table)
        {
            lock (sync) return tables.TryGetValue(app + "/" + table, out var list) ? list.ToList() : new List<JObject>();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            int status = 200;
            JObject reply;
            try
            {
                lock (sync) reply = Handle(context.Request, ref status);
            }
            catch (Exception ex)
            {
                status = 400;
                reply = Error(99991400, ex.Message);
            }
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static JObject Error(int code, string msg) => new JObject { ["code"] = code, ["msg"] = msg };

        private static JObject Ok(JToken data) => new JObject { ["code"] = 0, ["msg"] = "success", ["data"] = data };

        private JObject Handle(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath;
            byte[] raw;
            using (var ms = new MemoryStream()) { request.InputStream.CopyTo(ms); raw = ms.ToArray(); }
            if (request.HttpMethod != "POST") { status = 404; return Error(404, "not found"); }

            if (path == "/open-apis/auth/v3/tenant_access_token/internal")
            {
                string token = "t-" + Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return new JObject { ["code"] = 0, ["msg"] = "ok", ["tenant_access_token"] = token, ["expire"] = 7200 };
            }
            string auth = request.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth.Substring(7)))
            {
                status = 400;
                return Error(99991663, "Invalid access token for authorization");
            }
            if (path == "/open-apis/drive/v1/medias/upload_all")
                return Upload(Multipart.Parse(request.ContentType, raw), ref status);

            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // open-apis / bitable / v1 / apps / {app} / tables / {table} / records [/ search | batch_delete]
            if ((parts.Length == 8 || parts.Length == 9) && parts[1] == "bitable" && parts[3] == "apps" && parts[5] == "tables" && parts[7] == "records")
            {
                JObject body = JObject.Parse(raw.Length == 0 ? "{}" : Encoding.UTF8.GetString(raw));
                string key = parts[4] + "/" + parts[6];
                if (!tables.TryGetValue(key, out var records))
                    tables[key] = records = new List<JObject>();
                string action = parts.Length == 9 ? parts[8] : "";
                if (action == "")
                    return Create(records, body, ref status);
                if (action == "search")
                {
                    int size = int.TryParse(request.QueryString["page_size"], out int n) && n > 0 ? Math.Min(n, 500) : 20;
                    var items = new JArray(records.Take(size).Select(r => r.DeepClone()));
                    return Ok(new JObject { ["has_more"] = records.Count > size, ["items"] = items, ["total"] = records.Count });
                }
                if (action == "batch_delete")
                {
                    var done = new JArray();
                    foreach (string id in (body["records"] as JArray ?? new JArray()).Select(t => (string)t))
                    {
                        int removed = records.RemoveAll(r => (string)r["record_id"] == id);
                        done.Add(new JObject { ["deleted"] = removed > 0, ["record_id"] = id });
                    }
                    return Ok(new JObject { ["records"] = done });
                }
            }
            status = 404;
            return Error(404, "not found");
        }

        private JObject Upload(Dictionary<string, (string FileName, byte[] Data)> form, ref int status)
        {
            if (!form.TryGetValue("file", out var file) || !form.TryGetValue("size", out var size)
                || Encoding.UTF8.GetString(size.Data) != file.Data.Length.ToString())
            {
                status = 400;
                return Error(1061002, "params error: file and its size are needed");
            }
            string name = form.TryGetValue("file_name", out var n) ? Encoding.UTF8.GetString(n.Data) : file.FileName;
            string token = "box" + Guid.NewGuid().ToString("N");
            files[token] = (name, file.Data);
            return Ok(new JObject { ["file_token"] = token });
        }

        private JObject Create(List<JObject> records, JObject body, ref int status)
        {
            var fields = body["fields"] as JObject;
            if (fields == null) { status = 400; return Error(1254001, "fields are needed"); }
            fields = (JObject)fields.DeepClone();
            var described = new List<string>();
            if (fields["Attachment"] is JArray attachments)
            {
                var full = new JArray();
                foreach (JToken a in attachments)
                {
                    string token = (string)a["file_token"];
                    if (token == null || !files.TryGetValue(token, out var file))
                    {
                        status = 400;
                        return Error(1254045, "attachment not found: " + token);
                    }
                    full.Add(new JObject
                    {
                        ["file_token"] = token, ["name"] = file.Name, ["size"] = file.Data.Length, ["type"] = "application/octet-stream",
                        ["url"] = "/open-apis/drive/v1/medias/" + token + "/download", ["tmp_url"] = "/open-apis/drive/v1/medias/batch_get_tmp_download_url?file_tokens=" + token
                    });
                    described.Add(Describe(file.Name, file.Data));
                }
                fields["Attachment"] = full;
            }
            if (described.Count > 0)
            {
                string text = string.Join("; ", described);
                foreach (string column in new[] { "Ds", "Ds2", "DS3", "Markdown", "Result", "FinalResult" })
                    fields[column] = new JArray(new JObject { ["type"] = "text", ["text"] = text });
            }
            var record = new JObject { ["record_id"] = "rec" + (++nextId).ToString("D6"), ["fields"] = fields };
            records.Add(record);
            return Ok(new JObject { ["record"] = record.DeepClone() });
        }

        /// <summary>What an attachment holds: its name, image format and size in pixels, bytes.</summary>
        private static string Describe(string name, byte[] data)
        {
            try
            {
                using (var image = Image.FromStream(new MemoryStream(data)))
                    return string.Format("{0}: {1} image {2}x{3}, {4} bytes", name, new ImageFormatConverter().ConvertToString(image.RawFormat), image.Width, image.Height, data.Length);
            }
            catch (Exception)
            {
                return string.Format("{0}: not an image, {1} bytes", name, data.Length);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>A multipart/form-data body split into its named parts.</summary>
    internal static class Multipart
    {
        public static Dictionary<string, (string FileName, byte[] Data)> Parse(string contentType, byte[] body)
        {
            var result = new Dictionary<string, (string, byte[])>();
            int b = contentType?.IndexOf("boundary=") ?? -1;
            if (b < 0) return result;
            string boundary = "--" + contentType.Substring(b + 9).Trim('"');
            byte[] marker = Encoding.ASCII.GetBytes(boundary);
            int pos = IndexOf(body, marker, 0);
            while (pos >= 0)
            {
                int start = pos + marker.Length + 2;                       // past the boundary's CRLF
                int next = IndexOf(body, marker, start);
                if (next < 0 || start >= body.Length) break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataStart = headerEnd + 4, dataEnd = next - 2;       // the CRLF before the boundary
                string name = Value(headers, "name"), fileName = Value(headers, "filename");
                if (name != null)
                    result[name] = (fileName, body.Skip(dataStart).Take(dataEnd - dataStart).ToArray());
                pos = next;
            }
            return result;
        }

        private static string Value(string headers, string key)
        {
            foreach (string part in headers.Split(';'))
            {
                string p = part.Trim();
                if (p.StartsWith(key + "=")) return p.Substring(key.Length + 1).Trim('"');
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
