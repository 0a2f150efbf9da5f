/*
 * Builds a WinForms view for one PM and links its fields to register addresses. At construction it
 * loads a parameter table, renames its columns, keeps the rows in CommonHelper.lstRTUModel, builds
 * 21 BM panels over four pages, and adds each attributed PM property to CommonHelper.DicPMlst
 * under an address key that includes this view's index. The PM view fills the top pane; the bottom
 * pane shows one page of BM panels at a time, and the page is switched by the PM view's selection
 * event through InitialUI. When CommonHelper.OnCeateBM fires, InitialBM works out addresses for
 * the BM panels a PM owns and adds them to CommonHelper.DicBMlst. InitialBM searches lstRTUModel,
 * so CreatePMUI must have filled it first.
 */
using Renrano.Core.Base;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using AutoCal = Renrano.Shinebus.UI.AutoCal;
using Newtonsoft.Json.Linq;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public class UC_BDCParaView : UserControl
    {
        /// <summary>
        /// PM number of this view. It feeds the PM address arithmetic and the "PM{index}" group
        /// name, and InitialBM overwrites it with slaveCode when not connected to the inverter.
        /// </summary>
        private int index;
        private readonly bool isToCreateBM;
        private string bDCParaGroupName;
        public List<UC_BMParaView> lstBmUC;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tlp_Content;
        private Panel panel2;
        private Panel panel3;
        /// <summary>
        /// Running count used to name BM panels BM0, BM1 and so on across all pages; reset at the
        /// start of CreatePMUI.
        /// </summary>
        private int AccumulateBM = 0;
        /// <summary>
        /// How many of the chosen panel list get real addresses in InitialBM; panels past this
        /// count take the other branch.
        /// </summary>
        private int PMLstBM = 0;
        /// <summary>
        /// Page number (0 to 3) to the BM panels shown on that page. Pages 0 to 2 hold six panels
        /// each and page 3 holds three, 21 in total.
        /// </summary>
        private Dictionary<int, List<UC_BMParaView>> dicBM = new Dictionary<int, List<UC_BMParaView>>();

        private Renrano.Component.Oscilloscope.Model.IFlashLogger flashLoggerExtension = null;
        private object lockObject = new object();

        List<PropertyInfo> propertyInfos = new List<PropertyInfo>();

        private IContainer components = null;

        public string BDCParaGroupName
        {
            get
            {
                return bDCParaGroupName;
            }

            set
            {
                bDCParaGroupName = value;
            }
        }

        /// <summary>
        /// Built and docked in the top pane by CreatePMUI; stays null if the parameter table comes
        /// back null.
        /// </summary>
        public UC_PMParaView uC_PMPara { get; set; }

        /// <summary>
        /// InitializeComponent must run before CreatePMUI, because CreatePMUI adds the PM view to
        /// splitContainer1.Panel1. Showing the first BM page waits for Load.
        /// </summary>
        public UC_BDCParaView(int index, bool isToCreateBM = true)
        {
            InitializeComponent();
            this.index = index;
            CreatePMUI();
            this.Load += UC_BDCPara_Load;
        }

        /// <summary>
        /// Shows page 0, hides the BM pane for the WITXHU device, and subscribes InitialBM so BM
        /// addresses are built when CommonHelper raises OnCeateBM.
        /// </summary>
        private void UC_BDCPara_Load(object sender, EventArgs e)
        {
            //创建界面后面页面切换要注意
            InitialUI(0);

            if (MainForm.CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU)
                splitContainer1.Panel2Collapsed = true;
            else splitContainer1.Panel2Collapsed = false;

            CommonHelper.OnCeateBM += InitialBM;

        }
        /// <summary>
        /// 创建PMUI偶读请求
        /// </summary>
        private void CreatePMUI()
        {
             
            // Both counters start from zero so panel names begin at BM0.
            PMLstBM = 0;
            AccumulateBM = 0;
            var PMList = ShinebusHelperMainUI.GetCreatetDataTable(this.GetType(),null);
            if (PMList != null)
            {
                // Columns are renamed by position. The first table must have no more than these 11
                // columns, or lst[i] throws.
                List<string> lst = new List<string>()
                {
                    "Funtion","Name","StartAddress","Ratio", "Ratio_new", "Type","Count","PraName","Unit","EnTitle","Remark"
                };
                for (int i = 0; i < PMList[0].Columns.Count; i++)
                {
                    PMList[0].Columns[i].ColumnName = lst[i];
                }
                // Shared with InitialBM, which matches its rows against BM model attributes.
                CommonHelper.lstRTUModel = PMList[0].DataTableToList<CSVFileFormatModel>();
                
                lstBmUC = new List<UC_BMParaView>();
                // i is the page number: pages 0 to 2 get six panels (BM0 to BM17) and page 3 gets
                // three (BM18 to BM20).
                for (int i = 0; i < 4; i++)
                {
                    List<UC_BMParaView> lst_BM = new List<UC_BMParaView>();
                    if (!dicBM.ContainsKey(i))
                    {
                        dicBM.Add(i, new List<UC_BMParaView>());
                        if (i == 3)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                VM_BMModel bMModel = new VM_BMModel();
                                var bmview = new UC_BMParaView(bMModel);
                                bmview.Dock = DockStyle.Fill;
                                bmview.GroupName = string.Format($"BM{AccumulateBM}");
                                lstBmUC.Add(bmview);
                                dicBM[i].Add(bmview);
                                AccumulateBM++;
                            }
                        }
                        else
                        {
                            for (int j = 0; j < 6; j++)
                            {
                                VM_BMModel bMModel = new VM_BMModel();
                                var bmview = new UC_BMParaView(bMModel);
                                bmview.Dock = DockStyle.Fill;
                                bmview.GroupName = string.Format($"BM{AccumulateBM}");
                                lstBmUC.Add(bmview);
                                dicBM[i].Add(bmview);
                                AccumulateBM++;
                            }
                        }
                    }
                }
                // PMModels is reflected below. Each property with a UIHelpAttribute is matched to
                // a table row by trimmed Title against Name and group against Funtion.
                uC_PMPara = new UC_PMParaView(BindingFlags.Public | BindingFlags.Instance, null, false);
                Type type = uC_PMPara.PMModels.GetType();
                //createUI
                PropertyInfo[] propertys = type.GetProperties();
                Array.ForEach(propertys, p =>
                {
                    UIHelpAttribute t = p.GetCustomAttribute<UIHelpAttribute>();
                    if (t != null)
                    {
                        CSVFileFormatModel model = CommonHelper.lstRTUModel.Find(o => o.Name.Trim() == t.Title.Trim() && o.Funtion.Trim() == t.group.Trim());
                        if (model != null)
                        {
                            // A copy is made so the address rewrite below does not touch the
                            // shared row. Ratio_new and Remark are not copied.
                            CSVFileFormatModel cSVFileFormatModel = new CSVFileFormatModel()
                            {
                                Funtion = model.Funtion,
                                Name = model.Name,
                                StartAddress = model.StartAddress,
                                Ratio = model.Ratio,
                                Type = model.Type,
                                Count = model.Count,
                                PraName = model.PraName,
                                Unit = model.Unit,
                                EnTitle = model.EnTitle
                            };
                            t.Unit = cSVFileFormatModel.Unit;
                            if (cSVFileFormatModel != null)
                            {
                                // A missing address is written back into the shared row itself, so
                                // the int.Parse calls below get a number.
                                if (model.StartAddress == null)
                                {
                                    model.StartAddress = "999999999";
                                }
                                if (cSVFileFormatModel.Funtion.Contains("PM系统信息"))
                                {
                                    // Example for index 2 and row address 3090: 5000 + 1*40 +
                                    // (3090 - 3085) = 5045, giving "5045_03".
                                    cSVFileFormatModel.StartAddress = ((5000 + (index - 1) * 40) + (int.Parse(model.StartAddress.Trim()) - 3085)).ToString() + "_03";
                                }
                                else
                                {
                                    // Rows at 3125 or 3129 keep their own address with "_04"
                                    // whatever the index. Other rows are shifted by index, e.g.
                                    // index 2 and 3170 give 4008 + 108 + 5 = 4121.
                                    if (int.Parse(model.StartAddress.Trim()) == 3125 || int.Parse(model.StartAddress.Trim()) == 3129)
                                    {
                                        cSVFileFormatModel.StartAddress = $"{int.Parse(model.StartAddress.Trim())}_04";
                                    }
                                    else
                                        cSVFileFormatModel.StartAddress = ((4008 + (index - 1) * 108) + (int.Parse(model.StartAddress.Trim()) - 3165)).ToString() + "_04";
                                }
                                // The same suffix test runs again and appends a second suffix, so
                                // the example above ends as "5045_03_03".
                                if (cSVFileFormatModel.Funtion.Contains("PM系统信息"))
                                {
                                    cSVFileFormatModel.StartAddress = cSVFileFormatModel.StartAddress + "_03";
                                }
                                else
                                {
                                    cSVFileFormatModel.StartAddress = cSVFileFormatModel.StartAddress + "_04";
                                }

                                // The key is address_Count_PraName_index. Ending with the index
                                // keeps the same field of different PM views apart.
                                string adress = $"{cSVFileFormatModel.StartAddress}_{cSVFileFormatModel.Count}_{cSVFileFormatModel.PraName}_{index}";
                                // If a key already exists, the first entry stays and this one is
                                // dropped.
                                if (!CommonHelper.DicPMlst.ContainsKey(adress))
                                {
                                    CommonHelper.DicPMlst.Add(adress, new Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>(cSVFileFormatModel, uC_PMPara.PMModels, uC_PMPara));
                                }
                            }
                        }
                    }

                });
                // The PM view's selection decides which BM page the bottom pane shows.
                uC_PMPara.OnSelectIndexChanged += SelectedIndexChanged;
                uC_PMPara.GroupName = string.Format($"PM{index}");
                splitContainer1.Panel1.Controls.Add(uC_PMPara);
                uC_PMPara.Dock = DockStyle.Fill;
            }
        }
        /// <summary>
        /// 只是客户端显示的 用于保存文件和连接和写入没有影响
        /// </summary>
        /// <param name="indx"></param>
        public void InitialUI(int indx)
        {
            try
            {
                // Each call rebuilds the grid from scratch. An index not in dicBM leaves it empty.
                tlp_Content.Controls.Clear();
                int no = 1;
                int x = 0;
                if (dicBM.ContainsKey(indx))
                {
                    for (int i = 0; i < dicBM[indx].Count; i++)
                    {
                        // Once i reaches 3, x stays 1. Panels 0 to 2 go in row 0 at column i, and
                        // panels 3 to 5 go in row 1 at column i - 3; page 3's three panels fill
                        // row 0 only.
                        if (i % 3 == 0 && i != 0)
                            x = 1;
                        GroupBox groupBox = new GroupBox();
                        groupBox.Name = dicBM[indx][i].GroupName ?? "";
                        groupBox.Text = dicBM[indx][i].GroupName ?? "";
                        // Adding the panel to a new GroupBox moves it out of the box it had on the
                        // last page shown, since a WinForms control has one parent.
                        groupBox.Controls.Add(dicBM[indx][i]);
                        dicBM[indx][i].Dock = DockStyle.Fill;
                        groupBox.Dock = DockStyle.Fill;
                        if (x == 1)
                        {
                            tlp_Content.Controls.Add(groupBox, i - 3, x);
                        }
                        else tlp_Content.Controls.Add(groupBox, i, x);
                        no++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Layout errors are logged and not rethrown; the grid may be left part filled.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// The split is horizontal, so j is the height in pixels of the top pane holding the PM
        /// view.
        /// </summary>
        public void ChangeTablePanelSize(int j)
        {
            splitContainer1.SplitterDistance = j;
        }
        /// <summary>
        /// obj is a page key for dicBM; the page is shown and then subscribers of OnChangePageBM
        /// are told.
        /// </summary>
        private void SelectedIndexChanged(int obj)
        {
            if (obj != -1)   //不-1说明自己选择了BM可以显示
            {
                InitialUI(obj);
                OnChangePageBM?.Invoke();
            }
        }

        /// <summary>
        /// Raised after the bottom pane has switched to another BM page.
        /// </summary>
        public event Action OnChangePageBM;
        /// <summary>
        /// Handler for CommonHelper.OnCeateBM; arg2 is not read. It picks the BM panel list of one
        /// PM and the number of panels to register. It also picks acc, the number of BM blocks held
        /// by earlier PMs, so addresses go on from where they end.
        /// </summary>
        private void InitialBM(string arg1, int arg2, int slaveCode)
        {
            try
            {
                int acc = 0;
                List<UC_BMParaView> lstBMUC = new List<UC_BMParaView>();
                // When connected, arg1 is compared with ParallelCount names, and the panel list is
                // taken from CommonHelper.dicBdc by key "1", "2" or "3". Fourth also takes the
                // list under "1".
                if (CommonHelper.IsConnectINV)
                {
                    if (arg1 == CommonHelper.ParallelCount.First.ToString())
                    {
                        lstBMUC = CommonHelper.dicBdc["1"].lstBmUC;
                        if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.First))
                        {
                            // Counts in PMcountdic are strings and are parsed here. For First, acc
                            // stays 0.
                            PMLstBM = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                        }
                    }
                    else if (arg1 == CommonHelper.ParallelCount.Sec.ToString())
                    {
                        lstBMUC = CommonHelper.dicBdc["2"].lstBmUC;
                        if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Sec))
                        {
                            PMLstBM = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.Sec]);
                            if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.First))
                            {
                                // Sec starts after First's batteries, e.g. First = 5 gives acc =
                                // 5.
                                acc = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                            }
                            else
                            {
                                acc = 0;
                            }
                        }
                    }
                    else if (arg1 == CommonHelper.ParallelCount.Third.ToString())
                    {
                        lstBMUC = CommonHelper.dicBdc["3"].lstBmUC;
                        if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Third))
                        {
                            PMLstBM = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.Third]);
                            if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Sec))
                            {
                                // Third starts after First and Sec together, e.g. First = 5 and
                                // Sec = 3 give acc = 8. This line reads First without a key check;
                                // a missing key is caught and logged below.
                                acc = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.Sec] ) + int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                            }
                            else
                            {
                                acc = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                            }
                        }
                    }
                    else if (arg1 == CommonHelper.ParallelCount.Fourth.ToString())
                    {
                        lstBMUC = CommonHelper.dicBdc["1"].lstBmUC;
                        if (CommonHelper.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Fourth))
                        {
                            PMLstBM = int.Parse(CommonHelper.PMcountdic[(int)CommonHelper.ParallelCount.Fourth]);
                        }
                    }
                }
                else
                {
                    // When not connected to the inverter, the panel list and count come from
                    // slaveCode. The count is zero when no battery count is held for slaveCode.
                    lstBMUC = CommonHelper.dicBdc[slaveCode.ToString()].lstBmUC; ;
                    if (CommonHelper.PMConnectBatcountdic.ContainsKey(slaveCode))
                    {
                        PMLstBM = int.Parse(CommonHelper.PMConnectBatcountdic[slaveCode]);
                    }
                    else
                    {
                        PMLstBM = 0;
                    }
                }
                // Only changed by the branch for panels past PMLstBM.
                int accID = 0;
                // acc grows by one per panel, so each panel's address block sits 40 registers
                // after the one before.
                for (int i = 0; i < lstBMUC.Count; i++)
                {
                    var bmUCTemp = lstBMUC[i];
                    if (i < PMLstBM)
                    {
                        // Property lists come from dicBdcpropertyInfos keyed by slaveCode and
                        // panel position, in both connected and unconnected mode.
                        PropertyInfo[] propertyInfos = CommonHelper.dicBdcpropertyInfos[slaveCode.ToString()][i];

                        foreach (var p in propertyInfos)
                        {
                            UIHelpAttribute t = p.GetCustomAttribute<UIHelpAttribute>();
                            if (t != null)
                            {
                                // Unlike CreatePMUI, Name and Funtion are compared here without
                                // trimming; only Title is trimmed.
                                CSVFileFormatModel model = CommonHelper.lstRTUModel.Find(o => o.Name == t.Title.Trim() && o.Funtion == t.group);
                                if (model != null)
                                {
                                    CSVFileFormatModel cSVFileFormatModel = new CSVFileFormatModel()
                                    {
                                        Funtion = model.Funtion,
                                        Name = model.Name,
                                        StartAddress = model.StartAddress,
                                        Ratio = model.Ratio,
                                        Type = model.Type,
                                        Count = model.Count,
                                        PraName = model.PraName,
                                        Unit = model.Unit,
                                        EnTitle = model.EnTitle,
                                        Remark = model.Remark
                                    };
                                    t.Unit = cSVFileFormatModel.Unit;
                                    if (cSVFileFormatModel != null)
                                    {
                                        // Connected mode bases system and inner info at 5400 and
                                        // 5080; unconnected mode bases both at 10000.
                                        int bmsysindex = 5400;
                                        int bminnerindex = 5080;

                                        if (!CommonHelper.IsConnectINV)
                                        {
                                            bmsysindex = 10000;
                                            bminnerindex = 10000;
                                        }
                                        else
                                        {
                                            bmsysindex = 5400;
                                            bminnerindex = 5080;
                                        }
                                        if (cSVFileFormatModel.Funtion.Contains("BM系统信息"))
                                        {
                                            // Example, connected with acc = 2 and row address
                                            // 10005: 5400 + 80 + 5 = 5485, giving "5485_03".
                                            // Unconnected gives 10085.
                                            cSVFileFormatModel.StartAddress = (bmsysindex + (acc * 40) + (int.Parse(cSVFileFormatModel.StartAddress.Trim()) - 10000)).ToString() + "_03";
                                        }
                                        else if (cSVFileFormatModel.Funtion.Contains("BM内部信息"))
                                        {
                                            // Rows in neither "BM系统信息" nor "BM内部信息" keep their
                                            // table address, but still get "_04" appended below.
                                            cSVFileFormatModel.StartAddress = (bminnerindex + (acc * 40) + (int.Parse(cSVFileFormatModel.StartAddress.Trim()) - 10000)).ToString() + "_04";
                                        }
                                        if (cSVFileFormatModel.Funtion.Contains("BM系统信息"))
                                        {
                                            cSVFileFormatModel.StartAddress = cSVFileFormatModel.StartAddress + "_03";
                                        }
                                        else
                                        {
                                            cSVFileFormatModel.StartAddress = cSVFileFormatModel.StartAddress + "_04";
                                        }
                                        // This changes the field for the whole view, not just this
                                        // call.
                                        if (!CommonHelper.IsConnectINV) index = slaveCode;
                                        // When connected, the key ends with the PM that owns the panels, whichever
                                        // view handles the event, so each panel is linked once.
                                        string adress = $"{cSVFileFormatModel.StartAddress}_{cSVFileFormatModel.Count}_{cSVFileFormatModel.PraName}_{(CommonHelper.IsConnectINV ? CommonHelper.dicBdc.First(o => o.Value.lstBmUC == lstBMUC).Key : index.ToString())}";
                                        // First registration of a key wins; panels that reach an
                                        // existing key are not linked again.
                                        if (!CommonHelper.DicBMlst.ContainsKey(adress))
                                        {
                                            CommonHelper.DicBMlst.TryAdd(adress, new Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>(cSVFileFormatModel, bmUCTemp.BMModel, bmUCTemp));
                                            // Only the "BMSoftVersion" row puts the model into
                                            // UCAutoUpdate's list and records its key in
                                            // AdrresNow. The Debug line is written only in debug
                                            // builds.
                                            if (cSVFileFormatModel.PraName == "BMSoftVersion")
                                            {
                                                Debug.WriteLine($"获取BM成功=={bmUCTemp.BMModel.GetHashCode()}_{adress}");
                                                AutoCal.UCAutoUpdate.keyValuePairsDictionary_BMModel.Add(bmUCTemp.BMModel);

                                                if (AutoCal.UCAutoUpdate.keyValuePairsDictionary_BMModel.Contains(bmUCTemp.BMModel))
                                                    bmUCTemp.BMModel.AdrresNow = adress;
                                            }
                                        }
                                }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Panels past the battery count only try the fixed key "1". So across all
                        // calls, at most one such entry is ever added.
                        PropertyInfo[] propertys = bmUCTemp.BMModel.GetType().GetProperties();
                        Array.ForEach(propertys, p =>
                        {
                            UIHelpAttribute t = p.GetCustomAttribute<UIHelpAttribute>();
                            if (t != null)
                            {
                                CSVFileFormatModel model = CommonHelper.lstRTUModel.Find(o => o.Name.Trim() == t.Title.Trim() && o.Funtion.Trim() == t.group.Trim());
                                if (model != null)
                                {
                                    CSVFileFormatModel cSVFileFormatModel = new CSVFileFormatModel()
                                    {
                                        Funtion = model.Funtion,
                                        Name = model.Name,
                                        StartAddress = model.StartAddress,
                                        Ratio = model.Ratio,
                                        Type = model.Type,
                                        Count = model.Count,
                                        PraName = model.PraName,
                                        Unit = model.Unit,
                                        EnTitle = model.EnTitle,
                                        Remark = model.Remark
                                    };
                                    if (cSVFileFormatModel.Funtion.Contains("BM系统信息") || cSVFileFormatModel.Funtion.Contains("BM内部信息"))
                                    {
                                        string adress = "1";
                                        if (!CommonHelper.DicBMlst.ContainsKey(adress))
                                        {
                                            CommonHelper.DicBMlst.TryAdd(adress, new Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>(cSVFileFormatModel, bmUCTemp.BMModel, bmUCTemp));
                                            // accID moves only when an entry is actually added.
                                            if (accID == 1322 || accID == 881 || accID == 440)
                                            {
                                                accID = 999999999;
                                            }
                                            else
                                            {
                                                accID++;
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }

                    acc++;
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining panels and is only logged.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Walks every control under container recursively and sets the text of any label named
        /// tlab_LowTemp. NEnableLine 0 selects the "LN" wording; any other value selects "-N".
        /// </summary>
        private void EnumControls(Control container, int NEnableLine)
        {
            foreach (Control c in container.Controls)
            {
                if (c is Label)
                {
                    var label = c as Label;
                    if (label.Name == "tlab_LowTemp")
                    {
                        if (NEnableLine == 0)
                        {
                            label.Text = "Overvoltage U > LN (V):";
                        }
                        else
                        {
                            label.Text = "Overvoltage U > -N (V):";
                        }
                    }
                }

                if (container.Controls.Count > 0)
                {
                    EnumControls(c, NEnableLine);
                }
            }
        }

        /// <summary>
        /// components is never filled in this class, so only the base dispose does work.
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
        /// Layout: a horizontal split whose top pane is left empty for the PM view. The bottom pane
        /// holds a scrolling panel, an inner panel and tlp_Content, a 3-by-3 grid of equal columns
        /// with two 50% rows and a 28-pixel last row.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tlp_Content = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(446, 371);
            this.splitContainer1.SplitterDistance = 69;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(446, 296);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tlp_Content);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(446, 296);
            this.panel3.TabIndex = 1;
            // 
            // tlp_Content
            // 
            this.tlp_Content.BackColor = System.Drawing.SystemColors.Control;
            this.tlp_Content.ColumnCount = 3;
            this.tlp_Content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp_Content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp_Content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp_Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Content.Location = new System.Drawing.Point(0, 0);
            this.tlp_Content.Margin = new System.Windows.Forms.Padding(4);
            this.tlp_Content.Name = "tlp_Content";
            this.tlp_Content.RowCount = 3;
            this.tlp_Content.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Content.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Content.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlp_Content.Size = new System.Drawing.Size(446, 296);
            this.tlp_Content.TabIndex = 0;
            // 
            // UC_BDCParaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_BDCParaView";
            this.Size = new System.Drawing.Size(446, 371);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
