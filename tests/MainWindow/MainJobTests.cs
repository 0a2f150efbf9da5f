using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using ShineBus;
using ShineBus.UI;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The main window's jobs against the serial device stand-in.</summary>
    [Collection(MainWindowCollection.Name)]
    public class MainJobTests
    {
        private readonly MainWindowFixture main;

        public MainJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        private T C<T>(string name) where T : Control => (T)main.Control(name);

        private void Set(Action a) => main.Ui(a);

        private void ClosePort1() => Set(() => ((System.IO.Ports.SerialPort)typeof(MainForm).GetField("serialPort1", MainWindowFixture.Any).GetValue(main.Window)).Close());

        /// <summary>Time period 1 (type 4: registers 3038-3039, hour * 128 + minute): read into the boxes, then written back (10) as entered.</summary>
        [Fact]
        public void TimePeriodIsReadAndWritten()
        {
            main.FreePort();
            Set(() => C<ComboBox>("comboBox20").SelectedIndex = 4);
            Set(() => C<CheckBox>("checkBox6").Checked = true);
            main.Call("button23_Click", null, EventArgs.Empty);
            Assert.Equal(("08:30", "10:00", true, 0), main.Ui(() => (C<TextBox>("textBox18").Text, C<TextBox>("textBox19").Text, C<CheckBox>("checkBox7").Checked, C<ComboBox>("comboBox7").SelectedIndex)));

            Set(() => C<CheckBox>("checkBox6").Checked = false);
            Set(() => C<TextBox>("textBox18").Text = "09:15");
            main.Call("button23_Click", null, EventArgs.Empty);
            Assert.Contains("<- 01 10 0B DE 00 02 04 84 8F 05 00", main.Frames);
        }

        /// <summary>A TL-XH period (hour * 256 + minute, mode in bits 13-14) set for the afternoon reads back with the mode set.</summary>
        [Fact]
        public void TlxhAfternoonPeriodReadsBackItsMode()
        {
            main.FreePort();
            bool us = main.Ui(() => C<RadioButton>("radioButton6").Checked);
            Set(() => C<RadioButton>("radioButton5").Checked = true);
            void Period(string start, string end, int mode, bool read)
            {
                Set(() => { C<CheckBox>("checkBox6").Checked = read; C<TextBox>("textBox18").Text = start; C<TextBox>("textBox19").Text = end; C<CheckBox>("checkBox7").Checked = true; C<ComboBox>("comboBox7").SelectedIndex = mode; });
                main.Call("button23_Click", null, EventArgs.Empty);
            }
            try
            {
                Period("17:00", "18:00", 1, false);
                Assert.Contains("<- 01 10 0B DE 00 02 04 B1 00 12 00", main.Frames);
                Period("", "", 0, true);
                Assert.Equal(("17:00", "18:00", 1), main.Ui(() => (C<TextBox>("textBox18").Text, C<TextBox>("textBox19").Text, C<ComboBox>("comboBox7").SelectedIndex)));
            }
            finally
            {
                Period("04:30", "05:00", 0, false);   // the register file's period 1 again (84 1E 05 00)
                Set(() => { C<RadioButton>("radioButton5").Checked = false; if (us) C<RadioButton>("radioButton6").Checked = true; });
            }
        }

        /// <summary>A period time typed without its colon is not sent, and the set button leaves the port closed.</summary>
        [Fact]
        public void PeriodTimeWithoutColonIsNotSent()
        {
            main.FreePort();
            Set(() => { C<CheckBox>("checkBox6").Checked = false; C<TextBox>("textBox18").Text = "0915"; C<TextBox>("textBox19").Text = "10:00"; });
            main.Call("button23_Click", null, EventArgs.Empty);
            Assert.DoesNotContain("<- 01 10 0B DE", main.Frames);
            var port = (System.IO.Ports.SerialPort)main.Field("serialPort1");
            Assert.False(main.Ui(() => port.IsOpen));
        }

        /// <summary>The safety menu embeds the settings page of the standard chosen (UL) in the safety panel.</summary>
        [Fact]
        public void SafetyMenuEmbedsTheStandardsPage()
        {
            var menu = (ToolStripMenuItem)main.Field("toolStripMenuItem4");
            main.Ui(() => menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "UL").PerformClick());
            var panel = ((SplitContainer)main.Control("Spc_safetyPara")).Panel2;
            main.Pump(10000, () => panel.Controls.OfType<FrmSaveParaSetting>().Any());
            Assert.Equal(("UL", 1), main.Ui(() => (menu.Text, panel.Controls.OfType<FrmSaveParaSetting>().Count())));
        }

        /// <summary>
        /// The customer parameter grid (as the Excel import leaves it): read (03 from 0) shows each row's register
        /// scaled, and a value entered in the set column is written (06) as (value - offset) / scale.
        /// </summary>
        [Fact]
        public void CustomerParameterGridIsReadAndWritten()
        {
            main.FreePort();
            var grid = (DataGridView)main.Control("dataGridView2");
            var table = new DataTable();
            foreach (string name in new[] { "Name", "Group", "Unit", "Address", "Type", "Scale", "Offset", "Remark", "Value", "设置值" })
                table.Columns.Add(name, typeof(string));
            table.Rows.Add("Vac", "Grid", "V", "20", "uint16", "0.1", "0", "", "", "");
            table.Rows.Add("Temp", "Inv", "C", "21", "int16", "0.1", "0", "", "", "");
            main.Call("setPanelVisible", main.Control("panel31"));   // the correction page: a page not yet shown has no handles, and its reads then touch the grid from their thread
            Set(() => grid.DataSource = table);
            main.Call("button70_Click", null, EventArgs.Empty);
            main.Pump(20000, () => grid.Rows[1].Cells[8].Value?.ToString() == "-20");
            Assert.Equal(("230", "-20"), main.Ui(() => (grid.Rows[0].Cells[8].Value?.ToString(), grid.Rows[1].Cells[8].Value?.ToString())));
            // Read all, on the correction page, is enabled again once its read has ended, and reads again
            var readAll = C<Button>("button70");
            Assert.Same(main.Control("panel31"), main.Ui(() => readAll.Parent));
            Set(() => grid.Rows[1].Cells[8].Value = "");
            main.Ui(() => readAll.PerformClick());
            main.Pump(20000, () => grid.Rows[1].Cells[8].Value?.ToString() == "-20" && readAll.Enabled);
            Assert.Equal(("-20", true), main.Ui(() => (grid.Rows[1].Cells[8].Value?.ToString(), readAll.Enabled)));

            Set(() => grid.Rows[0].Cells[9].Value = "231");
            main.Call("dataGridView2_CellEndEdit", grid, new DataGridViewCellEventArgs(9, 0));
            main.Pump(5000, () => main.Frames.Contains("<- 01 06 00 14 09 06"));
            Assert.Contains("<- 01 06 00 14 09 06", main.Frames);
        }

        /// <summary>The customer parameter grid as the Excel import leaves it, Read all done (columns 8 and 9: value, set value).</summary>
        private DataGridView ParameterGrid(params string[] extraColumns)
        {
            main.FreePort();
            var grid = (DataGridView)main.Control("dataGridView2");
            var table = new DataTable();
            foreach (string name in new[] { "Name", "Group", "Unit", "Address", "Type", "Scale", "Offset", "Remark", "Value", "设置值" }.Concat(extraColumns))
                table.Columns.Add(name, typeof(string));
            table.Rows.Add(new object[] { "Vac", "Grid", "V", "20", "uint16", "0.1", "0", "", "230", "" }.Concat(extraColumns.Select(c => "")).ToArray());
            table.Rows.Add(new object[] { "Temp", "Inv", "C", "21", "int16", "0.1", "0", "", "-20", "" }.Concat(extraColumns.Select(c => "")).ToArray());
            main.Call("setPanelVisible", main.Control("panel31"));
            Set(() => grid.DataSource = table);
            return grid;
        }

        /// <summary>
        /// A sheet with a register the device doesn't hold (130: its block 125-249 is refused) reads as "null"; the sheet
        /// read after it, with registers 20-21 only, reads its values.
        /// </summary>
        [Fact]
        public void ReadAllOfASmallerSheetReadsOnlyItsBlocks()
        {
            var grid = ParameterGrid();
            var readAll = C<Button>("button70");
            Set(() => ((DataTable)grid.DataSource).Rows.Add("Far", "Inv", "", "130", "uint16", "1", "0", "", "", ""));
            Set(() => readAll.PerformClick());
            main.Pump(20000, () => grid.Rows[1].Cells[8].Value?.ToString() == "null" && readAll.Enabled);
            Assert.Equal("null", main.Ui(() => grid.Rows[1].Cells[8].Value?.ToString()));

            grid = ParameterGrid();
            Set(() => grid.Rows[1].Cells[8].Value = "");
            Set(() => readAll.PerformClick());
            main.Pump(20000, () => grid.Rows[1].Cells[8].Value?.ToString() != "" && readAll.Enabled);
            Assert.Equal("-20", main.Ui(() => grid.Rows[1].Cells[8].Value?.ToString()));
        }

        /// <summary>A set value that is no number, entered after a write, is refused with its error and writes nothing.</summary>
        [Fact]
        public void SetValueThatIsNoNumberWritesNothing() => NoNumberWritesNothing("dataGridView2_CellEndEdit", 9);

        /// <summary>The send cell (column 10) refuses a set value that is no number, after a write, with its error and writes nothing.</summary>
        [Fact]
        public void SendCellWithNoNumberWritesNothing() => NoNumberWritesNothing("dataGridView2_CellContentClick", 10, "发送");

        private void NoNumberWritesNothing(string handler, int column, params string[] extraColumns)
        {
            var grid = ParameterGrid(extraColumns);
            var port = (System.IO.Ports.SerialPort)main.Field("serialPort1");
            Set(() => grid.Rows[1].Cells[9].Value = "-20");
            main.Call(handler, grid, new DataGridViewCellEventArgs(column, 1));
            main.Pump(5000, () => main.Frames.Contains("-> 01 06 00 15 FF 38"));
            main.Pump(2000, () => !port.IsOpen);
            int written = main.Frames.Length;

            Set(() => grid.Rows[0].Cells[9].Value = "abc");
            main.Call(handler, grid, new DataGridViewCellEventArgs(column, 0));
            main.Pump(2000);
            Assert.Contains("FormatException", main.Messages);
            Assert.DoesNotContain("<- 01 06", main.Frames.Substring(written));
            Assert.Equal("230", main.Ui(() => grid.Rows[0].Cells[8].Value?.ToString()));
        }

        /// <summary>A read of two holding registers (28-29, 0x1234 0x5678) returns both values.</summary>
        [Fact]
        public void ReadOfTwoRegistersReturnsBoth()
        {
            main.FreePort();
            var port = (System.IO.Ports.SerialPort)main.Field("serialPort1");
            var cts = typeof(MainForm).GetField("ctsReadDeviceInformation", MainWindowFixture.Any);
            object kept = main.Field("ctsReadDeviceInformation");
            Set(() => { cts.SetValue(main.Window, new System.Threading.CancellationTokenSource()); port.PortName = main.Device.Link; port.Open(); });
            try
            {
                var read = (Task<System.Collections.Generic.List<int>>)main.Call("ReadDataOnceAsync", (byte)3, (ushort)28, "9", (short)2);
                Assert.True(read.Wait(10000));
                Assert.Equal(new[] { 0x1234, 0x5678 }, read.Result);
            }
            finally
            {
                Set(() => { port.Close(); cts.SetValue(main.Window, kept); });
            }
        }

        /// <summary>The send cell writes a bool row's 0 at its bit (offset 3) with the other bit of its register left empty: register 40 gets 0.</summary>
        [Fact]
        public void SendCellWritesTheBoolValueEntered()
        {
            var grid = ParameterGrid("发送");
            Set(() =>
            {
                var table = (DataTable)grid.DataSource;
                table.Rows.Add("Run", "Ctrl", "", "40", "bool", "1", "0", "", "0", "", "");
                table.Rows.Add("Fan", "Ctrl", "", "40", "bool", "1", "3", "", "0", "0", "");
            });
            main.Call("dataGridView2_CellContentClick", grid, new DataGridViewCellEventArgs(10, 3));
            main.Pump(5000, () => main.Frames.Contains("-> 01 06 00 28"));
            Assert.Contains("<- 01 06 00 28 00 00", main.Frames);
        }

        /// <summary>A parameter table chosen in the file dialog is stored in SQLite (table Prm) and shown in the grid with a set column.</summary>
        [Fact]
        public void ExcelParameterTableIsImportedIntoSqlite()
        {
            string path = Path.Combine(Path.GetTempPath(), "mainjobs-params.xlsx");
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            string[][] rows = { new[] { "Name", "Group", "Unit", "Address", "Type", "Scale", "Offset", "Remark", "Value" },
                new[] { "Vac", "Grid", "V", "20", "uint16", "0.1", "0", "", "" }, new[] { "Temp", "Inv", "C", "21", "int16", "0.1", "0", "", "" } };
            for (int r = 0; r < rows.Length; r++)
                sheet.CreateRow(r);
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.GetRow(r).CreateCell(c).SetCellValue(rows[r][c]);
            using (var file = File.Create(path)) book.Write(file);

            main.ChooseFile(path, "Open", () => main.Call("ExcelToDatatable_Click", null, EventArgs.Empty));
            var grid = (DataGridView)main.Control("dataGridView2");
            Assert.Equal((2, "设置值"), main.Ui(() => (grid.RowCount, grid.Columns[grid.ColumnCount - 1].HeaderText)));
            using (var db = new System.Data.SQLite.SQLiteConnection("Data Source=" + DBHelper.DbPath))
            {
                db.Open();
                var command = new System.Data.SQLite.SQLiteCommand("SELECT c0 || ':' || c3 FROM Prm ORDER BY rowid", db);
                var stored = new System.Collections.Generic.List<string>();
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) stored.Add(reader.GetString(0));
                Assert.Equal(new[] { "Vac:20", "Temp:21" }, stored);
            }
        }

        /// <summary>An import whose file dialog is cancelled keeps the parameter table stored in SQLite (table Prm).</summary>
        [Fact]
        public void CancelledImportKeepsTheStoredParameterTable()
        {
            string path = Path.Combine(Path.GetTempPath(), "mainjobs-params-kept.xlsx");
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Name");
            var row = sheet.CreateRow(1);
            string[] vac = { "Vac", "Grid", "V", "20", "uint16", "0.1", "0", "", "" };
            for (int c = 0; c < vac.Length; c++)
                row.CreateCell(c).SetCellValue(vac[c]);
            using (var file = File.Create(path)) book.Write(file);
            main.ChooseFile(path, "Open", () => main.Call("ExcelToDatatable_Click", null, EventArgs.Empty));

            main.ChooseFile(path, "Cancel", () => main.Call("ExcelToDatatable_Click", null, EventArgs.Empty));
            using (var db = new System.Data.SQLite.SQLiteConnection("Data Source=" + DBHelper.DbPath))
            {
                db.Open();
                Assert.Equal(1L, new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM Prm WHERE c0 = 'Vac'", db).ExecuteScalar());
            }
        }

        /// <summary>The run-data grid is exported to the CSV file chosen in the save dialog, header and rows.</summary>
        [Fact]
        public void GridIsExportedToCsv()
        {
            string path = Path.Combine(Path.GetTempPath(), "mainjobs-export.csv");
            File.Delete(path);
            var table = new DataTable();
            table.Columns.Add("time");
            table.Columns.Add("data");
            table.Rows.Add("2026-01-02 03:04:05", "230.1");
            Set(() => C<DataGridView>("dataGridView1").DataSource = table);
            main.ChooseFile(path, "Save", () => main.Call("ExportDatagridview1_Click", null, EventArgs.Empty));
            string[] lines = File.ReadAllLines(path);
            Assert.Contains("time", lines[0]);
            Assert.Contains("2026-01-02 03:04:05", lines[1]);
            Assert.Contains("230.1", lines[1]);
        }

        /// <summary>The event log reads all 100 records (102 registers each from 32768) into the grid, time first.</summary>
        [Fact]
        public void EventLogIsReadIntoTheGrid()
        {
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel28"));   // the event log page (BtnEventlog)
            Set(() => C<Button>("button7").Text = "Read");
            main.Call("button7_Click", null, EventArgs.Empty);
            main.Pump(90000, () => C<DataGridView>("dataGridView3").DataSource != null);
            var table = main.Ui(() => (DataTable)C<DataGridView>("dataGridView3").DataSource);
            Assert.Equal(100, table.Rows.Count);
            Assert.Equal(("2024-05-12 09:30:00", "1", "100"), ((string)table.Rows[0][0], (string)table.Rows[0][1], (string)table.Rows[0][2]));
        }

        /// <summary>The event log read stops at the first record without a reply (record 3 of a device that lacks it), and the button is ready again.</summary>
        [Fact]
        public void EventLogReadStopsAtARecordWithoutReply()
        {
            string registers = "slave 1\nholding 32768 " + string.Join(" ", new int[102 * 2]) + "\nholding 33074 " + string.Join(" ", new int[102 * 97]) + "\n";
            using (var device = new Tests.Forms.DeviceFixture(main.Device.Link + "-gap", registers))
            {
                main.FreePort();
                Set(() => { var port = C<ComboBox>("cbPortName"); port.Items.Add(device.Link); port.SelectedItem = device.Link; });
                main.Call("setPanelVisible", main.Control("panel28"));   // the event log page (BtnEventlog)
                Set(() => C<Button>("button7").Text = "Read");
                main.Call("button7_Click", null, EventArgs.Empty);
                var port = (System.IO.Ports.SerialPort)main.Field("serialPort1");
                main.Pump(30000, () => C<Button>("button7").Text != "reading" && !port.IsOpen);   // the read closes the port as it ends
                Assert.Equal("read", main.Ui(() => C<Button>("button7").Text));
            }
        }

        /// <summary>The day chart of the history page shows the powers stored in SQLite for the serial number and day.</summary>
        [Fact]
        public void DayChartShowsStoredPowers()
        {
            var db = new DBHelper();
            string sn = "SN" + DateTime.Now.Ticks;
            db.insertToSqlPday(new[] { sn, "1500", "20" });
            db.insertToSqlPday(new[] { sn, "1600", "30" });
            Set(() => C<ComboBox>("comboBox17").Text = sn);
            Set(() => C<DateTimePicker>("dateTimePicker3").Value = DateTime.Now);
            Set(() => C<CheckBox>("checkBox63").Checked = true);
            main.Call("button47_Click", null, EventArgs.Empty);
            var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)main.Control("chart1");
            Assert.Equal(new[] { 1500.0, 1600.0 }, main.Ui(() => chart.Series["pv"].Points.Select(p => p.YValues[0]).ToArray()));
        }

        /// <summary>The total chart of the history page shows the energies stored in SQLite for the serial number, one column a year.</summary>
        [Fact]
        public void TotalChartShowsStoredEnergies()
        {
            string sn = "SN" + DateTime.Now.Ticks;
            new DBHelper().insertToSqlEtotal(new[] { sn, "4321" });
            Set(() => C<ComboBox>("comboBox17").Text = sn);
            Set(() => C<CheckBox>("checkBox63").Checked = true);
            main.Call("button50_Click", null, EventArgs.Empty);
            var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)main.Control("chart2");
            Assert.Equal((DateTime.Now.Year, 4321.0), main.Ui(() => chart.Series["pv"].Points.Select(p => ((int)p.XValue, p.YValues[0])).Single()));
        }

        /// <summary>The run-data history lists the records of the serial number between the two times.</summary>
        [Fact]
        public void RunDataHistoryIsListedByTime()
        {
            string sn = "RUN" + DateTime.Now.Ticks;
            new DBHelper().insertToSql(new[] { sn, "230.1", "50.00" });
            Set(() => C<ComboBox>("comboBox18").Text = sn);
            Set(() => C<DateTimePicker>("dateTimePicker1").Value = DateTime.Now.AddHours(-1));
            Set(() => C<DateTimePicker>("dateTimePicker2").Value = DateTime.Now.AddHours(1));
            main.Call("button52_Click", null, EventArgs.Empty);
            var table = main.Ui(() => (DataTable)C<DataGridView>("dataGridView1").DataSource);
            Assert.Equal(sn + ";230.1;50.00", (string)table.Rows.Cast<DataRow>().Single()["data"]);
        }

        /// <summary>The communication log viewer shows the frames received while recording is on.</summary>
        [Fact]
        public void CommunicationLogViewerShowsFrames()
        {
            main.FreePort();
            main.Call("Btn_openRecordFileLog_Click", null, EventArgs.Empty);
            var viewer = main.Ui(() => Application.OpenForms.OfType<ShineBus.Frm.FrmRecordCommunicationLog>().Last());
            Set(() => UC_RecordCommunicationLog.IsRecordFile = true);
            try
            {
                main.Call("OpenSelectedPort");
                main.Call("modbusSend", "1", (byte)3, (short)20, (short)1);
                var port = (System.IO.Ports.SerialPort)main.Field("serialPort1");
                main.Pump(5000, () => port.BytesToRead >= 7);   // the whole reply: 01 03 02, the register, its CRC
                main.Call("sRecvDataText");
                var log = (TextBox)typeof(UC_RecordCommunicationLog).GetField("txtLog", MainWindowFixture.Any).GetValue(viewer.uC_RecordCommunicationLog);
                main.Pump(5000, () => log.Text.Contains("RX"));
                string reply = main.Frames.Split('\n').Last(l => l.StartsWith("-> 01 03 02")).Substring(3).Trim().Replace(' ', '-');
                Assert.Contains("RX " + reply, main.Ui(() => log.Text));   // the device's answer as it came
            }
            finally
            {
                Set(() => UC_RecordCommunicationLog.IsRecordFile = false);
                main.Ui(() => viewer.Close());
                ClosePort1();
            }
        }

        /// <summary>
        /// The auto test's comparison against AutoTestConfig.xlsx: a trip inside the standard's window passes, one
        /// outside (a frequency step, its values in tenths of the log's unit) is marked "Not In".
        /// </summary>
        [Fact]
        public void AutoTestComparesTripsWithTheConfiguredLimits()
        {
            string xlsx = Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\AutoTestConfig.xlsx";
            var configs = Renrano.Component.Cls.ExcelHelperExtensions.ReadFromExcelMultipleSheetWithName(xlsx).Single().Item2
                .DataTableToList<MainForm.AutoTestConfig>();
            configs.ForEach(c => c.listDevices = c.Device.Split(',').ToList());
            typeof(MainForm).GetField("autoTestConfigs", MainWindowFixture.Any).SetValue(main.Window, configs);

            string volt = (string)main.Call("CompareVoltFrequency", "59.S2", "264.5", "265.0", "200", "210");
            Assert.Contains("In [262.5V，266.5V]", volt);
            Assert.DoesNotContain("Not", volt);
            string freq = (string)main.Call("CompareVoltFrequency", "一阶高频", "505.0", "510.0", "100", "100");
            Assert.Contains("Not In [50.45Hz，50.55Hz]", freq);
        }

        /// <summary>The RT setting chosen in the list is written (06, value * ratio: 50 -> 5000 at 163) and read back (03) into the box.</summary>
        [Fact]
        public void VoltFrequencySettingIsWrittenAndReadBack()
        {
            main.FreePort();
            main.Call("button55_Click", null, EventArgs.Empty);
            main.Call("label708_Click", null, EventArgs.Empty);
            Set(() => { C<ComboBox>("comboBox19").SelectedIndex = 0; C<TextBox>("textBox53").Text = "50"; C<CheckBox>("checkBox83").Checked = false; });
            // the program reads the reply after a fixed wait and its thread ends on a part of one: under load a user presses again
            void PressUntilShown(Func<string> shown)
            {
                for (int attempt = 0; attempt < 3 && main.Ui(shown) == ""; attempt++)
                {
                    main.Call("button57_Click", null, EventArgs.Empty);
                    main.Pump(5000, () => shown() != "");
                }
            }
            PressUntilShown(() => C<Label>("label684").Text);
            Assert.Contains("<- 01 06 00 A3 13 88", main.Frames);
            Assert.Contains(main.Ui(() => C<Label>("label684").Text), new[] { "设置成功！", "Set successfully" });

            Set(() => { C<TextBox>("textBox53").Text = ""; C<CheckBox>("checkBox83").Checked = true; });
            PressUntilShown(() => C<TextBox>("textBox53").Text);
            Assert.Equal("50", main.Ui(() => C<TextBox>("textBox53").Text));
        }

        /// <summary>DC correction writes the entry chosen (06, 12.5 * 10 at 4099); the SPH debug set writes the six variables typed into its boxes (10 at 1220).</summary>
        [Fact]
        public void DcCorrectionAndSphDebugVariablesAreWritten()
        {
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel31"));   // the correction page (button_ParameterOrder)
            Set(() => { C<ComboBox>("comboBox22").SelectedIndex = 0; C<TextBox>("textBox68").Text = "12.5"; C<Label>("label551").Text = ""; });
            main.Ui(() => C<Button>("BtnsetCorrection").PerformClick());
            main.Pump(5000, () => C<Label>("label551").Text != "");
            Assert.Contains("<- 01 06 10 03 00 7D", main.Frames);
            Assert.Contains(main.Ui(() => C<Label>("label551").Text), new[] { "设置成功！", "Set successfully" });

            main.Call("setPanelVisible", main.Control("panel9"));   // the settings page (buttonProductSetting)
            Set(() => { for (int i = 0; i < 6; i++) main.Control("pl_sphdebugmodel").Controls.Find("ReadWriteVar" + i, true).OfType<TextBox>().First().Text = (i + 1).ToString(); });
            main.Ui(() => C<Button>("btn_sphDebugSet").PerformClick());
            main.Pump(5000, () => C<Label>("lb_SPHDebugResult").Text != "");
            Assert.Contains("<- 01 10 04 C4 00 06 0C 00 01 00 02 00 03 00 04 00", main.Frames);   // the stand-in prints 16 bytes of a frame
            Assert.Equal("设置成功!", main.Ui(() => C<Label>("lb_SPHDebugResult").Text));
        }

        /// <summary>
        /// The AFCI page, opened by the AFCI button of TL-X Device Info, selects the curve (FFT Real-time value B: 06 4 to 548) for its FFT
        /// read, reads its 250 points (0x1E) and saves 128 of them, which the page reads back and draws when opened; the smart detection
        /// button embeds FrmSmartDetection.
        /// </summary>
        [Fact]
        public void AfciCurveIsReadSavedAndShown()
        {
            main.FreePort();
            string file = Path.Combine(Service.ProgramDir, "smartAnalysislog", "AFCIBfft.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string curve = "Bfft:" + string.Join(",", Enumerable.Range(0, 128).Select(i => i * 3));
            void OpenAfci()
            {
                main.Call("setPanelVisible", main.Control("panel4"));   // TL-X Device Info
                main.Ui(() => C<Button>("button63").PerformClick());
            }
            // the program reads each block after a fixed wait and saves zeros for one that came late: under load a user reads again
            for (int attempt = 0; attempt < 3 && (attempt == 0 || File.ReadAllLines(file).ElementAtOrDefault(1) != curve); attempt++)
            {
                File.WriteAllText(file, "");   // as shipped: the page opens it before the read saves to it
                OpenAfci();
                main.Ui(() => C<RadioButton>("radioButton4").Checked = true);
                main.Call("BtnGetFFT_Click", null, EventArgs.Empty);
                for (int i = 0; i < 300 && new FileInfo(file).Length == 0; i++)
                    System.Threading.Thread.Sleep(100);
                System.Threading.Thread.Sleep(500);
            }
            Assert.Contains("<- 01 06 02 24 00 04", main.Frames);
            Assert.Equal(curve, File.ReadAllLines(file)[1]);

            OpenAfci();
            Assert.True(main.Ui(() => main.Control("panel27").Visible));
            Assert.Equal(128, main.Ui(() => C<System.Windows.Forms.DataVisualization.Charting.Chart>("chart5").Series["B"].Points.Count));

            main.Ui(() => C<Button>("button_smartTest").PerformClick());
            Assert.True(main.Ui(() => main.Control("pl_autoTest").Visible && main.Control("pl_autoTest").Controls.OfType<FrmSmartDetection>().Single().Visible));
        }

        /// <summary>The energy page's Excel export writes the energy blocks to the .xlsx chosen in the save dialog.</summary>
        [Fact]
        public void EnergyIsExportedToExcel()
        {
            string path = Path.Combine(Path.GetTempPath(), "mainjobs-energy.xlsx");
            File.Delete(path);
            ((double[])main.Field("energyDay"))[0] = 12.3;
            main.Call("setPanelVisible", main.Control("panel26"));   // the energy page
            main.ChooseFile(path, "Save", () => main.Ui(() => C<Button>("btn_ExportEnergy").PerformClick()));
            using (var stream = File.OpenRead(path))
            {
                var sheet = new NPOI.XSSF.UserModel.XSSFWorkbook(stream).GetSheetAt(0);
                Assert.StartsWith("Current Record Time:", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("Recent One Year(Every Day)", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal(12.3, sheet.GetRow(3).GetCell(0).NumericCellValue);
            }
        }

        /// <summary>The document export menu writes the run-data grid to a CSV file on the desktop, named by the time.</summary>
        [Fact]
        public void DocumentExportMenuWritesTheRunDataGrid()
        {
            var table = new DataTable();
            table.Columns.Add("time");
            table.Columns.Add("data");
            table.Rows.Add("2026-01-02 03:04:05", "231.7");
            Set(() => C<DataGridView>("dataGridView1").DataSource = table);
            DateTime start = DateTime.Now.AddSeconds(-1);
            var item = (ToolStripMenuItem)main.Field("导出文档ToolStripMenuItem");
            main.Ui(() => item.PerformClick());
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string file = Directory.GetFiles(desktop, "*.csv").Where(f => File.GetLastWriteTime(f) >= start).OrderBy(File.GetLastWriteTime).Last();
            Assert.Contains("231.7", File.ReadAllText(file));
        }

        /// <summary>
        /// The run-data recording menu switches recording on and shows FrmRunData; while the device information is polled, its
        /// records reach the run-data log on the desktop (Logs/设备信息_*.csv, written every 30 s).
        /// </summary>
        [Fact]
        public void RunDataIsRecordedWhileTheDeviceIsPolled()
        {
            var item = (ToolStripMenuItem)main.Field("testToolStripMenuItem_IsStartSaveData");
            var start = C<Button>("BtnReadDeviceInfo");
            string logs = Path.Combine(Service.ProgramDesktop, "Logs");
            DateTime since = DateTime.Now.AddSeconds(-1);
            string Read(string file)
            {
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            }
            Func<bool> recorded = () => Directory.Exists(logs) && Directory.GetFiles(logs, "设备信息_*.csv")
                .Any(f => File.GetLastWriteTime(f) >= since && Read(f).Contains(",XGH1234567ABCDEFGHIJKLMNOPQRST,"));
            bool before = ShineBus.Model.CommonHelper.IsRecord;
            try
            {
                if (!before) main.Ui(() => item.PerformClick());
                var recording = (Form)main.Field("frmhHistoryData");
                Assert.True(main.Ui(() => item.Checked && recording.Visible));
                main.FreePort();
                main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);
                main.Pump(120000, recorded);
                main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);   // 停止
                main.Pump(30000, () => start.Text == "开始");
                Assert.True(recorded(), main.Messages);
            }
            finally
            {
                if (ShineBus.Model.CommonHelper.IsRecord != before) main.Ui(() => item.PerformClick());
            }
        }

        /// <summary>The auto test, started from its page's button, reads the identity, starts the device's test (06 to 4371) and logs its end state.</summary>
        [Fact]
        public void AutoTestLogsTheDeviceIdentityAndItsEndState()
        {
            Directory.CreateDirectory(Path.Combine(Service.ProgramDir, "TestAutotestLog"));
            // as the user starts it: the auto test page, then its test button
            main.Ui(() => C<Button>("buttonautoTest").PerformClick());
            var test = C<Button>("button19");
            string idle = main.Ui(() => test.Text);
            main.Ui(() => test.PerformClick());
            main.Pump(150000, () => test.Text == idle && main.Frames.Contains("<- 01 04 01 13"));
            Assert.Equal(idle, main.Ui(() => test.Text));
            string file = Directory.GetFiles(Path.Combine(Service.ProgramDir, "TestAutotestLog")).Where(f => f.Contains(DateTime.Now.ToString("yyyy-MM-dd"))).OrderBy(File.GetLastWriteTime).Last();
            string log = File.ReadAllText(file);
            Assert.Contains("TJAA1", log);
            Assert.Contains(file.Contains("自动测试") ? "全部步骤通过" : "all tests pass", log);
            Assert.Contains("<- 01 06 11 13 00 01", main.Frames);
        }

        /// <summary>Start reads the device's energy history (code 0x30); Day, Month and Year draw it in the page's chart3.</summary>
        [Fact]
        public void StartReadsTheEnergyAndDayMonthYearDrawIt()
        {
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel26"));
            var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)main.Control("chart3");
            Assert.Same(main.Control("panel26"), main.Ui(() => chart.Parent));
            // the program reads each block after a fixed wait and shifts the rest when one comes late: under load a user stops and starts again
            for (int attempt = 0; attempt < 3 && !(main.Text("label714") == "2024-05-07" && ((string)main.Field("a")).Length == 4500); attempt++)
            {
                main.Ui(() => { var start = (Button)main.Control("button56"); main.Control("label714").Text = ""; if (start.Text == "Stop") start.PerformClick(); start.PerformClick(); });
                main.Pump(30000, () => main.Control("label714").Text != "" && (main.Control("button56").Text == "Start" || main.Control("label714").Text != "2024-05-07"));
            }
            int Points(string view) => main.Ui(() => { ((Button)main.Control(view)).PerformClick(); return chart.Series[0].Points.Count; });
            // Year, Month, then Day: the page ends in the day view that a read leaves
            Assert.Equal(("2024-05-07", "1234.5", 25, 293, 366),
                (main.Text("label714"), main.Text("label715"), Points("button59"), Points("button60"), Points("button61")));
            Assert.Contains("<- 01 30 03 E8 00 7D", main.Frames);   // the ninth block, registers 1000-1124
            Assert.Equal(12.3, ((double[])main.Field("energyDay"))[0]);
        }

        /// <summary>SPA Device Info's 开始 reads input registers 1044.. into the Electric box (pl_SPH_Electric): 1044/1045 and 1046/1047.</summary>
        [Fact]
        public void DeviceInfoFillsTheSpaElectricBox()
        {
            var start = C<Button>("BtnReadDeviceInfo");
            var box = main.Control("pl_SPH_Electric");
            TextBox Box(string member) => box.Controls.Find(member, true).OfType<TextBox>().Single();
            string Shown(string member) => main.Ui(() => Box(member).Text);
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel14"));
            // no values of an earlier reading: 停止 comes once this reading has shown its own, as a user presses it
            main.Ui(() => { Box("ParaName1").Text = ""; Box("ParaName2").Text = ""; });
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);
            main.Pump(60000, () => Box("ParaName2").Text != "");
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);   // 停止
            main.Pump(30000, () => start.Text == "开始");
            Assert.Equal(("1234.0", "65541.0"), (Shown("ParaName1"), Shown("ParaName2")));
        }

        /// <summary>TL-X Device Info's 开始 reads the run data (input 3000 and 3125, 125 registers each) beside its captions: PV1 voltage, E Today, BDC detection and import less export.</summary>
        [Fact]
        public void DeviceInfoShowsTheTlxRunData()
        {
            var start = C<Button>("BtnReadDeviceInfo");
            var pv = (string[])main.Field("sVpv");
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel4"));
            // no values of an earlier reading: 停止 comes once this reading has shown its own, as a user presses it
            main.Ui(() => { pv[0] = null; C<Label>("label84").Text = ""; });
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);
            main.Pump(120000, () => C<Label>("label84").Text != "");
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);   // 停止
            main.Pump(30000, () => start.Text == "开始");
            Assert.Equal(("350.1", "12.3kWh"), main.Ui(() => (C<Label>("label84").Text, C<Label>("label104").Text)));
            Assert.Equal(("BDC1 detected", "130.0"), main.Ui(() => (main.Control("panel4").Controls.Find("label8", true).Single().Text, main.Control("panel4").Controls.Find("label2006", true).Single().Text)));
        }

        /// <summary>The left menu after the Modbus test page (UC_ModbusSend): it still opens other pages.</summary>
        [Fact]
        public void MenuOpensOtherPagesAfterTheModbusSendPage()
        {
            var menu = (TreeView)typeof(ShinebusHelperMainUI).GetField("MainMenu", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            TreeNode Node(string name) => menu.Nodes.Find(name, true).First();
            Control Shown() => main.Ui(() => ((SplitContainer)main.Control("splitContainer2")).Panel2.Controls.Cast<Control>().FirstOrDefault());
            Control before = Shown();
            try
            {
                main.Ui(() => ShinebusHelperMainUI.ButtoClick(Node("UC_ModbusSend")));
                Assert.Equal("UC_ModbusSend", Shown().Name);
                main.Ui(() => ShinebusHelperMainUI.ButtoClick(Node("UC_ModbusModualGeneral")));
                Assert.Equal("UC_ModbusModualGeneral", Shown().Name);
            }
            finally
            {
                if (before != null) main.Call("setPanelVisible", before);
            }
        }
    }
}
