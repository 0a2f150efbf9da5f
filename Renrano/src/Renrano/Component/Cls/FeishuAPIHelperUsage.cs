// FeishuAPIHelperUsage: the message notices of the main window (a menu-switch report) and of the auto
// test's alert steps (message, urgent message, urgent call, and the check for a reply). Missing from the
// first commit; written from its callers. It talks to the messaging API at FeishuAPIHelper.Host (the
// FeishuHost setting; by default the stand-in on this machine, stubs/FeishuApi), never to a fixed address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renrano.Component.Cls.AIAnalysis;

namespace Renrano.Component.Cls
{
    public class FeishuAPIHelperUsage
    {
        public static FeishuAPIHelperUsage feishuAPIHelperUsageInstance = new FeishuAPIHelperUsage();

        public class MessageData
        {
            public string message_id { get; set; }
            public string chat_id { get; set; }
        }

        /// <summary>The reply to a sent message.</summary>
        public class MessageResult
        {
            public int code { get; set; }
            public string msg { get; set; }
            public MessageData data { get; set; }
        }

        /// <summary>Sends text to each receiver (e-mail address); println gets each reply. Returns the last message id ("" when none was sent).</summary>
        public async Task<string> SendMessageUrl(List<string> receivers, string text, Action<MessageResult> println)
        {
            string messageId = string.Empty;
            foreach (string receiver in receivers)
            {
                var body = new JObject
                {
                    ["receive_id"] = receiver,
                    ["msg_type"] = "text",
                    ["content"] = new JObject { ["text"] = text }.ToString(Formatting.None)
                };
                MessageResult result = JsonConvert.DeserializeObject<MessageResult>(
                    await Call(HttpMethod.Post, "/open-apis/im/v1/messages?receive_id_type=email", body));
                if (result?.data != null)
                {
                    println?.Invoke(result);
                    messageId = result.data.message_id;
                }
            }
            return messageId;
        }

        /// <summary>Sends text, then marks it urgent in the app for the receivers.</summary>
        public Task<string> SendUrgentMessageUrl(List<string> receivers, string text, Action<MessageResult> println)
        {
            return SendUrgent("urgent_app", receivers, text, println);
        }

        /// <summary>Sends text, then marks it urgent by phone call for the receivers.</summary>
        public Task<string> SendUrgentPhoneUrl(List<string> receivers, string text, Action<MessageResult> println)
        {
            return SendUrgent("urgent_phone", receivers, text, println);
        }

        /// <summary>Who has read the message (the reply text).</summary>
        public Task<string> SendMessageCallbackUrlAsync(string messageId)
        {
            return Call(HttpMethod.Get, "/open-apis/im/v1/messages/" + messageId + "/read_users?user_id_type=email", null);
        }

        /// <summary>True when a user (not the app) wrote in the chat since unixTimestamp (seconds).</summary>
        public async Task<bool> GetCallbackAsync(string chatId, string messageId, string unixTimestamp)
        {
            if (string.IsNullOrEmpty(chatId)) return false;
            JObject reply = JObject.Parse(await Call(HttpMethod.Get,
                "/open-apis/im/v1/messages?container_id_type=chat&container_id=" + Uri.EscapeDataString(chatId) + "&start_time=" + unixTimestamp, null));
            JArray items = reply["data"]?["items"] as JArray;
            return items != null && items.Any(o => (string)o["sender"]?["sender_type"] == "user" && (string)o["message_id"] != messageId);
        }

        private async Task<string> SendUrgent(string kind, List<string> receivers, string text, Action<MessageResult> println)
        {
            string messageId = await SendMessageUrl(receivers, text, println);
            if (!string.IsNullOrEmpty(messageId))
            {
                await Call(new HttpMethod("PATCH"), "/open-apis/im/v1/messages/" + messageId + "/" + kind + "?user_id_type=email",
                    new JObject { ["user_id_list"] = new JArray(receivers) });
            }
            return messageId;
        }

        private static async Task<string> Call(HttpMethod method, string path, JObject body)
        {
            string token = await new FeishuAPIHelper().GetTenantAccessToken();
            using (HttpClient httpClient = new HttpClient())
            using (HttpRequestMessage request = new HttpRequestMessage(method, FeishuAPIHelper.Host + path))
            {
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                if (body != null) request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await httpClient.SendAsync(request);
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
