using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using Renrano.Shinebus.UI;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.Screens
{
    /// <summary>An inverter whose input registers 3-127 (a block of 125 from 3) start 2301 512, on /dev/ttyUSB61.</summary>
    public sealed class MonitoredDevice : Tests.Forms.DeviceFixture
    {
        public MonitoredDevice() : base("/dev/ttyUSB61", "slave 1\nholding 0x0000 7 8 9\ninput 0x0003 2301 512" + string.Concat(Enumerable.Repeat(" 0", 123)) + "\n") { }
    }

    /// <summary>
    /// The screens no menu of the first commit opens (UC_DataMonitorShinebus, UC_SafetyDetect), run
    /// through their own classes on the main window's port (the device's "MainForm" link) against the
    /// device stand-in.
    /// </summary>
    public class UnreachedScreenJobTests : IClassFixture<MonitoredDevice>, IDisposable
    {
        private readonly Device device = new Device();
        private readonly MonitoredDevice stand_in;

        public UnreachedScreenJobTests(MonitoredDevice stand_in)
        {
            this.stand_in = stand_in;
            device.CreatServerSerialPort("MainForm", stand_in.Link, 9600, 8, StopBits.One);
            Assert.True(device.DicServerSerialPort["MainForm"].serialPortHelper.openSerial());
            CommonHelper.Address = "1";
        }

        public void Dispose() => device.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();

        /// <summary>The polled chart reads the checked values (input registers, 04) and plots each decoded value.</summary>
        [Fact]
        public void TheMonitorPlotsThePolledInputRegister()
        {
            var table = new DataTable("UC_DataMonitorShinebus");
            foreach (var c in new[] { "DeviceType", "Title", "StartAdd", "DataType", "Count", "Ratio", "TagString" })
                table.Columns.Add(c);
            table.Rows.Add("TL-X", "Vpv1", "3", "Normal", "1", "10", "");
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.DicTypeDataTable[typeof(UC_DataMonitorShinebus)] = new List<DataTable> { table };

            var monitor = new UC_DataMonitorShinebus("TL-X", device);
            try
            {
                monitor.iniUI();
                var points = ((Dictionary<string, Dictionary<string, List<PointF>>>)typeof(Renrano.Component.UC.UC_DataMonitoring)
                    .GetField("DicProPoints", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(monitor))["Sample"]["Vpv1"];
                Assert.True(SpinWait.SpinUntil(() => points.Count > 1, 5000), stand_in.Output);
                Assert.Equal(230.1f, points[1].Y);
            }
            finally
            {
                // ends the screen's poll loop
                monitor.Stop = false;
                Thread.Sleep(500);
                monitor.Dispose();
            }
        }

        /// <summary>The detection screen hands the first register of a reply to the read's model.</summary>
        [Fact]
        public void TheDetectionScreenHandsOnTheRegisterRead()
        {
            using (var screen = new UC_SafetyDetect(device))
            {
                // named as the main window names a screen's downloader when it creates the screen
                screen.downloader.UserControlName = typeof(UC_SafetyDetect).Name;
                string value = null;
                var model = new VM_UniformModelMVVMModel { PropertityChangedAction = v => value = v };
                screen.downloader.ReadArrayRegisterData(3, "1", 0, "PM", 3, null, model);
                Assert.True(SpinWait.SpinUntil(() => value != null, 5000), stand_in.Output);
                Assert.Equal("7", value);
            }
        }
    }
}
