/*
 * Runs selected automated test modules in a batch. The user picks modules in a dialog, and each
 * picked module's panel is embedded with a run-count box. The start button awaits each module's
 * registered start action the entered number of times. Modules report outcomes through the static
 * NoticeFinalResultMessage delegate, which this control stores per module button text in
 * DataParameterResult. After each module's runs, a pass/fail label is added under the panels, and
 * the export button writes the stored results to a PDF. The start/stop toggle, the selection
 * button and SetStop share one CancellationTokenSource and the isRunning flag.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using OpenCvSharp.Tracking;
using ShineBus.UI.CustomPara;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Blazor_PDF.PDF;
using Renrano.Shinebus.UI.SafetyParameterExport;
using ShinebusHelperMainUI = Renrano.Shinebus.Helper.ShinebusHelperMainUI;
using Font = System.Drawing.Font;

namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// Inherits the device downloader from BaseUI; ResetSerialPort uses it to find the serial port
    /// each module uses.
    /// </summary>
    public class UC_TempControl : BaseUI
    {
        private Label LabelNotice;//一键自动化测试提示
        /// <summary>
        /// Set back to zero whenever a run starts.
        /// </summary>
        private int IndexCount; //索引
        /// <summary>
        /// Non-null from a start click until that run ends or is stopped; ToggleButton_Click uses
        /// it both to detect a run and to tell whether the run it awaited is still the current one.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;//任务取消
        private Sunny.UI.UIWaitingBar uiWaitingBar1;
        private Label LabelCurrent;//当前进度的显示
        private FrmSelectSomeUC frmSelectSomeUC;
        /// <summary>
        /// Run-count boxes from CustomPanelControl; ExecuteTasks picks a box whose Name equals the
        /// module's localized name and reads the number before '/'.
        /// </summary>
        public List<Sunny.UI.UITextBox> uiTextBoxesExist = null;//测试次数

        /// <summary>
        /// 输出结果的委托
        /// </summary>
        public static Action<Type, string, string> NoticeFinalResultMessage;
        private Button button1;
        private Panel panel_Main;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button2;
        private TableLayoutPanel tableLayoutPanel2;
        private Button button3;
        private FlowLayoutPanel flowLayoutPanel_Buttom;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Localized names of the supported modules, filled by InitializeLabelNotice and used only
        /// to build the notice text.
        /// </summary>
        private List<string> _typeDictionary = new List<string>(); //存储选中的测试Type
        /// <summary>
        /// Keyed by the reporting module's button text; a list is created on that key's first
        /// report, so every stored list has at least one entry, which GenerateTestResults relies on
        /// when it reads First().
        /// </summary>
        private Dictionary<string, List<ResultModel>> DataParameterResult = new Dictionary<string, List<ResultModel>>();


        /// <summary>
        /// Modules currently embedded, keyed by type; ExecuteTasks runs them in this dictionary's
        /// enumeration order and the cancel callback stops each one.
        /// </summary>
        private Dictionary<Type, BaseUI> dicShowStrings = new Dictionary<Type, BaseUI>(); //存储选中的测试Type的实例
        /// <summary>
        /// True from a start click until the awaited run ends or a stop click; while set,
        /// reselection is refused.
        /// </summary>
        private bool isRunning = false;
        /// <summary>
        /// Types from the last selection; InitialClear empties it before each new pick.
        /// </summary>
        private List<Type> StringsShowMenuType = new List<Type>();

        public UC_TempControl(ShineBus.SerialPortHelper.Device ShineBusDownload) : base(ShineBusDownload)
        {
            // Must come first: the notice label is added to panel_Main and the progress controls
            // to flowLayoutPanel_Buttom, both created here.
            InitializeComponent();
            InitializeLabelNotice();
            InitializeUIWaitingBar();
            // Each instance adds its handler to the static delegate, so a report from any module
            // is recorded by this control.
            SubscribeToNoticeFinalResultMessage();
        }

        private void InitializeLabelNotice()
        {
            LabelNotice = new Label()
            {
                Padding = new Padding(250, 30, 0, 0),
                Font = new Font("微软雅黑", 10),
                Anchor = AnchorStyles.Left,
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = Color.FromArgb(54, 108, 179)
            };
            // Each type name must be a member of Langs, or Enum.Parse throws and construction
            // fails.
            List<Type> list = new List<Type>()
            {
                typeof(EEPROMAnalysis.UC_EepromAnalysis),
                typeof(UC_CustomParameterExtension),
                typeof(UC_ParameterMainFormVersionSecond),
                typeof(UC_AutoOneClickTest)
            };
            foreach (var item in list)
            {
                string value = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), item.Name));
                _typeDictionary.Add(value);
            }

            // Names are numbered from the Select index plus one, so two names give the lines '1.
            // A' and '2. B' under the heading.
            LabelNotice.Text = $"请单击上方的按钮选择要测试的项目:\r\n\r\n" + $"目前支持的项目：\r\n" + string.Join("\r\n", _typeDictionary.Select((item, index) => $"{index + 1}. {item}"));
            panel_Main.Controls.Add(LabelNotice);
        }

        private void InitializeUIWaitingBar()
        {
            LabelCurrent = new Label()
            {
                Text = "",
                Anchor = AnchorStyles.Right,
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleRight,
                ForeColor = Color.Blue
            };
            uiWaitingBar1 = new Sunny.UI.UIWaitingBar()
            {
                Visible = true,
                Height = 7,
                Width = 500
            };
            // Added in this order, so the strip reads: current module and run index, the moving
            // bar, then the running text. The strip stays hidden until UpdateUI shows it at start.
            this.flowLayoutPanel_Buttom.Controls.Add(LabelCurrent);
            this.flowLayoutPanel_Buttom.Controls.Add(uiWaitingBar1);
            this.flowLayoutPanel_Buttom.Controls.Add(new Label()
            {
                Text = "正在运行中...",
                Anchor = AnchorStyles.Left,
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = Color.Blue
            });
        }

        private void SubscribeToNoticeFinalResultMessage()
        {
            NoticeFinalResultMessage += NoticeFinalResultMessageFunc;
        }

        /// <summary>
        /// Reports from types not in dicSubInstance, or whose instance is null, are dropped. The
        /// time is stored as text and placed before the result by ResultModel.ToString.
        /// </summary>
        private void NoticeFinalResultMessageFunc(Type type, string arg2, string path)
        {
            if (ShinebusHelperMainUI.dicSubInstance.TryGetValue(type, out BaseUI baseUI) && baseUI != null)
            {
                if (!DataParameterResult.ContainsKey(baseUI.BlongButton.Text))
                {
                    DataParameterResult.Add(baseUI.BlongButton.Text, new List<ResultModel>());
                }

                DataParameterResult[baseUI.BlongButton.Text].Add(new ResultModel
                {
                    Result = arg2,
                    Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    DirectoryPath = path
                });
            }
        }

        /// <summary>
        /// Called by ExecuteTasks after a module's last run; adds one summary label for that module
        /// to flowLayoutPanel1 through HelperWin.UpdateUI.
        /// </summary>
        private void updateUIResult(Type type)
        {
            if (ShinebusHelperMainUI.dicSubInstance.TryGetValue(type, out BaseUI baseUI) && baseUI != null)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    var symbolLabel = new Sunny.UI.UISymbolLabel()
                    {
                        Font = new Font("微软雅黑", 9),
                        ForeColor = Color.Blue,
                        AutoSize = true,
                        SymbolColor = Color.Blue
                    };

                    var lang = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), type.Name));

                    // GenerateResults gives the pass part and the fail part only for the entry
                    // whose key equals the localized name, joined here without a separator, for
                    // example '…通过数:2,不通过数:1'. If no key equals that name, the text is empty.
                    var ResultContents = string.Join("", GenerateResults(DataParameterResult, lang));
                    symbolLabel.Text = ResultContents.Replace("自动化测试", "");

                    // Any summary without a zero fail count, including an empty one, turns the
                    // label red and adds a symbol. Two passes and zero fails stays blue.
                    if (!ResultContents.Contains("不通过数:0"))
                    {
                        symbolLabel.ForeColor = Color.Red;
                        symbolLabel.SymbolColor = Color.Red;
                        symbolLabel.Symbol = 61453;
                    }

                    flowLayoutPanel1.Controls.Add(symbolLabel);
                });
            }
        }

        private void buttonSelectMenuBtn_Click(object sender, EventArgs e)
        {
            // Reselection is refused only while running and the toggle shows 停止 (stop).
            if (isRunning && button2.Text == "停止")
            {
                MessageBox.Show("正在运行中，请先停止");
                return;
            }

            panel_Main.Controls.Clear();
            InitialClear();
            frmSelectSomeUC = new FrmSelectSomeUC("请选择要测试的项目");
            // The selection is applied only when the dialog returns Cancel; any other result
            // leaves the panel empty.
            if (frmSelectSomeUC.ShowDialog() == DialogResult.Cancel)
            {
                // StringsShowMenuType was emptied by InitialClear, so only this pick is shown.
                StringsShowMenuType.AddRange(frmSelectSomeUC.ShowMenu());
                InitializeUI(StringsShowMenuType);
            }
        }

        /// <summary>
        /// After the base stop, this returns the view to the notice text. Modules are re-enabled
        /// and dropped, the current token is cancelled and the summary labels are removed.
        /// </summary>
        public override void SetStop(bool stopflag)
        {
            base.SetStop(stopflag);
            InitialClear();
            panel_Main.Controls.Add(LabelNotice);
            flowLayoutPanel1.Controls.Clear();
        }

        private void InitialClear()
        {
            panel_Main.Controls.Clear();
            this.StringsShowMenuType.Clear();
            // Modules are re-enabled before they are dropped, since InitializeUI and UpdateUI
            // disable them while they are embedded.
            this.dicShowStrings.Values.ToList().ForEach(baseUI => baseUI.EnableTask(true));
            this.dicShowStrings.Clear();
            this.flowLayoutPanel_Buttom.Visible = false;
            // Cancelling makes ExecuteTasks stop before its next run; the field and isRunning keep
            // their values.
            cancellationTokenSource?.Cancel();
        }

        private void InitializeUI(IEnumerable<Type> baseUIType)
        {
            try
            {
                List<GroupBox> panels = new List<GroupBox>();
                foreach (var item in baseUIType)
                {
                    // ShowPanel is called for every type, but only types with an instance in
                    // dicSubInstance get a group box and take part in runs.
                    Panel panel = ShinebusHelperMainUI.ShowPanel(item);
                    if (ShinebusHelperMainUI.dicSubInstance.ContainsKey(item))
                    {
                        BaseUI baseUI = ShinebusHelperMainUI.dicSubInstance[item];
                        baseUI.Dock = DockStyle.Fill;
                        baseUI.EnableTask(false);
                        // The Tag holds the module's button, and the title is the button text
                        // without '自动化测试'.
                        var groupBox = new GroupBox() { Tag = baseUI.BlongButton, BackColor = Color.Transparent, Font = new Font("微软雅黑", 10F, FontStyle.Bold), Text = baseUI.BlongButton.Text.Replace("自动化测试", "") };
                        groupBox.Controls.Add(panel);
                        panel.Dock = DockStyle.Fill;
                        panels.Add(groupBox);
                        // Add throws if the same type comes twice. The empty catch then skips the
                        // custom panel, leaving panel_Main empty and uiTextBoxesExist unchanged.
                        dicShowStrings.Add(item, baseUI);
                    }
                }

                var customPanel = new CustomPanelControl(panels) { Dock = DockStyle.Fill };
                panel_Main.Controls.Add(customPanel);

                // ExecuteTasks reads the run counts from these boxes; it reads none while this is
                // null.
                uiTextBoxesExist = customPanel.uiTextBoxes; //赋值控件
            }
            catch (Exception)
            {
            }
        }

        private void UpdateUI(bool running)
        {
            button2.Text = running ? "停止" : "开始";
            flowLayoutPanel_Buttom.Visible = running;
            if (running)
            {
                // Starting clears the previous run's results and summary labels, so an export
                // after a new start covers only that run.
                this.IndexCount = 0;
                DataParameterResult.Clear();
                flowLayoutPanel1.Controls.Clear();
                this.dicShowStrings.Values.ToList().ForEach(baseUI => baseUI.EnableTask(false));
            }
        }

        /// <summary>
        /// The first click creates the token source and awaits the run. A click during the run
        /// cancels and resets the UI. When the awaited run returns, the first click's handler
        /// resets state only if its token source is still the current one.
        /// </summary>
        private async void ToggleButton_Click(object sender, EventArgs e)
        {
            // Starts only when no source exists and nothing is running; a click while running is a
            // stop.
            if (cancellationTokenSource == null && !isRunning)
            {
                InitializeCancellationTokenSource();
                isRunning = true;
                UpdateUI(true);
            }
            else if (isRunning)
            {
                // Cancel runs the callback registered in InitializeCancellationTokenSource,
                // stopping each module before the field is cleared.
                cancellationTokenSource?.Cancel();
                cancellationTokenSource = null;
                isRunning = false;
                UpdateUI(false);
            }

            if (isRunning)
            {
                // Kept so that, after the await, a stop (which sets the field to null) or a newer
                // start can be told apart from this run.
                var runSource = cancellationTokenSource;
                await ExecuteTasks();
                if (cancellationTokenSource == runSource)
                {
                    isRunning = false;
                    cancellationTokenSource = null;
                    UpdateUI(false);
                }
            }
        }

        private void InitializeCancellationTokenSource()
        {
            cancellationTokenSource = new CancellationTokenSource();
            // Callbacks registered on a token run when Cancel is called, so both a stop click and
            // InitialClear reach this loop. It calls CancelTask and SetStop on every module then
            // in dicShowStrings.
            cancellationTokenSource.Token.Register(() =>
            {
                foreach (var baseUI in dicShowStrings.Values.OfType<BaseUI>())
                {
                    baseUI.CancelTask();
                    baseUI.SetStop(false);
                }
            });
        }

        /// <summary>
        /// Runs each embedded module its set number of times, one module after another, awaiting
        /// each run before the next. A module's summary label is added once its runs end.
        /// </summary>
        private async Task ExecuteTasks()
        {
            // Without a source the token is already cancelled, so no module runs.
            var token = cancellationTokenSource?.Token ?? new CancellationToken(true);
            try
            {
                foreach (var item in this.dicShowStrings)
                {
                    // Checked once per module. A stop click cancels this run's token, which also
                    // skips every remaining module.
                    if (!token.IsCancellationRequested)
                    {
                        var baseUI = ShinebusHelperMainUI.dicSubInstance[item.Key];
                        if (baseUI != null)
                        {
                            var keyName = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), item.Key.Name));
                            var alreadyProcessCount = 0;//已经处理的数量
                            var currentSetCount = 0;
                            // Without count boxes, or without a box named after the module,
                            // currentSetCount stays 0. The module then does not run, but it still
                            // gets a summary label.
                            if (uiTextBoxesExist != null)
                            {
                                var uiTextBox = uiTextBoxesExist.FirstOrDefault(uiTextBox => uiTextBox.Name == keyName);
                                if (uiTextBox != null)
                                {
                                    // The count is the text before the first '/': '3/5' gives 3
                                    // runs. Text that is not a number, such as '' or 'x/5', gives
                                    // 1.
                                    if (int.TryParse(uiTextBox.Text.Split('/')[0], out var countTest))
                                    {
                                        currentSetCount = countTest;
                                    }
                                    else
                                    {
                                        currentSetCount = 1;
                                    }
                                }

                                uiTextBox = null;
                            }
                            while (alreadyProcessCount < currentSetCount)
                            {
                                // Checked before each run, so a stop takes effect between runs;
                                // the exception is caught below and ends the whole method,
                                // skipping remaining modules.
                                token.ThrowIfCancellationRequested();
                                HelperWin.UpdateUI(this, () =>
                                {
                                    // Shows the module title and the run index counted from 1.
                                    LabelCurrent.Text = $"{baseUI.BlongButton.Text.Replace("自动化测试", "")},运行次数索引:{alreadyProcessCount + 1} ";
                                });
                                // Awaits the module's registered start action; its outcome arrives
                                // separately through NoticeFinalResultMessage.
                                await BaseUI.StartActionAsync[item.Key]?.Invoke();
                                // The module's serial port is closed and reopened after every run,
                                // before the next run or module starts.
                                ResetSerialPort(item.Value);//每次测试都重新搞一下串口类
                                alreadyProcessCount++;
                            }

                            updateUIResult(item.Key);
                        }
                    }
                }

            }
            catch (OperationCanceledException)
            {
                // 取消操作的代码
            }
            catch (Exception ex)
            {
                // 处理其他异常的代码
                Debug.WriteLine("发生了一个异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Looks up the port helper on this control's device by the serial helper name of the
        /// module's own downloader. The indexer throws if that name is missing, and ExecuteTasks
        /// catches and logs the exception.
        /// </summary>
        private void ResetSerialPort(BaseUI baseUI)
        {
            var serialPortHelper = this.downloader.deviceShinebus.DicServerSerialPort[baseUI.downloader.SerialHelpeName].serialPortHelper;
            serialPortHelper.closeSerial();    //关闭串口
            serialPortHelper.openSerial();     //打开串口
        }

        /// <summary>
        /// 一次自动化测试中 各个项目根据测试的次数写结果
        /// </summary>
        /// <param name="dataParameterResult"></param>
        /// <returns></returns>
        private List<string> GenerateTestResults(Dictionary<string, List<ResultModel>> dataParameterResult)
        {
            var results = new List<string>();


            int i = 1;
            // Six lines per module, numbered from 1: heading with each run as '(n)[time] result',
            // total, passed, failed, log path and a separator.
            foreach (var entry in dataParameterResult)
            {
                var values = entry.Value.Select((value, idx) => $"({idx + 1}){value}");
                results.Add($"{i}.{entry.Key}:\n{string.Join(Environment.NewLine, values)}");
                results.Add($"总测试数:{values.Count()}");
                // A run counts as passed when its line contains 成功; with results 成功, 失败 and 成功,
                // the totals are 3, 2 and 1.
                results.Add($"总测试通过数:{values.Count(x => x.Contains("成功"))}");
                results.Add($"总测试不通过数:{values.Count(x => !x.Contains("成功"))}");
                // The path comes from the first run only.
                results.Add($"路径:{entry.Value.First().DirectoryPath}");
                results.Add("***************************************");
                i++;
            }
            return results;
        }
        /// <summary>
        /// 一次自动化测试中 各个项目根据测试的次数写结果
        /// </summary>
        /// <param name="dataParameterResult"></param>
        /// <returns></returns>
        private List<string> GenerateResults(Dictionary<string, List<ResultModel>> dataParameterResult, string name)
        {
            // Returns two strings for an entry whose key equals name, or an empty list if none
            // does; the counter i has no effect on the output.
            var results = new List<string>();


            int i = 1;
            foreach (var entry in dataParameterResult)
            {
                if (entry.Key.Equals(name))
                {
                    // Counts test only the Result text, without the time.
                    var values = entry.Value.Select((value, idx) => $"({idx + 1}){value.Result}");
                    results.Add($"{entry.Key}通过数:{values.Count(x => x.Contains("成功"))},");
                    results.Add($"不通过数:{values.Count(x => !x.Contains("成功"))}");
                    i++;
                }
            }
            return results;
        }

        /// <summary>
        /// One reported outcome; ToString gives '[yyyy-MM-dd HH:mm:ss] result', the form used in
        /// the export.
        /// </summary>
        private class ResultModel
        {
            public string Result { get; set; }
            public string Time { get; set; }
            public string DirectoryPath { get; set; }
            public override string ToString()
            {
                return "[" + Time + "] " + Result;
            }
        }



        #region 手动导出测试结果
        /// <summary>
        /// Exports the results gathered since the last start, or an empty report before any run, to
        /// a PDF on the desktop, then opens that folder.
        /// </summary>
        private void btnExp_Click(object sender, EventArgs e)
        {
            // 创建一个输出目录
            string outputPath = Path.Combine(Service.ProgramDesktop, "一键自动化测试");
            if (!Directory.Exists(outputPath)) Directory.CreateDirectory(outputPath);

            var obj = new PDFControler();
            // The Chinese text needs a font with those glyphs, loaded from a fixed Windows font
            // path with Identity-H encoding.
            BaseFont baseFont = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);

            iTextSharp.text.Font font_blue = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLUE);

            // The callback fills the document; the file name carries a timestamp to the
            // millisecond, so each export writes a new file.
            obj.GetInstanceWithLeftMargin("一键自动化测试输出结果", document =>
             {
                 var Result = GenerateTestResults(DataParameterResult);
                 document.Add(HeaderAndFooterEvent.AddParagraph("***************************************", 0, 2f, 0.0f, 1.5f,
                     font_blue));
                 foreach (var item in Result)
                 {
                     // Path lines become a clickable link to the log directory instead of plain
                     // text.
                     if (item.Contains("路径:"))
                     {
                         Paragraph phrase = new Paragraph();
                         string localfilePath = @"C:\Windows\Fonts\SIMYOU.ttf";
                         phrase.Add(PdfHelper.CreatePdfWithDirectoryLinkWithAnchor(document, "测试日志目录:点击此处可查看此次测试日志", item.Replace("路径:", ""), localfilePath));
                         document.Add(phrase);
                     }
                     else
                     {
                         document.Add(HeaderAndFooterEvent.AddParagraph(item, 0, 2f, 0.0f, 1.5f,
             font_blue));
                     }
                 }

             }, "一键自动化测试输出结果", Path.Combine(outputPath, $"一键自动化测试输出结果{DateTime.Now:yyyyMMddHHmmssfff}.pdf"), 50f, "Shinebus" + ShinebusHelperMainUI.GetShinebusVersion());
            Process.Start("explorer.exe", outputPath);
        }
        #endregion

        #region 主要方法

        /// <summary>
        /// Frees the designer container when disposing, then lets the base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        private IContainer components = null;


        /// <summary>
        /// Designer layout with four rows: a 40-pixel button bar, the module panel filling the
        /// rest, a 29-pixel summary strip and a 33-pixel progress strip. The bar holds three
        /// 120-pixel buttons for select, start/stop and export.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.flowLayoutPanel_Buttom = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Location = new System.Drawing.Point(4, 4);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 26);
            this.button1.TabIndex = 0;
            this.button1.Text = "选择要测试项";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonSelectMenuBtn_Click);
            // 
            // panel_Main
            // 
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(4, 44);
            this.panel_Main.Margin = new System.Windows.Forms.Padding(4);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel_Main.Size = new System.Drawing.Size(914, 459);
            this.panel_Main.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel_Main, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel_Buttom, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(922, 569);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 510);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(916, 23);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.button3, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.button2, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(916, 34);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // button3
            // 
            this.button3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button3.Location = new System.Drawing.Point(243, 3);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(114, 28);
            this.button3.TabIndex = 2;
            this.button3.Text = "导出";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.btnExp_Click);
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button2.Location = new System.Drawing.Point(123, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(114, 28);
            this.button2.TabIndex = 0;
            this.button2.Text = "开始";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.ToggleButton_Click);
            // 
            // flowLayoutPanel_Buttom
            // 
            this.flowLayoutPanel_Buttom.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel_Buttom.Location = new System.Drawing.Point(3, 539);
            this.flowLayoutPanel_Buttom.Name = "flowLayoutPanel_Buttom";
            this.flowLayoutPanel_Buttom.Size = new System.Drawing.Size(916, 27);
            this.flowLayoutPanel_Buttom.TabIndex = 1;
            this.flowLayoutPanel_Buttom.Visible = false;
            // 
            // UC_TempControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_TempControl";
            this.Size = new System.Drawing.Size(922, 569);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
