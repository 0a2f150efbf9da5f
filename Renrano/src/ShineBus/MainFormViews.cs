// The controls and pages the main window opens or names that no file of the first commit defines. Missing from
// the first commit; each written from its callers (MainForm*, ShinebusHelperMainUI, the AutoCal screens) in its
// plainest working form, in the namespace those callers resolve it from.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.Common.Shinebus_interface;
using ShineBus.Model;
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.UI.EEPROMAnalysis
{
    /// <summary>
    /// The EEPROM analysis page: the one-key export screen (UC_AutoProcess) under the name the menu, the
    /// language keys and the main window use; the main window hands it its readers and writers through
    /// the static delegates.
    /// </summary>
    public partial class UC_EepromAnalysis : UC_AutoProcess
    {
        public static Func<string, CancellationToken, SerialPort, ServerSerialPort, Task> RecordFileUseSerialPortNoSearch;

        /// <summary>The EEPROM workbook (under Config\AutoUpdateVerSecDirectory\EEPROM) the last run used.</summary>
        public static string CurrentxlsxFileName;

        /// <summary>UC_AutoProcess's StartAndStopActionStrings, declared here so that `using static UC_EepromAnalysis` sees it.</summary>
        public static new Action<string> StartAndStopActionStrings { get => UC_AutoProcess.StartAndStopActionStrings; set => UC_AutoProcess.StartAndStopActionStrings = value; }

        public UC_EepromAnalysis(Device device) : base(device)
        {
        }
    }
}

namespace Renrano.Shinebus.UI
{
    /// <summary>The one-click auto test page: starts the test the main window registers, or cancels it.</summary>
    public class UC_AutoOneClickTest : BaseUI
    {
        public static Action CancelAutoTest;

        public UC_AutoOneClickTest(Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_AutoOneClickTest));
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            Button start = new Button { Text = PubLangSer.Lang(Langs.UC_AutoOneClickTest), AutoSize = true };
            Button cancel = new Button { Text = "Cancel", AutoSize = true };
            start.Click += async (s, e) =>
            {
                if (StartActionAsync.TryGetValue(typeof(UC_AutoOneClickTest), out Func<Task> run))
                    await run();
            };
            cancel.Click += (s, e) => CancelAutoTest?.Invoke();
            buttons.Controls.Add(start);
            buttons.Controls.Add(cancel);
            Controls.Add(buttons);
            buttons.BringToFront();
        }
    }

    /// <summary>
    /// The code-difference correction: a file chosen here is handed to the main window (SendStringEEpromExp)
    /// or to the auto-update screens (SendStringAutoupdatebsUpdate) to be sent to the device.
    /// </summary>
    public class UC_CodeDifferent : UserControl
    {
        public static Func<string, typeFile, CancellationToken, Task> SendStringAutoupdatebsUpdate;
        public Func<string, typeFile, CancellationToken, Task> SendStringEEpromExp;

        private readonly TextBox txtPath = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
        private CancellationTokenSource cts;

        public UC_CodeDifferent()
        {
            cbType.Items.AddRange(new object[] { typeFile.EEpromfile, typeFile.bin, typeFile.hex });
            cbType.SelectedIndex = 0;
            Button browse = new Button { Text = "...", Width = 30, Dock = DockStyle.Right };
            Button send = new Button { Text = "Send", AutoSize = true };
            Button update = new Button { Text = "Update", AutoSize = true };
            browse.Click += (s, e) =>
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                    if (dialog.ShowDialog() == DialogResult.OK) txtPath.Text = dialog.FileName;
            };
            send.Click += async (s, e) => await Run(SendStringEEpromExp);
            update.Click += async (s, e) => await Run(SendStringAutoupdatebsUpdate);
            Panel line = new Panel { Dock = DockStyle.Top, Height = 26 };
            line.Controls.Add(txtPath);
            line.Controls.Add(browse);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttons.Controls.Add(cbType);
            buttons.Controls.Add(send);
            buttons.Controls.Add(update);
            Controls.Add(buttons);
            Controls.Add(line);
        }

        private async Task Run(Func<string, typeFile, CancellationToken, Task> sender)
        {
            if (sender == null) return;
            cts = new CancellationTokenSource();
            await sender(txtPath.Text, (typeFile)cbType.SelectedItem, cts.Token);
        }

        /// <summary>
        /// Makes the binary-diff patch from the old firmware (oldPath) to the new one (newPath); onSucceed
        /// gets a message and the patch path, onError the reason. No binary-diff generator is part of the
        /// tool or served here, so no patch is made and onError says so.
        /// </summary>
        public Task ActionStartButtonsBdDIff(List<string> names, CancellationToken cancellationToken, int oldIndex, int newIndex,
            string oldPath, string newPath, Action<string> onError, Action<string, string> onSucceed)
        {
            return Task.Run(() => onError?.Invoke("no binary-diff patch generator is available"));
        }
    }
}

namespace Renrano.Shinebus.Frm
{
    /// <summary>
    /// The WIT device-information sheet (BDCInfo.xlsx, sheet UC_WIT30KDeviceInfor): its items are read in
    /// blocks of ReadCount registers.
    /// </summary>
    public class UC_WIT30KDeviceInfor : Renrano.Shinebus.UI.BaseUI
    {
        public static int ReadCount = 100;
        private Dictionary<string, List<ushort>> addressList = new Dictionary<string, List<ushort>>();

