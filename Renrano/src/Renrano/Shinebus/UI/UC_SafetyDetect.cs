/*
 * A WinForms control for a ShineBus device that decodes the Modbus register blocks the device
 * reports and writes the readable values into the matching register models. A Start/Stop button
 * runs a polling loop on a thread-pool task until it is cancelled. Separately, the downloader
 * (inherited from the base class) raises a list-data event. Its handler passes each non-empty
 * block to ResolveReceivedArrayData. That method looks up register definitions by address and
 * function code, converts the raw registers according to each definition's type, ratio, value
 * mapping and unit, and stores the text on the definition's data model. The cancellation source
 * created by Start is shared by both paths, so Stop also halts decoding.
 */
using ShineBus.Common;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ShineBus.Model;
using Renrano.Core;
using Renrano.Core.DataModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrano.DuiHelpers;

namespace Renrano.Shinebus.UI
{
    public class UC_SafetyDetect : BaseUI
    {
        /// <summary>
        /// Holds the task started by the last Start click; the click handler awaits it to learn how
        /// the run ended.
        /// </summary>
        private Task runningTask; // 添加一个Task对象来追踪正在运行的任务
        /// <summary>
        /// Created on each Start click and cancelled by the next click. While it is null, decoding
        /// runs without cancellation checks. Once it has been cancelled, every later block fails
        /// its first check in ResolveReceivedArrayData until Start creates a new one.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource; // 添加一个CancellationTokenSource对象
        private TableLayoutPanel tableLayoutPanel1;
        private RichTextBox richTextBox1;
        private Panel panel1;
        private Button startStopButton;
        private Button btn_CreateBinFile;
        /// <summary>
        /// Chooses which branch a click takes. It is read and written only in the click handler,
        /// which resumes on the UI thread after the await.
        /// </summary>
        private bool isTaskRunning = false; // 标记当前任务是否正在运行

        /// <summary>
        /// Value-to-title mappings keyed by DataSourceName. A match replaces a model's ValueTitle
        /// after its Value has been set.
        /// </summary>
        private List<DataSourceConfig> dataSourceConfigs = new List<DataSourceConfig>();

