/*
 * Runs a flashing session over a shared serial port as a state machine on RecordFileState.
 * SendProcess sends the request for the current recordStep from a task that waits on manual.
 * OnSingleData_OnResive reads each reply, moves recordStep on (mostly through dicRECStep, which
 * loadEnum fills), then re-arms IsStopRead and calls SendProcess again. IsStopRead is the shared
 * gate: true lets one send through, and SendProcess clears it. button_Click prepares the port,
 * provider and packet list and starts or stops a run, while ResetBuad and the replies for
 * registers 2 and 22 restore the baud rate. ShowStatus and ShowDataByte write steps and raw frames
 * to the log boxes on the UI thread.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.RecordProcess;
using static ShineBus.RecordProcess.Common;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.CRCHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_UpdateProcess : Renrano.Shinebus.UI.BaseUI
    {
        /// <summary>
        /// 记录文件状态
        /// </summary>
        private RecordFileState recordFileState = RecordFileState.SetBaud;
        /// <summary>
        /// Every step change in the flow goes through this property. It reads and writes
        /// recordFileState and logs any exception from the assignment instead of throwing it.
        /// </summary>
        private RecordFileState recordStep { get { return recordFileState; } set { try { recordFileState = value; } catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); } } }
        /// <summary>
        /// 数据处理
        /// </summary>
        private Thread threadSend = null;
        /// <summary>
        /// 数据生成类
        /// </summary>
        private ClassProviderAbstract Provides = null;
        /// <summary>
        /// 报文接收时间
        /// </summary>
        private DateTime oldReceivedDateTime = DateTime.Now;
        /// <summary>
        /// 报文发送时间
        /// </summary>
        private DateTime oldSendDateTime = DateTime.Now;

        /// <summary>
        /// 业务类抽象类
        /// </summary>
        private ClassSendAbstract classSendAbstract = null;
        /// <summary>
        /// 记录文件类型
        /// </summary>
        private RecordFileType recordFileType = RecordFileType.RecordFile;
        /// <summary>
        /// 业务类
        /// </summary>
        private ClassSend classSend = null;
        /// <summary>
        /// 步骤字典
        /// </summary>
        private Dictionary<RecordFileState, RecordFileState> dicRECStep = new Dictionary<RecordFileState, RecordFileState>();
        /// <summary>
        /// 文件总长度
        /// </summary>
        private List<byte[]> FileLength = new List<byte[]>();
        /// <summary>
        /// 重发包含的长度字典
        /// </summary>
        private Dictionary<int, bool> dicSendRecordFileData = new Dictionary<int, bool>();
        /// <summary>
        /// 波特率
        /// </summary>
        private int baud = 0;

        //进度查询次数
        private int countProces = 50;
        //是否已读文件判断
        private bool readFile = false;
        //选择的烧录的硬件
        private int selectIndex = 1;
        //是否已经初次设置为就绪进行写次数
        private bool isSetSystemPrepare = false;

        /// <summary>
        /// Every device event handler here compares this with CommonHelper.KeyUI. The device and
        /// its serial helper are shared, so events that arrive while another UI holds that key are
        /// ignored.
        /// </summary>
        public string thisKeyName = "UC_RecordFIle";
        //进度查询进行次数
        private int countProcessSearch = 0;
        /// <summary>
        /// button_Click passes this to initialDiffTypeRec. False makes that method rebuild the
        /// provider and the packet list, and it sets the flag back to true once that is done.
        /// </summary>
        private bool innitialType = false;
        //文件下载个数计数
        private int FileDataCount = 0;
        //选择证书文件路径
        private string CertificateFilePath = "";
        //在识别到crc校验失败后重发开关
        private bool IsCRCResendSuccess = false;
        /// <summary>
        /// Marks whether the next register 2 echo belongs to a baud reset. ResetBuad clears it, and
        /// the register 2 reply handler then writes register 22 from baud and sets it true again.
        /// While it is true, that handler writes register 22 only during SetBaud.
        /// </summary>
        private bool isReSetBaud = true;
        //检查命令进行次数
        private int NumProcesSearch = 0;
        /// <summary>
        /// 发送获取报文标志
        /// </summary>
        public bool IsStopRead = false;
        /// <summary>
        /// 重发次数
        /// </summary>
        public int IsResendData = 0;
        /// <summary>
        /// 是否显示通讯记录
        /// </summary>
        public bool IsShowLog = true;
        /// <summary>
        /// 显示日志
        /// </summary>
        public Action<bool> OnShowCommunicationLog;

        /// <summary>
        /// Hooks this control to the shared device and to its serial helper in
        /// DicServerSerialPort[downloader.SerialHelpeName]. Replies and errors feed the state
        /// machine, and sent and received frames feed the frame log. The received-frame event is
        /// reached through the Device type rather than this instance.
        /// </summary>
        public UC_UpdateProcess(Device Mdownloader) : base(Mdownloader)
        {
            // The controls exist only after this call, and the Load handler and every event
            // handler below use them.
            InitializeComponent();
            classSend = new ClassSend();
            // The Load handler fills the target list, translates the captions and builds
            // dicRECStep. Until the control is loaded, dicRECStep is empty.
            this.Load += UC_BDCInfo_Load;
            //数据接收事件
            downloader.OnReseiveSingleDataHandler += OnSingleData_OnResive;
            // Serial errors go to OnSerialError, which either retries the progress query or aborts
            // to a baud reset.
            downloader.OnReceivedErrorHandler += OnSerialError;
            //设置串口通讯超时
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.waiteTimeout = 2000;
            //接收发送的报文
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.OnShowSendByte += OnShowByte;
            //接收返回的报文
            Device.OnShowReceivedByte += OnShowReByte;
        }

        /// <summary>
        /// Builds dicRECStep so that each RecordFileState maps to the value after it, in the order
        /// Enum.GetValues returns (ascending by underlying value). The last value maps to itself,
        /// so advancing past the final state leaves the step unchanged. For example, if SetBaud and
        /// WaitSystemPrepare were the first two values, dicRECStep[SetBaud] would be
        /// WaitSystemPrepare. The ContainsKey checks let the method run again without a
        /// duplicate-key exception.
        /// </summary>
        private void loadEnum()
        {

            var recStepEnumCount = Enum.GetNames(typeof(RecordFileState)).Count();
            for (var i = 0; i < recStepEnumCount; i++)
            {
                // The last index has no successor, and i + 1 would be out of range, so that value
                // is mapped onto itself.
                if (i == recStepEnumCount - 1)
                {
                    if (!dicRECStep.ContainsKey((RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i)))
                        dicRECStep.Add((RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i), (RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i));
                }
                else
                {
                    if (!dicRECStep.ContainsKey((RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i)))
                        dicRECStep.Add((RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i), (RecordFileState)Enum.GetValues(typeof(RecordFileState)).GetValue(i + 1));
                }

            }
        }
        /// <summary>
        /// 语言翻译器
        /// </summary>
        private void translate()
        {
            // Replaces the designer's fixed Chinese captions with PubLangSer text for the current
            // language. Later code compares buttonUpdate's caption with Langs.Export_update to
            // tell idle from running, so the caption must come from this same lookup.
            this.buttonBrowse.Text = PubLangSer.Lang(Langs.Export_browse);
            this.buttonUpdate.Text = PubLangSer.Lang(Langs.Export_update);
            this.lb_path.Text = PubLangSer.Lang(Langs.UpdateFile_path);
            this.lb_RunStep.Text = PubLangSer.Lang(Langs.操作步骤);;
            this.lb_RunMessage.Text = PubLangSer.Lang(Langs.运行报文);;
            this.Cb_CertificateType.Text = PubLangSer.Lang(Langs.Update_theCertificateTyp);
            this.Cb_ResetBaud.Text = PubLangSer.Lang(Langs.Update_reSetBaudrate);
            this.btn_OpenOldVer.Text= PubLangSer.Lang(Langs.Show_Message);

        }
        /// <summary>
        /// Runs when the control loads. It resets the send gate, shows the remembered path, fills
        /// the three target choices, translates the captions and builds the step table.
        /// </summary>
        private void UC_BDCInfo_Load(object sender, EventArgs e)
        {
            try
            {
                IsStopRead = false;
                // CertificateFilePath is kept across reloads, so the last picked file is shown
                // again.
                this.textBoxFilePath.Text = CertificateFilePath;
                var array = new string[]
                {
                "1.Device Key",
                "2.Root certificate",
                "3.Device certificate"
                };
                this.comboBoxDeviceType.Items.Clear();
                this.comboBoxDeviceType.Items.AddRange(array);
                // Setting index 0 raises SelectedIndexChanged, which sets selectIndex to 1 before
                // any run starts.
                this.comboBoxDeviceType.SelectedIndex = 0;
                this.translate();
                // The step table must exist before any reply calls dicRECStep[...]. Without it
                // those lookups throw KeyNotFoundException, which is only logged, and the run
                // stalls.
                this.loadEnum();
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// 初始化配置
        /// </summary>
        private void initialConfig()
        {
            // Clears per-run state before each button action: the progress query counters, the CRC
            // resend flag, the record of sent packets and the step log. FileDataCount and
            // FileLength are not touched here; initialDiffTypeRec resets FileDataCount and refills
            // FileLength.
            countProces = 50;
            lbResut.Text = "";
            IsStopRead = false;
            this.countProcessSearch = 0;
            isSetSystemPrepare = false;
            IsCRCResendSuccess = false;
            this.richTextBuffer.Clear();
            // Emptying this lets every packet index be sent once more through the UPdateFlash
            // step.
            dicSendRecordFileData.Clear();
        }
        /// <summary>
        /// 发送处理
        /// </summary>
        private void SendProcess()
        {
            // Sends the request for the current recordStep at most once per arming. Only when
            // IsStopRead is true does it clear the flag and start a task, so a second call before
            // the next reply does nothing. The task blocks on manual, reopens the port if needed
            // and sends one frame; the reply handler then picks the next step and calls this
            // method again. Exceptions inside the task are logged and leave the run waiting.
            try
            {
                if (IsStopRead)
                {
                    // The flag is cleared here because OnSingleData_OnResive handles replies only
                    // while it is false. The handler sets it true again just before calling back
                    // into this method.
                    IsStopRead = false;
                    Task.Factory.StartNew(
                        () =>
                        {
                            // Blocks until manual is set. After StopRecordFile or a stop click
                            // resets it, pending tasks wait here until the next start.
                            manual.WaitOne();//等待信号通知
                            try
                            {
                                // button_Click and btn_OpenOldVer_Click close the port, so it is
                                // reopened before every send.
                                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected) ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                switch (recordStep)
                                {
                                    //设置波特率
                                    case RecordFileState.SetBaud:
                                        ShowStatus("初始化中...", true);
                                        ShowStatus("步骤1.设置波特率进行中...", true);
                                        // Writes 1 to register 2. Its echo is answered by writing
                                        // register 22, and the echo of that write switches this
                                        // port to 38400 and moves the run to WaitSystemPrepare.
                                        if (!isSetSystemPrepare) downloader.SetSingleData(CommonHelper.Address, 2, 1, "1", false, 1, "ReadFloat", null, true, 6);
                                        break;
                                    //等待系统就绪
                                    case RecordFileState.WaitSystemPrepare:
                                        ShowStatus("步骤2.等待系统就绪进行中...", true);
                                        // Certificate runs select the target by writing
                                        // selectIndex (1 to 3) to register 20001. The step moves
                                        // straight to SendFileLength without waiting for a
                                        // matching reply; the 20001 echo only triggers the next
                                        // send.
                                        if (recordFileType == RecordFileType.RecordCertificateFile)
                                        {
                                            if (selectIndex != -1)
                                            {
                                                downloader.SetSingleData(CommonHelper.Address, 20001, 1, selectIndex.ToString(), false, 1, "ReadFloat", null, true, 6);
                                                recordStep = RecordFileState.SendFileLength;
                                            }
                                        }
                                        else
                                        {
                                            // Other runs announce the file format in register 31:
                                            // 1 for .bin, 16 for .hex. The comparison is
                                            // case-sensitive. Any other extension, including .mot,
                                            // which the dialog also offers, sends nothing, so the
                                            // run waits at this step.
                                            var type = System.IO.Path.GetExtension(CertificateFilePath);
                                            if (type == ".bin")
                                            {
                                                downloader.SetSingleData(CommonHelper.Address, 31, 1, "1", false, 1, "ReadFloat", null, true, 6);
                                            }
                                            else if (type == ".hex")
                                            {
                                                downloader.SetSingleData(CommonHelper.Address, 31, 1, "16", false, 1, "ReadFloat", null, true, 6);
                                            }
                                        }
                                        break;
                                    //发送文件长度
                                    case RecordFileState.SendFileLength:

                                        ShowStatus("步骤3.发送文件长度进行中...", true);
                                        // The length is sent as eight lowercase hex digits, so a
                                        // 70000-byte file gives "00011170". For a file over
                                        // int.MaxValue bytes, Convert.ToInt32 throws; the
                                        // exception is logged and the run waits here.
                                        FileInfo f = new FileInfo(CertificateFilePath);
                                        //文件长度转换16进制下发
                                        string data = Convert.ToInt32(f.Length).ToString("x8");
                                        this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.L(CommonHelper.Address, data), true, true);
                                        break;
                                    //发送文件CRC校验
                                    case RecordFileState.SendFileCRCCheck:
                                        ShowStatus("步骤4.发送文件CRC校验进行中...", true);
                                        //原始值
                                        string crcCode = CRC32.GetFileCRC32(CertificateFilePath).PadLeft(8, '0');
                                        // The file CRC is padded on the left to eight characters,
                                        // so a value with leading zeros keeps its full width.
                                        // Provides.CRCCheck wraps it into the frame that is sent.
                                        this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.CRCCheck(CommonHelper.Address, crcCode), true, true);
                                        break;
                                    //擦除Flash
                                    case RecordFileState.EraserFlash:
                                        ShowStatus("步骤5.擦除外部Flash进行中...", true);
                                        // The reply to this frame goes through the 9-byte reply
                                        // path, which logs success and advances through
                                        // dicRECStep.
                                        this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.FEraser(CommonHelper.Address), true, true);
                                        break;
                                    //更新Flash
                                    case RecordFileState.UPdateFlash:
                                        //下发Flash文件数据包
                                        if (FileLength.Count > 0)
                                        {
                                            // Sends one packet per arming. FileDataCount is the
                                            // index of the next packet, and dicSendRecordFileData
                                            // marks each index once it is sent, so a repeated call
                                            // for that index sends nothing; resends come only from
                                            // the reply handler. An empty packet list makes this
                                            // step return without sending anything.
                                            if (FileDataCount < FileLength.Count)
                                            {
                                                if (!dicSendRecordFileData.ContainsKey(FileDataCount))
                                                {
                                                    // A packet sent for the first time starts a fresh
                                                    // resend budget for the reply handler.
                                                    IsResendData = 0;
                                                    dicSendRecordFileData.Add(FileDataCount, false);
                                                    this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, FileLength[FileDataCount], true, true);

                                                    // The progress line appears only when the step name
                                                    // is also a Langs value. With 200 packets, the first
                                                    // send shows 1/200 and Math.Round(1/200.0, 4) * 100
                                                    // = 0.5%.
                                                    if (Enum.TryParse(Enum.GetName(this.recordFileState.GetType(), recordFileState), out Langs lang))
                                                        ShowStatus("   进度:" + $" {FileDataCount + 1}/{FileLength.Count}" + $"  {Math.Round((FileDataCount + 1) / double.Parse(FileLength.Count.ToString()), 4) * 100}%", true);
                                                    // The index advances after sending, so when the
                                                    // reply arrives FileDataCount is one more than the
                                                    // index of the packet just sent. The reply handler's
                                                    // packet-counter check relies on this.
                                                    FileDataCount++;
                                                }
                                            }
                                            else
                                            {
                                                // All packets are sent: certificate runs jump to
                                                // ProcessSearch and other runs take the next step in
                                                // dicRECStep. The flag is set and SendProcess is
                                                // called from inside this task, which starts a new
                                                // task for that step.
                                                if (!IsStopRead)
                                                {
                                                    if (recordFileType == RecordFileType.RecordCertificateFile) recordStep = RecordFileState.ProcessSearch;
                                                    else recordStep = dicRECStep[recordStep];
                                                    IsStopRead = true;
                                                    SendProcess();
                                                }
                                                else return;
                                            }
                                        }
                                        else
                                            return;
                                        break;
                                    //发送结束命令
                                    case RecordFileState.SendOver:
                                        // Provides.W builds the end frame. For file runs, the
                                        // acknowledgement with code 06 pauses 5 s before the next
                                        // step.
                                        ShowStatus("步骤7.发送结束命令进行中...", true);
                                        this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.W(CommonHelper.Address), true, true);
                                        break;
                                    //检查命令
                                    case RecordFileState.ProcessSearch:
                                        // Certificate runs send Provides.S once. File runs read
                                        // holding register 31 with function 3 and count each read
                                        // in countProcessSearch. The register 31 reply repeats the
                                        // read every 2 s until the value reaches 100, or goes
                                        // above it as a fault code.
                                        if (recordFileType == RecordFileType.RecordCertificateFile)
                                        {
                                            ShowStatus("步骤8.检查命令进行中...", true);
                                            this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.S(CommonHelper.Address), true, true);
                                        }
                                        else
                                        {
                                            downloader.ReadSingleRegisterData(3, CommonHelper.Address, 31, 1d, true);
                                            countProcessSearch++;
                                        }
                                        break;
                                    //等待结束
                                    case RecordFileState.WaitFini:
                                        ShowStatus("步骤9.等待结束进行中...", true);
                                        // Writes 0 to register 2. Its echo during WaitFini
                                        // advances to the step after WaitFini in dicRECStep.
                                        downloader.SetSingleData(CommonHelper.Address, 2, 1, "0", false, 1, "ReadFloat", null, true, 6);
                                        break;
                                    case RecordFileState.ResetBaud:
                                        // The reset sequence is driven by replies to its own
                                        // register writes, which the handler processes only while
                                        // this flag is false.
                                        IsStopRead = false;
                                        ShowStatus("步骤10.重置波特率进行中...", true);
                                        ResetBuad();
                                        break;

                                }
                            }
                            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
                        });
                }
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// 初始化不同类型参数及按钮事件
        /// </summary>
        /// <param name="innitial"></param>
        private void initialDiffTypeRec(bool innitial)
        {
            // With false, picks the run type from Cb_CertificateType, gets the matching provider
            // from classSend and sets the packet index back to 0. If a path is entered, it reads
            // the whole file at CertificateFilePath and has Provides.UFlash split it into the
            // packet list. With true it only records the flag. Any failure, such as a missing
            // file, is logged and leaves the previous packet list in place.
            try
            {
                innitialType = innitial;
                if (!innitial)
                {
                    if (Cb_CertificateType.Checked) recordFileType = RecordFileType.RecordCertificateFile;
                    else recordFileType = RecordFileType.RecordFile;
                    classSendAbstract = classSend.GetClassSendAbstract(recordFileType);
                    Provides = classSendAbstract.SendParament(recordFileType);
                    //重发包含计数从0重置
                    FileDataCount = 0;
                    // Only the text box is checked, but the file that is read is
                    // CertificateFilePath, which the browse dialog sets; a path typed into the box
                    // is not read.
                    if (textBoxFilePath.Text.Trim() != "")
                    {
                        var fileSteam = new FileStream(CertificateFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        var length = fileSteam.Length;
                        var data = new byte[length];
                        fileSteam.Read(data, 0, data.Length);
                        fileSteam.Close();
                        bool isSuccesd = false;
                        if (data != null) isSuccesd = true;
                        if (isSuccesd)
                        {
                            ShowStatus("初始化成功（读取文件成功）!", true);
                            // FileLength holds the ready-to-send frames, one per packet. Its Count
                            // is the denominator in all progress text.
                            FileLength = Provides.UFlash(CommonHelper.Address, data, CertificateFilePath, true);
                        }
                    }
                    innitialType = true;
                }
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// 重发处理
        /// </summary>
        /// <param name="serialPortSendModel"></param>
        /// <param name="obj"></param>
        private void OnSerialError(SerialPortSendModel serialPortSendModel, string obj)
        {
            // Handles a failed exchange only for the active UI, and only when the current step
            // name is also a Langs value. It clears the gate, reports the failure and shows the
            // text after the full-width colon in obj; a message without that colon throws, which
            // is only logged. Messages containing the character 7 either retry the progress query,
            // at most twice in a row, or abort to a baud reset. Other messages leave the run
            // stopped until the user acts.
            try
            {
                if (CommonHelper.KeyUI == this.thisKeyName)
                {
                    if (Enum.TryParse(Enum.GetName(this.recordFileState.GetType(), recordStep), out Langs lang))
                    {
                        IsStopRead = false;
                        HelpAction.OnReceiveDataAfterShowString?.Invoke($"{PubLangSer.Lang(Langs.与设备通讯失败)}!");
                        ShowStatus("重发中..." + obj.Split('：')[1], true);
                        if (obj.Contains('7'))
                        {
                            //判断检查命令处理流程异常是通讯异常还是重复进度查询 如果是证书校验跳过
                            if (recordStep == RecordFileState.ProcessSearch && NumProcesSearch < 2)
                            {
                                // NumProcesSearch is cleared only in the else branch below, not by
                                // initialConfig.
                                NumProcesSearch++;
                                IsStopRead = true;
                                SendProcess();
                            }
                            else
                            {
                                NumProcesSearch = 0;
                                ShowStatus(PubLangSer.Lang(lang) + "失败!", true);
                                // ResetBuad starts its task before recordStep is changed. The task
                                // first sleeps 1.5 s, so the step is already ResetBaud when the
                                // replies to its writes arrive.
                                ResetBuad();
                                recordStep = RecordFileState.ResetBaud;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// Central reply handler. e.Sender.Name identifies the register or frame a reply belongs
        /// to, and each case checks recordStep to decide whether to advance, retry or stop. Replies
        /// are ignored unless this UI is active and IsStopRead is false, meaning a send is
        /// outstanding. Cases that break fall through to re-arming the gate and calling SendProcess
        /// for the next step. Cases that return leave the run waiting for a later reply, or end it.
        /// </summary>
        private void OnSingleData_OnResive(object sender, Common.AllEvent.SendEventArgs e)
        {
            try
            {
                if (CommonHelper.KeyUI == this.thisKeyName)
                {
                    try
                    {
                        // Names 97, A1 and a1 end handling at once and leave the gate cleared, so
                        // no further step is sent from this reply.
                        if (e.Sender.Name == "97" || e.Sender.Name == "A1" || e.Sender.Name == "a1")
                        {
                            this.IsStopRead = false;
                            return;
                        }

                        if (!IsStopRead)
                        {
                            switch (e.Sender.Name)
                            {
                                // Register 22 selects the device baud rate: 1 is reported as 38400
                                // and 0 as 9600.
                                case "22":
                                    if (int.TryParse(e.Sender.Content, out int resetBaud))
                                    {
                                        if (resetBaud == 1)
                                            ShowStatus($"设置22寄存器({resetBaud})成功, 当前程序波特率为38400", true);
                                        else if (resetBaud == 0)
                                            ShowStatus($"设置22寄存器({resetBaud})成功, 当前程序波特率为9600", true);
                                    }
                                    // During SetBaud the echo means the device is switching rate.
                                    // The port is closed, reconfigured to 38400 8N1 on the same
                                    // port name and reopened, with a 1 s pause on the event thread
                                    // before WaitSystemPrepare. Outside SetBaud the echo ends a
                                    // baud reset: the text passed to ShowStatus restores the
                                    // Update caption, and nothing more is sent.
                                    if (recordStep == RecordFileState.SetBaud)
                                    {
                                        if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                                        ShowStatus("关闭串口成功!", true);
                                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.ConfigSerialPort(this.downloader.deviceShinebus.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.Port, 38400, 8, StopBits.One, Parity.None);
                                        ShowStatus($" 当前程序波特率为38400", true);
                                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                        ShowStatus("打开串口成功!", true);
                                        System.Threading.Thread.Sleep(1000);
                                        recordStep = RecordFileState.WaitSystemPrepare;
                                    }
                                    else
                                    {
                                        this.ShowStatus("重置波特率成功!", true);
                                        this.IsStopRead = false;
                                        return;
                                    }
                                    break;
                                //进度查询/等待结束
                                case "31":
                                    // Register 31 serves two steps. During ProcessSearch its value
                                    // is the progress percentage; during WaitSystemPrepare the
                                    // reply is the echo of the file-type write.
                                    if (recordStep == RecordFileState.ProcessSearch)
                                    {
                                        if (int.TryParse(e.Sender.Content,out int progess))
                                        {
                                            // 0 to 99 means still running and 100 means done.
                                            // Anything above 100 is treated as a fault code and
                                            // aborts to a baud reset.
                                            if (progess <= 100)
                                            {
                                                if (progess == 100)
                                                {
                                                    ShowStatus($"进度为{progess}%", true);
                                                    ShowStatus("MCU烧录成功!", true);
                                                    // 100 finishes the flash, and the re-arm below sends
                                                    // the ResetBaud step.
                                                    recordStep = RecordFileState.ResetBaud;
                                                }
                                                else
                                                {
                                                    // While the query count is within countProces, the
                                                    // reply is logged and the thread pauses 2 s; the
                                                    // break below then re-arms and sends another
                                                    // register 31 read. Otherwise the run moves to
                                                    // WaitFini.
                                                    if (countProcessSearch <= countProces)
                                                    {
                                                        if (countProces >= 50) countProces++;
                                                        ShowStatus($"进度查询进行中.....进度为{progess}%", true);
                                                        ShowStatus($"进度查询No.{countProcessSearch}次,等待2s中....", true);
                                                        System.Threading.Thread.Sleep(2000);
                                                    }
                                                    else
                                                    {
                                                        recordStep = RecordFileState.WaitFini;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                ShowStatus("失败！故障码：" + progess.ToString(), true);
                                                // The value is logged as a fault code and the run
                                                // moves to the baud reset, which the re-arm below
                                                // starts.
                                                recordStep = RecordFileState.ResetBaud;
                                            }
                                        }
                                    }
                                    else if (recordStep == RecordFileState.WaitSystemPrepare)
                                    {
                                        this.ShowStatus("等待系统就绪，发送文件类型(bin/hex)成功!", true);
                                        // The echo of the file-type write; the run advances to the
                                        // next state in dicRECStep.
                                        recordStep = dicRECStep[recordStep];
                                    }
                                    break;
                                //等待结束
                                case "2":
                                    // Register 2 echoes advance the run during WaitFini. In every
                                    // other step the echo is part of a baud change and is answered
                                    // with a register 22 write. Handling then returns without
                                    // re-arming, so the register 22 reply drives what comes next.
                                    if (recordStep == RecordFileState.WaitFini)
                                    {
                                        this.ShowStatus("等待结束下发成功!", true);
                                        recordStep = dicRECStep[recordStep];
                                    }
                                    else
                                    {
                                        this.ShowStatus("发送命令保存指令成功!", true);
                                        if (!isReSetBaud)
                                        {
                                            // After ResetBuad, register 22 is written from baud:
                                            // 9600 gives 0 and any other value gives 1, matching
                                            // the meanings logged for register 22.
                                            if (baud == 9600) this.downloader.SetSingleData(CommonHelper.Address, 22, 1, "0", false, 1, "ReadFloat", null, true, 6);
                                            else this.downloader.SetSingleData(CommonHelper.Address, 22, 1, "1", false, 1, "ReadFloat", null, true, 6);
                                            isReSetBaud = true;
                                        }
                                        else
                                        {
                                            // At the start of a run register 22 is set to 1, the
                                            // 38400 setting. In other steps with isReSetBaud true,
                                            // nothing further is written.
                                            if (recordStep == RecordFileState.SetBaud) this.downloader.SetSingleData(CommonHelper.Address, 22, 1, "1", false, 1, "ReadFloat", null, true, 6);
                                        }
                                        this.IsStopRead = false;
                                        return;
                                    }
                                    break;
                                //发送失败
                                case "97":
                                case "21":
                                case "17":
                                    // Frame replies are examined only when they are exactly 9
                                    // bytes long. The two hex characters at offset 4 of their hex
                                    // text are the status code compared below.
                                    byte[] payload = e.Sender.ByteContent;

                                    if (payload != null)
                                    {
                                        if (payload.Count() == 9)
                                        {
                                            string str2 = "";
                                            string str1 = "";
                                            try
                                            {
                                                str1 = ShineBus.Common.HelperConvert.BytesToHexStringSplitByChar(payload, "");
                                                str2 = str1.Substring(4, 2);
                                                if (recordFileType == RecordFileType.RecordCertificateFile)
                                                {
                                                    //查找是否包含失败指令
                                                    if (str2 == "05")
                                                    {
                                                        // For certificate runs, code 05 acknowledges the
                                                        // check command, so the run goes straight to the
                                                        // baud reset.
                                                        ShowStatus("发送检查命令成功!", true);
                                                        recordStep = RecordFileState.ResetBaud;
                                                    }
                                                    else if (str2 == "04")
                                                    {
                                                        // Code 04 acknowledges a data packet, and characters
                                                        // 10 to 13 of the hex text form its big-endian
                                                        // packet counter. After packet index 9 is sent,
                                                        // FileDataCount is 10, so a counter of 0x0009
                                                        // matches and the run goes on to the next packet.
                                                        var dataCount = Convert.ToInt32(str1.Substring(10, 2), 16) * 256 
                                                            + Convert.ToInt32(str1.Substring(12, 2), 16);
                                                        if (FileDataCount != dataCount + 1)
                                                        {
                                                            //  判断重发来对字典进行重发
                                                            this.IsStopRead = false;
                                                            // The counter rises before the test, so one packet
                                                            // gets up to six resends and the seventh mismatch
                                                            // aborts the run. The counter resets when a new
                                                            // packet is sent for the first time.
                                                            IsResendData++;
                                                            if (IsResendData < 7)
                                                            {
                                                                ShowStatus("   重发中,进度:" + $" {FileDataCount + 1}/{FileLength.Count}" + $"  {Math.Round((FileDataCount + 1) / double.Parse(FileLength.Count.ToString()), 4) * 100}%", true);
                                                                System.Threading.Thread.Sleep(200);
                                                                // Handling returns after a resend without re-arming
                                                                // the gate, so the next reply is again checked
                                                                // against the same FileDataCount.
                                                                this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.FileLength[FileDataCount], true, true);
                                                                return;
                                                            }
                                                            else
                                                            {
                                                                recordStep = RecordFileState.ResetBaud;
                                                                this.IsStopRead = false;
                                                                // Resetting manual blocks any pending SendProcess
                                                                // task, and the replies to the reset task's writes
                                                                // end the run.
                                                                manual.Reset();
                                                                ResetBuad();
                                                                ShowStatus("烧录失败!", true);
                                                                return;
                                                            }

                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //查找是否包含失败指令
                                                    str1 = ShineBus.Common.HelperConvert.BytesToHexStringSplitByChar(payload, "");
                                                    // File runs use other codes: 03 is a CRC rejection,
                                                    // 05 acknowledges a data packet and is checked as in
                                                    // the certificate branch, and 06 acknowledges the
                                                    // end command. Any other code goes straight to the
                                                    // generic success handling below.
                                                    switch (str2)
                                                    {
                                                        //处理重发CRC操作回报失败异常
                                                        case "03":
                                                            //重发CRC校验
                                                            if (!IsCRCResendSuccess)
                                                            {
                                                                // Only one CRC resend is made per run, since
                                                                // initialConfig clears the flag. A second 03 is
                                                                // logged as success and the run advances.
                                                                ShowStatus("重发CRC校验中......", true);
                                                                //原始值
                                                                string crcCode = CRC32.GetFileCRC32(CertificateFilePath).PadLeft(8, '0');
                                                                this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.Provides.CRCCheck(CommonHelper.Address, crcCode), true, true);
                                                                IsCRCResendSuccess = true;
                                                                // Returning without re-arming lets the device's
                                                                // answer to the resent CRC be handled as a new reply
                                                                // at the same step.
                                                                return;
                                                            }
                                                            ShowStatus("重发CRC校验成功!", true);
                                                            break;
                                                        //发送报文失败重发处理
                                                        case "05":
                                                            var dataCount = Convert.ToInt32(str1.Substring(10, 2), 16) * 256 + Convert.ToInt32(str1.Substring(12, 2), 16);
                                                            if (FileDataCount != dataCount + 1)
                                                            {
                                                                //  判断重发来对字典进行重发
                                                                this.IsStopRead = false;
                                                                IsResendData++;
                                                                if (IsResendData < 7)
                                                                {
                                                                    ShowStatus("   重发进度:" + $" {FileDataCount + 1}/{FileLength.Count}" + $"  {Math.Round((FileDataCount + 1) / double.Parse(FileLength.Count.ToString()), 4) * 100}%", true);
                                                                    // Same resend rule as for certificate runs, without
                                                                    // the 200 ms pause before resending.
                                                                    this.downloader.SendCustomDataMethod(downloader.SerialHelpeName, this.FileLength[FileDataCount], true, true);
                                                                    return;
                                                                }
                                                                else
                                                                {
                                                                    recordStep = RecordFileState.ResetBaud;
                                                                    manual.Reset();
                                                                    ResetBuad();
                                                                    ShowStatus("烧录失败!", true);
                                                                    return;
                                                                }
                                                            }
                                                            break;
                                                        case "06":
                                                            ShowStatus("发送结束命令已成功!", true);
                                                            ShowStatus("等待5秒中", true);
                                                            // Sleeps 5 s on the event thread before the run
                                                            // advances.
                                                            System.Threading.Thread.Sleep(5000);
                                                            break;
                                                    }
                                                }
                                                // Generic completion, applied only when the step
                                                // name is also a Langs value. Every step except
                                                // ProcessSearch and UPdateFlash is logged as
                                                // successful, and all of them except ResetBaud then
                                                // advance through dicRECStep. UPdateFlash stays put
                                                // so the re-arm below sends the next packet;
                                                // ResetBaud stays put so its own sequence finishes
                                                // it.
                                                if (Enum.TryParse(Enum.GetName(this.recordFileState.GetType(), recordStep), out Langs lang))
                                                {
                                                    if (e.Sender.Name != "97")
                                                    {
                                                        if (recordStep != RecordFileState.ProcessSearch)
                                                        {
                                                            if (recordStep != RecordFileState.UPdateFlash)
                                                                ShowStatus(PubLangSer.Lang(lang) + "成功!", true);
                                                            if (recordStep != RecordFileState.UPdateFlash && recordStep != RecordFileState.ResetBaud)
                                                            {
                                                                if (recordFileType == RecordFileType.RecordCertificateFile && recordStep == RecordFileState.ProcessSearch) recordStep = RecordFileState.SetBaud;
                                                                else recordStep = dicRECStep[recordStep];
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
                                        }
                                    }
                                    break;
                                // The echo of the target-select write. WaitSystemPrepare has
                                // already moved the step to SendFileLength, so this case normally
                                // only leads to the re-arm. The SetBaud check advances only if the
                                // echo arrives while the run is still at SetBaud.
                                case "20001":
                                    if (recordStep == RecordFileState.SetBaud)
                                        recordStep = dicRECStep[recordStep];
                                    break;
                            }
                            // Every case that breaks ends here: the gate is armed and the request
                            // for the current, possibly new, recordStep is sent.
                            IsStopRead = true;
                            SendProcess();
                        }
                    }
                    catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
                }
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
       
        /// <summary>
        /// 重置文件类型事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxVisibleControl_CheckedChanged_1(object sender, EventArgs e)
        {
            // Both display check boxes share this handler and are told apart by Tag. Row 3 of the
            // layout holds the frame log box: checked gives it a 50 percent row, unchecked
            // collapses it to zero height.
            var cb = (CheckBox)sender;
            var cbTag = cb.Tag.ToString();
            if (cbTag == "Message")
            {
                if (cb.Checked)
                {
                    tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Percent;
                    tableLayoutPanel1.RowStyles[3].Height = 100 / 2;
                }
                else
                {
                    tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.RowStyles[3].Height = 0;
                }
            }
            else if (cbTag == "Speed")
            {
                // Tag Speed shows or hides the panel with the three timing labels.
                panel3.Visible = cb.Checked ? true : false;

            }
        }
        /// <summary>
        /// 是否显示波特流程日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenOldVer_Click(object sender, EventArgs e)
        {
            // Raises OnShowCommunicationLog with true and closes the shared port. The delegate is
            // invoked directly, so a subscriber must be attached before this button is used.
            // SendProcess reopens the port before its next send.
            this.IsShowLog = true;
            this.OnShowCommunicationLog(IsShowLog);
            if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
        }

        /// <summary>
        /// 重置波特率处理
        /// </summary>
        private void ResetBuad()
        {
            // Restores the device's normal baud rate on a background task. After a 1.5 s pause it
            // clears isReSetBaud, reopens the port if needed and writes 1 to register 2. The echo
            // of that write is answered with a register 22 write from baud, and the register 22
            // echo logs the reset and restores the Update caption. The method returns at once, so
            // a caller that sets recordStep right after calling it does so before the pause ends.
            Task.Factory.StartNew(
                             () =>
                             {
                                 try
                                 {
                                     ShowStatus("重置波特率中...", true);
                                     Thread.Sleep(1500);
                                     isReSetBaud = false;
                                     if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected) ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                     this.downloader.SetSingleData(CommonHelper.Address, 2, 1, "1", false, 1, "ReadFloat", null, true, 6);
                                     
                                 }
                                 catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
                             });
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // Browse and Update share this handler and are told apart by Name. Each click first
            // resets recordStep and per-run state. After the switch, initialDiffTypeRec rebuilds
            // the provider and packet list whenever innitialType was cleared, which both the
            // browse path and the start path do.
            try
            {
                //每次点击下载按钮设置步骤就重置步骤到准备设置波特率
                recordStep = RecordFileState.SetBaud;
                Button button = (Button)sender;
                 initialConfig();
                switch(button.Name)
                {
                    #region 浏览操作区
                    case "buttonBrowse":
                        // Browsing aborts any run in progress with a baud reset before a new file
                        // is picked.
                        ResetBuad();
                        recordStep = RecordFileState.ResetBaud;
                        initialConfig();
                        innitialType = false;
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        //如果还没有选择文件的话 显示hex 如果已经选择证书类型就显示pem不能更改筛选器的数量 在此只是更改显示内容
                        openFileDialog.Filter = "hex文件|*.hex|bin文件|*.bin|mot文件|*.mot";
                        openFileDialog.FileName = "hex文件";
                        // readFile mirrors Cb_CertificateType, so certificate runs offer only .pem
                        // files.
                        if (readFile)
                        {
                            openFileDialog.Filter = "pem文件|*.pem";
                            openFileDialog.FileName = "pem文件";
                        }
                        openFileDialog.Title = "选择要发送的文件...";
                        // Cancelling keeps the previous path, and initialDiffTypeRec still runs
                        // after the switch.
                        if (openFileDialog.ShowDialog() != DialogResult.OK) break;
                        //获取文本路径
                        CertificateFilePath = openFileDialog.FileName;
                        this.textBoxFilePath.Text = CertificateFilePath;
                        break;
                    #endregion
                    #region 开始操作区
                    case "buttonUpdate":
                        // The port is closed first so it can be reconfigured.
                        if (!string.IsNullOrEmpty(textBoxFilePath.Text))
                        {
                            //串口先关闭 后重置波特率
                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();

                            // The caption holds the run state. The Update text means idle, and a
                            // click starts a run; any other text means a run is active, and a
                            // click stops it.
                            if (buttonUpdate.Text == PubLangSer.Lang(Langs.Export_update))
                            {
                                ShowStatus("重置波特率中,请稍后...", true);
                                // Reopens at baud, the rate StopRecordFile copied from
                                // CommonHelper.BoudRate; baud stays 0 until StopRecordFile has
                                // run. The 1 s sleep runs on the UI thread.
                                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.ConfigSerialPort(this.downloader.deviceShinebus.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.Port, baud, 8, StopBits.One, Parity.None);
                                Thread.Sleep(1000);
                                //记录文件初始化
                                innitialType = false;
                                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected) ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                {
                                    IsStopRead = true;
                                    button.Text = PubLangSer.Lang(Langs.Update_Generating);
                                    // Arms the gate and starts the first SendProcess task, which
                                    // waits on manual until the Set on the next line. The packet
                                    // list is rebuilt by initialDiffTypeRec after this switch,
                                    // while the run is still at SetBaud.
                                    SendProcess();
                                    manual.Set();//通知动作
                                }
                                else ShowStatus("串口打开不成功!", true);
                            }
                            else
                            {
                                // Stop: the step becomes ResetBaud, the gate is cleared and manual
                                // is reset so no pending task sends, and then the device baud rate
                                // is restored.
                                recordStep = RecordFileState.ResetBaud;
                                this.IsStopRead = false;
                                manual.Reset();
                                button.Text = PubLangSer.Lang(Langs.Export_update);
                                ResetBuad();
                            }
                        }
                        else ShowStatus("请输入正确路径!", false);
                        break;
                        #endregion

                }
              
                initialDiffTypeRec(innitialType);
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// 是否重置波特率选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxResetBaud_CheckedChanged(object sender, EventArgs e)
        {
            // Acts as a one-shot button. Checking it starts a baud reset and unchecks the box,
            // which raises this handler again with Checked false, and that call does nothing.
            if (Cb_ResetBaud.Checked)
            {
                ResetBuad();
                IsStopRead = false;
                Cb_ResetBaud.Checked = false;
            }
        }
        /// <summary>
        /// 展示状态值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="color"></param>
        private void ShowStatus(string str, bool color = true)
        {
            // Appends a line stamped HH:mm:ss:fff to the step log through HelperWin.UpdateUI, in
            // red when color is false and black otherwise, and sets the control font each time.
            // Three exact phrases (flash success, baud reset done and fault code) also restore the
            // Update caption. Flash success and fault code are also copied into lbResut. Changing
            // those message texts elsewhere breaks this link.
            HelperWin.UpdateUI(this, () =>
                {
            if (!color) this.richTextBuffer.AppendTextColorFont("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + str, System.Drawing.Color.Red, this.Font = new System.Drawing.Font("微软雅黑", 9F), true);
            else this.richTextBuffer.AppendTextColorFont("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + str, System.Drawing.Color.Black, this.Font = new System.Drawing.Font("微软雅黑", 9F), true);
            if (str.Contains("MCU烧录成功!") || str.Contains("重置波特率成功!") || str.Contains("失败！故障码"))
            {
                buttonUpdate.Text = PubLangSer.Lang(Langs.Export_update);
                if (str.Contains("MCU烧录成功!") || str.Contains("失败！故障码")) lbResut.Text = str;
            }
            lbResut.ForeColor = Color.Red;
                });

        }
        /// <summary>
        /// 展示报文值
        /// </summary>
        /// <param name="strSend"></param>
        /// <param name="str"></param>
        /// <param name="color"></param>
        private void ShowDataByte(string strSend, byte[] str, bool color = true)
        {
            // Logs a frame as space-separated hex and updates the timing labels. A prefix
            // containing 下行 marks a sent frame and records the gap since the previous send. Any
            // other prefix marks a received frame, which records the gap since the previous
            // receive and the gap from the last send; that last gap is also appended to the line.
            // A frame sent at 10.100 s and answered at 10.145 s shows [45ms].
            try
            {
                HelperWin.UpdateUI(this, () =>
                    {
                string content = ShineBus.Common.HelperConvert.BytesToHexStringSplitByChar(str, " ");
                DateTime date2 = System.DateTime.Now;
                if (strSend.Contains(("下行")))
                {

                    TimeSpan d1 = date2 - oldSendDateTime;
                    oldSendDateTime = date2;//记录上次文件数据时间
                    lb_SendSpeed.Text = " 发送速度：" + d1.TotalMilliseconds.ToString() + "ms";
                }
                else
                {
                    TimeSpan d2 = date2 - oldReceivedDateTime;
                    oldReceivedDateTime = date2;//记录上次文件数据时间
                    lb_ReceivedSpeed.Text = " 接收速度：" + d2.TotalMilliseconds.ToString() + "ms";
                    TimeSpan d3 = oldReceivedDateTime - oldSendDateTime;
                    lb_totalSpeed.Text = "速度：" + d3.TotalMilliseconds.ToString() + "ms";
                    strSend += string.Format(" [{0}ms]  ", (d3.TotalMilliseconds));
                }
                // Received frames are written in blue and sent frames in black.
                if (!color)
                    this.rtbRunByte.AppendTextColorFont(strSend + content, Color.Blue, this.Font = new Font("微软雅黑", 9F), true);
                else
                    this.rtbRunByte.AppendTextColorFont(strSend + content, System.Drawing.Color.Black, this.Font = new Font("微软雅黑", 9F), true);
                    });
            }
            catch (Exception ex) { DuiHelperLog.WriteErrorLog(ex); }
        }
        /// <summary>
        /// 显示发送报文
        /// </summary>
        /// <param name="obj"></param>
        private void OnShowByte(byte[] obj)
        {
            // As with the reply handlers, only the active UI logs frames. The 下行 in this prefix is
            // what ShowDataByte uses to mark the frame as sent.
            if (CommonHelper.KeyUI == this.thisKeyName)
                ShowDataByte("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下行报文:", obj, true);
        }
        /// <summary>
        /// 显示接收报文
        /// </summary>
        /// <param name="obj"></param>
        private void OnShowReByte(byte[] obj)
        {
            // Received frames carry the port's current baud rate in the prefix, which shows in the
            // log when the switch to 38400 took effect.
            if (CommonHelper.KeyUI == this.thisKeyName)
                ShowDataByte($"[{DateTime.Now.ToString("HH:mm:ss:fff")}] {downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.BoudRate}上行报文:", obj, false);
        }
        /// <summary>
        /// 证书类型选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxCertificateType_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the type switches the browse filter through readFile and rebuilds the
            // provider and packets at once for the current path.
            readFile = Cb_CertificateType.Checked;
            initialDiffTypeRec(false);
        }
        /// <summary>
        /// 目标设备选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps list positions 0 to 2 to selectIndex 1 to 3, the value written to register
            // 20001. An index of -1, meaning no selection, keeps the previous value.
            if (comboBoxDeviceType.SelectedIndex != -1) selectIndex = comboBoxDeviceType.SelectedIndex + 1;
        }
        /// <summary>
        /// 清空窗体事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The three context menu items share this handler and are told apart by Name. The two
            // clear items each empty one log box.
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem.Name == "tSMIClear1") richTextBuffer.Clear();
            else if (toolStripMenuItem.Name == "tSMIClear2") rtbRunByte.Clear();
            else if(toolStripMenuItem.Name== "tsmiExportStep")
            {
                // The export joins the step log and the frame log into one text file. Nothing is
                // written if both boxes are empty.
                string time = DateTime.Now.ToString("yyyy-MM-dd-hhmmss");
                SaveFileDialog dg = new SaveFileDialog
                {
                    Filter = "文本文件(*.txt)|*.txt",
                    FileName = "烧录流程_" + time + ".txt",
                    FilterIndex = 0,
                    RestoreDirectory = true,
                    CreatePrompt = false,
                    Title = "保存为txt文件"
                };
                if (dg.ShowDialog() == DialogResult.OK)
                {
                    if (richTextBuffer.Text.Count() > 0|| rtbRunByte.Text.Count()>0)
                    {
                        if (DuiHelperFile.SaveFile(this.richTextBuffer.Text + this.rtbRunByte.Text, dg.FileName))
                            ShowStatus("导出烧录流程成功!", true);
                    }
                }

            }
        
        }
        /// <summary>
        /// 停止烧录处理
        /// </summary>
        public void StopRecordFile()
        {
            // Public stop for the host. It clears both logs and the path, closes the gate, resets
            // manual so pending tasks wait, and restores the idle caption. If Cb_CertificateType
            // was checked, unchecking it raises its handler, which rebuilds a file-type provider
            // without reading a file, since the path is now empty. baud is copied from
            // CommonHelper.BoudRate for the next ResetBuad and the next run start.
            richTextBuffer.Clear();
            rtbRunByte.Clear();
            IsStopRead = false;
            manual.Reset();
            textBoxFilePath.Text = "";
            Cb_CertificateType.Checked = false;
            buttonUpdate.Text = PubLangSer.Lang(Langs.Export_update);
            baud = CommonHelper.BoudRate;
        }
    }
}
