/*
 * Runs a batch of upgrade steps loaded from an .xlsx sheet and handles the buttons and check boxes
 * that drive it. Importing a sheet fills modelSettingSource, checks each row's semicolon lists,
 * rewrites the register labels and, the first time only, starts a background read of the initial
 * system information. The start button's text doubles as the run state. Start launches a repeating
 * send loop and awaits SetSysSoftVerSec, then writes the log through ExportFile and cancels the
 * loop. Stop only cancels the shared cancellationTokenSourceMain. Result rows collect in
 * StringBuilderOutput under the header OutPutDataHeader built at import, while the rich text box
 * and the group box title show progress.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using ShineBus.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ShineBus.Model;
using System.Threading;
using System.Drawing;
using Renrano.Shinebus.UI.AutoCal;


namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// U盘自动升级
    /// </summary>
    public partial class UCDiskAutoUpdate : BaseUI
    {
        /// <summary>
        /// Toggles a run by the button's text: "开始" starts the whole batch and "停止" requests
        /// cancellation of the running one.
        /// </summary>
        private async void BtnStartProcess_Click(object sender, EventArgs e)
        {
            try
            {
                // The Logs folder and its AutoUpdateVerSecDirectory subfolder under the desktop
                // path are created before any run or stop.
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs")))
                { Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs")); }
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory")))
                { Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory")); }

                // An empty port name from the workbench control means no workbench link, so
                // nothing starts or stops until it is connected.
                if (string.IsNullOrEmpty(uC_485_Workplace.getcomboBoxPort()))
                {
                    ShinebusHelpWin.ShowMessage("请先连接工装板");
                    return;
                }
                // The output buffer is reset before the button text chooses between start and
                // stop.
                StringBuilderOutput.Clear();

                if (button1.Text == "开始")
                {

                    // Actual results are blanked so that the success and failure counts printed at
                    // the end cover only this run.
                    foreach (var item in modelSettingSource)
                    { item.MeaasgeResultActual = string.Empty; }
                    SelDatatable.ResetBindings();

                    if (modelSettingSource.Count > 0)
                    {
                        // The button text switches to "停止" before any work begins, so a second
                        // click while the batch runs goes to the stop branch.
                        button1.Text = "停止";
                        UCAutoUpdate.startToLog = true;
                        richTextBox1.Clear();
                        DICData.Clear();
                        sendProgressStatus = "";
                        send3118Status = "";
                        sendPcanStatus = "";
                        // The header goes in first so that each result row appended later lines up
                        // under its column labels.
                        StringBuilderOutput.AppendLine(OutPutDataHeader);
                        List<string> listResult = new List<string>();
                        // A new token source is made for each run; the stop branch and the end of
                        // this branch both cancel this same instance.
                        cancellationTokenSourceMain = new CancellationTokenSource();
                        var tok = cancellationTokenSourceMain.Token;

                        // The async lambda makes StartNew return a Task<Task>, which is not
                        // awaited, so this loop runs alongside the batch. Every 10 s it sends the
                        // initial messages unless IsOpenStartReadMessage is set. A cancel throws
                        // from ThrowIfCancellationRequested or from Task.Delay, and the catch ends
                        // the loop.
                        var t = Task<Task>.Factory.StartNew(async () =>
                        {
                            try
                            {
                                while (true)
                                {
                                    cancellationTokenSourceMain.Token.ThrowIfCancellationRequested(); // 检查取消请求
                                    if (!IsOpenStartReadMessage)
                                    {
                                       await SendAllMessageInitialInitial();
                                    }
                                    await Task.Delay(10000, cancellationTokenSourceMain.Token); // 使用 Task.Delay 并传递取消令牌
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine($"读取线程被取消");
                            }
                            
                        });

                        // The upgrade sequence runs on the thread pool; this handler resumes only
                        // after SetSysSoftVerSec returns, whether the batch ended normally or was
                        // stopped.
                        await Task.Run(async () => {
                            await SetSysSoftVerSec();


                        });
                        RichboxOutputStrings("流程已经结束!");
                        groupBox1.Text = "输出信息:";
                        UCAutoUpdate.startToLog = false;
                        button1.Text = "开始";
                        await ExportFile(false);
                        // Only rows whose actual result is exactly "success" or "false" are
                        // counted. For example, with 5 rows of which 3 are "success", 1 is "false"
                        // and 1 is empty, the line reports total 5, success 3 and failure 1.
                        RichboxOutputStrings($"当前流程结束,总次数{modelSettingSource.Count}，成功次数{modelSettingSource.FindAll(o => o.MeaasgeResultActual == "success").Count}，失败次数{modelSettingSource.FindAll(o => o.MeaasgeResultActual == "false").Count}");

                            // Cancelling here ends the send loop started above, which otherwise
                            // repeats every 10 s after the batch is over.
                            cancellationTokenSourceMain.Cancel();
                            cancellationTokenSourceMain.Dispose();

                    }
                    else
                    { ShinebusHelpWin.ShowMessage("请先上传XLSX文件!"); }
                }
                else if (button1.Text == "停止")
                {

                    // Stop only signals the token; the start path still awaiting the batch then
                    // restores the button, exports and prints the summary.
                    cancellationTokenSourceMain.Cancel();

                }


            }
            catch (Exception ep)
            {
                // Any exception in either branch resets the run state, closes communication, logs
                // the error and exports whatever output has been gathered.
                UCAutoUpdate.startToLog = false;
                button1.Text = "开始";
                ShinebusHelperMainUI.CloseCommunication();
                DuiHelperLog.WriteErrorLog(ep);
                RichboxOutputStrings("已停止,流程失败");
                await ExportFile(false);
                RichboxOutputStrings("导出文件成功!");
                cancellationTokenSourceMain.Dispose();
            }

        }



        /// <summary>
        /// Appends one CSV row for the current step to StringBuilderOutput.
        /// </summary>
        private void writeErrorStrings(List<string> listBf)
        {
            // These nine model fields fill the first nine header columns, from "序号" to "升级预测结果".
            var sourceStr = $"{autoUpdateModelCurrent.Index}," +
                            $"{autoUpdateModelCurrent.RegisterAddress}," +
                            $"{autoUpdateModelCurrent.Device}," +
                            $"{autoUpdateModelCurrent.FlagUpdate}," +
                            $"{autoUpdateModelCurrent.Meaasge1}," +
                            $"{autoUpdateModelCurrent.VersionFirst}," +
                            $"{autoUpdateModelCurrent.VersionSec}," +
                            $"{autoUpdateModelCurrent.PMCout}," +
                            $"{autoUpdateModelCurrent.MeaasgeResult}";

            // The actual result is followed by an empty entry under the "升级时长" column, then the
            // Remark of three named entries looked up by Name in keyValuePairs[0].
            var liststr = new List<string>() { sourceStr,
                autoUpdateModelCurrent.MeaasgeResultActual,
                "",
                keyValuePairs[0].FirstOrDefault(o=>o.Name=="INV状态").Remark,
                keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器故障码").Remark,
                keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器告警码").Remark
            };
            // Only the number of entries in listBf is used: each one adds a "|" column, and the
            // entries themselves are not written.
            for (int i = 0; i < listBf.Count; i++)
            {
                string mychar = string.Empty;
                mychar = "|";
                liststr.Add(mychar);
            }
            var strOut = string.Join(",", liststr);
            StringBuilderOutput.AppendLine(strOut);
        }

        /// <summary>
        /// Polls the rich text box once a second until it contains "已停止", the text the start
        /// handler's failure path writes, or until the token is cancelled.
        /// </summary>
        private async Task WaitBtnClickedStopProcess(CancellationToken cancellationToken)
        {

            try
            {
                bool con = false;
                while (true)
                {
                    if (cancellationToken.IsCancellationRequested)
                        cancellationToken.ThrowIfCancellationRequested();
                    // The text box is read through HelperWin.UpdateUI, and con is set inside that
                    // callback before it is tested below.
                    HelperWin.UpdateUI(this, () =>
                    {
                        if (richTextBox1.Text.Contains("已停止"))
                        {
                            con = true;
                        }
                    });
                    if (con)
                    { break; }


                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// While either the BM or the PM model dictionary holds entries, the connection mode cannot
        /// change in this session; otherwise IsConnectINV is the inverse of the checkbox.
        /// </summary>
        private void checkBoxIsConnectBattery_CheckedChanged(object sender, EventArgs e)
        {
            if (UCAutoUpdate.keyValuePairsDictionary_BMModel.Count > 0 ||
                UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count > 0)
            {
                ShinebusHelpWin.ShowMessage("如需变更直连电池或逆变器,请重启Shinebus后连接COM");
                return;
            }
            CommonHelper.IsConnectINV = !(checkBoxIsConnectBattery.Checked);
        }
        private void BtnInputFile_Click(object sender, EventArgs e)
        {
            // The header is cleared before the dialog opens, so an import that fails leaves no
            // header from an earlier sheet. If the dialog is cancelled, FileName is empty and
            // fails the .xlsx check.
            OutPutDataHeader = string.Empty;
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.ShowDialog();
            string TranslatePath = openDialog.FileName;
            IsInputXlsxFileSuccessful(TranslatePath);
        }

        private void IsInputXlsxFileSuccessful(string TranslatePath)
        {
            try
            {
                // needSelectPCAN is set again below only if some row's FlagUpdate contains
                // "store".
                needSelectPCAN = false;
                if (TranslatePath.EndsWith(".xlsx") == false)
                {
                    ShinebusHelpWin.ShowMessage("请上传.xlsx文件");
                    return;
                }
                (List<DataTable> dt, string filePath) = ExcelHelper.ReadFromExcelSanmeColumnName(TranslatePath, new List<int>() { 0 });
                // An empty list of tables is reported to the user as a file that could not be
                // opened.
                if (dt.Count == 0)
                {
                    ShinebusHelpWin.ShowMessage("打开.xlsx文件有误,请先关闭/检查.xlsx文件!");
                    return;
                }
                if (dt != null && dt.Count > 0)
                {

                    // Columns of the first table are renamed by position to the model's property
                    // names, so sheet column i fills property i. A sheet with fewer columns than
                    // properties throws and is reported as a failed import.
                    var nameList = typeof(DiskAutoUpdateModel).GetAllProperties().Select(o => o.Name ?? "").ToList();
                    for (int i = 0; i < nameList.Count; i++)
                    {
                        dt[0].Columns[i].ColumnName = nameList[i];

                    }
                    // nameList is reused here as the labels of the exported CSV header, joined
                    // below into OutPutDataHeader.
                    nameList = new List<string>
                                 { "序号","需连通的U盘对应的工装板寄存器","U盘所连接设备","U盘中的升级字符"
                    ,"升级芯片","软件代号","版本号","簇信息"
                    ,"升级预测结果","升级实际结果","升级时长"
                                    ,"INV状态","逆变器故障码","逆变器告警码","升级前后版本"
                                 ,"PM1 状态机","PM1 故障码-3167","PM1 告警码-3168","PM1 故障子码-3187H4"
                    ,"PM1 告警子码-3187L4","PM1 BM并联数-3198","PM1 充电功率-3180（2）","PM1 放电功率-3178（2）","PM1 BUS1电压-3169","PM1 BUS2电压-3216"
                                 ,"PM2 状态机","PM2 故障码-3167","PM2 告警码-3168","PM2 故障子码-3187H4"
                    ,"PM2 告警子码-3187L4","PM2 BM并联数-3198","PM2 充电功率-3180（2）","PM2 放电功率-3178（2）","PM2 BUS1电压-3169","PM2 BUS2电压-3216"
                                 ,"INV到ShineBus的485报文","INV到PM1的485（或CAN）报文","主簇BM末端的CAN报文","INV到PM2的485（或CAN）报文"
                    ,"从簇BM末端的CAN报文","工装板(485)"};

                    modelSettingSource.Clear();

                    // Rows with an empty Index are dropped.
                    var listsource = dt[0].DataTableToList<DiskAutoUpdateModel>().Where(o => !string.IsNullOrEmpty(o.Index));
                    if (listsource != null && listsource.Count() > 0)
                    {
                        modelSettingSource.AddRange(listsource);
                        int storeCount = listsource.Where(o => o.FlagUpdate.Contains("store")).Count();
                        if (storeCount != 0)
                            needSelectPCAN = true;
                        SelDatatable.ResetBindings();
                        RichboxOutputStrings("导入配置文件成功!");
                    }
                    OutPutDataHeader = string.Join(",", nameList);
                    // Each row's semicolon lists are split, and the register addresses are parsed
                    // as hex. For example, "0x1A;0x20" gives 26 and 32, and an entry that is not
                    // hex throws into the import-failure catch.
                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        var item = modelSettingSource[i];
                        datastr = string.Empty;
                        var regList = item.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
                        var testtList = item.FlagUpdate.Split(';').ToList();
                        var frist = item.VersionFirst.Split(';').ToList();
                        var sec = item.VersionSec.Split(';').ToList();
                        var thr = item.Register.Split(';').ToList();
                        // VersionFirst and VersionSec must both have as many entries as Register;
                        // one mismatched row clears the entire import.
                        if (!(frist.Count == frist.Count && frist.Count == thr.Count && sec.Count == thr.Count))
                        {
                            modelSettingSource.Clear();
                            SelDatatable.ResetBindings();
                            ShinebusHelpWin.ShowMessage("请检查文件中填入版本数里!");
                            return;
                        }
                    }

                    // Renaming runs only after every row has passed validation.
                    Rename();
                    // isInitial is set before the task starts, so the initial system read is
                    // launched once per control even when several sheets are imported. It runs
                    // under the timeoutisInitial limit.
                    if (!isInitial)
                    {
                        //读初始化系统信息

                        isInitial = true;
                        Task.Run(() =>
                        {
                            var cts = TaskUtils.ExecuteWithTimeout(LongRunningReadInitialSystemInfoOperationAsync, timeoutisInitial);

                        });
                    }


                }
                else
                {
                    RichboxOutputStrings("导入配置文件失败!");
                }
            }
            catch (Exception e)
            { RichboxOutputStrings("导入配置文件失败!"); DuiHelpers.DuiHelperLog.WriteErrorLog(e); }


        }
        /// <summary>
        /// Waits, checking every second, until the BM dictionary has entries and a current step is
        /// set, then waits 60 s more before printing the initial version information.
        /// </summary>
        private async Task LongRunningReadInitialSystemInfoOperationAsync(CancellationToken cancellationToken)
        {
            try
            {
                while (UCAutoUpdate.keyValuePairsDictionary_BMModel.Count <= 0 || autoUpdateModelCurrent == null)
                {
                    await Task.Delay(1000);

                }
                await Task.Delay(60000);//读取1分钟
                Debug.WriteLine("首次已发送全部报文");
                RichBoxGetAllPMBMINVInformation("初始化版本信息", autoUpdateModelCurrent);

            }
            catch (Exception ex)
            {
                Debug.WriteLine("无法获取BM信息");
            }

        }
        /// <summary>
        /// 重命名
        /// </summary>
        private void Rename()
        {
            // Meaasge1 keeps the sheet's original Register text for display and export, and
            // Register is then rewritten to the new labels. For example, "PM_DSP;INV_M0" becomes
            // "CM_BCU;PCS_DSP2".
            for (int i = 0; i < modelSettingSource.Count; i++)
            {
                var item = modelSettingSource[i];
                item.Meaasge1 = item.Register;
                item.Register = item.Register.Replace("PM_DSP", "CM_BCU");
                item.Register = item.Register.Replace("PM_M3", "CM_M3");
                item.Register = item.Register.Replace("INV_M3", "PCS_M3");
                item.Register = item.Register.Replace("INV_DSP", "PCS_DSP");
                item.Register = item.Register.Replace("INV_M0", "PCS_DSP2");
                item.Register = item.Register.Replace("INV_AFCI", "PCS_AFCI");
                // This replacement runs last, so it also applies to any text produced by the
                // earlier ones.
                item.Register = item.Register.Replace("PCS_CPLD", "INV_CPLD");
            }


        }

        private void BtnGetVersionInformation_Click(object sender, EventArgs e)
        {
            // Versions are printed only when a sheet is loaded and a step is current.
            if (modelSettingSource != null && modelSettingSource.Count > 0)
            {
                if (autoUpdateModelCurrent != null)
                    RichBoxGetAllPMBMINVInformation("当前信息", autoUpdateModelCurrent);
            }
        }


        private void BtnSendCloseBatteryCANPack_Click(object sender, EventArgs e)
        {
            if (autoUpdateModelCurrent != null)
            {
                // PMCout must parse as an integer. Case 1 writes the frame to PM1 and the write
                // after the switch sends it to PM1 again. Case 2 adds one PM2 write. Case 3 and
                // any other value send only the final PM1 write.
                var PMCout = int.Parse(autoUpdateModelCurrent.PMCout);
                switch (PMCout)
                {

                    case 1:
                        {
                            // Each write happens only if that channel reports a connection, and
                            // each is echoed to the text box.
                            if (uC_PCan_PM1.ShowConnect())
                            {
                                uC_PCan_PM1.WriteFrame(new byte[8] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));//放电

                                RichboxOutputStrings("下发1A90FFF3");


                            }
                            break;
                        }
                    case 2:
                        {
                            if (uC_PCan_PM1.ShowConnect())
                            {
                                uC_PCan_PM1.WriteFrame(new byte[8] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));//放电

                                RichboxOutputStrings("下发1A90FFF3");


                            }
                            if (uC_PCan_PM2.ShowConnect())
                            {
                                uC_PCan_PM2.WriteFrame(new byte[8] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));//放电

                                RichboxOutputStrings("下发1A90FFF3");


                            }
                            break;
                        }
                    case 3:

                        break;
                }

                if (uC_PCan_PM1.ShowConnect())
                {
                    uC_PCan_PM1.WriteFrame(new byte[8] { 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00 }, Convert.ToUInt32("1A90FFF3", 16));//放电

                    RichboxOutputStrings("下发1A90FFF3");


                }
            }
        }

        /// <summary>
        /// The returned value is whatever ExportAutoOutput gives for the IsInterupt flag.
        /// </summary>
        private async Task<bool> ExportFile(bool IsInterupt = false)
        {

            bool result = false;
            StringBuilder sb = new StringBuilder();
            HelperWin.UpdateUI(this, () =>
            {



            });
            await Task.Run(async () =>
            {

            });
            return await ExportAutoOutput(IsInterupt);
        }
        /// <summary>
        /// i is zero-based and is shown plus one, so i = 2 prints "当前升级序号:3". Every step after the
        /// first gets a blank line before the separator.
        /// </summary>
        private void ShowBeginStrings(int i)
        {

            if (i != 0)
            {
                RichboxOutputStringsStringEmpty("");
                RichboxOutputStringsStringEmpty("****************************************************************");
                RichboxOutputStrings($"当前升级序号:{i + 1},升级芯片:{modelSettingSource[i].Meaasge1}");
            }
            else
            {
                RichboxOutputStringsStringEmpty("****************************************************************");
                RichboxOutputStrings($"当前升级序号:{i + 1},升级芯片:{modelSettingSource[i].Meaasge1}");
            }
        }

        /// <summary>
        /// Appends text in blue on the UI thread; passing fa as true suppresses the output.
        /// </summary>
        public void RichboxOutputStringsStringEmpty(string str, bool fa = false)
        {
            if (!fa)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    // The Font assignment also sets this control's Font before the same font is
                    // passed to the append.
                    richTextBox1.AppendTextColorFont(str,
                    Color.Blue,
                    Font = new Font("微软雅黑", 9f), true);
                });
            }
        }

        private async void BtnExportLogFile_Click(object sender, EventArgs e)
        {
            // The success message appears only when the export reports true.
            var result = await ExportFile(false);
            if(result)
            ShinebusHelpWin.ShowMessage("导出成功!");
        }

        private void Btn清空数据_Click(object sender, EventArgs e)
        {
            richTextBox1.Clear();
        }

        private void Btn队列数据_Click(object sender, EventArgs e)
        {
            // Shows the count of the serial port registered under the "MainForm" key; that key
            // must be present in the dictionary.
            RichboxOutputStrings($"队列中的数量:{ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort["MainForm"].getCount()}");
        }

        private void BtnDownloadxlsx_Click(object sender, EventArgs e)
        {
            var exPath = System.IO.Path.Combine(Service.ProgramDir, "Config", "UCDiskAutoUpdate.xlsx");
            // A timestamp down to the millisecond in the copy's name keeps repeated downloads of
            // the template from colliding.
            File.Copy(exPath, Path.Combine(Service.ProgramDesktop, "U盘模板" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));

        }

        private void Btn超时错误次数_Click(object sender, EventArgs e)
        {
            RichboxOutputStrings($"查看超时错误次数:{count_ReceivedError}");
        }

        /// <summary>
        /// Like the text box helper, setting fa to true skips the update.
        /// </summary>
        public void ReadstringsGroupbox(string str, bool fa = false)
        {
            if (!fa)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    groupBox1.Text = "输出信息:" + str;
                });
            }
        }

        /// <summary>
        /// Progress messages are handled only while a run is active. Step messages go to the text
        /// box, and flash upload progress goes to the group box title. The 100% message is kept in
        /// datastr, so later progress-query messages are shown after it.
        /// </summary>
        private void ShowRecordStatus(string arg1, bool arg2)
        {
            if (button1.Text == "停止")
            {
                if (arg1.Contains("操作步骤"))
                {
                    RichboxOutputStrings(arg1);
                }
                else
                {
                    if (arg1.Contains("flash上传进度"))
                    {
                        groupBox1.Text = "输出信息:" + arg1;
                        if (arg1.Contains("100%"))
                        {
                            datastr = arg1;
                        }
                    }
                    if (arg1.Contains("进度查询")) groupBox1.Text = "输出信息:" + datastr + arg1;
                }

            }
        }

        private void checkBox_Custom_CheckedChanged(object sender, EventArgs e)
        {
            // IsCustom mirrors the checkbox on every change.
            IsCustom = checkBox_Custom.Checked;
        }

        private void button2_Click(object sender, EventArgs e)
        {

        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // Runs the upgrade success check on the current step and listDic when the toolbar
            // button is clicked.
            IsInUpgradeSuccessful(autoUpdateModelCurrent, listDic);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
