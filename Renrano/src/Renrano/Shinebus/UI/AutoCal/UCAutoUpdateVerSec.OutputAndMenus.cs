/*
 * Handles log output and the toolbar and context-menu actions of the version-run control. Log text
 * is timestamped and written to a channel. A single background reader drains the channel, colours
 * each line into the rich text box and passes it to the flash logger. The other handlers import
 * the register model list and the upgrade template, then write version registers through
 * downloader. They also save screenshots, copy the template to the desktop, collapse panels,
 * choose the log directory, start the camera and OCR helper, and add hyperlinks to a desktop copy
 * of the translation workbook. They share the channel, the processing flag, the selected
 * directories and isOCr.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ScottPlot;
using System.Threading.Channels;
using System.Data;
using Color = System.Drawing.Color;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus.Common;
using ShineBus.Model;
using Renrano.Component.Cls;
using Newtonsoft.Json;
using static Renrano.Shinebus.UI.EEPROMAnalysis.UC_EepromAnalysis;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Component;
using Renrano.FlashLoggerHelper;
using Renrano.Component.UC;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;
using System.Diagnostics.CodeAnalysis;
using static ShineBus.Common.ShinebusHelpWin;
using ScottPlot.WinForms;

namespace Renrano.Shinebus.UI.AutoCal;

public partial class UCAutoUpdateVerSec : BaseUI
{
    /// <summary>
    /// Passes false to the base whatever stopflag holds, then cancels the main read token. The null
    /// check covers the case where no main read has been started.
    /// </summary>
    public override void SetStop(bool stopflag)
    {
        base.SetStop(false); //按stop键停止通讯, skiplaouter初始值0,单步:1,连续:3

        if (cancellationTokenSourceMainRead != null && !cancellationTokenSourceMainRead.IsCancellationRequested)
        {
            cancellationTokenSourceMainRead.Cancel();// 取消当前正在执行的异步操作
        }
    }
    #region 刷写日志
    /// <summary>
    /// When fa is true nothing happens. StartAndStopActionStrings receives the bare text. Only
    /// while FlashLogger.IsWriting does the timestamped form, "[yyyy-MM-dd HH:mm:ss]" plus two
    /// spaces and the text, reach the channel, which means it also reaches the rich text box.
    /// </summary>
    public async void RichboxOutputStrings(string str, bool fa = false)
    {
        if (!fa)
        {
            string outputval = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str;
            StartAndStopActionStrings?.Invoke(str);
            if (FlashLogger.IsWriting)
            {
                await channel.Writer.WriteAsync(outputval);
                ProcessQueue();
            }
        }
    }
    /// <summary>
    /// Same as RichboxOutputStrings without the fa switch. The hyperlink reader uses it to report
    /// progress.
    /// </summary>
    public async void RichboxOutputStringNew(string str)
    {
        string outputval = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str;
        StartAndStopActionStrings?.Invoke(str);
        if (FlashLogger.IsWriting)
        {
            await channel.Writer.WriteAsync(outputval);
            ProcessQueue();
        }
    }
    /// <summary>
    /// The processing flag is set here and never cleared, so only one reader loop is started for
    /// the control's lifetime. Later calls just rely on that loop picking up the new entry.
    /// </summary>
    private void ProcessQueue()
    {
        if (!this.processing)
        {
            this.processing = true;
            _ = Task.Run(async () =>
            {
                // WaitToReadAsync returns false only after the writer is completed and the channel
                // is empty, so until then the loop keeps waiting for entries.
                while (await this.channel.Reader.WaitToReadAsync())
                {
                    if (this.channel.Reader.TryRead(out var data))
                    {//里面是读取
                        DisplayData(data);
                        // Each entry is shown first and then written to the file log, in channel
                        // order.
                        this.flashLoggerExtension.Info(data);
                    }
                }
            });
        }
    }
    /// <summary>
    /// Runs on the reader's pool thread, so the box is only touched inside HelperWin.UpdateUI. Text
    /// is split on "\n" and empty pieces are skipped, so "a\n\nb" adds two lines. "\r" is removed
    /// from each line, so CRLF text leaves no stray characters.
    /// </summary>
    private void DisplayData(string data)
    {
        string[] lines = data.Split(["\n"], StringSplitOptions.None);
        List<string> batchedLines = new List<string>(lines);

        // 更新界面
        HelperWin.UpdateUI(this, () =>
        {
            foreach (var line in lines)
            {

                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                Color color = System.Drawing.Color.FromArgb(255, 255, 255); ;
                // Green is tested first. A line such as "状态机 false" therefore stays green even
                // though it also matches a red marker.
                if ((line.Contains("状态机") || line.Equals("升级前:") || line.Equals("升级后:")) || line.Contains("当前总BM数量"))
                {
                    color = Color.Green;
                }

                else if (line.Contains("false") || line.Contains("False") || line.Contains("END前工步索引") || line.Contains("0前工步索引") || line.Contains("false") || line.Contains("取消")|| line.Contains("故障码-") || line.Contains("告警码-") || line.Contains("故障子码-")|| line.Contains("故障码主码-")|| line.Contains("告警子码-")|| line.Contains("告警码主码-"))
                {
                    color = Color.Red;
                }
                else
                {
                    color = Color.Blue;
                }
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(line.Replace("\r", ""));
                UIRichTextBox_CustomPanel.SetTextColor(color);
                // The caret is moved to the end and scrolled into view before the text is added,
                // so the box follows the newest line.
                UIRichTextBox.SelectionStart = UIRichTextBox.TextLength;
                // 设置文本起始位置
                UIRichTextBox.SelectionLength = 0;
                // 设置文本长度
                UIRichTextBox.SelectionColor = color;
                UIRichTextBox.SelectionColor = UIRichTextBox.ForeColor;
                UIRichTextBox.ScrollToCaret();

                // AppendTextColorFont adds the line itself in the chosen colour.
                UIRichTextBox.AppendTextColorFont(line.Replace("\r", ""), color);
                stringBuilder.Clear();
            }
        });
    }
    #endregion
    #region 界面展示
    /// <summary>
    /// Works in two phases. First the register models are reloaded from every sheet of
    /// Config/AutoUpdateVerSecDirectory/AutoUpdateModellist.xlsx. Then the desktop template is
    /// loaded, the serial port is opened, and each template row's version values are written to the
    /// matching registers.
    /// </summary>
    private void GetStatusToolStripButton2_Click(object? sender, EventArgs e)
    {
        vM_UniformModelMVVMModels.Clear();
        var excelpath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory") + "\\AutoUpdateModellist.xlsx";
        var tbPointskey = ExcelHelper.ReadFromExcelMultipleSheetWithName(excelpath, null);

        // Turns each character of a version string into a short through GetASCIIToInt, for
        // registers whose type is String.
        Func<string, List<short>> fuV = (v) =>
        {
            return DuiHelperModbusProtocol.GetASCIIToInt([.. v.Select(o => o)]);
        };
        foreach (var item in tbPointskey)
        {
            // Each row is tagged with its sheet name, and an empty Ratio becomes "1".
            var lstmax = item.Item2.DataTableToList<VM_UniformModelMVVMModel>().ToList();
            lstmax.ForEach(o =>
            {
                o.SecGroupName = item.Item2.TableName;
                if (string.IsNullOrEmpty(o.Ratio))
                {
                    o.Ratio = "1";
                }
            });
            vM_UniformModelMVVMModels.AddRange(lstmax);
            // Rows from sheets whose name contains "电池(多簇)" are added a second time as clones with
            // ColCount "2", so such a sheet of 5 rows contributes 10 models.
            if (item.Item2.TableName.Contains("电池(多簇)"))
            {
                foreach (var itt in lstmax)
                {
                    var o1 = itt.JClone();
                    o1.ColCount = "2";
                    vM_UniformModelMVVMModels.Add(o1);
                }
            }
        }
        try
        {
            var dts = ExcelHelper.ReadFromExcelSanmeColumnName(Path.Combine(Service.ProgramDesktop, "Shinebus电池升级模板temp.xlsx"), new List<int> { 0 });
            // An empty result means the workbook could not be read. The user is told and nothing
            // else changes.
            if (dts.Item1.Count == 0)
            {
                ShinebusHelpWin.ShowMessage("打开.xlsx文件有误,请先关闭/检查.xlsx文件!");
                return;
            }
            if (dts.Item1 != null && dts.Item1.Count > 0)
            {

                var listColumnName = typeof(AutoUpdateModel).GetAllProperties().Select(o => o.Name ?? "").ToList();
                // Columns are renamed by position to AutoUpdateModel's property names, so the
                // template's column order must follow the property order. A template with fewer
                // columns than properties throws here, and the catch below logs it.
                for (int i = 0; i < listColumnName.Count; i++)
                {
                    dts.Item1[0].Columns[i].ColumnName = listColumnName[i];
                }
                // The source is cleared before loading, so a template with no row that has an
                // Index leaves it empty.
                modelSettingSource.Clear();
                var lstmax = dts.Item1[0].DataTableToList<AutoUpdateModel>().Where(o => !string.IsNullOrEmpty(o.Index)).ToList();
                if (lstmax!=null&&lstmax.Count>0)
                {
                    modelSettingSource.AddRange(lstmax);
                    SelDatatable.ResetBindings();
                    RichboxOutputStrings("导入配置文件成功!");
                }

                // The port named by downloader.SerialHelpeName is opened first if it is closed,
                // because every register write below goes through it.
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                foreach (var item in modelSettingSource)
                {
                    // Uses the first model whose Name contains the row's Register and "版本号".
                    // String registers get VersionSec as ASCII codes. Other registers get it
                    // parsed as one short, and a non-numeric value throws, which ends the loop
                    // through the catch.
                    var lvv = vM_UniformModelMVVMModels.FirstOrDefault(o => o.Name.Contains(item.Register) && o.Name.Contains("版本号"));
                    if (lvv != null)
                    {
                        if (lvv.Type.Contains("String"))
                        {
                            var fuV1 = fuV(item.VersionSec);
                            downloader.SettingArrayRegister(int.Parse(CommonHelper.Address), ushort.Parse(lvv.StartAddress), fuV1);
                        }
                        else
                        {
                            downloader.SettingArrayRegister(int.Parse(CommonHelper.Address), ushort.Parse(lvv.StartAddress), [short.Parse(item.VersionSec)]);
                        }

                    }
                    // The "代号" register is written from VersionFirst only when its type is String.
                    var lv = vM_UniformModelMVVMModels.FirstOrDefault(o => o.Name.Contains(item.Register) && o.Name.Contains("代号"));
                    if (lv != null)
                    {
                        if (lv.Type.Contains("String"))
                        {
                            var fuV1 = fuV(item.VersionFirst);
                            downloader.SettingArrayRegister(int.Parse(CommonHelper.Address), ushort.Parse(lv.StartAddress), fuV1);
                        }
                    }
                }
            }
            else
            {
                RichboxOutputStrings("导入配置文件失败!");
            }
        }
        catch (Exception ex)
        {
            ex.WriteErrorLog();
        }
    }
    #endregion
    #region 截图管理
    private void 截图ToolStripMenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // The file name uses a millisecond timestamp followed by "screenshot.png". Any
            // exception is discarded, so a failed capture shows no message.
            var screenshotPath = Path.Combine(Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", DateTime.Now.ToString("yyyyMMddHHmmssfff") + "screenshot.png");
            var screenCapture = new ScreenCapture(screenshotPath);
            screenCapture.CaptureScreenshot();
            MessageBox.Show("截图已保存到: " + screenshotPath);
        }
        catch (Exception)
        {
        }
    }
    #endregion
    #region 清空屏幕参数
    private void Btn清空数据_Click(object? sender, EventArgs e)
    {
        // Clears only the box. Queued entries and the file log are not affected.
        UIRichTextBox.Clear();
    }

    private void Btn队列数据_Click(object? sender, EventArgs e)
    {
    }
    #endregion
    #region 下载模板
    private void BtnDownloadxlsx_Click(object sender, EventArgs e)
    {
        // The millisecond timestamp in the copy's name keeps repeated downloads from colliding.
        // File.Copy without overwrite would throw on an existing name.
        var ss = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "固件升级自动化升级模板(2.0)升级模板.xlsx");
        var localName = "固件升级自动化升级模板(2.0)_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
        File.Copy(ss, Path.Combine(Service.ProgramDesktop, localName));
        ShinebusHelpWin.ShowMessage("下载于桌面成功!,文件名:" + localName);
    }
    #endregion
    #region 隐藏参数
    /// <summary>
    /// splitContainer1.Panel1 holds the log group, so checking this box hides the log.
    /// </summary>
    private void checkBox_hideLog_CheckedChanged(object sender, EventArgs e)
    {
        splitContainer1.Panel1Collapsed = checkBox_hideLog.Checked;
    }

    /// <summary>
    /// Collapses the lower pane of splitContainer2, the real-time step sheet.
    /// </summary>
    private void checkBox_hideRealTime_CheckedChanged(object sender, EventArgs e)
    {
        splitContainer2.Panel2Collapsed = checkBox_hideRealTime.Checked;
    }

    /// <summary>
    /// Wired to checkBox_HiddenStep. It collapses splitContainer1.Panel2, which holds both step
    /// tables.
    /// </summary>
    private void checkBox1_CheckedChanged(object sender, EventArgs e)
    {
        splitContainer1.Panel2Collapsed = checkBox_HiddenStep.Checked;
    }
    #endregion
    #region 选项卡呈现日志
    /// <summary>
    /// Expects selectedDirectoryMain to hold a path, for example one set by SelectDirectory. The
    /// directory is created before Explorer opens it.
    /// </summary>
    private void OpenLogDirectory_Click(object sender, EventArgs e)
    {
        var selectedDirectoryMainA = selectedDirectoryMain;
        // 检查目录是否存在，如果不存在则创建
        if (!Directory.Exists(selectedDirectoryMainA))
        {
            Directory.CreateDirectory(selectedDirectoryMainA);
        }

        // 打开目录
        Process.Start("explorer.exe", selectedDirectoryMainA);
    }

    private void checkBox_enable_CheckedChanged(object sender, EventArgs e)
    {
        textBox_input.Enabled = checkBox_enable.Checked;
    }
    #endregion

    private void checkBox2_CheckedChanged(object sender, EventArgs e)
    {
        textBox_logInterval.Enabled = checkBox2.Checked;
    }

    /// <summary>
    /// false labels the counter "运行总次数:" and true labels it "升级总次数:". It also shows or hides the
    /// status label, clears the log box and stores the flag in isUniform.
    /// </summary>
    public void ShowControl(bool flag, string text = "开始")
    {
        toolStripLabel1.Visible = flag;
        if (!flag)
        {
            checkBox_enable.Text = "运行总次数:";
        }
        else
            checkBox_enable.Text = "升级总次数:";

        toolStripLabel1.Visible = flag;
        UIRichTextBox.Clear();
        isUniform = flag;
    }

    #region 变更重庆
    /// <summary>
    /// extractDirectory is where the OCR package is unpacked under the user profile, and
    /// localDownloadPath is where the zip is saved first.
    /// </summary>
    public static string extractDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "extract\\directory");
    public static string localDownloadPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "localDownload\\directory");

    private async void toolStripButton3_Click(object sender, EventArgs e)
    {
        await OpenCamera();
    }

    /// <summary>
    /// Returns at once if the detector is already open. Otherwise it fetches the OCR model and
    /// starts the video capture on a task that is not awaited, then waits 10 seconds. The method
    /// therefore ends about 10 seconds after the model step, whether or not the capture has opened.
    /// </summary>
    private async Task OpenCamera()
    {
        try
        {
            RichboxOutputStrings("打开摄像头进行中...");
            if (DetectorMatchHelper.instanceDetector.IsOpen())
            {
                RichboxOutputStrings("摄像头已打开!");
                return;
            }
            await Task.Run(async () =>
            {
                try
                {
                    await DownloadOCR();
                    Task.Run(() => {
                        try
                        {
                            if (!DetectorMatchHelper.instanceDetector.OPenVideoCap()) RichboxOutputStrings("摄像头打开失败");
                        }
                        catch (Exception)
                        {
                        }
                    });
                    await Task.Delay(10000);
                }
                catch (Exception)
                {
                }
            });

        }
        catch (Exception ex)
        {
            ex.WriteErrorLog();
        }
    }
    /// <summary>
    /// Downloads and unpacks the OCR package only when its exe is missing. The FTP address comes
    /// from the OcrFtpUrl setting, with a local fallback.
    /// </summary>
    private async Task DownloadOCR()
    {
        string ftpUrl = DuiHelperSetting.GetSystemSetting("OcrFtpUrl") ?? "ftp://127.0.0.1";
        string username = "<FTP_USER>";
        string password = "<FTP_PASSWORD>";
        string remoteFilePath = "D:/AutoUpdateDir/RenranoOCRRec.zip"; // 比如 "/file/directory/RenranoOCRRec.zip"

        string orcPath = Path.Combine(extractDirectory, "RenranoOCRRec", "PaddleOCRSharpDemo.exe");
        if (!File.Exists(orcPath))
        {
            FtpDownloader downloader = new FtpDownloader(ftpUrl, username, password);
            try
            {
                await downloader.DownloadAndExtractZipAsync(remoteFilePath, localDownloadPath, extractDirectory);
                RichboxOutputStrings("模型加载成功！");
            }
            catch (Exception ex)
            {
                RichboxOutputStrings("发生错误: " + ex.Message);
            }
        }
        else
        {
            RichboxOutputStrings("模型加载成功！");
        }
        // isOCr ensures the helper process is started once. Any running copy of the same exe is
        // killed first. If the download failed, the exe is still missing, isOCr stays false, and
        // the next click tries again.
        if (!isOCr && File.Exists(orcPath))
        {
            isOCr = true;
            string exePath = orcPath;  // 指定你的exe文件的路径
            ImageSender.KillExistingProcess(exePath);
            imageSender = new ImageSender(exePath);
            imageSender.Start();
        }

    }

    #endregion
    public void SelectDirectory()
    {
        // The directory can be changed only while the start button shows the StartInstall text.
        if (this.BtnStartProcess.Text == PubLangSer.Lang(Langs.StartInstall))
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // 设置对话框的描述文本
                folderBrowserDialog.Description = "请选择一个目录存放日志";

                // 允许用户新建文件夹
                folderBrowserDialog.ShowNewFolderButton = true;

                // 如果之前选择了目录，可以在这里设置初始目录（可选）
                if (!string.IsNullOrEmpty(this.selectedDirectoryMain) && Directory.Exists(this.selectedDirectoryMain))
                {
                    folderBrowserDialog.SelectedPath = this.selectedDirectoryMain;
                }

                // 显示对话框并等待用户选择目录
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // 保存选择的目录到类级别的成员变量
                    if (!folderBrowserDialog.SelectedPath.hasChinese())
                    {
                        this.selectedDirectoryMain = folderBrowserDialog.SelectedPath;
                        if (!Directory.Exists(Path.Combine(selectedDirectoryMain, "AutoUpdate(2.0)_Message_Directory"))) Directory.CreateDirectory(Path.Combine(selectedDirectoryMain, "AutoUpdate(2.0)_Message_Directory"));
                        this.selectedDirectory = Path.Combine(this.selectedDirectoryMain, "AutoUpdate(2.0)_Message_Directory");
                        MessageBox.Show("创建目录成功!\r\n1.已选择目录: " + selectedDirectoryMain + "\r\n2.pdf日志目录:" + Path.Combine(this.selectedDirectoryMain, "AutoUpdate(2.0)_Message_Directory"));
                    }
                    else
                    {
                        MessageBox.Show("当前已选择目录: " + folderBrowserDialog.SelectedPath + ",存在中文,请输入英文!");
                    }
                }

            }

        };
    }
    private void 变更日志目录ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        SelectDirectory();
    }
    #region 增加超链接相关
    /// <summary>
    /// Reads the sheets of TranslatePath and copies that workbook to the desktop under a
    /// timestamped name. For every cell in columns B to D whose text matches a definitelTuples
    /// Name, it writes into the copy a link to that step's row in the jump table, so the original
    /// file is not changed.
    /// </summary>
    private async void 增加超链接ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        RichboxOutputStrings("添加超链接...");
        await Task.Run(() =>
        {
            try
            {
                var translateTables = ExcelHelper.ReadFromExcelMultipleSheetWithName2(TranslatePath,
                    new List<int> { 2, 4, 23, 24 }, (int arg1, string arg2) =>
                    {
                        RichboxOutputStringNew(arg2 ?? "");
                    }, o => o.Equals("变更记录"));

                var DesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                var fileDestPath2 = Path.Combine(DesktopPath, DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetFileName(TranslatePath));
                File.Copy(TranslatePath, fileDestPath2);


                List<DefinitelTuple> listR = new List<DefinitelTuple>();
                var translateTablestTanslateTable = ExcelHelper.ReadFromExcelWithspecifiedSheetNames(Path.Combine(MessageTempxlsxFileDirection, "translate.xlsx"),
                    [2, 4, 23, 24], ["跳转表"], null, o => o.Equals("变更记录"));

                if (translateTablestTanslateTable != null && translateTablestTanslateTable.Count > 0)
                {
                    var lItem = translateTablestTanslateTable.FirstOrDefault();

                    if (lItem.Item2 != null && translateTables != null)
                    {

                        List<(string sheetName, string cellValue, string link)> list = new List<(string sheetName, string cellValue, string link)>();

                        foreach (var item in translateTables)
                        {
                            DataTable dataTable = item.Item2;
                            // Data row j sits at sheet row j+2 because row 1 is the header, and
                            // column index i (1 to 3) maps to letters B to D. So j=0, i=1 gives
                            // cell "B2".
                            for (int j = 0; j < dataTable.Rows.Count; j++)
                            {
                                DataRow row = dataTable.Rows[j];
                                List<char> listNames = ['B', 'C', 'D'];
                                for (int i = 1; i < 4; i++)
                                {
                                    if (dataTable.Columns.Count > i)
                                    {
                                        object cellValue = row[i];
                                        if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                                        {
                                            var haveCellColInStep = definitelTuples.Select(o => o.Name).ToList().Contains(cellValue.ToString());
                                            if (haveCellColInStep)
                                            {
                                                var lHy = definitelTuples.FirstOrDefault(o => o.Name.Equals(cellValue.ToString()));
                                                if (lHy != null)
                                                {
                                                    var list2 = lItem.Item2.DataTableToList<VM_AutoUConfigueModel>();
                                                    var lItem2 = list2.FirstOrDefault(o => o.step_index.Equals(lHy.Value));
                                                    if (lItem2 != null)
                                                    {
                                                        // llindex is the step's 1-based position in the jump
                                                        // table, and the link target is llindex+1 to skip
                                                        // the header row. For example, the first jump-table
                                                        // row gives llindex 1 and links to row 2.
                                                        var llindex = list2.IndexOf(lItem2) + 1;

                                                        listR.Add(new DefinitelTuple() { Name = lHy.Name, Value = llindex.ToString() });//跳转序列集合
                                                        // The cell's sheet name is taken from the
                                                        // DataTable's Namespace.
                                                        list.Add((dataTable.Namespace, $"{listNames[i - 1]}{j + 2}",(llindex+1).ToString()));//excell内容集合
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        var linksAdded = ExcelHelper.AddHy4(fileDestPath2, list);
                        if (linksAdded)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
                RichboxOutputStrings("已添加超链接失败!");
            }
        });
        // This line runs after the task ends, so it is printed even when the failure message was
        // logged.
        RichboxOutputStrings("已添加超链接完成!");
    }
    #endregion
    private void 查看当前选中工作表ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Writes each sheet name in listSheetnameContainsSheetNames on its own line of the log.
        RichboxOutputStrings(string.Join(Environment.NewLine, listSheetnameContainsSheetNames));
    }

    private void toolStripButton4_Click(object sender, EventArgs e)
    {
        try
        {
            // Opens a checkable list over the real-time step models. Any exception is discarded.
            var frm = new CheckableListViewForm<VM_AutoUConfigueModel>();
            frm.LoadSampleData(VM_AutoUConfigueModelRealTimes);
            frm.Show();
        }
        catch (Exception)
        {
        }

    }

    private void checkBox3_CheckedChanged(object sender, EventArgs e)
    {
        // splitContainer3.Panel1 holds the link and run-control area, so checking this box leaves
        // only the log and step tables.
        splitContainer3.Panel1Collapsed = this.checkBox3.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
