/*
 * Sends a batch of parameter packets through a Downloader-managed port that borrows the
 * application's serial port name. The constructor fetches the application's SerialPort from the
 * IOC container, registers a uniquely named server port with the shared device instance and keeps
 * the Downloader and that port. SendSetBytes closes the application port, reopens the same port
 * name through the helper, sends each packet from SendByte on a background task and then closes
 * the helper port.
 */
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading.Tasks;
using Renrano.Core.Interface;
using Renrano.Core;
using ShineBus;
using ShineBus.SerialPortHelper;
using Renrano.Component.Cls;
using ShineBus.Common;
using Renrano.Shinebus.Frm;
using Renrano.Component.Frm;

namespace Renrano.Shinebus.Common
{
    public class SafetyParamService: ISafetyParamService
    {
        public Func<List<byte[]>> SendByte { get; set; }

        public Action<string> PublicMessage { get; set; } = new Action<string>(s => {
            ShinebusHelpWin.ShowMessage(s, ShinebusHelpWin.MajorForm);
        });

        public SafetyParamService()
        {
            var app = IOC.Default.GetInstance<IApplication>();
            if (app != null)
            {
                SerialPort = (SerialPort)app.SerialPortObj;
            }
            // The GUID makes each instance's registration name unique; the port name is
            // reconfigured in SendSetBytes before it is opened.
            string serverName = nameof(SafetyParamService)+ Guid.NewGuid().ToString();
            ShinebusHelperMainUI.DeviceInstance.CreatServerSerialPort(serverName, "COM1", Convert.ToInt32(9600), 8, StopBits.One);
            downloader = new Downloader(ShinebusHelperMainUI.DeviceInstance, Guid.NewGuid().ToString(), nameof(FrmShowControlLog), serverName);
            spp = ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper;
        }

        private void OnResolveParaData(List<int> list, ushort arg2, string arg3, bool arg4, string arg5)
        {
        }

        #region 成员变量
        ServerSerialPort spp;
        Downloader downloader;
        #endregion 成员变量

        #region 属性
        private SerialPort SerialPort { get; set; }
        #endregion 属性

        /// <summary>
        /// Because the method is async void, callers cannot await it; the helper port closes only
        /// after the send task ends, or at once when nothing is sent.
        /// </summary>
        public async void SendSetBytes()
        {
            //关闭下位机主机串口
            if (SerialPort.IsOpen)
                SerialPort.Close();

            //开启设备管理器中的虚拟串口
            if (!spp.IsOpened)
            {
                // Both ports use the same name, so the application port has to be closed first to
                // free it for the helper.
                spp.ConfigSerialPort(SerialPort.PortName, Convert.ToInt32(9600), 8, StopBits.One, Parity.None);
                spp.openSerial();
            }

            if (this.SendByte == null)
                PublicMessage.Invoke("未获取需要发送数据!");

            var lis = SendByte?.Invoke();
            if (lis != null && lis.Count > 0 )
            {
                await Task.Factory.StartNew(() =>
                {
                    // Any exception ends the loop, so the remaining packets are skipped; the
                    // exception is logged, not rethrown.
                    try
                    {
                        for (int i = 0; i < lis.Count; i++)
                        {
                            var bItem = lis[i];
                            downloader.SendCustomDataMethod(downloader.SerialHelpeName, bItem);

                            // Sent packets are echoed to the main form only when OnAfterAddData
                            // has a subscriber; the second byte serves as the address label.
                            if (HelpAction.OnAfterAddData != null && bItem.Length != 0)
                                MainForm.AddData("S", bItem, 0, bItem[1].ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex);
                    }
                });
            }

            spp.closeSerial();
        }
    }
}