        /// <summary>
        /// Register definitions searched for every received register. Several entries may share one
        /// address and function code, and each of them is decoded in turn.
        /// </summary>
        private List<VM_UniformModelMVVMModel> dicDifferentTypeTotal = new List<VM_UniformModelMVVMModel>();
        public UC_SafetyDetect(Device shineBusDownload) : base(shineBusDownload)
        {
            this.InitializeComponent();
            // The subscription comes after InitializeComponent, so the controls exist before any
            // data event arrives.
            downloader.OnReceivedListDataHandler += Downloader_OnReceivedListDataHandler;
        }
        /// <summary>
        /// Toggles on each click: idle starts a run, running requests cancellation. Because the
        /// handler awaits the task, the finally block resets the flag and the label only after the
        /// work has really ended, whether it completed, was cancelled or failed.
        /// </summary>
        private async void StartStopButton_Click(object sender, EventArgs e)
        {
            if (!isTaskRunning) // 如果任务未运行
            {
                isTaskRunning = true; // 标记任务为正在运行
                startStopButton.Text = "停止"; // 改变按钮文本为停止

                cancellationTokenSource = new CancellationTokenSource();
                try
                {
                    // The token goes both to Task.Run and to DoWork. A cancellation before the
                    // delegate starts, or one thrown inside it, ends the await with
                    // OperationCanceledException and shows the cancelled message.
                    runningTask = Task.Run(() => DoWork(cancellationTokenSource.Token), cancellationTokenSource.Token);
                    await runningTask;
                }
                catch (OperationCanceledException)
                {
                    MessageBox.Show("任务已取消。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    // 在UI线程中显示异常信息
                    MessageBox.Show("任务执行出错: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    isTaskRunning = false; // 标记任务为未运行
                    startStopButton.Text = "开始"; // 更改按钮文本为开始
                }
            }
            else // 如果任务正在运行
            {
                // Only signals the token. The running branch of an earlier click does the cleanup
                // when its await returns.
                cancellationTokenSource?.Cancel(); // 请求任务取消
            }
        }

        /// <summary>
        /// Runs on a pool thread and wakes every 500 ms to check the token. A cancel that arrives
        /// during the sleep is thrown just after it. One that lands between that check and the next
        /// loop test ends the loop normally, so no cancelled message is shown.
        /// </summary>
        private void DoWork(CancellationToken token)
        {
            try
            {
                // 示例循环，用于模拟长时间运行的工作和定期检查取消请求
                while (!token.IsCancellationRequested)
                {
                    Thread.Sleep(500); // 假设的工作：等待500毫秒

                    token.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException ex)
            {
                // This clause has to come before the general one; otherwise the cancellation would
                // be wrapped and the click handler would report it as an error, not as a
                // cancellation.
                throw ex;
            }
            catch (Exception ex)
            {
                // 包装并重新抛出异常以在UI层进行处理
                throw new Exception("任务执行失败", ex);
            }
        }




        #region 各种事件处理
        /// <summary>
        /// Empty blocks are ignored. Any failure is logged here and not rethrown, so an exception
        /// never goes back into the downloader's event call.
        /// </summary>
        private void Downloader_OnReceivedListDataHandler(ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                if (arg1.Count > 0)
                {
                    ResolveReceivedArrayData(serialPortSendModel, arg1, arg2, arg3, sRecvCode, serialPortSendModel.SlaveCode);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.抓大放小与应用性能日志);
            }
        }
        #endregion


        #region 公用方法

        /// <summary>
        /// For register i, the address is firstAdd + i. With firstAdd 100 and i 3 it looks for
        /// StartAddress "103" whose FuncCode, read as hex after trimming, equals sRecvCode read as
        /// hex. A bad hex code, an empty block or a cancellation ends the whole block in the outer
        /// catch, which logs it.
        /// </summary>
        public void ResolveReceivedArrayData(ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> ReceivedListData, ushort firstAdd, string str, string sRecvCode, ushort SalveCode)
        {
            try
            {
                VM_UniformModelMVVMModel currentModel = serialPortSendModel.NewCurrentModbusModel.obj as VM_UniformModelMVVMModel;

#pragma warning restore IDE0038 // 使用模式匹配
                if (currentModel != null)
                {
                    // Passes the block's first register, as a decimal string, to the model that
                    // issued this request.
                    currentModel.PropertityChangedAction?.Invoke((ReceivedListData[0]).ToString());
                }

                int count = ReceivedListData.Count;                              // 收到的寄存器个数
                for (int i = 0; i < count; ++i)
                {
                    cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                    int add = firstAdd + i;
                    ushort dataCode = Convert.ToUInt16(sRecvCode, 16);
                    ushort data = (ushort)ReceivedListData[i];
#pragma warning disable IDE0039 // 使用本地函数
                    Predicate<VM_UniformModelMVVMModel> predicate = o => o.StartAddress == add.ToString() && dataCode == Convert.ToUInt16(o.FuncCode.Trim(),16);
#pragma warning restore IDE0039 // 使用本地函数
                    // No definition matches this address, so the register is skipped. This is
                    // normal for the second register of a 32-bit value.
                    var dicsDifferTypeCodeAdds = dicDifferentTypeTotal.FindAll(predicate).ToList();
                    if (dicsDifferTypeCodeAdds == null || dicsDifferTypeCodeAdds.Count == 0)
                    {
                        continue;
                    }

                    else
                    {
                        for (int ccx = 0; ccx < dicsDifferTypeCodeAdds.Count; ccx++)
                        {
                            cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                            var currentModel0 = dicsDifferTypeCodeAdds[ccx];
                            string possibleCardType = "";

#pragma warning disable IDE0019 // 将语句转换为模式
                            // Definitions are skipped when Count or Ratio is not numeric or Type
                            // does not parse as a ReadRegisterType. Enum.TryParse accepts either a
                            // member name or a numeric string.
                            if (currentModel0 == null || !int.TryParse(currentModel0.Count, out int count0)
                                || !Enum.TryParse(currentModel0.Type, out ReadRegisterType ReadRegisterType1)
#pragma warning restore IDE0019 // 将语句转换为模式
                                || !double.TryParse(currentModel0.Ratio, out double Ratio))
                            {
                                continue;
                            }

                            // A custom resolver replaces all built-in decoding and also skips the
                            // DataSource/Signed value mapping below, because that mapping sits
                            // inside the else branch.
                            if (currentModel0.ToResolveAction != null)
                                possibleCardType = currentModel0.ToResolveAction?.Invoke(currentModel0, i, ReceivedListData, add, sRecvCode);
                            else
                            {
                                switch (ReadRegisterType1)
                                {
                                    // 读32位 ,  有符号数
                                    case ReadRegisterType.Read32:
                                        // Two-register types read register i and i+1 together.
                                        // When i is the last register of the block, continue skips
                                        // this definition; with 4 registers, i = 3 is skipped. A
                                        // Count other than 2 leaves the value empty.
                                        if (count0 == 2)
                                        {
                                            if ((i + 1) == ReceivedListData.Count)
                                                continue;
                                            possibleCardType = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(Ratio, data, (ushort)ReceivedListData[i + 1]);
                                        }
                                        break;
                                    // 读无符号32位
                                    case ReadRegisterType.ReadU32:
                                        if (count0 == 2)
                                        {
                                            if ((i + 1) == ReceivedListData.Count)
                                                continue;
                                            possibleCardType = DuiHelperModbusProtocol.GetTwoRegisterValue(Ratio, data, (ushort)ReceivedListData[i + 1]);
                                        }
                                        break;
                                    // 读无符号16位
                                    case ReadRegisterType.ReadU16:
                                        // The 16-bit types still combine two registers when Count
                                        // is 2. Otherwise they scale the single register, and
                                        // Read16 first casts it to short so it is treated as
                                        // signed.
                                        if (count0 == 2)
                                        {
                                            if ((i + 1) == ReceivedListData.Count)
                                                continue;
                                            possibleCardType = DuiHelperModbusProtocol.GetTwoRegisterU16Value(Ratio, data, (ushort)ReceivedListData[i + 1]);
                                        }
                                        else
                                            possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, data);
                                        break;
                                    // 读有符号16位
                                    case ReadRegisterType.Read16:
                                        if (count0 == 2)
                                        {
                                            if ((i + 1) == ReceivedListData.Count)
                                                continue;
                                            possibleCardType = DuiHelperModbusProtocol.GetTwoRegister16Value(Ratio, data, (ushort)ReceivedListData[i + 1]);

                                        }
                                        else
                                            possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, (short)data);
                                        break;
                                    // 读取位
                                    case ReadRegisterType.Readbit:
#pragma warning disable IDE0019 // 将语句转换为模式
                                        // Count is parsed again as the bit width and passed with
                                        // Startbit to pick a field out of this one register.
                                        if (ushort.TryParse(currentModel0.Startbit, out ushort startBit) && int.TryParse(currentModel0.Count, out int byteCount))
#pragma warning restore IDE0019 // 将语句转换为模式
                                        {
                                            possibleCardType = DuiHelperModbusProtocol.ReadValue(byteCount, startBit, (ushort)ReceivedListData[i]).ToString();
                                        }
                                        break;
                                    // Reads Count registers starting at i. Each one gives its high
                                    // byte then its low byte as single-byte characters, with zero
                                    // bytes removed, so 0x4100 adds "A".
                                    case ReadRegisterType.StringNum:
                                        for (int ccc = 0; ccc < count0; ccc++)
                                        {
                                            List<string> a1 = (BitConverter.GetBytes((ushort)ReceivedListData[i + ccc])).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O }))
                                            .ToList();
                                            string a2 = string.Join("", a1);
                                            possibleCardType += a2.Replace("\0", "");
                                        }
                                        break;

                                    // Leaves the value empty; it is still written below, with the
                                    // unit appended if there is one.
                                    case ReadRegisterType.ReadByte:
                                        break;
                                    case ReadRegisterType.ReadStringNum:
                                        // Two registers become four characters, then "-" and the
                                        // third register in decimal. 0x4142, 0x4344, 0x0005 gives
                                        // "ABCD-5". The length test counts from i.
                                        if (ReceivedListData.Count > i + 2)
                                        {
                                            for (int bb = 0; bb < 2; bb++)
                                            {
                                                List<string> a3 = (BitConverter.GetBytes((ushort)ReceivedListData[i + bb])).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O }))
.ToList();
                                                string a4 = string.Join("", a3);
                                                possibleCardType += a4.Replace("\0", "");
                                            }
                                            possibleCardType += $"-{(ushort)ReceivedListData[i + 2]}";
                                        }
                                        break;
                                    // The loop runs once and turns register i into its two bytes
                                    // as decimal numbers, high byte first, joined by "-": 0x0102
                                    // gives "1-2".
                                    case ReadRegisterType.ReadByteByte:
                                        if (ReceivedListData.Count > i)
                                        {
                                            for (int bb = 0; bb < 1; bb++)
                                            {
                                                List<byte> a3 = (BitConverter.GetBytes((ushort)ReceivedListData[i + bb])).Reverse().Select(O => O)
    .ToList();
                                                string a4 = string.Join<byte>("-", a3);
                                                possibleCardType += a4.Replace("\0", "");
                                            }
                                        }
                                        break;
                                    // Decoded like StringNum. For definitions whose Name contains
                                    // "Model", the text is replaced by each byte as two hex
                                    // digits, with a letter from the list below placed before it
                                    // in order. With Count 2, 0x1234 and 0x5678 give
                                    // "S12B34D56T78".
                                    case ReadRegisterType.ReadString:
                                        for (int ccc = 0; ccc < count0; ccc++)
                                        {
                                            List<string> a1 = (BitConverter.GetBytes((ushort)ReceivedListData[i + ccc])).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O }))
                                            .ToList();
                                            string a2 = string.Join("", a1);
                                            possibleCardType += a2.Replace("\0", "");
                                        }

                                        if (currentModel0.Name.Contains("Model"))
                                        {
                                            List<string> dataStrs = Enumerable.Range(0, count0)     // 使用Range生成一个整数序列
            .Select(o => BitConverter.GetBytes((ushort)ReceivedListData[i + o]).Reverse()              // 获取每个短整数对应的字节数组
        .Select(kkkk => kkkk.ToString("X2")))                                 // 将每个字节转为两位十六进制数
            .ToList()                                               // 转为列表
           .SelectMany(o => o).ToList();

                                            var edds = new List<string>() { "S", "B", "D", "T", "P", "U", "M", "" };
                                            string ssc = string.Empty;
                                            for (int ss = 0; ss < dataStrs.Count; ss++)
                                            {
                                                var dd = dataStrs[ss];
                                                ssc = ssc + edds[ss] + dd;
                                            }
                                            possibleCardType = ssc;
                                        }
                                        break;
                                    case ReadRegisterType.ReadH8:
                                        // The four nibble/byte cases call ReadValue with arguments
                                        // in the same order as Readbit (width, then start bit) and
                                        // then scale the result by Ratio: width 8 from bit 8 for
                                        // ReadH8, bit 0 for ReadL8, width 4 from bit 4 or bit 0
                                        // for ReadH4 and ReadL4.
                                        possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, DuiHelperModbusProtocol.ReadValue(8, 8, (ushort)ReceivedListData[i])).ToString();
                                        break;
                                    case ReadRegisterType.ReadL8:
                                        possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, DuiHelperModbusProtocol.ReadValue(8, 0, (ushort)ReceivedListData[i])).ToString();
                                        break;
                                    case ReadRegisterType.ReadH4:
                                        possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, DuiHelperModbusProtocol.ReadValue(4, 4, (ushort)ReceivedListData[i])).ToString();
                                        break;
                                    case ReadRegisterType.ReadL4:
                                        possibleCardType = DuiHelperModbusProtocol.GetUshortRegister(Ratio, DuiHelperModbusProtocol.ReadValue(4, 0, (ushort)ReceivedListData[i])).ToString();
                                        break;
                                }
                                // Maps the decoded value through a lookup table only when both
                                // DataSource and Signed are set. If the localized OK text contains
                                // Chinese, the DataSource table is used; otherwise the Signed
                                // table. Colons become spaces before the lookup, and an empty
                                // result keeps the decoded value.
                                if (currentModel0.Name != null && !string.IsNullOrEmpty(currentModel0.DataSource) && !string.IsNullOrEmpty(currentModel0.Signed))
                                {
#pragma warning disable IDE0019 // 将语句转换为模式
                                    if (DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.Ok)))
