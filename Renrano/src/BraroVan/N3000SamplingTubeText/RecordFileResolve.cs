/*
 * Handles a device reply by first turning its bytes into uppercase hex text. When a sender is
 * waiting, a reply of at least nine bytes is routed by one hex digit to one of five handlers. Each
 * handler signals completion only when the sender's Name matches that handler's own SenderName
 * member and its Flag is "17". Without a sender, the reply is instead checked against a CRC over
 * its first three bytes, and it signals when its second byte is 0x97. Signalling means raising
 * Common.OnCMDEvent with the sender and setting the AutoResetEvent so the waiting thread can go
 * on.
 */
using ShineBus.RecordProcess;
using ShineBus.SerialPortHelper;
using System;
using System.Text;
using System.Threading;

namespace BraroVan.N3000SamplingTubeText
{
    /// <summary>
    /// 解析返回消息
    /// </summary>
    internal class RecordFileResolve : ClassResolveAbstract
    {
        //使用StringBuilder来拼接字节流中字符串
        private StringBuilder StringBuilder = new StringBuilder();

        public override void Resolve(byte[] recbyte, SenderModel sender, AutoResetEvent senderResetEvent)
        {
            // A fresh builder per call keeps hex from an earlier reply out of this one.
            StringBuilder = new StringBuilder();
            for (int i = 0; i < recbyte.Length; i++)//遍历每一个收到的字节
            {
                // X2 gives two digits per byte, so the text is always twice as long as the array,
                // and the 18-character check below means nine bytes.
                this.StringBuilder.Append(recbyte[i].ToString("X2") + "");
            }
            string received = StringBuilder.ToString();
            if (sender != null)
            {
                //判断收到的字节是否符合规定的协议须知长度（长度对双方约定有关）
                if (received.Length < 18)
                {
                    return;
                }
                // Index 5 is the low digit of the third byte: for bytes 01 03 15 the text starts
                // "010315", so the digit is "5" and U runs; digits other than 2 to 6 fall through
                // and nothing is signalled.
                string ADR = received.Substring(5, 1);
                switch (ADR)
                {
                    case "2":
                        S(recbyte, sender, Common.OnCMDEvent, senderResetEvent);
                        break;
                    case "3":
                        C(recbyte, sender, Common.OnCMDEvent, senderResetEvent);
                        break;
                    case "4":
                        F(recbyte, sender, Common.OnCMDEvent, senderResetEvent);
                        break;
                    case "5":
                        U(recbyte, sender, Common.OnCMDEvent, senderResetEvent);
                        break;
                    case "6":
                        W(recbyte, sender, Common.OnCMDEvent, senderResetEvent);
                        break;
                }
            }
            else
            {
                OnError(received, recbyte, senderResetEvent, sender);
            }
        }

        /// <summary>
        /// 接受到消息后的方法
        /// </summary>
        /// <param name="Received"></param>
        /// <param name="ReceivedByte"></param>
        private void OnError(string Received, byte[] ReceivedByte, AutoResetEvent senderResetEvent, SenderModel sender)
        {
            string str;
            if (Received != null && Received.Length >= 10)
            {
                // The first six hex characters are bytes 0 to 2, which feed the CRC, and
                // characters 6 to 9 are bytes 3 and 4, which are compared case-insensitively with
                // the computed value.
                str = Received.Substring(0, 6);
                byte[] bb = CRCHelper.strToHexByte(str);
                string crc = CRCHelper.crcHL(bb);
                string recCRC = Received.Substring(6, 4);
                if (Received != null && recCRC.Trim().ToUpper() == crc.Trim().ToUpper())
                {
                    // Characters 2 and 3 are the second byte, so only a reply whose second byte is
                    // 0x97 is acknowledged.
                    string ADR = Received.Substring(2, 2);
                    if (ADR == "97")
                    {
                        Common.OnCMDEvent?.Invoke(sender);
                        senderResetEvent.Set();
                    }
                }
            }
        }


        private void W(byte[] recbyte, SenderModel sender, Action<SenderModel> onCMDEvent, AutoResetEvent senderResetEvent)
        {
            string recStr = Encoding.ASCII.GetString(recbyte); // 将byte 数组转换为字符串
            if (sender.Name == Common.SenderName.E && sender.Flag == "17")
            {
                Common.OnCMDEvent?.Invoke(sender);
                senderResetEvent.Set();
            }
        }

        private void U(byte[] recbyte, SenderModel sender, Action<SenderModel> onCMDEvent, AutoResetEvent senderResetEvent)
        {
            string recStr = Encoding.ASCII.GetString(recbyte); // 将byte 数组转换为字符串
            if (sender.Name == Common.SenderName.D && sender.Flag == "17")
            {
                Common.OnCMDEvent?.Invoke(sender);
                senderResetEvent.Set();
            }
        }

        private void F(byte[] recbyte, SenderModel sender, Action<SenderModel> onCMDEvent, AutoResetEvent senderResetEvent)
        {
            string recStr = Encoding.ASCII.GetString(recbyte); // 将byte 数组转换为字符串
            if (sender.Name == Common.SenderName.C && sender.Flag == "17")
            {
                Common.OnCMDEvent?.Invoke(sender);
                senderResetEvent.Set();
            }
        }

        private void C(byte[] recbyte, SenderModel sender, Action<SenderModel> onCMDEvent, AutoResetEvent senderResetEvent)
        {
            string recStr = Encoding.ASCII.GetString(recbyte); // 将byte 数组转换为字符串
            if (sender.Name == Common.SenderName.B && sender.Flag == "17")
            {
                Common.OnCMDEvent?.Invoke(sender);
                senderResetEvent.Set();
            }
        }

        private void S(byte[] array, SenderModel sender,
            Action<SenderModel> OnCMDEvent, AutoResetEvent senderResetEvent)
        {
            if (sender.Name == Common.SenderName.A && sender.Flag == "17")
            {
                // Unlike the other four handlers, this one raises the delegate passed in; Resolve
                // always passes Common.OnCMDEvent, so the effect is the same.
                OnCMDEvent?.Invoke(sender);
                senderResetEvent.Set();
            }
        }
    }
}
