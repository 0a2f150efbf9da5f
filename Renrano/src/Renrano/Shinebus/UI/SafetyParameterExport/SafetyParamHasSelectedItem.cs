/*
 * A WinForms user control shows one safety-parameter group as a checkbox list with a caption, an
 * optional note checkbox and an optional plotting button. The constructor fills the group with the
 * given items, clears IsToSettinbg on each item's model and keeps the data-point definitions, and
 * callers read the selection through listSelectedIndexes or getUICheckBoxGroup.
 * SetButtonCurveVisible supplies the read register values and data points that GetCurve turns into
 * X/Y series. GetCurve builds a chart control and stores it in controlCurve and CurvePath. The
 * button's click handler runs GetCurve and shows the stored chart in a modal Form4.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model.ChartExample;
using ShineBus.Common;
using ShineBus.Model;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScottPlot.WinForms;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public class SafetyParamHasSelectedItem : UserControl
    {
        /// <summary>
        /// Compared with each data point's Function in GetCurve to pick out the points that belong
        /// to this group.
        /// </summary>
        private readonly string chineseNameKey;

        /// <summary>
        /// The same list whose items fill the checkbox group, in the same order, so an index from
        /// listSelectedIndexes selects an entry here.
        /// </summary>
        public readonly List<DefaultFileModelMVVM> liststringsName;
        /// <summary>
        /// Read values set by SetButtonCurveVisible. While it is null, GetCurve throws and its
        /// catch shows the exception message.
        /// </summary>
        private List<DefaultFileModelMVVM> defaultFileModelMVVMsCurveListPoint;
        private UICheckBoxWithTextboxGroup uiCheckBoxGroup1;
        private TableLayoutPanel tableLayoutPanel1;
        public CheckBox checkBox1;
        private Button button1;

        /// <summary>
        /// Assigned only by GetCurve, and only once a chart has been built.
        /// </summary>
        public Control controlCurve = null;
        public string CurvePath = string.Empty;

        private List<DataPointModel> dataPointModels = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化常规参数用户控件
        /// </summary>
        /// <param name="ChineseNameKey"></param>
        /// <param name="safetParameterName"></param>
        /// <param name="liststringsName"></param>
        /// <param name="dataPointModels"></param>
        public SafetyParamHasSelectedItem(string ChineseNameKey, string safetParameterName, List<DefaultFileModelMVVM> liststringsName,List<DataPointModel> dataPointModels)
        {
            InitializeComponent();
            this.chineseNameKey = ChineseNameKey;

            uiCheckBoxGroup1.DoubleBufferedControl(true);
            // In any language other than English, the checkbox keeps the Chinese text set by the
            // designer.
            if (ShinebusHelperMainUI.GetCurrentLanguage() == Applang.EN)
            {
                uiCheckBoxGroup1.CurrentLanguage = "EN";
                checkBox1.Text = PubLangSer.Lang(Langs.SafteiReadOrSave);

            }
            else
                uiCheckBoxGroup1.CurrentLanguage = "CN";
            uiCheckBoxGroup1.Text = safetParameterName;///赋值按钮组字符串
            uiCheckBoxGroup1.Items.AddRange(liststringsName.ToArray());///赋值按钮
            this.liststringsName = liststringsName;///数据模型赋值

            // Each DataModel is cast to DefaultFileModel, so an item with any other model type
            // throws here.
            liststringsName.ForEach(o =>
           {
               var data = (DefaultFileModel)o.DataModel;
               data.IsToSettinbg = false;
           }); ;

            this.dataPointModels = dataPointModels;
        }

        /// <summary>
        /// 获取选中的按钮的集合
        /// </summary>
        /// <returns></returns>
        public List<int> listSelectedIndexes()
        {
            return uiCheckBoxGroup1.SelectedIndexes;
        }

        /// <summary>
        /// 获取用户控件里当前安规对象
        /// </summary>
        /// <returns></returns>
        public UICheckBoxWithTextboxGroup getUICheckBoxGroup()
        {
            return uiCheckBoxGroup1;
        }

        /// <summary>
        /// 点击全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiButton1_Click(object sender, EventArgs e)
        {
            uiCheckBoxGroup1.SelectAll();
        }
        /// <summary>
        /// 点击全不选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void uiButton2_Click(object sender, EventArgs e)
        {
            uiCheckBoxGroup1.UnSelectAll();
        }
        /// <summary>
        /// 反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiButton3_Click(object sender, EventArgs e)
        {
            uiCheckBoxGroup1.ReverseSelected();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            uiCheckBoxGroup1.SelectAll();
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        public void SetVisible(bool visi = false)
        {
            checkBox1.Visible = visi;
        }

        /// <summary>
        /// Replaces the data points given to the constructor as well, so later GetCurve calls use
        /// these.
        /// </summary>
        public void SetButtonCurveVisible(string name, List<DefaultFileModelMVVM> defaultFileModelMVVMs, List<DataPointModel> dataPointModels,bool visi = false)
        {
            button1.Visible = visi;
            button1.Text = name;
            this.defaultFileModelMVVMsCurveListPoint = defaultFileModelMVVMs;
            this.dataPointModels = dataPointModels;
        }

        public void GetCurve(List<DefaultFileModelMVVM> defaultFileModelMVVMs)
        {
            try
            {
                // An empty list, or an empty first value, is taken to mean nothing has been read
                // yet.
                if (this.defaultFileModelMVVMsCurveListPoint.Count == 0 || string.IsNullOrEmpty(this.defaultFileModelMVVMsCurveListPoint[0].Value))
                {
                    ShinebusHelpWin.ShowMessage("请先读取!");
                    return;
                }

                // Whitespace-only values also block plotting; null values pass this check.
                bool state = this.defaultFileModelMVVMsCurveListPoint.Any(point => point.Value is not null && point.Value.Trim() == string.Empty);
                if (state)
                {
                    ShinebusHelpWin.ShowMessage("请先读取!");
                    return;
                }

                var tempModels = this.dataPointModels.FindAll(o => o.Function.Equals(chineseNameKey));
                // Points are expected as X/Y pairs, so an odd count is rejected before any value
                // is changed.
                if (tempModels.Count%2 !=0)
                {
                    ShinebusHelpWin.ShowMessage("The number of data points must be even.");
                    return;
                }

                // Yields each read model whose trimmed StartAddress equals a data point's address;
                // two points with the same address yield the same model twice.
                var query = (from item in tempModels
                             from model in defaultFileModelMVVMsCurveListPoint.Where(model => model.StartAddress.Trim().Equals(item.StartAddress.ToString()))
                             select model).ToList();

                Func<string, string> unitReplace = null;

                foreach (var model in query)
                {
                    var tt = tempModels.FirstOrDefault(o => o.StartAddress.ToString().Equals(model.StartAddress.Trim()));
                    // The raw read text is copied first; it is scaled only when both numbers
                    // parse. For example, raw 500 with a ratio entry TempValue of 100 becomes
                    // "5.00".
                    tt.Value = model.Value.ToString();
                    var targget = defaultFileModelMVVMs.FirstOrDefault(o => o.StartAddress.Equals(tt.RatioAddr));
                    if (targget is not null)
                        if (double.TryParse(targget.TempValue.ToString(), out double defaultZeroValue)
                            && double.TryParse(tt.Value.ToString(), out double tempValue))
                        {
                            tt.Value = ((tempValue * 1.0) / defaultZeroValue).ToString("F2");
                            if (!string.IsNullOrEmpty(tt.Ratio))
                            {
                                // The lambda reads the tt of the pass that assigned it, so the
                                // last scaled point with a non-empty Ratio decides the unit text
                                // passed to the chart.
                                unitReplace = (unit) => { return tt.Ratio; };
                            }
                        }
                }

                // Y points styled "Negative" get a leading minus, so "5.00" becomes "-5.00" before
                // parsing.
                var NegTempModels = tempModels.Where(O => O.Type == "Y").Where(o => o.Style != null && o.Style.Equals("Negative") && tempModels.Select(a => a.Name).Contains(o.Name)).ToList();

                foreach (var item in NegTempModels)
                {
                    item.Value = $"-{item.Value}";
                }

                // First throws when the group has no X or no Y point; the catch below turns that
                // into a message.
                var x = tempModels.Where(O => O.Type == "X").First().AxisName;
                var y = tempModels.Where(O => O.Type == "Y").First().AxisName;

                // Points are sorted by PointNum so the curve follows point order; double.Parse
                // throws on any value that is not numeric.
                var listX = tempModels.Where(O => O.Type == "X").OrderBy(x => x.PointNum).Select(o => double.Parse(o.Value)).ToList();
                var listY = tempModels.Where(O => O.Type == "Y").OrderBy(x => x.PointNum).Select(o => double.Parse(o.Value)).ToList();

                List<double> listYEdiion = new List<double>();
                List<string> tagname = new List<string>();
                // A group caption containing DefaultQP selects the folded chart; every other group
                // gets the padded curve below.
                if (uiCheckBoxGroup1.Text.Contains("DefaultQP"))
                {
                    foreach (var item in listY)
                    {
                        if (item < 0)
                        {
                            // Negative values map to 1 + item, so -0.9 becomes 0.1 with tag
                            // "感性_0.9".
                            listYEdiion.Add(-(-1 - item));
                            tagname.Add($"感性_{Math.Abs(item)}");
                        }

                        else if (item > 0)
                        {
                            // Positive values map to the negated 1 - item rounded to one decimal,
                            // so 0.9 becomes -0.1 with tag "容性_0.9". Zero stays 0 with an empty
                            // tag.
                            var dot = 1 - item;
                            dot = Math.Round(dot, 1);
                            listYEdiion.Add(-dot);
                            tagname.Add($"容性_{Math.Abs(item)}");
                        }
                        else
                        {
                            listYEdiion.Add(item);
                            tagname.Add("");
                        }
                    }
                    var chart = new UC_SafetyParameterCurveInitializeChart(listX, listYEdiion, x, y, this.button1.Text, tagname)
                    {
                        Dock = DockStyle.Fill
                    };

                    this.controlCurve = chart;
                    this.CurvePath = chart.CurvePathString;
                }
                else
                {

                    // The Y values gain a repeated first and last value, and the X values gain one
                    // point 0.1 beyond each end, giving flat end segments. For X=[10,20] and
                    // Y=[1,2], listX2 becomes [1,1,2,2] and listY2 becomes [9.9,10,20,20.1]. Empty
                    // lists throw at the index access.
                    List<double> listX2 = new List<double>() { listY[0] };
                    listX2.AddRange(listY);
                    List<double> listY2 = new List<double>() { listX[0] - 0.1 };
                    listY2.AddRange(listX);
                    listY2.Add(listX[^1] + 0.1);
                    listX2.Add(listY[^1]);

                    // The padded X-based list goes in as the first argument and the padded Y-based
                    // list as the second.
                    var chart = new UC_SafetyParameterCurveItem(listY2, listX2, x, y, this.button1.Text, unitReplace)
                    {
                        Dock = DockStyle.Fill
                    };
                    this.controlCurve = chart;
                    this.CurvePath = chart.CurvePathString;
                }

            }
            catch (Exception ex)
            {

                // Validation, parse and lookup failures all end here as a message box instead of
                // reaching the click handler.
                ShinebusHelpWin.ShowMessage(ex.Message);
            }
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // The shared UC_SafetyParamMain.ListParam supplies the entries that RatioAddr is
            // looked up in.
            GetCurve(UC_SafetyParamMain.ListParam);

            // GetCurve leaves controlCurve as it was when it returns early, so this check sees any
            // chart built by an earlier call.
            if (controlCurve != null)
            {
                var form = new Form4()
                {
                    Text = this.button1.Text,
                };
                form.AddPanel(controlCurve);
                // Blocks until the user closes the chart window.
                form.ShowDialog();
            }

        }

        #region 设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Components from the designer container are released only on an explicit dispose,
                // not during finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SafetyParamHasSelectedItem));
            uiCheckBoxGroup1 = new Sunny.UI.UICheckBoxWithTextboxGroup();
            button1 = new System.Windows.Forms.Button();
            checkBox1 = new System.Windows.Forms.CheckBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            uiCheckBoxGroup1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // uiCheckBoxGroup1
            // 
            uiCheckBoxGroup1.BackColor = System.Drawing.Color.Transparent;
            uiCheckBoxGroup1.Controls.Add(button1);
            uiCheckBoxGroup1.Controls.Add(checkBox1);
            uiCheckBoxGroup1.Dock = System.Windows.Forms.DockStyle.Fill;
            uiCheckBoxGroup1.FillColor = System.Drawing.SystemColors.Control;
            uiCheckBoxGroup1.FillColor2 = System.Drawing.SystemColors.Control;
            uiCheckBoxGroup1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            uiCheckBoxGroup1.ForeColor = System.Drawing.SystemColors.Highlight;
            uiCheckBoxGroup1.ItemSize = new Size(350, 35);
            uiCheckBoxGroup1.Location = new System.Drawing.Point(6, 8);
            uiCheckBoxGroup1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
            uiCheckBoxGroup1.MinimumSize = new Size(1, 1);
            uiCheckBoxGroup1.Name = "uiCheckBoxGroup1";
            uiCheckBoxGroup1.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
            uiCheckBoxGroup1.Radius = 1;
            uiCheckBoxGroup1.RectColor = System.Drawing.Color.Transparent;
            uiCheckBoxGroup1.SelectedIndexes = (List<int>)resources.GetObject("uiCheckBoxGroup1.SelectedIndexes");
            uiCheckBoxGroup1.Size = new System.Drawing.Size(805, 304);
            uiCheckBoxGroup1.Style = Sunny.UI.UIStyle.Custom;
            uiCheckBoxGroup1.TabIndex = 56;
            uiCheckBoxGroup1.Text = "UICheckBoxGroup";
            uiCheckBoxGroup1.TextAlignment = ContentAlignment.MiddleCenter;
            uiCheckBoxGroup1.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            // 
            // button1
            // 
            button1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            button1.Location = new System.Drawing.Point(679, 0);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(120, 29);
            button1.TabIndex = 58;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Visible = false;
            button1.Click += button1_Click_1;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            checkBox1.ForeColor = System.Drawing.Color.Gray;
            checkBox1.Location = new System.Drawing.Point(251, 6);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size(285, 21);
            checkBox1.TabIndex = 57;
            checkBox1.Text = "设置参数时,只有被选择的按钮下的参数会被设置;";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(uiCheckBoxGroup1, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(817, 320);
            tableLayoutPanel1.TabIndex = 60;
            // 
            // SafetyParamHasSelectedItem
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "SafetyParamHasSelectedItem";
            Size = new System.Drawing.Size(817, 320);
            uiCheckBoxGroup1.ResumeLayout(false);
            uiCheckBoxGroup1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
