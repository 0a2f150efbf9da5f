// Types and members the AutoCal parts name and no file of the first commit declares, each in the
// plainest form its uses imply. Most serve methods that nothing in the program calls
// (CommandProcesser._Task_ReceiveFramesAsync/DoWorkAsync, UITaskProcesser.AutoNewThreadProcessLogic/
// ValidateAutoConfigDatas, CommandProcesser.FirmWareUpdateReadResponseAsyncBoolean): where the uses
// show no behaviour (the Uniform request packer, the received-data pool, the real-time reply check),
// the member says so when called instead of guessing at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.CANBasic.Models;
using Renrano.Core;
using ShineBus.Model;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>Message subjects by kind; 同步 carries the CAN frames a firmware update waits for.</summary>
    public static class Messages
    {
        public static readonly MessageSubjects 同步 = new MessageSubjects();
    }

    public class MessageSubjects
    {
        public ISubject<MessageStatus> _dataReceivedSubjectWithModel = new Subject<MessageStatus>();
    }

    /// <summary>The register protocol of the product.</summary>
    public enum ProtocolMode
    {
        Renrano,
        Uniform,
    }

    /// <summary>Builds Uniform-protocol requests.</summary>
    public static class Uniform
    {
        public static List<byte> PackageUniformRead(ProtocolMode mode, int address, byte count, byte arg1, byte arg2, byte[] buffer)
        {
            throw new NotSupportedException("The Uniform request format is not part of these sources.");
        }
    }

    public class OperationResult
    {
        public bool Result { get; set; }
    }

    /// <summary>Subjects of received data, one a key.</summary>
    public class DataReceivedPool
    {
        public Task<bool> GetOrCreateSubjectAsync(string key, List<string> names, Action<OperationResult, object> isOkCallBack = null, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("The received-data pool is not part of these sources.");
        }
    }

    public partial class CommandProcesser
    {
        private const string Challengecapabilityoptionconfiguration = nameof(Challengecapabilityoptionconfiguration);
        private const string Uart2DataFrame = nameof(Uart2DataFrame);
        private const string Uart3DataFrame = nameof(Uart3DataFrame);
        private const string NumberGroupsOfPeakvalleyelectricityPdtUThd = nameof(NumberGroupsOfPeakvalleyelectricityPdtUThd);
        private const string PdtNormalCal = nameof(PdtNormalCal);
        private const string PkgVersion = nameof(PkgVersion);
        private const string SunNormalCal = nameof(SunNormalCal);

        private static readonly ProtocolMode PdtModeRenrano = ProtocolMode.Renrano;
        private static readonly ProtocolMode PdtModeUniform = ProtocolMode.Uniform;
        public static ProtocolMode CurrentPdtProtocol = ProtocolMode.Renrano;

        private readonly DataReceivedPool _dataReceivedPool = new DataReceivedPool();

        /// <summary>The real-time read instruction handed to TestContext.NewAddressReplyRuntime.</summary>
        public object InstructionRealTime37_3;
    }

    public partial class VM_AutoUConfigueModel
    {
        public int Addr { get; set; }
        public string Item { get; set; } = string.Empty;
        public string ClassName { get; set; } = string.Empty;
        public string target_model { get; set; } = string.Empty;
        public UniformModelModel new_address { get; set; }
        public string variable_mapping_point { get; set; } = string.Empty;
    }

    /// <summary>A row of the original address table (its register model).</summary>
    public class DataGridViewOriginalModel
    {
        public OriginalAddressModel BasieAddressModel { get; set; }
    }

    public class OriginalAddressModel : VM_UniformModelMVVMModel
    {
        public string ModelWayBecomeById { get; set; } = string.Empty;
    }

    /// <summary>Checks a real-time table's reply.</summary>
    public static class TestContext
    {
        public static bool NewAddressReplyRuntime(object canSignal, Socket clientSocket, object instruction, object pcan, List<DataModelDifferent> differents, object targetModel, string modelWayBecomeById)
        {
            throw new NotSupportedException("The real-time reply check is not part of these sources.");
        }
    }

    /// <summary>The instructions a script row may name.</summary>
    public enum InstructionTypeEnum
    {
    }

    /// <summary>The communication ports a script row may name.</summary>
    public enum EnumDevice
    {
    }

    /// <summary>A combo-box column whose items come from a bound source.</summary>
    public class IItemSource_DataGridViewCmbEditColumn : DataGridViewComboBoxColumn
    {
        public List<Binding> DataBindings { get; } = new List<Binding>();
    }

    public partial class UITaskProcesser
    {
        private List<DataGridViewOriginalModel> vm_originaldatamodel = new List<DataGridViewOriginalModel>();
        public object CanSignal;
        public Socket gClientSocket;
        public object m_pcanasp;
        public object TargetModelInstance;

        /// <summary>Writes a line to the step output.</summary>
        public void AddInfoToTextBoxR(string text, bool isError)
        {
            OutPutMessage?.Invoke(text);
        }
    }

    public partial class AutoUpdateModel
    {
        // Fields, not properties: the xlsx columns and the export's link columns are placed by the
        // order of the properties.
        public string MODEL = string.Empty;
        public string ProgramDllPath = string.Empty;
        public string ProgramPath = string.Empty;
    }

    public partial class UCAutoUpdate
    {
        /// <summary>Program paths by model (MODEL without "%"), for the runs that switch models.</summary>
        public static Dictionary<string, (string ProgramDllPath, string ProgramPath)> ModelParams = new Dictionary<string, (string, string)>();

        /// <summary>Sets the row's program paths for its model; false when the model has none.</summary>
        private bool GetModelParam(AutoUpdateModel model)
        {
            if (!ModelParams.TryGetValue(model.MODEL.Replace("%", ""), out var param))
            {
                RichboxOutputStrings("没有找到型号参数:" + model.MODEL);
                return false;
            }
            model.ProgramDllPath = param.ProgramDllPath;
            model.ProgramPath = param.ProgramPath;
            return true;
        }

        /// <summary>Removes the previous run's logs before a differential run.</summary>
        private bool DeleteBsDiffLogfile() => DeleteLogfile();

        /// <summary>
        /// The device work of the run whose button reads "停止": the differential update (button3),
        /// the differential update over the USB link (button_BS_Use_COM), or the update over the USB
        /// link (button_VersionSec, on that link's row; SerialPortOutput_Updateanother resets it). Meanwhile the screen's
        /// downloader reads the inverter on the main window's port (LoopSendSystemInformations) until the run ends.
        /// </summary>
        private async Task ModbusInitialDeviceSync(object state)
        {
            if (button3.Text == "停止")
                await LineUpdateAutoUpdate(listResult);
            else if (button_BS_Use_COM.Text == "停止")
                await LongRunningBSUpdateUIteAsync(cancellationTokenSourceMain.Token);
            else
            {
                _ = LoopSendSystemInformations(cancellationTokenSourceMain.Token);   // the firmware goes over the USB link
                await SerialPortOutput_Updateanother();
            }
        }
    }

    /// <summary>
    /// The TCP link to the software-test host that a run is stopped through: one line
    /// "user command" a call. Host and Port are settings (this machine by default).
    /// </summary>
    public static class TcpClientCSharp
    {
        public static string userName = Environment.UserName;
        public static string Host = "127.0.0.1";
        public static int Port = 8899;

        public static async Task SendCommandSoftWareTestTCPClient(string user, string command)
        {
            using (var client = new TcpClient())
            {
                await client.ConnectAsync(Host, Port);
                byte[] data = Encoding.UTF8.GetBytes(user + " " + command + "\r\n");
                await client.GetStream().WriteAsync(data, 0, data.Length);
            }
        }
    }
}
