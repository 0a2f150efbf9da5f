/*
 * Converts raw serial-port messages reported through DeviceModel into readable hex text for the
 * PublicData callback, and turns queued row data into ListViewItem batches for the
 * PublicListViewItem callback. The constructor runs Initial, which subscribes the message handler.
 * GetListViewItem works separately and is driven by whoever fills the queue.
 */
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Renrano.Shinebus.Common
{
    public class CommunicationShinebus : ICommunicationShinebus
    {

        public Action<ServerSerialPort, string, TypeCommunication> PublicData { get; set; }

        /// <summary>
        /// listView项源
        /// </summary>
        public Action<ServerSerialPort, List<ListViewItem>> PublicListViewItem { get; set; }

        public ServerSerialPort serverSerialPort = null;
        /// <summary>
        /// Guards Initial so repeated calls on this instance attach the handler only once;
        /// otherwise each message would reach PublicData several times.
        /// </summary>
        private bool isIni = false;
        public CommunicationShinebus()
        {
            Initial();
        }
        /// <summary>
        /// 初始化设备中的回调
        /// </summary>
        public void Initial()
        {
            if (!isIni)
            {
                DeviceModel.PublicReceivedMessage += new Action<ServerSerialPort, byte[], TypeCommunication>((spp, strMessage, type) =>
                {
                    if (strMessage != null && strMessage.Length > 0)
                    {
                        // Empty or null messages stop before this point, so subscribers never see
                        // a blank entry.
                        var recMsg = DuiHelperConvert.ByteToHexStr(strMessage, 0, -1, "");
                        //数据接收标识
                        if (type == TypeCommunication.RX)
                        {
                            byte[] Func = new byte[1];
                            // Byte index 1 is read as the function code, so received messages need
                            // at least two bytes.
                            Array.Copy(strMessage, 1, Func, 0, 1);
                            var FuncStr = DuiHelperConvert.ByteToHexStr(Func, 0, -1, "");
                            recMsg = "功能码:" + FuncStr + " " + recMsg;
                        }
                        // The text becomes the direction name, a colon, and for RX the
                        // function-code label, followed by the full hex string.
                        PublicData?.Invoke(spp, String.Format("{0}:", type) + recMsg, type);
                    }
                });
                isIni = true;
            }

        }

        public void GetListViewItem(Queue<Tuple<string, string, System.Drawing.Color, string, object>> QueueDatas)
        {
            try
            {
                List<ListViewItem> vItem = new List<ListViewItem>();
                // Empties the queue completely. Item1 fills the first column, then Item2 and Item4
                // follow; the color and object fields are ignored.
                while (QueueDatas.Count > 0)
                {
                    Tuple<string, string, System.Drawing.Color, string, object> item = QueueDatas.Dequeue();
                    ListViewItem curItem = new ListViewItem();
                    curItem.Text = item.Item1;
                    curItem.SubItems.Add(item.Item2);
                    curItem.SubItems.Add(item.Item4);
                    vItem.Add(curItem);
                }
                // Passes the serverSerialPort field, which stays null unless a caller assigns it.
                PublicListViewItem?.Invoke(serverSerialPort, vItem);
            }
            catch (Exception)
            {
            }
        }

    }



}
