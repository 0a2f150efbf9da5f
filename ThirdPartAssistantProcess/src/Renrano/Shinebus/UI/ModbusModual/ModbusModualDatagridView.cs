// ModbusModualDatagridView: the RS485 data page in its table form (Frm_MainForm shows it instead of
// UC_ThirdPartUpdate when CurrentlyRS485Style is not "Default"): the register rows of the device table's
// first sheet in one grid, each read once (its StartAddress and FuncCode) on "读取". Missing from the
// first commit; written from its caller.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.SerialPortAssistant;
using Renrano.ThirdPartAssistantProcess.UI;
using ShineBus.Model;
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.UI.ModbusModual
{
    /// <summary>
    /// Rows come from the table file at construction. Read sends one register read per row, and the
    /// downloader's reply handler writes the scaled first value back into the matching row.
    /// </summary>
    public class ModbusModualDatagridView : BaseUC
    {
        private readonly Device device;
        private readonly Downloader downloader;
        /// <summary>
        /// Bound to the grid. Row objects are updated in place, and the grid is repainted
        /// explicitly after each reply.
        /// </summary>
        private readonly BindingList<VM_GeneralModelMVVMModel> rows = new BindingList<VM_GeneralModelMVVMModel>();
        private readonly DataGridViewAutoFitColumnHeader grid = new DataGridViewAutoFitColumnHeader { ReadOnly = true, AutoGenerateColumns = false };

        public ModbusModualDatagridView(Device device)
        {
            this.device = device;
            // When the table file is absent, the grid is still built with no rows and Read sends
            // nothing.
            string path = Path.Combine(Service.ProgramDirWithBin, "Config", "TempxlsxFile", "BatteryDataPortConfigurationTable.xlsx");
            if (File.Exists(path))
            {
                var sheets = ExcelHelper.ReadFromExcelMultipleSheetWithName(path, null);
                // Only the first sheet is used, and only rows whose StartAddress parses as ushort
                // are kept, so the ushort.Parse in Read cannot fail for these rows.
                foreach (var model in DuiHelperConvert.DataTableToList<VM_GeneralModelMVVMModel>(sheets[0].Item2).Where(o => ushort.TryParse(o.StartAddress, out _)))
                    rows.Add(model);
            }
            foreach (string name in new[] { "Environment2", "Name", "StartAddress", "FuncCode", "Value", "Unit" })
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = name, HeaderText = name, Name = name });
            grid.DataSource = rows;
            var read = new Button { Text = "读取", Dock = DockStyle.Top };
            read.Click += (s, e) => Read();
            // The Fill grid is added before the Top-docked button, so the button takes its strip
            // first and the grid fills the rest.
            Controls.Add(grid);
            Controls.Add(read);
            // Without a device there is no downloader; the page shows the table and Read returns
            // at once.
            if (device == null)
                return;
            downloader = new Downloader(device, Guid.NewGuid().ToString(), nameof(ModbusModualDatagridView), nameof(Frm_MainForm_SerialPort));
            downloader.OnReceivedListDataHandler += (model, values, address, dic, ok, code) =>
            {
                // Matches a reply to the row with the same address text and function code. The
                // reply code is parsed as hex and the row's as decimal, so "04" and "4" both give
                // 4.
                var row = rows.FirstOrDefault(o => o.StartAddress == address.ToString() && Convert.ToInt32(o.FuncCode) == Convert.ToInt32(code, 16));
                if (row == null || values.Count == 0)
                    return;
                // A Ratio that is missing, unparsable or 0 leaves the raw value. For example,
                // ratio 0.1 with a raw value of 253 shows 25.3.
                double.TryParse(row.Ratio, out double ratio);
                row.Value = (ratio == 0 ? values[0] : values[0] * ratio).ToString();
                // The reply may arrive off the UI thread, so the repaint is marshalled. Before the
                // handle exists, the value is stored but not drawn until a later refresh.
                if (IsHandleCreated)
                    BeginInvoke((Action)(() => grid.Refresh()));
            };
        }

        private void Read()
        {
            if (downloader == null)
                return;
            // Uses the same port entry the downloader was created for, opening it first if it is
            // closed.
            var port = device.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper;
            if (!port.IsConnected)
                port.openSerial();
            // Each row whose FuncCode fits in a byte sends a one-register read to the slave ID
            // from the shared RS485 settings. Rows with other FuncCode text are skipped.
            foreach (var row in rows)
                if (byte.TryParse(row.FuncCode, out byte function))
                    downloader.ReadArrayRegisterData(function, UC_SystemSettingSerialPort.SysteminfoModels.SalveID, ushort.Parse(row.StartAddress), "485", 1);
        }

        public override void SetStop()
        {
            // Clears the same serial port entry that Read uses. It does nothing when the page was
            // built without a device.
            if (device != null)
                device.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].Clear();
        }
    }
}
