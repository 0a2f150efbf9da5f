/*
 * Builds a rich-text "post" message, serializes it to JSON with Newtonsoft.Json and POSTs it to a
 * webhook. The one-argument SendMessageAsync uses the title both as the message title and as a
 * text element, followed by an "at" element that mentions a user. It reads the webhook from a
 * system setting, uses a fixed address when that setting is null, and hands a new HttpClient to
 * the three-argument overload. The structs mirror the JSON nesting content.post.zh_cn.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Renrano.Shinebus.UI.AutoCal
{
    class Reminder
    {
        private static readonly HttpClient httpClient = new HttpClient();

        // 这个方法接收一个webhook和一个message来填充JSON的content部分
        public async Task SendMessageAsync(HttpClient httpClient,
            string webhook,
            MessageReminder message)
        {
            // 序列化JSON对象
            var jsonContent = new StringContent(JsonConvert.SerializeObject(message),
              Encoding.UTF8,
              "application/json");

            // A non-success status makes EnsureSuccessStatusCode throw HttpRequestException, which
            // is caught here, so the caller sees normal completion; other exception types, such as
            // a cancellation on timeout, still propagate.
            try
            {
                // 发送POST请求
                HttpResponseMessage response = await httpClient.PostAsync(webhook,
                  jsonContent);
                response.EnsureSuccessStatusCode(); // 如果响应不成功则抛出异常

                string result = await response.Content.ReadAsStringAsync();
                // The response body only goes to debug output and is not returned.
                System.Diagnostics.Debug.WriteLine(result); // 输出响应内容到调试窗口
            }
            catch (HttpRequestException)
            {
            }
        }

        public async Task SendMessageAsync(string strTitle)
        {
            MessageReminder message = new MessageReminder
            {
                msg_type = "post",
                content = new ContentReminder
                {
                    post = new PostReminder
                    {
                        zh_cn = new ZH_CNReminder
                        {
                            title = strTitle,
                            content = new List<List<ContentItemReminder>>
              {
                new List<ContentItemReminder> {
                  // Each inner list is one line of the post. Unset strings such as href serialize
                  // as null, since Newtonsoft includes null values by default.
                  new ContentItemReminder { tag = "text", text = strTitle },
                    new ContentItemReminder { tag = "at", user_id = "<feishu-user-id>" }
                }
              }
                        }
                    }
                }
            };

            // 使用using语句确保HttpClient被正确释放
            using (var httpClient = new HttpClient())
            {
                // The fallback applies only when the setting call returns null.
                string webhook = Renrano.DuiHelpers.DuiHelperSetting.GetSystemSetting("FeishuWebhook") ?? "http://127.0.0.1:42401/open-apis/bot/v2/hook/<webhook-token>";
                await SendMessageAsync(httpClient, webhook, message); // 发送消息
            }
        }

        /// <summary>
        /// Running the class directly sends a message titled "hello" through the same path.
        /// </summary>
        static async Task Main(string[] args)
        {
            string strTitle = "hello";
            var sendMessageInstance = new Reminder();
            await sendMessageInstance.SendMessageAsync(strTitle);
        }
    }


    // JSON结构的类定义
    public struct MessageReminder
    {
        public string msg_type { get; set; }// "post",
        public ContentReminder content { get; set; }
    }

    public struct ContentReminder
    {
        public PostReminder post { get; set; }
    }

    public struct PostReminder
    {
        /// <summary>
        /// The attribute repeats the property name, so the JSON key is zh_cn either way.
        /// </summary>
        [JsonProperty("zh_cn")]
        public ZH_CNReminder zh_cn { get; set; }

    }

    public struct ZH_CNReminder
    {
        public string title { get; set; }
        public List<List<ContentItemReminder>> content { get; set; }
    }

    public struct ContentItemReminder
    {
        public string tag { get; set; }
        public string text { get; set; }
        public string href { get; set; }
        public string user_id { get; set; }
    }
}
