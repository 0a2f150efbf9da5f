/*
 * Polls a serial device for electrical readings and shows them in two mirrored sections, each with
 * a system-info label grid and four titled panels. The constructor loads a static list of register
 * definitions from a data table, builds the label grids from it and groups the definitions into
 * read blocks of 100 addresses. While the Read button's task runs, each block is requested in turn
 * and the reply bytes are awaited through an Rx pipeline over the serial port's receive stream.
 * Each reply is parsed as a Modbus response and written into the matching definitions' Remark
 * fields, and the UI is then refreshed. SetStop ends the polling task and can close the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Runtime;
using Renrano.Shinebus.Helper;
using Renrano.Component.Cls;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Renrano.Component;
using System.Drawing;
using ShineBus.Common;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Data;
using log4net;


namespace Renrano.Shinebus.UI.ElectricInfo
{
    public class UC_ElectricInfoMainForm : BaseUI
    {
        /// <summary>
        /// Register definitions shared by every instance of this form. They are filled once from
        /// the data table and then changed in place: the header row is removed, PraName is
        /// rewritten and Remark values are updated, so later instances see those changes.
        /// </summary>
        public static List<ShineBus.Model.CSVFileFormatModel> lstElectricInformationModel;
        /// <summary>
        /// Cleared by SetStop when it is called with stopflag false.
        /// </summary>
        string Result;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_MainContent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_sec;
        private System.Windows.Forms.Panel panel2;
        private Renrano.Component.UC.TaskControlButton button_Read;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panel3;
        private string KeyName = "UC_CustomParameter";
        /// <summary>
        /// Start addresses of the read blocks, in list order, rebuilt by
        /// InitialRegisterAddressCode; the polling loop issues one read per entry.
        /// </summary>
        private List<ushort> lstAddressCode = null;
        /// <summary>
        /// Sent as the first argument of every block read and passed to ResolveReceiveArrayData as
        /// the two-digit hex text "20".
        /// </summary>
        private byte codeRead = 32;
        private System.ComponentModel.IContainer components = null;

        public UC_ElectricInfoMainForm(ShineBus.SerialPortHelper.Device Mdownloader) : base(Mdownloader)
        {

            // Any receive error the device reports is shown as the localized receive-timeout text
            // followed by "!", whatever errorMsg says.
            downloader.OnReceivedErrorHandler += (serialPortSendModel, errorMsg) =>
            {
                HelpAction.OnReceiveDataAfterShowString?.Invoke(Core.PubLangSer.Lang(Core.Langs.ReceiveTimeOut) + "!");
            };
            InitializeComponent();
            //获取表格数据
            var bindingDataTables = Helper.ShinebusHelperMainUI.GetCreatetDataTable(GetType());
            if (bindingDataTables != null)
            {
                // Columns of the first table are renamed by position, so the table's column order
                // must match this list. It may have at most ten columns, or colName[i] throws.
                List<string> colName = new List<string>() { "Funtion", "Name", "StartAddress", "Ratio", "Type", "Count", "PraName", "Unit", "EnTitle", "Remark" };
                for (int i = 0; i < bindingDataTables[0].Columns.Count; i++)
                {
                    bindingDataTables[0].Columns[i].ColumnName = colName[i];
                }
                // Only the first instance converts the table; later instances keep the existing
                // static list with its current values.
                if (lstElectricInformationModel == null)
                    lstElectricInformationModel = DuiHelperConvert.DataTableToList<ShineBus.Model.CSVFileFormatModel>(bindingDataTables[0]);
                // InitialUI and InitialUI2 need the list loaded first, since they filter it by
                // Funtion.
                InitialUI();
                InitialUI2();

                // Two matching sets of four titled panels are created; the second set's titles end
                // in 2 and go into tableLayoutPanel_sec.
                var uc_ACInfo = new UC_CustomHasTitle(new List<string>() { "L1", "L2", "L3" }, new List<string>() { "电压", "电流", "电压", "电网频率" }, "AC信息") { Dock = DockStyle.Fill };
                var uc_PowerInfo = new UC_ElectricInfoHasTitle(new List<string>() { "L1", "L2", "L3", "总" }, new List<string>() { "有功功率", "视在功率", "无功功率", "功率因数" }, "功率信息") { Dock = DockStyle.Fill };
                var uc_QuantizedInfo = new UC_CustomHasTitle(new List<string>() { "正向", "反向", "总" }, new List<string>() { "有功电量", "无功电量", "视在电量", "" }, "能量信息") { Dock = DockStyle.Fill };
                var uc_HarmonicInfo = new UC_CustomHasTitle(new List<string>() { "L1", "L2", "L3" }, new List<string>() { "THDV", "THDI", "", "" }, "谐波信息") { Dock = DockStyle.Fill };

                var uc_ACInfo2 = new UC_CustomHasTitle(new List<string>() { "L1", "L2", "L3" }, new List<string>() { "电压", "电流", "电压", "电网频率" }, "AC信息2") { Dock = DockStyle.Fill };
                var uc_PowerInfo2 = new UC_ElectricInfoHasTitle(new List<string>() { "L1", "L2", "L3", "总" }, new List<string>() { "有功功率", "视在功率", "无功功率", "功率因数" }, "功率信息2") { Dock = DockStyle.Fill };
                var uc_QuantizedInfo2 = new UC_CustomHasTitle(new List<string>() { "正向", "反向", "总" }, new List<string>() { "有功电量", "无功电量", "视在电量", "" }, "能量信息2") { Dock = DockStyle.Fill };
                var uc_HarmonicInfo2 = new UC_CustomHasTitle(new List<string>() { "L1", "L2", "L3" }, new List<string>() { "THDV", "THDI", "", "" }, "谐波信息2") { Dock = DockStyle.Fill };

                // 设置按钮

                this.button_Read.FlatAppearance.BorderSize = 0;
                this.button_Read.FlatStyle = FlatStyle.Flat;
                this.button_Read.BackColor = Color.DodgerBlue;
                this.button_Read.Height = 30;
                // Rows 0 and 1 of the main table hold the spacer and the system-info grid, so
                // these panels take rows 2 and 3 in two columns.
                this.tableLayoutPanel_MainContent.Controls.Add(uc_ACInfo, 0, 2);
                this.tableLayoutPanel_MainContent.Controls.Add(uc_PowerInfo, 1, 2);
                this.tableLayoutPanel_MainContent.Controls.Add(uc_QuantizedInfo, 0, 3);
                this.tableLayoutPanel_MainContent.Controls.Add(uc_HarmonicInfo, 1, 3);

                // Row 0 of the secondary table holds panel2 with the second system-info grid, so
                // these panels take rows 1 and 2.
                this.tableLayoutPanel_sec.Controls.Add(uc_ACInfo2, 0, 1);
                this.tableLayoutPanel_sec.Controls.Add(uc_PowerInfo2, 1, 1);
                this.tableLayoutPanel_sec.Controls.Add(uc_QuantizedInfo2, 0, 2);
                this.tableLayoutPanel_sec.Controls.Add(uc_HarmonicInfo2, 1, 2);



                // Must run after the list is loaded and before the task starts, since the loop
                // reads lstAddressCode.
                this.InitialRegisterAddressCode();
                this.button_Read.Text = PubLangSer.Lang(Langs.Read) ?? "";
                // The loop has no exit condition and ends only when ThrowIfCancellationRequested
                // or Task.Delay throws on the button's token source.
                this.button_Read.TaskStarted += async (cancellationToken) =>
                {
                    while (true)
                    {
                        // Blocks are read only while the address list is non-empty and this
                        // device's port is open; otherwise this pass only tries to reopen the
                        // port.
                        if (lstAddressCode != null && lstAddressCode.Count > 0 && ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsOpened)
                        {
                            for (int i = 0; i < lstAddressCode.Count; i++)
                            {
                                // 检查是否被取消
                                this.button_Read._cancellationTokenSource.Token.ThrowIfCancellationRequested();
                                var firstAdd = lstAddressCode[i];
                                // The 100 passed here matches the 100-address spacing of the
                                // blocks built in InitialRegisterAddressCode.
                                downloader.ReadArrayRegisterData(codeRead, "1", firstAdd, "PM", 100);
                                // 205 bytes fit 100 two-byte registers plus the address, function,
                                // byte-count and two CRC bytes of a Modbus RTU reply; any other
                                // accumulated length counts as a failure after 2000 ms.
                                var (success, data) = await WaitForResponseAsync(205, 2000); // 新增等待方法  // 将超时时间延长至2000ms
                                // Pauses 100 ms before the next block whether or not the read
                                // succeeded, and gives cancellation a point to take effect.
                                await Task.Delay(100, this.button_Read._cancellationTokenSource.Token);
                                if (success)
                                {

                                    if (data != null && data.Length > 0)
                                    {
                                        // Only a parsed ModbusResponse is used; anything else is
                                        // dropped and the block's definitions keep their previous
                                        // values. Register values are widened to int and decoded
                                        // against addresses counted from firstAdd.
                                        var modbusResult = ModbusAnalysisHelper.ProcessModbusMessageWithObj(data, Renrano.Component.Cls.SendType.Response);
                                        if (modbusResult is ModbusResponse modbusResponse)
                                            ResolveReceiveArrayData(modbusResponse.Data.Select(o => (int)o).ToList(), firstAdd, null, codeRead.ToString("X2"));
                                    }
                                }
                            }
                            // After all blocks, each item's DataModel is assigned to itself on the
                            // UI thread, so its setter runs again with the same value.
                            HelperWin.UpdateUI(this, () =>
                            {
                                foreach (var item in lstElectricInformationModel)
                                {
                                    item.DataModel = item.DataModel;
                                }
                            });
                        }
                        // Reopens a closed port so the next pass can read; this check runs on
                        // every pass, including after a full read.
                        if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsOpened)
                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();

                        // Delay between passes; cancellation here also ends the loop.
                        await Task.Delay(100, this.button_Read._cancellationTokenSource.Token);
                    }
                };
            }

        }

        /// <summary>
        /// Bytes from each receive event are flattened, gathered in 10 ms windows and appended to
        /// one running list. The first time that list's length equals expectedResponseLength, the
        /// reply is returned. Example with 205 expected: chunks of 64, 64 and 77 bytes give totals
        /// of 64, 128 and 205, which match on the third window. If the total jumps past 205 it
        /// never matches, and the call times out.
        /// </summary>
        public async Task<(bool success, byte[] data)> WaitForResponseAsync(int expectedResponseLength, int timeout)
        {
            try
            {
                // 创建共享的订阅流
                IObservable<List<byte>> contiguousResponseStream = ServerSerialPort._dataReceivedSubject
                     .SelectMany(o => o.Select(b => b))
                     .Buffer(TimeSpan.FromMilliseconds(10))  // 添加时间缓冲
                     .Scan(new List<byte>(), (acc, b) => { acc.AddRange(b); return acc; })  // 智能拼接
                     .Where(combinedBuffer => combinedBuffer.Count == expectedResponseLength)
                     .Timeout(TimeSpan.FromMilliseconds(timeout));

                // FirstOrDefaultAsync subscribes here, so only bytes received after this point are
                // counted. Timeout raises TimeoutException when no matching total arrives within
                // timeout ms, because Where holds back every non-matching total.
                var response = await contiguousResponseStream.FirstOrDefaultAsync();
                if (response != null && response.Count == expectedResponseLength)
                    return (true, response.ToArray());
                return (false, Array.Empty<byte>());
            }
            catch (TimeoutException)
            {
                return (false, Array.Empty<byte>());
            }
            catch (Exception ex)
            {
                // Any other failure in the stream is also reported as no reply instead of being
                // thrown.
                return (false, Array.Empty<byte>());
            }
        }

        /// <summary>
        /// The first address always starts a block, and a later address starts a new one only when
        /// it is at least 100 above the current block start. Example: addresses 0, 40, 100, 150 and
        /// 577 give blocks 0, 100 and 577, so 150 is read in the block at 100. The definitions must
        /// be in ascending address order: an address below the current block start gives a negative
        /// difference and opens no block.
        /// </summary>
        public void InitialRegisterAddressCode()
        {
            // Drops a row whose StartAddress is the literal column name, left over from a header
            // row; otherwise UInt16.Parse below would throw on it.
            var timeData = lstElectricInformationModel.Find(o => o.StartAddress == "StartAddress");
            if (timeData != null)
                lstElectricInformationModel.Remove(timeData);

            // Reused across calls so the polling loop keeps the same list reference.
            if (lstAddressCode != null)
                lstAddressCode.Clear();
            else
                lstAddressCode = new List<ushort>();

            if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
            {
                UInt16 oldReg = 0;
                for (int i = 0; i < lstElectricInformationModel.Count; i++)
                {
                    // Each StartAddress must be a decimal integer from 0 to 65535 after trimming,
                    // or Parse throws and no further blocks are added.
                    UInt16 newReg = UInt16.Parse(lstElectricInformationModel[i].StartAddress.Trim());
                    // Clears every Remark on the UI thread so no old readings show before the
                    // first poll.
                    HelperWin.UpdateUI(this, () =>
                    {
                        lstElectricInformationModel[i].Remark = "";
                    });

                    if (i == 0)
                    {
                        lstAddressCode.Add(newReg);
                    }
                    else
                    {
                        if (newReg - oldReg >= 100) lstAddressCode.Add(newReg);

                    }
                    // oldReg tracks the latest block start, not the previous address, so gaps are
                    // measured from where the block began.
                    if (lstAddressCode.Count > 0)
                        oldReg = lstAddressCode[lstAddressCode.Count - 1];

                }
            }

        }

        /// <summary>
        /// firstAdd is the address of ReceivedListData[0]. An exception at any register is logged
        /// and stops decoding of the rest of this block.
        /// </summary>
        private void ResolveReceiveArrayData(List<Int32> ReceivedListData, UInt16 firstAdd, string str, string sRecvCode)
        {

            try
            {
                try
                {
                    // With more than one value, the last one is not decoded on its own, so a
                    // two-register read at i always finds i+1: 100 values give i from 0 to 98. A
                    // single value is still decoded.
                    int countItem = ReceivedListData.Count;
                    if (countItem != 1)
                        countItem = ReceivedListData.Count - 1;
                    for (int i = 0; i < countItem; i++)
                    {
                        int newAdd = firstAdd + i;
                        UInt16 data = (UInt16)(ReceivedListData[i]);
                        // Matching compares StartAddress text with the decimal address, so "77"
                        // matches but " 77" or "077" do not. The time rows are skipped because
                        // they are rebuilt below from their parts.
                        List<ShineBus.Model.CSVFileFormatModel> items = lstElectricInformationModel.FindAll(o => o.StartAddress == newAdd.ToString() && o.Name != "时间").ToList();
                        //根据寄存器位置比较数值
                        for (int j = 0; j < items.Count; j++)
                        {

                            ShineBus.Model.CSVFileFormatModel timeData = items[j];
                            string result = "";
                            if (timeData != null && timeData.Type != null)
                            {
                                string type = timeData.Type;
                                int count = timeData.Count;

                                // Types containing 16 or 32 are parsed as ReadRegisterType. An
                                // unknown name, or a count other than 2 for INT16 or UINT16,
                                // leaves result empty.
                                if (type.Contains("16") || type.Contains("32"))
                                {

                                    ReadRegisterType dataType;
                                    if (Enum.TryParse<ReadRegisterType>(type.Trim(), out dataType))
                                        switch (dataType)
                                        {
                                            case ReadRegisterType.INT16:

                                                if (count == 2)
                                                {
                                                    // This continue moves to the next definition at this
                                                    // address without touching its Remark, so that
                                                    // definition keeps its last value.
                                                    if ((i + 1) == ReceivedListData.Count) continue;
                                                    result = ShineBus.Common.DuiHelperModbusProtocol.GetTwoRegisterValueSigned(timeData.Ratio, data, (UInt16)ReceivedListData[i + 1]);
                                                }
                                                break;
                                            case ReadRegisterType.UINT16:

                                                if (count == 2)
                                                {
                                                    if ((i + 1) == ReceivedListData.Count) continue;
                                                    result = DuiHelperModbusProtocol.GetTwoRegisterValue(timeData.Ratio, data, (UInt16)ReceivedListData[i + 1]);
                                                }
                                                break;
                                            // UINT32 with a count other than 2 decodes the single
                                            // register as unsigned.
                                            case ReadRegisterType.UINT32:

                                                if (count == 2)
                                                {
                                                    if ((i + 1) == ReceivedListData.Count) continue;
                                                    result = DuiHelperModbusProtocol.GetTwoRegisterU16Value(timeData.Ratio, data, (UInt16)ReceivedListData[i + 1]);
                                                }
                                                else
                                                    result = DuiHelperModbusProtocol.GetUshortRegister(timeData.Ratio, data);
                                                break;
                                            // INT32 with count 2 reads i+1 without a bounds check
                                            // and relies on countItem. With any other count the
                                            // register is reinterpreted as Int16, so 0xFFFE
                                            // becomes -2 before scaling.
                                            case ReadRegisterType.INT32:

                                                //寄存器值 符号

                                                if (count == 2)
                                                    result = DuiHelperModbusProtocol.GetTwoRegister16Value(timeData.Ratio, data, (UInt16)ReceivedListData[i + 1]);
                                                else
                                                    result = DuiHelperModbusProtocol.GetUshortRegister(timeData.Ratio, (Int16)data);
                                                break;
                                        }
                                }
                                else if (type == "SetString")
                                {
                                    // SetString copies count consecutive registers starting at i.
                                    // A string that runs past the end of the block throws and ends
                                    // this block's decoding.
                                    int[] datas = new int[count];
                                    int index = i;
                                    for (int l = 0; l < count; l++)
                                    {

                                        datas[l] = ReceivedListData[index];
                                        index++;
                                    }

                                    result = ResolveHelper.readStr(datas, count);
                                }
                                else if (type == "ReadH8")
                                {

                                    // ReadH8 and ReadL8 decode the high or low byte of the single
                                    // register, using the definition's ratio.
                                    result = ResolveHelper.readHigh8((int)timeData.Ratio, ReceivedListData[i]);

                                }
                                else if (type == "ReadL8")
                                {
                                    result = ResolveHelper.ReadLow8(timeData.Ratio, ReceivedListData[i]);
                                }
                                // The device-name result must be integer text here, or
                                // Convert.ToInt32 throws. 0 becomes "meter", 1 becomes "other" and
                                // other numbers stay as they are.
                                if (timeData.Name.Trim() == "设备名称")
                                {
                                    int num = Convert.ToInt32(result);
                                    switch (num)
                                    {
                                        case 0:
                                            result = "meter";
                                            break;
                                        case 1:
                                            result = "other";
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // Device-type codes 132, 134, 140 and 142 each map to a fixed
                                // label, and 143, 159, 191 and 207 share one label; unknown codes
                                // stay numeric.
                                if (timeData.Name.Trim() == "设备类型")
                                {
                                    int num = Convert.ToInt32(result);
                                    switch (num)
                                    {
                                        case 132:
                                            result = "SDM单相电表";
                                            break;
                                        case 134:
                                            result = "SDM三相电表";
                                            break;
                                        case 140:
                                            result = "CHNT单相电表";
                                            break;

                                        case 142:
                                            result = "CHNT三相电表";
                                            break;
                                        case 143:
                                        case 159:
                                        case 191:
                                        case 207:
                                            result = "自研电表";
                                            break;

                                        default:
                                            break;
                                    }
                                }
                                //最后寄存器值 
                                if (timeData.Unit != null && !string.IsNullOrEmpty(timeData.Unit))
                                    result += " " + timeData.Unit.Trim();
                                (timeData.DataModel as CSVFileModel).Remark = result;

                                // After each decoded definition, the time row at address 77 is
                                // rebuilt: the Remark of every definition in its Funtion group
                                // with an empty EnTitle is joined with ":" and the trailing ":" is
                                // cut. Example: parts "12", "30" and "45" give "12:30:45". The row
                                // must exist and the group needs at least one such part, or the
                                // lookup or Remove(-1, 1) throws and the block stops.
                                var timeModelData1 = lstElectricInformationModel.FirstOrDefault(o => o.Name == "时间" && o.StartAddress == "77");

                                var enlstInfo1 = lstElectricInformationModel.FindAll(o => string.IsNullOrEmpty(o.EnTitle) && o.Funtion.Equals(timeModelData1.Funtion));

                                string strFirstLine = "";
                                for (int k = 0; k < enlstInfo1.Count; k++)
                                {
                                    strFirstLine += enlstInfo1[k].Remark + ":";
                                }
                                int dwStrLength1 = strFirstLine.Length;
                                ((CSVFileModel)timeModelData1.DataModel).Remark = strFirstLine.Remove(dwStrLength1 - 1, 1);

                                // The same rebuild for the second section's time row at 577. Both
                                // rebuilds run for every decoded definition, not once per block.
                                var timeModelData2 = lstElectricInformationModel.FirstOrDefault(o => o.Name == "时间" && o.StartAddress == "577");

                                var enlstInfo2 = lstElectricInformationModel.FindAll(o => string.IsNullOrEmpty(o.EnTitle) && o.Funtion.Equals(timeModelData2.Funtion));
                                string strFirstLine2 = "";
                                for (int k = 0; k < enlstInfo2.Count; k++)
                                {
                                    strFirstLine2 += enlstInfo2[k].Remark + ":";
                                }
                                int dwStrLength2 = strFirstLine2.Length;
                                ((CSVFileModel)timeModelData2.DataModel).Remark = strFirstLine2.Remove(dwStrLength2 - 1, 1);
                            }

                        }


                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so the polling loop continues with the next block.
                    DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog, 1);
                }


            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog, 1);
            }
        }

        #region 
        /// <summary>
        /// Adds one CustomUILabel for each "系统信息" definition with a non-null EnTitle, placed left
        /// to right four per row, so the sixth label lands at column 1, row 1. The label receives
        /// property names as text: Name, or PraName in English, plus Remark.
        /// </summary>
        public void InitialUI()
        {
            int column = 0;
            int row = 0;
            Color repeatColor = Color.FromArgb(222, 224, 227);
            GroupBox gBox = new GroupBox()
            {
                ForeColor = Color.DodgerBlue,
                Font = new Font("微软雅黑", 9f, FontStyle.Bold),
                Dock = DockStyle.Fill,
                BackColor = repeatColor
            };

            tableLayoutPanel1.BackColor = repeatColor;
            List<ShineBus.Model.CSVFileFormatModel> strInitialList = lstElectricInformationModel.FindAll(o => o.Funtion == "系统信息");
            TableLayoutPanel table = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                BackColor = repeatColor
            };
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            string restr = null;
            for (int i = 0; i < strInitialList.Count; i++)
            {
                var item = strInitialList[i];
                // Definitions with a null EnTitle get no label and do not advance the position.
                if (item.EnTitle != null)
                {
                    string name = "Name";
                    // In English, PraName in the shared static list is replaced by
                    // GetFirstLitter's result. The change persists, and the call is applied again
                    // to its own output when another instance is built.
                    if (Shinebus.Helper.ShinebusHelperMainUI.GetCurrentLanguage() == Applang.en)
                    {
                        DuiHelperStr.GetFirstLitter(item.PraName, ref restr);
                        item.PraName = restr;
                        name = "PraName";
                    }
                    // A column style is added for each label and another whenever the column
                    // advances, so the styles outnumber the four columns in use.
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250f));
                    CustomUILabel ctLabel = new CustomUILabel(item, name, "Remark")
                    {
                        BackColor = repeatColor,


                    };
                    // The group title follows the config file's Language, a separate source from
                    // the GetCurrentLanguage value used for the labels. It is set on each label,
                    // so a group with no labels has no title.
                    gBox.Text = "系统信息";
                    var configFileModel = ConfigFileModify.GetConfigFileModel();
                    if (configFileModel != null && configFileModel.Language == "EN")
                        gBox.Text = "SystemInfo";
                    table.Controls.Add(ctLabel, column, row);
                    // After column 3 the position wraps to column 0 of a new 25-pixel row.
                    if (column == 3)//4列
                    {
                        column = 0;
                        table.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
                        row++;
                    }
                    else
                    {
                        table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250f));
                        column++;
                    }
                }
            }
            gBox.Controls.Add(table);
            panel1.Controls.Add(gBox);
        }



        /// <summary>
        /// Works like InitialUI, but for the "系统信息2" definitions, placed in panel3 with 50 percent
        /// columns instead of 250-pixel ones; the group title is the same as in the first section.
        /// </summary>
        public void InitialUI2()
        {
            int column = 0;
            int row = 0;
            Color repeatColor = Color.FromArgb(222, 224, 227);
            GroupBox gBox = new GroupBox()
            {
                ForeColor = Color.DodgerBlue,
                Font = new Font("微软雅黑", 9f, FontStyle.Bold),
                Dock = DockStyle.Fill,
                BackColor = repeatColor
            };


            tableLayoutPanel3.BackColor = repeatColor;
            List<ShineBus.Model.CSVFileFormatModel> strInitialList = lstElectricInformationModel.FindAll(o => o.Funtion == "系统信息2");
            TableLayoutPanel table = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                BackColor = repeatColor
            };

            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            string restr = null;
            for (int i = 0; i < strInitialList.Count; i++)
            {
                var item = strInitialList[i];
                if (item.EnTitle != null)
                {
                    string name = "Name";
                    if (Shinebus.Helper.ShinebusHelperMainUI.GetCurrentLanguage() == Applang.en)
                    {
                        DuiHelperStr.GetFirstLitter(item.PraName, ref restr);
                        item.PraName = restr;
                        name = "PraName";
                    }
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                    CustomUILabel ctLabel = new CustomUILabel(item, name, "Remark")
                    {
                        BackColor = repeatColor
                    };
                    gBox.Text = "系统信息";
                    var configFileModel = ConfigFileModify.GetConfigFileModel();
                    if (configFileModel != null && configFileModel.Language == "EN")
                        gBox.Text = "SystemInfo";
                    table.Controls.Add(ctLabel, column, row);
                    if (column == 3)//4列
                    {
                        column = 0;
                        table.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
                        row++;
                    }
                    else
                    {
                        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                        column++;
                    }
                }
            }
            gBox.Controls.Add(table);
            panel3.Controls.Add(gBox);
        }


        /// <summary>
        /// Always ends the polling task and resets the button text. Only when stopflag is false
        /// does it also clear Result and close the port if it is connected.
        /// </summary>
        public override void SetStop(bool stopflag)
        {
            this.button_Read.StopTask();
            this.button_Read.Text = PubLangSer.Lang(Langs.Read) ?? "";
            if (!stopflag)
            {
                Result = "";
                if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                {
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer components before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// tableLayoutPanel2 stacks a 39-pixel button row above the main and secondary sections,
        /// each given 50 percent of the height. The main section keeps a 9-pixel spacer row and a
        /// 136-pixel row for panel1's grid; the secondary section holds panel2 in row 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_MainContent = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_sec = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button_Read = new Renrano.Component.UC.TaskControlButton();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel_MainContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel_sec.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel_MainContent, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel_sec, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.button_Read, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1046, 1009);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // tableLayoutPanel_MainContent
            // 
            this.tableLayoutPanel_MainContent.ColumnCount = 2;
            this.tableLayoutPanel_MainContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_MainContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_MainContent.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel_MainContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_MainContent.Location = new System.Drawing.Point(4, 43);
            this.tableLayoutPanel_MainContent.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel_MainContent.Name = "tableLayoutPanel_MainContent";
            this.tableLayoutPanel_MainContent.RowCount = 4;
            this.tableLayoutPanel_MainContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.tableLayoutPanel_MainContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 136F));
            this.tableLayoutPanel_MainContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_MainContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel_MainContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_MainContent.Size = new System.Drawing.Size(1038, 477);
            this.tableLayoutPanel_MainContent.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel_MainContent.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 13);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 54.6875F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 45.3125F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1030, 128);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 3);
            this.panel1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(12, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.tableLayoutPanel1.SetRowSpan(this.panel1, 2);
            this.panel1.Size = new System.Drawing.Size(1014, 120);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel_sec
            // 
            this.tableLayoutPanel_sec.ColumnCount = 2;
            this.tableLayoutPanel_sec.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_sec.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_sec.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel_sec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_sec.Location = new System.Drawing.Point(3, 527);
            this.tableLayoutPanel_sec.Name = "tableLayoutPanel_sec";
            this.tableLayoutPanel_sec.RowCount = 3;
            this.tableLayoutPanel_sec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_sec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_sec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_sec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_sec.Size = new System.Drawing.Size(1040, 479);
            this.tableLayoutPanel_sec.TabIndex = 3;
            // 
            // panel2
            // 
            this.tableLayoutPanel_sec.SetColumnSpan(this.panel2, 2);
            this.panel2.Controls.Add(this.tableLayoutPanel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1034, 153);
            this.panel2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1034, 153);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // panel3
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.panel3, 3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel3.Location = new System.Drawing.Point(12, 4);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.tableLayoutPanel3.SetRowSpan(this.panel3, 2);
            this.panel3.Size = new System.Drawing.Size(1018, 145);
            this.panel3.TabIndex = 0;
            // 
            // button_Read
            // 
            this.button_Read.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Read.Location = new System.Drawing.Point(3, 3);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(75, 33);
            this.button_Read.TabIndex = 2;
            this.button_Read.Text = "Read";
            this.button_Read.UseVisualStyleBackColor = true;
            // 
            // UC_ElectricInfoMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_ElectricInfoMainForm";
            this.Size = new System.Drawing.Size(1040, 786);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel_MainContent.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel_sec.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
