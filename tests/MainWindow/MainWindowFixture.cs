using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus;
using Tests.Forms;
using Xunit;

// The window is one per process and its tests share its pages and port: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.MainWindow
{
    /// <summary>Every class that acts on the main window is in this collection: [Collection(MainWindowCollection.Name)].</summary>
    [CollectionDefinition(Name)]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
        public const string Name = "MainWindow";
    }

    /// <summary>
    /// The main program's one start in this test process, as ShineBus.Program.Main makes it: the component plugin,
    /// the pages (RegisterSubUI, which may run only once), the login (Super as 售服工程师, a role with its menu),
    /// then the main window as the IApplication, its message loop on its own STA thread, with the serial device
    /// stand-in on /dev/ttyUSB50 (or the link MAINWINDOW_LINK names) chosen as its port. Message boxes are closed with OK and their texts kept in
    /// Messages. Tests act on the window through Ui (on the window's thread).
    /// </summary>
    public sealed class MainWindowFixture : IDisposable
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        public readonly DeviceFixture Device;
        public readonly MainForm Window;
        private readonly System.Threading.Timer closer;
        /// <summary>The texts of the message boxes shown (each is closed with OK).</summary>
        public string Messages = "";

        public MainWindowFixture()
        {
            Device = new DeviceFixture(Environment.GetEnvironmentVariable("MAINWINDOW_LINK") ?? "/dev/ttyUSB50", MainWindowDevice.Registers());
            MainForm started = null;
            Exception failed = null;
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                try
                {
                    DuiHelper.LanguageHandler = PubLangSer.Lang;
                    IPlugin plugin = new Renrano.Component.Component_Plugin();
                    plugin.RegisterService();
                    plugin.Init();
                    Renrano.Shinebus.Helper.ShinebusHelperMainUI.RegisterSubUI();
                    if (!LoginApp.FrmLogin.Login("Super", "<SUPER_PASSWORD>", "售服工程师", out string message)) throw new InvalidOperationException(message);
                    IOC.Default.Register<Renrano.Core.Interface.IApplication, MainForm>();
                    started = (MainForm)IOC.Default.GetInstance<Renrano.Core.Interface.IApplication>();
                    started.Shown += (s, e) => ready.Set();
                }
                catch (Exception e)
                {
                    failed = e;
                    ready.Set();
                    return;
                }
                Application.Run(started);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // message boxes of any thread (the auto test shows its end on its worker thread), each answered once
            var answered = new System.Collections.Generic.HashSet<Form>();
            closer = new System.Threading.Timer(_ =>
            {
                try
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated).ToList())
                        if (answered.Add(box))
                            box.BeginInvoke(new Action(() => { Messages += box.GetType().GetField("msgbox_text", Any)?.GetValue(box) + "\n"; box.DialogResult = DialogResult.OK; }));
                }
                catch (InvalidOperationException) { }   // the list changed while read: next tick
            }, null, 500, 500);
            if (!ready.WaitOne(60000)) throw new TimeoutException("the main window did not show");
            if (failed != null) throw new InvalidOperationException("the program's start failed", failed);
            Thread.Sleep(2000);   // the load's own timers and threads settle
            Window = started;
            ChoosePort();
        }

        private int mark;

        /// <summary>What the device stand-in took and answered since the test began (BeginTest).</summary>
        public string Frames => Device.Output.Substring(mark);

        /// <summary>Each test begins here: the device's output and the messages so far are set aside, the port chosen afresh.</summary>
        public void BeginTest()
        {
            mark = Device.Output.Length;
            Messages = "";
            ChoosePort();
            // a reply an earlier job left unread on the link is dropped
            var port = (System.IO.Ports.SerialPort)typeof(MainForm).GetField("serialPort1", Any).GetValue(Window);
            Ui(() => { if (port.IsOpen) port.Close(); port.PortName = Device.Link; port.Open(); });
            Thread.Sleep(300);
            Ui(() => { if (port.IsOpen) port.DiscardInBuffer(); port.Close(); });
        }

        /// <summary>Points the window at the stand-in (port, 9600, single device) as the user picks them; the page helper's port is closed.</summary>
        public void ChoosePort() => Ui(() =>
        {
            var port = Control<ComboBox>("cbPortName");
            if (!port.Items.Contains(Device.Link)) port.Items.Add(Device.Link);
            port.SelectedItem = Device.Link;
            Control<ComboBox>("comboBox2").SelectedItem = "9600";
            Control<ComboBox>("combobox_slave").SelectedIndex = 0;
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.ConfigSerialport(typeof(MainForm).Name, Device.Link, "9600");
            var helper = Renrano.Shinebus.Helper.ShinebusHelperMainUI.DeviceInstance?.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper;
            if (helper != null && helper.IsConnected) helper.closeSerial();
        });

        /// <summary>Closes the shared port helper (the auto test's), as a page switch does, so serialPort1 has the link alone.</summary>
        public void FreePort()
        {
            var helper = Renrano.Shinebus.Helper.ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper;
            Ui(() => { if (helper.IsConnected) helper.closeSerial(); });
        }

        /// <summary>Runs f on the window's thread; a call that doesn't return within a minute fails.</summary>
        public T Ui<T>(Func<T> f)
        {
            IAsyncResult r = Window.BeginInvoke(f);
            if (!r.AsyncWaitHandle.WaitOne(60000)) throw new TimeoutException("the window's thread is blocked; messages: " + Messages);
            return (T)Window.EndInvoke(r);
        }

        public void Ui(Action a) => Ui(() => { a(); return 0; });

        public object Field(string name) => Ui(() => typeof(MainForm).GetField(name, Any).GetValue(Window));

        public Control Control(string name) => (Control)typeof(MainForm).GetField(name, Any).GetValue(Window);

        public T Control<T>(string name) where T : Control => (T)Control(name);

        /// <summary>A control's text, read on the window's thread.</summary>
        public string Text(string name) => Ui(() => Control(name).Text);

        /// <summary>Calls a method of the window on its thread.</summary>
        public object Call(string name, params object[] args) =>
            Ui(() => typeof(MainForm).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Window, args));

        /// <summary>
        /// Runs action (which opens a file dialog), typing path into the dialog and pressing button ("Open"/"Save"), as a user
        /// does, once the dialog's folder view has made its thumbnails (Mono makes them on a thread of its own).
        /// </summary>
        public void ChooseFile(string path, string button, Action action)
        {
            var chooser = new System.Threading.Timer(_ =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().FullName.Contains("FileDialog") || f.GetType().Name == "DialogForm").ToList())
                    dialog.BeginInvoke(new Action(() =>
                    {
                        if (MakingThumbnails(dialog)) return;
                        var all = new System.Collections.Generic.List<Control>();
                        Action<Control> walk = null;
                        walk = c => { all.Add(c); foreach (Control k in c.Controls) walk(k); };
                        walk(dialog);
                        all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        all.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                    }));
            }, null, 1000, 1000);
            try
            {
                action();
            }
            finally
            {
                chooser.Dispose();
            }
        }

        /// <summary>Whether the file view's thumbnail thread is still at work (it holds its lock while it hands each one over).</summary>
        private static bool MakingThumbnails(Form dialog)
        {
            object owner = dialog.GetType().GetField("owner", Any)?.GetValue(dialog);
            object view = owner == null ? null : typeof(FileDialog).GetField("mwfFileView", Any).GetValue(owner);
            object creator = view?.GetType().GetField("thumbCreator", Any).GetValue(view);
            if (creator == null) return false;
            object gate = creator.GetType().GetField("lockobject", Any).GetValue(creator);
            if (!Monitor.TryEnter(gate)) return true;
            Monitor.Exit(gate);
            return false;
        }

        /// <summary>Waits up to ms for until (checked on the window's thread).</summary>
        public void Pump(int ms, Func<bool> until = null)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end && (until == null || !Ui(until)))
                Thread.Sleep(100);
        }

        public void Dispose()
        {
            closer.Dispose();
            try { Ui(() => ((System.IO.Ports.SerialPort)typeof(MainForm).GetField("serialPort1", Any).GetValue(Window)).Close()); } catch (Exception) { }
            Device.Dispose();
        }
    }
}
