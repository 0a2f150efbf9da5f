// Watches the machine's serial ports and reports the list to the port combo box whenever it
// changes (ShinebusHelperMainUI.DetectComTest); IsCom tells whether a port is present.
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ShineBus.SerialPortHelper
{
    public enum DetectComModeEnum
    {
        Thread,
    }

    public class DetectCom
    {
        public delegate void DelegateSerialPortListEvent(string[] list, ComboBox cbPortName);

        private readonly DelegateSerialPortListEvent serialPortListEvent;
        private readonly ComboBox cbPortName;
        private Thread thread;
        private volatile bool running;
        private string[] lastList = new string[0];

        public DetectComModeEnum DetectComMode { get; set; } = DetectComModeEnum.Thread;

        /// <summary>Polling interval in milliseconds.</summary>
        public int DetectComInterval { get; set; } = 500;

        /// <summary>Port descriptions to prefer; kept for callers, the port names are what is listed.</summary>
        public string[] StrSerialPortDefaultInfo { get; set; } = new string[0];

        public DetectCom(DelegateSerialPortListEvent serialPortListEvent, ComboBox cbPortName)
        {
            this.serialPortListEvent = serialPortListEvent;
            this.cbPortName = cbPortName;
        }

        public static bool IsCom(string portName)
        {
            return SerialPort.GetPortNames().Contains(portName);
        }

        public void Open()
        {
            if (running)
                return;
            running = true;
            thread = new Thread(() =>
            {
                while (running)
                {
                    var list = SerialPort.GetPortNames().OrderBy(o => o).ToArray();
                    if (!list.SequenceEqual(lastList))
                    {
                        lastList = list;
                        serialPortListEvent?.Invoke(list, cbPortName);
                    }
                    Thread.Sleep(DetectComInterval);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void Close()
        {
            running = false;
        }
    }
}
