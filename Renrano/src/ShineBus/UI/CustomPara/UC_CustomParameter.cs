/*
 * Lets a user keep named lists of register parameters (name, address, data type, scale, offset,
 * set value) and read or write them on a device through the inherited downloader. The items of the
 * chosen list all live in one static list, modelSettingSource. SelDatatable wraps that list, and
 * the grid built in UC_Settings_Load shows it. Switching type, filtering, moving or deleting edits
 * that list and then calls ResetBindings. Reads group the sorted addresses into start addresses
 * and run on a background task; the replies come back through OnResolveParaData, which decodes
 * each register into RealValue, Hex and Binary. Writes go through SetParameterFunc, either one row
 * on Enter or every row from button_Set_Click, and device events count only while
 * CommonHelper.KeyUI equals KeyName.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI.CustomPara
{
    public partial class UC_CustomParameter : BaseUI
    {
        string result = "";
        /// <summary>
        /// Result may be set from the read and set-all background tasks. Its setter therefore
        /// stores the text first and only then posts the label update to the UI thread. Before the
        /// control has a window handle, the text is stored but nothing is shown.
        /// </summary>
        private string Result
        {
            get { return result; }
            set
            {
                result = value  ;
                if (this.IsHandleCreated)
                {
                    // The posted delegate reads Result when it runs, not the value just set, so if
                    // several sets happen before it runs, the label shows the latest. The text
                    // "读取成功!" also triggers a grid refresh, which is how decoded register values
                    // become visible after each block reply.
                    this.BeginInvoke(new Action(() => { label_output.Text = Result;
                        if ( Result == "读取成功!")
                        {
                            SelDatatable.ResetBindings();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// The tag this control writes into CommonHelper.KeyUI before a read or a set-all pass.
        /// OnResolveParaData and OnResolveSingleData ignore downloader events unless KeyUI still
        /// equals it.
        /// </summary>
        string KeyName = "UC_CustomParameter";

        /// <summary>
        /// 是否初始化成功
        /// 初始化成功 为true
        /// 初始化不成功 为false
        /// </summary>
        private bool innitial;

        /// <summary>
        /// 当前选中的typename
        /// </summary>
        private string SelTypeName = null;
        /// <summary>
        /// 当前选中的配置项
        /// </summary>
        private CustomParaSetting ModelSettingcomb = null;
        /// <summary>
        /// Static, so every instance of this control shares one item list. It is never replaced,
        /// only cleared and refilled, because SelDatatable wraps this exact list; callers change it
        /// and then call SelDatatable.ResetBindings to redraw the grid. Read and set-all work on
        /// whatever it holds at the time, including a search result.
        /// </summary>
        static List<CustomParaSetting> modelSettingSource = new List<CustomParaSetting>();
        /// <summary>
        /// Start addresses built by button_read_Click and walked by readParaFunction on a
        /// background task; each start is read as one block of 125 registers.
        /// </summary>
        List<ushort> lstCode;

        /// <summary>
        /// 当前datagridview的选中行
        /// </summary>
        private int _currentRowIndex = 0;
        /// <summary>
        /// True while no set-all pass is running. button_Set_Click's task sets it false after each
        /// row, which makes OnResolveSingleData report progress. OnResolveSingleData sets it back
        /// to true once the reply for the last row's address arrives.
        /// </summary>
        private bool _isOneClickSetAll = true;  //是否点击一键设置标志 true:一键设置  false：其他
  
        /// <summary>
        /// 选中名称
        /// </summary>
        BindingList<CustomParaSetting> SelDatatable = new BindingList<CustomParaSetting>(modelSettingSource);
        /// <summary>
        /// datefield数据源
        /// </summary>
        DataGridView dfv_Setting = null;

        /// <summary>
        /// Excel导入数据文件路径
        /// </summary>
        string _filePath = "";
        #region 类型列表
        /// <summary>
        /// Type names from DuiHelperParaSetting.GetTypeList. blistCatalogStr wraps this list and
        /// feeds lib_TypeName, so code edits the list and then calls blistCatalogStr.ResetBindings.
        /// blistCatalogStr stays null until UC_Settings_Load creates it, so UpdateSelectName must
        /// not run earlier.
        /// </summary>
        List<string> LisCatalogStr = new List<string>();
        BindingList<string> blistCatalogStr = null;
        /// <summary>
        /// 类型列表
        /// </summary>
        class TypeList
        {
            /// <summary>
            /// Text shown in the combo box, used as DisplayMember.
            /// </summary>
            public string Content { get; set; }
            /// <summary>
            /// Value stored into the bound property, used as ValueMember; every entry here uses the
            /// same string as Content, so the cell stores exactly what it shows.
            /// </summary>
            public string Index { get; set; }
        }
        #endregion

        /// <summary>
        /// Subscribes to the downloader's list and single-value replies before InitializeComponent.
        /// The grid and the type list are built later, in UC_Settings_Load, which the Load event
        /// runs once.
        /// </summary>
        public UC_CustomParameter(Device ShineBusDownload) : base(ShineBusDownload)
        {
            this.Load += new EventHandler(this.UC_Settings_Load);
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
            InitializeComponent();
        }

        /// <summary>
        /// Grid used for dfv_Setting. While a cell is being edited, Enter becomes a KeyPress
        /// carrying 'r', which dfv_Setting_KeyPress takes as the order to write that row. Returning
        /// true stops the default Enter handling, so the edit is not committed and the row does not
        /// move; the typed text is still in EditedFormattedValue when the handler reads it.
        /// </summary>
        public class DataGridViewEx : DataGridView
        {
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (this.IsCurrentCellInEditMode && keyData == Keys.Return)
                {
                    OnKeyPress(new KeyPressEventArgs('r'));
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Swallows the key-up of Return. base.OnKeyUp is not called, so this grid raises no
            /// KeyUp event for any key.
            /// </summary>
            protected override void OnKeyUp(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Runs once, because it unhooks itself first. The order matters: settings are loaded, the
        /// grid and blistCatalogStr are created and handlers attached, and only then do
        /// UpdateSelectName and the DefaultCustom preload use those objects.
        /// </summary>
        private void UC_Settings_Load(object sender, EventArgs e)
        {
            this.Load -= new EventHandler(this.UC_Settings_Load);

            // Loads the stored types before GetTypeList and GetDataType are called below.
            DuiHelperParaSetting.LoadSetting();

            #region DataGridView
            if (dfv_Setting == null)
            {
                // EditOnEnter puts a cell into edit mode as soon as it is entered, which
                // dfv_Setting_CellEnter relies on to drop down combo boxes. Turning
                // AutoGenerateColumns off keeps the grid to the columns added below.
                dfv_Setting = new DataGridViewEx();
                this.dfv_Setting.EditMode = DataGridViewEditMode.EditOnEnter;
                dfv_Setting.AutoGenerateColumns = false;
                // Value errors, such as a DataType or Scale that is not in its combo box list, go
                // to an empty handler instead of the grid's default error dialog.
                this.dfv_Setting.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.Dfv_Setting_DataError);
                this.dfv_Setting.ShowCellErrors = false;
                this.dfv_Setting.ShowRowErrors = false;

                var col_Name = new DataGridViewTextBoxColumn { HeaderText = "Name", Name = "ColName", DataPropertyName = "Name" };
                dfv_Setting.Columns.Add(col_Name);
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Description", Name = "Col_Description", DataPropertyName = "Description"});
 
                string _contentStr = "Content";
                string _indexStr = "Index";
                // DataType choices. ResolveReceiveArrayData also decodes int32 and int8, which can
                // reach the grid only through imported or stored items.
                var dataTypecol = new DataGridViewComboBoxColumn
                {
                    HeaderText = "DataType",
                    DataPropertyName = "DataType",
                    Name = "Col_DataType",
                    ReadOnly = false,
                    Width = 150
                };
                // Nothing hides the drop-down arrow until the cell is edited.
                dataTypecol.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                dataTypecol.DisplayMember = _contentStr;
                dataTypecol.ValueMember = _indexStr;
                List<TypeList> dataComboList = new List<TypeList> {
                    //源数据
                    new TypeList { Content = "uint32", Index = "uint32" },
                    new TypeList { Content = "uint8", Index = "uint8" },
                    new TypeList { Content = "uint16", Index = "uint16" },
                    new TypeList { Content = "bool", Index = "bool" },
                    new TypeList { Content = "int16", Index = "int16" }
                };
                dataTypecol.DataSource = dataComboList;
                dfv_Setting.Columns.Add(dataTypecol);

              

                blistCatalogStr = new BindingList<string>(LisCatalogStr);
                // Scale choices. Reads multiply the raw value by Scale as written, while
                // SetParameterFunc turns 0.1, 0.01 and 0.001 into 10, 100 and 1000 before writing.
                DataGridViewComboBoxColumn col_Scale = new DataGridViewComboBoxColumn { HeaderText = "Scale", DataPropertyName = "Scale", Name = "Col_Scale", ReadOnly = false, Width = 150 };
                col_Scale.FlatStyle = FlatStyle.System;
                col_Scale.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                col_Scale.DisplayMember = _contentStr;
                col_Scale.ValueMember = _indexStr;
                List<TypeList> typeList_Scale = new List<TypeList> {
                    //源数据
                    new TypeList { Content = "1", Index = "1" },
                    new TypeList { Content = "0.1", Index = "0.1" },
                    new TypeList { Content = "0.01", Index = "0.01" },
                    new TypeList { Content = "0.001", Index = "0.001" },
                    new TypeList { Content = "20", Index = "20" },
                    new TypeList { Content = "50", Index = "50" }
                };
                col_Scale.DataSource = typeList_Scale;

                dfv_Setting.Columns.Add(col_Scale);

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Address", Name = "Col_Address", DataPropertyName = "Address" });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Offset", Name = "Col_Offset", DataPropertyName = "Offset" });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Unit", Name = "Col_Unit", DataPropertyName = "Unit" });

                // RealValue, Hex and Binary are read-only because ResolveReceiveArrayData fills
                // them from device replies.
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "RealValue", Name = "Col_RealValue", DataPropertyName = "RealValue", ReadOnly = true });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "SetValue", Name = "Col_SetValue", DataPropertyName = "SetValue" });
               
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Hex", Name = "Col_Hex", DataPropertyName = "Hex", ReadOnly = true });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Binary", Name = "Col_Binary", DataPropertyName = "Binary", ReadOnly = true });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "ASCII", Name = "Col_ASCII", DataPropertyName = "ASCII", ReadOnly = true });

                dfv_Setting.Dock = DockStyle.Fill;
                dfv_Setting.ColumnHeadersHeight = 32;
                dfv_Setting.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                dfv_Setting.AllowUserToAddRows = false;
                dfv_Setting.AllowUserToDeleteRows = false;
                panel_dgv.Controls.Add(dfv_Setting);
                dfv_Setting.BringToFront();
                // Rebinds to a fresh wrapper around the same static list, so SelDatatable and
                // modelSettingSource stay two views of one collection.
                SelDatatable = new BindingList<CustomParaSetting>(modelSettingSource);
                dfv_Setting.DataSource = SelDatatable;

                lib_TypeName.DataSource = blistCatalogStr;

                dfv_Setting.RowHeadersVisible = false;

                HelperExperSequence.dataGridVeiw_Style(dfv_Setting);

                // Reached only once the grid exists; setSingleData, dfv_Setting_KeyPress and
                // Dfv_Setting_SelectionChanged do nothing until this is true.
                innitial = true;
            }
            #endregion

            // Attached outside the null test; they are attached only once because this handler
            // removes itself from Load.
            dfv_Setting.CellBeginEdit += new DataGridViewCellCancelEventHandler(dfv_Setting_CellBeginEdit);
            dfv_Setting.SelectionChanged += new EventHandler(Dfv_Setting_SelectionChanged);
            dfv_Setting.CellEnter += dfv_Setting_CellEnter;
            dfv_Setting.KeyPress += new KeyPressEventHandler(dfv_Setting_KeyPress);

            //加载类型列表
            UpdateSelectName();
            // If a type named DefaultCustom is stored, it becomes the current type and its items
            // are appended to the shared list.
            if (LisCatalogStr.Contains("DefaultCustom"))
            {
                //根据typename  读取源数据 加载到新的 显示 readdatatable
                SelTypeName = "DefaultCustom";

                List<CustomParaSetting> DatatypeItemList = DuiHelperParaSetting.GetDataType(SelTypeName);

                if (DatatypeItemList != null)
                {
                    modelSettingSource.AddRange(DatatypeItemList);
                    SelDatatable.ResetBindings();
                }
            }
        }

        #region UI代码
        /// <summary>
        /// Replaces the designer texts with strings from PubLangSer for the current language; the
        /// add-type and delete-type buttons join two strings each.
        /// </summary>
        public override void Translate()
        {
            tlBtn_Open.Text = PubLangSer.Lang(Langs.Lan834); //tlBtn_Open
            tlBtn_AddType.Text = PubLangSer.Lang(Langs.xinzeng) + PubLangSer.Lang(Langs.leixing);//tlBtn_AddType
            tlBtn_DelType.Text = PubLangSer.Lang(Langs.shanchu) + PubLangSer.Lang(Langs.leixing);//tlBtn_DelType
            tlBtn_Rename.Text = PubLangSer.Lang(Langs.Lan835);//tlBtn_Rename
            tlBtn_Refresh.Text = PubLangSer.Lang(Langs.shuaxin); //tlBtn_Refresh
            tlBtn_Del.Text = PubLangSer.Lang(Langs.Lan836);//tlBtn_Del
            tlBtn_Save.Text = PubLangSer.Lang(Langs.Lan);//tlBtn_Save
            tlBtn_Up.Text = PubLangSer.Lang(Langs.zhiding);//tlBtn_Up
            tlBtn_Down.Text = PubLangSer.Lang(Langs.zhidi);//tlBtn_Down
            btn_NewAdd.Text = PubLangSer.Lang(Langs.xinzeng);
            button_read.Text = PubLangSer.Lang(Langs.readdata);
            button_Set.Text = PubLangSer.Lang(Langs.quanbushezhi);
            button_export.Text = PubLangSer.Lang(Langs.daochu);
            grb_TypeName.Text = PubLangSer.Lang(Langs.Lan837);/// "类型名称集合";
            toolStripLabel1.Text = PubLangSer.Lang(Langs.chazhao);/// "查找";
            toolStripButton_showExportModual.Text = PubLangSer.Lang(Langs.Lan7);/// "模板文件下载";
        }
        #endregion 

        /// <summary>
        /// Tracks the progress of a set-all pass. It acts only when this control owns KeyUI, the
        /// sent frame's Flag contains "Set" or "设置", and a pass is running. e.Sender.Name is
        /// compared with the Address of the last item in the shared list: with items at 100, 101
        /// and 105, replies named 100 and 101 show "设置中...", and the reply named 105 shows "设置完成!"
        /// and ends the pass.
        /// </summary>
        private void OnResolveSingleData(object sender, AllEvent.SendEventArgs e)
        {
            if (CommonHelper.KeyUI == KeyName)
            {
                if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
                {
                    if (!_isOneClickSetAll)
                    {
                        if (!e.Sender.Name.Equals(modelSettingSource[modelSettingSource.Count - 1].Address)
                        && !_isOneClickSetAll)
                            Result = "设置中...";
                        else
                        {
                            Result = "设置完成!";
                            _isOneClickSetAll = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置单行参数
        /// </summary>
        /// <param name="selectParaInfo"></param>
        public void setSingleData(CustomParaSetting selectParaInfo)
        {
            try
            {
                // Resets the row used by Up and Down to 0 on every write. Nothing is written
                // before UC_Settings_Load has built the grid, or for a null item, and any
                // exception from the write is logged rather than thrown.
                _currentRowIndex = 0;
                if (innitial)
                {
                    if (selectParaInfo != null)
                    {
                        SetParameterFunc(selectParaInfo);
                    }
                }
            }

            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes one item's SetValue to the device. It needs a non-null downloader, a numeric
        /// Address, and Scale, SetValue and Offset that parse as double. If any of these tests
        /// fail, the method returns without writing or changing Result; only a null downloader
        /// reports failure.
        /// </summary>
        private void SetParameterFunc(CustomParaSetting selectParaInfo)
        {
            short ReadFlag = 0b0000;//地址枚举类型,default为0
            if (downloader != null)
            {
                string dataType = selectParaInfo.DataType;
                string scale = selectParaInfo.Scale.ToString();
                // A fractional Scale is swapped for its reciprocal, so s becomes a multiplier:
                // Scale 0.1 gives s = 10. Scales 1, 20 and 50 stay as they are.
                if (scale == "0.1") scale = "10";
                else if (scale == "0.01") scale = "100";
                else if (scale == "0.001") scale = "1000";

                double writeValue = 0;

                // Each write waits 500 ms first. In set-all this runs on the background task; from
                // Enter in the grid it runs on the UI thread, which is blocked for the wait.
                Thread.Sleep(500);
                if (DuiHelperCheck.IsNumber(selectParaInfo.Address)
                    && double.TryParse(scale, out double s)
                    && double.TryParse(selectParaInfo.SetValue, out double set)
                    && double.TryParse(selectParaInfo.Offset, out double offset)
                    )
                {
                    // ushort.Parse throws for an address above 65535; the caller's catch logs it.
                    ushort address = ushort.Parse(selectParaInfo.Address);
                    if (dataType != "bool")
                    {
                        // For non-bool types the value sent is SetValue minus Offset. Only the
                        // uint32 branch multiplies by s itself; the other types hand s to
                        // SetSingleData next to the unscaled difference.
                        writeValue = Convert.ToDouble(set - offset);
                    }
                    //bool类型
                    else
                    {
                        // For bool, Offset is passed as the bit number, matching the read side,
                        // where Offset picks the bit shown.
                        downloader.SetiBit(CommonHelper.Address, Convert.ToInt32(offset), false, set.ToString(), address.ToString());
                        //设置有时会返回上次设置失败的内容，因此sleep 500毫秒
                        Thread.Sleep(500);
                    }
                    //uint32类型
                    if (dataType == "uint32")
                    {
                        // Example: SetValue 12.5, Offset 0 and Scale 0.1 give s = 10 and val =
                        // 125. Convert.ToInt32 rounds to the nearest integer, with halves going to
                        // the even one, so 12.25 at that scale gives 122; a product beyond
                        // int.MaxValue throws.
                        int val =Convert.ToInt32((set - offset) * s);
                        // Despite the names, lowByte holds the upper 16 bits and highByte the
                        // lower 16. For val = 70000 (0x00011170), lowByte is 1 and highByte is
                        // 4464 (0x1170).
                        ushort lowByte = (ushort)(val >> 16); // 右移16位，获取32位整数的高16位
                        ushort highByte = (ushort)(val & 0xFFFF);
                        // The port is opened on demand before the two uint32 writes.
                        if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();

                        // The upper word goes to address and the lower word to address + 1, the
                        // same order ResolveReceiveArrayData uses when it rebuilds a uint32 from
                        // two registers.
                        downloader.SetSingleData(CommonHelper.Address, address, 1, lowByte.ToString(), false, 1, "ReadFloat",null,true, 6);
                        downloader.SetSingleData(CommonHelper.Address, (ushort)(address+1), 1, highByte.ToString(), false, 1, "ReadFloat",null,true,6);

                    }
                    //非bool类型 非32bit
                    else if (dataType != "bool")
                    {
                        // One register write for 8-bit, 16-bit and other non-bool types, with s
                        // and ReadFlag passed along.
                        downloader.SetSingleData(CommonHelper.Address, address, Convert.ToDouble(s), writeValue.ToString(), false, ReadFlag, "ReadFloat",null,false,6);
                      
                    }

                    // Reported once the write calls return without an exception; device replies
                    // are tracked separately by OnResolveSingleData.
                    Result = "设置成功!";
                }
            }
            else
            {
                Result = "设置失败!";
            }
        }

        #region  读取参数
        /// <summary>
        /// Claims KeyUI so the replies reach OnResolveParaData. It then asks for 125 registers with
        /// function code 0x03 from each start address in turn, opening the port first if it is
        /// closed. An exception is logged and the remaining starts are skipped.
        /// </summary>
        private void readParaFunction(List<ushort> firstCode)
        {
            try
            {
                CommonHelper.KeyUI = KeyName;
                for (int i = 0; i < firstCode.Count; i++)
                {
                    //读取
                    if (!downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    {
                        downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    }
                    downloader.ReadArrayRegisterData(0x03, CommonHelper.Address, firstCode[i], "", 125,null,null);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 解析参数
        /// </summary>
        private void OnResolveParaData(SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                // arg1 holds the register values and arg2 the first address of the block. Replies
                // are decoded only while this control owns KeyUI; an empty reply changes nothing.
                if (CommonHelper.KeyUI == KeyName)
                {
                    if (arg1.Count > 0)
                    {
                        ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode);
                        // Set after every block; through the Result setter this also refreshes the
                        // grid.
                        Result = "读取成功!";
                    }
                    else
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Decodes one block. Register i belongs to address firstadd + i, and every item whose
        /// Address equals that number is updated, so items that share an address all get the same
        /// value. A non-numeric Address in the shared list makes int.Parse throw; the inner catch
        /// logs it, and that ends the pass through this block.
        /// </summary>
        private void ResolveReceiveArrayData(List<int> redata, ushort firstadd, string str, string sRecvCode)
        {
            try
            {
                try
                {
                    if (modelSettingSource.Count > 0 && redata.Count > 0)
                    {
                        for (int i = 0; i < redata.Count; i++)
                        {
                            int add = firstadd + i;

                            ushort datavalue = (ushort)redata[i];

                            List<CustomParaSetting> filist = modelSettingSource.FindAll(o => int.Parse(o.Address) == add);

                            for (int p = 0; p < filist.Count; p++)
                            {
                                CustomParaSetting fInfo = filist[p];
                                if (fInfo != null)
                                {
                                    //解析ascii
                                    var hexactbin = BitConverter.GetBytes((ushort)redata[i]);
                                    var lst = hexactbin.Reverse().Select(O => System.Text.Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                    var rc = string.Join("", lst);
                                    fInfo.Binary = DuiHelperModbusProtocol.ConvertToBinaryString((ushort)redata[i]);
                                    // Hex is four upper-case digits: a register value of 26
                                    // becomes "0x001A".
                                    fInfo.Hex = "0x" + Convert.ToString((int)((ushort)redata[i]), 16).PadLeft(4, '0').ToUpper();

                                    //real setvalue
                                    if (!string.IsNullOrEmpty(fInfo.DataType)
                                        && double.TryParse(fInfo.Scale, out double _scalenum)
                                        && double.TryParse(fInfo.Offset, out double _offsetnum)
                                        )
                                    {
                                        // RealValue needs a DataType, plus a Scale and an Offset
                                        // that parse; otherwise the previous RealValue stays
                                        // (button_read_Click clears it before each read). Most
                                        // types compute raw times Scale plus Offset, using Scale
                                        // as written, so raw 125 with Scale 0.1 and Offset 0 gives
                                        // 12.5.
                                        string SelfType = fInfo.DataType;
                                        string realvalue = "";
                                        if (SelfType == "int16")
                                        {
                                            int datavalueTem = datavalue;
                                            // int16 reads the register as two's complement: 65535
                                            // becomes -1, which shows as -0.1 at Scale 0.1.
                                            if (datavalueTem >= 32768)
                                            {
                                                datavalueTem = datavalueTem - 65536;
                                            }

                                            realvalue = (Convert.ToDouble(datavalueTem) * _scalenum + _offsetnum).ToString();
                                        }
                                        else if (SelfType == "uint16")
                                        {
                                            int datavalueTem = datavalue;
                                            realvalue = (Convert.ToDouble(datavalueTem) * _scalenum + _offsetnum).ToString();
                                        }
                                        else if (SelfType == "int32")
                                        {
                                            // int32 takes this register as the upper word and the
                                            // next one as the lower: [1, 4464] gives 70000. In
                                            // C#'s default unchecked context, an upper word of
                                            // 32768 or more wraps to a negative total.
                                            int datavalueTem_High = datavalue;
                                            int datavalueTem_low = redata[i + 1];
                                            int TemInt32 = datavalueTem_High * 65536 + datavalueTem_low;
                                            realvalue = (Convert.ToDouble(TemInt32) * _scalenum + _offsetnum).ToString();
                                        }
                                        else if (SelfType == "uint32" && i + 1 < redata.Count)
                                        {
                                            // uint32 is decoded the same way, but only when the
                                            // next register is in this block; on the last register
                                            // it falls through and RealValue becomes empty. The
                                            // cast to uint keeps large values positive: [65535,
                                            // 65535] gives 4294967295.
                                            int datavalueTem_High = datavalue;
                                            int datavalueTem_low = redata[i + 1];
                                            DuiHelperModbusProtocol.TwoShortToUInt((ushort)datavalueTem_low, (ushort)datavalueTem_High);
                                            uint TemUInt32 = (uint)(datavalueTem_High * 65536 + datavalueTem_low);
                                            realvalue = (Convert.ToDouble(TemUInt32) * _scalenum + _offsetnum).ToString();
                                        }
                                        else if (SelfType == "int8")
                                        {
                                            // int8 treats a value of 128 or more as negative: 200
                                            // becomes -56.
                                            int datavalueTem = datavalue;
                                            //高8位FF 是用来区分正负的。
                                            if (datavalueTem >= 128)
                                            {
                                                datavalueTem = datavalueTem - 256;
                                            }
                                            realvalue = (Convert.ToDouble(datavalueTem) * _scalenum + _offsetnum).ToString();
                                        }
                                        // This starts a new if rather than another else branch.
                                        // uint8, like uint16, uses the whole 16-bit value, so
                                        // 0x0105 shows 261 at Scale 1 and Offset 0.
                                        if (SelfType == "uint8")
                                        {
                                            int datavalueTem = datavalue;
                                            realvalue = (Convert.ToDouble(datavalueTem) * _scalenum + _offsetnum).ToString();
                                        }
                                        else if (SelfType == "bool")
                                        {
                                            // For bool, Offset is a bit number counted from the
                                            // least significant bit, since sArrayBin[j] holds bit
                                            // j. Register 0x0005 shows 1 with Offset 2 and 0 with
                                            // Offset 1. An Offset such as 1.5 fails int.TryParse
                                            // and leaves RealValue empty; an Offset of 16 or more
                                            // throws, and the inner catch ends the block.
                                            int wData = datavalue;
                                            string sbinnum = Convert.ToString(wData, 2).PadLeft(16, '0');
                                            string[] sArrayBin = new string[16];
                                            int[] _bitsNum = new int[16];
                                            for (int j = 0; j < 16; j++)
                                            {
                                                sArrayBin[j] = sbinnum.Substring(15 - j, 1);
                                                _bitsNum[j] = Convert.ToInt32(sArrayBin[j]);
                                            }

                                            if (int.TryParse(_offsetnum.ToString(), out int index))
                                            {
                                                realvalue = (_bitsNum[index].ToString());
                                            }
                                        }

                                        // Written even when empty, so a type with no branch above,
                                        // such as a uint32 on the block's last register, shows a
                                        // blank value.
                                        fInfo.RealValue = realvalue;

                                    }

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
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }
        #endregion

        /// <summary>
        /// 快捷键设置参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dfv_Setting_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Enter
            if (e.KeyChar == 'r')
            {
                try
                {
                    // Marks the key handled; the 'r' normally comes from DataGridViewEx turning
                    // Enter into a KeyPress.
                    e.Handled = true;
                    _currentRowIndex = 0;
                    if (innitial)
                    {
                        if (dfv_Setting.SelectedCells != null && dfv_Setting.SelectedCells.Count > 0)
                        {
                            DataGridViewRow row = dfv_Setting.SelectedCells[0].OwningRow;
                            CustomParaSetting agt = row.DataBoundItem as CustomParaSetting;
                            DataGridViewCell celSetValue = dfv_Setting.CurrentCell;
                            // Only a SetValue cell that is still in edit mode is written. Its
                            // typed text is copied into the bound item first, because Enter has
                            // not committed the edit; any other cell reports "设置失败!".
                            if (celSetValue.IsInEditMode && celSetValue.OwningColumn.Name == "Col_SetValue" && celSetValue.EditedFormattedValue != null)
                            {
                                agt.SetValue = celSetValue.EditedFormattedValue.ToString();
                                // Unlike the setSingleData path, this keeps the edited row as the
                                // current one for Up and Down.
                                _currentRowIndex = row.Index;
                                SetParameterFunc(agt);
                            }
                            else
                            {
                                Result = "设置失败!";
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// 设置 进入项 弹出下拉组合框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dfv_Setting_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView sendDataGridView = sender as DataGridView;
            if (sendDataGridView != null)
            {
                // Entering a combo box cell sends F4, which opens its list; under EditOnEnter, the
                // editing combo box already has focus to receive the key.
                if (sendDataGridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
                {
                    SendKeys.Send("{F4}");
                }
            }
        }
        private void dfv_Setting_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

            // Remembers the edited row for Up and Down and selects the whole row.
            _currentRowIndex = e.RowIndex;

            //定位选中行
            dfv_Setting.Rows[_currentRowIndex].Selected = true;
        }
        /// <summary>
        /// 查找内容改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void txt_SelContent_TextChanged(object sender, EventArgs e)
        {
            // Filters the items of SelTypeName, the type last double-clicked, which is not
            // necessarily the list's selected item. The full item list is reloaded first, so
            // clearing the search box restores every item. The filter result is written into the
            // shared list, so read, set-all and the row moves then work only on the matching
            // items.
            if (lib_TypeName.SelectedItem != null)
            {
                if (SelTypeName != null)
                {
                    modelSettingSource.Clear();
                    //根据typename  读取源数据 加载到新的 显示 readdatatable
                    List<CustomParaSetting> DatatypeItemList = DuiHelperParaSetting.GetDataType(SelTypeName);
                    modelSettingSource.AddRange(DatatypeItemList);

                    string content = txt_SelContent.Text.Trim();
                    if (!string.IsNullOrEmpty(content) && lib_TypeName.SelectedItem != null)
                    {
                        List<CustomParaSetting> res = new List<CustomParaSetting>();

                        foreach (var tbl in DatatypeItemList)
                        {
                            // Plain substring match, case-sensitive except that DataType is
                            // lower-cased before the test; null fields count as no match.
                            // Searching "10" keeps an item at Address "2100" or with Offset "10".
                            if (
                                tbl.Description?.IndexOf(content) > -1
                                || tbl.Name?.IndexOf(content) > -1
                                || tbl.Address?.IndexOf(content) > -1
                                || tbl.Scale?.IndexOf(content) > -1
                                || tbl.Offset?.IndexOf(content) > -1
                                || tbl.DataType?.ToLower().IndexOf(content) > -1
                            )
                            {
                                res.Add(tbl);
                            }
                        }
                        modelSettingSource.Clear();
                        modelSettingSource.AddRange(res);
                        SelDatatable.ResetBindings();
                    }
                    SelDatatable.ResetBindings();
                }
            }
        }


        #region  数据导出

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same export as button_export_Click, but reported in a message box; a return code of
            // 2 shows nothing.
            string str = ExcelHelper.DgvToString(dfv_Setting);
            int isSav = ExcelHelper.DataGridViewToCSV_Int(dfv_Setting, str);
            switch (isSav)
            {
                case 0:
                    HelperWin.ShowMessage("导出失败");
                    break;
                case 1:
                    HelperWin.ShowMessage("导出成功");
                    break;
                case 2:
                    break;
            }

        }
        #endregion

        #region 点击新增按钮 新增数据
        /// <summary>
        /// 点击新增按钮 新增数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_NewAdd_Click_1(object sender, EventArgs e)
        {
            // this.Name is the control's own name, so a new row is refused only when an item
            // already carries that Name. The blank item goes into the shared list and, through
            // UpdateDataTypeItem, into the stored items of SelTypeName.
            if (SelDatatable.Count == 0 || (SelDatatable.FirstOrDefault(o => o.Name == this.Name) == null))
            {
                CustomParaSetting _item = new CustomParaSetting();
                //添加到 数据集合中
                modelSettingSource.Add(_item);
                //更新到 文件中
                DuiHelperParaSetting.UpdateDataTypeItem(SelTypeName, _item);
                SelDatatable.ResetBindings();
                if (dfv_Setting.RowCount > 0)
                {
                    // Scrolls so the new last row is visible.
                    dfv_Setting.FirstDisplayedScrollingRowIndex = dfv_Setting.RowCount - 1;
                }
            }
            else
            {
                FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.poweronigotnull));
            }

        }
        #endregion

        #region  读取所有文件
        private void button_read_Click(object sender, EventArgs e)
        {
            try
            {
                //根据addr 构建start
                List<CustomParaSetting> _sourceArr = modelSettingSource.OrderBy(o => int.Parse(o.Address)).ToList();
                // Items are sorted by numeric Address; a non-numeric one throws and is logged, and
                // nothing is read. The starts are the first item's address, then every address at
                // least 125 past the last start, so each 125-register block covers its items. For
                // uint16 items at 0, 50, 130 and 200, the starts are 0 and 130, since 130 - 0 =
                // 130 and 200 - 130 = 70.
                if(_sourceArr!=null && _sourceArr.Count  == 0)
                {
                    return;
                }
                if (lstCode != null)
                    lstCode.Clear();
                else
                    lstCode = new List<ushort>();

                if (_sourceArr != null && _sourceArr.Count > 0)
                {
                    int oldadd = 0;
                    for (int i = 0; i < _sourceArr.Count; i++)
                    {
                        ushort addcur = ushort.Parse(_sourceArr[i].Address);

                        #region int32类型
                        // An int32 or uint32 row gets its own start address, so the block read from it
                        // contains both of its words. oldadd then follows this extra start.
                        if (_sourceArr[i].DataType == "int32" || _sourceArr[i].DataType == "uint32")
                        {
                            lstCode.Add(addcur);
                        }
                        #endregion

                        // Clears old values so that items no reply covers show blank instead of a
                        // stale reading.
                        _sourceArr[i].RealValue = "";

                        if (i == 0)
                        {
                            lstCode.Add(addcur);
                        }
                        else
                        {
                            if ((addcur - oldadd) >= 125)
                            {
                                lstCode.Add(addcur);
                            }
                        }

                        // oldadd always follows the most recent start, whichever rule added it.
                        if (lstCode.Count > 0)
                            oldadd = lstCode[lstCode.Count - 1];
                    }
                }


                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)//判断串口是否可用
                {
                    // Reported when the port is still closed after the attempt to open it just
                    // above.
                    Result = "读取错误!";
                }
                else
                    Result = PubLangSer.Lang(Langs.loading) + "...";//"读取中..."; ;
                if (lstCode != null && lstCode.Count > 0)
                {
                    // Reads run off the UI thread and return through OnResolveParaData; this
                    // method does not wait for them.
                    Task.Factory.StartNew(() =>
                    {
                        readParaFunction(lstCode);
                    });
                }


            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 设置所有参数
        /// <summary>
        /// 设置所有参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Set_Click(object sender, EventArgs e)
        {
            // Claims KeyUI so that set replies reach OnResolveSingleData.
            CommonHelper.KeyUI = KeyName;
            if (!(modelSettingSource.Count > 0))
            {
                Result = "设置失败!";
            }
            Result = "设置中...";
            // Stays disabled until the continuation below turns it back on, so a second pass
            // cannot start while one runs.
            button_Set.Enabled = false;

            Task.Factory.StartNew((() =>
            {
                //开始写入
                for (int i = 0; i < modelSettingSource.Count; i++)
                {
                    CustomParaSetting customParaSetting = modelSettingSource[i];
                    // A row is written only when Name, Description, Address, DataType, Scale,
                    // Offset and SetValue are all filled in; Unit is not required.
                    if (!(string.IsNullOrEmpty(customParaSetting.Name)
                      || string.IsNullOrEmpty(customParaSetting.Description)
                      || string.IsNullOrEmpty(customParaSetting.Address)
                      || string.IsNullOrEmpty(customParaSetting.DataType)
                      || string.IsNullOrEmpty(customParaSetting.Scale)
                      || string.IsNullOrEmpty(customParaSetting.Offset)
                      || string.IsNullOrEmpty(customParaSetting.Offset)
                      || string.IsNullOrEmpty(customParaSetting.SetValue)
                        ))
                    {
                        // setSingleData waits at least 500 ms per row, so 20 complete rows take 10
                        // seconds or more.
                        setSingleData(customParaSetting);
                    }
                    // Set after the first row is sent, so OnResolveSingleData reports progress
                    // from then on.
                    _isOneClickSetAll = false;  //是否点击一键设置标志
                }
            })).ContinueWith(t =>
            {
                // ContinueWith runs when the loop ends, even if it failed, and reports completion
                // whatever the device answered. The continuation runs on a pool thread, so the
                // button is re-enabled through BeginInvoke.
                Result = "设置完成!";
                if(this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() => { button_Set.Enabled = true; }));
                }
            });

        }
        #endregion

        private void button_export_Click(object sender, EventArgs e)
        {
            // DgvToString gives the text passed to DataGridViewToCSV_Int. Codes 0 and 1 go to the
            // status label, and 2 shows nothing.
            string str = ExcelHelper.DgvToString(dfv_Setting);
            int isSav = ExcelHelper.DataGridViewToCSV_Int(dfv_Setting, str);
            switch (isSav)
            {
                case 0:
                    Result = "导出失败";
                    break;
                case 1:
                    Result = "导出成功";
                    break;
                case 2:
                    break;
            }
        }

        #region  事件委托
        private void Dfv_Setting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        #endregion

        #region 更新参数选择列表
        /// <summary>
        /// 更新参数选择列表
        /// </summary>
        private void UpdateSelectName()
        {
            // Rebuilds the type names from storage and clears the list selection.
            LisCatalogStr.Clear();
            LisCatalogStr.AddRange(DuiHelperParaSetting.GetTypeList());
            blistCatalogStr.ResetBindings();
            lib_TypeName.SelectedItem = null;


            Action<bool> action = enable =>
            {
                tlBtn_AddType.Enabled = enable;

                tlBtn_DelType.Enabled = enable;

                tlBtn_Rename.Enabled = enable;

                tlBtn_Refresh.Enabled = enable;

                tlBtn_Del.Enabled = enable;

                tlBtn_Save.Enabled = enable;

            };
            // The type and item buttons work only when at least one type exists; Save is then
            // re-enabled in every case.
            if (lib_TypeName.Items.Count > 0)
                action.Invoke(true);
            else
                action.Invoke(false);
            tlBtn_Save.Enabled = true;
        }
        #endregion

        private void Dfv_Setting_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the current row index, and that row's bound item in ModelSettingcomb, for Up
            // and Down to move, and clears the status text.
            if (innitial)
            {
                if (dfv_Setting.SelectedCells != null && dfv_Setting.SelectedCells.Count > 0)
                {
                    _currentRowIndex = dfv_Setting.CurrentRow.Index;
                    DataGridViewRow row = dfv_Setting.SelectedCells[0].OwningRow;
                    ModelSettingcomb = row.DataBoundItem as CustomParaSetting;
                    Result = "";
                }
            }
        }

        private void lib_TypeName_DoubleClick(object sender, EventArgs e)
        {

            if (lib_TypeName.SelectedItem != null)
            {

                // A double-click is how a type becomes current: the shared list is cleared and
                // refilled with that type's items.
                SelTypeName = lib_TypeName.SelectedItem.ToString();
                modelSettingSource.Clear();
                //根据typename  读取源数据 加载到新的 显示 readdatatable
                List<CustomParaSetting> DatatypeItemList = DuiHelperParaSetting.GetDataType(SelTypeName);
                if (DatatypeItemList != null)
                {
                    modelSettingSource.AddRange(DatatypeItemList);
                    SelDatatable.ResetBindings();
                }

            }
            else
            {
                // SelDatatable wraps the shared list, so this clears modelSettingSource too.
                SelDatatable.Clear();
            }
        }


        #region  工具按钮的事件处理

        private void tlS_Tools_Button_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripButton btn = sender as ToolStripButton;

                // Buttons are told apart by the Name each one gets in the designer.
                switch (btn.Name)
                {
                    case "tlBtn_Open":
                        string _enName = null;
                        // The lambda checks the typed name: text with Chinese characters returns
                        // an error message, and null accepts it. A file is chosen only after a
                        // name has been accepted.
                        if (FrmInputBox.ShowInputTipBox("类型英文名称", ref _enName, (O) =>
                        {
                            if (O.hasChinese())
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {

                            Result = "";
                            OpenFileDialog ofDlg = new OpenFileDialog();
                            ofDlg.ShowDialog();
                            string fileUrl = ofDlg.FileName;
                            // Only the first sheet is read, and its rows are mapped onto
                            // CustomParaSetting.
                            List<DataTable> dataTables = ExcelHelper.ReadFromExcel(fileUrl, new List<int>() { 0 });
                            if (dataTables != null && dataTables.Count > 0)
                            {
                                var customParaSettingList = DuiHelperConvert.DataTableToList<CustomParaSetting>(dataTables[0]);
                                if (customParaSettingList != null && customParaSettingList.Count > 0)
                                {
                                    // AddDataType returns false for a name that already exists.
                                    // The new type joins the list but is not loaded into the grid
                                    // until it is double-clicked.
                                    if (DuiHelperParaSetting.AddDataType(_enName, customParaSettingList))
                                    {
                                        LisCatalogStr.Add(_enName);
                                        blistCatalogStr.ResetBindings();
                                        Result = "打开文件成功!";
                                    }
                                    else
                                    {//存在相同名称
                                        HelperWin.ShowMessage("已存在");
                                    }
                                }
                            }
                            else
                            {
                                Result = "打开文件失败!";
                            }
                        }
                        break;
                    case "tlBtn_Load":
                        UpdateSelectName();
                        DuiHelperParaSetting.LoadSetting();
                        break;
                    case "tlBtn_Refresh":
                        // Reloads storage and refills the grid with the current type; nothing
                        // happens when no type is current.
                        if (SelTypeName != null)
                        {
                            DuiHelperParaSetting.LoadSetting();
                            modelSettingSource.Clear();
                            modelSettingSource.AddRange(DuiHelperParaSetting.GetDataType(SelTypeName));
                            SelDatatable.ResetBindings();
                            dfv_Setting.Refresh();
                        }
                        break;
                    case "tlBtn_Update":
                        break;

                    case "tlBtn_AddType":
                        string tartypeStr = null;//目的类型
                        if (FrmInputBox.ShowInputTipBox("类型英文名称", ref tartypeStr, (O) =>
                        {
                            if (O.hasChinese())
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {
                            List<CustomParaSetting> lisCustom = new List<CustomParaSetting>();
                            // Creates the type with an empty item list.
                            if (DuiHelperParaSetting.AddDataType(tartypeStr, lisCustom))
                            {
                                LisCatalogStr.Add(tartypeStr);
                                blistCatalogStr.ResetBindings();
                            }
                            else
                            {//存在相同名称
                                HelperWin.ShowMessage("已存在");
                            }


                        }
                        break;
                    case "tlBtn_DelType":
                        string textString1 = SelTypeName;
                        // The prompt names SelTypeName. On confirmation, the type and its items
                        // leave storage, the grid and the type list. SelTypeName is cleared either
                        // way, so a type must be double-clicked again before items can be added or
                        // moved.
                        if (FrmMesssageBox.ShowMsgBox(string.Format("确定要删除类型{0},删除的同时会清空该类型下的所有配置项?", textString1), true))
                        {
                            DuiHelperParaSetting.RemoveDataType(textString1);
                            modelSettingSource.Clear();
                            SelDatatable.ResetBindings();
                            LisCatalogStr.Remove(textString1);
                            blistCatalogStr.ResetBindings();
                        }
                        SelTypeName = null;
                        break;

                    case "tlBtn_Rename":
                        // textString starts as the current name, and the input box edits it
                        // through ref; oldString keeps the name whose items are moved.
                        string textString = SelTypeName;//重命名后的名称
                        string oldString = SelTypeName;
                        if (FrmInputBox.ShowInputTipBox("请输入新的类型(英文)名称", ref textString, (o) =>
                        {
                            if (o.hasChinese())
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {
                            // A rename copies the items out, removes the old type and adds them
                            // under the new name. A name already in use is refused, as AddDataType
                            // would overwrite it. UpdateSelectName below then rebuilds the list
                            // from storage.
                            var models = DuiHelperParaSetting.GetDataType(oldString);
                            if (textString != oldString && DuiHelperParaSetting.GetDataType(textString) != null)
                            {//存在相同名称
                                HelperWin.ShowMessage("已存在");
                            }
                            else
                            {
                                DuiHelperParaSetting.RemoveDataType(oldString);
                                LisCatalogStr.Remove(oldString);
                                DuiHelperParaSetting.AddDataType(textString, models);
                                LisCatalogStr.Add(textString);
                                blistCatalogStr.ResetBindings();
                            }
                        }
                        UpdateSelectName();
                        break;
                    //新增
                    case "tlBtn_Add":
                        if (SelDatatable != null)
                        {
                            CustomParaSetting _item = new CustomParaSetting();
                            //按下后 创建新的对象 其他为空
                            modelSettingSource.Add(_item);
                            SelDatatable.ResetBindings();
                        }
                        break;

                    case "tlBtn_Del":
                        // Each selected cell's row is checked against the current row count. The
                        // row's item is removed from the shared list, from PubLangSer.langfield
                        // under its Name, and from the list GetDataType returns for SelTypeName. A
                        // second selected cell in the same row finds nothing left to remove.
                        DataGridViewSelectedCellCollection selectedCells = dfv_Setting.SelectedCells;
                        if (selectedCells != null && selectedCells.Count > 0)
                        {
                            int count = selectedCells.Count;
                            for (int i = 0; i < count; i++)
                            {
                                //删除选中项
                                if (dfv_Setting.Rows.Count > selectedCells[i].RowIndex
                                 && selectedCells[i].RowIndex >= 0
                                 )
                                {
                                    CustomParaSetting agt = dfv_Setting.Rows[selectedCells[i].RowIndex].DataBoundItem as CustomParaSetting;
                                    if (agt != null)
                                        if (modelSettingSource.Remove(agt))
                                        {
                                            PubLangSer.langfield.Remove(agt.Name);
                                            SelDatatable.Remove(agt);
                                            SelDatatable.ResetBindings();
                                            DuiHelperParaSetting.GetDataType(SelTypeName).Remove(agt);
                                        }
                                }
                            }
                        }

                        break;
                    case "tlBtn_Check":
                        if (lib_TypeName.SelectedItem != null && SelTypeName != null)
                        {

                            List<CustomParaSetting> newls = new List<CustomParaSetting>();

                            List<CustomParaSetting> ls = DuiHelperParaSetting.GetDataType(SelTypeName);
                            ls.GroupBy(x => x.Name)
                            .Where(g => g.Count() > 1)
                            .ToList()
                            .ForEach(item =>
                            {
                                newls.AddRange(item.ToList());
                            });
                            //重复项
                            modelSettingSource.Clear();
                            modelSettingSource.AddRange(newls);
                            SelDatatable.ResetBindings();
                        }
                        break;
                    case "tlBtn_Save":

                        // On success, PubLangSer is reinitialised with the language from the
                        // config file.
                        if (DuiHelperParaSetting.SaveSetting(_filePath))
                        {
                            //语言缓存  程序语言、用户输入语言、表格头语言、导入语言
                            PubLangSer.Init(ConfigFileModify.GetConfigFileModel().Language);
                            HelperWin.ShowMessage("保存成功!");
                        }
                        else
                        {
                            HelperWin.ShowMessage("保存失败!");
                        }
                        break;
                    case "tlBtn_Up":
                        {
                            //上移
                            try
                            {
                                // Up uses _currentRowIndex and ModelSettingcomb from the selection
                                // handlers. The item is removed and inserted one place higher, in
                                // both the shared list and the stored type, and the binding
                                // position moves so the selection follows: row 3 becomes row 2.
                                if (_currentRowIndex < 0)
                                {
                                    HelperWin.ShowMessage("请先选择一行，单击第一列以选中行");
                                    break;
                                }
                                else
                                {
                                    if (_currentRowIndex == 0)
                                    {
                                        HelperWin.ShowMessage("此行已在顶端，不能再上移！");
                                        break;
                                    }
                                    if (_currentRowIndex >= 1)
                                    {
                                        //源数据结构改变
                                        //1.删除当前选中行的数据
                                        modelSettingSource.Remove(ModelSettingcomb);
                                        DuiHelperParaSetting.RemoveDataTypeItem(SelTypeName, ModelSettingcomb);
                                        //2.把删除的数据添加到上一行
                                        modelSettingSource.Insert(_currentRowIndex - 1, ModelSettingcomb);
                                        DuiHelperParaSetting.InsertDataTypeItem(SelTypeName, ModelSettingcomb, _currentRowIndex - 1);
                                        //3.刷新
                                        SelDatatable.ResetBindings();
                                        dfv_Setting.BindingContext[dfv_Setting.DataSource].Position = _currentRowIndex - 1;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DuiHelperLog.WriteErrorLog(ex);
                            }
                            break;
                        }
                    case "tlBtn_Down":
                        // Down mirrors Up: the last row is refused, and otherwise the item is
                        // reinserted at _currentRowIndex + 1, so among five rows, row 1 moves to
                        // row 2.
                        if(this._currentRowIndex==this.dfv_Setting.Rows.Count-1)
                        {
                            HelperWin.ShowMessage("已经是最下层了！");
                            break;
                        }
                        else if (this._currentRowIndex < this.dfv_Setting.Rows.Count - 1)
                        {
                            try
                            {
                                if (_currentRowIndex >= 0)
                                {
                                    //源数据结构改变
                                    //1.删除当前选中行的数据
                                    modelSettingSource.Remove(ModelSettingcomb);
                                    DuiHelperParaSetting.RemoveDataTypeItem(SelTypeName, ModelSettingcomb);
                                    //2.把删除的数据添加到下一行
                                    modelSettingSource.Insert(_currentRowIndex + 1, ModelSettingcomb);
                                    DuiHelperParaSetting.InsertDataTypeItem(SelTypeName, ModelSettingcomb, _currentRowIndex + 1);
                                    //3.刷新
                                    SelDatatable.ResetBindings();
                                    dfv_Setting.BindingContext[dfv_Setting.DataSource].Position = _currentRowIndex + 1;
                                }
                            }
                            catch (Exception ex)
                            {
                                DuiHelperLog.WriteErrorLog(ex);
                            }
                        }
                        break;
                    default: break;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }


        }

        #endregion

        public void SetStop(bool stopflag)
        {
            // Only false has any effect: it clears the status and closes the port if it is open.
            if (!stopflag)
            {
                Result = "";
                if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                {
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                }
            }
        }



        private void toolStripButton_showExportModual_Click(object sender, EventArgs e)
        {
            bool copysuccess = false;
            try
            {
                // Copies the bundled params.xlsx from the program's Config\ExportModual folder to
                // the desktop. A timestamp to the millisecond in the name gives each copy a
                // distinct name, since File.Copy here does not overwrite. Any failure is logged,
                // and the finally block reports the outcome in toolStripLabel_out.
                string source = Service.ProgramDir + "\\Config\\ExportModual\\params.xlsx";
                string dest = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\paras_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                File.Copy(source, dest);
                copysuccess = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                if (copysuccess)
                {
                    this.toolStripLabel_out.Text = "下载模板于桌面成功!";
                    FrmMesssageBox.ShowMsgBox("下载模板文件于桌面成功!\r\n请使用下载的模板文件配置自定义参数后,进行导入模板文件!", true);
                }
                else
                    this.toolStripLabel_out.Text = "下载模板于桌面失败!";
            }
        }



        private void toolStripLabel1_Click_1(object sender, EventArgs e)
        {
            // Same filter as txt_SelContent_TextChanged, run when the 查找 label is clicked.
            if (lib_TypeName.SelectedItem != null)
            {
                if (SelTypeName != null)
                {
                    modelSettingSource.Clear();
                    //根据typename  读取源数据 加载到新的 显示 readdatatable
                    List<CustomParaSetting> DatatypeItemList = DuiHelperParaSetting.GetDataType(SelTypeName);
                    modelSettingSource.AddRange(DatatypeItemList);

                    string content = txt_SelContent.Text.Trim();
                    if (!string.IsNullOrEmpty(content) && lib_TypeName.SelectedItem != null)
                    {
                        List<CustomParaSetting> res = new List<CustomParaSetting>();

                        foreach (var tbl in DatatypeItemList)
                        {
                            if (
                                tbl.Description?.IndexOf(content) > -1
                                || tbl.Name?.IndexOf(content) > -1
                                || tbl.Address?.IndexOf(content) > -1
                                || tbl.Scale?.IndexOf(content) > -1
                                || tbl.Offset?.IndexOf(content) > -1
                                || tbl.DataType?.ToLower().IndexOf(content) > -1
                            )
                            {
                                res.Add(tbl);
                            }
                        }
                        modelSettingSource.Clear();
                        modelSettingSource.AddRange(res);
                        SelDatatable.ResetBindings();
                    }
                    SelDatatable.ResetBindings();
                }
            }
        }
    }
}
