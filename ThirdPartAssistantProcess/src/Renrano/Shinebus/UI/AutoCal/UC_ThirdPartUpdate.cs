/*
 * Reads battery cluster, module and cell data over a serial Modbus link and shows it in data
 * grids. The constructor loads register definitions from an Excel table, builds the cluster grids
 * and attaches OnResolveParaData to the shared downloader. Pressing the read button creates
 * cancellationTokenSource, which must exist before any reply is decoded. AReadAddressRegister then
 * reads the module and cell counts once, builds the module and cell grids, and polls every address
 * block in a loop. Each reply is decoded on the thread pool into the matching models in
 * dicDifferentTypeTotal, and a 500 ms timer redraws the grids.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.Common;
using Renrano.ThirdPartAssistantProcess.UI;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using ShineBus.Model;
using ShineBus.SerialPortHelper;

using static ShineBus.SerialPortHelper.ServerSerialPort;

namespace Renrano.Shinebus.UI.AutoCal
{

    /// <summary>
    /// The grids bind to the very model objects held in dicDifferentTypeTotal, or to lists holding
    /// the same references. Writing a decoded value into a model is therefore enough for the next
    /// grid refresh to show it.
    /// </summary>
    public class UC_ThirdPartUpdate : BaseUC
    {
        /// <summary>
        /// 初始化
        /// </summary>
        private bool isInitial = false;
        /// <summary>
        /// Every model the reply decoder searches, matched by address, function code and slave ID.
        /// It starts with the Excel defaults, and InitialBM appends the module and cell models.
        /// </summary>
        private List<VM_GeneralModelMVVMModel> dicDifferentTypeTotal = null;
        /// <summary>
        /// One entry per distinct read request: address, function code, slave ID, ratio "1" and
        /// register count. ProcessRegisterDataAsync waits on an entry's PropertityChangedAction,
        /// and ResolveReceivedArrayData fires it when a reply of that shape arrives.
        /// </summary>
        private List<VM_GeneralModelMVVMModel> dicDifferentTypeTotalSending = new List<VM_GeneralModelMVVMModel>();
        /// <summary>
        /// Module count read from register 3120. intialAddress uses it to space the module read
        /// blocks.
        /// </summary>
        public int CurrentBMCount = 0;
        /// <summary>
        /// Cell count per module, read from register 10024.
        /// </summary>
        public int CurrentChipsCount = 0;
        private static bool isSendHoldingRegisterInterval = false;
        private static bool isSendinputRegisterInterval = false;
        /// <summary>
        /// Shared serial downloader taken from the main form. Its SerialHelpeName selects this
        /// control's port entry in ShinebusDevice.DicServerSerialPort.
        /// </summary>
        private Downloader downloader = null;
        private Device ShinebusDevice = null;
        /// <summary>
        /// 默认值
        /// </summary>
        public List<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels = new List<VM_GeneralModelMVVMModel>();
        public List<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels_Default = new List<VM_GeneralModelMVVMModel>();
        private List<VM_GeneralModelMVVMModel> dicDifferentTypeBM = null;
        private object CurrentSheetName;
        public List<DataGridView> BM_DataGridView;
        public List<DataGridView> PM_DataGridView;
        /// <summary>
        /// Cluster binding lists keyed 1 to 3, one per cluster panel. Each wraps the list in
        /// dicDifferentType_PM with the same key, so both hold the same objects.
        /// </summary>
        private readonly Dictionary<int, BindingList<VM_GeneralModelMVVMModel>> dicDifferentTypeBinding_PM = new Dictionary<int, BindingList<VM_GeneralModelMVVMModel>>();
        /// <summary>
        /// Cell binding lists and the cell lists on the following lines are keyed by the 0-based
        /// module index. The module dictionaries use 1-based keys.
        /// </summary>
        private readonly Dictionary<int, BindingList<VM_GeneralModelMVVMModel>> dicDifferentTypeBinding_Chips = new Dictionary<int, BindingList<VM_GeneralModelMVVMModel>>();
        private readonly Dictionary<int, List<VM_GeneralModelMVVMModel>> dicDifferentType_PM = new Dictionary<int, List<VM_GeneralModelMVVMModel>>();
        private readonly Dictionary<int, List<VM_GeneralModelMVVMModel>> dicDifferentType_Chips = new Dictionary<int, List<VM_GeneralModelMVVMModel>>();
        private readonly Dictionary<int, BindingList<VM_GeneralModelMVVMModel>> dicDifferentTypeBindingBM_list = new Dictionary<int, BindingList<VM_GeneralModelMVVMModel>>();
        private readonly Dictionary<int, List<VM_GeneralModelMVVMModel>> dicDifferentType_BM = new Dictionary<int, List<VM_GeneralModelMVVMModel>>();
        /// <summary>
        /// Read plans: the key is the function code text ("3" or "4") and the value is the start
        /// address of each block to request. ReadRegisterGroupsAsync walks them key by key.
        /// </summary>
        private Dictionary<string, List<ushort>> AddrsssList_Chips = new Dictionary<string, List<ushort>>();
        private Dictionary<string, List<ushort>> AddrsssList_BM = new Dictionary<string, List<ushort>>();
        private Dictionary<string, List<ushort>> AddrsssList_PM = new Dictionary<string, List<ushort>>();
        private Dictionary<string, List<ushort>> AddrsssList_EM = new Dictionary<string, List<ushort>>();
        /// <summary>
        /// Created by the read button for each session. ResolveReceivedArrayData ignores replies
        /// while it is null, and cancelling it ends the polling loop, the grid refresh loop and
        /// pending decodes.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        private static Action<string> action;
        string TranslatePath = string.Empty;
        string UIName = "485_Parameter"; //界面名字
        /// <summary>
        /// Config\TempxlsxFile under the program folder. It holds the register table and is the
        /// folder button2 opens in Explorer.
        /// </summary>
        private string MessageTempxlsxFileDirection = Path.Combine(Service.ProgramDirWithBin, "Config", "TempxlsxFile");
        List<Control> listcontrol = new List<Control>();
        public string SettingFilePath = string.Empty;
        /// <summary>
        /// Per-block address windows for cell registers, filled in the constructor. Blocks are 60
        /// registers apart from 16000; voltages use the first 24 addresses of a block (16000 to
        /// 16023) and temperatures the next 24 (16024 to 16047).
        /// </summary>
        List<long> listChipsStartRegisterTotal_start = null;
        List<long> listChipsStartRegisterTotal_END = null;
        List<long> listChipsStartRegisterVV_pstart = null;
        List<long> listChipsStartRegisterVV_END = null;
        List<long> listChipsStartRegisterTempStart = null;
        List<long> listChipsStartRegisterTempEND = null;
        /// <summary>
        /// Every grid built by the three grid setup methods. The refresh loop redraws all of them
        /// every 500 ms while reading.
        /// </summary>
        private List<DataGridView> dataGridViews = new List<DataGridView>();
        public Action<string> PropertityChangedAction = null;
        private EnsureMinimumExecutionTimeHelper minimumExecutionTimeHelper = new EnsureMinimumExecutionTimeHelper();
        /// <summary>
        /// Both task fields are set back to null when the session's token is cancelled.
        /// </summary>
        private Task CheckinitialisSendHoldingRegisterIntervalThreadAsync1 = null;
        private Task CheckinitialisSendHoldingRegisterIntervalThreadAsync2 = null;
        private IContainer components = null;

        /// <summary>
        /// The Excel models must be loaded before the cluster grids and read plans are built from
        /// them. The reply handler is attached only once the downloader and device are known.
        /// </summary>
        public UC_ThirdPartUpdate(Device ShineBusDownload)
        {
            InitializeComponent();
            try
            {
                CurrentSheetName = "ShineBus自动升级测试工步";
                TranslatePath = Path.Combine(MessageTempxlsxFileDirection, "BatteryDataPortConfigurationTable.xlsx");
                // UploadConfigDatatable, called on the next line, overwrites this with
                // Config\485_Parameter_Setting.dat under the program folder.
                SettingFilePath = Path.Combine(MessageTempxlsxFileDirection, "UpdateThirdPart.txt");
                (List<Dictionary<string, DataTable>>, Dictionary<string, List<VM_GeneralModelMVVMModel>>) Tuple_TranslateExcelDT = UploadConfigDatatable(TranslatePath);
                // Flattens the Environment2 groups into one list. These same objects become the
                // cluster grid rows and the first entries of dicDifferentTypeTotal.
                vM_UniformModelMVVMModels_Default.AddRange(Tuple_TranslateExcelDT.Item2.SelectMany(o => o.Value));
                //chips
                listChipsStartRegisterTotal_start = GenerateOffsetList(16000, 60, 9000);
                listChipsStartRegisterTotal_END = GenerateOffsetList(16060, 60, 9000);
                listChipsStartRegisterVV_pstart = GenerateOffsetList(16000, 60, 9000);
                // Each voltage window ends 23 past its block start, so a block holds 24 cell
                // voltages. The temperature windows on the next two lines cover the following 24
                // addresses.
                listChipsStartRegisterVV_END = GenerateOffsetList(16023, 60, 9000);
                listChipsStartRegisterTempStart = GenerateOffsetList(16024, 60, 9000);
                listChipsStartRegisterTempEND = GenerateOffsetList(16047, 60, 9000);
                //BMS
                PM_DataGridView = new List<DataGridView>();
                // Deferred query over the 04 cluster group. Panel 2 shows its first 20 rows and
                // panel 3 the rest; 45 rows give 20 and 25.
                var PM_List = vM_UniformModelMVVMModels_Default.Where(o => o.Environment2.Contains("电池簇04数据"));
                // Panel 1 gets the 03 cluster group. InitialPM stores the three panels under keys
                // 1, 2 and 3 in dicDifferentType_PM and dicDifferentTypeBinding_PM.
                InitialPM(1, 1, panel_PM1, vM_UniformModelMVVMModels_Default.Where(o => o.Environment2.Contains("电池簇03数据")));
                InitialPM(2, 1, Panel_PM2, PM_List.Skip(0).Take(20).ToList());
                InitialPM(3, 1, Panel_PM3, PM_List.Skip(20).ToList());
                AddrsssList_PM = new Dictionary<string, List<ushort>>();
                // Block start addresses for both cluster groups, each keyed by its function code.
                // The Add calls below throw if both groups yield the same key, and the catch then
                // reports the configuration message.
                var listPMHold = InitialRegisterAddressCode_VM_UniformModelMVVMModel(vM_UniformModelMVVMModels_Default.Where(o => o.Environment2.Contains("电池簇04数据")).ToList(), (ushort)UC_SystemSettingSerialPort.SysteminfoModels.PMReadHoldingRegisterSingleCount);
                var listPMInput = InitialRegisterAddressCode_VM_UniformModelMVVMModel(vM_UniformModelMVVMModels_Default.Where(o => o.Environment2.Contains("电池簇03数据")).ToList(), (ushort)UC_SystemSettingSerialPort.SysteminfoModels.BMReadHoldingRegisterSingleCount);
                foreach (var elements in listPMHold)
                {
                    AddrsssList_PM.Add(elements.Key, elements.Value);
                }
                foreach (var elements in listPMInput)
                {
                    AddrsssList_PM.Add(elements.Key, elements.Value);
                }
                dicDifferentTypeTotal = new List<VM_GeneralModelMVVMModel>();
                dicDifferentTypeTotal.AddRange(vM_UniformModelMVVMModels_Default);
                // ColCount carries the slave ID. ResolveReceivedArrayData keeps a model only when
                // its ColCount equals the reply's slave code.
                foreach (var item in dicDifferentTypeTotal)
                    item.ColCount = UC_SystemSettingSerialPort.SysteminfoModels.SalveID;
                downloader = SerialPortAssistant.Frm_MainForm_SerialPort._Downloader;
                ShinebusDevice = ShineBusDownload;
                // From here on, every reply the shared downloader raises is passed to
                // OnResolveParaData.
                downloader.OnReceivedListDataHandler += OnResolveParaData;
                // Each time the main form raises ShowMenuName, reading is stopped through SetStop.
                Frm_MainForm.ShowMenuName += (o) =>
                {
                    SetStop();
                };
                // This is the last step, so if any earlier step throws, OverTimeRepeatTimes is
                // left unchanged.
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.OverTimeRepeatTimes = 0;
            }
            catch (Exception ex)
            {
                // A failure while loading the configuration goes to RichboxOutputStringNew instead
                // of propagating. The control is still created with whatever was set up before the
                // failure.
                RichboxOutputStringNew("请检查配置文件是否填写正确!");
                RichboxOutputStringNew(ex.Message ?? "");

            }
        }
        /// <summary>
        /// 停止动作
        /// </summary>
        public override void SetStop()
        {
            // cancellationTokenSource is null before the first read press, so the null-conditional
            // call lets SetStop run at any time.
            cancellationTokenSource?.Cancel();

            // Same steps as the stop branch of button_read_Click. Here the button text is set
            // through HelperWin.UpdateUI, so the call may come from outside the UI thread.
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();

            HelperWin.UpdateUI(this, () =>
            {
                button_Run.Text = "读取";
            });

        }
        #region N个盒子
        /// <summary>
        /// datasource填充
        /// </summary>
        /// <param name="dictionary"></param>
        private void UpdateDataSource(Dictionary<int, List<VM_GeneralModelMVVMModel>> dictionary)
        {
            // Assigns each model's DataSource its own value, so any logic in that property's
            // setter runs again without changing the value.
            foreach (var pair in dictionary)
            {
                var itemList = pair.Value;

                foreach (var item in itemList)
                {
                    item.DataSource = item.DataSource;
                }
            }
        }

        /// <summary>
        /// 初始横坐标地址
        /// </summary>
        private void intialAddress()
        {
            // Rebuilds all four read plans from the system settings on every polling pass,
            // replacing the plans built by the constructor and InitialBM. The cluster and energy
            // plans hold one start address per function code, and the cell plan is regrouped from
            // the cell models. An exception leaves the plans as far as they got.
            try
            {
                AddrsssList_BM.Clear();
                AddrsssList_PM.Clear();
                AddrsssList_Chips.Clear();
                AddrsssList_EM.Clear();
                VM_DeviceBMSSettingModel Info = UC_SystemSettingSerialPort.SysteminfoModels;

                Dictionary<string, List<ushort>> AddrsssList_PMtemp = new Dictionary<string, List<ushort>>();
                // The loop body runs once, so the cluster plan is just the configured holding and
                // input start addresses.
                for (int countPM = 0; countPM < 1; countPM++)
                {
                    AddrsssList_PMtemp.Add("3", new List<ushort> { (ushort)Info.PMReadHoldingRegisterStartAddress });
                    AddrsssList_PMtemp.Add("4", new List<ushort> { (ushort)Info.PMReadInputRegisterSingleStartAddress });

                }

                AddrsssList_PM = AddrsssList_PMtemp;
                // One block per module, spaced by the per-module register count. With start 1000,
                // count 40 and three modules, the holding plan becomes 1000, 1040, 1080. With
                // CurrentBMCount 0, no module plan is made and AddrsssList_BM stays empty.
                for (int countBM = 0; countBM < CurrentBMCount; countBM++)
                {
                    if (!AddrsssList_BM.ContainsKey("3"))
                    {
                        AddrsssList_BM["3"] = new List<ushort> { (ushort)Info.BMReadHoldingRegisterStartAddress };
                    }
                    else
                    {
                        // The cast to ushort wraps sums above 65535 instead of throwing.
                        ushort newAddress = (ushort)(Info.BMReadHoldingRegisterStartAddress + countBM * Info.BMReadHoldingRegisterSingleCount);
                        if (!AddrsssList_BM["3"].Contains(newAddress))
                        {
                            AddrsssList_BM["3"].Add(newAddress);
                        }
                    }


                    if (!AddrsssList_BM.ContainsKey("4"))
                    {
                        AddrsssList_BM["4"] = new List<ushort> { (ushort)Info.BMReadInputRegisterStartAddress };
                    }
                    else
                    {
                        ushort newAddress = (ushort)(Info.BMReadInputRegisterStartAddress + countBM * Info.BMReadInputRegisterSingleCount);
                        if (!AddrsssList_BM["4"].Contains(newAddress))
                        {
                            AddrsssList_BM["4"].Add(newAddress);
                        }
                    }


                }
                // The loop body runs once, so the energy plan is only the configured holding and
                // input start addresses.
                for (int countEM = 0; countEM < 1; countEM++)
                {
                    if (!AddrsssList_EM.ContainsKey("3"))
                    {
                        AddrsssList_EM["3"] = new List<ushort> { (ushort)Info.EMReadHoldingRegisterStartAddress };
                    }
                    else
                    {
                        ushort newAddress = (ushort)(Info.EMReadHoldingRegisterStartAddress + countEM * Info.EMReadHoldingRegisterSingleCount);
                        if (!AddrsssList_EM["3"].Contains(newAddress))
                        {
                            AddrsssList_EM["3"].Add(newAddress);
                        }
                    }


                    if (!AddrsssList_EM.ContainsKey("4"))
                    {
                        AddrsssList_EM["4"] = new List<ushort> { (ushort)Info.EMReadInputRegisterStartAddress };
                    }
                    else
                    {
                        ushort newAddress = (ushort)(Info.EMReadInputRegisterStartAddress + countEM * Info.EMReadInputRegisterSingleCount);
                        if (!AddrsssList_EM["4"].Contains(newAddress))
                        {
                            AddrsssList_EM["4"].Add(newAddress);
                        }
                    }


                }
                // The cell plan comes from the cloned cell models shown in the cell grids, with
                // blocks sized by the cell input register count.
                List<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModelsTemp = new List<VM_GeneralModelMVVMModel>();
                foreach (var item in dicDifferentType_Chips.Keys)
                {
                    List<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels1 = dicDifferentType_Chips[item];
                    vM_UniformModelMVVMModelsTemp.AddRange(vM_UniformModelMVVMModels1);
                }
                AddrsssList_Chips = InitialRegisterAddressCode_VM_UniformModelMVVMModel(vM_UniformModelMVVMModelsTemp, (ushort)UC_SystemSettingSerialPort.SysteminfoModels.ChipsReadInputRegisterSingleCount);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 处理返回值Adress
        /// </summary>
        /// <param name="lstDefaultFileModelMVVM">筛选的寄存器集合</param>
        /// <param name="Count">入参表示 读取连续多少个寄存器</param>

        public static Dictionary<string, List<ushort>> InitialRegisterAddressCode_VM_UniformModelMVVMModel(List<VM_GeneralModelMVVMModel> lstDefaultFileModelMVVM, ushort Count)
        {
            // Turns register models into read plans. Models are grouped by FuncCode, and each
            // group's addresses are parsed, sorted and merged, so one read of Count registers
            // covers every address below the next block start.
            Dictionary<string, List<ushort>> AddrsssList = new Dictionary<string, List<ushort>>();
            try
            {
                if (lstDefaultFileModelMVVM != null)
                {

                    // Removes the first model whose StartAddress text is literally "StartAddress".
                    // This changes the caller's list, not a copy.
                    var lastGeneralModel = lstDefaultFileModelMVVM.Find(o => o.StartAddress == nameof(o.StartAddress));
                    if (lastGeneralModel != null)
                        lstDefaultFileModelMVVM.Remove(lastGeneralModel);
                    if ((lstDefaultFileModelMVVM != null) && (lstDefaultFileModelMVVM.Count > 0))
                    {
                        int lastAddrese = 0;
                        // Models with no Name or StartAddress are left out. GroupBy gives distinct
                        // keys, so the Add below never sees a duplicate; a null FuncCode key makes
                        // Add throw, which is logged, and the plans built so far are returned.
                        var sortList = lstDefaultFileModelMVVM
                            .Where(o => o.Name != null && o.StartAddress != null)
                            .GroupBy(o => o.FuncCode)
                            .ToList();
                        for (int i = 0; i < sortList.Count; i++)
                        {
                            string key = sortList[i].Key;
                            List<ushort> list = new List<ushort>();
                            AddrsssList.Add(key, list);
                            var ListSource = sortList[i].ToList();
                            // Addresses that are not valid ushort text, such as values above
                            // 65535, are dropped here.
                            var listValue = ListSource.Where(o => o.StartAddress != null
                             && ushort.TryParse(o.StartAddress, out _))
                            .Select(o => ushort.Parse(o.StartAddress)).ToList();
                            listValue?.Sort();
                            for (int k = 0; k < listValue.Count; k++)
                            {
                                ushort current = listValue[k];
                                if (k == 0)
                                {
                                    list.Add(current);
                                }
                                else
                                {
                                    // A new block starts when an address is Count or more past the
                                    // last block start. With Count 10 and sorted addresses 100,
                                    // 103, 109, 110, 125: 100 starts a block, 103 and 109 fall
                                    // inside it, 110 is exactly 10 past and starts one, and 125
                                    // starts another, giving 100, 110, 125.
                                    if (!((current - lastAddrese) < Count))
                                        list.Add(current);
                                }
                                // lastAddrese is not reset between groups. The first address of
                                // each group is always added, so each group's comparisons start
                                // from its own first block.
                                if (list.Count > 0)
                                    lastAddrese = list[list.Count - 1];

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            return AddrsssList;
        }

        private void RichboxOutputStringNew(string v)
        {
        }

        /// <summary>
        /// 读取配置表并按功能分组
        /// </summary>
        /// <param name="TranslatePath">配置表路径</param>
        /// <returns></returns>
        private (List<Dictionary<string, DataTable>>, Dictionary<string, List<VM_GeneralModelMVVMModel>>) UploadConfigDatatable(string TranslatePath)
        {
            // Reads the first sheet only when the setting file is absent. If the file exists, both
            // returned items are empty and the constructor gets no default models. Only the second
            // tuple item is ever filled here.
            List<Dictionary<string, DataTable>> dataTables = new List<Dictionary<string, DataTable>>();
            Dictionary<string, List<VM_GeneralModelMVVMModel>> groupedModels = new Dictionary<string, List<VM_GeneralModelMVVMModel>>();
            // This path replaces the one the constructor assigned just before this call.
            SettingFilePath = Service.ProgramDirWithBin + "\\Config\\" + UIName + "_Setting.dat";
            if (!File.Exists(SettingFilePath))
            {
                try
                {
                    var sheets = ExcelHelper.ReadFromExcelMultipleSheetWithName(TranslatePath, null);
                    List<VM_GeneralModelMVVMModel> models = DuiHelperConvert.DataTableToList<VM_GeneralModelMVVMModel>(sheets[0].Item2);
                    string functionName = string.Empty;
                    // Rows with an empty Environment2 are skipped. Every other row joins the group
                    // named by its Environment2 and gets that name as Funtion, which InitialPM
                    // uses as the group box title.
                    for (int i = 0; i < models.Count; i++)
                    {
                        VM_GeneralModelMVVMModel model = models[i];
                        if (!string.IsNullOrEmpty(model.Environment2))
                        {
                            functionName = model.Environment2;
                            if (!groupedModels.ContainsKey(functionName))
                                groupedModels.Add(functionName, new List<VM_GeneralModelMVVMModel>());
                            groupedModels[functionName].Add(model);
                            model.Funtion = functionName;
                        }
                    }
                }
                catch (Exception)
                {
                    // The message asks the user to check whether the Excel file is open. Groups
                    // built before the error are still returned.
                    MessageBox.Show("请检查Excel文件是否打开!");
                }
            }
            return (dataTables, groupedModels);
        }

        /// <summary>
        /// 按电池模块数和电芯数生成电池模块界面
        /// </summary>
        /// <param name="countIndexBM">电池模块数</param>
        /// <param name="countIndexChip">电芯数</param>
        private void InitialBM(int countIndexBM, int countIndexChip)
        {
            // Builds the module area once the module and cell counts are known; it runs on the UI
            // thread through HelperWin.UpdateUI. For each module it creates a module grid and a
            // cell grid side by side. It then appends every module and cell model to
            // dicDifferentTypeTotal so that replies reach them.
            List<Control> moduleControls = new List<Control>();
            // Only the first-cell voltage and temperature rows serve as templates.
            // initialChipsData stamps them out for every cell of every module.
            List<VM_GeneralModelMVVMModel> chipTemplates = vM_UniformModelMVVMModels_Default
                .Where(o => o.Name.Equals("单体电压1") || o.Name.Equals("单体温度1")).ToList();
            List<VM_GeneralModelMVVMModel> chipModels = initialChipsData(chipTemplates, countIndexBM, countIndexChip).ToList();
            AddrsssList_Chips = InitialRegisterAddressCode_VM_UniformModelMVVMModel(chipModels, (ushort)UC_SystemSettingSerialPort.SysteminfoModels.ChipsReadInputRegisterSingleCount);
            // Removes the placeholder label panel before the module panels are added.
            panel1.Controls.Clear();
            dicDifferentType_BM.Clear();
            dicDifferentTypeBindingBM_list.Clear();
            dicDifferentTypeBM = new List<VM_GeneralModelMVVMModel>();
            BM_DataGridView = new List<DataGridView>();
            for (int i = 0; i < countIndexBM; i++)
            {
                // The module grid is the first of two controls handed to a two-column table panel,
                // with the cell grid second.
                GroupBox groupBoxBM = new GroupBox { Dock = DockStyle.Fill, Height = 600, Width = 300 };
                DataGridViewAutoFitColumnHeader dgvBM = new DataGridViewAutoFitColumnHeader();
                groupBoxBM.Controls.Add(dgvBM);
                groupBoxBM.Text = "";
                BM_DataGridView.Add(dgvBM);
                int indexBM = i + 1;
                if (!dicDifferentType_BM.ContainsKey(indexBM))
                    dicDifferentType_BM.Add(indexBM, new List<VM_GeneralModelMVVMModel>());
                // Fresh clones for each module, leaving out the template cell rows and the module
                // number row. From the second module on, the total cell count and module count
                // rows are also skipped, so they appear only under module 1.
                var bmModels = vM_UniformModelMVVMModels_Default.Where(o => o.Environment2.Contains("电池模块BMU")
                    && !o.Name.Contains("单体电压1") && !o.Name.Contains("单体温度1") && !o.Name.Contains("电池模块的编号")).ToList();
                foreach (var model in bmModels)
                {
                    if (i > 0 && (model.Name.Contains("总电芯数量") || model.Name.Contains("电池模块数")))
                        continue;
                    dicDifferentType_BM[indexBM].Add(DuiHelperObj.JClone<VM_GeneralModelMVVMModel>(model));
                }
                // The binding list made here wraps dicDifferentType_BM[indexBM] itself, so the
                // address and name changes below reach the grid.
                initialDataGridViewBM(dgvBM, indexBM);
                foreach (var model in dicDifferentType_BM[indexBM])
                {
                    // Each module's registers sit 40 addresses after the previous module's: a row
                    // at 5000 reads 5000, 5040 and 5080 for modules 1 to 3. Convert.ToUInt16
                    // throws on a non-numeric address.
                    model.StartAddress = (Convert.ToUInt16(model.StartAddress) + 40 * i).ToString();
                    model.Name = model.Name.Replace("_BM", "");
                    dicDifferentTypeBM.Add(model);
                    // groupBoxBM.Text is empty, so every module row gets an empty Environment1.
                    model.Environment1 = groupBoxBM.Text;
                }
                // Cell models are picked by the BM label set in initialChipsData and stored under
                // key i, the 0-based module index.
                GroupBox groupBoxChips = InitialChis(i, 1, chipModels.Where(o => o.Environment1 == string.Format("BM{0}", i + 1)), dicDifferentTypeBinding_Chips, dicDifferentType_Chips);
                // Resets the module grid binding after its rows were renamed and re-addressed in
                // place.
                dicDifferentTypeBindingBM_list[indexBM].ResetBindings();
                UC_TablePanelUserControl tablePanel = new UC_TablePanelUserControl(new List<Control> { groupBoxBM, groupBoxChips }, 2);
                GroupBox groupBoxModule = new GroupBox { Width = 600, Height = 600, Text = string.Format("电池模块{0}", i + 1) };
                groupBoxModule.Controls.Add(tablePanel);
                moduleControls.Add(groupBoxModule);
            }
            UC_TablePanelUserControl tablePanelAll = new UC_TablePanelUserControl(moduleControls, 2);
            panel1.Controls.Add(tablePanelAll);
            AddrsssList_BM = new Dictionary<string, List<ushort>>();
            // The module plan is built from the offset module models: rows whose Environment2
            // contains "04" go into the input plan, and rows containing "03" into the holding
            // plan. intialAddress replaces AddrsssList_BM again on every polling pass.
            var listBMInput = InitialRegisterAddressCode_VM_UniformModelMVVMModel(dicDifferentTypeBM.Where(o => o.Environment2.Contains("04")).ToList(), (ushort)UC_SystemSettingSerialPort.SysteminfoModels.BMReadInputRegisterSingleCount);
            var listBMHold = InitialRegisterAddressCode_VM_UniformModelMVVMModel(dicDifferentTypeBM.Where(o => o.Environment2.Contains("03")).ToList(), (ushort)UC_SystemSettingSerialPort.SysteminfoModels.BMReadHoldingRegisterSingleCount);
            // Module and cell models join the defaults here. ColCount is then set again for every
            // model so the new ones match replies by slave ID.
            dicDifferentTypeTotal.AddRange(dicDifferentTypeBM);
            dicDifferentTypeTotal.AddRange(dicDifferentType_Chips.SelectMany(o => o.Value));
            foreach (var item in dicDifferentTypeTotal)
                item.ColCount = UC_SystemSettingSerialPort.SysteminfoModels.SalveID;
            foreach (var elements in listBMInput)
            {
                AddrsssList_BM.Add(elements.Key, elements.Value);
            }
            foreach (var elements in listBMHold)
            {
                AddrsssList_BM.Add(elements.Key, elements.Value);
            }
        }

        /// <summary>
        /// 生成电芯电压和温度寄存器
        /// </summary>
        /// <param name="vM_UniformModelMVVMModels">电芯模板</param>
        /// <param name="BMCount">电池模块数</param>
        /// <param name="ChipCount">电芯数</param>
        /// <returns></returns>
        public List<VM_GeneralModelMVVMModel> initialChipsData(List<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels, int BMCount, int ChipCount)
        {
            // Returns one voltage and one temperature model per cell per module, with addresses
            // assigned in order inside the 24-address windows. Each module after the first starts
            // on the next block, and a module with more than 24 cells spills into the following
            // block. With 2 modules of 30 cells, module 1 voltages take 16000 to 16023 and then
            // 16060 to 16065, and module 2 starts at 16120.
            List<VM_GeneralModelMVVMModel> templates = vM_UniformModelMVVMModels.ToList();
            int voltageBlock = 0;
            int temperatureBlock = 0;
            long voltageAddress = listChipsStartRegisterVV_pstart[0];
            long temperatureAddress = listChipsStartRegisterTempStart[0];
            List<VM_GeneralModelMVVMModel> result = new List<VM_GeneralModelMVVMModel>();
            for (int bm = 0; bm < BMCount; bm++)
            {
                // Moving to a new module always advances one block from wherever the previous
                // module ended.
                if (bm != 0)
                {
                    voltageBlock++;
                    temperatureBlock++;
                    voltageAddress = listChipsStartRegisterVV_pstart[voltageBlock];
                    temperatureAddress = listChipsStartRegisterTempStart[temperatureBlock];
                }
                for (int chip = 0; chip < ChipCount; chip++)
                {
                    for (int p = 0; p < templates.Count; p++)
                    {
                        VM_GeneralModelMVVMModel chipModel = DuiHelperObj.JClone<VM_GeneralModelMVVMModel>(templates[p]);
                        // Replace removes every '1', then the 1-based cell number is appended:
                        // 单体电压1 becomes 单体电压7 for the seventh cell.
                        chipModel.Name = chipModel.Name.Replace("1", "") + string.Format("{0}", chip + 1);
                        chipModel.Environment1 = string.Format("BM{0}", bm + 1);
                        // Template rows whose name contains 温度 take temperature addresses; every
                        // other row takes voltage addresses.
                        if (!chipModel.Name.Contains("温度"))
                        {
                            // Moves to the next block start once the running address leaves the
                            // current window. Addresses past 65535 are later dropped by the ushort
                            // parse in InitialRegisterAddressCode_VM_UniformModelMVVMModel.
                            if (!(voltageAddress >= listChipsStartRegisterVV_pstart[voltageBlock] && voltageAddress <= listChipsStartRegisterVV_END[voltageBlock]))
                            {
                                voltageBlock++;
                                voltageAddress = listChipsStartRegisterVV_pstart[voltageBlock];
                            }
                            chipModel.StartAddress = voltageAddress.ToString();
                            result.Add(chipModel);
                            voltageAddress++;
                        }
                        else
                        {
                            if (!(temperatureAddress >= listChipsStartRegisterTempStart[temperatureBlock] && temperatureAddress <= listChipsStartRegisterTempEND[temperatureBlock]))
                            {
                                temperatureBlock++;
                                temperatureAddress = listChipsStartRegisterTempStart[temperatureBlock];
                            }
                            chipModel.StartAddress = temperatureAddress.ToString();
                            result.Add(chipModel);
                            temperatureAddress++;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends clones of the given cell models under NameIndex and builds their grid. It
        /// returns null when countIndexChipsCount is 0 or binding fails.
        /// initialDataGridViewPM_single adds the binding list with Add, so a second call with the
        /// same NameIndex throws and is caught here.
        /// </summary>
        private GroupBox InitialChis(int NameIndex, int countIndexChipsCount, IEnumerable<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels, Dictionary<int, BindingList<VM_GeneralModelMVVMModel>> keyValuePairsBind, Dictionary<int, List<VM_GeneralModelMVVMModel>> keyValuePairs)
        {
            if (!keyValuePairs.ContainsKey(NameIndex))
                keyValuePairs.Add(NameIndex, new List<VM_GeneralModelMVVMModel>());
            foreach (var item in vM_UniformModelMVVMModels)
            {
                keyValuePairs[NameIndex].Add(DuiHelperObj.JClone<VM_GeneralModelMVVMModel>(item));
            }
            try
            {
                if (countIndexChipsCount > 0)
                {
                    GroupBox groupBox = new GroupBox { Height = 600, Width = 300 };
                    DataGridViewAutoFitColumnHeader dgv = new DataGridViewAutoFitColumnHeader();
                    dgv.Dock = DockStyle.Top;
                    groupBox.Text = "";
                    groupBox.Controls.Add(dgv);
                    initialDataGridViewPM_single(dgv, NameIndex, keyValuePairsBind, keyValuePairs);
                    // Resets the new binding list so the grid shows the rows just added.
                    keyValuePairsBind[NameIndex].ResetBindings();
                    return groupBox;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return null;
        }

        /// <summary>
        /// Column setup shared by the three grid builders. It creates one hidden, read-only text
        /// column per public property of VM_GeneralModelMVVMModel, skipping names that contain
        /// DataModel. Only Name and Value start visible; a right click on a header lets the user
        /// show the others.
        /// </summary>
        private void initialDataGridViewPM_single(DataGridView dgv, int indexPM, Dictionary<int, BindingList<VM_GeneralModelMVVMModel>> keyValuePairsBindings, Dictionary<int, List<VM_GeneralModelMVVMModel>> keyValuePairs1)
        {
            dgv.Dock = DockStyle.Fill;
            dgv.BackgroundColor = Color.White;
            HelperWin.DoubleBuffered(dgv, true);
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv.AutoGenerateColumns = false;
            dgv.DataError += Dfv_Setting_DataError;
            dgv.ShowCellErrors = false;
            dgv.ShowRowErrors = false;
            int columnIndex = 0;
            dataGridViews.Add(dgv);
            dgv.AutoGenerateColumns = false;
            // Header texts are the property names, taken in the same order as propertyNames.
            List<string> propertyNames = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(o => o.Name ?? "").ToList();
            List<string> headerTexts = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(propertyInfo => propertyInfo.Name).ToList();
            for (int i = 0; i < propertyNames.Count; i++)
            {
                string propertyName = propertyNames[i];
                string headerText = headerTexts[i];
                if (string.IsNullOrEmpty(headerText) || propertyName.Contains("DataModel"))
                    continue;
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = headerText,
                    Name = propertyName,
                    DataPropertyName = propertyName,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                    ReadOnly = true,
                    Visible = false
                };
                if (propertyName.Equals("Value") || propertyName.Equals("Name"))
                    column.Visible = true;
                dgv.Columns.Add(column);
                // columnIndex counts the columns added, so columnIndex - 1 is the column just
                // added; that is how the Value header is coloured green.
                columnIndex++;
                if (propertyName == "Value")
                    dgv.Columns[columnIndex - 1].HeaderCell.Style.ForeColor = Color.Green;
            }
            dgv.Dock = DockStyle.Fill;
            dgv.ColumnHeadersHeight = 32;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.BringToFront();
            HelperExperSequence.dataGridVeiw_Style(dgv);
            // Voltage rows are listed before temperature rows. Rows whose names contain neither
            // word stay in keyValuePairs1, and so in dicDifferentTypeTotal, but are not shown in
            // this grid.
            List<VM_GeneralModelMVVMModel> voltageModels = keyValuePairs1[indexPM].Where(o => o.Name.Contains("电压")).ToList();
            List<VM_GeneralModelMVVMModel> temperatureModels = keyValuePairs1[indexPM].Where(o => o.Name.Contains("温度")).ToList();
            List<VM_GeneralModelMVVMModel> sortedModels = new List<VM_GeneralModelMVVMModel>();
            sortedModels.AddRange(voltageModels);
            sortedModels.AddRange(temperatureModels);
            // Add throws if indexPM already has a binding list.
            keyValuePairsBindings.Add(indexPM, new BindingList<VM_GeneralModelMVVMModel>(sortedModels));
            dgv.DataSource = keyValuePairsBindings[indexPM];
            dgv.ColumnHeaderMouseClick += DataGridView1_ColumnHeaderMouseClick;
        }

        /// <summary>
        /// Arithmetic sequence of count values starting at startValue: (16000, 60, 3) gives 16000,
        /// 16060, 16120.
        /// </summary>
        private List<long> GenerateOffsetList(int startValue, int offset, int count)
        {
            List<long> result = new List<long>();
            long value = startValue;
            for (int i = 0; i < count; i++)
            {
                result.Add(value);
                value += offset;
            }
            return result;
        }

        /// <summary>
        /// Builds one cluster grid in panel, keyed by NameIndex. The rows are the given models
        /// themselves, not clones. If none of them has a Funtion, no grid or binding list is
        /// created; a repeated NameIndex makes the first Add throw, which is only written to the
        /// debug output.
        /// </summary>
        private void InitialPM(int NameIndex, int countIndexBM, Panel panel, IEnumerable<VM_GeneralModelMVVMModel> vM_UniformModelMVVMModels)
        {
            try
            {
                dicDifferentType_PM.Add(NameIndex, vM_UniformModelMVVMModels.ToList());
                for (int i = 0; i < countIndexBM; i++)
                {
                    GroupBox groupBox = new GroupBox { Dock = DockStyle.Fill };
                    DataGridViewAutoFitColumnHeader dgv = new DataGridViewAutoFitColumnHeader();
                    // The first model's Funtion, which is its Environment2 group name, becomes the
                    // group box title.
                    VM_GeneralModelMVVMModel firstModel = vM_UniformModelMVVMModels.FirstOrDefault(x => !string.IsNullOrEmpty(x.Funtion));
                    if (firstModel != null)
                    {
                        groupBox.Text = firstModel.Funtion;
                        PM_DataGridView.Add(dgv);
                        dgv.Dock = DockStyle.Top;
                        groupBox.Controls.Add(dgv);
                        initialDataGridViewPM(dgv, NameIndex);
                        dicDifferentTypeBinding_PM[NameIndex].ResetBindings();
                        panel.Controls.Add(groupBox);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same column setup as initialDataGridViewPM_single. Here the binding list wraps
        /// dicDifferentType_PM[indexPM] without reordering the rows.
        /// </summary>
        private void initialDataGridViewPM(DataGridView dgv, int indexPM)
        {
            dgv.Dock = DockStyle.Fill;
            dgv.BackgroundColor = Color.White;
            HelperWin.DoubleBuffered(dgv, true);
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv.AutoGenerateColumns = false;
            dgv.DataError += Dfv_Setting_DataError;
            dgv.ShowCellErrors = false;
            dgv.ShowRowErrors = false;
            int columnIndex = 0;
            dataGridViews.Add(dgv);
            dgv.AutoGenerateColumns = false;
            List<string> propertyNames = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(o => o.Name ?? "").ToList();
            List<string> headerTexts = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(propertyInfo => propertyInfo.Name).ToList();
            for (int i = 0; i < propertyNames.Count; i++)
            {
                string propertyName = propertyNames[i];
                string headerText = headerTexts[i];
                if (string.IsNullOrEmpty(headerText) || propertyName.Contains("DataModel"))
                    continue;
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = headerText,
                    Name = propertyName,
                    DataPropertyName = propertyName,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                    ReadOnly = true,
                    Visible = false
                };
                if (propertyName.Equals("Value") || propertyName.Equals("Name"))
                    column.Visible = true;
                dgv.Columns.Add(column);
                columnIndex++;
                if (propertyName == "Value")
                    dgv.Columns[columnIndex - 1].HeaderCell.Style.ForeColor = Color.Green;
            }
            dgv.Dock = DockStyle.Fill;
            dgv.ColumnHeadersHeight = 32;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.BringToFront();
            HelperExperSequence.dataGridVeiw_Style(dgv);
            dicDifferentTypeBinding_PM.Add(indexPM, new BindingList<VM_GeneralModelMVVMModel>(dicDifferentType_PM[indexPM]));
            dgv.DataSource = dicDifferentTypeBinding_PM[indexPM];
            dgv.ColumnHeaderMouseClick += DataGridView1_ColumnHeaderMouseClick;
        }

        /// <summary>
        /// Same column setup, used for a module grid. The binding list wraps
        /// dicDifferentType_BM[indexBM].
        /// </summary>
        private void initialDataGridViewBM(DataGridView dgv, int indexBM)
        {
            dgv.Dock = DockStyle.Fill;
            dgv.BackgroundColor = Color.White;
            HelperWin.DoubleBuffered(dgv, true);
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv.AutoGenerateColumns = false;
            dgv.DataError += Dfv_Setting_DataError;
            dgv.ShowCellErrors = false;
            dgv.ShowRowErrors = false;
            int columnIndex = 0;
            dataGridViews.Add(dgv);
            dgv.AutoGenerateColumns = false;
            List<string> propertyNames = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(o => o.Name ?? "").ToList();
            List<string> headerTexts = typeof(VM_GeneralModelMVVMModel).GetProperties().Select(propertyInfo => propertyInfo.Name).ToList();
            for (int i = 0; i < propertyNames.Count; i++)
            {
                string propertyName = propertyNames[i];
                string headerText = headerTexts[i];
                if (string.IsNullOrEmpty(headerText) || propertyName.Contains("DataModel"))
                    continue;
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = headerText,
                    Name = propertyName,
                    DataPropertyName = propertyName,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                    ReadOnly = true,
                    Visible = false
                };
                if (propertyName.Equals("Value") || propertyName.Equals("Name"))
                    column.Visible = true;
                dgv.Columns.Add(column);
                columnIndex++;
                if (propertyName == "Value")
                    dgv.Columns[columnIndex - 1].HeaderCell.Style.ForeColor = Color.Green;
            }
            dgv.Dock = DockStyle.Fill;
            dgv.ColumnHeadersHeight = 32;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.BringToFront();
            HelperExperSequence.dataGridVeiw_Style(dgv);
            dgv.ColumnHeaderMouseClick += DataGridView1_ColumnHeaderMouseClick;
            dicDifferentTypeBindingBM_list.Add(indexBM, new BindingList<VM_GeneralModelMVVMModel>(dicDifferentType_BM[indexBM]));
            dgv.DataSource = dicDifferentTypeBindingBM_list[indexBM];
        }

        /// <summary>
        /// A right click on any column header opens a modal dialog, owned by this control, for
        /// choosing visible columns. Other mouse buttons do nothing.
        /// </summary>
        private void DataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            if (e.Button == MouseButtons.Right)
            {
                using (Frm_ColumnVisibilityForm columnVisibilityForm = new Frm_ColumnVisibilityForm(dataGridView))
                {
                    columnVisibilityForm.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Handling DataError with an empty body stops DataGridView from showing its default error
        /// dialog for values that fail to format.
        /// </summary>
        private void Dfv_Setting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the thread pool for one read session. On the first session it learns the module
        /// count from holding register 3120 and the cell count from register 10024, waiting up to 1
        /// s for each, and builds the module grids. It then polls the cluster, energy, module and
        /// cell plans in that order until cancelled. Cancellation and every other exception end the
        /// method silently.
        /// </summary>
        public async Task AReadAddressRegister()
        {
            try
            {
                // cancellationTokenSource must already have been set by button_read_Click. This
                // throws if stop was pressed before the task started.
                cancellationTokenSource.Token.ThrowIfCancellationRequested();
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                VM_GeneralModelMVVMModel temp = dicDifferentTypeTotal.FirstOrDefault(o => o.StartAddress == "3120");
                // Function 3, one register at 3120. The model temp goes with the request; when a
                // reply's send model carries it as NewCurrentModbusModel.obj, the decoder also
                // sets its ReturnReadValue.
                downloader.ReadArrayRegisterData(3, UC_SystemSettingSerialPort.SysteminfoModels.SalveID,
                    3120,
                   "PM", 1, null, temp);

                if (!isInitial)
                {
                    CurrentBMCount = 0;
                    CurrentChipsCount = 0;
                    // The cell count model is looked up by its address text in the defaults.
                    VM_GeneralModelMVVMModel tempCount = dicDifferentTypeTotal.FirstOrDefault(o => o.StartAddress == "10024");
                    if (temp != null && tempCount != null)
                    {
                        GeneralModelModel tempDataModel = temp.DataModel as GeneralModelModel;
                        GeneralModelModel tempDataModelCount = tempCount.DataModel as GeneralModelModel;

                        tempDataModel.ReturnReadValue = string.Empty;
                        tempDataModel.ReturnReadValue = string.Empty;
                        // Both count models need the slave ID in ColCount for the decoder to match
                        // them.
                        temp.ColCount = UC_SystemSettingSerialPort.SysteminfoModels.SalveID;
                        tempCount.ColCount = UC_SystemSettingSerialPort.SysteminfoModels.SalveID;
                        downloader.ReadArrayRegisterData(3, UC_SystemSettingSerialPort.SysteminfoModels.SalveID,
                  3120,
                   "PM", 1, null, temp);
                        // Waits up to 1000 ms for the decoder to announce ReturnReadValue on this
                        // model. On a timeout isInitial stays false, so the method ends without
                        // polling.
                        bool hasPropertyChanged1 = await HasPropertyChangedCustomWithinTwoSecondsAsync(tempDataModel, nameof(tempDataModel.ReturnReadValue), TimeSpan.FromMilliseconds(1000));

                        downloader.ReadArrayRegisterData(3, UC_SystemSettingSerialPort.SysteminfoModels.SalveID,
                    10024,
                  "PM", 1, null, tempCount);

                        bool hasPropertyChanged2 = await HasPropertyChangedCustomWithinTwoSecondsAsync(tempDataModelCount, nameof(tempDataModelCount.ReturnReadValue), TimeSpan.FromMilliseconds(1000));
                        if (hasPropertyChanged1 && hasPropertyChanged2)
                        {
                            if (!isInitial)
                            {
                                // isInitial is set before the counts are checked, so detection
                                // runs at most once per control instance even if parsing fails. In
                                // that case the polling loop runs with CurrentBMCount 0.
                                isInitial = true;
                                int countPM;
                                int count;
                                cancellationTokenSource.Token.ThrowIfCancellationRequested();
                                // Both counts must parse, with at least one module and more than
                                // one cell, before the module and cell tables are built.
                                if (int.TryParse(temp.Value, out countPM) && countPM > 0 && int.TryParse(tempCount.Value, out count) && count > 1)
                                {
                                    CurrentBMCount = countPM;
                                    CurrentChipsCount = count;
                                    // InitialBM creates controls, so it is marshalled to the UI
                                    // thread.
                                    HelperWin.UpdateUI(this, () => InitialBM(countPM, count));
                                }
                            }
                        }
                    }
                }
                if (isInitial)
                {
                    // Each pass rebuilds the plans with intialAddress, so settings changed between
                    // passes apply from the next pass.
                    while (!cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        // 初始dic循环读取地址
                        intialAddress();
                        // The four plans are read one after another. Cancellation inside
                        // ReadRegisterGroupsAsync is swallowed there, so this while condition is
                        // what ends the loop.
                        await ReadRegisterGroupsAsync(
                            AddrsssList_PM, UC_SystemSettingSerialPort.SysteminfoModels.PMReadInputRegisterSingleCount, UC_SystemSettingSerialPort.SysteminfoModels.PMReadHoldingRegisterSingleCount);
                        await ReadRegisterGroupsAsync(
                            AddrsssList_EM, UC_SystemSettingSerialPort.SysteminfoModels.EMReadInputRegisterSingleCount, UC_SystemSettingSerialPort.SysteminfoModels.EMReadHoldingRegisterSingleCount);
                        await ReadRegisterGroupsAsync(
                            AddrsssList_BM, UC_SystemSettingSerialPort.SysteminfoModels.BMReadInputRegisterSingleCount, UC_SystemSettingSerialPort.SysteminfoModels.BMReadHoldingRegisterSingleCount);
                        await ReadRegisterGroupsAsync(
                             AddrsssList_Chips, UC_SystemSettingSerialPort.SysteminfoModels.ChipsReadInputRegisterSingleCount, UC_SystemSettingSerialPort.SysteminfoModels.ChipsReadHoldingRegisterSingleCount);

                    }
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// ReadRegisterGroupsAsync
        /// </summary>
        /// <param name="AddrsssList"></param>
        /// <param name="InputRegister"></param>
        /// <param name="HoldingRegister"></param>
        /// <returns></returns>
        private async Task ReadRegisterGroupsAsync(Dictionary<string, List<ushort>> AddrsssList, int InputRegister, int HoldingRegister)
        {
            // Sends every block of one plan. Key "4" uses function 4 with InputRegister registers;
            // any other numeric key uses function 3 with HoldingRegister. A non-numeric key,
            // cancellation or any other exception silently stops the rest of the plan.
            try
            {
                if (AddrsssList != null)
                {
                    // Raises both send intervals to at least 100 ms in the shared settings, so a
                    // stored 0 becomes 100.
                    if (UC_SystemSettingSerialPort.SysteminfoModels.SendInputRegisterInterval < 100)
                        UC_SystemSettingSerialPort.SysteminfoModels.SendInputRegisterInterval = 100;
                    if (UC_SystemSettingSerialPort.SysteminfoModels.SendHoldingRegisterInterval < 100)
                        UC_SystemSettingSerialPort.SysteminfoModels.SendHoldingRegisterInterval = 100;
                    foreach (var item in AddrsssList)
                    {
                        // byte.Parse throws on a key that is not numeric text.
                        if (byte.Parse(item.Key) == 4)
                            await ProcessRegisterDataAsync(4, item.Value, (short)InputRegister);
                        else
                            await ProcessRegisterDataAsync(3, item.Value, (short)HoldingRegister);
                    }
                    // After the plan, isReceivedErrorFlag is cleared on the port helper's current
                    // send model, if there is one.
                    if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.CurrentsendModel != null)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.CurrentsendModel.isReceivedErrorFlag = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 按地址逐个发送读取命令并等待返回
        /// </summary>
        /// <param name="funcCode">功能码（03或04）</param>
        /// <param name="addresses">起始地址集合</param>
        /// <param name="registerType">读取的寄存器数量</param>
        /// <returns></returns>
        private async Task ProcessRegisterDataAsync(byte funcCode, List<ushort> addresses, short registerType)
        {
            // Sends one read per block start and waits before sending the next. The reply wait
            // times out after SendInputRegisterInterval ms and is handed to
            // minimumExecutionTimeHelper along with SendHoldingRegisterInterval.
            foreach (ushort address in addresses)
            {
                cancellationTokenSource.Token.ThrowIfCancellationRequested();
                // Reopens the port if it dropped since the last block.
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                downloader.ReadArrayRegisterData(funcCode, UC_SystemSettingSerialPort.SysteminfoModels.SalveID, address, "PM", registerType, null, null);
                // Pending-request key. The decoder looks it up by the same five fields and
                // compares FuncCode as hex, so "3" and "4" match reply codes 03 and 04. RowCount
                // must equal the number of registers in the reply.
                VM_GeneralModelMVVMModel sendingModel = new VM_GeneralModelMVVMModel
                {
                    StartAddress = address.ToString(),
                    FuncCode = funcCode.ToString(),
                    ColCount = UC_SystemSettingSerialPort.SysteminfoModels.SalveID,
                    Ratio = "1",
                    RowCount = registerType.ToString()
                };
                VM_GeneralModelMVVMModel temp = dicDifferentTypeTotalSending.FirstOrDefault(o => o.StartAddress == address.ToString()
                    && o.FuncCode.Trim() == funcCode.ToString()
                    && o.ColCount.ToString() == UC_SystemSettingSerialPort.SysteminfoModels.SalveID.ToString()
                    && o.Ratio.ToString() == "1"
                    && o.RowCount.ToString() == registerType.ToString());
                // Entries are reused across passes, so dicDifferentTypeTotalSending grows only
                // with new combinations of address, code and count.
                if (temp == null)
                {
                    dicDifferentTypeTotalSending.Add(sendingModel);
                    temp = sendingModel;
                }
                // Completes with true on the decoder's first PropertityChangedAction for this
                // entry, or false after SendInputRegisterInterval ms.
                Task<bool> task = HasPropertyChangeAsync(temp, "Value", TimeSpan.FromMilliseconds(UC_SystemSettingSerialPort.SysteminfoModels.SendInputRegisterInterval));
                await minimumExecutionTimeHelper.EnsureMinimumExecutionTimeAsync(UC_SystemSettingSerialPort.SysteminfoModels.SendHoldingRegisterInterval, UC_SystemSettingSerialPort.SysteminfoModels.SendHoldingRegisterInterval, task);
            }
        }
        /// <summary>
        /// 等待返回值通知
        /// </summary>
        /// <param name="viewModel">数据模型</param>
        /// <param name="PropertyName">属性名</param>
        /// <param name="DelayTime">超时时间</param>
        /// <returns></returns>
        public async Task<bool> HasPropertyChangedCustomWithinTwoSecondsAsync(GeneralModelModel viewModel, string PropertyName, TimeSpan DelayTime)
        {
            // 构建 IObservable 来监听事件流
            IObservable<bool> propertyChanged = Observable.FromEvent<Action<string>, string>(
                h => viewModel.GetReturnValueAction += h,
                h => viewModel.GetReturnValueAction -= h)
                .Where((string propertyName) => propertyName == PropertyName) // 过滤特定属性名
                .Select(_ => true) // 如果在时间窗口内属性改变了，这里会返回true
                .Take(1); // 只接受第一个改变事件

            // 构建超时定时器
            IObservable<bool> timeout = Observable.Timer(DelayTime)
                .Select(_ => false); // 如果时间到了还没有属性被改变，这里返回false

            // 合并事件流和超时定时器，并返回第一个结果
            return await Observable.Merge(propertyChanged, timeout)
                .FirstAsync(); // 取第一个事件
        }
        /// <summary>
        /// Decoding modes named by each model's Type text. ResolveReceivedArrayData parses Type
        /// with Enum.TryParse, which is case-sensitive here; models whose Type does not parse are
        /// not decoded.
        /// </summary>
        public enum ReadRegisterType
        {
            Read32, ReadU32,
            Read16, ReadU16,
            Readbit, ReadString, ReadByte,
            ConnctBaterry, StringNum,
            ReadH8, ReadL8,
            ReadH4, ReadL4, ReadStringNum, ReadByteByte,
            Cus
        }
        /// <summary>
        /// 注册等待属性值改变
        /// </summary>
        /// <param name="viewModel">寄存器模型</param>
        /// <param name="PropertyName">属性名</param>
        /// <param name="DelayTime">超时时间</param>
        public async Task<bool> HasPropertyChangeAsync(VM_GeneralModelMVVMModel viewModel, string PropertyName, TimeSpan DelayTime)
        {
            // 构建 IObservable 来监听事件流
            IObservable<string> propertyChanged = Observable.FromEvent<Action<string>, string>(
                h => viewModel.PropertityChangedAction += h,
                h => viewModel.PropertityChangedAction -= h);
            // Events are not filtered by name: any invocation of PropertityChangedAction, whatever
            // string it carries, completes the wait.
            IObservable<bool> changed = propertyChanged
            .Select(_ => true); // 如果在时间窗口内属性改变了，这里会返回true
            // FirstAsync takes whichever comes first, the event or the timer, and disposes the
            // merged subscription, which detaches the handler again.
            changed = changed.Take(1); // 只接受第一个改变事件

            // 构建超时定时器
            IObservable<bool> timeout = Observable.Timer(DelayTime)
                .Select(_ => false); // 如果时间到了还没有属性被改变，这里返回false

            // 合并事件流和超时定时器，并返回第一个结果
            return await (Observable.Merge(changed, timeout)
                .FirstAsync()); // 取第一个事件
        }

        /// <summary>
        /// 事件回调
        /// </summary>
        /// <param name="serialPortSendModel">发送的model</param>
        /// <param name="arg1">原始数据</param>
        /// <param name="arg2">发送的起始地址</param>
        /// <param name="arg3">类型，预留多机型使用</param>
        /// <param name="arg4">暂时通讯或rs485</param>
        /// <param name="sRecvCode">校验码</param>
        private void OnResolveParaData(SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            // Hands decoding to the thread pool so the downloader's callback returns at once;
            // replies with no data are ignored. This catch does not see exceptions inside the
            // task, and ResolveReceivedArrayData catches and logs its own.
            try
            {
                _ = Task.Run(() =>
                {
                    if (arg1.Count > 0)
                    {
                        ResolveReceivedArrayData(serialPortSendModel, arg1, arg2, arg3, sRecvCode, serialPortSendModel.SlaveCode);
                    }
                });
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 用协议解析返回值
        /// </summary>
        /// <param name="serialPortSendModel">发送的model</param>
        /// <param name="ReceivedListData">协议读取的固定类型,按起始地址的数值返回列表的数值，若读2个数值或多个数值则重复调用访法</param>
        /// <param name="firstAdd">地址</param>
        /// <param name="str">类型</param>
        /// <param name="sRecvCode">Funccode</param>
        /// <param name="SalveCode">从机地址</param>
        public void ResolveReceivedArrayData(SerialPortSendModel serialPortSendModel, List<int> ReceivedListData, ushort firstAdd, string str, string sRecvCode, ushort SalveCode)
        {
            try
            {
                // No session has started, so replies that arrive before the first read press are
                // dropped.
                if (cancellationTokenSource == null)
                {
                    return;
                }
                // Finds the pending request this reply answers and fires its action with the first
                // value. That completes the wait in ProcessRegisterDataAsync.
                var sendmodel = dicDifferentTypeTotalSending.FirstOrDefault(o => o.StartAddress == firstAdd.ToString()
                 && Convert.ToInt16(o.FuncCode.Trim(), 16) == Convert.ToInt16(sRecvCode.Trim(), 16)
                 && o.ColCount.ToString() == SalveCode.ToString()
                 && o.Ratio.ToString() == "1"
                 && o.RowCount.ToString() == ReceivedListData.Count.ToString()
                 );
                if (sendmodel != null)
                    sendmodel.PropertityChangedAction?.Invoke(ReceivedListData[0].ToString());



                // Register kk of the reply belongs to address firstAdd + kk: a reply of 10 values
                // at 3000 covers 3000 to 3009.
                for (int kk = 0; kk < ReceivedListData.Count; kk++)
                {
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    var add = firstAdd + kk;
                    // sRecvCode is hex text, so "03" gives 3 and "04" gives 4.
                    ushort datacode = Convert.ToUInt16(sRecvCode, 16);
                    var firstReadValue = (ushort)ReceivedListData[kk];


                    // Several models may share one address, such as bit fields of one register,
                    // and each is decoded separately.
                    var list = dicDifferentTypeTotal.FindAll(o => o.StartAddress == add.ToString()
                    && (datacode == Convert.ToUInt16(o.FuncCode.Trim(), 16))
                    && o.ColCount.ToString().Equals(SalveCode.ToString()));
                    if (list == null || list.Count == 0)
                    {
                        continue;
                    }

                    for (int i = 0; i < list.Count; i++)
                    {
                        cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        VM_GeneralModelMVVMModel tempModel = list[i];

                        string retrunValue = "";
                        // A model is decoded only if Count is an integer, Type names a
                        // ReadRegisterType and Ratio is a number; otherwise it is skipped.
                        if (tempModel != null && int.TryParse(tempModel.Count, out int Length) && Enum.TryParse(tempModel.Type, out ReadRegisterType Type)
                         && double.TryParse(tempModel.Ratio, out double Ratio))
                        {
                            // A model's own ToResolveAction replaces the built-in decoding and
                            // also the DataSource lookup below.
                            if (tempModel.ToResolveAction != null)
                                retrunValue = tempModel.ToResolveAction?.Invoke(tempModel, kk, ReceivedListData, add, sRecvCode);
                            else
                            {
                                switch (Type)
                                {
                                    // Two-register values need Count 2; with any other Count the
                                    // text stays empty. Reading kk + 1 past the end of the reply
                                    // throws, and the outer catch then logs it and stops decoding
                                    // the rest of the reply.
                                    case ReadRegisterType.Read32:
                                        if (Length == 2)
                                            retrunValue = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(Ratio, firstReadValue, (ushort)ReceivedListData[kk + 1]);
                                        break;
                                    case ReadRegisterType.ReadU32:
                                        if (Length == 2)
                                            retrunValue = DuiHelperModbusProtocol.GetTwoRegisterValue(Ratio, firstReadValue, (ushort)ReceivedListData[kk + 1]);
                                        break;
                                    // With Count 2 the two registers are combined. Otherwise the
                                    // single register is decoded: unsigned here, and as a signed
                                    // 16-bit value under Read16.
                                    case ReadRegisterType.ReadU16:
                                        if (Length == 2)
                                            retrunValue = DuiHelperModbusProtocol.GetTwoRegisterU16Value(Ratio, firstReadValue, (ushort)ReceivedListData[kk + 1]);
                                        else
                                            retrunValue = DuiHelperModbusProtocol.GetSingleRegister(Ratio, firstReadValue);
                                        break;
                                    case ReadRegisterType.Read16:
                                        if (Length == 2)
                                            retrunValue = DuiHelperModbusProtocol.GetTwoRegister16Value(Ratio, firstReadValue, (ushort)ReceivedListData[kk + 1]);
                                        else
                                            retrunValue = DuiHelperModbusProtocol.GetSingleRegister(Ratio, (Int16)firstReadValue);
                                        break;
                                    // Count and Startbit are passed as ReadValue's first and
                                    // second arguments. ReadH8, ReadL8, ReadH4 and ReadL4 below
                                    // use the same order, with widths 8, 8, 4, 4 and start bits 8,
                                    // 0, 4, 0.
                                    case ReadRegisterType.Readbit:
                                        if (ushort.TryParse(tempModel.Startbit, out ushort bitStart) && int.TryParse(tempModel.Count, out int bitEnd))
                                        {
                                            retrunValue = DuiHelperModbusProtocol.ReadValue(bitEnd, bitStart, (ushort)ReceivedListData[kk]).ToString();
                                        }
                                        break;
                                    case ReadRegisterType.StringNum:
                                        for (int modelNum = 0; modelNum < Length; modelNum++)
                                        {
                                            // Each register becomes two characters, high byte
                                            // first. GetBytes gives the low byte first on a
                                            // little-endian host and Reverse swaps them, so 0x4142
                                            // reads as AB; each byte is decoded on its own and NUL
                                            // characters are removed.
                                            var stringBuilder = new List<string>(from byteValue in BitConverter.GetBytes((ushort)ReceivedListData[kk + modelNum]).Reverse() select Encoding.UTF8.GetString(new byte[] { byteValue }));
                                            string result = string.Join("", stringBuilder);
                                            retrunValue += result.Replace("\0", "");
                                        }
                                        break;
                                    // Signed 32-bit value from registers kk and kk + 1. If it is
                                    // 0, registers kk + 2 and kk + 3 are decoded, and a nonzero
                                    // result gets a leading minus. So a first pair of 0 and a
                                    // second pair of 1500 give -1500, which ConvertToKilowatts
                                    // turns into -1.5.
                                    case ReadRegisterType.Cus:
                                        #region
                                        if (Length == 2)
                                        {
                                            retrunValue = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(Ratio, firstReadValue, (ushort)ReceivedListData[kk + 1]);
                                            // If the first text is not a number, it is left as it
                                            // is and skips the kilowatt step as well.
                                            if (double.TryParse(retrunValue, out double POWEE))
                                            {
                                                if (POWEE == 0)
                                                {
                                                    retrunValue = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(Ratio,
                                                        (ushort)ReceivedListData[kk + 2], (ushort)ReceivedListData[kk + 3]);
                                                    if (double.TryParse(retrunValue, out double POWEQ))
                                                    {
                                                        if (POWEQ != 0)
                                                        {
                                                            retrunValue = "-" + retrunValue;
                                                        }
                                                        else
                                                            retrunValue = "0.0";
                                                    }

                                                }
                                            }
                                        }

                                        // Any text that parses as a number is divided by 1000,
                                        // including the "0.0" case.
                                        if (double.TryParse(retrunValue, out double POWE))
                                        {
                                            retrunValue = ConvertToKilowatts(POWE);
                                        }
                                        #endregion
                                        break;
                                    case ReadRegisterType.ReadStringNum://前两位是序列号，第3个数是特殊的数（，第4个数没用
                                        // Needs more than three values in the whole reply, counted
                                        // from its start rather than from kk. It shows two
                                        // registers as text, then a dash and the third register as
                                        // a number: 0x4142, 0x4344, 7 gives ABCD-7.
                                        if (ReceivedListData.Count > 3)
                                        {
                                            for (int modelNum = 0; modelNum < 2; modelNum++)
                                            {
                                                var stringBuilder = new List<string>(from byteValue in BitConverter.GetBytes((ushort)ReceivedListData[kk + modelNum]).Reverse() select Encoding.UTF8.GetString(new byte[] { byteValue }));
                                                string result = string.Join("", stringBuilder);
                                                retrunValue += result.Replace("\0", "");
                                            }
                                            retrunValue += string.Format("-{0}", (ushort)ReceivedListData[kk + 2]);
                                        }
                                        break;
                                    case ReadRegisterType.ReadByteByte:
                                        // Needs more than two values in the reply. It shows
                                        // register kk's high and low bytes as decimals joined by a
                                        // dash: 0x0102 gives 1-2.
                                        if (ReceivedListData.Count > 2)
                                        {
                                            for (int modelNum = 0; modelNum < 1; modelNum++)
                                            {
                                                var stringBuilder = new List<byte>(from byteValue in BitConverter.GetBytes((ushort)ReceivedListData[kk + modelNum]).Reverse() select byteValue);
                                                string result = string.Join("-", stringBuilder);
                                                retrunValue += result.Replace("\0", "");
                                            }
                                        }
                                        break;
                                    case ReadRegisterType.ReadString:
                                        // Count registers are turned into text, two characters per
                                        // register, as under StringNum.
                                        for (int modelNum = 0; modelNum < Length; modelNum++)
                                        {
                                            var stringBuilder = new List<string>(from byteValue in BitConverter.GetBytes((ushort)ReceivedListData[kk + modelNum]).Reverse() select Encoding.UTF8.GetString(new byte[] { byteValue }));
                                            string result = string.Join("", stringBuilder);
                                            retrunValue += result.Replace("\0", "");
                                        }
                                        // For names containing Model, the text is rebuilt as hex
                                        // byte pairs, each prefixed by the letter at its position:
                                        // bytes 01, 02, 03 give S01B02D03. The prefix list has
                                        // eight entries, so more than four registers index past it
                                        // and throw.
                                        if (tempModel.Name.Contains("Model"))
                                        {
                                            List<string> bytesList = Enumerable.Range(0, Length)
                                            .Select(o => BitConverter.GetBytes((ushort)ReceivedListData[kk + o]).Reverse()
                                            .Select(kkkk => kkkk.ToString("X2"))).ToList().SelectMany(o => o).ToList();
                                            var list1 = new List<string> { "S", "B", "D", "T", "P", "U", "M", "" };
                                            string returnst = string.Empty;
                                            for (int s = 0; s < bytesList.Count; s++)
                                            {
                                                var item = bytesList[s];
                                                returnst += list1[s] + item;
                                            }
                                            retrunValue = returnst;
                                        }
                                        break;
                                    case ReadRegisterType.ReadH8:
                                        retrunValue = DuiHelperModbusProtocol.ReadValue(8, 8, (ushort)ReceivedListData[kk]).ToString();
                                        break;
                                    case ReadRegisterType.ReadL8:
                                        retrunValue = DuiHelperModbusProtocol.ReadValue(8, 0, (ushort)ReceivedListData[kk]).ToString();
                                        break;
                                    case ReadRegisterType.ReadH4:
                                        retrunValue = DuiHelperModbusProtocol.ReadValue(4, 4, (ushort)ReceivedListData[kk]).ToString(); ;
                                        break;
                                    case ReadRegisterType.ReadL4:
                                        retrunValue = DuiHelperModbusProtocol.ReadValue(4, 0, (ushort)ReceivedListData[kk]).ToString(); ;
                                        break;
                                    default:
                                        break;
                                }


                                // Maps the raw value to display text through a lookup table, only
                                // when DataSource and Signed are both set. The table is named by
                                // DataSource when the language's name column text contains
                                // Chinese, and by Signed otherwise.
                                if ((tempModel.Name != null) && (!(string.IsNullOrEmpty(tempModel.DataSource)))
                                && !string.IsNullOrEmpty(tempModel.Signed))
                                {
                                    PubLangSer.Lang(Langs.DataTable_FamilyModel);
                                    if (DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.Dbline_NameColumn)))
                                    {
                                        // Colons become spaces and the ends are trimmed, so
                                        // "Mode:" is looked up as "Mode". An empty lookup result
                                        // keeps the raw value.
                                        string nameOfAnyColumn = tempModel.DataSource.Replace(':', ' ').Trim();
                                        string getDataSource = ControlCmdData.GetDataSource(retrunValue, nameOfAnyColumn);
                                        if (!string.IsNullOrEmpty(getDataSource))
                                        {
                                            retrunValue = getDataSource;
                                        }
                                    }
                                    else
                                    {
                                        string nameOfAnyColumn = tempModel.Signed.Replace(':', ' ').Trim();
                                        string getDataSource = ControlCmdData.GetDataSource(retrunValue, nameOfAnyColumn);
                                        if (!string.IsNullOrEmpty(getDataSource))
                                        {
                                            retrunValue = getDataSource;
                                        }
                                    }
                                }
                            }

                            try
                            {
                                cancellationTokenSource.Token.ThrowIfCancellationRequested();
                                GeneralModelModel datamodel_temp = tempModel.DataModel as GeneralModelModel;
                                // The unit is appended after any lookup: 3.25 with unit V gives
                                // "3.25 V".
                                if (tempModel.Unit != null && !(string.IsNullOrEmpty(tempModel.Unit)))
                                    retrunValue += " " + tempModel.Unit.Trim();
                                // A model whose DataModel is not a GeneralModelModel throws here,
                                // and the catch around this block skips only that model.
                                datamodel_temp.Value = retrunValue;// 会导致控件ui刷新
                                // ReturnReadValue is set only for the model passed along with the
                                // request, as AReadAddressRegister does for the count registers.
                                if (serialPortSendModel.NewCurrentModbusModel.obj is VM_GeneralModelMVVMModel o && o.Equals(tempModel))
                                {
                                    datamodel_temp.ReturnReadValue = retrunValue;
                                }

                                // Announces ReturnReadValue on the UI thread, which completes the
                                // waits in HasPropertyChangedCustomWithinTwoSecondsAsync.
                                if (datamodel_temp.GetReturnValueAction != null)
                                {
                                    HelperWin.UpdateUI(this, () =>
                                    {

                                        try
                                        {
                                            // After the session is cancelled, the notice is
                                            // dropped.
                                            cancellationTokenSource.Token.ThrowIfCancellationRequested();
                                            datamodel_temp.GetReturnValueAction?.Invoke(nameof(datamodel_temp.ReturnReadValue));//通知ui刷新了ReturnReadValue
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    });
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
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Divides by 1000 and formats with the current culture: 2500 gives 2.5.
        /// </summary>
        private static string ConvertToKilowatts(double watts)
        {
          return  (watts / 1000.0).ToString();
        }
   
        /// <summary>
        /// 读取函数按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void button_read_Click(object sender, EventArgs e)
        {
            try
            {
                // The button text is the state: the read text starts a session and the localized
                // stop text ends it. When the stop text lookup returns null, both places compare
                // with an empty string.
                if (button_Run.Text == "读取")
                {
                    // Closes and reopens the port so each session starts on a newly opened
                    // connection.
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();

                    cancellationTokenSource = new CancellationTokenSource();
                    // On cancel, the two task fields are set back to null.
                    cancellationTokenSource.Token.Register(() =>
                    {
                        CheckinitialisSendHoldingRegisterIntervalThreadAsync1 = null;
                        CheckinitialisSendHoldingRegisterIntervalThreadAsync2 = null;
                    });
                    button_Run.Text = PubLangSer.Lang(Langs.Button_Stop) ?? "";
                    // Grid refresh loop that runs every 500 ms until cancelled. It reads the
                    // cancellationTokenSource field on each pass, so it follows whichever session
                    // is current.
                    _ = Task.Run(async () => {
                        while (!cancellationTokenSource.IsCancellationRequested)
                        {
                            await Task.Delay(500);
                            HelperWin.UpdateUI(this, () => { dataGridViews.ForEach(o => o.Refresh()); });
                        }

                    });
                    // The click handler awaits the whole session and resumes only after polling
                    // ends. Its catch logs anything that escapes, including a start on a token
                    // that is already cancelled.
                    await Task.Run(async () =>
                    {


                        cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        await AReadAddressRegister();


                    }, cancellationTokenSource.Token);
                }
                else if (button_Run.Text == (PubLangSer.Lang(Langs.Button_Stop) ?? ""))
                {

                    // Cancelling ends the polling loop, the refresh loop and pending decodes. The
                    // port entry is then cleared and the button goes back to the read text.
                    cancellationTokenSource.Cancel();

                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    button_Run.Text = "读取";
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            // Opens the register table folder in Explorer, only if the folder exists.
            string pagef = Path.Combine(new string[] { MessageTempxlsxFileDirection });
            if (Directory.Exists(pagef))
            {
                Process.Start("explorer.exe", pagef);
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checking checkBox1 collapses the cluster panels; checkBox2 collapses the module
            // panel.
            splitContainer1.Panel1Collapsed = checkBox1.Checked;
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = checkBox2.Checked; ;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a top strip holds the read button, the folder button and the two hide
        /// check boxes. Below it, a horizontal split shows the three cluster panels side by side in
        /// the upper half and panel1 in the lower half, where InitialBM replaces the placeholder
        /// label with the module grids.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPage1 = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.checkBox2 = new CheckBox();
            this.checkBox1 = new CheckBox();
            this.button2 = new Button();
            this.button_Run = new Button();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.panel_PM1 = new Panel();
            this.Panel_PM2 = new Panel();
            this.Panel_PM3 = new Panel();
            this.panel1 = new Panel();
            this.panel3 = new Panel();
            this.label3 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableLayoutPanel1);
            this.tabPage1.Location = new Point(4, 26);
            this.tabPage1.Margin = new Padding(4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(4);
            this.tabPage1.Size = new Size(609, 499);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "BMS数据监控";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(4, 4);
            this.tableLayoutPanel1.Margin = new Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 8.553971F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 91.44603F));
            this.tableLayoutPanel1.Size = new Size(601, 491);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBox2);
            this.panel2.Controls.Add(this.checkBox1);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button_Run);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(595, 36);
            this.panel2.TabIndex = 1;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new Point(439, 6);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(123, 21);
            this.checkBox2.TabIndex = 9;
            this.checkBox2.Text = "隐藏电池模块信息";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(323, 6);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(111, 21);
            this.checkBox1.TabIndex = 8;
            this.checkBox1.Text = "隐藏电池簇信息";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Location = new Point(164, 3);
            this.button2.Name = "button2";
            this.button2.Size = new Size(141, 29);
            this.button2.TabIndex = 7;
            this.button2.Text = "配置可视化参数";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button_Run
            // 
            this.button_Run.Location = new Point(16, 3);
            this.button_Run.Name = "button_Run";
            this.button_Run.Size = new Size(141, 29);
            this.button_Run.TabIndex = 5;
            this.button_Run.Text = "读取";
            this.button_Run.UseVisualStyleBackColor = true;
            this.button_Run.Click += new EventHandler(this.button_read_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(3, 45);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new Size(595, 443);
            this.splitContainer1.SplitterDistance = 310;
            this.splitContainer1.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel3.Controls.Add(this.panel_PM1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.Panel_PM2, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.Panel_PM3, 2, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 62.97968F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 310F));
            this.tableLayoutPanel3.Size = new Size(595, 310);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // panel_PM1
            // 
            this.panel_PM1.Dock = DockStyle.Fill;
            this.panel_PM1.Location = new Point(3, 3);
            this.panel_PM1.Name = "panel_PM1";
            this.panel_PM1.Size = new Size(192, 304);
            this.panel_PM1.TabIndex = 1;
            // 
            // Panel_PM2
            // 
            this.Panel_PM2.Dock = DockStyle.Fill;
            this.Panel_PM2.Location = new Point(201, 3);
            this.Panel_PM2.Name = "Panel_PM2";
            this.Panel_PM2.Size = new Size(192, 304);
            this.Panel_PM2.TabIndex = 2;
            // 
            // Panel_PM3
            // 
            this.Panel_PM3.Dock = DockStyle.Fill;
            this.Panel_PM3.Location = new Point(399, 3);
            this.Panel_PM3.Name = "Panel_PM3";
            this.Panel_PM3.Size = new Size(193, 304);
            this.Panel_PM3.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(595, 129);
            this.panel1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label3);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(595, 129);
            this.panel3.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = DockStyle.Top;
            this.label3.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.Green;
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(269, 28);
            this.label3.TabIndex = 0;
            this.label3.Text = "待读取后,获取电池模块信息";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Margin = new Padding(4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(617, 529);
            this.tabControl1.TabIndex = 1;
            // 
            // UC_ThirdPartUpdate
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(4);
            this.Name = "UC_ThirdPartUpdate";
            this.Size = new Size(617, 529);
            this.tabPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TabPage tabPage1;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// The three cluster panels receive the grids built by InitialPM, with keys 1, 2 and 3.
        /// </summary>
        private Panel panel_PM1;
        private Panel Panel_PM2;
        private Panel panel1;
        private Panel Panel_PM3;
        private Panel panel2;
        private Button button_Run;
        private TabControl tabControl1;
        private Panel panel3;
        private Label label3;
        private Button button2;
        private CheckBox checkBox1;
        private SplitContainer splitContainer1;
        private CheckBox checkBox2;
    }
}
