/*
 * Shows a parameter grid in a user control and turns user actions on it into register reads and
 * writes through a Downloader. Init must run first: it creates the GridViewFilter, keeps the
 * parameter list and the result-text callback, lets the caller build the columns, binds the list,
 * wires the grid events and subscribes to the downloader's replies, and isInited then blocks any
 * second setup. A write starts from the 'r' key or from setSingleData. Each takes the row of the
 * first selected cell, picks the value to send, issues SetiBit, SetiBLow8 or SetSingleData, and
 * waits up to one second for Downloader_OnResolveSingle to raise PropertityChangedGetSetDataAction
 * for a set reply. ReadSingleData sends a single register read for the selected row, and
 * CellPainting draws runs of equal values as one merged cell in the columns that
 * GetCombineColumnFunc names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Properties;
using static Renrano.Shinebus.UI.BaseUI;
using ShineBus.Common;
using static ShineBus.Common.AllEvent;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using SharpMaster.Tools;
using static Renrano.DuiHelpers.DuiHelperConvert;

namespace ShineBus.UI
{
    /// <summary>
    /// A WinForms UserControl whose only child is the grid that Init adds. dgv_SequenceRunState,
    /// downloader and OnReceiveReadSetStringHandler all start null, so the grid, read and set
    /// members assume Init has already run.
    /// </summary>
    public class UC_ParameterDgv : UserControl
    {
        public UC_ParameterDgv()
        {
            InitializeComponent();
        }

        #region 字段
        /// <summary>
        /// The Device passed to Init. It is stored at the end of Init, after the downloader has
        /// been built from it, and is exposed through Devicer.
        /// </summary>
        private Device devicer;
        /// <summary>
        /// The caller's own list. bl_SequenceRunStates wraps it as the grid's data source, and
        /// CellPainting checks its Count before doing any custom drawing.
        /// </summary>
        private List<ParaDetailInfo> paraAllDetailInfos;
        /// <summary>
        /// Result-text callback from Init. It is called with an empty string to clear the display
        /// before each read or set, and with localized messages afterwards. It is invoked directly,
        /// so the caller of Init must supply it.
        /// </summary>
        private Action<string> OnReceiveReadSetStringHandler;
        /// <summary>
        /// The row last read by ReadSingleData. The key handler and setSingleData each declare a
        /// local of the same name and leave this field alone.
        /// </summary>
        private ParaDetailInfo selectParaInfo = new ParaDetailInfo();
        /// <summary>
        /// Supplied by the caller. It returns the column indexes whose neighbouring equal cells
        /// CellPainting merges. A null delegate or a null list means no column is merged.
        /// </summary>
        public Func<List<int>> GetCombineColumnFunc = null; 
        /// <summary>
        /// Created hidden in Init_SequenceRunState_DGV. When Visible is true, both write paths send
        /// one write to each address whose DicCheck value is true, in place of the single
        /// CommonHelper.Address.
        /// </summary>
        public UC_MultiCombobox uC_MultiCombobox1;
        /// <summary>
        /// Raised by Downloader_OnResolveSingle when a set reply arrives. HasPropertySetChangeAsync
        /// subscribes to it only for the length of one wait, to learn whether a write was answered.
        /// </summary>
        public Action<SendArgs> PropertityChangedGetSetDataAction;
        /// <summary>
        /// The grid itself, created in Init with the caller's two callbacks. It is null until then,
        /// so no grid-facing public method may run before Init.
        /// </summary>
        public GridViewFilter dgv_SequenceRunState = null;
        /// <summary>
        /// Created in Init with a fresh Guid string and this type's name, and handed to the
        /// Disposer in Dispose.
        /// </summary>
        private Downloader downloader = null;
        /// <summary>
        /// Set only at the end of Init. It guards both Init and Init_SequenceRunState_DGV against
        /// building the grid a second time.
        /// </summary>
        private bool isInited = false; //dgv是否初始化
        /// <summary>
        /// The last value written for a byte8 or eBaud9600 parameter, copied straight into that
        /// row's Value.
        /// </summary>
        private string SetdataValue = "";
        /// <summary>
        /// 上次选中行索引
        /// </summary>
        private int currentRowIndex = 0;
        /// <summary>
        /// Filled by ResolveReceivedListDataCallback from the first value of certain list replies.
        /// The key handler empties it just before each write, so only a list reply received after
        /// that write fills it again.
        /// </summary>
        private string usBatChgDisChgEndSoc = string.Empty;
        private TimeSpan timeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Designer container. Dispose disposes it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region 依赖属性
        /// <summary>
        /// 数据下载器
        /// </summary>
        public Downloader Downloader
        {
            get {
                return downloader;
            }
            // Replacing the downloader here does not move the two reply handlers that Init
            // attached to the old one, and the old one is not disposed.
            set {
                downloader = value;
            }
        }
        /// <summary>
        /// DTU数据发送接口
        /// remark:设备终端发起的modbus通信协议
        /// </summary>
        public Device Devicer
        {
            get { return devicer; }
            set { devicer = value; }
        }
        /// <summary>
        /// 执行状态
        /// </summary>
        private BindingList<ParaDetailInfo> bl_SequenceRunStates = null;
        /// <summary>
        /// Exposes the BindingList built over paraAllDetailInfos. The setter only swaps the field
        /// and does not rebind the grid, whose DataSource was set once in Init.
        /// </summary>
        public BindingList<ParaDetailInfo> Bl_SequenceRunStates
        {
            get {
                return bl_SequenceRunStates;
            }
            set {
                bl_SequenceRunStates = value;
            }
        }

        /// <summary>
        /// Index of the row last read or set. The key handler and setSingleData reset it to 0
        /// before they look at the selection, so it stays 0 when nothing is selected.
        /// </summary>
        public int CurrentRowIndex
        {
            get { return currentRowIndex; }
            set { currentRowIndex = value; }
        }
        #endregion

        #region 方法

        #region DataGridView的初始化和样式

        /// <summary>
        /// 第一次菜单切换时初始化datagridview
        /// </summary>
        private void Init_SequenceRunState_DGV()
        {
            // Guarded by the same flag that Init sets after calling this method, so the grid is
            // built and the handlers are attached once per control.
            if (isInited == false)
            {
                // The multi-address selector starts hidden, so writes go to CommonHelper.Address
                // until something else makes it visible.
                uC_MultiCombobox1 = new UC_MultiCombobox();
                uC_MultiCombobox1.Visible = false;
                // CellPainting does the merged-column drawing. KeyPress drives the 'r' shortcut
                // that writes the current cell's value.
                dgv_SequenceRunState.CellPainting += Dgv_SequenceRunState_CellPainting;
                dgv_SequenceRunState.KeyPress += new KeyPressEventHandler(Dgv_SequenceRunState_KeyPress);
                // Mono hands the keys typed into a cell being edited to the editing control only, not to the grid as .NET does.
                if (Type.GetType("Mono.Runtime") != null)
                    dgv_SequenceRunState.EditingControlShowing += (s, ev) => { ev.Control.KeyPress -= Dgv_SequenceRunState_KeyPress; ev.Control.KeyPress += Dgv_SequenceRunState_KeyPress; };
                this.dgv_SequenceRunState.Dock = DockStyle.Fill;//Fill
                // With single selection, SelectedCells[0] is the one cell whose row every read and
                // set acts on.
                dgv_SequenceRunState.MultiSelect = false;

                // The BindingList wraps the caller's list and does not copy it. Rows and
                // paraAllDetailInfos therefore share the same ParaDetailInfo objects, and edits
                // made through the grid change the caller's items.
                bl_SequenceRunStates = new BindingList<ParaDetailInfo>(paraAllDetailInfos);
                dgv_SequenceRunState.DataSource = bl_SequenceRunStates;
                dgv_SequenceRunState.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                // EditOnEnter starts editing as soon as a cell gets focus. The key handler depends
                // on this when it reads EditedFormattedValue, and CellEnter depends on it to drop
                // down combo cells.
                dgv_SequenceRunState.EditMode = DataGridViewEditMode.EditOnEnter;

                // CellEnter opens combo lists, RowPrePaint locks the unused value column,
                // CellBeginEdit selects the edited row, and CellClick toggles the Read column.
                dgv_SequenceRunState.CellEnter += Dgv_SequenceRunState_CellEnter;
                dgv_SequenceRunState.RowPrePaint += new DataGridViewRowPrePaintEventHandler(Dgv_SequenceRunState_RowPrePaint);
                dgv_SequenceRunState.CellBeginEdit += Dgv_SequenceRunState_CellBeginEdit;
                dgv_SequenceRunState.CellClick += Dgv_SequenceRunState_CellClick;
                // The shared static styling is applied after binding, so it also covers the
                // columns that CreateParaCol created.
                dataGridVeiw_Style(dgv_SequenceRunState);
                this.dgv_SequenceRunState.Refresh();
                HelperWin.DoubleBuffered(this.dgv_SequenceRunState, true); //去除滚动条滚动时产生的留影问题。
            }
        }

        /// <summary>
        /// dgv单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dgv_SequenceRunState_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The caller's columns must include one named "Read". Otherwise the indexer
                // throws, and the catch below simply returns.
                if (e.ColumnIndex == this.dgv_SequenceRunState.Columns["Read"].Index)
                {
                    // Header clicks carry RowIndex -1 and are ignored.
                    if (e.RowIndex < 0)
                    {
                        return;
                    }
                    DataGridViewRow row = this.dgv_SequenceRunState.Rows[e.RowIndex];
                    ParaDetailInfo thisparaInfo = row.DataBoundItem as ParaDetailInfo;
                    if (thisparaInfo != null)
                    {
                        // Flips the row's IsAutoBegin. Both write paths later pass it to
                        // SetSingleData as isAuto.
                        thisparaInfo.IsAutoBegin = !thisparaInfo.IsAutoBegin;
                    }
                    // Repaints only this cell so the toggled state shows at once.
                    dgv_SequenceRunState.InvalidateCell(e.ColumnIndex, e.RowIndex);
                }
            }
            catch (Exception)
            {
                return;
            }

        }

        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="Shinebus"></param>
        /// <param name="paraDetailInfos"></param>
        /// <param name="ShowResultStringHandler"></param>
        /// <param name="CreateParaCol">显示行下拉参数变化</param>
        /// <param name="SwitchDifferentTypesParamcHandler">切换不同型号参数变化</param>
        /// <param name="filterHandler">过滤回调，传递已选择的数据</param>
        public void Init(Device Shinebus, List<ParaDetailInfo> paraDetailInfos, Action<string> ShowResultStringHandler, Action CreateParaCol, Action SwitchDifferentTypesParamcHandler, Action<List<string>, int> filterHandler)
        {
            // A second or later call does nothing, so the device, list and callbacks from the
            // first call stay in place.
            if (!isInited)
            {
                // The filter grid receives the caller's model-switch callback and the filter
                // callback that gets the chosen values.
                dgv_SequenceRunState = new GridViewFilter(SwitchDifferentTypesParamcHandler, filterHandler)
                {
                    Dock = DockStyle.Fill
                };
                this.Controls.Add(dgv_SequenceRunState);
                // Columns come only from CreateParaCol below and are never generated from
                // ParaDetailInfo's properties.
                dgv_SequenceRunState.AutoGenerateColumns = false;
                OnReceiveReadSetStringHandler = ShowResultStringHandler;
                paraAllDetailInfos = paraDetailInfos;
                #region 上下区型号数据模式显示
                // CreateParaCol must add the columns before binding, because the handlers wired
                // next look up the "Read" column and the indexes 3, 4 and 6.
                CreateParaCol();
                #endregion
                // Must follow the assignment of paraAllDetailInfos, because the BindingList is
                // built from it.
                Init_SequenceRunState_DGV();
                // Each control gets its own downloader, named by a new Guid string and this type's
                // name.
                downloader = new Downloader(Shinebus, Guid.NewGuid().ToString(), typeof(UC_ParameterDgv).Name);
                // List replies go to ResolveReceivedListDataCallback. Single replies go to
                // Downloader_OnResolveSingle, which completes the waits in
                // HasPropertySetChangeAsync.
                Downloader.OnReceivedListDataHandler += ResolveReceivedListDataCallback;

                downloader.OnReseiveSingleDataHandler += Downloader_OnResolveSingle;

                devicer = Shinebus;
                // Set last, so Init_SequenceRunState_DGV above still saw false and built the grid.
                isInited = true;
            }
        }

        /// <summary>
        /// Keeps the first value of a list reply whose third argument is 750 to 753, 951 or 952,
        /// cut to 16 bits before formatting. For example, a first value of 65586 becomes the text
        /// "50", because 65586 minus 65536 is 50.
        /// </summary>
        private void ResolveReceivedListDataCallback(SerialPortSendModel model, List<int> list, ushort arg3, string arg4, bool arg5, string arg6)
        {
            // The null-conditional makes a null list compare as false, so null and empty lists are
            // both skipped, along with every other third-argument value.
            if (list?.Count > 0 && ((arg3 >= 750U && arg3 <= 753U) || arg3 == 951 || arg3 == 952))
            {
                usBatChgDisChgEndSoc = ((ushort)list[0]).ToString();
            }
        }

        /// <summary>
        /// DGV外观设计
        /// </summary>
        /// <param name="dataGridView"></param>
        public static void dataGridVeiw_Style(DataGridView dataGridView)
        {
            // Static and stateless. Every call builds new style objects, so grids styled by
            // separate calls share none of them.
            DataGridViewCellStyle rowsDefaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersDefaultCellStyle = new DataGridViewCellStyle();
            // Rows come only from the bound list, never from the grid's new-row line or from
            // deletes.
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single; //单元格边框样式
            columnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; //标题栏文字居中显示
            columnHeadersDefaultCellStyle.BackColor = Color.FromArgb(211, 223, 240); //修改DataGridView1的标题栏颜色
            columnHeadersDefaultCellStyle.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            columnHeadersDefaultCellStyle.ForeColor = Color.Navy;
            columnHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Highlight;//选中时背景色
            columnHeadersDefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;//选中时字体颜色
            dataGridView.ColumnHeadersDefaultCellStyle = columnHeadersDefaultCellStyle;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize; //标题自动行高
            // Without this line the header BackColor set above would be ignored whenever visual
            // styles are on.
            dataGridView.EnableHeadersVisualStyles = false;

            dataGridView.GridColor = SystemColors.GradientInactiveCaption;
            dataGridView.RowHeadersVisible = false; //隐藏前一个空列           
            dataGridView.RowTemplate.Height = 23;//行高
            // In cell selection SelectedCells[0] can be any column, so callers go through its
            // OwningRow to reach the parameter.
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        /// <summary>
        /// 根据参数是否有数据源，设置对应列只读
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dgv_SequenceRunState_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Skips a prepaint index that is past the last row.
            if (e.RowIndex > dgv_SequenceRunState.Rows.Count - 1)
            {
                return;
            }
            DataGridViewRow row = dgv_SequenceRunState.Rows[e.RowIndex];
            try
            {
                Cursor = Cursors.WaitCursor;
                {
                    // If the row is not bound to a ParaDetailInfo, paraInfo is null, the access
                    // below throws, and the catch shows the exception message in a box.
                    ParaDetailInfo paraInfo = row.DataBoundItem as ParaDetailInfo;

                    // Parameters with a DataSources list take their value from column 4, and the
                    // set code then sends RTUrange, so the typed-value column 3 is locked and
                    // greyed. All other parameters are typed into column 3, so column 4 is locked
                    // instead. Both indexes assume the column order that CreateParaCol builds.
                    if (paraInfo.DataSources != null)
                    {
                        //参数值列
                        if (row.Cells[3] != null)
                        {
                            row.Cells[3].ReadOnly = true;
                            row.Cells[3].Style.BackColor = Color.FromArgb(190, 190, 190);
                        }
                    }
                    else
                    {
                        row.Cells[4].ReadOnly = true;
                        row.Cells[4].Style.BackColor = Color.FromArgb(190, 190, 190);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Restored in finally so that an exception cannot leave the wait cursor showing.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 在 DataGridView 的 KeyPress事件中按下r键
        /// </summary>
        /// <remark>设置</remark>
        private async void Dgv_SequenceRunState_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only a lower-case 'r' triggers a write. Every other key passes through to the grid
            // unchanged.
            if (e.KeyChar == 'r')
            {
                try
                {
                    // Marked handled so the 'r' is not also typed into the cell.
                    e.Handled = true;
                    OnReceiveReadSetStringHandler.Invoke("");
                    currentRowIndex = 0;
                    if (isInited)
                    {
                        // The parameter comes from the row of the first selected cell, while the
                        // text to send comes from the current cell below.
                        if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
                        {
                            string setData = "";
                            short Data = 0;
                            DataGridViewRow row = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                            var selectParaInfo = row.DataBoundItem as ParaDetailInfo;
                            var dataGridCell = dgv_SequenceRunState.CurrentCell;
                            // The text has to come from the editing control because the cell has
                            // not committed it yet. If the current cell is not in edit mode,
                            // nothing is sent and nothing is awaited.
                            if (dataGridCell.IsInEditMode && dataGridCell.EditedFormattedValue != null)
                            {
                                // Input is overwritten with whatever the current cell holds in its
                                // editor, whichever column that cell is in.
                                selectParaInfo.Input = dataGridCell.EditedFormattedValue.ToString();
                                //运行模式
                                currentRowIndex = row.Index;
                                if (downloader != null)
                                {
                                    //下载器
                                    if (selectParaInfo.Remark != "")
                                    {
                                        //获取uint参数值
                                        ReadType paratype = selectParaInfo.ParaDataType;
                                        ushort ushortadd = 0;
                                        //解决bug:0019097
                                        if (DuiHelperCheck.IsNumber(selectParaInfo.Addr))
                                        {
                                            ushortadd = ushort.Parse(selectParaInfo.Addr);

                                            //解决bug:0019092
                                            if (selectParaInfo.DataSources != null)
                                            {
                                                if (row.Cells[4].Value != null)
                                                {
                                                    setData = selectParaInfo.RTUrange;
                                                    Data = Convert.ToInt16(setData);
                                                    selectParaInfo.Input = "";
                                                }
                                            }
                                            else
                                            {
                                                // With an empty Input, only eComboBox continues,
                                                // carrying an empty setData. Every other type
                                                // returns here, before anything is sent or awaited.
                                                if (string.IsNullOrEmpty(selectParaInfo.Input))
                                                {
                                                    if (selectParaInfo.ParaDataType == ReadType.eComboBox)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        return;
                                                    }
                                                }
                                                else
                                                    setData = selectParaInfo.Input.Trim();
                                            }
                                            usBatChgDisChgEndSoc = string.Empty;
                                            // byte8 and eBaud9600 each use their own downloader
                                            // call, write the value into the row's Value at once,
                                            // and report success before the device replies.
                                            if (paratype == ReadType.byte8)
                                            {
                                                downloader.SetiBit(CommonHelper.Address, Convert.ToInt32(selectParaInfo.Ratio), false, setData, selectParaInfo.Addr);
                                                SetdataValue = setData;
                                                selectParaInfo.Value = SetdataValue;
                                                OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                            }
                                            else if (paratype == ReadType.eBaud9600)
                                            {
                                                // Unlike SetiBit, this call takes the register
                                                // address as a number and passes the device address
                                                // parsed as ushort.
                                                downloader.SetiBLow8(ReadType.eBaud9600, ushortadd, Convert.ToInt32(selectParaInfo.Ratio), false, setData, ushort.Parse(CommonHelper.Address));
                                                SetdataValue = setData;
                                                selectParaInfo.Value = SetdataValue;
                                                OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                            }
                                            else
                                            {
                                                // While the selector is visible, each checked
                                                // address gets its own write. Before each write the
                                                // downloader's serial port is reopened if it is not
                                                // connected.
                                                if (uC_MultiCombobox1.Visible)
                                                {
                                                    foreach (var item in uC_MultiCombobox1.DicCheck)
                                                    {
                                                        if (item.Value)
                                                        {
                                                            var addStr = item.Key.ToString();
                                                            // Downloader (the property) and downloader (the
                                                            // field) refer to the same object, so this port is
                                                            // the same one used by the sends below.
                                                            if (!Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                                            {
                                                                Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                                            }
                                                            double ratio = selectParaInfo.Ratio;
                                                            bool isAuto = selectParaInfo.IsAutoBegin;
                                                            // Nothing is sent for an empty setData, which is the
                                                            // case for an eComboBox row with no Input.
                                                            if (setData != "")
                                                                downloader.SetSingleData(addStr, ushortadd, ratio, setData, isAuto,
                                                                    Data, selectParaInfo.ParaDataType.ToString(), null,
                                                                        true, 6);
                                                            OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    double ratio = selectParaInfo.Ratio;
                                                    bool isAuto = selectParaInfo.IsAutoBegin;
                                                    if (setData != "")
                                                    {
                                                        // Register 137 is written as two parts. The value is
                                                        // scaled by 10 to an int, intToUShort splits it into
                                                        // Low and High, and those go to 137 and 138
                                                        // respectively, each with ratio 1 and ParaDataType
                                                        // as the type name.
                                                        if (ushortadd == 137)
                                                        {
                                                            // double.Parse follows the current culture, and the
                                                            // int cast truncates. For example, "12.34" times 10
                                                            // gives 123.39..., which becomes 123.
                                                            int data = (int)((double.Parse(setData)) * 10);
                                                            var uintres = DuiHelperModbusProtocol.intToUShort(data);
                                                            downloader.SetSingleData(CommonHelper.Address, ushortadd, 1, uintres.Low.ToString(), isAuto,
                                                                Data, selectParaInfo.ParaDataType.ToString(), null, true, 6);
                                                            OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                                            downloader.SetSingleData(CommonHelper.Address, (ushort)(ushortadd + 1), 1, uintres.High.ToString(), isAuto,
                                                                Data, selectParaInfo.ParaDataType.ToString(), null, true, 6);
                                                            OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                                        }
                                                        else
                                                        {
                                                            // Every other address is sent in one SetSingleData
                                                            // call with the parameter's own Ratio and the 16-bit
                                                            // Data that was filled for list parameters.
                                                            downloader.SetSingleData(CommonHelper.Address, ushortadd, ratio, setData, isAuto,
                                Data, selectParaInfo.ParaDataType.ToString(), null, true, 6);
                                                            OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置指令成功));
                                                        }
                                                    }
                                                }
                                            }
                                            // The subscription starts here, after the sends, so
                                            // only a set reply raised from this point counts. It
                                            // waits at most 1000 ms.
                                            var resultSet = await HasPropertySetChangeAsync(TimeSpan.FromMilliseconds(1000));
                                            if (resultSet == false)
                                            {
                                                // On a timeout the no-response message replaces the
                                                // success text shown above. A reply within the
                                                // second adds nothing further.
                                                OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置成功率无响应));
                                            }
                                        }
                                        else
                                        {
                                            //异常，地址不为数字
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parse errors and missing columns are logged here and not shown. In an async
                    // void handler they would otherwise escape to the UI thread.
                    DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
                    return;
                }
            }
        }

        /// <summary>
        /// 通过是否处于编辑模式来绘制ComboBox列的样式
        /// </summary>
        private void Dgv_SequenceRunState_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                // Sending F4 to the focused editor drops the combo list down as soon as a combo
                // cell is entered, which works because EditOnEnter has already started editing.
                if (dgv.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
                {
                    SendKeys.Send("{F4}");
                }
            }
        }

        /// <summary>
        /// 数据下载回调函数。回传master写过来的所有值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Downloader_OnResolveSingle(object sender, SendEventArgs e)
        {
            // Only replies whose Flag contains "Set" or "设置" count as set replies. Reads and other
            // traffic are ignored here.
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                // Function 6 is passed on as Funcode 6, and function 10 is reported as Funcode 16.
                // Any other function raises nothing, so a pending wait ends on its timeout
                // instead.
                if (e.Sender.Function == 6)
                {
                    // The event is null whenever no wait is pending, hence the null-conditional
                    // invoke.
                    PropertityChangedGetSetDataAction?.Invoke(new SendArgs() { Funcode = 6 });
                }
                else if (e.Sender.Function == 10)
                {
                    PropertityChangedGetSetDataAction?.Invoke(new SendArgs() { Funcode = 16 });
                }
            }
        }

        /// <summary>
        /// 判断是否有设置成功
        /// </summary>
        /// <param name="DelayTime"></param>
        /// <returns></returns>
        public async Task<bool> HasPropertySetChangeAsync(TimeSpan DelayTime)
        {
            // Merges the first PropertityChangedGetSetDataAction event, mapped to true, with a
            // timer that yields false after DelayTime, and FirstAsync takes whichever arrives
            // first. Completing also unsubscribes the handler again. With 1000 ms, a reply after
            // 300 ms returns true, and no reply returns false at 1000 ms. Any set reply counts,
            // whichever address or register it belongs to.
            return await (from e in Observable.FromEvent<Action<SendArgs>, SendArgs>(h => PropertityChangedGetSetDataAction += h, h => PropertityChangedGetSetDataAction -= h)
                          select true)
                .Take(1)
                .Merge
                (
                    Observable.Timer(DelayTime).Select(_ => false)
                ).FirstAsync();
        }

        /// <summary>
        /// 绘制参数信息颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dgv_SequenceRunState_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Custom drawing happens only after Init and with at least one parameter. Otherwise
            // every cell paints normally.
            if ((isInited && paraAllDetailInfos.Count > 0) || (isInited == true && paraAllDetailInfos.Count > 0))
            {
                //设置居中对齐
                if (e.CellStyle.Alignment != DataGridViewContentAlignment.MiddleCenter)
                {
                    // Forces centre alignment before any custom drawing, so PaintingFont, which is
                    // called only from this method, always takes its MiddleCenter branch.
                    e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                Brush gridBrush = new SolidBrush(dgv_SequenceRunState.GridColor);
                SolidBrush backgroundBrush = new SolidBrush(Color.AliceBlue);
                int cellwidth;
                // UpRows and DownRows count the matching cells above and below, each including
                // this row, and count becomes the length of the run.
                int UpRows = 0;
                int DownRows = 0;
                int count = 0;
                bool higlight = true;
                //表头不进行绘图
                if (e.RowIndex != -1)
                {
                    // Only the columns the caller lists are custom drawn. Header cells and all
                    // other columns fall through to the grid's default painting.
                    var list = GetCombineColumnFunc?.Invoke();
                    if (list != null && list.Contains(e.ColumnIndex)) //2022-07-12修改：故障次数、故障信息列合并单元格，1 6 7
                    {
                        // Starts from this cell's width. The loops shrink it to the narrowest cell
                        // in the run so the centred text fits in every row.
                        cellwidth = e.CellBounds.Width;
                        Pen gridLinePen = new Pen(gridBrush);
                        string currentCellValue = e.Value == null ? "" : e.Value.ToString().Trim();
                        //根据选择项目字段判断需要合并单元格的范围
                        if (!string.IsNullOrEmpty(currentCellValue))
                        {
                            //向下查找连续内容一致的单元格
                            for (int i = e.RowIndex; i < dgv_SequenceRunState.Rows.Count; i++)
                            {
                                if (currentCellValue.Equals(dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Value?.ToString()))
                                {
                                    DownRows = DownRows + 1;
                                    //设置单元格宽度以最窄那一格
                                    if (e.RowIndex != i)
                                    {
                                        cellwidth = ((cellwidth) < dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width) ? cellwidth : dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                            //向上查找连续内容一致的单元格
                            for (int i = e.RowIndex; i >= 0; i--)
                            {
                                if (currentCellValue.Equals(dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Value?.ToString()))
                                {
                                    UpRows = UpRows + 1;
                                    if (e.RowIndex != i)
                                    {
                                        cellwidth = ((cellwidth) < dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width) ? cellwidth : dgv_SequenceRunState.Rows[i].Cells[e.ColumnIndex].Size.Width;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // This row is counted by both loops, hence the minus one. A lone
                            // non-empty cell gives 1 + 1 - 1 = 1.
                            count = (DownRows + UpRows) - 1;
                            //只要失效次数列表头和信息列表头造型，
                            if (count < 1)
                            {
                                e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);
                                if (e.ColumnIndex == 6)
                                {
                                    var pic = new PictureBox();
                                    pic.Image = Resources.智能检测_click;//图标
                                    Bitmap bitmap = new Bitmap(pic.Image);
                                    e.Graphics.DrawImage(bitmap, e.CellBounds.X + 20, e.CellBounds.Y); //计算高度与y轴
                                    e.Graphics.DrawString("读取", e.CellStyle.Font, Brushes.Black, e.CellBounds.X + 40, e.CellBounds.Y + 2);
                                    e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                                    e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                                       e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                                }
                                else
                                {
                                    float x = (int)e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Width;
                                    e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, new SolidBrush(e.CellStyle.ForeColor), e.CellBounds.X + (cellwidth - x) / 2, e.CellBounds.Y);
                                    e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                                    e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                                        e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                                }
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            //当当前单元格值为null或空，则判断下一行单元格的值到底是null还是实际数据
                            //用于解决列最后三行数据不齐全的问题
                            if (e.RowIndex < dgv_SequenceRunState.Rows.Count - 1)
                            {
                                if (dgv_SequenceRunState.Rows[e.RowIndex + 1].Cells[e.ColumnIndex].Value != null)
                                {
                                    if (!string.IsNullOrEmpty(dgv_SequenceRunState.Rows[e.RowIndex + 1].Cells[e.ColumnIndex].Value.ToString()))
                                    {
                                        DownRows = 1;
                                    }
                                }
                            }

                        }
                        //如果鼠标选中整行设置单元格颜色为Selected.
                        if (dgv_SequenceRunState.Rows[e.RowIndex].Selected)
                        {
                            backgroundBrush.Color = e.CellStyle.SelectionBackColor;
                        }
                        //设置单元格颜色为默认颜色
                        e.Graphics.FillRectangle(backgroundBrush, e.CellBounds);
                        //绘制单元格字体
                        PaintingFont(e, cellwidth, UpRows, DownRows, count);
                        // DownRows 1 means this is the last row of its run, so only that row gets
                        // a bottom border and the run reads as a single merged cell. Every row
                        // gets the right border.
                        if (DownRows == 1)
                        {
                            e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                               e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                            count = 0;
                        }
                        e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                        // Handled stops the grid from drawing its default content and borders over
                        // the custom drawing.
                        e.Handled = true;
                    }

                }
            }

        }

        /// <summary>
        /// 在合并的单元格区，绘制字体内容
        /// </summary>
        /// <param name="e"></param>
        /// <param name="cellwidth"></param>
        /// <param name="UpRows"></param>
        /// <param name="DownRows"></param>
        /// <param name="count"></param>
        private void PaintingFont(DataGridViewCellPaintingEventArgs e, int cellwidth, int UpRows, int DownRows, int count)
        {
            // An empty run (null Value) is filled and bordered by the caller but gets no text.
            string value = "";
            if (e.Value != null)
            {
                value = e.Value.ToString();
                using (SolidBrush forebrush = new SolidBrush(e.CellStyle.ForeColor))
                {
                    //求字体在指定Rectangle中Value的高度
                    float height = (int)e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Height;
                    //求字体在指定Rectangle中Value的宽度
                    float width = (int)e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Width;
                    int currentCellHeight = e.CellBounds.Height;
                    // Bottom alignments place the text against the bottom of the run's last row.
                    // The offset is the row height times DownRows, taken from this row's top.
                    if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomCenter)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + (cellwidth - width) / 2, e.CellBounds.Y + currentCellHeight * DownRows - height);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomLeft)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X, e.CellBounds.Y + currentCellHeight * DownRows - height);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.BottomRight)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + cellwidth - width, e.CellBounds.Y + currentCellHeight * DownRows - height);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter)
                    {
                        // Column 6 shows the icon and the localized read label in place of its
                        // value, drawn at fixed offsets from the cell's left edge.
                        if (e.ColumnIndex == 6)
                        {
                            var pic = new PictureBox();
                            pic.Image = Resources.智能检测_click;//图标
                            Bitmap bitmap = new Bitmap(pic.Image);
                            e.Graphics.DrawImage(bitmap, e.CellBounds.X + 20, e.CellBounds.Y);//计算高度与y轴
                            e.Graphics.DrawString(PubLangSer.Lang(Langs.读取), e.CellStyle.Font, Brushes.Black, e.CellBounds.X + 40, e.CellBounds.Y + 2);
                        }
                        else
                        {
                            // The y value is the centre of the whole run, measured from the run's
                            // first row. With 23 px rows, a run of 3, row 1 of that run (UpRows 2)
                            // and 17 px text, y is top - 23 + (69 - 17) / 2, which is top + 3, the
                            // same point that rows 0 and 2 compute. The pieces therefore line up.
                            e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + (cellwidth - width) / 2, e.CellBounds.Y - currentCellHeight * (UpRows - 1) + (currentCellHeight * count - height) / 2);
                        }
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleLeft)
                    {
                        // Same vertical centring over the whole run as MiddleCenter, but
                        // left-aligned to the cell.
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X, e.CellBounds.Y - currentCellHeight * (UpRows - 1) + (currentCellHeight * count - height) / 2);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + cellwidth - width, e.CellBounds.Y - currentCellHeight * (UpRows - 1) + (currentCellHeight * count - height) / 2);
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopCenter)
                    {
                        // Top alignments measure back to the first row of the run, which lies
                        // UpRows - 1 rows above this one.
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + (cellwidth - width) / 2, e.CellBounds.Y - currentCellHeight * (UpRows - 1));
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopLeft)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X, e.CellBounds.Y - currentCellHeight * (UpRows - 1));
                    }
                    else if (e.CellStyle.Alignment == DataGridViewContentAlignment.TopRight)
                    {
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + cellwidth - width, e.CellBounds.Y - currentCellHeight * (UpRows - 1));
                    }
                    else
                    {
                        // Any other alignment falls back to the MiddleCenter placement.
                        e.Graphics.DrawString(value, e.CellStyle.Font, forebrush, e.CellBounds.X + (cellwidth - width) / 2, e.CellBounds.Y - currentCellHeight * (UpRows - 1) + (currentCellHeight * count - height) / 2);
                    }
                }
            }
        }

        /// <summary>
        /// 设置单个参数
        /// </summary>
        public async Task setSingleData()
        {
            try
            {
                // Opens the downloader's serial port first if it is not connected. This uses
                // downloader straight away, so Init must have run.
                if (!downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                {
                    downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                }

                OnReceiveReadSetStringHandler.Invoke("");
                currentRowIndex = 0;
                if (isInited)
                {
                    if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
                    {
                        string setData = "";
                        short Data = 0;
                        DataGridViewRow row = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                        var selectParaInfo = row.DataBoundItem as ParaDetailInfo;

                        // An empty cell in column 3 (null or "") leaves Input as it is.
                        if (row.Cells[3].Value != null && row.Cells[3].Value.ToString() != "")
                        {
                            // Unlike the key handler, the value comes from the committed column 3
                            // cell and not from the editing control, so text still being typed is
                            // not used.
                            selectParaInfo.Input = row.Cells[3].Value.ToString();
                        }
                        //运行模式
                        currentRowIndex = row.Index;
                        if (downloader != null)
                        {
                            //下载器
                            if (selectParaInfo.Remark != "")
                            {
                                //获取uint参数值
                                ReadType paratype = selectParaInfo.ParaDataType;
                                ushort ushortadd = 0;
                                //解决bug:0019097
                                if (DuiHelperCheck.IsNumber(selectParaInfo.Addr))
                                {
                                    ushortadd = ushort.Parse(selectParaInfo.Addr);

                                    //解决bug:0019092
                                    if (selectParaInfo.DataSources != null)
                                    {
                                        if (row.Cells[4].Value != null)
                                        {
                                            setData = selectParaInfo.RTUrange;
                                            Data = Convert.ToInt16(setData);
                                            selectParaInfo.Input = "";
                                        }
                                    }
                                    else
                                    {
                                        // An empty Input stops here except for eComboBox. The
                                        // early return also skips the one-second wait, so no
                                        // message is shown.
                                        if (string.IsNullOrEmpty(selectParaInfo.Input))
                                        {
                                            if (selectParaInfo.ParaDataType == ReadType.eComboBox)
                                            {
                                            }
                                            else
                                            {
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            setData = selectParaInfo.Input.Trim();
                                        }
                                    }
                                    // Unlike the key handler, no success text is shown on this
                                    // path. Only the timeout message can appear.
                                    if (paratype == ReadType.byte8)
                                    {
                                        downloader.SetiBit(CommonHelper.Address, Convert.ToInt32(selectParaInfo.Ratio), false, setData, selectParaInfo.Addr);
                                        SetdataValue = setData;
                                        selectParaInfo.Value = SetdataValue;
                                    }
                                    else if (paratype == ReadType.eBaud9600)
                                    {
                                        downloader.SetiBLow8(ReadType.eBaud9600, ushortadd, Convert.ToInt32(selectParaInfo.Ratio), false, setData, ushort.Parse(CommonHelper.Address));
                                        SetdataValue = setData;
                                        selectParaInfo.Value = SetdataValue;
                                    }
                                    else
                                    {
                                        if (uC_MultiCombobox1.Visible)
                                        {
                                            foreach (var item in uC_MultiCombobox1.DicCheck)
                                            {
                                                if (item.Value)
                                                {
                                                    var addStr = item.Key.ToString();
                                                    if (!Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                                    {
                                                        Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                                    }
                                                    double ratio = selectParaInfo.Ratio;
                                                    bool isAuto = selectParaInfo.IsAutoBegin;
                                                    // IsNullOrEmpty skips the send for an empty setData,
                                                    // the same as the key handler's comparison with "".
                                                    if (!string.IsNullOrEmpty(setData))
                                                        downloader.SetSingleData(addStr, ushortadd, ratio, setData, isAuto,
                                                            Data, selectParaInfo.ParaDataType.ToString(), null,
                                                                true, 6);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            double ratio = selectParaInfo.Ratio;
                                            bool isAuto = selectParaInfo.IsAutoBegin;
                                            if (!string.IsNullOrEmpty(setData))
                                                downloader.SetSingleData(CommonHelper.Address, ushortadd, ratio, setData, isAuto,
                                                Data, selectParaInfo.ParaDataType.ToString(), null,
                                                    true, 6);
                                        }
                                    }
                                }
                                else
                                {
                                    //异常，地址不为数字
                                }
                            }
                        }
                    }
                }
                // Reached even when nothing was selected or sent, so that case ends with the
                // no-response message after one second unless some other set reply arrives.
                var resultSet = await HasPropertySetChangeAsync(TimeSpan.FromMilliseconds(1000));
                if (resultSet == false)
                {
                    OnReceiveReadSetStringHandler.Invoke(PubLangSer.Lang(Langs.设置成功率无响应));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed port open, is logged and not passed to the
                // awaiting caller.
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// 导出Excel表格
        /// </summary>
        public void ExportExecl(Dictionary<string, Dictionary<string, List<ParaDetailInfo>>> dic, string countryName, Action<DataTable, string> handleExportDataString)
        {
            List<ParaDetailInfo> allParams = new List<ParaDetailInfo>();
            DataTable dataTable = new DataTable();
            // dic must contain countryName, or the indexer throws KeyNotFoundException to the
            // caller. The groups are joined in the dictionary's enumeration order, and empty
            // groups add nothing.
            foreach (var item in dic[countryName])
            {
                if (item.Value.Count > 0)
                    allParams.AddRange(item.Value.ToList());
            }
            // When every group is empty, no table is built and the handler is not called.
            if (allParams.Count > 0)
            {
                // The combined list is turned into a DataTable, which goes to the handler together
                // with the country name. A null handler means nothing is exported.
                dataTable = DuiHelperConvert.ListObjectToDataTable(allParams);
                if (handleExportDataString == null)
                    return;
                handleExportDataString.Invoke(dataTable, countryName);
            }
        }

        /// <summary>
        /// 读取指定项参数值
        /// </summary>
        public void ReadSingleData()
        {
            // Reads the parameter of the first selected cell's row. With no selection, nothing
            // happens and no message is cleared.
            if (dgv_SequenceRunState.SelectedCells != null && dgv_SequenceRunState.SelectedCells.Count > 0)
            {
                var row = dgv_SequenceRunState.SelectedCells[0].OwningRow;
                // Kept in the selectParaInfo field, unlike the set paths, which only use a local.
                selectParaInfo = row.DataBoundItem as ParaDetailInfo;
                currentRowIndex = row.Index;
                ReadSingleModel(selectParaInfo);
            }
        }

        /// <summary>
        /// 0019101
        /// </summary>
        /// <param name="ParaInfo"></param>
        private void ReadSingleModel(ParaDetailInfo ParaInfo)
        {
            // Rows with an empty Remark are not read, the same rule the set paths apply.
            if (ParaInfo.Remark != "")
            {
                OnReceiveReadSetStringHandler.Invoke("");
                ushort ushortadd = 0;
                // Non-numeric addresses are skipped without a message, after the result text has
                // already been cleared.
                if (DuiHelperCheck.IsNumber(ParaInfo.Addr))
                {
                    ushortadd = ushort.Parse(ParaInfo.Addr);
                    // Sends a read with function code 3 for one register at the parameter's
                    // address on CommonHelper.Address, passing the Ratio and ParaDataType with it.
                    // The reply arrives through the downloader's handlers, not as a return value.
                    downloader.ReadSingleRegisterData(3, CommonHelper.Address, ushortadd,
                        ParaInfo.Ratio, true, ParaInfo.ParaDataType);
                }
            }
        }
        #endregion

        #region collegrid样式设置
        /// <summary>
        /// Hover highlight for columns 1, 2, 5 and 6 that leaves the value columns 3 and 4 alone. A
        /// row whose default back colour is LightGreen gets PaleGreen in place of LightBlue.
        /// </summary>
        private void dgv_SequenceRunState_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            Color SelectColor = Color.LightBlue;
            Color DefaultColor = dgv_SequenceRunState.Rows[e.RowIndex].DefaultCellStyle.BackColor;
            if (DefaultColor == Color.LightGreen)//交替行的2号色
                SelectColor = Color.PaleGreen;
            // i runs from 1 to 6 and skips 3 and 4, so column 0 and the columns after 6 are never
            // touched.
            for (int i = 1; i < 7; i++)
            {
                if (i == 3 || i == 4)
                    continue;
                dgv_SequenceRunState.Rows[e.RowIndex].Cells[i].Style.BackColor = SelectColor;
            }
        }

        /// <summary>
        /// Undoes the hover with White, or with LightGreen when the row's default colour is
        /// PaleGreen. It sets the same four columns as the move handler.
        /// </summary>
        private void dgv_SequenceRunState_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            Color SelectColor = Color.White;
            Color DefaultColor = dgv_SequenceRunState.Rows[e.RowIndex].DefaultCellStyle.BackColor;
            if (DefaultColor == Color.PaleGreen)//交替行的2号色
                SelectColor = Color.LightGreen;
            for (int i = 1; i < 7; i++)
            {
                if (i == 3 || i == 4)
                    continue;
                dgv_SequenceRunState.Rows[e.RowIndex].Cells[i].Style.BackColor = SelectColor;
            }
        }
        #endregion

        /// <summary>
        /// 定义一个事件，存储当前所选行的索引
        /// </summary>
        private void Dgv_SequenceRunState_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Any edit marks its row as selected and records its index, so the set paths find this
            // row through SelectedCells.
            currentRowIndex = e.RowIndex;
            dgv_SequenceRunState.Rows[currentRowIndex].Selected = true;
        }
        #endregion

        /// <summary>
        /// Disposes the designer components, then the base control, and finally the downloader
        /// through SharpMaster's Disposer. The Disposer runs whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            SharpMaster.Tools.Disposer.Dispose(downloader);
        }

        /// <summary>
        /// Only sets the control's scaling, font, margin and size. The grid is not created until
        /// Init adds it.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Margin = new Padding(4);
            this.Name = "UC_ParameterDgv";
            this.Size = new Size(631, 228);
            this.ResumeLayout(false);
        }
    }
}