#pragma warning restore IDE0019 // 将语句转换为模式
                                    {
                                        var lndd = currentModel0.DataSource.Replace(':', ' ').Trim();
                                        var enValue = ControlCmdData.GetDataSource(possibleCardType, lndd);
                                        if (!string.IsNullOrEmpty(enValue))
                                        {
                                            possibleCardType = enValue;
                                        }
                                    }
                                    else
                                    {
                                        var lndd = currentModel0.Signed.Replace(':', ' ').Trim();
                                        var cnValue = ControlCmdData.GetDataSource(possibleCardType, lndd);
                                        if (!string.IsNullOrEmpty(cnValue))
                                        {
                                            possibleCardType = cnValue;
                                        }
                                    }
                                }
                            }

                            // Any failure here, including a cancellation thrown by the next line,
                            // is swallowed. The loop then moves on to the next definition, where
                            // the next check stops the block.
                            try
                            {
                                cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                                UniformModelModel datamodel_temp = currentModel0.DataModel as UniformModelModel;
                                // The unit is appended after one space, so 12 with unit "A"
                                // becomes "12 A". Value and ValueTitle both receive this text,
                                // unit included.
                                if (currentModel0.Unit != null && !string.IsNullOrEmpty(currentModel0.Unit))
                                    possibleCardType = possibleCardType + " " + currentModel0.Unit.Trim();
                                datamodel_temp.Value = possibleCardType;
                                datamodel_temp.ValueTitle = possibleCardType;

                                // The title lookup compares configs against the final Value, unit
                                // included. The first config whose value matches replaces
                                // ValueTitle.
                                var w = dataSourceConfigs.Where(o => o.DataSourceName == datamodel_temp.DataSource).ToList();
                                if (w?.Count > 0)
                                {
#pragma warning disable IDE0019 // 将语句转换为模式
                                    var ccx21 = w.FirstOrDefault(o => o.Value == datamodel_temp.Value);
#pragma warning restore IDE0019 // 将语句转换为模式
                                    if (ccx21 != null)
                                    {
                                        datamodel_temp.ValueTitle = ccx21.Title;
                                    }
                                }

#pragma warning disable IDE0019 // 将语句转换为模式
                                var z = serialPortSendModel.NewCurrentModbusModel.obj as VM_UniformModelMVVMModel;
#pragma warning restore IDE0019 // 将语句转换为模式
                                // Only the definition that issued this request gets
                                // ReturnReadValue. The other definitions sharing the block update
                                // only Value and ValueTitle.
                                if (z != null && z.Equals(currentModel0))
                                {
                                    datamodel_temp.ReturnReadValue = possibleCardType;
                                }
                            }
                            catch (Exception)
                            {

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.抓大放小与应用性能日志);
            }

        }
        #endregion
        /// <summary>
        /// Disposes the component container when one exists, then lets the base class release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        #endregion


        /// <summary>
        /// Builds a one-column table. The top row, about 18%, holds the button panel and the bottom
        /// row holds the text box; the whole control is 611 by 462. Of the two buttons, only
        /// Start/Stop gets a Click handler here.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            richTextBox1 = new RichTextBox();
            panel1 = new Panel();
            startStopButton = new Button();
            btn_CreateBinFile = new Button();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(richTextBox1, 0, 1);
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 18.18182F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 81.81818F));
            tableLayoutPanel1.Size = new Size(611, 462);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // richTextBox1
            // 
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.Location = new Point(3, 87);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.Size = new Size(605, 372);
            richTextBox1.TabIndex = 0;
            richTextBox1.Text = "";
            // 
            // panel1
            // 
            panel1.Controls.Add(startStopButton);
            panel1.Controls.Add(btn_CreateBinFile);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(605, 78);
            panel1.TabIndex = 1;
            // 
            // startStopButton
            // 
            startStopButton.Location = new Point(489, 17);
            startStopButton.Name = "startStopButton";
            startStopButton.Size = new Size(100, 38);
            startStopButton.TabIndex = 1;
            startStopButton.Text = "开始";
            startStopButton.UseVisualStyleBackColor = true;
            startStopButton.Click += StartStopButton_Click;
            // 
            // btn_CreateBinFile
            // 
            btn_CreateBinFile.Location = new Point(370, 17);
            btn_CreateBinFile.Name = "btn_CreateBinFile";
            btn_CreateBinFile.Size = new Size(100, 38);
            btn_CreateBinFile.TabIndex = 0;
            btn_CreateBinFile.Text = "生成Bin文件";
            btn_CreateBinFile.UseVisualStyleBackColor = true;
            // 
            // UC_SafetyDetect
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Name = "UC_SafetyDetect";
            Size = new Size(611, 462);
            tableLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }

}
