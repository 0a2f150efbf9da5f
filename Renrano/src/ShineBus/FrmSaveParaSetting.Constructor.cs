// The members of FrmSaveParaSetting that its other parts call and no file held: its constructor,
// as the main window calls it.
using System;
using Renrano.Component;
using Renrano.Component.Cls;
using ShineBus.SerialPortHelper;

namespace ShineBus
{
    public partial class FrmSaveParaSetting
    {
        /// <summary>
        /// The main window hands over the slave address, port name, baud rate, the standard this
        /// page shows, its skin, the current device and itself; isCzech for Czech, which reuses the
        /// TOR Erzeuger page and shows all its settings.
        /// </summary>
        public FrmSaveParaSetting(string adds, string portName, string baudRate, string standerd, bool bSkin, string devi, MainForm mainForm, bool isCzech = false)
        {
            InitializeComponent();
            this.isCzech = isCzech;
            this.adds = adds;
            this.portName = portName;
            this.baudRate = baudRate;
            this.standerd = standerd;
            this.bSkin = bSkin;
            this.devi = devi;
            serialPort1.PortName = portName;
            if (int.TryParse(baudRate, out int baud)) serialPort1.BaudRate = baud;
            InnitialUI();
        }

        /// <summary>
        /// Writes one TOR register with function 0x06: value*ratio as a 16-bit word, then waits
        /// for the echo and records the outcome in sSetVdeResult, as setSingleData does.
        /// </summary>
        private void setSingleDataTor(string value, int addr, double ratio, int wait = 150)
        {
            if (string.IsNullOrEmpty(value)) return;
            short word = unchecked((short)(int)Math.Round(Convert.ToDouble(value) * ratio));
            modbusSend(adds, 0x06, (short)addr, word);
            System.Threading.Thread.Sleep(wait);
            string reply = sRecvDataText();
            sSetVdeResult = "set addr:" + addr + "value:" + value + " failed";
            if (reply != null && reply.Length == 16)
            {
                string[] hL = crcHL(CRCHelper.strToHexByte(reply.Substring(0, 12)));
                string code = reply.Substring(2, 2);
                if (reply.Substring(12, 4).ToUpper() == (hL[0] + hL[1]).ToUpper() && code != "86" && code != "83" && code != "84")
                {
                    sSetVdeResult = "set addr:" + addr + "value:" + value + " success";
                }
            }
        }
    }
}
