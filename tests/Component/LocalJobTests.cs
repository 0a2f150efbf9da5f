/*
 * Exercises the component's local features on this machine: combobox and filter-panel controls,
 * the system setting file, PDF and Excel writers, image matching, oscilloscope frame decoding and
 * the record writer. Button and list handlers are private, so the Click helpers find them by
 * reflection and call them with EventArgs.Empty. Tests that write files get a fresh folder from
 * TempDir, and workbooks are built with Book and read back with Column. Several tests change
 * shared state: the program's setting file, the oscilloscope model and its static hooks,
 * WriteHelper's save path, the Desktop and the real mouse cursor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Blazor_PDF.PDF;
using NPOI.XSSF.UserModel;
using OpenCvSharp;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope;
using Renrano.Component.UC;
using Xunit;

namespace Tests.Component
{
    /// <summary>The component's jobs that work on this machine alone: controls, files, reports, images.</summary>
    public class LocalJobTests
    {
        /// <summary>
        /// Private instance members only; these are enough to reach the controls' own event
        /// handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;

        static void Click(Control control, string handler)
        {
            // Calls the handler with a null sender. GetMethod returns null for a wrong name, so a
            // typo shows up as a NullReferenceException here rather than as a failed assertion.
            control.GetType().GetMethod(handler, Any).Invoke(control, new object[] { null, EventArgs.Empty });
        }

        static void Click(Control sender, Control control, string handler)
        {
            // Used for handlers that read their sender, such as list_filter_Click, which is given
            // the CheckedListBox.
            control.GetType().GetMethod(handler, Any).Invoke(control, new object[] { sender, EventArgs.Empty });
        }

        static string TempDir()
        {
            // The N format of a Guid is 32 hex digits with no hyphens, so each call makes a new,
            // empty folder. Nothing deletes it afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "comp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ComboboxesAddAndDeleteEntries()
        {
            string dir = TempDir(), file = Path.Combine(dir, "steps.xlsx");
            // Gives the file dialog an existing path to return. The content of the file is never
            // read by this test.
            File.WriteAllText(file, "");
            var select = new UC_ComboboxSelect();
            var files = new UC_ComboboxFileSelect();
            var added = new List<string>();
            var deleted = new List<string>();
            // The callbacks record which entries the file combobox reports. Both lists end up
            // holding the dialog's path.
            files.AddAction = added.Add;
            files.DelAction = deleted.Add;
            using (var dialogs = new Dialogs(file))
            {
                select.AddText("A");
                select.AddText("B");
                select.AddText("A");                                 // already there: a warning
                Click(select, "buttonDelete_Click");                 // deletes the shown entry, B
                Click(files, "buttonAdd_Click");                     // through the file dialog
                Click(files, "buttonDelete_Click");
                // Messages are in call order: the duplicate warning for A, then the delete of B,
                // then the file's add and its delete.
                Assert.Equal(new[] { "该内容已存在！", "删除成功！", "添加成功！", "删除成功！" }, dialogs.Messages);
            }
            // The second A added nothing, so after B was deleted only the first A is left.
            Assert.Equal(new List<string> { "A" }, select.ComboBoxItems);
            Assert.Equal(new List<string> { file }, added);
            Assert.Equal(new List<string> { file }, deleted);
            Assert.Empty(files.ComboBoxItems);
        }

        [Fact]
        public void SystemSettingFileIsReadAndWritten()
        {
            var model = ConfigFileModify.GetConfigFileModel();
            Assert.NotNull(model);
            // Ticks make the name differ from whatever an earlier run left, so reading it back
            // proves this write took effect.
            string name = "TL-" + DateTime.Now.Ticks;
            // Writes into the program's real Config/SystemSetting.bat, and the new value stays
            // there after the test.
            Assert.True(ConfigFileModify.UpdateAConfig("DeviceName", name));
            // An unknown key is refused with false instead of being appended.
            Assert.False(ConfigFileModify.UpdateAConfig("NoSuchKey", "1"));
            Assert.Equal(name, ConfigFileModify.GetAConfig("DeviceName"));
            Assert.Equal(name, ConfigFileModify.GetConfigFileModel().DeviceName);
            // Spaces are stripped so the check holds whether the file holds "DeviceName = x" or
            // "DeviceName=x".
            Assert.Contains("DeviceName=" + name, File.ReadAllText(Path.Combine(Renrano.Core.Service.ProgramDir, "Config", "SystemSetting.bat")).Replace(" ", ""));
        }

        [Fact]
        public void PdfReportsAreWritten()
        {
            string dir = TempDir(), report = Path.Combine(dir, "report.pdf"), linked = Path.Combine(dir, "link.pdf");
            // The lambda adds one paragraph to the document that GetInstance builds, and the
            // result is written to report.
            new PDFControler().GetInstance("安规", document => document.Add(HeaderAndFooterEvent.AddParagraph("电压 230V", 0, 1)), "安规参数", report, "1.2");
            // The second PDF links to the first, so report must exist before this call.
            PdfHelper.CreatePdfWithFileLink(linked, "原始数据", report, "C:\\Windows\\Fonts\\simsun.ttc");
            foreach (string pdf in new[] { report, linked })
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            // More than 1000 bytes shows the report has a body, not just a header.
            Assert.True(new FileInfo(report).Length > 1000);
        }

        [Fact]
        public void ExcelSheetsAreWrittenReadAndConverted()
        {
            string dir = TempDir(), csv = Path.Combine(dir, "data.csv"), book = Path.Combine(dir, "data.xlsx");
            File.WriteAllLines(csv, new[] { "step,value", "1,230", "2,231" });
            ExcelStyleHelper.CSVConvertExcel(csv, book);
            // Single fails unless the converted workbook has exactly one sheet. The CSV's first
            // line becomes the column names.
            DataTable sheet = ExcelHelper.ReadFromExcel(book).Single();
            Assert.Equal(new[] { "step", "value" }, sheet.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Rows are zero-based after the header, so Rows[1] is the CSV line "2,231", and the
            // value comes back as a string.
            Assert.Equal("231", sheet.Rows[1]["value"]);
            // B2 is column B of the second sheet row, which holds 230 under the header.
            ExcelStyleHelper.OpenFile(book, new List<string> { "B2" });
            using (var stream = File.OpenRead(book))
            {
                // GetRow(1) is zero-based, so it is the same second row that B2 names.
                var row = new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1);
                Assert.Equal("230", row.GetCell(1).ToString());
                // Only B2 was listed, so A2 keeps the default style index and B2 gets a different
                // one.
                Assert.NotEqual(row.GetCell(0).CellStyle.Index, row.GetCell(1).CellStyle.Index);    // B2 coloured
            }
        }

        [Fact]
        public void ExcelCellGetsTheColourAsked()
        {
            string dir = TempDir(), csv = Path.Combine(dir, "data.csv"), book = Path.Combine(dir, "data.xlsx");
            File.WriteAllLines(csv, new[] { "step,value", "1,230" });
            ExcelStyleHelper.CSVConvertExcel(csv, book);
            // "B$2", with a dollar sign before the row, must still reach cell B2. The last
            // argument is the ARGB colour to fill it with.
            ExcelStyleHelper.OpenFile(book, new List<string> { "B$2" }, "FFFF0000");
            using (var stream = File.OpenRead(book))
            {
                var style = (XSSFCellStyle)new XSSFWorkbook(stream).GetSheetAt(0).GetRow(1).GetCell(1).CellStyle;
                // The ?. turns a missing fill colour into a null, which fails the Equal instead of
                // throwing.
                Assert.Equal("FFFF0000", ((XSSFColor)style.FillForegroundColorColor)?.ARGBHex);
            }
        }

        // a workbook of the sheets given, one string a cell; a null leaves the cell out
        static string Book(string dir, params (string name, string[][] rows)[] sheets)
        {
            string book = Path.Combine(dir, "marks.xlsx");
            var workbook = new XSSFWorkbook();
            foreach (var (name, rows) in sheets)
            {
                var sheet = workbook.CreateSheet(name);
                // n counts the cells already written in row r. The first non-null cell creates the
                // row and later ones fetch it, so a row of all nulls is never created and reads
                // back as missing.
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0, n = 0; c < rows[r].Length; c++)
                        if (rows[r][c] != null)
                            (n++ == 0 ? sheet.CreateRow(r) : sheet.GetRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
            }
            // The file name is always marks.xlsx, so a second call with the same folder overwrites
            // the first workbook.
            using (var stream = File.Create(book)) workbook.Write(stream);
            return book;
        }

        static string[] Column(string book, int sheet, int column)
        {
            using (var stream = File.OpenRead(book))
            {
                var s = new XSSFWorkbook(stream).GetSheetAt(sheet);
                // LastRowNum is the zero-based index of the last row, hence the +1. A missing row
                // or cell gives null in the array, not an exception.
                return Enumerable.Range(0, s.LastRowNum + 1).Select(r => s.GetRow(r)?.GetCell(column)?.ToString()).ToArray();
            }
        }

        /// <summary>
        /// Twelve columns. The sheet helpers read value at index 3, set1 at 4, step at 7, state at
        /// 8, min at 9, max at 10 and result at 11.
        /// </summary>
        static readonly string[] Header = { "no", "name", "unit", "value", "set1", "set2", "set3", "step", "state", "min", "max", "result" };

        [Fact]
        public void ResultSheetChecksEachValueAgainstTheLimitsOfItsOwnRow()
        {
            // The row-2 value 150 would fail against row 1's limits of 0 to 10. It passes only if
            // each Data row is checked against the Limit row at the same position (100 to 200).
            string book = Book(TempDir(),
                ("Data", new[] { Header, new[] { "1", "", "", "", "", "", "", "", "", "", "", "5" }, new[] { "2", "", "", "", "", "", "", "", "", "", "", "150" }, new[] { "3", "", "", "", "", "", "", "", "", "", "", "20" } }),
                ("Limit", new[] { Header, new[] { "1", "", "", "", "", "", "", "ok", "ok", "0", "10", "" }, new[] { "2", "", "", "", "", "", "", "ok", "ok", "100", "200", "" }, new[] { "3", "", "", "", "", "", "", "ok", "ok", "0", "10", "" } }));
            // The workbook is rewritten in place, and the Data sheet's result column is read back
            // from sheet 0.
            ExcelStyleHelper.ShowRowRed(book, "Data");
            Assert.Equal(new[] { "result", "5", "150", "不通过" }, Column(book, 0, 11));   // 20 is above its row's 10
        }

        [Fact]
        public void CompareSheetMarksRowsWithBlankLimitCells()
        {
            // Row 1 leaves its min and max cells out entirely, while row 2 has them as empty
            // strings. Both shapes must be handled.
            string book = Book(TempDir(), ("Sheet1", new[] { Header,
                new[] { "1", "", "", "5", "5", "", "", "", "", null, null, "" },       // no limit cells: the expected value 5 is met
                new[] { "2", "", "", "7", "6", "", "", "", "", "", "", "" } }));        // 7 is not the expected 6
            // The result is judged from value (index 3) and set1 (index 4) when the limit cells
            // are blank. 5 against 5 passes, 7 against 6 fails.
            ExcelStyleHelper.ShowRowRedCompareDataMaxMin(book);
            Assert.Equal(new[] { "result", "通过", "不通过" }, Column(book, 0, 11));
        }

        [Fact]
        public void CompareSheetPassesARowWithNoExpectedValue()
        {
            string book = Book(TempDir(), ("Sheet1", new[] { Header,
                new[] { "1", "", "", "5", "", "", "", "", "", "", "", "" },            // neither limits nor an expected value
                new[] { "2", "", "", "7", "6", "", "", "", "", "", "", "" } }));
            ExcelStyleHelper.ShowRowRedCompareDataMaxMin(book);
            // With set1 empty, row 1 has nothing to compare and is still written as passing.
            Assert.Equal(new[] { "result", "通过", "不通过" }, Column(book, 0, 11));
        }

        [Fact]
        public void ResultSheetMarksALimitRowWithNoResultCell()
        {
            // The limit row stops at max, so it has no result cell. Its state column holds 失败
            // where the other tests have ok.
            string book = Book(TempDir(),
                ("Data", new[] { Header, new[] { "1", "", "", "", "", "", "", "", "", "", "", "5" } }),
                ("Limit", new[] { Header, new[] { "1", "", "", "", "", "", "", "ok", "失败", "0", "10" } }));
            ExcelStyleHelper.ShowRowRed(book, "Data");
            // The mark goes into the Limit sheet (sheet 1), creating its result cell, even though
            // 5 lies inside 0 to 10.
            Assert.Equal("不通过", Column(book, 1, 11)[1]);
        }

        [Fact]
        public void ResultSheetKeepsTheLimitSheetsHeader()
        {
            string book = Book(TempDir(),
                ("Data", new[] { Header, new[] { "1", "", "", "", "", "", "", "", "", "", "", "5" } }),
                ("Limit", new[] { Header, new[] { "1", "", "", "", "", "", "", "ok", "ok", "0", "10", "" } }));
            ExcelStyleHelper.ShowRowRed(book, "Data");
            // The Limit sheet's header cell "result" survives, and row 1 is marked as passing.
            Assert.Equal(new[] { "result", "通过" }, Column(book, 1, 11));
        }

        [Fact]
        public void GridFilterPanelClickBesideTheValuesTicksNothing()
        {
            // Made without a grid, so only its list reacts.
            var panel = new GridFilterPanel(null, null);
            // The true argument searches nested controls too, since the list sits inside the
            // panel.
            var list = panel.Controls.Find("list_filter", true).OfType<CheckedListBox>().Single();
            list.Items.AddRange(new object[] { "A", "B" });
            Assert.Equal(-1, list.SelectedIndex);
            Click(list, panel, "list_filter_Click");            // the click fell below the values, none selected
            Assert.Empty(list.CheckedItems);
        }

        /// <summary>
        /// dlopen from libdl on Linux. The test passes flags 2 | 0x100, which glibc defines as
        /// RTLD_NOW and RTLD_GLOBAL, so the library's symbols are resolved at once and visible to
        /// later lookups by name.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string file, int mode);

        [Fact]
        public void ImagesAreMatchedByTheirFeatures()
        {
            // xunit loads OpenCvSharp.dll from a shadow copy, where Mono doesn't look for the native
            // library beside it; loaded by its full path first, it is found by its name (a program finds it beside itself)
            dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libOpenCvSharpExtern.so"), 2 | 0x100);
            // A white 320×240 three-channel image that the random rectangles are drawn on.
            using (var scene = new Mat(240, 320, MatType.CV_8UC3, Scalar.All(255)))
            {
                // The fixed seed gives the same scene on every run, so the match result does not
                // change between runs.
                var random = new Random(7);
                // Sixty filled rectangles (thickness -1) in random colours give the feature
                // detector corners to find.
                for (int i = 0; i < 60; i++)
                    Cv2.Rectangle(scene, new OpenCvSharp.Rect(random.Next(300), random.Next(220), 5 + random.Next(30), 5 + random.Next(30)),
                        new Scalar(random.Next(256), random.Next(256), random.Next(256)), -1);
                // A 200×160 cut of the scene at (40,30). Clone copies the pixels out of the
                // scene's buffer.
                using (var part = new Mat(scene, new OpenCvSharp.Rect(40, 30, 200, 160)).Clone())
                using (var blank = new Mat(160, 200, MatType.CV_8UC3, Scalar.All(128)))
                {
                    var helper = new DetectorMatchHelper();
                    Assert.True(helper.MatchPicBySiftWithGray(scene, part, out _));
                    // Must run before the red square is drawn onto blank.
                    Assert.False(helper.MatchPicBySiftWithGray(scene, blank, out _));
                    // Scalar(0,0,255) is red because OpenCV stores channels in BGR order.
                    Cv2.Rectangle(blank, new OpenCvSharp.Rect(10, 10, 20, 20), new Scalar(0, 0, 255), -1);
                    Assert.True(helper.IsRedDetectedWithMask(blank).Item1);
                    // EmptyClone keeps the size and type of the textured part, and SetTo paints it
                    // flat grey, so no red is present.
                    Assert.False(helper.IsRedDetectedWithMask(part.EmptyClone().SetTo(Scalar.All(128))).Item1);
                }
            }
        }

        [Fact]
        public void OscilloscopeFramesBecomeChannelValuesAndRecords()
        {
            // GetModel's model is shared state, so its channel list is cleared before four
            // channels are set up.
            var model = OscilloscopeRecProcess.GetModel();
            model.ListChanel.Clear();
            model.ListChanel.Add(new SampleModel { NameNum = 1, IsChecked = true, Signed = "SignedAnalog" });
            model.ListChanel.Add(new SampleModel { NameNum = 2, IsChecked = true, Signed = "UnsignedAnalog" });
            // Channel 3 is unchecked, so its value is reported as "0" even though its bytes are 00
            // 05.
            model.ListChanel.Add(new SampleModel { NameNum = 3, IsChecked = false, Signed = "SignedAnalog" });
            model.ListChanel.Add(new SampleModel { NameNum = 4, IsChecked = true, Signed = "SignedAnalog" });
            List<OscilloscopeModel> batch = null;
            // The static hook receives each decoded batch. It stays set after the test.
            OscilloscopeAction.ActionRecCom = (frames, time) => batch = frames;
            // After FF 07, each checked channel reads a big-endian pair: FF FF is -1 when signed
            // and 65535 when unsigned, and 01 02 is 0x0102 = 258.
            OscilloscopeRecProcess.ComDataProcess(new byte[] { 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x05, 0x01, 0x02 }, 1.5, true);
            Assert.Equal(7, batch.Single().CountNum);
            Assert.Equal(new[] { "-1", "65535", "0", "258" }, batch.Single().ListChanel.Select(c => c.Data));

            // the record writer writes its queued lines once capture stops
            WriteHelper.SaveFilePath = TempDir();
            OscilloscopeAction.isstop = true;
            WriteHelper.Default.Info("0.5,V,1.5,7,-1,65535,0,258,FF07", "MessageInfo");
            // The file name carries today's date in yyyy-MM-dd form and the #0 suffix.
            string file = Path.Combine(WriteHelper.SaveFilePath, "MessageInfo#0", "MessageInfo_" + DateTime.Now.ToString("yyyy-MM-dd") + "#0.csv");
            // Polls for up to 50 × 100 ms, because the lines are written from the queue and not
            // during the Info call.
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllText(file).Contains("FF07")); i++) Thread.Sleep(100);
            // A new file starts with the header row, and Chanel1 to Chanel4 follow the four
            // channels.
            Assert.Equal(new[] { "Time,Unit,OATime,Count,Chanel1,Chanel2,Chanel3,Chanel4,Message", "0.5,V,1.5,7,-1,65535,0,258,FF07" }, File.ReadAllLines(file));
        }

        [Fact]
        public void SampleAddressEditsItsChannel()
        {
            // The control starts from this model's values: Address "0x10" and number 3.
            var channel = new SampleModel { NameNum = 3, Address = "0x10", Signed = "SignedAnalog" };
            using (var form = new Form())
            {
                var uc = new UC_SampleAddress(channel);
                form.Controls.Add(uc);
                // The control is placed on a shown form before its text box and check box are
                // edited.
                form.Show();
                var address = uc.Controls.Find("txt_adress", true).OfType<TextBox>().Single();
                Assert.Equal("0x10", address.Text);
                address.Text = "0x20";
                uc.Controls.Find("checkBox1", true).OfType<CheckBox>().Single().Checked = true;
                // The edits land in the same SampleModel instance that was passed in.
                Assert.Equal("0x20", channel.Address);
                Assert.True(channel.IsChecked);
                // The check box label is built from NameNum, giving "地址3" for channel 3.
                Assert.Equal("地址3", uc.Controls.Find("checkBox1", true).Single().Text);
            }
        }

        [Fact]
        public void ExcelSheetsBecomeConstArrayText()
        {
            string dir = TempDir(), book = Path.Combine(dir, "tables.xlsx");
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Volt");
            // The first row is the header. In each data row, type and name make the declaration,
            // "-" sits in the skipped column, v1 and v2 are the values and note becomes a trailing
            // comment.
            string[][] rows = { new[] { "type", "name", "skip", "v1", "v2", "note" }, new[] { "u16", "tab", "-", "1", "2", "first" }, new[] { "u16", "tab", "-", "3", "4", "second" } };
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
            using (var stream = File.Create(book)) workbook.Write(stream);
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // Lists the Custom_*.txt files already on the Desktop, so that the new one can be told
            // apart.
            var before = Directory.Exists(desktop) ? Directory.GetFiles(desktop, "Custom_*.txt") : new string[0];
            var uc = new UC_CreateCustom();
            using (new Dialogs(book))
                Click(uc, "button1_Click");                          // the workbook through the file dialog
            Assert.Equal("生成成功!", uc.Controls.Find("label_output", true).Single().Text);
            // Except and Single fail unless exactly one new file appeared during the click.
            string file = Directory.GetFiles(desktop, "Custom_*.txt").Except(before).Single();
            string text = File.ReadAllText(file);
            // Deleted before the assertion, so the Desktop is cleaned up even if the text is
            // wrong.
            File.Delete(file);
            // The header row is not output. Both data rows share one declaration, each row becomes
            // a braced, tab-separated pair with its note in a comment, and the array is closed
            // with "};".
            Assert.Contains(string.Join(Environment.NewLine, "const u16 tab = {{1,\t2\t},\t/*first*/", "{3,\t4\t},\t/*second*/", "};"), text);
        }

        [Fact]
        public void GridFilterPanelListsAColumnAndKeepsTheChosenValue()
        {
            using (var form = new Form { Width = 400, Height = 400 })
            {
                // AllowUserToAddRows is off so that the grid holds no empty new row.
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                grid.Columns.Add("name", "name");
                grid.Columns.Add("value", "value");
                // i % 3 == 1 makes rows 1, 4, 7 and 10 hold B, and the other eight hold A.
                for (int i = 0; i < 12; i++) grid.Rows.Add(i % 3 == 1 ? "B" : "A", i);     // enough rows to lie under the panel
                form.Controls.Add(grid);
                List<string> searched = null;
                var panel = new GridFilterPanel(null, null);
                panel.GridView = grid;
                form.Show();
                // Lets the shown form lay out the grid before cell rectangles and screen points
                // are read.
                Application.DoEvents();
                var cell = grid.GetCellDisplayRectangle(0, 1, false);
                // Row 1 of column 0 is under the cursor when the panel is shown. The panel lists
                // that column's distinct values.
                Cursor.Position = grid.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));   // the cursor over column "name"
                var list = panel.Controls.Find("list_filter", true).OfType<CheckedListBox>().Single();
                panel.Show();
                Assert.True(panel.Visible);
                // Twelve rows give just the two distinct values, in the order they first appear.
                Assert.Equal(new object[] { "A", "B" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                Click(list, panel, "list_filter_Click");            // a click ticks A
                var sure = panel.Controls.Find("label_Sure", true).Single();
                Cursor.Position = sure.PointToScreen(new System.Drawing.Point(sure.Width / 2, sure.Height / 2));
                Click(panel, "label_Sure_Click");                    // 确定 keeps the rows holding A
                Assert.False(panel.Visible);
                // Only the A rows remain, so the value column reads 0, 2, 3, 5, 6, 8, 9, 11.
                Assert.Equal(new object[] { 0, 2, 3, 5, 6, 8, 9, 11 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));

                // Once SearchAll is set, 确定 passes the ticked values and the column to it.
                panel.SearchAll = (values, column) => searched = values;   // with a search, the ticked values go to it
                Cursor.Position = grid.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                panel.Show();
                // Ticks A directly, without going through the click handler.
                list.SetItemChecked(0, true);
                Click(panel, "label_Sure_Click");
                // The search receives the ticked value A as a string list.
                Assert.Equal(new List<string> { "A" }, searched);
            }
        }
    }
}
