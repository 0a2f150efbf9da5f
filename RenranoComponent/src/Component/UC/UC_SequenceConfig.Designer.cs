using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Component.Properties;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;

namespace Renrano.Component.UC
{
    public class UC_SequenceConfig : UserControl
    {
        private System.Windows.Forms.ToolStripButton tolBtn_MoveDwon;
        private System.Windows.Forms.ToolStripButton tolBtn_MoveUp;
        private System.Windows.Forms.ToolStripButton tolBtn_Delete;
        private System.Windows.Forms.ToolStripButton tolBtn_Add;
        private System.Windows.Forms.ToolStrip tols_Tools;
        private System.Windows.Forms.ImageList imgLs_SequenceList;
        private System.Windows.Forms.ToolStripMenuItem Tree_Menu_DEL;
        private System.Windows.Forms.ToolStripMenuItem Tree_Menu_ADD;
        private System.Windows.Forms.ContextMenuStrip Tree_Menu;
        private System.Windows.Forms.ContextMenuStrip dgv_SequenceConfigMenu;
        private System.Windows.Forms.ToolStripMenuItem Menu_Refreah;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Del;
        private System.Windows.Forms.ToolStripMenuItem Menu_Clone;
        public System.Windows.Forms.DataGridView dgv_SequenceConfig;


        bool isInited = false;
        /// <summary>
        /// 是否初始化
        /// </summary>
        bool isInitSequenceConfigDgv = false;
        /// <summary>
        /// 设置序列配置控件
        /// </summary>
        BindingList<SequenceConfigList> BindingListSequenceConfigList = null;
        /// <summary>
        /// 序列配置
        /// </summary>
        public BindingList<SequenceConfigItem> BindingListSequenceConfig = null;

        private DataGridViewCellStyle CellStyle = new DataGridViewCellStyle()
        {
            Alignment = DataGridViewContentAlignment.MiddleCenter
        };

