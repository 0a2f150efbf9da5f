/*
 * Keeps one shared WebSocket client to a notification endpoint and passes its traffic to
 * subscribers as text events. InitializeWebSocket must run before Connect, because Connect reads
 * the socket's state without a null check. SendMessage drops text unless the socket is open and
 * the text is non-blank, and connection failures reach subscribers through OnMessagenNotified
 * instead of being thrown.
 */
using System;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using Renrano.DuiHelpers;
using System.Management;
using System.Web;
using WebSocketSharp;

namespace Renrano.Component.Cls
{
    public class HelperInitializeWebSocket
    {
        /// <summary>
        /// Read only when InitializeWebSocket builds the URL, so a change must come before that
        /// call. The system settings NoticeServerIP and NoticeServerPort point it at the server.
        /// </summary>
        public static string IPAddress = DuiHelperSetting.GetSystemSetting("NoticeServerIP") ?? "127.0.0.1";
        /// <summary>
        /// Port falls back to 8080 when NoticeServerPort is missing or not an integer.
        /// </summary>
        public static int Port = int.TryParse(DuiHelperSetting.GetSystemSetting("NoticeServerPort"), out int port) ? port : 8080;
        // 单例模式实现
        public static HelperInitializeWebSocket Instance { get; } = new HelperInitializeWebSocket();

        // WebSocket 实例
        private WebSocket ws;
        // 定义事件
        public event Action<string> OnMessagenNotified;

        public event Action<string> OnMessageReceived;

        public event Action<string> OnMessageError;

        public event Action<string> OnMessageOnClose;
        // 私有构造函数
        private HelperInitializeWebSocket()
        {
           
        }

        // 初始化 WebSocket
        public void InitializeWebSocket()
        {

            try
            {
                string url = $"ws://{IPAddress}:{Port}/notifications";
                ws = new WebSocket(url);

                // Incoming frames are decoded from raw bytes as UTF-8 and prefixed before being
                // raised; nothing is raised when no handler is attached.
                ws.OnMessage += (sender, e) => OnMessageReceived?.Invoke("收到消息: " + Encoding.UTF8.GetString(e.RawData) + Environment.NewLine);
                ws.OnError += (sender, e) => OnMessageError?.Invoke("错误: " + e.Message + Environment.NewLine);
                ws.OnClose += (sender, e) => OnMessageOnClose?.Invoke("连接已关闭: " + e.Reason + Environment.NewLine);
            }
            catch (Exception)
            {
            }


        }
        // 发送消息
        public void SendMessage(string messageToSend)

        {

            try
            {
                if (ws != null && ws.ReadyState == WebSocketState.Open && !string.IsNullOrWhiteSpace(messageToSend))
                {

                    ws.Send(messageToSend);


                }
            }
            catch (Exception)
            {
            }

        }
        // 连接 WebSocket
        public void Connect(string version)
        {
            if (ws.ReadyState != WebSocketState.Open)
            {
                try
                {
                    ws.Connect();
                    // Right after connecting, the client identifies itself by sending the Windows
                    // user name and local IP in the form user-[IP:address].
                    string messageToSend = Environment.UserName + "-[IP:" + DuiHelperIP.GetLocalIP() + "" + "]";
                    SendMessage(messageToSend);

                    OnMessagenNotified?.Invoke("连接已建立...\n");
                }
                catch (Exception ex)
                {
                    OnMessagenNotified?.Invoke("连接失败: " + ex.Message + Environment.NewLine);
                }
            }
            else
            {
                // A socket that is already open is not reconnected and no greeting is sent.
                OnMessagenNotified?.Invoke("已经连接过了。\n");
            }

        }

    }
}
