/*
 * Loads CAN device configurations from a spreadsheet into a combo box and shows a data panel for
 * the chosen device. The constructor subscribes a handler to CANHelper.GetDreviceNameFromSheet,
 * and GetConfigXlsxFileName then raises that event with a fixed workbook path, so the handler must
 * be attached first. The handler binds the shared
 * FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist to the combo box. Selecting an
 * item saves its device, protocol and SymName into SysteminfoModels and the config file. It then
 * builds a new panel control, stores it in Frm_MainForm.dicMenu_Controls and shows it in
 * panel_Main.
 */
using ShineBus.SerialPortHelper;
using Renrano.ChuangXinCAN;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.ThirdPartAssistantProcess;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.Component.Cls;
using ShineBus;

namespace Renrano.Shinebus.UI
{
	public partial class UC_ShinebusCANView : BaseUI
    {
        #region 变量
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private ComboBox comboBox_DeviceName;
        private Panel panel_Main;
        private Button button_CANConfig;
        public UC_ShinebusCANView(ShineBus.SerialPortHelper.Device Shinebus) : base(Shinebus)
        {
            InitializeComponent();
            CANHelper.ShowCANConfig?.Invoke(true);
            CANHelper.GetDreviceNameFromSheet += (o) =>
            {
                List<string> tableName = ExcelReader.GetSheeNames(o);

                if (tableName.Contains(CANHelper.CANSendingSheetName))
                {
                    tableName.Remove(CANHelper.CANSendingSheetName);
                }

                if (tableName.Contains(CANHelper.RS485SheetName))
                {
                    tableName.Remove(CANHelper.CANSendingSheetName);
                }

                comboBox_DeviceName.DisplayMember = "DevciceName";
                comboBox_DeviceName.ValueMember = "SymName";
                var DictionaryData = ExcelReader.ProcessExcelFile(o, new List<int>() { 2 }, new List<string>() { CANHelper.CANSendingSheetName, CANHelper.RS485SheetName });
                if (DictionaryData != null)
                {
                    foreach (var item in DictionaryData)
                    {
                        var sItem = DuiHelperConvert.DataTableToList<ChineseNameWithEnglishName>(item.Value);

                        if (sItem != null)
                        {
                            // Only the first row of each sheet that has both a DeviceName and a
                            // SymName is used; the other rows of that sheet are ignored.
                            var dataConfigName = sItem.FirstOrDefault(h => !string.IsNullOrEmpty(h.DeviceName) && !string.IsNullOrEmpty(h.SymName));
                            if (dataConfigName != null)
                            {

                                // The DataTable's TableName, which is the sheet's table, becomes
                                // the protocol name stored with the device.
                                dataConfigName.ProtocolName = item.Value.TableName;
                                // A device is listed only if a file named by its SymName exists in
                                // CANConfigDirectory.
                                if (File.Exists(Path.Combine(CANHelper.CANConfigDirectory, dataConfigName.SymName)))
                                {
                                    // Matching on all three fields keeps the shared list free of
                                    // duplicates when the workbook is read again.
                                    if (FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.FirstOrDefault(C => C.DevciceName == dataConfigName.DeviceName && C.ProtocolName == dataConfigName.ProtocolName && C.SymName == dataConfigName.SymName) == null)
                                    {
                                        var CANDevciceNameProtocolNameModel = new CANDevciceNameProtocolNameModel()
                                        {
                                            DevciceName = dataConfigName.DeviceName,
                                            ProtocolName = dataConfigName.ProtocolName,
                                            SymName = dataConfigName.SymName
                                        };

                                        FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.Add(CANDevciceNameProtocolNameModel);
                                    }
                                }
                            }
                        }
                    }
                    // The data source is bound only when the workbook yields data. Otherwise the
                    // combo box stays empty and the selection block below is skipped.
                    comboBox_DeviceName.DataSource = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist;
                }
            };
            GetConfigXlsxFileName();

            
            // Attached after binding, so setting DataSource does not save a selection or build a
            // panel.
            this.comboBox_DeviceName.SelectedIndexChanged += new System.EventHandler(this.ComboBox_DeviceName_SelectedIndexChanged);
            // Resetting to -1 first makes the assignment below an actual change, so the handler
            // fires even when the target index is 0.
            comboBox_DeviceName.SelectedIndex = -1;
            if (comboBox_DeviceName.Items.Count > 0)
            {
                string deviceName = ConfigFileModify.GetConfigFileModel().PCSSelectedDevice;
                var item = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.FirstOrDefault(C => C.DevciceName == deviceName);
                // Restores the saved device if it is still listed and its config file exists. For
                // example, if the saved name is not in the list, item is null and the first entry
                // is selected.
                if (item != null && !string.IsNullOrEmpty(deviceName) && File.Exists(Path.Combine(CANHelper.CANConfigDirectory, item.SymName)))
                    comboBox_DeviceName.SelectedIndex = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.IndexOf(item);
                else
                    comboBox_DeviceName.SelectedIndex = 0;
            }

        }
        /// <summary>
        /// Raises the sheet-reading event with
        /// Config\TempxlsxFile\BatteryDataPortConfigurationTable.xlsx under the program directory.
        /// Nothing happens if no handler is attached.
        /// </summary>
        private static void GetConfigXlsxFileName()
        {
            string tempDir = Path.Combine(Service.ProgramDirWithBin, "Config", "TempxlsxFile");
            string sourceFile = Path.Combine(tempDir, "BatteryDataPortConfigurationTable.xlsx");
            CANHelper.GetDreviceNameFromSheet?.Invoke(sourceFile);


        }