        public bool ShowProgress = false;
        TreeNode SelTreeNode = null;
        TreeNode CurrentExperTreeNode = null;
        SequenceConfigList SelSequenceConfigList = null;
        SequenceConfigItem SelSequenceConfigItem = null;
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInputBox));

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 初始化组件
        /// </summary>
        public UC_SequenceConfig()
        {
            InitializeComponent();
            Load += UC_SequenceConfig_Load;
        }
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UC_SequenceConfig_Load(object sender, EventArgs e)
        {
            if (!isInited)
            {
                imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.LightGray));
                imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.Gray));
                imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.DarkGreen));
                isInited = true;
            }
            InitSequenceConfigControl();
            GetSequenceConfigList();

            tolBtn_Add.Text = PubLangSer.Lang(Langs.lblBtn_Add);
            tolBtn_Delete.Text = PubLangSer.Lang(Langs.lblBtn_Delete);
            tolBtn_MoveUp.Text = PubLangSer.Lang(Langs.lblBtn_MoveUp);
            tolBtn_MoveDwon.Text = PubLangSer.Lang(Langs.lblBtn_MoveDwon);

            Tree_Menu_ADD.Text = PubLangSer.Lang(Langs.lblBtn_Add);
            Tree_Menu_DEL.Text = PubLangSer.Lang(Langs.lblBtn_Delete);
            Menu_Refreah.Text = PubLangSer.Lang(Langs.lblBtn_Refresh) + PubLangSer.Lang(Langs.Data);
            Menu_Del.Text = PubLangSer.Lang(Langs.lblBtn_Delete) + PubLangSer.Lang(Langs.RowData);
            Menu_Clone.Text = PubLangSer.Lang(Langs.RowDataPaste);
        }
        /// <summary>
        /// 初始化序列设置控件
        /// </summary>
        private void InitSequenceConfigControl()
        {

            if (!isInitSequenceConfigDgv)
            {
                HelperExperSequence.CreateSequenceConfigCol(dgv_SequenceConfig);
                //设置序列配置控件
                BindingListSequenceConfig = new BindingList<SequenceConfigItem>(HelperDAL.ls_SequenceConfigItems);
                dgv_SequenceConfig.DataSource = BindingListSequenceConfig;

                dgv_SequenceConfig.CellFormatting += Dgv_SequenceConfig_CellFormatting;
                isInitSequenceConfigDgv = true;
            }
        }

        private void Dgv_SequenceConfig_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void Dgv_SequenceConfig_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// 作废
        /// 序列配置列表加载序列
        /// </summary>
        public void GetSequenceConfigList()
        {
            List<SequenceConfigList> dbs = HelperDAL.GetSequenceConfigList();
        }

        private void tolBtn_SequenceConfigOper_Click(object sender, EventArgs e)
        {
            int rowindex = -1;
            if (dgv_SequenceConfig.CurrentRow != null) rowindex = dgv_SequenceConfig.CurrentRow.Index;

            var bt = sender as ToolStripButton;
            switch (bt.Name)
            {
                case "tolBtn_Add":
                    AddNewSequenceConfig();
                    break;
                case "tolBtn_Delete":
                    DelSequenceConfig();
                    break;
                case "tolBtn_MoveUp":
                    MoveUp(rowindex);
                    break;
                case "tolBtn_MoveDwon":
                    MoveDown(rowindex);
                    break;
            }
            BindingListSequenceConfig.ResetBindings();
        }

        private void trv_SequenceConfigList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (isInited == true)
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (e.Node.Parent != null)
                    {
                        ChangeTreeNodeImage(HelperDAL.IsStartExper, e.Node);
                        SelSequenceConfigListTreeNode(Convert.ToInt32(e.Node.Tag));
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 选中序列配置节点
        /// </summary>
        /// <param name="SequeConfigID"></param>
        public void SelSequenceConfigListTreeNode(int SequeConfigID)
        {
            SequenceConfigList t_sequeConfigList = HelperDAL.GetSequenceConfigList(SequeConfigID);
            if (t_sequeConfigList != null)
            {
                SelSequenceConfigList = t_sequeConfigList;

                HelperDAL.GetSequenceConfigItems(SequeConfigID);
                if (BindingListSequenceConfig != null) BindingListSequenceConfig.ResetBindings();

                //界面节点变化
                SelSequenceConifgListNode(t_sequeConfigList.Name);
            }
        }

        /// <summary>
        /// 序列配置选中列表项
        /// </summary>
        /// <param name="nodename"></param>
        public void SelSequenceConifgListNode(string nodename)
        {
        }

        public void ChangeTreeNodeImage(bool isStartExper, TreeNode node)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated)
                {
                    BeginInvoke(new Action(() => ChangeTreeNodeImage(isStartExper, node)));
                }
            }
            else
            {
                if (SelTreeNode != null)
                {
                    int hh = SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = 1;
                }
                SelTreeNode = node;
                var h = SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = 2;

                if (CurrentExperTreeNode != null)
                {
                    int hh = CurrentExperTreeNode.ImageIndex = CurrentExperTreeNode.SelectedImageIndex = 1;
                    hh = SelTreeNode.ImageIndex = SelTreeNode.SelectedImageIndex = 3;
                }
            }
        }

        #region 测试记录操作

        private void dgv_ExperRecord_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void Tree_MenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ToolStripMenuItem tsm = sender as ToolStripMenuItem;
                switch (tsm.Tag.ToString())
                {
                    case "Add":
                        string FileName = null;
                        if (FrmInputBox.ShowInputBox(PubLangSer.Lang(Langs.PleaseInputName), ref FileName, DateTime.Now.ToString("yyyyMMdd")))
                        {
                            //检查实验记录名称是否重复
                            var count = HelperDAL.HelperSQL.GetCount<SequenceConfigList>(string.Format(" SequenceConfigName= '{0}'", (FileName ?? string.Empty).Replace("'", "''")), null);
                            if (count > 0)
                            {
                                FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.DataExist), true);
                                break;
                            }
                            SequenceConfigList newSequenceConfigList = new SequenceConfigList();
                            int maxId = HelperDAL.MaxID<SequenceConfigList>();
                            //如果为 - 1表示表无数据，则添加时默认为自增1，有数据则自己计算为当前ID+1，因为开启了自增后不能对其ID赋值
                            if (maxId == -1) maxId = 0;
                            newSequenceConfigList.Id = maxId + 1;
                            newSequenceConfigList.Name = FileName;
                            newSequenceConfigList.RunMode = 0;
                            newSequenceConfigList.InTime = DateTime.Now;
                            HelperDAL.AddSequenceConfigList(newSequenceConfigList);
                        }
                        break;
                    case "Del":
                        FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.MsgDel), true);
                        break;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        private void dgGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }

        public void SelSequenceConfigListItem(int ConfigID)
        {
            isInited = false;
            if (ConfigID > 0)
            {
                HelperDAL.GetOrCreateSequenceConfigRunState(ConfigID);
            }
            BindingListSequenceConfig.ResetBindings();
            dgv_SequenceConfig.Refresh();
            isInited = true;
        }

        private void Menu_ConfigRefreah_Click(object sender, EventArgs e)
        {
            SelSequenceConfigListItem(HelperDAL.SelExperSet.sequenceList.SequenceConfigListID);
        }

        private void Menu_ConfigEdit_Click(object sender, EventArgs e)
        {
            OpenSequenceConfigFrm(HelperDAL.SelExperSet.sequenceConfigList.Id);
        }

        Form form = null;
        UC_SequenceConfig uC_SequenceConfig = null;
        public void OpenSequenceConfigFrm(int ConfigId) {


            if (form == null)
            {
                form = new Frm.FrmBase();
                form.Icon = (Icon)(resources.GetObject("$this.Icon"));
                uC_SequenceConfig = new UC_SequenceConfig();
                uC_SequenceConfig.Dock = DockStyle.Fill;
                form.Controls.Add(uC_SequenceConfig);
                form.Text = ("序列配置");
                form.Size = new Size(800, 500);
                form.WindowState = FormWindowState.Normal;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.FormClosing += new FormClosingEventHandler(Form_FormClosing);
            }
            form.Show();
            uC_SequenceConfig.SelSequenceConfigListTreeNode(ConfigId);
        }

        private void tolBtn_SequenceConfig_Click(object sender, EventArgs e)
        {
            OpenSequenceConfigFrm(HelperDAL.SelExperSet.sequenceConfigList.Id);
        }

        void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            form.Hide();
            e.Cancel = true;
        }

        #region 序列配置列表项目


        /// <summary>
        /// 添加新的序列配置项
        /// </summary>
        public void AddNewSequenceConfig()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (SelSequenceConfigList == null)
                {
                    SelSequenceConfigList = new SequenceConfigList();
                    SelSequenceConfigList.Id = (int)(DateTime.Now.Ticks % int.MaxValue);
                }
                FrmNewSequenceConfig newSequenceConfig = new FrmNewSequenceConfig(SelSequenceConfigList.Id, SelSequenceConfigList.Name);
                if (newSequenceConfig.ShowDialog() == DialogResult.OK)
                {
                }
                HelperDAL.GetSequenceConfigItems(SelSequenceConfigList.Id);
                BindingListSequenceConfig.ResetBindings();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// 删除序列配置项
        /// </summary>
        public void DelSequenceConfig()
        {
            var rows = dgv_SequenceConfig.SelectedCells;
            List<SequenceConfigItem> delitems = new List<SequenceConfigItem>();
            if (rows != null && rows.Count > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (!delitems.Contains(rows[i].OwningRow.DataBoundItem as SequenceConfigItem))
                    {
                        delitems.Add(rows[i].OwningRow.DataBoundItem as SequenceConfigItem);
                    }
                }

                for (int i = 0; i < delitems.Count; i++)
                {
                    var no = delitems[i];
                    if (no == null)
                    {
                        HelperWin.ShowMessage(PubLangSer.Lang(Langs.RowNoSelect));
                        continue;
                    }
                    if (FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.MsgDel) + " '" + no.Name + "' ?", true))
                        HelperDAL.DelSequenceConfig(no);
                }
                SelSequenceConfigListItem(HelperDAL.SelExperSet.sequenceList.SequenceConfigListID);
            }
        }
        /// <summary>
        /// 上移
        /// </summary>
        public void MoveUp(int rowindex)
        {
            if (rowindex != -1 && HelperDAL.UpSequenceConfig(rowindex))
            {
                dgv_SequenceConfig.BindingContext[dgv_SequenceConfig.DataSource].Position = rowindex - 1;
            }

            HelperDAL.ls_SequenceConfigItems.Sort(CompareNo);
        }
        /// <summary>
        /// 下移
        /// </summary>
        public void MoveDown(int rowindex)
        {
            if (rowindex != -1 && HelperDAL.DownSequenceConfig(rowindex))
            {
                dgv_SequenceConfig.BindingContext[dgv_SequenceConfig.DataSource].Position = rowindex + 1;
            }

            HelperDAL.ls_SequenceConfigItems.Sort(CompareNo);
        }

        private int CompareNo(SequenceConfigItem x, SequenceConfigItem y)
        {
            return x.No.CompareTo(y.No);
        }
        /// <summary>
        /// 值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_SequenceConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                string PropertyName = dgv_SequenceConfig.Columns[e.ColumnIndex].DataPropertyName;
                var iSetPara = HelperDAL.ls_SequenceConfigItems[e.RowIndex];
                if (iSetPara != null)
                {
                    object val = dgv_SequenceConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

                    if (PropertyName == "Name")
                    {
                        string valueStr = val.ToString();
                        if (DuiHelperCheck.CheckFileName(valueStr))
                        {
                            FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.SpecialCharacters) + " " + DuiHelperCheck.FileNameSpecial, true);
                            return;
                        }
                        if (HelperDAL.CheckSequenceConfigNameRepeat(iSetPara.SequeConfigID, valueStr))
                        {
                            FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.AlreadyExists), true);
                            return;
                        }

                    }

                    HelperDAL.UpdateSequenceConfigItem(PropertyName, string.Format("{0}", val),
                     string.Format("{0}",
                     iSetPara.Id));
                    BindingListSequenceConfig.ResetBindings();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void dgv_SequenceConfig_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (isInited == true && dgv_SequenceConfig.CurrentRow != null)
                {
                    SelSequenceConfigItem = dgv_SequenceConfig.CurrentRow.DataBoundItem as SequenceConfigItem;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        private void Menu_Oper_Click(object sender, EventArgs e)
        {
            var tsm = sender as ToolStripMenuItem;

            switch (tsm.Name)
            {
                case "Menu_Refreah":
                    if (SelSequenceConfigList != null)
                    {
                        HelperDAL.GetSequenceConfigItems(SelSequenceConfigList.Id);
                        if (BindingListSequenceConfig != null) BindingListSequenceConfig.ResetBindings();
                    }
                    break;
                case "Menu_Del":
                    DelSequenceConfig();
                    break;
                case "Menu_Clone":
                    if (SelSequenceConfigItem != null)
                    {
                        if (HelperDAL.ls_SequenceConfigItems.Count >= SystemSetting.Default.MaxSampleCout)
                        {
                            FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.OutMaxSample), true);
                            return;
                        }
                        SequenceConfigItem newItem = DuiHelperConvert.TransReflection<SequenceConfigItem>(SelSequenceConfigItem);
                        //复制只有名字加1
                        newItem.Name = string.Format("{0}{1}", (SelSequenceConfigList ?? HelperDAL.SelExperSet.sequenceConfigList).Name, HelperDAL.ls_SequenceConfigItems.Count + 1);
                        newItem.InTime = DateTime.Now;
                        newItem.Remarks = null;
                        if (HelperDAL.AddSequenceConfig(newItem))
                        {
                            if (BindingListSequenceConfig != null) BindingListSequenceConfig.ResetBindings();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 序列参数显示行索引
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_SequenceConfig_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                DataGridView dg = sender as DataGridView;
                string row_no = (e.RowIndex + 1).ToString();
                StringFormat format = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center,
                };

                Rectangle rectanglt = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dg.RowHeadersWidth, e.RowBounds.Height);
                e.Graphics.DrawString(row_no, this.Font, SystemBrushes.ControlText, rectanglt, format);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_SequenceConfig));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tols_Tools = new System.Windows.Forms.ToolStrip();
            this.tolBtn_Add = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_Delete = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_MoveUp = new System.Windows.Forms.ToolStripButton();
            this.tolBtn_MoveDwon = new System.Windows.Forms.ToolStripButton();
            this.imgLs_SequenceList = new System.Windows.Forms.ImageList(this.components);
            this.Tree_Menu_DEL = new System.Windows.Forms.ToolStripMenuItem();
            this.Tree_Menu_ADD = new System.Windows.Forms.ToolStripMenuItem();
            this.Tree_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dgv_SequenceConfigMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Refreah = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Clone = new System.Windows.Forms.ToolStripMenuItem();
            this.dgv_SequenceConfig = new System.Windows.Forms.DataGridView();
            this.tols_Tools.SuspendLayout();
            this.Tree_Menu.SuspendLayout();
            this.dgv_SequenceConfigMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // tols_Tools
            // 
            this.tols_Tools.BackColor = System.Drawing.Color.White;
            this.tols_Tools.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tols_Tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tols_Tools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tols_Tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tolBtn_Add,
            this.tolBtn_Delete,
            this.tolBtn_MoveUp,
            this.tolBtn_MoveDwon});
            this.tols_Tools.Location = new System.Drawing.Point(0, 0);
            this.tols_Tools.MaximumSize = new System.Drawing.Size(0, 36);
            this.tols_Tools.MinimumSize = new System.Drawing.Size(0, 36);
            this.tols_Tools.Name = "tols_Tools";
            this.tols_Tools.Padding = new System.Windows.Forms.Padding(0);
            this.tols_Tools.Size = new System.Drawing.Size(689, 36);
            this.tols_Tools.TabIndex = 2;
            // 
            // tolBtn_Add
            // 
            this.tolBtn_Add.AutoSize = false;
            this.tolBtn_Add.Image = ((System.Drawing.Image)(resources.GetObject("tolBtn_Add.Image")));
            this.tolBtn_Add.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_Add.Name = "tolBtn_Add";
            this.tolBtn_Add.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_Add.Tag = "AddExperRecord";
            this.tolBtn_Add.Text = "添加";
            this.tolBtn_Add.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_Delete
            // 
            this.tolBtn_Delete.AutoSize = false;
            this.tolBtn_Delete.Image = ((System.Drawing.Image)(resources.GetObject("tolBtn_Delete.Image")));
            this.tolBtn_Delete.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_Delete.Name = "tolBtn_Delete";
            this.tolBtn_Delete.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_Delete.Tag = "DeleteExperRecord";
            this.tolBtn_Delete.Text = "删除";
            this.tolBtn_Delete.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_MoveUp
            // 
            this.tolBtn_MoveUp.AutoSize = false;
            this.tolBtn_MoveUp.Image = global::Renrano.Component.Properties.Resources.angle_up;
            this.tolBtn_MoveUp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_MoveUp.Name = "tolBtn_MoveUp";
            this.tolBtn_MoveUp.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_MoveUp.Tag = "UpExperRecord";
            this.tolBtn_MoveUp.Text = "上移";
            this.tolBtn_MoveUp.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // tolBtn_MoveDwon
            // 
            this.tolBtn_MoveDwon.AutoSize = false;
            this.tolBtn_MoveDwon.Image = global::Renrano.Component.Properties.Resources.chevron_down;
            this.tolBtn_MoveDwon.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tolBtn_MoveDwon.Name = "tolBtn_MoveDwon";
            this.tolBtn_MoveDwon.Size = new System.Drawing.Size(64, 33);
            this.tolBtn_MoveDwon.Tag = "DwonExperRecord";
            this.tolBtn_MoveDwon.Text = "下移";
            this.tolBtn_MoveDwon.Click += new System.EventHandler(this.tolBtn_SequenceConfigOper_Click);
            // 
            // imgLs_SequenceList
            // 
            this.imgLs_SequenceList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceList.ImageStream")));
            this.imgLs_SequenceList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceList.Images.SetKeyName(0, "文件.png");
            // 
            // Tree_Menu_DEL
            // 
            this.Tree_Menu_DEL.Name = "Tree_Menu_DEL";
            this.Tree_Menu_DEL.Size = new System.Drawing.Size(94, 22);
            this.Tree_Menu_DEL.Tag = "Del";
            this.Tree_Menu_DEL.Text = "删除";
            this.Tree_Menu_DEL.Click += new System.EventHandler(this.Tree_MenuItem_Click);
            // 
            // Tree_Menu_ADD
            // 
            this.Tree_Menu_ADD.Name = "Tree_Menu_ADD";
            this.Tree_Menu_ADD.Size = new System.Drawing.Size(94, 22);
            this.Tree_Menu_ADD.Tag = "Add";
            this.Tree_Menu_ADD.Text = "添加";
            this.Tree_Menu_ADD.Click += new System.EventHandler(this.Tree_MenuItem_Click);
            // 
            // Tree_Menu
            // 
            this.Tree_Menu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Tree_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Tree_Menu_ADD,
            this.Tree_Menu_DEL});
            this.Tree_Menu.Name = "contextMenuStripTreeView";
            this.Tree_Menu.Size = new System.Drawing.Size(95, 48);
            // 
            // dgv_SequenceConfigMenu
            // 
            this.dgv_SequenceConfigMenu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgv_SequenceConfigMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Refreah,
            this.toolStripSeparator1,
            this.Menu_Del,
            this.Menu_Clone});
            this.dgv_SequenceConfigMenu.Name = "dgv_ExperRecordMenu";
            this.dgv_SequenceConfigMenu.Size = new System.Drawing.Size(143, 76);
            // 
            // Menu_Refreah
            // 
            this.Menu_Refreah.Name = "Menu_Refreah";
            this.Menu_Refreah.Size = new System.Drawing.Size(142, 22);
            this.Menu_Refreah.Text = "刷新列表数据";
            this.Menu_Refreah.Click += new System.EventHandler(this.Menu_Oper_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // Menu_Del
            // 
            this.Menu_Del.Name = "Menu_Del";
            this.Menu_Del.Size = new System.Drawing.Size(142, 22);
            this.Menu_Del.Text = "删除选中记录";
            this.Menu_Del.Click += new System.EventHandler(this.Menu_Oper_Click);
            // 
            // Menu_Clone
            // 
            this.Menu_Clone.Name = "Menu_Clone";
            this.Menu_Clone.Size = new System.Drawing.Size(142, 22);
            this.Menu_Clone.Tag = "Clone";
            this.Menu_Clone.Text = "复制并粘帖";
            this.Menu_Clone.Click += new System.EventHandler(this.Menu_Oper_Click);
            // 
            // dgv_SequenceConfig
            // 
            this.dgv_SequenceConfig.AllowUserToAddRows = false;
            this.dgv_SequenceConfig.AllowUserToDeleteRows = false;
            this.dgv_SequenceConfig.AllowUserToOrderColumns = true;
            this.dgv_SequenceConfig.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_SequenceConfig.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_SequenceConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_SequenceConfig.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgv_SequenceConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_SequenceConfig.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_SequenceConfig.ContextMenuStrip = this.dgv_SequenceConfigMenu;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_SequenceConfig.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_SequenceConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_SequenceConfig.Location = new System.Drawing.Point(0, 0);
            this.dgv_SequenceConfig.Name = "dgv_SequenceConfig";
            this.dgv_SequenceConfig.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgv_SequenceConfig.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgv_SequenceConfig.RowTemplate.Height = 23;
            this.dgv_SequenceConfig.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_SequenceConfig.Size = new System.Drawing.Size(689, 386);
            this.dgv_SequenceConfig.TabIndex = 4;
            this.dgv_SequenceConfig.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_SequenceConfig_CellValueChanged);
            this.dgv_SequenceConfig.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_SequenceConfig_RowPostPaint);
            this.dgv_SequenceConfig.SelectionChanged += new System.EventHandler(this.dgv_SequenceConfig_SelectionChanged);
            // 
            // UC_SequenceConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tols_Tools);
            this.Controls.Add(this.dgv_SequenceConfig);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "UC_SequenceConfig";
            this.Size = new System.Drawing.Size(689, 386);
            this.tols_Tools.ResumeLayout(false);
            this.tols_Tools.PerformLayout();
            this.Tree_Menu.ResumeLayout(false);
            this.dgv_SequenceConfigMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SequenceConfig)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
