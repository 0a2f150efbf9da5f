// Stand-in for the Feishu open API calls of the picture analysis (PicAnalysisHelper, FeishuAPIHelper),
// an HTTP server on 127.0.0.1 keeping everything in memory:
//   POST /open-apis/auth/v3/tenant_access_token/internal      a tenant token for any app (no sign-in is checked)
//   POST /open-apis/drive/v1/medias/upload_all                 stores the multipart "file", returns its file_token
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records          creates a record from "fields"
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records/search   lists the table's records (page_size)
//   POST /open-apis/bitable/v1/apps/{app}/tables/{table}/records/batch_delete   deletes "records" by id
//   POST /open-apis/im/v1/messages?receive_id_type=email|chat_id   sends "content" (kept as sent) to a
//        user (in the app's chat with that user, made on the first message) or into a chat
//   GET  /open-apis/im/v1/messages?container_id_type=chat&container_id=..&start_time=..   a chat's
//        messages since start_time (seconds), with their sender (sender_type app or user)
//   GET  /open-apis/im/v1/messages/{id}/read_users      the users who have read the message
//   PATCH /open-apis/im/v1/messages/{id}/urgent_app|urgent_phone   marks it urgent for "user_id_list"
//   GET  /open-apis/im/v1/chats                           the chats (a user: the own chat with the app)
// Calls other than the token need "Authorization: Bearer <a token it issued>"; a user (the person
// the app writes to) uses "Bearer u-<e-mail>" (no sign-in is checked): the user may only send into
// and list the own chat, and has then read every message in it. The table's AI columns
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
        private readonly List<JObject> messages = new List<JObject>();
        private readonly Dictionary<string, string> chatOfUser = new Dictionary<string, string>();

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
            if (path == "/open-apis/auth/v3/tenant_access_token/internal" && request.HttpMethod == "POST")
            {
                string token = "t-" + Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return new JObject { ["code"] = 0, ["msg"] = "ok", ["tenant_access_token"] = token, ["expire"] = 7200 };
            }
            string auth = request.Headers["Authorization"] ?? "";
            string user = auth.StartsWith("Bearer u-") ? auth.Substring(9) : null;
            if (!auth.StartsWith("Bearer ") || (user == null && !tokens.Contains(auth.Substring(7))))
            {
                status = 400;
                return Error(99991663, "Invalid access token for authorization");
            }
            if (path.StartsWith("/open-apis/im/v1/messages"))
                return Messages(request, path, raw, user, ref status);
            if (path == "/open-apis/im/v1/chats" && request.HttpMethod == "GET")
                return Ok(new JObject { ["has_more"] = false, ["items"] = new JArray(chatOfUser.Where(c => user == null || c.Key == user)
                    .Select(c => new JObject { ["chat_id"] = c.Value, ["name"] = c.Key, ["chat_mode"] = "p2p" })) });
            if (request.HttpMethod != "POST" || user != null) { status = 404; return Error(404, "not found"); }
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

        /// <summary>The messages routes; user is the e-mail of a user's token, null for the app.</summary>
        private JObject Messages(HttpListenerRequest request, string path, byte[] raw, string user, ref int status)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // open-apis / im / v1 / messages [/ {id} [/ read_users | urgent_app | urgent_phone]]
            if (parts.Length == 4 && request.HttpMethod == "POST")
            {
                JObject body = JObject.Parse(raw.Length == 0 ? "{}" : Encoding.UTF8.GetString(raw));
                string type = request.QueryString["receive_id_type"], to = (string)body["receive_id"];
                string chat;
                if (type == "email" && !string.IsNullOrEmpty(to) && user == null)
                {
                    if (!chatOfUser.TryGetValue(to, out chat))
                        chatOfUser[to] = chat = "oc_" + Guid.NewGuid().ToString("N");
                }
                else if (type == "chat_id" && to != null && chatOfUser.ContainsValue(to) && (user == null || chatOfUser.TryGetValue(user, out string own) && own == to))
                    chat = to;
                else
                {
                    status = 400;
                    return Error(230001, "invalid receive_id or receive_id_type");
                }
                var message = new JObject
                {
                    ["message_id"] = "om_" + Guid.NewGuid().ToString("N"), ["chat_id"] = chat, ["msg_type"] = (string)body["msg_type"] ?? "text",
                    ["create_time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(),
                    ["sender"] = user == null ? new JObject { ["id"] = "cli_app", ["id_type"] = "app_id", ["sender_type"] = "app" }
                                              : new JObject { ["id"] = user, ["id_type"] = "email", ["sender_type"] = "user" },
                    ["body"] = new JObject { ["content"] = (string)body["content"] ?? "" }, ["read_users"] = new JArray(), ["urgent"] = new JArray()
                };
                if (user != null) MarkRead(chat, user);
                messages.Add(message);
                return Ok(Public(message));
            }
            if (parts.Length == 4 && request.HttpMethod == "GET")
            {
                string chat = request.QueryString["container_id"];
                if (request.QueryString["container_id_type"] != "chat" || chat == null || !chatOfUser.ContainsValue(chat))
                {
                    status = 400;
                    return Error(230001, "invalid container_id");
                }
                if (user != null) MarkRead(chat, user);
                long from = long.TryParse(request.QueryString["start_time"], out long s) ? s * 1000 : 0;
                var items = messages.Where(m => (string)m["chat_id"] == chat && long.Parse((string)m["create_time"]) >= from).Select(Public);
                return Ok(new JObject { ["has_more"] = false, ["items"] = new JArray(items) });
            }
            JObject found = parts.Length == 6 ? messages.FirstOrDefault(m => (string)m["message_id"] == parts[4]) : null;
            if (found == null || user != null)
            {
                status = 404;
                return Error(230002, "message not found");
            }
            if (parts[5] == "read_users" && request.HttpMethod == "GET")
                return Ok(new JObject { ["has_more"] = false, ["items"] = new JArray(found["read_users"].Select(u => new JObject { ["user_id_type"] = "email", ["user_id"] = u["user_id"], ["timestamp"] = u["timestamp"] })) });
            if ((parts[5] == "urgent_app" || parts[5] == "urgent_phone") && request.HttpMethod == "PATCH")
            {
                JObject body = JObject.Parse(raw.Length == 0 ? "{}" : Encoding.UTF8.GetString(raw));
                var invalid = new JArray();
                foreach (string id in (body["user_id_list"] as JArray ?? new JArray()).Select(t => (string)t))
                {
                    if (chatOfUser.TryGetValue(id, out string chat) && chat == (string)found["chat_id"])
                        ((JArray)found["urgent"]).Add(new JObject { ["user_id"] = id, ["kind"] = parts[5] });
                    else
                        invalid.Add(id);
                }
                return Ok(new JObject { ["invalid_user_id_list"] = invalid });
            }
            status = 404;
            return Error(404, "not found");
        }

        /// <summary>A user who looks at a chat has read every message in it.</summary>
        private void MarkRead(string chat, string user)
        {
            foreach (JObject m in messages.Where(m => (string)m["chat_id"] == chat && (string)m["sender"]["id"] != user))
                if (!m["read_users"].Any(u => (string)u["user_id"] == user))
                    ((JArray)m["read_users"]).Add(new JObject { ["user_id"] = user, ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() });
        }

        /// <summary>A message as the API shows it (without who read it and the urgent marks).</summary>
        private static JObject Public(JObject message)
        {
            var copy = (JObject)message.DeepClone();
            copy.Remove("read_users");
            copy.Remove("urgent");
            return copy;
        }

        /// <summary>The id of the app's chat with the user of this e-mail (null before its first message).</summary>
        public string ChatWith(string email)
        {
            lock (sync) return chatOfUser.TryGetValue(email, out string chat) ? chat : null;
        }

        /// <summary>The messages sent in a chat, with who read them and the urgent marks.</summary>
        public List<JObject> ChatMessages(string chat)
        {
            lock (sync) return messages.Where(m => (string)m["chat_id"] == chat).Select(m => (JObject)m.DeepClone()).ToList();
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
