/*
 * Applies one of two colour palettes to the main form and its chrome, and handles the title-bar
 * buttons and pairs of mutually exclusive check boxes. loadStyle flips between the palettes and
 * copies the chosen one into the working fields ctTitle2, cpanel2, ctext2, cgroupbox2 and cfunc2.
 * It then calls EnumControls, which walks the control tree and styles each control by type from
 * those fields. After the walk, loadStyle puts back the per-control exceptions: title-bar colours
 * and icons, check box state colours, the fixed look of dataGridView1, the highlighted navigation
 * button, and the selected unit and time-range controls. ForeachFormControls is a shallower walk
 * that takes its palette as arguments.
 */
using Renrano.Core.Interface;
using ShineBus.Model;
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'FlowLayoutPanel.FlowLayoutPanel()' is unsupported on: 'ios', 'maccatalyst', 'tvos'

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {


        #region //皮肤更换
        /// <summary>
        /// Each call switches to the other palette and restyles the whole form, so two calls in a
        /// row return to the starting look.
        /// </summary>
        private void loadStyle()
        {
            // BSkin records which palette is active. When it is true, the ctTitle set is chosen
            // and BSkin is cleared; when it is false, the ctitle1 set is chosen and BSkin is set.
            // So if BSkin starts false, the first call selects
            // ctitle1/cpanel1/ctext1/cgroupbox1/cfunc1.
            if (BSkin)
            {
                BSkin = false;
                ctTitle2 = ctTitle;
                cpanel2 = cpanel;
                ctext2 = ctext;
                cgroupbox2 = cgroupbox;
                cfunc2 = cfunc;
                this.BackColor = ctTitle;
            }
            else
            {
                BSkin = true;
                ctTitle2 = ctitle1;
                cpanel2 = cpanel1;
                ctext2 = ctext1;
                cgroupbox2 = cgroupbox1;
                cfunc2 = cfunc1;
                this.BackColor = ctitle1;
            }
            // EnumControls reads only the *2 fields, so it must run after both branches above have
            // assigned them.
            EnumControls(this);

            // BSkin now holds the value set above, so these title-bar buttons match the palette
            // just chosen and override the DodgerBlue that EnumControls gave every Button.
            if (BSkin)
            {
                button43.BackColor = ctitle1;
                button44.BackColor = ctitle1;
                button45.BackColor = ctitle1;
                button46.BackColor = ctitle1;
                button51.BackColor = ctitle1;

                // panel5 and panel32 are recoloured only for the ctitle1 palette; with the other
                // palette they keep what EnumControls assigned.
                panel5.BackColor = ctitle1;
                panel32.BackColor = ctitle1;
            }
            else
            {
                button43.BackColor = ctTitle;
                button44.BackColor = ctTitle;
                button45.BackColor = ctTitle;
                button46.BackColor = ctTitle;
                button51.BackColor = ctTitle;
            }

            // Each check box shows its own colour while checked and Gray while unchecked, based on
            // its state at the moment of the call.
            checkBox63.BackColor = checkBox63.Checked
                ? System.Drawing.Color.Cyan
                : System.Drawing.Color.Gray;
            checkBox64.BackColor = checkBox64.Checked
                ? System.Drawing.Color.Yellow
                : System.Drawing.Color.Gray;
            checkBox65.BackColor = checkBox65.Checked
                ? System.Drawing.Color.Cyan
                : System.Drawing.Color.Gray;
            checkBox66.BackColor = checkBox66.Checked
                ? System.Drawing.Color.Orange
                : System.Drawing.Color.Gray;
            checkBox67.BackColor = checkBox67.Checked
                ? System.Drawing.Color.Aquamarine
                : System.Drawing.Color.Gray;
            checkBox68.BackColor = checkBox68.Checked
                ? System.Drawing.Color.PaleVioletRed
                : System.Drawing.Color.Gray;
            // The same icons are set whichever palette is active.
            this.button46.Image = global::Renrano.Shinebus.Properties.Resources.skin_change;
            this.button43.Image = global::Renrano.Shinebus.Properties.Resources.min_blue_;
            this.button44.Image = global::Renrano.Shinebus.Properties.Resources.max_blue;
            this.button45.Image = global::Renrano.Shinebus.Properties.Resources.close_blue;

            // Runs after the walk so that dataGridView1 ends up with the fixed header and row look
            // from dataGridVeiw_Style, not the palette colours.
            dataGridVeiw_Style();

            // Navigation buttons that are reset to the common button style before one of them is
            // styled again below.
            var buttons = new[]
            {
                Btn_DeviceInfo, buttonRecord, buttonProductSetting, buttonModbusTest, buttonautoTest,button_timeSetting, Btn_HistoryBattery, button_HistoryData,
                button55, button_AFCI, BtnEventlog, button_ParameterOrder, btn_SPHdebug,
            };
            // SetBtnStyleX does more than restyle. Each call closes the helper form's serial port,
            // cancels any running device-information read and clears the status text, so a skin
            // change also stops those operations.
            foreach (var btn in buttons)
            {
                SetBtnStyleX(btn);
            }


            // Picks the button to style last. If none of panel17, panel14 or panel10 is visible,
            // it uses Btn_DeviceInfo when panel4 is showing, button_timeSetting when panel18 is
            // showing, and no extra button otherwise. If any of those three panels is visible, it
            // uses Btn_DeviceInfo.
            if (!panel17.Visible && !panel14.Visible && !panel10.Visible)
            {

                if (panel4.Visible)
                {
                    SetBtnStyleX(Btn_DeviceInfo);
                }
                else if (panel18.Visible)
                {
                    SetBtnStyleX(button_timeSetting);
                }
            }
            else
            {
                SetBtnStyleX(Btn_DeviceInfo);
            }

            // funcUL 0 selects label705, 1 selects label708, and any other value, including
            // negatives, selects label709.
            if (funcUL == 0)
            {
                setSelected(label705);
            }
            else if (funcUL == 1)
            {
                setSelected(label708);
            }
            else
            {
                setSelected(label709);
            }

            // stimeType is matched case-sensitively. A value other than the four names selects no
            // time-range button here.
            switch (stimeType)
            {
                case "Day":
                    setTimeType(button47);
                    break;
                case "Month":
                    setTimeType(button48);
                    break;
                case "Year":
                    setTimeType(button49);
                    break;
                case "Total":
                    setTimeType(button50);
                    break;
            }

            // These panels were painted with the palette during the walk, so they are set back to
            // transparent afterwards.
            panelSwitchINV.BackColor = Color.Transparent;
            panel_SetAddr.BackColor = Color.Transparent;
            tableLayoutPanel_interval.BackColor = Color.Transparent;
        }
        /// <summary>
        /// Shared by every navigation button path. The calls happen in a fixed order: stop serial
        /// and read activity, reset the UI state, apply the style, then clear background images.
        /// </summary>
        public void SetBtnStyleX(System.Windows.Forms.Button btn)
        {
            // Closes the port only when the helper main form exists. With no such form this step
            // is skipped.
            if (Renrano.Shinebus.Helper.ShinebusHelperMainUI.ServerSerialPortMainForm != null) Renrano.Shinebus.Helper.ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
            // The null-conditional means nothing happens if no read has been started.
            ctsReadDeviceInformation?.Cancel();

            // BtnReadDeviceInfo is hidden only while isInitial is true; otherwise its visibility
            // is left unchanged.
            if (isInitial) BtnReadDeviceInfo.Visible = false;
            lb_StatusInformatBlock.Text = "";



            // The look depends on both the button and the device kind in CommonHelper.DeviceNow.
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.SetButtonStyle(btn, CommonHelper.DeviceNow);

            // Runs after SetButtonStyle, so any background image that call sets on these buttons
            // is removed and their text is centred again.
            SetBtnImages_clear();
        }

        /// <summary>
        /// This list is not the same as the one in loadStyle. It includes button_smartTest but not
        /// button_ParameterOrder or btn_SPHdebug, so those two keep their background images.
        /// </summary>
        private void SetBtnImages_clear()
        {
            Button[] btns = { Btn_DeviceInfo, button_timeSetting, buttonRecord, buttonProductSetting, buttonModbusTest, button_smartTest, buttonautoTest
                , Btn_HistoryBattery, button_HistoryData, button55, button_AFCI, BtnEventlog };
            for (var i = 0; i < btns.Length; i++)
            {
                btns[i].BackgroundImage = null;
                btns[i].TextAlign = ContentAlignment.MiddleCenter;
            }
        }


        /// <summary>
        /// 枚举所有控件
        /// </summary>
        /// <param name="container"></param>
        private void EnumControls(System.Windows.Forms.Control container)
        {
            //遍历控件
            foreach (System.Windows.Forms.Control c in container.Controls)
            {
                // BaseUI and UserControl instances are skipped together with their whole subtree,
                // because continue also bypasses the recursive call at the end of the loop.
                if (c is Renrano.Shinebus.UI.BaseUI || c is System.Windows.Forms.UserControl) { System.Diagnostics.Debug.WriteLine("出现了Usercontrols"); continue; }

                // GroupBox is tested first. Its children are still visited later through the
                // recursion.
                if (c is System.Windows.Forms.GroupBox)
                {
                    c.ForeColor = Color.DodgerBlue;
                    c.BackColor = cgroupbox2;
                    c.Font = new Font("微软雅黑", 9f, FontStyle.Bold);
                    System.Windows.Forms.GroupBox gp = c as System.Windows.Forms.GroupBox;
                    gp.FlatStyle = FlatStyle.Flat;
                }
                else if (c is FlowLayoutPanel)
                {
                    // FlowLayoutPanel derives from Panel, so it must be tested before the Panel
                    // branch or it would get panel colours.
                    c.BackColor = cgroupbox2;
                    c.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Bold);
                    c.ForeColor = Color.DodgerBlue;
                }
                else if (c is System.Windows.Forms.Panel)
                {
                    // A panel directly inside a GroupBox becomes transparent so the group box
                    // colour shows through. The continue also skips the CustomUILabel check and
                    // the recursion, so that panel's children are not restyled.
                    if (c.Parent is GroupBox) { c.BackColor = Color.Transparent; c.ForeColor = ctext2; c.Font = new Font("微软雅黑", 9f); continue; }
                    c.ForeColor = Color.DodgerBlue;
                    c.BackColor = cgroupbox2;

                    if (c.Name != "panel88" || c.Name != "panel_SetAddr")
                    {
                        c.BackColor = cpanel2;
                        c.ForeColor = ctext2;
                        c.Font = new Font("微软雅黑", 9f);
                    }

                    // TableLayoutPanel derives from Panel, so tableLayoutPanel22 reaches this
                    // branch and is given a white background after the palette colours.
                    if (c.Name == "tableLayoutPanel22")
                    {
                        c.BackColor = Color.White;
                    }



                }
                else if (c is System.Windows.Forms.DataVisualization.Charting.Chart)
                {
                    System.Windows.Forms.DataVisualization.Charting.Chart ch = c as System.Windows.Forms.DataVisualization.Charting.Chart;
                    // Assumes each chart has at least one chart area. Indexing an empty ChartAreas
                    // collection throws.
                    ch.ChartAreas[0].BackColor = System.Drawing.Color.Transparent;

                    ch.ChartAreas[0].AxisX.LabelStyle.ForeColor = ctext2;
                    ch.ChartAreas[0].AxisY.LabelStyle.ForeColor = ctext2;

                    //X轴坐标轴颜色
                    ch.ChartAreas[0].AxisX.LineColor = ctext2;
                    //Y轴坐标轴颜色
                    ch.ChartAreas[0].AxisY.LineColor = ctext2;
                    //设置X坐标轴虚线
                    ch.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                    //设置Y坐标轴虚线
                    ch.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                    //设置X坐标轴虚线颜色
                    ch.ChartAreas[0].AxisX.MajorGrid.LineColor = ctext2;
                    //设置Y坐标轴虚线颜色
                    ch.ChartAreas[0].AxisY.MajorGrid.LineColor = ctext2;

                    // Titles are optional, so only the first title is styled and only when one
                    // exists.
                    if (ch.Titles.Count > 0)
                    {
                        ch.Titles[0].BackColor = System.Drawing.Color.Transparent;
                        ch.Titles[0].ForeColor = ctext2;
                    }
                }
                else if (c is System.Windows.Forms.Button)
                {
                    System.Windows.Forms.Button bt = c as System.Windows.Forms.Button;
                    bt.FlatStyle = FlatStyle.Flat;
                    bt.ForeColor = ctext2;
                    bt.BackColor = Color.DodgerBlue;
                    bt.FlatAppearance.BorderSize = 0;
                    // c.Parent is the container being walked. Buttons placed directly in panel3
                    // get the system control colour; all other buttons keep DodgerBlue.
                    if (c.Parent.Name != "panel3")
                    {
                        bt.BackColor = Color.DodgerBlue;
                    }
                    else
                    {
                        bt.BackColor = SystemColors.Control;
                    }
                }
                else if (c is System.Windows.Forms.TextBox)
                {
                    System.Windows.Forms.TextBox tb = c as System.Windows.Forms.TextBox;



                    // Text boxes take the panel colour so they blend into the surrounding panel.
                    c.BackColor = cpanel2;
                    c.ForeColor = ctext2;

                }
                else if (c is System.Windows.Forms.ComboBox)
                {
                    System.Windows.Forms.ComboBox cb = c as System.Windows.Forms.ComboBox;
                }
                else if (c is System.Windows.Forms.Label)
                {
                    System.Windows.Forms.Label lb = c as System.Windows.Forms.Label;

                    // label67 keeps its designer colours and font. Its subtree and the
                    // CustomUILabel check are skipped as well.
                    if (lb.Name == "label67")
                    {
                        continue;
                    }
                    lb.BackColor = Color.Transparent;
                    lb.ForeColor = ctext2;
                    c.Font = new Font("微软雅黑", 9f);

                }
                else if (c is System.Windows.Forms.DataGridView)
                {
                    System.Windows.Forms.DataGridView dv = c as DataGridView;
                    // dgv_SequenceRunState is left out so its own colours are kept; every other
                    // grid gets palette rows, alternating rows and headers.
                    if (dv.Name!="dgv_SequenceRunState")
                    {
                        dv.BackgroundColor = cpanel2;
                        dv.RowsDefaultCellStyle.BackColor = cpanel2;
                        dv.AlternatingRowsDefaultCellStyle.BackColor = cfunc2;
                        dv.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
                        dv.ColumnHeadersDefaultCellStyle.BackColor = cpanel2;
                        dv.ColumnHeadersDefaultCellStyle.ForeColor = ctext2;
                        dv.ColumnHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                        dv.ColumnHeadersDefaultCellStyle.SelectionBackColor = cpanel2;

                        dv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

                        dv.RowHeadersDefaultCellStyle.BackColor = cpanel2;
                        dv.RowHeadersDefaultCellStyle.ForeColor = ctext2;
                        dv.RowHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                        dv.RowHeadersDefaultCellStyle.SelectionBackColor = cpanel2;
                        dv.GridColor = cfunc2;


                        c.BackColor = cpanel2;
                        c.ForeColor = ctext2;
                    }





                }



                // This check sits outside the type chain, so it runs after any branch above and
                // its red-on-transparent colours win.
                if (c is ShineBus.UI.CustomUILabel)
                {
                    var temp = c as ShineBus.UI.CustomUILabel;
                    temp.BackColor = Color.Transparent;
                    temp.ForeColor = Color.Red;
                }

                // The container holds at least c at this point, so every control that reaches this
                // line is recursed into, giving a depth-first walk of the whole tree.
                if (container.Controls.Count > 0)
                {
                    EnumControls(c);
                }
            }
        }

        /// <summary>
        /// 遍历窗口中主要显示控件
        /// </summary>
        /// <param name="ctitle">标题栏颜色及窗口背景</param>
        /// <param name="cpanel">面板栏颜色及标签颜色</param>
        /// <param name="ctext">标题栏颜色与面板栏的文字和控件颜色</param>
        public void ForeachFormControls(Color ctitle, Color cpanel, Color ctext, Color cgroupbox, Color cfunc)
        {
            this.BackColor = ctitle1;

            // Unlike EnumControls, this walk only goes three levels deep: top-level controls, the
            // children of top-level panels, and the children of those children when they are
            // panels. It uses the colours passed in instead of the *2 fields.
            foreach (Control con in this.Controls)
            {
                //判断控件是否是Label控件
                if (con is Label)
                {
                    // Top-level labels are drawn on the title colour in 9pt 微软雅黑.
                    con.ForeColor = ctext;
                    con.BackColor = ctitle;
                    con.Font = new Font("微软雅黑", 9f);

                    con.ForeColor = Color.White;
                }
                else if (con is Panel)
                {
                    // A top-level panel and its panel-type children take the panel colours and
                    // font.
                    con.BackColor = cpanel;
                    con.ForeColor = ctext;
                    con.Font = new Font("微软雅黑", 9f);

                    foreach (Control c1 in con.Controls)
                    {
                        if (c1 is Panel || c1 is TableLayoutPanel)
                        {
                            c1.BackColor = cpanel;
                            c1.ForeColor = ctext;
                            c1.Font = new Font("微软雅黑", 9f);


                            if (c1 is Panel)
                            {

                                c1.BackColor = cpanel;
                                c1.ForeColor = ctext;
                                // Every grandchild first gets the panel colours. Buttons and text
                                // boxes are then handled in the type checks that follow.
                                foreach (Control c2 in c1.Controls)
                                {
                                    c2.BackColor = cpanel;
                                    c2.ForeColor = ctext;

                                    if (c2 is TextBox)
                                    {
                                        System.Windows.Forms.TextBox tb = c2 as System.Windows.Forms.TextBox;
                                        c2.BackColor = cpanel;
                                        c2.ForeColor = ctext;
                                    }
                                    else if (c2 is Button)
                                    {
                                        // MainForm.ctext names the class's static member, not the
                                        // ctext parameter that hides it, so these buttons use the
                                        // form's stored text colour instead of the argument.
                                        System.Windows.Forms.Button bt = c2 as System.Windows.Forms.Button;
                                        bt.FlatStyle = FlatStyle.Flat;
                                        bt.ForeColor = MainForm.ctext;
                                        bt.BackColor = Color.DodgerBlue;
                                        bt.FlatAppearance.BorderSize = 0;
                                    }
                                }
                            }
                            else if (c1 is GroupBox)
                            {
                                c1.BackColor = cgroupbox;
                                c1.ForeColor = ctext;
                                c1.Font = new Font("微软雅黑", 9f, FontStyle.Bold);
                                System.Windows.Forms.GroupBox gp = c1 as System.Windows.Forms.GroupBox;


                                gp.FlatStyle = FlatStyle.Flat;
                                gp.Paint += new PaintEventHandler(groupBox_Paint);



                                foreach (Control c2 in c1.Controls)
                                {
                                    c2.ForeColor = ctext;
                                    c2.Font = new Font("微软雅黑", 9f);
                                    if (c2 is Button)
                                    {
                                        System.Windows.Forms.Button bt = c2 as System.Windows.Forms.Button;
                                        bt.FlatStyle = FlatStyle.Flat;
                                        bt.ForeColor = MainForm.ctext;
                                        bt.BackColor = Color.DodgerBlue;
                                        bt.FlatAppearance.BorderSize = 0;
                                    }
                                    else if (c2 is TextBox)
                                    {
                                        System.Windows.Forms.TextBox tb = c2 as System.Windows.Forms.TextBox;
                                        c2.BackColor = cpanel;
                                        c2.ForeColor = ctext;
                                    }
                                }
                            }
                            else if (c1 is System.Windows.Forms.DataVisualization.Charting.Chart)
                            {
                                System.Windows.Forms.DataVisualization.Charting.Chart ch = c1 as System.Windows.Forms.DataVisualization.Charting.Chart;
                                ch.ChartAreas[0].BackColor = System.Drawing.Color.Transparent;


                                ch.ChartAreas[0].AxisX.LabelStyle.ForeColor = ctext;
                                ch.ChartAreas[0].AxisY.LabelStyle.ForeColor = ctext;

                                //X轴坐标轴颜色
                                ch.ChartAreas[0].AxisX.LineColor = ctext;
                                //Y轴坐标轴颜色
                                ch.ChartAreas[0].AxisY.LineColor = ctext;
                                //设置X坐标轴虚线
                                ch.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                                //设置Y坐标轴虚线
                                ch.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                                //设置X坐标轴虚线颜色
                                ch.ChartAreas[0].AxisX.MajorGrid.LineColor = ctext;
                                //设置Y坐标轴虚线颜色
                                ch.ChartAreas[0].AxisY.MajorGrid.LineColor = ctext;

                                if (ch.Titles.Count > 0)
                                {
                                    ch.Titles[0].BackColor = System.Drawing.Color.Transparent;
                                    ch.Titles[0].ForeColor = ctext;
                                }
                            }

                            else if (c1 is System.Windows.Forms.Button)
                            {
                                System.Windows.Forms.Button bt = c1 as System.Windows.Forms.Button;
                                bt.FlatStyle = FlatStyle.Flat;
                                bt.ForeColor = MainForm.ctext;

                                bt.BackColor = Color.DodgerBlue;
                                bt.FlatAppearance.BorderSize = 0;
                            }
                            else if (c1 is System.Windows.Forms.TextBox)
                            {
                                System.Windows.Forms.TextBox tb = c1 as System.Windows.Forms.TextBox;



                                c1.BackColor = cpanel;
                                c1.ForeColor = ctext;

                            }

                            else if (c1 is System.Windows.Forms.ComboBox)
                            {
                                System.Windows.Forms.ComboBox cb = c1 as System.Windows.Forms.ComboBox;
                                cb.FlatStyle = FlatStyle.Flat;
                            }
                            else if (c1 is System.Windows.Forms.Label)
                            {
                                System.Windows.Forms.Label lb = c1 as System.Windows.Forms.Label;
                                lb.BackColor = Color.Transparent;
                            }
                            else if (c1 is System.Windows.Forms.DataGridView)
                            {
                                System.Windows.Forms.DataGridView dv = c1 as System.Windows.Forms.DataGridView;
                                dv.BackgroundColor = cpanel;
                                dv.RowsDefaultCellStyle.BackColor = cpanel;
                                dv.AlternatingRowsDefaultCellStyle.BackColor = cfunc;
                                dv.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
                                dv.ColumnHeadersDefaultCellStyle.BackColor = cpanel;
                                dv.ColumnHeadersDefaultCellStyle.ForeColor = ctext;
                                dv.ColumnHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                                dv.ColumnHeadersDefaultCellStyle.SelectionBackColor = cpanel;
                                dv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

                                dv.RowHeadersDefaultCellStyle.BackColor = cpanel;
                                dv.RowHeadersDefaultCellStyle.ForeColor = ctext;
                                dv.RowHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                                dv.RowHeadersDefaultCellStyle.SelectionBackColor = cpanel;
                                dv.GridColor = cfunc;
                                c1.BackColor = cpanel;
                                c1.ForeColor = ctext;
                            }
                        }
                    }
                }


                else if (con is Button)
                {
                    // Top-level buttons are only made flat and borderless; their colours are left
                    // as they are.
                    System.Windows.Forms.Button bt = con as System.Windows.Forms.Button;
                    bt.FlatStyle = FlatStyle.Flat;
                    bt.FlatAppearance.BorderSize = 0;
                }



            }

            // Uses the same checked/unchecked colour rule as loadStyle.
            checkBox63.BackColor = checkBox63.Checked
                ? System.Drawing.Color.Cyan
                : System.Drawing.Color.Gray;
            checkBox64.BackColor = checkBox64.Checked
                ? System.Drawing.Color.Yellow
                : System.Drawing.Color.Gray;
            checkBox65.BackColor = checkBox65.Checked
                ? System.Drawing.Color.Cyan
                : System.Drawing.Color.Gray;
            checkBox66.BackColor = checkBox66.Checked
                ? System.Drawing.Color.Orange
                : System.Drawing.Color.Gray;
            checkBox67.BackColor = checkBox67.Checked
                ? System.Drawing.Color.Aquamarine
                : System.Drawing.Color.Gray;
            checkBox68.BackColor = checkBox68.Checked
                ? System.Drawing.Color.PaleVioletRed
                : System.Drawing.Color.Gray;
            this.button46.Image = global::Renrano.Shinebus.Properties.Resources.skin_change;
            this.button43.Image = global::Renrano.Shinebus.Properties.Resources.min_blue_;
            this.button44.Image = global::Renrano.Shinebus.Properties.Resources.max_blue;
            this.button45.Image = global::Renrano.Shinebus.Properties.Resources.close_blue;

            // Set after the walk, so the menu strip and panel3 end up with the function colour
            // whatever the walk gave panel3.
            menuStrip1.BackColor = cfunc;
            panel3.BackColor = cfunc;

            // Applied last so dataGridView1 keeps its fixed style.
            dataGridVeiw_Style();

        }

        //datagridviw样式
        private void dataGridVeiw_Style()
        {
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle =
            new System.Windows.Forms.DataGridViewCellStyle();

            // This style object becomes the column header style below, so the light blue
            // background, navy text and centring apply to the headers of dataGridView1.
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle =
            new System.Windows.Forms.DataGridViewCellStyle();

            //DataGridView팯꺠いЯ
            dataGridView1.AllowUserToAddRows = false;
            //DataGridView팯꺠いЯ
            dataGridView1.AllowUserToDeleteRows = false;
            //DataGridView瞷(の疆瞷)竚家ВЪ猭絛σ
            dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;

            //惦竟Ник婴σ
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            //惦竟Ник矪Х
            defaultCellStyle.BackColor = System.Drawing.Color.FromArgb(211, 223, 240);
            //惦竟Ник猭絛响ザ
            defaultCellStyle.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            //惦竟ник蔼
            defaultCellStyle.ForeColor = System.Drawing.Color.Navy;
            //惦竟Ник氮方场(浪篶ユ矪Х)
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            //惦竟ник氮方场(浪篶ユ蔼)
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            // Replaces the whole header style object, dropping any header colours EnumControls set
            // on this grid. The property assignments after it turn off header visual styles so
            // these colours actually show, make the grid read-only with no add or delete, hide row
            // headers, and set the row template height to 23.
            dataGridView1.ColumnHeadersDefaultCellStyle = defaultCellStyle;
            //椎DataGridView篔どΘ}瞷Ы┦篔どぃ篔
            dataGridView1.ColumnHeadersHeightSizeMode =
             DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            //DataGridView缁硂粇ㄑノ窑
            dataGridView1.EnableHeadersVisualStyles = false;
            //DataGridView络絬В竷瞶
            dataGridView1.GridColor = SystemColors.GradientInactiveCaption;
            //DataGridView絬В程订Bool
            dataGridView1.ReadOnly = true;
            //DataGridViewい靡
            dataGridView1.RowHeadersVisible = false; //질}各

            //络絬把计錣
            dataGridView1.RowTemplate.Height = 23;
            //絬Я礚蹿— 程
            dataGridView1.RowTemplate.ReadOnly = true;

        }

        //绘制groupBox边框及透明显示
        public static void groupBox_Paint(object sender, PaintEventArgs e)
        {
            // Static so any GroupBox can subscribe to its Paint event. The cast throws if the
            // handler is attached to anything else.
            GroupBox gb = (GroupBox)sender;



            // Fills the whole surface with the box's own back colour, wiping what was drawn before
            // the handler ran, so only the caption drawn next stays visible.
            e.Graphics.Clear(gb.BackColor);



            // The caption is drawn at offset (5, 1) in LightSteelBlue, using the box's font.
            e.Graphics.DrawString(gb.Text, gb.Font, System.Drawing.Brushes.LightSteelBlue, 5, 1);

            SizeF sz = e.Graphics.MeasureString(gb.Text, gb.Font);



        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Turns on user painting and double buffering, then repaints the whole form on each
            // resize to cut down on flicker while it is redrawn.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.Refresh();
        }

        /// <summary>
        /// Minimise button on the custom title bar.
        /// </summary>
        private void button43_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void button44_Click(object sender, EventArgs e)
        {
            // FormMaxflag records whether this button last maximised the window; each click flips
            // between maximised and normal.
            if (!FormMaxflag)
            {
                // The maximum size is capped to the primary screen's working area, which excludes
                // the taskbar, so the borderless window does not cover it when maximised.
                this.MaximumSize = new Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
                this.WindowState = FormWindowState.Maximized;
                this.FormBorderStyle = FormBorderStyle.None;
                FormMaxflag = true;
            }
            else
            {
                // The border stays None in both states, so the custom title bar remains the only
                // window chrome.
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Normal;
                FormMaxflag = false;
            }
        }

        private void button45_Click(object sender, EventArgs e)
        {
            // serialPort1 is closed only if it is open, before the process ends.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            // Ends the whole process with exit code 0.
            Environment.Exit(0);
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// Each of these pairs works as a two-way switch: changing one box sets its partner to the
        /// opposite state. For example, checking checkBox24 sets checkBox25 to false, which runs
        /// checkBox25's handler and sets checkBox24 to true. Since it is already true, no further
        /// CheckedChanged fires and the bounce stops.
        /// </summary>
        private void checkBox24_CheckedChanged(object sender, EventArgs e)
        {
            checkBox25.Checked = !checkBox24.Checked;
        }
        private void checkBox25_CheckedChanged(object sender, EventArgs e)
        {
            checkBox24.Checked = !checkBox25.Checked;
        }
        private void checkBox26_CheckedChanged(object sender, EventArgs e)
        {
            checkBox27.Checked = !checkBox26.Checked;
        }
        private void checkBox27_CheckedChanged(object sender, EventArgs e)
        {
            checkBox26.Checked = !checkBox27.Checked;
        }
        private void checkBox28_CheckedChanged(object sender, EventArgs e)
        {
            checkBox29.Checked = !checkBox28.Checked;
        }
        private void checkBox29_CheckedChanged(object sender, EventArgs e)
        {
            checkBox28.Checked = !checkBox29.Checked;
        }
        private void checkBox30_CheckedChanged(object sender, EventArgs e)
        {
            checkBox31.Checked = !checkBox30.Checked;
        }
        private void checkBox31_CheckedChanged(object sender, EventArgs e)
        {
            checkBox30.Checked = !checkBox31.Checked;
        }
        /// <summary>
        /// The pairs 32/33 through 52/53 follow the same rule: each box forces its partner to the
        /// opposite value.
        /// </summary>
        private void checkBox32_CheckedChanged(object sender, EventArgs e)
        {
            checkBox33.Checked = !checkBox32.Checked;
        }
        private void checkBox33_CheckedChanged(object sender, EventArgs e)
        {
            checkBox32.Checked = !checkBox33.Checked;
        }
        private void checkBox34_CheckedChanged(object sender, EventArgs e)
        {
            checkBox35.Checked = !checkBox34.Checked;
        }
        private void checkBox35_CheckedChanged(object sender, EventArgs e)
        {
            checkBox34.Checked = !checkBox35.Checked;
        }
        private void checkBox36_CheckedChanged(object sender, EventArgs e)
        {
            checkBox37.Checked = !checkBox36.Checked;
        }
        private void checkBox37_CheckedChanged(object sender, EventArgs e)
        {
            checkBox36.Checked = !checkBox37.Checked;
        }
        private void checkBox38_CheckedChanged(object sender, EventArgs e)
        {
            checkBox39.Checked = !checkBox38.Checked;
        }
        private void checkBox39_CheckedChanged(object sender, EventArgs e)
        {
            checkBox38.Checked = !checkBox39.Checked;
        }
        private void checkBox40_CheckedChanged(object sender, EventArgs e)
        {
            checkBox41.Checked = !checkBox40.Checked;
        }
        private void checkBox41_CheckedChanged(object sender, EventArgs e)
        {
            checkBox40.Checked = !checkBox41.Checked;
        }
        private void checkBox42_CheckedChanged(object sender, EventArgs e)
        {
            checkBox43.Checked = !checkBox42.Checked;
        }
        private void checkBox43_CheckedChanged(object sender, EventArgs e)
        {
            checkBox42.Checked = !checkBox43.Checked;
        }
        private void checkBox44_CheckedChanged(object sender, EventArgs e)
        {
            checkBox45.Checked = !checkBox44.Checked;
        }
        private void checkBox45_CheckedChanged(object sender, EventArgs e)
        {
            checkBox44.Checked = !checkBox45.Checked;
        }
        private void checkBox46_CheckedChanged(object sender, EventArgs e)
        {
            checkBox47.Checked = !checkBox46.Checked;
        }
        private void checkBox47_CheckedChanged(object sender, EventArgs e)
        {
            checkBox46.Checked = !checkBox47.Checked;
        }
        private void checkBox48_CheckedChanged(object sender, EventArgs e)
        {
            checkBox49.Checked = !checkBox48.Checked;
        }
        private void checkBox49_CheckedChanged(object sender, EventArgs e)
        {
            checkBox48.Checked = !checkBox49.Checked;
        }
        private void checkBox50_CheckedChanged(object sender, EventArgs e)
        {
            checkBox51.Checked = !checkBox50.Checked;
        }
        private void checkBox51_CheckedChanged(object sender, EventArgs e)
        {
            checkBox50.Checked = !checkBox51.Checked;
        }
        private void checkBox52_CheckedChanged(object sender, EventArgs e)
        {
            checkBox53.Checked = !checkBox52.Checked;
        }
        private void checkBox53_CheckedChanged(object sender, EventArgs e)
        {
            checkBox52.Checked = !checkBox53.Checked;
        }
        /// <summary>
        /// checkBox84 and checkBox85 form one more exclusive pair with the same single-bounce
        /// behaviour.
        /// </summary>
        private void checkBox85_CheckedChanged(object sender, EventArgs e)
        {
            checkBox84.Checked = !checkBox85.Checked;
        }
        private void checkBox84_CheckedChanged(object sender, EventArgs e)
        {
            checkBox85.Checked = !checkBox84.Checked;
        }
        #endregion
    }
}
