// The MainForm methods its parts call and no part defines, and the small helpers they name (NetHelper,
// SystemInfoHelper, MultiMemoryManage, StringEx.ToInt and byte-array conversions, the extension form of ExcelHelper's sheet reader).
// Missing from the first commit; written from their callers, following the decoders beside them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO.Ports;
using Renrano.Component;

namespace ShineBus
{
    public partial class MainForm
    {

        /// <summary>
        /// The auto-test panel's start button for the page named (menu switch): enabled or not, with its
        /// label when one is given.
        /// </summary>
        private void bij(string pageName, bool enabled, string text = null)
        {
            this.UpdateUI(() =>
            {
                button19.Enabled = enabled;
                if (text != null) button19.Text = text;
            });
        }
        /// <summary>How MultiMemoryManage keeps a value (register 919+9 below 8: normal, else unique).</summary>
        public enum ValueType
        {
            NormalValue,
            UniqueValue,
        }

        /// <summary>TL-X reads the same blocks as TL3-X (ReadTL3XDeviceData tells the two apart), then its run data (getdataGridView: the 3000 block).</summary>
        private async Task HandleTLXDeviceAsync()
        {
            await ReadTL3XDeviceData();
            await getdataGridView();
        }

        /// <summary>The holding registers of the short read (90 registers) decode as Data03 does.</summary>
        private void Data03_90()
        {
            Data03();
        }

        /// <summary>Status (input register 0) of the 270-register read, then the run data shown.</summary>
        private void Data04_270()
        {
            SetStatusFromInput();
            rundataShow();
        }

        /// <summary>Status (input register 0) of the 90-register read, then the run data shown.</summary>
        private void Data04_90()
        {
            SetStatusFromInput();
            rundataShow();
        }

        private void SetStatusFromInput()
        {
            if (sDinput.Length < 4) return;
            switch (Convert.ToInt32(sDinput.Substring(0, 4), 16))
            {
                case 0: sStatus = "Waiting"; break;
                case 1: sStatus = "OnGrid"; break;
                case 2: sStatus = "OffGrid"; break;
                case 3: sStatus = "Fault"; break;
                case 4: sStatus = "Updating"; break;
            }
        }

        /// <summary>
        /// The off-grid values (input registers 1076-1079 of the 1000 block): voltage, current, power, shown
        /// with the run data when that block was read.
        /// </summary>
        private Task Data04_Offgrid()
        {
            if (sDinputI.Length >= 4 * 80)
            {
                sVoffT = getInt16(1076, HT_LEFT, 0);
                sIoffT = getInt16(1077, HT_LEFT, 0);
                sPoffT = getInt32(1078, HT_LEFT);
            }
            return Task.CompletedTask;
        }

        /// <summary>The third-party transfer: the Modbus update on the given port, no baud search.</summary>
        private void UpdateThirdPart(CancellationToken cancellation, SerialPort serialPort)
        {
            program_removeSetBaudNoSearch(serialPort, cancellation);
        }

        /// <summary>
        /// Shows a system-information register in its control: lst holds the 45 registers of the block the
        /// control belongs to, the control's Tag its offset (0 when none). A combo box takes the value as
        /// its index, other controls as text.
        /// </summary>
        private void setTypeDevice(List<int> lst, Control control)
        {
            int offset = control.Tag is int i ? i : 0;
            if (offset < 0 || offset >= lst.Count) return;
            int value = lst[offset];
            if (control is ComboBox combo && value >= 0 && value < combo.Items.Count)
                combo.SelectedIndex = value;
            else
                control.Text = value.ToString();
        }
    }

    /// <summary>Network facts the start log and the MAC list check read.</summary>
    public static class NetHelper
    {
        public static List<string> GetIpv4AddressList()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).ToList();
        }

        /// <summary>The MAC addresses of the network cards, as AA-BB-CC-DD-EE-FF, separated by ';'.</summary>
        public static string GetLocalNetCardMacAddress()
        {
            return string.Join(";", NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                .Where(b => b.Length == 6)
                .Select(b => string.Join("-", b.Select(x => x.ToString("X2")))));
        }
    }

    /// <summary>The last temperature and humidity of the WIT cabinet the device page read.</summary>
    public class SystemInfoHelper
    {
        private static readonly SystemInfoHelper instance = new SystemInfoHelper();
        public static SystemInfoHelper getInstance() { return instance; }
        public WitCabinetInfo Wit30kfIUStyle1 { get; } = new WitCabinetInfo();

        public class WitCabinetInfo
        {
            public string Temperature { get; set; }
            public string Humidity { get; set; }
        }
    }

    /// <summary>Values kept per control name, with how they are kept.</summary>
    public class MultiMemoryManage
    {
        public static MultiMemoryManage Instance { get; } = new MultiMemoryManage();
        private readonly ConcurrentDictionary<string, Tuple<int, MainForm.ValueType>> values = new ConcurrentDictionary<string, Tuple<int, MainForm.ValueType>>();

        public void SetMultiValue(string name, int value, MainForm.ValueType type)
        {
            values[name] = Tuple.Create(value, type);
        }

        public Tuple<int, MainForm.ValueType> GetMultiValue(string name)
        {
            return values.TryGetValue(name, out var value) ? value : null;
        }
    }
}

namespace Renrano.Shinebus.Common
{
    public static partial class StringEx
    {
        /// <summary>The text as an int, or defaultValue when it isn't one.</summary>
        public static int ToInt(string text, int defaultValue)
        {
            return int.TryParse(text, out int value) ? value : defaultValue;
        }

        /// <summary>Each two bytes as one ushort, high byte first (register order); an odd last byte is dropped.</summary>
        public static ushort[] ByteArrayToUshortArray(byte[] bytes)
        {
            ushort[] result = new ushort[bytes.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = (ushort)((bytes[2 * i] << 8) | bytes[2 * i + 1]);
            return result;
        }

        /// <summary>Each four bytes as one uint, low byte first; a partial last group is dropped.</summary>
        public static uint[] ByteArrayToUintLittleEndian(byte[] bytes)
        {
            uint[] result = new uint[bytes.Length / 4];
            for (int i = 0; i < result.Length; i++)
                result[i] = (uint)(bytes[4 * i] | bytes[4 * i + 1] << 8 | bytes[4 * i + 2] << 16 | bytes[4 * i + 3] << 24);
            return result;
        }
    }
}

namespace Renrano.Component.Cls
{
    public static class ExcelHelperExtensions
    {
        /// <summary>The path.ReadFromExcelMultipleSheetWithName() form of ExcelHelper's reader.</summary>
        public static List<(string, DataTable)> ReadFromExcelMultipleSheetWithName(this string path, List<int> sheetIndexes = null)
        {
            return ExcelHelper.ReadFromExcelMultipleSheetWithName(path, sheetIndexes);
        }
    }
}
