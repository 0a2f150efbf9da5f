/*
 * Reads one block of Modbus RTU registers over serialPort1, checks it and decodes it. The
 * three-argument ReadDataOnceAsync asks for 45 registers and polls sRecvDataText until a full
 * 190-character hex reply arrives or WaitTime polls pass. It checks the CRC, drops exception
 * replies, and then decodes the reply by start address into form fields, shared dictionaries and
 * lists, or controls (through UpdateUI). It also hands the payload to
 * ShinebusHelperMainUI.ResolveData and returns ReadCount raw registers. The four-argument overload
 * uses the same transport for any register count but only returns the raw values. Both leave the
 * last valid payload in field a, and both stop waiting when ctsReadDeviceInformation is cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component;
using Renrano.Shinebus.Helper;
using ShineBus.Common;
using ShineBus.SerialPortHelper;
using ShineBus.Model;
using Renrano.DuiHelpers;

namespace ShineBus
{
    public partial class MainForm
    {

        /// <summary>
        /// 读取数据一次
        /// </summary>
        /// <param name="code">03 或 04</param>
        /// <param name="addr">起始地址</param>
        /// <returns></returns>
        public async Task<List<int>> ReadDataOnceAsync(byte code, ushort addr, string addDevice)
        {
            // lstInt is declared outside the try so the catch can return it. Every exception is
            // swallowed here, including the cancellation raised through ctsReadDeviceInformation,
            // and the caller gets the list as far as it was filled, which is empty unless the
            // final copy loop was under way.
            List<int> lstInt = new List<int>();

            try
            {
                // Cancellation is checked before anything is sent, so a cancelled read never
                // writes a request.
                if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();


                if (serialPort1.IsOpen == false) return new List<int>();

                lstInt = new List<int>();

                string sReceive = "";
                string data = "", dataCrc = "";
                //执行一次ModbusRTU协议 sendMsg  
                string strAdd = CommonHelper.DeviceAdd;
                // "9" means use the shared CommonHelper.DeviceAdd; any other string is used as the
                // slave address as it stands.
                if (addDevice != "9") strAdd = addDevice;
                // The request is for 45 registers, and the 190-character length and every
                // 45-register loop below depend on this count.
                this.modbusSend(strAdd, code, addr, (short)45);

                // Waits 10 ms before the first poll. If a token is present and is cancelled during
                // the wait, the delay throws, and the catch turns that into the returned list.
                await Task.Delay(10, ctsReadDeviceInformation != null ? ctsReadDeviceInformation.Token : CancellationToken.None);


                string sRecvTemp = "";
                int iTimeCount = 0;

                for (; ; )
                {

                    if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();

                    // Each poll appends whatever text sRecvDataText hands back, so a reply that
                    // arrives in pieces is joined across iterations.
                    sRecvTemp = this.sRecvDataText();

                    await Task.Delay(5, ctsReadDeviceInformation != null ? ctsReadDeviceInformation.Token : CancellationToken.None);
                    // iTimeCount counts polls, not milliseconds, so the timeout is about WaitTime
                    // × 5 ms plus the time each sRecvDataText call takes.
                    iTimeCount++;
                    // The loop ends on the first poll where the trimmed text is exactly 190
                    // characters, or when iTimeCount reaches WaitTime. Text that jumps past 190
                    // never matches and runs on to the timeout.
                    if (sRecvTemp != "" && sRecvTemp != null) sReceive += sRecvTemp;
                    ///接收到数据 或者 接收时间大于5s才跳出
                    if (sReceive.Trim().Length == 190 || iTimeCount == WaitTime) break;
                }

                // 190 hex characters are 95 bytes: address, function code and byte count (3), 45
                // registers × 2 = 90, and a 2-byte CRC. Any other length, a timeout included,
                // skips decoding and returns an empty list.
                if (sReceive != null && sReceive.Length == 190)
                {
                    // The first 186 characters are the frame without its CRC; the last 4 are the
                    // CRC the device sent.
                    data = sReceive.Substring(0, 186);
                    dataCrc = sReceive.Substring(186, 4);

                    byte[] bytes = CRCHelper.strToHexByte(data);

                    // The two strings from crcHL are joined and compared, ignoring case, with the
                    // received 4 characters, and a mismatch drops the whole reply.
                    string[] d = crcHL(bytes);

                    if (sReceive != null
                        && dataCrc.Trim().ToUpper() == (d[0] + d[1]).Trim().ToUpper())
                    {
                        // Characters 2–3 hold the function code byte. 83, 84 and 86 are Modbus
                        // exception replies (0x80 added to functions 03, 04 and 06) and carry no
                        // register data.
                        string device = sReceive.Substring(2, 2);
                        if (device != "86" && device != "83" && device != "84")
                        {
                            // a gets the payload after the 6-character header: 180 register
                            // characters followed by the 4 CRC characters. It stays set after the
                            // call, and it is what ResolveData and the blocks below decode.
                            a = sReceive.Remove(0, 6);
                            // The blocks below are chosen by the requested start address, and
                            // several can run for one reply; for example, 3178 matches two blocks
                            // and 53 matches three.
                            if (addr == 192)
                            {
                                if (_UCCodeDifferent != null)
                                {
                                    string data1 = a;
                                    List<int> lstSpv = new List<int>();
                                    for (int i = 0; i < 45; i++)
                                    {

                                        lstSpv.Add(this.getUInt16Data(byte.Parse(i.ToString()), data1));
                                    }
                                    // Only register 0 of the 192 block is used, and only while
                                    // _UCCodeDifferent is set; the decoded list is local and is
                                    // thrown away.
                                    IsEraserData = DuiHelperModbusProtocol.ReadValue(1, 1, (ushort)lstSpv[0]);
                                    data1 = null;
                                    lstSpv = null;
                                }

                            }


                            if (addr == 2000)
                            {


                                List<int> lstData = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 5; i++)
                                {

                                    lstData.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
                                // Registers 1 and 2 form one 32-bit value, high word first,
                                // divided by 10. The mask keeps the low word unsigned if it comes
                                // back negative. For example, 1 and 500 give 65536 + 500 = 66036,
                                // shown as "6603.6".
                                sPpv = (Convert.ToDouble(lstData[1] * 256 * 256 + (lstData[2] & 0xFFFF))
                                  / 10).ToString("#0.0");

                                lstData = null;
                                data1 = null;
                            }
                            if (addr == 1000)
                            {


                                List<int> lstData = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 65; i++)
                                {

                                    lstData.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
                                // Only register 0 of this block is kept, as the raw status number
                                // in text form.
                                sStatus = lstData[0].ToString();

                                lstData = null;
                                data1 = null;
                            }

                            if (addr == 905)
                            {
                                List<int> lst = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 45; i++)
                                {
                                    lst.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
                                ///数据处理
                                this.UpdateUI(() =>
                                {
                                    // This runs on the UI thread through UpdateUI. Every control
                                    // in dicAddCtrl whose mapped address equals addr gets the
                                    // whole 45-register list through setTypeDevice.
                                    foreach (var item in uC_SystemInformationSet1.dicAddCtrl)
                                    {
                                        if (item.Value == addr)
                                        {
                                            this.setTypeDevice(lst, item.Key);
                                        }
                                    }
                                });


                                lst = null;
                                data1 = null;
                            }

                            if (addr == 919)
                            {
                                List<int> lst = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 45; i++)
                                {

                                    lst.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }

                                this.UpdateUI(() =>
                                {
                                    foreach (var item in uC_SystemInformationSet1.dicAddCtrl)
                                    {
                                        if (item.Value == addr)
                                        {
                                            // A register 9 value below 8 is stored as a
                                            // NormalValue and 8 or more as a UniqueValue, under
                                            // the control's Name, before setTypeDevice fills the
                                            // control.
                                            if (lst[9] < 8)
                                            {
                                                MultiMemoryManage.Instance.SetMultiValue(item.Key.Name, lst[9], ValueType.NormalValue);
                                            }
                                            else
                                            {
                                                MultiMemoryManage.Instance.SetMultiValue(item.Key.Name, lst[9], ValueType.UniqueValue);
                                            }

                                            this.setTypeDevice(lst, item.Key);
                                        }
                                    }
                                });
                                lst = null;
                                data1 = null;
                            }

                            if (addr == 875)
                            {
                                List<int> lst3 = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 65; i++)
                                {

                                    lst3.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }

                                string text = "";
                                for (int i = 0; i < 4; i++)
                                {
                                    // Each of registers 0–3 gives two characters, high byte first,
                                    // so ATSversion ends up eight characters long.
                                    text += HelperConvert.Chr(int.Parse(DuiHelperModbusProtocol.IntToHighBit8(1, lst3[i])))
                                        + HelperConvert.Chr(int.Parse(DuiHelperModbusProtocol.IntToLowBit8(1, lst3[i])));
                                }
                                ATSversion = text;

                                lst3 = null;
                                data1 = null;
                                text = null;
                            }

                            if (addr == 3)
                            {
                                List<int> lstData = new List<int>();
                                string data1 = a;
                                for (int i = 0; i < 65; i++)
                                {

                                    lstData.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
                                // This uses the same 32-bit high/low scaling as the 2000 block,
                                // but from registers 2 and 3, and stores the result in sPpvs[0].
                                sPpvs[0] = (Convert.ToDouble(lstData[2] * 256 * 256 + (lstData[3] & 0xFFFF))
                                    / 10).ToString("#0.0");

                                lstData = null;
                                data1 = null;
                            }

                            // Every reply that passes the CRC and exception checks is also handed,
                            // with its raw payload, to ResolveData when a handler is attached.
                            Renrano.Shinebus.Helper.ShinebusHelperMainUI.ResolveData?.Invoke(code, addr, a);




                            if (addr == 8000 || addr == 1242 || addr == 8079 || addr == 3178 || addr == 59 || addr == 91)
                            {




                                // For 1242, countMulti is read at register 0 through the overload
                                // that takes no data string.
                                if (addr == 1242) countMulti = this.getInt16Data(byte.Parse("0"));
                                List<int> lst1 = new List<int>();
                                lst1 = Renrano.Shinebus.Helper.ShinebusHelperMainUI.Get45Data(a);//接受到的数据处理方法

                                if (addr == 8000)
                                {
                                    // lstSpv is cleared and refilled rather than replaced, so
                                    // every reference to the same list sees the new 8000 values.
                                    lstSpv.Clear();
                                    lstSpv.AddRange(lst1);
                                }


                                // electicModel also decodes every address in this group from the
                                // same payload.
                                electicModel.ToResolve(addr, a);


                                if (addr == 8079)
                                {
                                    ///传感器 单相
                                    sPloadR = (Convert.ToDouble(lst1[0] * 256 * 256 + (lst1[1]))
                                        / 10).ToString("#0.0");

                                    // sPchr comes from registers 8 and 9, high word first, divided
                                    // by 10.
                                    sPchr = (Convert.ToDouble(lst1[8] * 256 * 256 + (lst1[9]))
                                        / 10).ToString("#0.0");


                                    ///传感器 单相
                                    int sPfromgrid1 = Convert.ToInt32(lst1[2] * 256 * 256 + (lst1[3]));
                                    int sPtogrid1 = Convert.ToInt32(lst1[4] * 256 * 256 + (lst1[5]));

                                    // The difference is divided as integers before formatting, so
                                    // the tenth is lost: 1234 − 100 = 1134 gives 113 and the text
                                    // "113.0".
                                    sPreverse = ((sPfromgrid1 - sPtogrid1) / 10).ToString("#0.0");

                                    sPfromgrid = (Convert.ToDouble(sPfromgrid1)
                                      / 10).ToString("#0.0");

                                    sPtogrid = (Convert.ToDouble(sPtogrid1)
                                        / 10).ToString("#0.0");

                                    {
                                        // A non-zero import reading is used as sPgrid; otherwise
                                        // sPgrid is the export reading with a minus sign. "0,0" is
                                        // tested because ToString uses the current culture's
                                        // decimal separator. For example, import 0 and export 25
                                        // give "-2.5".
                                        if (sPfromgrid != null && sPfromgrid != "" && sPfromgrid != "0" && sPfromgrid != "0.0" && sPfromgrid != "0,0")
                                        {
                                            ///使用了电网
                                            sPgrid = sPfromgrid;
                                        }
                                        else
                                        {
                                            sPgrid = ("-" + sPtogrid);
                                        }
                                    }
                                }



                                lst1 = null;

                            }

                            if (addr == 8034 || addr == 8093 || addr == 53)
                            {
                                // For 8034, lstSTS is rebuilt so it holds exactly the 45 values of
                                // this reply, in register order.
                                if (addr == 8034) lstSTS.Clear();
                                for (int i = 0; i < 45; i++)
                                {

                                    if (addr == 8034 || addr == 8093)
                                    {
                                        // Each register's unsigned value is stored in
                                        // dicElectriData under its own address, addr + i. It is
                                        // added the first time and overwritten afterwards; for
                                        // example, register 5 of the 8034 block is key 8039.
                                        uint iValue = this.ReUInt16Data(byte.Parse(i.ToString()), a);

                                        // For 8093, registers 9 and 10 are also combined into one
                                        // signed two-register value for sPGEN, and the whole list
                                        // is decoded again just for this.
                                        if (i == 9 && addr == 8093)
                                        {
                                            List<int> lstData = new List<int>();
                                            string data1 = a;
                                            for (int j = 0; j < 45; j++)
                                            {

                                                lstData.Add(this.getInt16Data(byte.Parse(j.ToString()), data1));
                                            }

                                            string value1 = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(10, (ushort)lstData[i], (ushort)lstData[i + 1]);
                                            sPGEN = value1;

                                            lstData = null;
                                            data1 = null;
                                            value1 = null;
                                        }

                                        if (!dicElectriData.ContainsKey(addr + i))
                                        {
                                            dicElectriData.Add(addr + i, iValue);
                                        }
                                        else
                                        {
                                            dicElectriData[addr + i] = iValue;
                                        }
                                        if (addr == 8034)
                                            lstSTS.Add((int)iValue);
                                    }
                                    else if (addr == 53)
                                    {
                                        // The 53 block refreshes dicElectriData the same way,
                                        // without the lstSTS or sPGEN handling.
                                        uint iValue = this.ReUInt16Data(byte.Parse(i.ToString()), a);

                                        if (!dicElectriData.ContainsKey(addr + i))
                                        {
                                            dicElectriData.Add(addr + i, iValue);
                                        }
                                        else
                                        {
                                            dicElectriData[addr + i] = iValue;
                                        }
                                    }

                                }
                            }
                            if (addr == 1044 || addr == 1141 || addr == 53)
                            {
                                if (addr == 53 || addr == 1044)
                                {
                                    List<int> lst4 = new List<int>();
                                    string data1 = a;
                                    for (int i = 0; i < 45; i++)
                                    {

                                        lst4.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                    }
                                    if (addr == 53)
                                    {
                                        // For 53, registers 6–7 and 8–9 are 32-bit high/low pairs
                                        // divided by 10.
                                        sEdaypv1 = (Convert.ToDouble(lst4[6] * 256 * 256 + (lst4[7] & 0xFFFF))
                                            / 10).ToString("#0.0");
                                        sEpv1 = (Convert.ToDouble(lst4[8] * 256 * 256 + (lst4[9] & 0xFFFF))
                                       / 10).ToString("#0.0");

                                        this.UpdateUI(() =>
                                        {
                                            // Find searches only the direct children of panel3Data
                                            // (false), and the text is set only if a control named
                                            // txtYear1 is found there.
                                            System.Windows.Forms.Control[] temp = this.panel3Data.Controls.Find("txtYear1", false);
                                            if (temp != null && temp.Length > 0)
                                            {
                                                temp[0].Text = sEdaypv1;
                                            }
                                        });
                                    }
                                    else if (addr == 1044)
                                    {

                                        // Register 25 is a single 16-bit value divided by 10;
                                        // registers 26–27 are a 32-bit pair.
                                        sIoffR = (Convert.ToDouble(lst4[25])
                                        / 10).ToString("#0.0");
                                        sPoffR = (Convert.ToDouble(lst4[26] * 256 * 256 + (lst4[27] & 0xFFFF))
                                        / 10).ToString("#0.0");

                                        this.UpdateUI(() =>
                                        {
                                            if (txtOutputVoltageL2_N == null) return;
                                            decimal d1 = 0;
                                            // TryParse leaves 0 when the text does not parse, so
                                            // d1 is 0 both for a zero reading and for text it
                                            // cannot read.
                                            decimal.TryParse(sIoffR, out d1);

                                            decimal d2 = 0;
                                            decimal.TryParse(sPoffR, out d2);


                                            txtOutputVoltageL2_N.Text = sIoffR;
                                            // With radioButton1 checked, the box shows sPoffR
                                            // divided by sIoffR, and the d1 check prevents a
                                            // division by zero. For example, "1150.0" / "5.0"
                                            // gives "230.00".
                                            if (radioButton1.Checked && d1 != 0)
                                            {
                                                txtOutputVoltageL2_N.Text = (d2 / d1).ToString("0.00");
                                            }

                                        });

                                        lst4 = null;
                                        data1 = null;
                                    }
                                }
                            }




                            if (addr == 3084 || addr == 1 || addr == 3178 || addr == 3325 || addr == 3041)
                            {

                                for (int i = 0; i < 45; i++)
                                {
                                    // For these five blocks, listDataFlowTL3 keeps the latest
                                    // unsigned value of each register, keyed by its address; 3178
                                    // is also decoded by the electicModel group above.
                                    if (!listDataFlowTL3.ContainsKey(addr + i)) listDataFlowTL3.Add(addr + i, this.getUInt16Data(byte.Parse(i.ToString()), a));
                                    else listDataFlowTL3[addr + i] = this.getUInt16Data(byte.Parse(i.ToString()), a);
                                }
                            }

                            if (addr == 232)
                            {
                                List<int> listtemp = new List<int>();
                                string data1 = a;
                                listtemp = new List<int>();
                                for (int i = 0; i < 45; i++)
                                {
                                    listtemp.Add(this.getUInt16Data(byte.Parse(i.ToString()), data1));
                                }

                                // Registers 0 and 1 of the 232 block are shown unscaled as
                                // temperature and humidity, set on the UI thread.
                                this.UpdateUI(() =>
                                {
                                    ///赋值页面数据
                                    SystemInfoHelper.getInstance().Wit30kfIUStyle1.Temperature = listtemp[0].ToString();
                                    SystemInfoHelper.getInstance().Wit30kfIUStyle1.Humidity = listtemp[1].ToString();


                                });

                                listtemp = null;
                                data1 = null;
                            }




                            string dataTemp = a;
                            // The returned list is built for every valid reply, whatever the
                            // address. Its length is UC_WIT30KDeviceInfor.ReadCount, not the 45
                            // registers that were requested.
                            for (int i = 0; i < Renrano.Shinebus.Frm.UC_WIT30KDeviceInfor.ReadCount; i++)
                            {
                                lstInt.Add(this.getUInt16Data(byte.Parse(i.ToString()), dataTemp));
                            }
                            dataTemp = null;
                        }
                        device = null;
                    }
                    bytes = null;
                    d = null;

                }


                return lstInt;
            }
            catch (Exception ex)
            {
                return lstInt;
            }
        }

        /// <summary>
        /// 读取数据一次
        /// </summary>
        /// <param name="code">03 或 04</param>
        /// <param name="addr">起始地址</param>
        /// <param name="count">读取数量</param>
        /// <returns></returns>
        public async Task<List<int>> ReadDataOnceAsync(byte code, ushort addr, string addDevice, short count)
        {
            // This overload has no try/catch, so cancellation and any exception from the calls
            // below reach the caller.
            if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();


            if (serialPort1.IsOpen == false) return new List<int>();

            List<int> lstInt = new List<int>();
            string sReceive = "";
            string data = "", dataCrc = "";
            //执行一次ModbusRTU协议 sendMsg  
            string strAdd = CommonHelper.DeviceAdd;
            if (addDevice != "9") strAdd = addDevice;
            // The reply is 10 + 4 * count hex chars: address, function, byte count, the
            // registers and the CRC.
            this.modbusSend(strAdd, code, addr, count);

            string sRecvTemp = "";
            int iTimeCount = 0;
            // Unlike the 45-register overload, there is no pause before the first poll, and the
            // token is checked only through Task.Delay. The timeout is a fixed 200 polls rather
            // than WaitTime.
            for (; ; )
            {
                sRecvTemp = this.sRecvDataText();

                await Task.Delay(5, ctsReadDeviceInformation != null ? ctsReadDeviceInformation.Token : CancellationToken.None);
                iTimeCount++;
                if (sRecvTemp != null) sReceive += sRecvTemp;
                // For example, count 10 expects 10 + 40 = 50 characters, and the loop stops on the
                // first poll where the trimmed text has that length.
                if (sReceive.Trim().Length == 10 + 4 * count || iTimeCount == 200) break;
            }

            // Any length other than the exact one, a timeout included, returns an empty list.
            if (sReceive != null && sReceive.Length == 10 + 4 * count)
            {
                // 6 + 4 * count chars is the frame without its CRC, and the last 4 chars are the
                // CRC to compare.
                data = sReceive.Substring(0, 6 + 4 * count);
                dataCrc = sReceive.Substring(6 + 4 * count, 4);
                byte[] bytes = CRCHelper.strToHexByte(data);
                string[] d = crcHL(bytes);

                // A CRC mismatch or an exception reply (83, 84, 86) also returns an empty list,
                // with field a left as it was.
                if (sReceive != null
                    && dataCrc.Trim().ToUpper() == (d[0] + d[1]).Trim().ToUpper())
                {
                    string device = sReceive.Substring(2, 2);
                    if (device != "86" && device != "83" && device != "84")
                    {
                        // Only field a is updated here. The result is count unsigned 16-bit values
                        // decoded from a, and no address-specific decoding runs.
                        a = sReceive.Remove(0, 6);
                        string data1 = a;
                        for (int i = 0; i < count; i++)
                        {
                            lstInt.Add(this.getUInt16Data(byte.Parse(i.ToString()), data1));
                        }
                        data1 = null;
                    }
                    device = null;
                }
                bytes = null;
                d = null;
            }
            return lstInt;
        }


    }
}