        public UC_WIT30KDeviceInfor(Device device) : base(device)
        {
            IUserControlCreate create = IOC.Default.GetInstance<IUserControlCreate>();
            if (create != null)
                create.ToInitial(typeof(UC_WIT30KDeviceInfor), this, out addressList, ReadCount);
        }

        /// <summary>Asks the device for every register block of the sheet (function code = dictionary key).</summary>
        public void ReadAddressRegister()
        {
            foreach (var item in addressList)
                foreach (ushort start in item.Value)
                    downloader.ReadArrayRegisterData(byte.Parse(item.Key), CommonHelper.DeviceAdd, start, nameof(UC_WIT30KDeviceInfor), (short)ReadCount);
        }
    }

    /// <summary>The MAX voltage/temperature sheet (BDCInfo.xlsx, sheet UC_VoltTempMAX), read in blocks of ReadCount.</summary>
    public class UC_VoltTempMAX : UserControl
    {
        public static int ReadCount = 100;
    }
}

namespace ShineBus.UI
{
    /// <summary>The dry-contact settings page.</summary>
    public class UC_DryContactFunction : Renrano.Shinebus.UI.BaseUI
    {
        public UC_DryContactFunction()
        {
            Renrano.Shinebus.UI.PlainView.Fill(this, nameof(UC_DryContactFunction));
        }

        public UC_DryContactFunction(Device device) : base(device)
        {
            Renrano.Shinebus.UI.PlainView.Fill(this, nameof(UC_DryContactFunction));
        }
    }

    /// <summary>The energy-flow view on the device page: the eight values the main window reads for it.</summary>
    public class EmsUi : UserControl
    {
        private readonly Label[] values = new Label[8];

        public EmsUi()
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = new Label { AutoSize = true, Text = "0" };
                flow.Controls.Add(values[i]);
            }
            Controls.Add(flow);
        }

        public void UpdateUI(params int[] data)
        {
            for (int i = 0; i < values.Length && i < data.Length; i++)
                values[i].Text = data[i].ToString();
        }
    }

    /// <summary>
    /// Joins two firmware files into one (the first followed by the second) and hands the joined file to the
    /// main window's update (RecordFile).
    /// </summary>
    public class UC_BinFileCombine : UserControl
    {
        public static Func<string, Task> RecordFile;
        private readonly TextBox txtFirst = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox txtSecond = new TextBox { Dock = DockStyle.Top };
        private readonly Button btnCombine = new Button { Dock = DockStyle.Top };

        public UC_BinFileCombine()
        {
            btnCombine.Click += async (s, e) =>
            {
                string joined = Combine(txtFirst.Text, txtSecond.Text);
                if (joined != null && RecordFile != null) await RecordFile(joined);
            };
            Controls.Add(btnCombine);
            Controls.Add(txtSecond);
            Controls.Add(txtFirst);
            transFun();
        }

        /// <summary>The joined file (beside the first, "_combine" added), or null when a file is missing.</summary>
        public static string Combine(string first, string second)
        {
            if (!File.Exists(first) || !File.Exists(second)) return null;
            string joined = Path.Combine(Path.GetDirectoryName(first), Path.GetFileNameWithoutExtension(first) + "_combine" + Path.GetExtension(first));
            using (FileStream output = File.Create(joined))
            {
                byte[] a = File.ReadAllBytes(first);
                byte[] b = File.ReadAllBytes(second);
                output.Write(a, 0, a.Length);
                output.Write(b, 0, b.Length);
            }
            return joined;
        }

        /// <summary>Sets the texts in the current language.</summary>
        public void transFun()
        {
            btnCombine.Text = PubLangSer.Lang(Langs.测试) == "1" ? "合并" : "Combine";
        }
    }

    /// <summary>System-information settings: the controls each shown from the register block (905, 919) given in dicAddCtrl.</summary>
    public class UC_SystemInformationSet : UserControl
    {
        public Dictionary<Control, int> dicAddCtrl = new Dictionary<Control, int>();
    }
}

namespace ShineBus.Frm
{
    /// <summary>The AC grid information of the JP/US split-phase models, read through the main window's reader.</summary>
    public class UC_JPTLXACGridInfo : UserControl
    {
        public Func<byte, ushort, string, Task<List<int>>> ToReadData;
        /// <summary>Input-register blocks shown here.</summary>
        public List<ushort> paraShorts = new List<ushort>();
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public UC_JPTLXACGridInfo()
        {
            Controls.Add(list);
        }

        public async Task ToRead()
        {
            if (ToReadData == null) return;
            foreach (ushort start in paraShorts)
            {
                List<int> data = await ToReadData(4, start, "9");
                for (int i = 0; i < data.Count; i++)
                    SetValue(start + i, data[i]);
            }
        }

        private void SetValue(int address, int value)
        {
            string text = address + ": " + value;
            int index = list.FindString(address + ":");
            if (index >= 0) list.Items[index] = text; else list.Items.Add(text);
        }
    }

    /// <summary>The PV strings of SPH12~30K: the main window reads the blocks in paraShorts while it is shown.</summary>
    public class UC_SPH12_30K_PVInfo : UserControl
    {
        public List<ushort> paraShorts = new List<ushort>();
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public UC_SPH12_30K_PVInfo()
        {
            Controls.Add(list);
        }

        public void Clear()
        {
            list.Items.Clear();
        }
    }
}
