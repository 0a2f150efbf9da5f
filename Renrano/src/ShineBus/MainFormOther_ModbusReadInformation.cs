/*
 * Holds two more Modbus RTU reads over serialPort1. ReadInformationOnceAsync uses the same
 * request, polling, CRC and exception-reply checks as the 45-register ReadDataOnceAsync. It feeds
 * the same fields, shared dictionaries and ResolveData handler, but differs in how many registers
 * some blocks decode and in which controls it touches. The two-argument ReadDataOnceAsync asks for
 * 125 registers and returns nothing. Instead, it appends the raw register text of a valid reply to
 * sDhold or one of the sDinput strings, chosen by function code and address. Both leave the last
 * valid payload in field a and stop waiting when ctsReadDeviceInformation is cancelled.
 */
using Renrano.Component;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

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
        public  async Task<List<int>> ReadInformationOnceAsync(byte code, ushort addr, string addDevice)
        {
            // lstInt is declared outside the try so the catch can return it. Every exception,
            // cancellation included, is swallowed, and the list is returned as far as it was
            // filled, which is normally empty.
            List<int> lstInt = new List<int>();

            try
            {
                if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();


                if (serialPort1.IsOpen == false) return new List<int>();

                string sReceive = "";
                string data = "", dataCrc = "";
                //执行一次ModbusRTU协议 sendMsg  
                string strAdd = CommonHelper.DeviceAdd;
                // "9" means use the shared CommonHelper.DeviceAdd; any other string is sent as the
                // slave address unchanged.
                if (addDevice != "9") strAdd = addDevice;
                // Asking for 45 registers fixes the expected reply at 190 hex characters: 3 header
                // bytes, 90 register bytes and 2 CRC bytes.
                this.modbusSend(strAdd, code, addr, (short)45);


                string sRecvTemp = "";
                int iTimeCount = 0;

                for (; ; )
                {
                    if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();

                    // Here the 5 ms delay comes before each poll and there is no separate 10 ms
                    // pause, so the first read happens about 5 ms after the send.
                    await Task.Delay(5, ctsReadDeviceInformation != null ? ctsReadDeviceInformation.Token : CancellationToken.None);

                    sRecvTemp = this.sRecvDataText();
                    iTimeCount++;
                    // Non-empty pieces are appended until the trimmed text is exactly 190
                    // characters or WaitTime polls have passed; text that overshoots 190 waits for
                    // the timeout.
                    if (sRecvTemp != "" && sRecvTemp != null) sReceive += sRecvTemp;
                    ///接收到数据 或者 接收时间大于5s才跳出
                    if (sReceive.Trim().Length == 190 || iTimeCount == WaitTime) break;
                }
 
                // Any length other than 190 returns the empty list without touching any field.
                if (sReceive != null && sReceive.Length == 190)
                {
                    // The 186-character frame is run through crcHL and compared, ignoring case,
                    // with the last 4 characters, and a mismatch drops the reply.
                    data = sReceive.Substring(0, 186);
                    dataCrc = sReceive.Substring(186, 4);

                    byte[] bytes = CRCHelper.strToHexByte(data);

                    string[] d = crcHL(bytes);

                    if (sReceive != null
                        && dataCrc.Trim().ToUpper() == (d[0] + d[1]).Trim().ToUpper())
                    {
                        // Function code byte 83, 84 or 86 marks a Modbus exception reply (high bit
                        // set on 03, 04 or 06), and such a reply is not decoded.
                        string device = sReceive.Substring(2, 2);
                        if (device != "86" && device != "83" && device != "84")
                        {
                            // a keeps the payload after address, function and byte count: the
                            // register text followed by the CRC. The blocks below and the
                            // ResolveData handler read it, and it stays set after the call.
                            a = sReceive.Remove(0, 6);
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
                                    // Only register 0 is used, and only while _UCCodeDifferent is
                                    // set.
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
                                // Registers 1 and 2 form a high/low 32-bit value divided by 10;
                                // for example, 0 and 2345 give "234.5".
                                sPpv = (Convert.ToDouble(lstData[1] * 256 * 256 + (lstData[2] & 0xFFFF))
                                  / 10).ToString("#0.0");

                                lstData = null;
                                data1 = null;
                            }
                            if (addr == 1000)
                            {


                                List<int> lstData = new List<int>();
                                string data1 = a;
                                // Only ten registers are decoded here, which covers register 0,
                                // the only one sStatus uses.
                                for (int i = 0; i < 10; i++)
                                {

                                    lstData.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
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

                                // On the UI thread, each control that dicAddCtrl maps to 905 gets
                                // the 45-register list through setTypeDevice.
                                this.UpdateUI(() =>
                                {
                                    foreach (var item in uC_SystemInformationSet1.dicAddCtrl)
                                    {
                                        if (item.Value == addr)
                                        {
                                            this.setTypeDevice(lst, item.Key);
                                        }
                                    }
                                });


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
                                            // Register 9 decides how the value is stored for each
                                            // mapped control: below 8 as a NormalValue, otherwise
                                            // as a UniqueValue. Unlike ReadDataOnceAsync, this
                                            // method does not call setTypeDevice for 919.
                                            if (lst[9] < 8)
                                            {
                                                MultiMemoryManage.Instance.SetMultiValue(item.Key.Name, lst[9], ValueType.NormalValue);
                                            }
                                            else
                                            {
                                                MultiMemoryManage.Instance.SetMultiValue(item.Key.Name, lst[9], ValueType.UniqueValue);
                                            }
                                        }
                                    }
                                });
                                data1 = null;
                            }

                            if (addr == 875)
                            {
                                List<int> lst3 = new List<int>();
                                string data1 = a;
                                // Ten registers are decoded, and only 0–3 feed the eight-character
                                // ATSversion, two characters per register, high byte first.
                                for (int i = 0; i < 10; i++)
                                {

                                    lst3.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }

                                string text = "";
                                for (int i = 0; i < 4; i++)
                                {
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
                                for (int i = 0; i < 10; i++)
                                {

                                    lstData.Add(this.getInt16Data(byte.Parse(i.ToString()), data1));
                                }
                                // Registers 2–3 are scaled as a 32-bit value into sPpvs[0], read
                                // from only ten decoded registers.
                                sPpvs[0] = (Convert.ToDouble(lstData[2] * 256 * 256 + (lstData[3] & 0xFFFF))
                                    / 10).ToString("#0.0");

                                lstData = null;
                                data1 = null;
                            }

                            // Every valid reply is passed with its payload to ResolveData when a
                            // handler is attached, before the group decoding below.
                            Renrano.Shinebus.Helper.ShinebusHelperMainUI.ResolveData?.Invoke(code, addr, a);




                            if (addr == 8000 || addr == 1242 || addr == 8079 || addr == 3178 || addr == 59 || addr == 91)
                            {




                                // countMulti is read at register 0 through the overload that is
                                // given only the index.
                                if (addr == 1242) countMulti = this.getInt16Data((byte)0);
                                List<int> lst1 = new List<int>();
                                lst1 = Renrano.Shinebus.Helper.ShinebusHelperMainUI.Get45Data(a);//接受到的数据处理方法

                                if (addr == 8000)
                                {
                                    lstSpv.Clear();
                                    // The list is refilled in place, so existing references to
                                    // lstSpv see the 8000 values.
                                    lstSpv.AddRange(lst1);
                                }
                                

                                // electicModel decodes every address in this group from the same
                                // payload.
                                electicModel.ToResolve(addr, a);


                                if (addr == 8079)
                                {
                                    ///传感器 单相
                                    sPloadR = (Convert.ToDouble(lst1[0] * 256 * 256 + (lst1[1]))
                                        / 10).ToString("#0.0");

                                    // This method takes sPchr from registers 12 and 13, where
                                    // ReadDataOnceAsync uses 8 and 9.
                                    sPchr = (Convert.ToDouble(lst1[12] * 256 * 256 + (lst1[13]))
                                        / 10).ToString("#0.0");


                                    ///传感器 单相
                                    int sPfromgrid1 = Convert.ToInt32(lst1[2] * 256 * 256 + (lst1[3]));
                                    int sPtogrid1 = Convert.ToInt32(lst1[4] * 256 * 256 + (lst1[5]));

                                    // Integer division drops the tenth before formatting, so a
                                    // difference of 57 gives "5.0".
                                    sPreverse = ((sPfromgrid1 - sPtogrid1) / 10).ToString("#0.0");

                                    sPfromgrid = (Convert.ToDouble(sPfromgrid1)
                                      / 10).ToString("#0.0");

                                    sPtogrid = (Convert.ToDouble(sPtogrid1)
                                        / 10).ToString("#0.0");

                                    {
                                        // sPgrid is the import reading when it is non-zero and
                                        // otherwise the export reading with a minus sign. "0,0"
                                        // covers cultures where ToString writes a comma as the
                                        // decimal separator.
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
                                // lstSTS is emptied only for 8034, and then receives that block's
                                // 45 values in order.
                                if (addr == 8034) lstSTS.Clear();
                                for (int i = 0; i < 45; i++)
                                {

                                    if (addr == 8034 || addr == 8093)
                                    {
                                        // Each register is stored in dicElectriData under its own
                                        // address, addr + i. It is added once and overwritten on
                                        // later reads; for example, register 5 of the 8093 block
                                        // is key 8098.
                                        uint iValue = this.ReUInt16Data(byte.Parse(i.ToString()), a);

                                        // At i = 9 of the 8093 block, registers 9 and 10 are
                                        // combined as a signed two-register value into sPGEN.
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
                                        // The 53 block only refreshes dicElectriData here, with no
                                        // list or sPGEN update.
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
                                        // The 53 block gives two 32-bit values divided by 10, from
                                        // registers 6–7 and 8–9. Unlike ReadDataOnceAsync, nothing
                                        // is written to txtYear1.
                                        sEdaypv1 = (Convert.ToDouble(lst4[6] * 256 * 256 + (lst4[7] & 0xFFFF))
                                            / 10).ToString("#0.0");
                                        sEpv1 = (Convert.ToDouble(lst4[8] * 256 * 256 + (lst4[9] & 0xFFFF))
                                       / 10).ToString("#0.0");
                                    }
                                    else if (addr == 1044)
                                    {

                                        // The 1044 block keeps register 25, divided by 10, and the
                                        // 26–27 pair as text. Unlike ReadDataOnceAsync, no text
                                        // box is refreshed.
                                        sIoffR = (Convert.ToDouble(lst4[25])
                                        / 10).ToString("#0.0");
                                        sPoffR = (Convert.ToDouble(lst4[26] * 256 * 256 + (lst4[27] & 0xFFFF))
                                        / 10).ToString("#0.0");
                                    
                                    }
                                    
                                    lst4 = null;
                                    data1 = null;
                                }
                            }

                            if (addr == 3084 || addr == 1 || addr == 3178 || addr == 3325 || addr == 3041)
                            {

                                for (int i = 0; i < 45; i++)
                                {
                                    // These five blocks refresh listDataFlowTL3 with the unsigned
                                    // value of each register, keyed by its address; 3178 also went
                                    // through the electicModel group above.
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

                                // Registers 0 and 1, unscaled, become the temperature and humidity
                                // shown through SystemInfoHelper, set on the UI thread.
                                this.UpdateUI(() =>
                                {
                                    ///赋值页面数据
                                    SystemInfoHelper.getInstance().Wit30kfIUStyle1.Temperature = listtemp[0].ToString();
                                    SystemInfoHelper.getInstance().Wit30kfIUStyle1.Humidity = listtemp[1].ToString();


                                });
                              
                                data1 = null;
                            }




                            string dataTemp = a;
                            // Every valid reply, whatever the address, also returns
                            // UC_WIT30KDeviceInfor.ReadCount unsigned values decoded from a.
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
        /// <returns></returns>
        public  async Task ReadDataOnceAsync(byte code, short addr)
        {
            // There is no port-open check and no try/catch, so cancellation and any exception from
            // the steps below reach the caller. On a timeout or a bad reply, the method returns
            // without changing any field.
            if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();

            string sReceive = "";
            string data = "", dataCrc = "";
            //执行一次ModbusRTU协议 sendMsg  
            string strAdd = CommonHelper.DeviceAdd;
            // Asks the shared CommonHelper.DeviceAdd address for 125 registers. The reply should
            // be 3 + 250 + 2 = 255 bytes, which is 510 hex characters.
            this.modbusSend(strAdd, code, addr, (short)125);  
            string sRecvData = "";
            int iTimeCount = 0;
            // isLength records whether the loop ended on a complete reply; a timeout leaves it
            // false and skips decoding.
            bool isLength = false;
            for (; ; )
            {
                if (ctsReadDeviceInformation != null) ctsReadDeviceInformation.Token.ThrowIfCancellationRequested();

                sRecvData = this.sRecvDataText();

                await Task.Delay(5, ctsReadDeviceInformation != null ? ctsReadDeviceInformation.Token : CancellationToken.None);
                iTimeCount++;
                if (sRecvData != "" && sRecvData != null) sReceive += sRecvData;
                ///接收到数据 或者 接收时间大于5s才跳出
                if (sReceive.Trim().Length == 510) { isLength = true; break; }

                // The timeout is WaitTime polls, each preceded by a sRecvDataText read and
                // followed by a 5 ms delay.
                if (iTimeCount == WaitTime) { isLength = false; break; }
            }

            if (isLength)
            {
                // The 506-character frame is checked against the 4-character CRC at the end.
                data = sReceive.Substring(0, 506);
                dataCrc = sReceive.Substring(506, 4);
                byte[] bytes = CRCHelper.strToHexByte(data);
                string[] d = crcHL(bytes);

                if (sReceive != null
                    && dataCrc.Trim().ToUpper() == (d[0] + d[1]).Trim().ToUpper())
                {
                    string device = sReceive.Substring(2, 2);
                    // Modbus exception replies (83, 84, 86) are skipped, and the strings are left
                    // unchanged.
                    if (device != "86" && device != "83" && device != "84")
                    {
                        a = sReceive.Remove(0, 6);

                        ///在这里处理 125 个  要判断 125寄存器是否布足够，如果不够 不处理
                        if (code == 3)
                        {
                            // The first 500 characters of a are the 125 registers, four hex
                            // characters each, without the CRC. Holding-register replies all go to
                            // sDhold. Each string is only appended to here, so a register's
                            // position in it depends on which blocks were read before.
                            sDhold += a.Substring(0, 500);
                        }
                        else
                        {
                            // Input-register replies are sorted by start address, and the first
                            // match wins, so shared bounds go to the higher range: 3000 lands in
                            // sDinputIII, 2000 in sDinputII, 1000 in sDinputI, and anything up to
                            // 999, negatives included, in sDinput. Addresses above 4000 are
                            // dropped.
                            if (addr >= 3000 && addr <= 4000)
                                sDinputIII += a.Substring(0, 500);
                            else if (addr >= 2000 && addr <= 3000)
                                sDinputII += a.Substring(0, 500);
                            else if (addr >= 1000 && addr <= 2000)
                                sDinputI += a.Substring(0, 500);
                            else if (addr <= 1000)
                                sDinput += a.Substring(0, 500);
                        }
                    }
                    device = null;
                }
                bytes = null;
                d = null;
            }
        }
    }
}
