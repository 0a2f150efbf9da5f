/*
 * Turns raw received serial messages into display text, and batches queued log entries into
 * list-view rows grouped by serial port. Initial attaches one handler to
 * ShinebusHelperMainUI.PublicReceivedMessage. That handler hex-formats each message, prefixes its
 * communication type (plus the function code for DPSP) and passes it on through PublicData.
 * GetListViewItem drains a queue of tuples and hands each port's rows to PublicListViewItem in a
 * single call.
 */
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Common;
using ShineBus;
using Renrano.DuiHelpers;
using Renrano.Core;

namespace Renrano.Shinebus.Common
{
    public class CommunicationShinebus : ICommunicationShinebus
    {
        /// <summary>
        /// Receives the port, formatted text and type for each non-empty received message; while it
        /// is null, messages are dropped.
        /// </summary>
        public Action<ServerSerialPort, string, TypeCommunication> PublicData { get; set; }

        /// <summary>
        /// 添加需要显示的数据
        /// </summary>
        public Action<ServerSerialPort, List<System.Windows.Forms.ListViewItem>> PublicListViewItem { get; set; }

        public ServerSerialPort serverSerialPort = null;

        public CommunicationShinebus()
        {
            Initial();
        }

        /// <summary>
        /// 标志是否订阅
        /// </summary>
        private bool isIni = false;

        #region 接口方法

        /// <summary>
        /// 订阅接收消息的事件
        /// </summary>
        public void Initial()
        {
            // The flag means the constructor's call plus any later explicit call still leave one
            // subscription per instance.
            if (isIni)
                return;

            ShinebusHelperMainUI.PublicReceivedMessage += (spp, strMessage, type) =>
            {
                if (strMessage == null || strMessage.Length == 0)
                    return;

                string strShowMessage = DuiHelperConvert.ByteToHexStr(strMessage);

                // 增加DPSP的模式代码和功能码显示
                if (type == TypeCommunication.DPSP)
                {
                    byte[] bFunc = new byte[1];
                    // The function code is the second byte (index 1) of the message, so for bytes
                    // 01 03 ... the shown code is the hex of 03.
                    System.Buffer.BlockCopy(strMessage, 1, bFunc, 0, 1);
                    string FuncCode = DuiHelperConvert.ByteToHexStr(bFunc);
                    strShowMessage = "功能码:" + FuncCode + " " + DuiHelperConvert.ByteToHexStr(strMessage);
                }

                // The type name goes first, so a DPSP message reads "DPSP:" followed by the
                // function code label and the hex dump.
                PublicData?.Invoke(spp, $"{type}:" + strShowMessage, type);
            };         
            isIni = true;
        }

        /// <summary>
        /// 单机获取列表数据
        /// </summary>
        /// <param name="QueueDatas"></param>
        public void GetListViewItem(Queue<Tuple<string, string, Color, string, object>> QueueDatas)
        {
            // 定义 ServerSerialPort 与 ListViewItem 的键值对字典
            Dictionary<ServerSerialPort, List<System.Windows.Forms.ListViewItem>> items = new Dictionary<ServerSerialPort, List<System.Windows.Forms.ListViewItem>>();
            while (QueueDatas.Count > 0)
            {               
                #region 将消息添加到 ListView
                //获取 Tuple
                Tuple<string, string, Color, string, object> PublicMessage = QueueDatas.Dequeue();

                // 定义 ListViewItem 变量
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                // 设置 ListViewItem 文本
                item.Text = PublicMessage.Item1;// type

                // 添加其他文本节点
                item.SubItems.Add(PublicMessage.Item2);// str
                item.SubItems.Add(PublicMessage.Item4);//通讯地址
                                                       //设置 ListViewItem 背景色
                item.BackColor = PublicMessage.Item3;// bColor

                // An entry whose fifth field is not a ServerSerialPort still gets a row built, but
                // the row joins no group and is never shown.
                ServerSerialPort serverSerialPort = PublicMessage.Item5 as ServerSerialPort;
                if (serverSerialPort != null)
                {
                    
                    // 判断字典内是否存在键，若不存在添加
                    if (!items.ContainsKey(serverSerialPort))
                        items.Add(serverSerialPort, new List<System.Windows.Forms.ListViewItem>() { });

                    // 添加键值对
                    items[serverSerialPort].Add(item);
                }

              
                #endregion 将消息添加到 ListView
            }

            // 将内容显示到对应的 ListView
            foreach (KeyValuePair<ServerSerialPort, List<System.Windows.Forms.ListViewItem>> i in items)
            {
                // One call per distinct port: three entries, two for port A and one for port B,
                // give two calls with two rows and one row.
                PublicListViewItem?.Invoke(i.Key, i.Value);
            }
        }
        #endregion 接口方法
    }
}