        private void ComboBox_DeviceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(comboBox_DeviceName.Text))
            {
                if (comboBox_DeviceName.SelectedItem is CANDevciceNameProtocolNameModel CANDevciceNameProtocolNameModel)
                {
                    // Saved under the key PCSSelectedDevice, which the constructor reads back to
                    // restore this selection on the next load.
                    ConfigFileModify.UpdateAConfig(Enum.GetName(typeof(Langs), Langs.PCSSelectedDevice), CANDevciceNameProtocolNameModel.DevciceName);
                    FrmConfig.SysteminfoModels.CANDeviceName = CANDevciceNameProtocolNameModel.DevciceName;
                    FrmConfig.SysteminfoModels.CANParameterProfile = CANDevciceNameProtocolNameModel.SymName;
                    FrmConfig.SysteminfoModels.ProtocolName = CANDevciceNameProtocolNameModel.ProtocolName;

                    // Runs after the three SysteminfoModels assignments, so a new panel is
                    // constructed on every selection while those fields hold the chosen device.
                    this.AddExistControlToPanel("BMS数据面板(CAN)", typeof(Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN.UC_PCSDataGridView), new object[] { CANHelper.BMSUserControlName });
                    // Clearing first leaves the new panel as the only child of panel_Main.
                    panel_Main.Controls.Clear();
                    panel_Main.Controls.Add(Frm_MainForm.dicMenu_Controls["BMS数据面板(CAN)"]);
                }
            }
        }
        /// <summary>
        /// Replaces any entry under the same key, because Dictionary.Add throws on a duplicate key.
        /// Activator picks the constructor that matches constructorArgs, and the result must be a
        /// UserControl or the cast throws.
        /// </summary>
        private void AddExistControlToPanel(string navMenuItemTextName, Type controlType, params object[] constructorArgs)
        {
            // 如果已存在，先移除
            if (Frm_MainForm.dicMenu_Controls.ContainsKey(navMenuItemTextName))
            {
                Frm_MainForm.dicMenu_Controls.Remove(navMenuItemTextName);
            }

            // 动态创建控件
            var control = (UserControl)Activator.CreateInstance(controlType, constructorArgs);
            control.Dock = DockStyle.Fill;
            Frm_MainForm.dicMenu_Controls.Add(navMenuItemTextName, control);
        }

        /// <summary>
        /// Opens the CAN configuration form through the CANHelper delegate. If nothing is assigned
        /// to it, the click does nothing.
        /// </summary>
        private void button_CANConfig_Click(object sender, EventArgs e)
        {
            CANHelper.ShowConfigFormCAN?.Invoke() ;
        }
    }
    #endregion
}
