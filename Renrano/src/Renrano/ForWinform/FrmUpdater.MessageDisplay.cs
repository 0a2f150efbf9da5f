// FrmUpdater, continued (added; not in the first commit): the static WriteMessage that Updater calls
// for each frame it sends and receives, and the message display made of the first commit's
// UcMessageDisplayControl, TcpServer, MessageHandler and MessageProcessor, which nothing started:
// a loopback server on 127.0.0.1 sends "name, age" lines, the client queues them and the processor
// keeps a grid of People; the frames of an update go to the message box (and its file).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Renrano.ForWinform
{
    public partial class FrmUpdater
    {
        /// <summary>Loopback port of the message display (127.0.0.1 only).</summary>
        public static int MessagePort = 42500;
        /// <summary>File the message box also writes the frames to, beside the settings file.</summary>
        public static string MessageFilePath = "MessageLog.txt";

        private static UcMessageDisplayControl messageDisplay;
        private TcpServer tcpServer;
        private MessageHandler messageHandler;
        private MessageProcessor messageProcessor;
        private readonly List<People> peopleList = new List<People>();
        private readonly BindingSource peopleBindingSource = new BindingSource();
        private DataGridView dataGridViewPeople;

        /// <summary>
        /// Shows a frame in the message box: isSend marks a frame sent to the device (→), else one
        /// received from it (←).
        /// </summary>
        public static void WriteMessage(List<byte> message, bool isSend)
        {
            messageDisplay?.AddMessage(message.ToArray(), isSend);
        }

        private void InitialMessageDisplay()
        {
            messageDisplay = new UcMessageDisplayControl(MessageFilePath) { Dock = DockStyle.Bottom, Height = 120 };
            dataGridViewPeople = new DataGridView { Dock = DockStyle.Right, Width = 300, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            dataGridViewPeople.DataSource = peopleBindingSource;
            splitContainer1.Panel2.Controls.Add(dataGridViewPeople);
            splitContainer1.Panel2.Controls.Add(messageDisplay);
            dataGridViewLogs.BringToFront();
            this.Disposed += (s, e) => StopMessageDisplay();
            try
            {
                tcpServer = new TcpServer(MessagePort);
                tcpServer.StartServer();
                messageHandler = new MessageHandler("127.0.0.1", MessagePort);
                messageHandler.StartReceivingMessages();
                messageProcessor = new MessageProcessor(messageHandler.GetMessageQueue(), peopleList, dataGridViewPeople, peopleBindingSource);
                messageProcessor.StartProcessingMessages(1);
            }
            catch (Exception ex)
            {
                AddLog("报文服务启动失败: " + ex.Message);
            }
        }

        private void StopMessageDisplay()
        {
            messageProcessor?.StopProcessingMessages();
            messageHandler?.StopReceivingMessages();
            messageHandler?._client.Close();
            tcpServer?.StopServer();
            messageDisplay.StopProcessing();
            messageDisplay = null;
        }
    }
}
