/*
 * Drives the main window through the shared fixture on the window's thread, clicking buttons and
 * menu items or calling private handlers by name through reflection. It then checks what the user
 * would see: the page shown, the palette, ink on a printed page, message box texts, downloaded
 * update files, the copied manual and the window size. The window and fixture are shared across
 * the collection, so each test undoes in finally what it changed, such as colours, size, files and
 * the update address. Modal dialogs are answered by timers that post to the window's thread while
 * the test's click is still blocked inside the dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.Component.Frm;
using Renrano.Core;
using ShineBus;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The main window's printed report, theme, help menu and title-bar buttons, and the time page.</summary>
    [Collection(MainWindowCollection.Name)]
    public class HelpJobTests
    {
        /// <summary>
        /// One window for the whole collection: whatever a test leaves changed is what the next
        /// test starts from.
        /// </summary>
        private readonly MainWindowFixture main;

        public HelpJobTests(MainWindowFixture main)
        {
            this.main = main;
            // xUnit builds a new instance for each test, so this runs once before every test.
            main.BeginTest();
        }

        /// <summary>
        /// The click runs inside main.Ui, on the window's thread, as the control requires.
        /// </summary>
        private void Click(string name) => main.Ui(() => main.Control<Button>(name).PerformClick());

        /// <summary>
        /// Menu items are not in the control tree, so the item is read from the form's field of
        /// that name.
        /// </summary>
        private void ClickItem(string name) => main.Ui(() => ((ToolStripItem)typeof(MainForm).GetField(name, MainWindowFixture.Any).GetValue(main.Window)).PerformClick());

        /// <summary>Runs action, closing each of the program's own message boxes (FrmMesssageBox) it opens with OK; returns their texts.</summary>
        private string AnswerBoxes(Action action)
        {
            string texts = "";
            // First fires after 500 ms and then every 500 ms; BeginInvoke queues the work on the
            // window's thread, which a modal box keeps pumping, and setting DialogResult on a
            // modal form closes it.
            using (new System.Threading.Timer(_ => main.Window.BeginInvoke(new Action(() =>
            {
                // ToList copies the open forms first, since closing a box changes
                // Application.OpenForms during the loop.
                foreach (FrmMesssageBox box in Application.OpenForms.OfType<FrmMesssageBox>().ToList())
                {
                    texts += ((Label)typeof(FrmMesssageBox).GetField("lbl_Msg", MainWindowFixture.Any).GetValue(box)).Text + "\n";
                    box.DialogResult = DialogResult.OK;
                }
            })), null, 500, 500))
            {
                action();
                // The extra second lets boxes opened near the end of the action be answered before
                // the timer is disposed.
                main.Pump(1000);
            }
            return texts;
        }

        /// <summary>The Time button shows the time page; its layout holds the period panel without a loop in the parent chain (Enabled and Font overflowed).</summary>
        [Fact]
        public void TimeButtonShowsTheTimePage()
        {
            // Remembers the page now in Panel2 so that finally can show it again.
            Control before = main.Ui(() => ((SplitContainer)main.Control("splitContainer2")).Panel2.Controls.Cast<Control>().FirstOrDefault());
            main.Call("LeftMenuBtn_Click", main.Control("button_timeSetting"), EventArgs.Empty);
            try
            {
                Assert.True(main.Ui(() =>
                {
                    Control c = main.Control("panel13");
                    // Walks up at most 100 parents: a loop in the chain never reaches the window,
                    // and a chain ending in null stops with c null, so either case fails.
                    for (int i = 0; i < 100 && c != null && c != main.Window; i++) c = c.Parent;
                    return main.Control("pl_timeSetting").Visible && c == main.Window;
                }));
            }
            finally
            {
                if (before != null) main.Call("setPanelVisible", before);
            }
        }

        /// <summary>The theme button switches the window to the other palette; a second click switches it back.</summary>
        [Fact]
        public void ThemeButtonSwitchesThePalette()
        {
            bool skin = (bool)main.Field("BSkin");
            // The expected colour depends on the current palette: with BSkin true the window
            // should take ctTitle, otherwise ctitle1.
            Color other = (Color)main.Field(skin ? "ctTitle" : "ctitle1");
            Click("button46");
            try
            {
                // Both BSkin and BackColor are read in one call on the window's thread, after the
                // click.
                Assert.Equal((!skin, other.ToArgb()), main.Ui(() => ((bool)typeof(MainForm).GetField("BSkin", MainWindowFixture.Any).GetValue(main.Window), main.Window.BackColor.ToArgb())));
            }
            finally
            {
                // The second click returns the palette to what it was for later tests.
                Click("button46");
            }
        }

        /// <summary>The report page carries today's auto-test log below its titles.</summary>
        [Fact]
        public void PrintedReportPageCarriesTodaysLog()
        {
            // The log's prefix follows the UI language, which is judged by label1's text.
            string name = main.Text("label1") == "端口：" ? "自动测试_" : "AutoTest_";
            string log = Path.Combine(Service.ProgramDir, "TestAutotestLog", name + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // made is true only if no log exists yet, so only a file this test wrote is deleted
            // afterwards.
            bool made = !File.Exists(log);
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            if (made) File.WriteAllText(log, "SN: AB12345678 Step 1 pass");
            try
            {
                using (var page = new Bitmap(800, 300))
                {
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        // The handler is called directly with a PrintPageEventArgs over the
                        // bitmap's Graphics, so no printer is needed.
                        main.Call("printDocument1_PrintPage_1", main.Field("printDocument1"), new PrintPageEventArgs(g, new Rectangle(0, 0, 800, 300), new Rectangle(0, 0, 800, 300), null));
                    }
                    bool inked = false;
                    // Any non-white pixel in the band from y 75 to 94 and x 50 to 299 counts; both
                    // loops stop at the first one found.
                    for (int y = 75; y < 95 && !inked; y++)
                        for (int x = 50; x < 300 && !inked; x++)
                            inked = page.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
                    Assert.True(inked);
                }
            }
            finally
            {
                if (made) File.Delete(log);
            }
        }

        /// <summary>Print with no printer installed: the print dialog's OK gives the printing system's own refusal instead of an unhandled exception.</summary>
        [Fact]
        public void PrintWithoutAPrinterSaysSo()
        {
            using (new System.Threading.Timer(_ =>
            {
                // Matches the print dialog's form by type name; Replace strips the mnemonic
                // ampersand from button texts such as "&OK".
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                    dialog.BeginInvoke(new Action(() =>
                    {
                        All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK").PerformClick();
                    }));
            }, null, 1000, 1000))
                Click("button51");
            // Waits up to 1.5 s, ending early once a message has been shown.
            main.Pump(1500, () => main.Messages.Length > 0);
            // The expected text comes from a new InvalidPrinterException, so it matches the
            // framework's wording in whatever language it uses.
            Assert.Contains(new InvalidPrinterException(new PrinterSettings()).Message, main.Messages);
        }

        /// <summary>
        /// Yields the control itself followed by all its descendants, depth first.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));

        /// <summary>The version item shows the version of AutoUpdateInfo.xml.</summary>
        [Fact]
        public void VersionItemShowsTheVersion()
        {
            string texts = AnswerBoxes(() => ClickItem("当前软件版本号ToolStripMenuItem"));
            Assert.Contains("V" + Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetShinebusVersion(), texts);
        }

        /// <summary>Check for updates: a newer AutoUpdateInfo.xml on the update server gets its files downloaded to Update beside the program.</summary>
        [Fact]
        public void CheckForUpdatesDownloadsTheNewerVersion()
        {
            // A fresh temp folder acts as the update server, reached through its file URI.
            string server = Path.Combine(Path.GetTempPath(), "winjobs-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(server);
            File.WriteAllText(Path.Combine(server, "AutoUpdateInfo.xml"),
                "<?xml version=\"1.0\"?><AutoUpdateInfo><NewVersion>99.0.1</NewVersion><UpdateContent>fixes</UpdateContent><FileList><string>Renrano.exe</string></FileList></AutoUpdateInfo>");
            File.WriteAllText(Path.Combine(server, "Renrano.exe"), "new program");
            string info = Path.Combine(Renrano.Shinebus.Helper.AppConfig.Instance.TempPath, "AutoUpdateInfo.xml");
            // The installed AutoUpdateInfo.xml is kept so finally can write it back after the
            // check replaces it.
            string installed = File.ReadAllText(info);
            string url = VersionTracker.UrlFtp;
            // UrlFtp is static, so it is restored in finally to keep later tests on the usual
            // server.
            VersionTracker.UrlFtp = new Uri(server).AbsoluteUri;
            try
            {
                ClickItem("toolStripMenuItem_checkVersion");
                // Waits up to 10 s for a message naming the new version.
                main.Pump(10000, () => main.Messages.Contains("99.0.1"));
                Assert.Contains("新版本 99.0.1", main.Messages);
                Assert.Equal("new program", File.ReadAllText(Path.Combine(Renrano.Shinebus.Helper.AppConfig.Instance.TempPath, "Update", "Renrano.exe")));
            }
            finally
            {
                VersionTracker.UrlFtp = url;
                File.WriteAllText(info, installed);
                // Removes the downloaded files so the next check starts without an Update folder.
                Directory.Delete(Path.Combine(Renrano.Shinebus.Helper.AppConfig.Instance.TempPath, "Update"), true);
                Directory.Delete(server, true);
            }
        }

        /// <summary>The user manual item copies the manual from Config/ExportModual to the desktop.</summary>
        [Fact]
        public void UserManualIsCopiedToTheDesktop()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            Directory.CreateDirectory(desktop);
            string copy = Path.Combine(desktop, "UserManual_Shinebus.docx");
            // Deleting a missing file does not throw, and it ensures the compared copy is one this
            // click made.
            File.Delete(copy);
            string texts = AnswerBoxes(() => ClickItem("toolStripLabel_UserManual"));
            Assert.Contains(PubLangSer.Lang(Langs.BLExportSuccess), texts);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Service.ProgramDir, "Config", "ExportModual", "用户使用手册Shinebus.docx")), File.ReadAllBytes(copy));
        }

        /// <summary>Title bar: maximise caps the borderless window at the working area and marks it maximised; a second click restores it.
        /// (The window state itself is kept by a window manager, which Xvfb alone doesn't have.)</summary>
        [Fact]
        public void TitleBarMaximiseButtonMaximisesAndRestores()
        {
            // Reads the form's own flag for maximised, because the window state alone is not kept
            // without a window manager.
            bool Max() => (bool)typeof(MainForm).GetField("FormMaxflag", MainWindowFixture.Any).GetValue(main.Window);
            // Maximising changes MaximumSize, so it is saved for finally to restore.
            Size size = main.Ui(() => main.Window.MaximumSize);
            try
            {
                Click("button44");
                Assert.Equal((true, Screen.PrimaryScreen.WorkingArea.Size, FormBorderStyle.None), main.Ui(() => (Max(), main.Window.MaximumSize, main.Window.FormBorderStyle)));
                Click("button44");
                Assert.False(main.Ui(() => Max()));
            }
            finally
            {
                // If an assertion failed while maximised, one more click restores the window
                // before the size is put back.
                main.Ui(() => { if (Max()) main.Control<Button>("button44").PerformClick(); main.Window.MaximumSize = size; });
            }
        }
    }
}
