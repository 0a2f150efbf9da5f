/*
 * Switches the main window to the inverter model chosen in the device menu, then rebuilds the
 * model-specific module panel on the right. SwitchDevice maps several menu entries onto a shared
 * base layout ("TL-X", "SPH3~6K", "MAX") and keeps the exact choice in
 * CommonHelper.DeviceNowSecondName, so later code can still tell variants apart. It writes
 * CommonHelper.DeviceNow and DeviceName, hides or shows panels, resizes table rows, and asks
 * ShinebusHelperMainUI to refresh the left menu. The right-panel rebuild runs on every call, even
 * when the argument is empty, and reads DeviceStripMenuItem.Text as set earlier in the same call.
 * The two click handlers export grid contents.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;

using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Channels;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// 切换设备
        /// </summary>
        /// <param name="tsb"></param>
        private void SwitchDevice(String tsb)
        {
            // Cleared on every switch; it is set back to true further down only when the chosen
            // device is "WIS".
            isOpenWis = false;
            // Cancels any pending device-information read before the layout changes under it; the
            // null-conditional skips this when no read has been started.
            ctsReadDeviceInformation?.Cancel();
            // An empty or null name skips all device-specific layout and goes straight to the
            // right-panel rebuild at the end.
            if (!string.IsNullOrEmpty(tsb))
            {
                // All four multi-select combo controls start hidden; only the "SPH3~6K" branch
                // hides them again later, so no branch here turns them back on.
                uC_MultiCbbProductSetting.Visible = false;
                uC_MultiCbbModbusSend.Visible = false;
                uC_MultiCbbTimeSetting.Visible = false;
                uC_MultiCbb_SPHdebug.Visible = false;
                isOpenMultiStr = "False";
                // Collects (display text, control name) pairs so the chosen display text can be
                // turned into the item's Name for the Find call below.
                var tsText = new List<(string, string)>();

                for (int i = 0; i < DeviceStripMenuItem.DropDownItems.Count; i++)
                {
                    var item = DeviceStripMenuItem.DropDownItems[i];
                    // The `as string` cast is a no-op on a property that is already a string.
                    var tsmText = item.Text as string;
                    tsText.Add((tsmText, item.Name));
                }

                pictureBox13.Visible = false;

                // Relies on tsb matching an item's Text exactly; with no match FirstOrDefault
                // returns a default tuple whose Item2 is null.
                var tsmName = tsText.FirstOrDefault(o => o.Item1 == tsb);
                // Find with searchAllChildren false looks only at direct drop-down items, and [0]
                // takes the first one that has that Name.
                var tsmItem = DeviceStripMenuItem.DropDownItems.Find(tsmName.Item2, false)[0] as ToolStripMenuItem;
                // The menu header shows the item's Tag, not its Text; the right-panel block at the
                // end compares this Tag text against CommonHelper.CurrentDeviceName values.
                DeviceStripMenuItem.Text = tsmItem.Tag.ToString();
                // Setting the first row to absolute height 0 collapses it on every switch.
                tableLayoutPanel29.RowStyles[0].SizeType = SizeType.Absolute;
                tableLayoutPanel29.RowStyles[0].Height = 0f;
                //记录这次的设备名称是否含有三级菜单，如果含有，那么就赋值单机菜单 ，如果有三级以上菜单，那么比较的赋值为0，

                CommonHelper.DeviceNowSecondName = string.Empty;

                // Stored before any remapping, so it keeps the exact menu text even after tsb is
                // rewritten below.
                CurrentSelectedSecondDeviceName = tsb;
                // The split-phase entry gets its own grid-info control in panel1 but otherwise
                // uses the "TL-X" layout, with DeviceNowSecondName keeping the real name.
                if (tsb == "JP/US裂相机型")
                {
                    // Clearing first keeps panel1 to a single child whichever branch runs.
                    panel1.Controls.Clear();

                    // Created once and reused on later switches, so its ToReadData delegate is
                    // assigned only once.
                    if (_UC_JPTLXACGridInfo == null)
                    {

                        _UC_JPTLXACGridInfo = new UC_JPTLXACGridInfo();
                        //主界面操作下发内容界面
                        _UC_JPTLXACGridInfo.ToReadData = getDeviceDataAsync;

                    }
                    // Re-added after the Clear above, because Clear only detaches the control and
                    // the cached instance stays alive.
                    panel1.Controls.Add(_UC_JPTLXACGridInfo);
                  
                    _UC_JPTLXACGridInfo.Dock = DockStyle.Fill;

                    //单独获取三级设备名称
                    CommonHelper.DeviceNowSecondName = tsb;
                    // From here on tsb selects the base layout: "TL-X".
                    tsb = "TL-X";
                }
                else
                {
                    // Every other device shows the standard AC output-grid table in panel1.
                    panel1.Controls.Clear();
                    panel1.Controls.Add(tableLayoutPanel_AC_Outgrid);
                    tableLayoutPanel_AC_Outgrid.Dock = DockStyle.Fill;

                }
                // The 12–30K PV control is created and docked once, then only shown, hidden or
                // cleared on later switches.
                if(spH12_30KPVInfo == null)
                {
					spH12_30KPVInfo = new UC_SPH12_30K_PVInfo(){Dock = DockStyle.Fill };
					panel_sph_pv3.Controls.Add(spH12_30KPVInfo);
				}

				// "SPH12~30K" uses the "SPH3~6K" layout plus the extra PV control, and the real
				// name goes into DeviceNowSecondName.
				if (tsb == "SPH12~30K")
                {
                    spH12_30KPVInfo.Visible = true;
                    // Clear runs before it is shown, so values from the last device do not appear.
                    spH12_30KPVInfo.Clear();
                    tsb = "SPH3~6K";
                    CommonHelper.DeviceNowSecondName = "SPH12~30K";
                }
                else
                {
                    spH12_30KPVInfo.Visible = false;
                }
                // Snapshot of the first-level name used for DeviceNow; it is captured after the
                // SPH remap and before the WIT rename below.
                var deviceName = tsb;//设备一级菜单

                #region 显示直流调整

                // The English label "WIT series" is turned into the Chinese key the rest of this
                // method and the config expect; deviceName changes too, so DeviceNow gets the
                // Chinese key.
                if (tsb == "WIT series")
                {
                    deviceName = "WIT系列";
                    tsb = "WIT系列";
                    CommonHelper.DeviceNowSecondName = tsb;
                }
				// The generator-port panel is shown only for this variant; the WIT-XHU branch of
				// the right-panel rebuild shows it again as well.
				if (tsb == "WIT-XHU/HU")
				{
                    panel_WITGenPort.Visible = true;
				}
                else
                {
					panel_WITGenPort.Visible = false;
				}
				// DeviceNow holds the first-level name here; the WIS/WIT block below overwrites it
				// with "MAX", but the confirm dialog and config write run before that.
				CommonHelper.DeviceNow = deviceName;
                CommonHelper.DeviceName = CommonHelper.DeviceNow;
                #endregion
                #region 差码修正

                // Created once; the SendStringEEpromExp handler is attached inside this block, so
                // repeated switches never stack duplicate handlers.
                if (_UCCodeDifferent == null)
                {
                    _UCCodeDifferent = new UC_CodeDifferent()
                    {
                        Dock = DockStyle.Fill
                    };
                    panel_DiffCode.Controls.Add(_UCCodeDifferent);
                    //此处非常重要，下面的区域是差码修正的检验区域，这块版块是属于mainform，再往下写的话，何方区域将会受到各种干扰，


                    _UCCodeDifferent.SendStringEEpromExp = _UCCodeDifferent.SendStringEEpromExp + (async (o, i, token) =>
                    {
                        // o is the chosen file path; a missing path only shows a message and sends
                        // nothing.
                        if (File.Exists(o))
                        {
                            textBox4.Text = o;
                            // The path is copied to textBox4 and to cn.filename before the request
                            // is built, so sendMessageUpdate can find the file.
                            cn.filename = textBox4.Text;
                            string updateRequest = string.Empty;
                            // The request starts with the device address as two lowercase hex
                            // digits, then a fixed hex suffix that depends on the file type; for
                            // example address "1" with eeprom gives "0106001f0020".
                            if (i == typeFile.eeprom)
                                updateRequest = string.Format(Convert.ToInt32(CommonHelper.Address).ToString("x2") + "06001f0020");
                            else
                                updateRequest = string.Format(Convert.ToInt32(CommonHelper.Address).ToString("x2") + "06001f0021");
                            // The hex string becomes bytes, crcHL returns the high and low CRC
                            // parts as strings, and both are appended to the hex text to form the
                            // full frame.
                            byte[] updateRequestBytes = CRCHelper.strToHexByte(updateRequest);
                            string[] HLbin = crcHL(updateRequestBytes);
                            string answer1bin = updateRequest + HLbin[0] + HLbin[1];
                            // The frame is passed through shared static state: SendUpdateString
                            // holds it and SendDiff marks it as a diff-code send for
                            // sendMessageUpdate.
                            CommonHelper.SendUpdateString = answer1bin;
                            CommonHelper.SendDiff = true;
                            await sendMessageUpdate(token);
                        }
                        else
                        {
                            HelperWin.ShowMessage("文件路径不存在");
                        }
                    });
                }

                // Every name containing "MAX" ("MAX", "MAX-1500V") shows the diff-code panel and
                // opens its rows to 50 and 140; names remapped to "MAX" later in the method do
                // not, because this test runs first.
                if (tsb.Contains("MAX"))
                {
                    checkBox_VisibleDiffcode.Checked = true;
                    _UCCodeDifferent.Visible = true;

                    tableLayoutPanel14.RowStyles[1].Height = 50;
                    tableLayoutPanel14.RowStyles[2].Height = 140;
                }
                else
                {
                    _UCCodeDifferent.Visible = false;
                    tableLayoutPanel14.RowStyles[1].Height = 0;
                    tableLayoutPanel14.RowStyles[2].Height = 0;
                }
                #endregion
                // The confirmation and config write happen only once the form has finished its
                // first setup, as isInitial indicates.
                if (isInitial)
                {
                    // The dialog shows the exact variant name when one was recorded, otherwise the
                    // first-level name.
                    string tsname = tsb;
                    if (!string.IsNullOrEmpty(CommonHelper.DeviceNowSecondName))
                    {
                        tsname = CommonHelper.DeviceNowSecondName;
                    }
                    DialogResult dialog = FrmMessageBox.GetMessageBoxSure(PubLangSer.Lang("Renrano_5298") + "(" + tsname + ")," + PubLangSer.Lang("Renrano_5297") + ":" + tsname + " ", PubLangSer.Lang("GroPldMsg_434"), PubLangSer.Lang("GroPldMsg_98")).ShowDialog();
                    // The device name is saved only when the user confirms and currentClass is
                    // set; the config event below fires either way.
                    if (dialog == DialogResult.OK && currentClass != null)
                    {
                        if (!string.IsNullOrEmpty(CommonHelper.DeviceNowSecondName))
                        {
                            ConfigFileModify.UpdateAConfig("DeviceName", CommonHelper.DeviceNowSecondName);
                        }
                        else
                        {
                            ConfigFileModify.UpdateAConfig("DeviceName", CommonHelper.DeviceNow);
                        }
                    }
                    // comboBox2.Text must parse as an integer, because Convert.ToInt32 throws on
                    // non-numeric text; the tuple carries the port name, that number and
                    // DeviceNow.
                    Tuple<string, int, string> configCommunication = new Tuple<string, int, string>(cbPortName.Text, Convert.ToInt32(comboBox2.Text), CommonHelper.DeviceNow);
                    //事件，为了以后新增的设备如果设置了PV数量，可在配置改变的情况下，立即去触发
                    CommonHelper.OnAfterChangeConfig?.Invoke(configCommunication);

                }
                // Only "MAX-1500V" opens row 4 of tableLayoutPanel9 to 250; every other device
                // keeps it at 2 pixels, so it is almost hidden.
                if (tsb != "MAX-1500V")
                {
                    tableLayoutPanel9.RowStyles[4].SizeType = SizeType.Absolute;
                    tableLayoutPanel9.RowStyles[4].Height = 2;
                }
                else
                {
                    tableLayoutPanel9.RowStyles[4].SizeType = SizeType.Absolute;
                    tableLayoutPanel9.RowStyles[4].Height = 250;
                }

                // groupBox36 is tested against names from before the WIS/WIT remap just below, so
                // WIT and WIS still match here.
                if (tsb == "WIT系列" ||//打包后修改，切换左侧菜单
                    tsb == "WIS" ||
                    tsb == "MAX-1500V" ||
                    tsb == "MAX")
                {
                    groupBox36.Visible = true;
                }
                else groupBox36.Visible = false;

                // Stays empty unless a WIT variant is chosen; the "MAX" case reads it to pick the
                // WIT-XHU left menu.
                var isWITXHU = string.Empty;

                #region WIS和WIT 项目特殊处理，界面与MAX静态展示的时候相同
                // WIS and both WIT names use the MAX left-panel layout; row 1 of tableLayoutPanel9
                // opens to 300 only for the WIT names.
                if (tsb == "WIT系列" || tsb == "WIS" ||
                    tsb == "WIT-XHU/HU")
                {
                    if (tsb == "WIS") isOpenWis = true;
                    if (tsb == "WIT系列" ||
                        tsb == "WIT-XHU/HU")
                    {
                        isWITXHU = tsb;
                        tableLayoutPanel9.RowStyles[1].SizeType = SizeType.Absolute;
                        tableLayoutPanel9.RowStyles[1].Height = 300;
                    }
                    else
                    {
                        tableLayoutPanel9.RowStyles[1].SizeType = SizeType.Absolute;
                        tableLayoutPanel9.RowStyles[1].Height = 2;
                    }
                    // DeviceNow and tsb both become "MAX" so the switch below runs the MAX case,
                    // while DeviceNowSecondName and isWITXHU keep the variant.
                    CommonHelper.DeviceNow = "MAX";
                    tsb = "MAX";


                }
                #endregion
                else
                {
                    tableLayoutPanel9.RowStyles[1].SizeType = SizeType.Absolute;
                    tableLayoutPanel9.RowStyles[1].Height = 2;
                }

                // Cleared before the per-device branch; only the TL-X and TL3-X cases make
                // radioButton7 visible again.
                radioButton7.Checked = false;
                #region 左侧面板判断
                // Each case first decides which detail panel to keep open, based on whichever one
                // is visible now, so the user stays on a matching page. A name with no case here
                // changes only the layout set above.
                switch (tsb)
                {
                    case "TL-X":
                        #region TLX-页面对应处理
                        radioButton5.Visible = true;
                        radioButton6.Visible = true;
                        radioButton7.Visible = true;
                        // clearOFFGrid is called only in the TL-X and TL3-X cases.
                        clearOFFGrid();
                        initializeButton();
                        panel21.Visible = false;
                        // Any of the general panels being open resets the view to panel4, the TL-X
                        // counterpart.
                        if (panel4.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel4);
                        }
                        else if (panel18.Visible)
                        {
                            // panel18 and the dry-contact control are swapped out for panel13 in
                            // cell (0, 2), so the TL-X page replaces the SPH-style page in the
                            // same slot.
                            tableLayoutPanel28.Controls.Remove(panel18);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel13, 0, 2);

                            panel89.Visible = true;
                            panel18.Visible = false;
                            panel13.Visible = true;
                            radioButton5.Checked = true;
                        }
                        else if (panel26.Visible)
                        {
                            setPanelVisible(panel22);
                        }
                        else if (panel13.Visible)
                        {
                            // Stays on the current panel13 page and selects the TL-XH radio
                            // option.
                            radioButton5.Text = "TL-XH";
                            radioButton5.Checked = true;
                        }

                        // The label and combo follow panel9's visibility and show only while that
                        // panel is shown.
                        label666.Visible = panel9.Visible;
                        comboBox16.Visible = panel9.Visible;

                        // The split-phase variant refreshes the left menu by its own name; plain
                        // TL-X uses the base name.
                        if (!string.IsNullOrEmpty(CommonHelper.DeviceNowSecondName))
                        {
                            //换设备，换页面
                            ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNowSecondName);//刷新侧边栏
                        }
                        else
                        {
                            //换设备，换页面
                            ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, tsb);//刷新侧边栏
                        }
                        // Every case ends by calling AddCBtype after the left-menu refresh.
                        AddCBtype();
                        #endregion
                        break;
                    case "TL3-X":
                        #region TL3-X
                        clearOFFGrid();
                        initializeButton();
                        panel21.Visible = false;
                        radioButton7.Visible = true;
                        radioButton5.Visible = true;
                        // TL3-X offers radioButton5 and radioButton7 but hides radioButton6.
                        radioButton6.Visible = false;
                        if (panel4.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel4);
                        }
                        else if (panel26.Visible)
                        {
                            setPanelVisible(panel22);
                        }
                        else if (panel13.Visible)
                        {
                            radioButton5.Text = "TL3-XH";
                            radioButton5.Checked = true;
                            radioButton5.Visible = true;
                            radioButton6.Visible = false;
                        }
                        label666.Visible = panel9.Visible;
                        comboBox16.Visible = panel9.Visible;
                        ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面
                        AddCBtype();
                        #endregion
                        break;
                    case "SPH4~10K":
                        #region SPH4~10K单机
                        initializeButton();
                        radioButton5.Visible = false;
                        radioButton6.Visible = false;
                        radioButton7.Visible = false;
                        panel21.Visible = false;
                        // SPH families add panel6 to the set of panels that reset the view, and
                        // send it to panel14.
                        if (panel4.Visible || panel6.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel14);
                        }
                        else if (panel13.Visible)
                        {
                            // The opposite swap to the TL-X case: panel13 leaves cell (0, 2) and
                            // panel18 takes its place.
                            tableLayoutPanel28.Controls.Remove(panel13);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel18, 0, 2);

                            panel89.Visible = false;
                            panel18.Visible = true;
                            panel13.Visible = false;
                            panel29.Visible = true;
                            panel18.Dock = DockStyle.Fill;
                        }
                        else if (panel26.Visible)
                        {
                            setPanelVisible(panel22);
                        }
                        else if (panel18.Visible)
                        {
                            panel29.Visible = true;
                        }

                        label666.Visible = false;
                        comboBox16.Visible = false;
                        ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面

                        AddCBtype();
                        #endregion
                        break;
                    case "SPH3~6K":
                        #region SPH3~6K单机
                        radioButton5.Visible = false;
                        radioButton6.Visible = false;
                        radioButton7.Visible = false;
                        // Repeats the resets from the top of the method; these four lines re-hide
                        // the multi-select controls for "SPH3~6K", which also covers the remapped
                        // "SPH12~30K".
                        isOpenMultiStr = "False";
                        pl_ComboboxSlave.Visible = false;
                        uC_MultiCbbTimeSetting.Visible = false;
                        uC_MultiCbbProductSetting.Visible = false;
                        uC_MultiCbbModbusSend.Visible = false;
                        uC_MultiCbb_SPHdebug.Visible = false;

                        initializeButton();
                        panel21.Visible = false;
                        if (panel4.Visible || panel6.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel14);
                        }
                        else if (panel26.Visible)
                        {
                            setPanelVisible(panel22);
                        }
                        else if (panel18.Visible)
                        {
                            panel29.Visible = true;
                        }
                        label666.Visible = false;
                        comboBox16.Visible = false;
                        ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面

                        AddCBtype();
                        #endregion
                        break;
                    // Reached for "MAX" and for WIS and WIT, which were remapped to "MAX" above.
                    case "MAX":
                        #region MAX
                        initializeButton();
                        radioButton5.Visible = false;
                        radioButton6.Visible = false;
                        radioButton7.Visible = false;
                        panel21.Visible = false;
                        if (panel4.Visible || panel6.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel17);
                        }
                        else if (panel22.Visible)
                        {
                            // From the panel22 page the view moves to panel26, selects the period
                            // button61, draws chart 3 from energyDay and sets timeselected to 0.
                            setTimeType(button61);
                            setPanelVisible(panel26);
                            showchart3(energyDay);
                            timeselected = 0;
                        }
                        label666.Visible = false;
                        comboBox16.Visible = false;
                        // Fifteen labels are renamed in order to "飞跨1" through "飞跨15".
                        Label[] vl = new[]
                        {
                            label524,label525,label526,label527,label528
                            ,label529,label530,label531,label544,label545
                            ,label546,label547,label548,label549,label550
                        };
                        for (int i = 0; i < vl.Length; i++)
                        {
                            vl[i].Text = "飞跨" + (i + 1);
                        }
                        groupBox26.Visible = false;
                        groupBox29.Location = new Point(9, 296);
                        groupBox29.Size = new Size(640, 180);
                        // For a WIT-XHU device the left menu is built from the WIT-XHU name
                        // instead of "MAX", and pictureBox13, hidden at the top of the method, is
                        // shown.
                        if(isWITXHU == CommonHelper.CurrentDeviceName.WITXHU)
                        {
							ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.CurrentDeviceName.WITXHU);//换设备，换页面
							pictureBox13.Visible = true;

						}
                        else ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面
                        AddCBtype();
                        #endregion
                        break;
                    case "SPA":
                        #region SPA
                        initializeButton();
                        radioButton5.Visible = false;
                        radioButton6.Visible = false;
                        radioButton7.Visible = false;
                        panel21.Visible = false;
                        if (panel4.Visible || panel6.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel14);
                        }
                        else if (panel13.Visible)
                        {
                            // Same swap as SPH4~10K, but SPA leaves panel29 as it is here.
                            tableLayoutPanel28.Controls.Remove(panel13);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel18, 0, 2);

                            panel89.Visible = false;
                            panel18.Visible = true;
                            panel13.Visible = false;
                        }
                        else if (panel26.Visible)
                        {
                            setPanelVisible(panel22);
                        }
                        else if (panel18.Visible)
                        {
                            panel29.Visible = true;
                        }
                        label666.Visible = false;
                        comboBox16.Visible = false;
                        ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面
                        AddCBtype();
                        #endregion
                        break;
                    case "MAX-1500V":
                        #region MAX-1500V
                        initializeButton();
                        radioButton5.Visible = false;
                        radioButton6.Visible = false;
                        radioButton7.Visible = false;
                        panel21.Visible = false;
                        if (panel4.Visible || panel6.Visible || panel10.Visible ||
                            panel14.Visible || panel17.Visible)
                        {
                            setPanelVisible(panel17);
                        }
                        else if (panel13.Visible)
                        {
                            tableLayoutPanel28.Controls.Remove(panel13);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel18, 0, 2);

                            panel89.Visible = false;
                            panel18.Visible = true;
                            panel13.Visible = false;
                        }
                        else if (panel22.Visible)
                        {
                            setTimeType(button61);
                            setPanelVisible(panel26);
                            showchart3(energyDay);
                            timeselected = 0;
                        }
                        // Ten and twelve extra labels are made visible; this case never hides
                        // them, so they stay visible after switching to another device.
                        Label[] vlex = new[] { label790, label791, label792, label793, label794, label795, label796, label797, label798, label799 };
                        Label[] rlex = new[] { label806, label807, label808, label809, label810, label811, label812, label813, label814, label815, label816, label817 };
                        for (int i = 0; i < vlex.Length; i++)
                        {
                            vlex[i].Visible = true;
                        }
                        for (int i = 0; i < rlex.Length; i++)
                        {
                            rlex[i].Visible = true;
                        }
                        // MAX-1500V shows groupBox26 and shrinks groupBox29 to 75×22 at (9, 325),
                        // while the MAX case hides groupBox26 and gives groupBox29 640×180.
                        groupBox26.Visible = true;
                        groupBox29.Location = new Point(9, 325);
                        groupBox29.Size = new Size(75, 22);
                        label666.Visible = false;
                        comboBox16.Visible = false;
                        ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel3, CommonHelper.DeviceNow);//换设备，换页面
                        AddCBtype();
                        #endregion
                        break;
                }
                #endregion
            }

            #region 右侧面板判断
            // This part runs even when tsb is empty and depends only on the menu header text,
            // which was set from the chosen item's Tag.
            panel_ModualInfo.Visible = true;
            var currentDeviceText = DeviceStripMenuItem.Text;
            // The module panel is emptied on every call; only MAX1500 and WIT-XHU put new content
            // back.
            panel_ModualInfo.Controls.Clear();
            if (currentDeviceText == CommonHelper.CurrentDeviceName.MAX1500)
            {
                // The control factory comes from the IOC container; this branch uses it without a
                // null check, unlike the WIT-XHU branch.
                IUserControlCreate agb = IOC.Default.GetInstance<IUserControlCreate>();


                List<Control> hdh = new List<Control>(); 
                TableLayoutPanel tlp = new TableLayoutPanel();
                AddrsssList_listDefaultFileModelMVVMMAX = new Dictionary<string, List<ushort>>();
                // ToInitial builds the field models for UC_VoltTempMAX with regCount 100, fills
                // the address map through the out parameter, and passes each created control to
                // hdh.AddRange.
                List<DefaultFileModelMVVM> axe = agb.ToInitial(typeof(UC_VoltTempMAX), tlp, out AddrsssList_listDefaultFileModelMVVMMAX, regCount: 100, null, hdh.AddRange);
                listDefaultFileModelMVVMMAX = axe;
                TableLayoutPanel tlp2 = new TableLayoutPanel()
                {
                    Dock = DockStyle.Fill
                };
                // Two equal-percentage columns, then rows of 200, 100 and 100 pixels.
                for (int i = 0; i < 2; i++)
                {
                    tlp2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                }
                tlp2.RowStyles.Add(new RowStyle(SizeType.Absolute, 200f));
                tlp2.RowStyles.Add(new RowStyle(SizeType.Absolute, 100f));
                tlp2.RowStyles.Add(new RowStyle(SizeType.Absolute, 100f));
                int leftRightIndex = 0;
                int topDownIndex = 0;
                // Only GroupBox controls are placed; the first two fill row 0, columns 0 and 1,
                // and later boxes go into row 1 from column 0.
                for (int i = 0; i < hdh.Count; i++)
                {
                    Control ctr = hdh[i];
                    if (ctr is GroupBox gb)
                    {
                        if (leftRightIndex == 2)
                        {
                            topDownIndex = 1;
                            leftRightIndex = 0;
                        }
                        tlp2.Controls.Add(gb, leftRightIndex, topDownIndex);
                        leftRightIndex++;
                    }
                }
                panel_ModualInfo.Controls.Add(tlp2);
            }
            // This test is separate from the MAX1500 one, so the else below also runs for MAX1500
            // and every other device, showing panel93 and panel94.
            if (currentDeviceText == CommonHelper.CurrentDeviceName.WITXHU)
            {
                panel93.Visible = false;
                panel94.Visible = false;
                IUserControlCreate agb = IOC.Default.GetInstance<IUserControlCreate>();
                // With no factory registered, the module panel stays empty after the Clear above.
                if (agb != null)
                {
                    TableLayoutPanel tlp = new TableLayoutPanel();
                    TableLayoutPanel col = new TableLayoutPanel()
                    {
                        Dock = DockStyle.Fill
                    };


                    AddrsssList_listDefaultFileModelMVVMWIT = new Dictionary<string, List<ushort>>();
                    // Three percentage columns from the loop plus one more make four; the grouping
                    // loop below uses only three per row.
                    for (int i = 0; i < 3; i++)
                    {
                        col.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                    }
                    col.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                    // Rows split 70/30 percent of the panel height.
                    col.RowStyles.Add(new RowStyle(SizeType.Percent, 70f));
                    col.RowStyles.Add(new RowStyle(SizeType.Percent, 30f));
                    label379.Text = "";
                    panel_WITGenPort.Visible = true;
                    List<Control> hdh = new();
                    // Builds the models for UC_WIT30KDeviceInfor; hdh receives the created
                    // controls and the out parameter fills the WIT address map.
                    List<DefaultFileModelMVVM> li = agb.ToInitial(typeof(UC_WIT30KDeviceInfor), tlp, out AddrsssList_listDefaultFileModelMVVMWIT, regCount: 100, null, hdh.AddRange);
                    listDefaultFileModelMVVMWIT = li;
                    // Battery-cluster EM entries hold a start address relative to their cluster,
                    // and this loop makes it absolute.
                    for (int i = 0; i < listDefaultFileModelMVVMWIT.Count; i++)
                    {
                        DefaultFileModelMVVM re = listDefaultFileModelMVVMWIT[i];
                        if (re.SecGroupTitleName.Contains("电池簇") && re.Funtion.Contains("EM信息"))
                        {
                            // The cluster number is read from the group title; with no number the
                            // address is left as it is.
                            var num = DuiHelperCheck.getNUm(re.SecGroupTitleName);
                            if (!string.IsNullOrEmpty(num))
                            {
                                var nur = ushort.Parse(num);
                                // Cluster n starts at 15000 + (n − 1) × 40, plus the entry's
                                // offset; for cluster 3 with offset "5" that is 15000 + 80 + 5 =
                                // 15085.
                                var s = (ushort)(15000 + (nur - 1) * 40) + ushort.Parse(re.StartAddress);
                                re.StartAddress = s.ToString();
                            }
                        }
                    }
                    // The address map is rebuilt from the adjusted models, so the map from
                    // ToInitial is replaced and reads use the absolute cluster addresses.
                    AddrsssList_listDefaultFileModelMVVMWIT = ShinebusHelperMainUI.InitialRegisterAddressCode_DefaultFileModelMVVM(listDefaultFileModelMVVMWIT, (ushort)UC_WIT30KDeviceInfor.ReadCount);//电池簇所有项均为一个地址
                    // Only entries whose name contains "EM软件版本号" get the extra resolver.
                    var wit = listDefaultFileModelMVVMWIT.FindAll(o => o.Name.Contains("EM软件版本号"));
                    wit.ForEach(itemPara =>
                    {
                        var dmsMVVM = itemPara.DataModel as DefaultFileModel;
                        // The resolver is added on top of the existing ToResolveAction and returns
                        // a string built from the two consecutive received values at ikk and ikk +
                        // 1, scaled by the entry's Ratio.
                        dmsMVVM.ToResolveAction = dmsMVVM.ToResolveAction + ((c, ikk, ReceivedListData, add, sRecvCode) =>
                        {
                            var s = ShinebusResolveHelper.read32((int)c.Ratio, (ushort)ReceivedListData[ikk], (ushort)ReceivedListData[ikk + 1]);
                            if (c.Name.Contains("EM软件版本号"))
                            {
                                // A non-numeric result is returned unchanged.
                                if (int.TryParse(s, out var ddd))
                                {

                                    // BitConverter uses the machine's byte order; on little-endian
                                    // Windows index 3 is the top byte, so 0x00020103 (131331)
                                    // gives bytes 3,1,2,0 → 3,1,2 → "312".
                                    var el = BitConverter.GetBytes(ddd).ToList();
                                    el.RemoveAt(3);
                                    s = string.Join("", el.Select(o => o.ToString()));
                                }
                            }
                            return s;
                        });
                    });


                    int leftRightIndex = 0;
                    int topDownIndex = 0;
                    for (int i = 0; i < hdh.Count; i++)
                    {
                        Control ctr = hdh[i];
                        if (ctr is GroupBox gb)
                        {
                            // Three group boxes per row: boxes 1–3 go to row 0, and later ones go
                            // to row 1 from column 0.
                            if (leftRightIndex == 3)
                            {
                                topDownIndex = 1;
                                leftRightIndex = 0;
                            }
                            col.Controls.Add(gb, leftRightIndex, topDownIndex);
                            leftRightIndex++;
                        }
                    }
                    panel_ModualInfo.Controls.Add(col);}
            }
            else
            {
                panel93.Visible = true;
                panel94.Visible = true;
            }
            #endregion
        }

        /// <summary>
        /// EEPROM 点击系统下发的第一个窗体中的导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportDatagridview2_Click(object sender, EventArgs e)
        {
            // DgvToString returns the selected row indexes, and the CSV export uses them to choose
            // which rows to write.
            var ListSelectRowIndex = FileExport.DgvToString(dataGridView2);
            // The export returns an int code: 0 shows the failure message, 1 the success message,
            // and 2 shows nothing.
            switch (FileExport.DataGridViewToCSV_Int(dataGridView2, ListSelectRowIndex))
            {
                case 0:
                    MessageBox.Show("导出失败");
                    break;
                case 1:
                    MessageBox.Show("导出成功");
                    break;
                case 2: break;
            }
        }

        /// <summary>
        /// EEPROM 点击系统下发的第三个窗体中的导出,直接导出MessageBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportDatagridviewClick(object sender, EventArgs e)
        {
            // All the export work happens in ExportExcels.
            ExportExcels();
        }
    }
}
