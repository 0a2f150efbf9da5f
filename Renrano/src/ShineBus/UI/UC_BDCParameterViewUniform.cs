/*
 * Builds one unit's parameter page: a PM view in the top pane of a horizontal splitter and 21 BM
 * panels, split across four pages and shown three across in a grid below. On construction it loads
 * the CSV parameter table into the shared information control and maps each PM property to a
 * register-address key in DicPMlst. After Load it handles the information control's OnCeateBM
 * event, computing BM addresses from the counts in PMcountdic and adding them to DicBMlst.
 * Changing the PM view's selection swaps which BM page the grid shows and raises OnChangePageBM.
 */
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core.Base;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// Hosts one unit's PM view and BM panels, tied to a unit index and to an information control
    /// that other views may share.
    /// </summary>
    public class UC_BDCParameterViewUniform : UserControl
    {
        /// <summary>
        /// Unit number from the caller. It offsets PM register addresses, names the PM group and
        /// ends each PM key; index 1 makes the offset terms zero.
        /// </summary>
        private readonly int index;
        private readonly bool isToCreateBM;
        public event Action OnChangePageBM;
        /// <summary>
        /// Running counter that names BM panels in creation order, BM0 through BM20; CreatePMUI
        /// resets it.
        /// </summary>
        private int AccumulateBM = 0;
        /// <summary>
        /// How many of a unit's BM panels get real register keys in InitialBM. It is read from
        /// PMcountdic and keeps its previous value when the matching count is absent.
        /// </summary>
        private int PMLstBM = 0;
        /// <summary>
        /// BM panels by page: keys 0 to 2 hold six panels each and key 3 holds three. These keys
        /// are the page numbers InitialUI receives.
        /// </summary>
        Dictionary<int, List<UC_BMParaView>> dicBM = new Dictionary<int, List<UC_BMParaView>>();  
        private string bDCParaGroupName;

        /// <summary>
        /// The same 21 panels as one flat list in creation order. InitialBM reaches it through
        /// dicBdc on the information control, possibly from another view instance.
        /// </summary>
        public List<UC_BMParaView> lstBmUC;

        IFlashLogger flashLoggerExtension = null;

        private SplitContainer splitContainer1;
        private Panel panel2;
        private Panel panel3;
        private TableLayoutPanel tlp_Content;
        private IContainer components = null;

 
        public string BDCParaGroupName
        {
            get { return bDCParaGroupName; }
            set { bDCParaGroupName = value; }
        }

        public UC_PMParaView uC_PMPara
        {
            get; set;
        }

        /// <summary>
        /// Shared information control. This view writes lstRTUModel, DicPMlst and DicBMlst on it
        /// and reads dicBdc and PMcountdic from it.
        /// </summary>
        public UC_BDCInformationUniform UC_BDCInformationUniform
        {
            get;
        }


        /// <summary>
        /// Builds the PM view and every BM panel at once, so the CSV table and PM keys exist before
        /// the control is shown. A non-numeric StartAddress makes int.Parse throw out of this
        /// constructor, because CreatePMUI has no handler.
        /// </summary>
        public UC_BDCParameterViewUniform(int index, UC_BDCInformationUniform uC_BDCInformationUniform, bool isToCreateBM = true)
        {
            InitializeComponent();
            this.index = index;
            this.UC_BDCInformationUniform = uC_BDCInformationUniform;
            this.CreatePMUI();
            this.Load += UC_BDCPara_Load;
           
        }

        private void UC_BDCPara_Load(object sender, EventArgs e)
        {
            // Page 0 is the first BM page shown.
            InitialUI(0);

            if (MainForm.CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU)
                splitContainer1.Panel2Collapsed = true;
            else
                splitContainer1.Panel2Collapsed = false;
            // Subscribing here instead of in the constructor means BM addresses are assigned only
            // for OnCeateBM events raised after this view loads. Every view sharing this
            // information control subscribes to the same event, and each handler picks panels by
            // the event argument, not by its own index.
            UC_BDCInformationUniform.OnCeateBM += InitialBM;

        }

        private void CreatePMUI()
        {
            PMLstBM = 0;
            AccumulateBM = 0;
            // A null result skips all setup below, so no BM panels or PM view are created and
            // lstRTUModel keeps its old value.
            var tb_CSVFilePreview = ShinebusHelperMainUI.GetCreatetDataTable(typeof(UC_BDCParaView), null);
            if (tb_CSVFilePreview != null)
            {
              
                // Columns are renamed by position, so the first table may have at most eleven
                // columns, or tableName[i] throws.
                List<string> tableName =
                 new List<string>() { "Funtion", "Name", "StartAddress", "Ratio", "Ratio_new", "Type", "Count", "PraName", "Unit", "EnTitle", "Remark" };

                for (int i = 0; i < tb_CSVFilePreview[0].Columns.Count; i++)
                {
                    tb_CSVFilePreview[0].Columns[i].ColumnName = tableName[i];
                }
                // Overwrites the shared list each time any view is constructed.
                UC_BDCInformationUniform.lstRTUModel = DuiHelperConvert.DataTableToList<CSVFileFormatModel>(tb_CSVFilePreview[0]);
                lstBmUC = new List<UC_BMParaView>();

                // Pages 0 to 2 get six panels (a 3×2 grid) and page 3 gets three, 21 in all.
                // Because AccumulateBM keeps running, page 1 holds BM6 to BM11 and page 3 holds
                // BM18 to BM20.
                for (int j = 0; j < 4; j++)
                {
                    List<UC_BMParaView> lstBM = new List<UC_BMParaView>();
                    //检查字典中是否已包含指定键，若无则新建
                    if (!dicBM.ContainsKey(j))
                    {
                        dicBM.Add(j, new List<UC_BMParaView>());
                        if (j == 3)
                        {

                            for (int i = 0; i < 3; i++)
                            {
                                var uC_BMPara = new UC_BMParaView(new VM_BMModel());
                                uC_BMPara.Dock = DockStyle.Fill;
                                uC_BMPara.GroupName = "BM" + AccumulateBM.ToString();
                                lstBmUC.Add(uC_BMPara);
                                dicBM[j].Add(uC_BMPara);
                                AccumulateBM++;
                            }

                        }
                        else
                        {


                            for (int i = 0; i < 6; i++)
                            {
                                var uC_BMPara = new UC_BMParaView(new VM_BMModel());
                                uC_BMPara.Dock = DockStyle.Fill;
                                uC_BMPara.GroupName = "BM" + AccumulateBM.ToString();
                                lstBmUC.Add(uC_BMPara);
                                dicBM[j].Add(uC_BMPara);
                                AccumulateBM++;
                            }
                        }
                    }
                }

                uC_PMPara = new UC_PMParaView(BindingFlags.Instance | BindingFlags.Public, new PMModelUniform(), true);
                // Only properties that carry UIHelpAttribute are mapped; the attribute's Title and
                // group select the CSV row.
                var PMproperties = uC_PMPara.PMModels.GetType().GetProperties();

                Array.ForEach(PMproperties, p =>
                {
                    var uiHelpAttribute = p.GetCustomAttribute<UIHelpAttribute>();

                    if (uiHelpAttribute != null)
                    {
                        // Both sides of name and group are trimmed here, and the first matching
                        // row wins.
                        CSVFileFormatModel csv_BMInternal = UC_BDCInformationUniform.lstRTUModel.Find(o => o.Name.Trim() == uiHelpAttribute.Title.Trim() && o.Funtion.Trim() == uiHelpAttribute.group.Trim());
                        if (csv_BMInternal != null)
                        {
                            // The row is copied so the address rewrite below leaves the shared
                            // table alone; only the null-address default is written back to the
                            // shared row.
                            CSVFileFormatModel p1 = new CSVFileFormatModel { Funtion = csv_BMInternal.Funtion, Name = csv_BMInternal.Name, StartAddress = csv_BMInternal.StartAddress, Ratio = csv_BMInternal.Ratio, Type = csv_BMInternal.Type, Count = csv_BMInternal.Count, PraName = csv_BMInternal.PraName, Unit = csv_BMInternal.Unit, EnTitle = csv_BMInternal.EnTitle };
                            // The displayed unit is taken from the CSV row, overwriting the
                            // attribute's own.
                            uiHelpAttribute.Unit = p1.Unit;
                            if (p1 != null)
                            {

                                // A missing address becomes 999999999 in the shared row. p1 keeps
                                // the null it copied, but the formulas below read the row and so
                                // use this default.
                                if (csv_BMInternal.StartAddress == null)
                                {
                                    csv_BMInternal.StartAddress = "999999999";

                                }
                                if (p1.Funtion.Contains("PM系统信息"))
                                {
                                    // Each unit gets a 40-register block. For example, index 2
                                    // with raw address 3090 gives 5000 + 40 + 3090 − 3085 = 5045,
                                    // so "5045_03".
                                    p1.StartAddress = (5000 + (index - 1) * 40 + int.Parse(csv_BMInternal.StartAddress.Trim()) - 3085).ToString() + "_03";
                                }
                                else
                                {
                                    // Raw addresses 3125 and 3129 stay unshifted. Other rows move
                                    // into a 108-register block per unit; for example, index 1
                                    // with raw 3170 gives 4008 + 0 + 5 = "4013_04".
                                    if (int.Parse(csv_BMInternal.StartAddress.Trim()) == 3125 || int.Parse(csv_BMInternal.StartAddress.Trim()) == 3129)
                                    {
                                        p1.StartAddress = $"{int.Parse(csv_BMInternal.StartAddress.Trim())}_04";
                                    }
                                    else
                                        p1.StartAddress = (4008 + (index - 1) * 108 + int.Parse(csv_BMInternal.StartAddress.Trim()) - 3165).ToString() + "_04";
                                }

                                // The same suffix is appended a second time, so the stored address
                                // reads like "5045_03_03". The key built below depends on this
                                // exact form.
                                if (p1.Funtion.Contains("PM系统信息"))
                                {
                                    p1.StartAddress = p1.StartAddress + "_03";
                                }
                                else
                                {
                                    p1.StartAddress = p1.StartAddress + "_04";
                                }
                                // The key joins address, count, parameter name and unit index. If
                                // the key already exists, the first registration stays and this
                                // one is dropped.
                                string address = $"{p1.StartAddress}_{p1.Count}_{p1.PraName}_{index}";
                                if (!UC_BDCInformationUniform.DicPMlst.ContainsKey(address))
                                {
                                    UC_BDCInformationUniform.DicPMlst.Add(address, new Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>(p1, uC_PMPara.PMModels, uC_PMPara));

                                }
                            }
                        }

                    }

                });

                // The PM view reports page selection through this handler, which drives InitialUI.
                uC_PMPara.OnSelectIndexChanged += SelectedIndexChanged;
                uC_PMPara.GroupName = "PM" + this.index.ToString();
                this.splitContainer1.Panel1.Controls.Add(uC_PMPara);
                uC_PMPara.Dock = DockStyle.Fill;


            }
        }

        /// <summary>
        /// Rebuilds the grid for one page. Panel i goes to column i of row 0 while i is below 3,
        /// then to column i − 3 of row 1, so six panels fill both rows and page 3's three fill row
        /// 0 only. Each panel is wrapped in a new GroupBox titled with its group name. An unknown
        /// page leaves the grid empty, and exceptions are logged instead of thrown.
        /// </summary>
        public void InitialUI(int indx)
        {
            try
            {
                tlp_Content.Controls.Clear();
                int count = 1;
                int isSecondOffset = 0;
                if (dicBM.ContainsKey(indx))
                {
                    for (int i = 0; i < dicBM[indx].Count; i++)
                    {
                        // Once the row switches to 1, it stays 1 for the rest of the page.
                        if (i % 3 == 0 && i != 0)
                            isSecondOffset = 1;

                        GroupBox groupControl = new GroupBox();
                        groupControl.Name = this.dicBM[indx][i].GroupName ?? "";
                        groupControl.Text = this.dicBM[indx][i].GroupName ?? "";
                        groupControl.Controls.Add(this.dicBM[indx][i]);
                        this.dicBM[indx][i].Dock = DockStyle.Fill;
                        groupControl.Dock = DockStyle.Fill;
                        if (isSecondOffset == 1)
                        {
                            tlp_Content.Controls.Add(groupControl, i - 3, isSecondOffset);
                        }
                        else
                            tlp_Content.Controls.Add(groupControl, i, isSecondOffset);
                        count++;

                    }
                }
                
            }
            catch (Exception ex)
            {

                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Handler for OnCeateBM. The enum name in arg1 picks a unit's panel list from dicBdc and
        /// the PMcountdic counts that set PMLstBM (panels to register) and string_BM (first global
        /// BM slot, the sum of earlier counts). Any other arg1 leaves the list empty and registers
        /// nothing. A missing key or failed parse is logged and stops registration partway.
        /// </summary>
        private void InitialBM(string arg1, int arg2)
        {
            try
            {
                int cout = 0;
                int string_BM = 0;
                List<UC_BMParaView> List_BMPara = new List<UC_BMParaView>();
                if (arg1 == CommonHelper.ParallelCount.First.ToString())
                {
                    List_BMPara = UC_BDCInformationUniform.dicBdc["1"].lstBmUC;

                    if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.First))
                    {
                        PMLstBM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.First]);

                    }


                }
                else if (arg1 == CommonHelper.ParallelCount.Sec.ToString())
                {
                    List_BMPara = UC_BDCInformationUniform.dicBdc["2"].lstBmUC;

                    if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Sec))
                    {
                        PMLstBM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.Sec]);

                        if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.First))
                        {
                            string_BM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                        }

                        else
                        {
                            string_BM = 0;
                        }
                    }
                }
                else if (arg1 == CommonHelper.ParallelCount.Third.ToString())
                {
                    List_BMPara = UC_BDCInformationUniform.dicBdc["3"].lstBmUC;
                    if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Third))
                    {

                        PMLstBM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.Third]);

                        if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Sec))
                        {
                            // This line also needs the First count. For example, First 3 and Sec 2
                            // give the third unit's panel 0 slot 5.
                            string_BM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.Sec]) + int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                        }
                        else
                        {
                            string_BM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.First]);
                        }
                    }

                }
                else if (arg1 == CommonHelper.ParallelCount.Fourth.ToString())
                {
                    // The fourth position reuses unit "1"'s panels with a starting slot of 0.
                    List_BMPara = UC_BDCInformationUniform.dicBdc["1"].lstBmUC;
                    if (UC_BDCInformationUniform.PMcountdic.ContainsKey((int)CommonHelper.ParallelCount.Fourth))
                    {
                        PMLstBM = int.Parse(UC_BDCInformationUniform.PMcountdic[(int)CommonHelper.ParallelCount.Fourth]);

                    }
                }
                // Panels below PMLstBM get keyed addresses and the rest take the else branch.
                // string_BM rises by one per panel either way, so panel i uses the starting slot
                // plus i.
                for (int i = 0; i < List_BMPara.Count; i++)
                {
                    UC_BMParaView uC_BMPara = List_BMPara[i];
                    if (i < PMLstBM)
                    {
                        // 在这里可以对含特定特性的属性进行操作
                        // 例如， 获取属性名和值
                        var properties = uC_BMPara.BMModel.GetType().GetProperties();

                        Array.ForEach(properties, p =>
                        {
                            var uiHelpAttribute = p.GetCustomAttribute<UIHelpAttribute>();

                            if (uiHelpAttribute != null)
                            {
                                // Unlike CreatePMUI, the row's Name and Funtion are compared
                                // untrimmed here, so padded row text does not match.
                                CSVFileFormatModel csv_BMInternal = UC_BDCInformationUniform.lstRTUModel.Find(o => o.Name == uiHelpAttribute.Title.Trim() && o.Funtion == uiHelpAttribute.group);
                                if (csv_BMInternal != null)
                                {
                                    CSVFileFormatModel p1 = new CSVFileFormatModel { Funtion = csv_BMInternal.Funtion, Name = csv_BMInternal.Name, StartAddress = csv_BMInternal.StartAddress, Ratio = csv_BMInternal.Ratio, Type = csv_BMInternal.Type, Count = csv_BMInternal.Count, PraName = csv_BMInternal.PraName, Unit = csv_BMInternal.Unit, EnTitle = csv_BMInternal.EnTitle,Remark = csv_BMInternal.Remark };
                                    uiHelpAttribute.Unit = p1.Unit;
                                    if (p1 != null)
                                    {

                                        if (p1.Funtion.Contains("BM系统信息"))
                                        {
                                            // Each BM slot gets a 40-register block. For example,
                                            // slot 2 with raw 10005 gives 5400 + 80 + 10005 −
                                            // 10000 = 5485, so "5485_03"; rows in neither BM group
                                            // keep their raw address.
                                            p1.StartAddress = (5400 + (string_BM) * 40 + int.Parse(p1.StartAddress.Trim()) - 10000).ToString() + "_03";
                                        }
                                        else if (p1.Funtion.Contains("BM内部信息"))
                                        {
                                            p1.StartAddress = (5080 + (string_BM) * 40 + int.Parse(p1.StartAddress.Trim()) - 10000).ToString() + "_04";
                                        }

                                        // As in CreatePMUI the suffix is appended again, while
                                        // rows in neither group get just this one "_04".
                                        if (p1.Funtion.Contains("BM系统信息"))
                                        {
                                            p1.StartAddress = p1.StartAddress + "_03";
                                        }
                                        else
                                        {
                                            p1.StartAddress = p1.StartAddress + "_04";
                                        }
                                        // The key ends with the unit that owns the panels, whichever view
                                        // handles the event, so each panel is linked once.
                                        string address = $"{p1.StartAddress}_{p1.Count}_{p1.PraName}_{UC_BDCInformationUniform.dicBdc.First(o => o.Value.lstBmUC == List_BMPara).Key}";


                                        // A row is registered only if neither the bare
                                        // StartAddress nor the full key is present yet, so
                                        // whichever view or event registers a key first keeps it.
                                        if (!UC_BDCInformationUniform.DicBMlst.Keys.Contains(p1.StartAddress ?? ""))
                                        {
                                            if (!UC_BDCInformationUniform.DicBMlst.ContainsKey(address))
                                            {

                                                UC_BDCInformationUniform.DicBMlst.TryAdd(address, new Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>(p1, uC_BMPara.BMModel, uC_BMPara));
                                                // The software-version row also enrolls the panel's
                                                // model in the auto-update list and stores its key
                                                // on the model as AdrresNow.
                                                if (p1.PraName == "BMSoftVersion")
                                                {
                                                    UCAutoUpdate.keyValuePairsDictionary_BMModel.Add(uC_BMPara.BMModel);
                                                    if (UCAutoUpdate.keyValuePairsDictionary_BMModel.Contains(uC_BMPara.BMModel))
                                                        uC_BMPara.BMModel.AdrresNow = address;
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        });



                    }
                    else
                    {
                        // For panels past PMLstBM, at most one BM row is kept, under the fixed key
                        // "1" and only while that key is absent, so after the first such row this
                        // branch adds nothing.
                        var properties = uC_BMPara.BMModel.GetType().GetProperties();

                        Array.ForEach(properties, p =>
                        {
                            var uiHelpAttribute = p.GetCustomAttribute<UIHelpAttribute>();

                            if (uiHelpAttribute != null)
                            {
                                CSVFileFormatModel csv_BMInternal = UC_BDCInformationUniform.lstRTUModel.Find(o => o.Name.Trim() == uiHelpAttribute.Title.Trim() && o.Funtion.Trim() == uiHelpAttribute.group.Trim());
                                if (csv_BMInternal != null)
                                {
                                    CSVFileFormatModel p1 = new CSVFileFormatModel { Funtion = csv_BMInternal.Funtion, Name = csv_BMInternal.Name, StartAddress = csv_BMInternal.StartAddress, Ratio = csv_BMInternal.Ratio, Type = csv_BMInternal.Type, Count = csv_BMInternal.Count, PraName = csv_BMInternal.PraName, Unit = csv_BMInternal.Unit, EnTitle = csv_BMInternal.EnTitle, Remark = csv_BMInternal.Remark };
                                    if (p1.Funtion.Contains("BM系统信息") || p1.Funtion.Contains("BM内部信息"))
                                    {
                                        string partaddress = "1";
                                       

                                        if (!UC_BDCInformationUniform.DicBMlst.ContainsKey(partaddress))
                                        { 
                                            UC_BDCInformationUniform.DicBMlst.TryAdd(partaddress, new Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>(p1, uC_BMPara.BMModel, uC_BMPara));
                                            if (cout == 1322 || cout == 881 || cout == 440)
                                            {
                                                cout = 999999999;
                                            }
                                            else
                                            {
                                                cout++;
                                            }
                                        }
                                    }

                                }

                            }

                        });
                    }
                    string_BM++;
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// Walks the control tree depth first and relabels each label named tlab_LowTemp:
        /// NEnableLine 0 selects the "LN" text and any other value the "-N" text. The recursion
        /// test checks the parent, which is non-empty inside the loop, so every child is visited.
        /// </summary>
        private void EnumControls(Control container, int NEnableLine)
        {
            foreach (Control c in container.Controls)
            {
                if (c is Label)
                {
                    Label Label1 = c as Label;
                    if (Label1.Name == "tlab_LowTemp")
                    {
                        if (NEnableLine == 0)
                        {
                            Label1.Text = "Overvoltage U > LN (V):";
                        }
                        else
                        {
                            Label1.Text = "Overvoltage U > -N (V):";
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
        /// Sets the height of the top PM pane, since the splitter is horizontal. SplitContainer
        /// throws for distances outside its allowed range.
        /// </summary>
        public void ChangeTablePanelSize(int j)
        {
            splitContainer1.SplitterDistance = j;
        }

        /// <summary>
        /// Page numbers from the PM view map directly to dicBM keys 0 to 3.
        /// </summary>
        private void SelectedIndexChanged(int obj)
        {
            if (obj == -1) //判断是否正在初始化
            {
                return;
            };
            InitialUI(obj);
            OnChangePageBM?.Invoke();
        }

        /// <summary>
        /// Disposes designer components, then lets the base class dispose child controls.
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
        /// Lays out a horizontal split, with the PM view added to the top pane later. The
        /// auto-scrolling bottom pane nests two panels around a three-column grid whose two 50%
        /// rows hold the BM group boxes and whose third row is fixed at 28 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.tlp_Content = new TableLayoutPanel();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new Size(464, 326);
            this.splitContainer1.SplitterDistance = 60;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(464, 260);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tlp_Content);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Margin = new Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(464, 260);
            this.panel3.TabIndex = 1;
            // 
            // tlp_Content
            // 
            this.tlp_Content.BackColor = SystemColors.Control;
            this.tlp_Content.ColumnCount = 3;
            this.tlp_Content.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlp_Content.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlp_Content.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tlp_Content.Dock = DockStyle.Fill;
            this.tlp_Content.Location = new Point(0, 0);
            this.tlp_Content.Margin = new Padding(4);
            this.tlp_Content.Name = "tlp_Content";
            this.tlp_Content.RowCount = 3;
            this.tlp_Content.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlp_Content.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlp_Content.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tlp_Content.Size = new Size(464, 260);
            this.tlp_Content.TabIndex = 0;
            // 
            // UC_BDCParameterViewUniform
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UC_BDCParameterViewUniform";
            this.Size = new Size(464, 326);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
