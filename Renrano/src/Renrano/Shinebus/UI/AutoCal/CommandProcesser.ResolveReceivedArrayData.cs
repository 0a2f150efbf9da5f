/*
 * Decodes a serial register reply, given as a list of register values with a start address,
 * function code and slave number, into text values for the register models in
 * lstElectricInformationModel. ResolveReceivedArrayData first publishes the raw reply bytes on the
 * static _dataReceivedReadDataSubject, then decodes each matched model, stores the text in its
 * Value, and hands the requesting model its own text and the whole register list once decoding
 * ends. ResolveReceivedArrayDataTemp runs the same matching and decoding but only fills the linked
 * VM_AutoUConfigueModel entries. Both post the touched entries in one batch to
 * UCAutoUpdateVerSec.messageChannel. MessageStatusuCus and its view model wrap a message record
 * for binding.
 */
using Renrano.CANBasic.Models;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.DuiHelpers.MVVM;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using OpenCvSharp.Flann;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using static Renrano.Shinebus.UI.AutoCal.CommandProcesser;
using static System.Net.WebRequestMethods;
using File = System.IO.File;

using ScottPlot.WinForms;
using ScottPlot;
using System.Security.Policy;
using ScottPlot.Plottables;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// 数据流式处理类
    /// </summary>
    public partial class CommandProcesser
    {
        static readonly object lockObj = new object();
        public static Subject<Unit> _taskCompletedSubject = new Subject<Unit>();
        /// <summary>
        /// Static, so every CommandProcesser instance shares it; ResolveReceivedArrayData pushes
        /// each non-empty raw reply here before any register is decoded, so subscribers still get
        /// the bytes when decoding later throws.
        /// </summary>
        public static ISubject<byte[]> _dataReceivedReadDataSubject = new Subject<byte[]>();
        /// <summary>
        /// 解析从站（解析模组）串口接收数据并更新相应寄存器的值
        /// </summary>
        /// <param name="serialPortSendModel">调用对象</param>
        /// <param name="ReceivedListData">接收数据</param>
        /// <param name="firstAdd">数据起始地址</param>
        /// <param name="str">显示数据</param>
        /// <param name="sRecvCode">功能码</param>
        /// <param name="SalveCode">从机站号</param>
        public void ResolveReceivedArrayData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> ReceivedListData, ushort firstAdd, string str, string sRecvCode, ushort SalveCode)
        {
            // Stays null unless the requesting model itself is matched and decoded; the finally
            // block then leaves that model's ReturnReadValue untouched.
            string returnReadValue = null;
            try
            {
                // Collects the linked configuration entries of every decoded model, to be posted
                // in one batch after the whole reply is walked.
                var resolveReceivedArrayDataToMessage = new List<VM_AutoUConfigueModel>();

                // The builder holds the reply as a hex string, which is turned back into bytes for
                // the subject.
                if (serialPortSendModel.ReceivedBytesStringBuilder != null)
                    if (!string.IsNullOrEmpty(serialPortSendModel.ReceivedBytesStringBuilder.ToString()))
                        _dataReceivedReadDataSubject.OnNext(DuiHelperConvert.StrToHexByte(serialPortSendModel.ReceivedBytesStringBuilder.ToString()));
                // Index i is both the position in ReceivedListData and the offset from firstAdd,
                // so a reply starting at firstAdd 100 maps entry 2 to address 102.
                for (int i = 0; i < ReceivedListData.Count; i++)
                {
                    int add = firstAdd + i;

                    // The function code arrives as hex text, so "03" gives 3 and "10" gives 16;
                    // text that is not hex throws, which abandons the decode but still runs the
                    // finally block.
                    ushort dataCode = Convert.ToUInt16(sRecvCode, 16);
                    // A model matches on three string or hex comparisons: its StartAddress text
                    // must equal the computed address, its trimmed FuncCode parsed as hex must
                    // equal the reply's code, and its ColCount text must equal the slave number.
                    // Several models may share one address, and a model whose FuncCode is not
                    // valid hex throws here.
                    var vM_UniformModelMVVMModels = lstElectricInformationModel.FindAll(o =>
                         o.StartAddress == add.ToString() && dataCode == Convert.ToUInt16(o.FuncCode.Trim(), 16)
                && o.ColCount.ToString().Equals(SalveCode.ToString())).ToList();
                    // When no model matches the current address, decoding moves on to the next
                    // register in the reply.
                    if (vM_UniformModelMVVMModels == null || vM_UniformModelMVVMModels.Count == 0)
                        continue;
                    // Each matching model is decoded on its own from the same register index, so
                    // two models on one address can read it as different types.
                    for (int j = 0; j < vM_UniformModelMVVMModels.Count; j++)
                    {
                        VM_UniformModelMVVMModel model = vM_UniformModelMVVMModels[j];
                        string value = "";
                        // A model whose Count, Type or Ratio does not parse is skipped entirely:
                        // it gets no Value, is not added to the batch and cannot supply the return
                        // value.
                        if (model != null && int.TryParse(model.Count, out int count) && Enum.TryParse<ReadRegisterType>(model.Type, out ReadRegisterType registerType) && double.TryParse(model.Ratio, out double ratio))
                        {
                            // A model-supplied decoder gets the model, the index, the full
                            // register list, the address and the function code text, so it may
                            // read any registers after i; its result bypasses the switch and the
                            // DataSource mapping below.
                            if (model.ToResolveAction != null)
                                value = model.ToResolveAction?.Invoke(model, i, ReceivedListData, add, sRecvCode);
                            else
                            {
                                switch (registerType)
                                {
                                    case ReadRegisterType.S16:
                                        // S16 and U16 always combine register i with register i+1,
                                        // whatever Count says.
                                        value = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        break;
                                    case ReadRegisterType.U16:
                                        value = DuiHelperModbusProtocol.GetTwoRegisterValue(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        break;
                                    case ReadRegisterType.BitS16:
                                        // With Count 2 the value spans registers i and i+1; any
                                        // other Count reads register i alone.
                                        if (count == 2)
                                            value = DuiHelperModbusProtocol.GetTwoRegisterU16Value(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        else
                                            value = DuiHelperModbusProtocol.GetUshortRegister(ratio, (ushort)ReceivedListData[i]);
                                        break;
                                    case ReadRegisterType.BitU16:
                                        if (count == 2)
                                            value = DuiHelperModbusProtocol.GetTwoRegister16Value(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        else
                                            value = DuiHelperModbusProtocol.GetUshortRegister(ratio, (short)ReceivedListData[i]);
                                        break;
                                    case ReadRegisterType.Bit:
                                        // Startbit and RowCount must both parse; otherwise value
                                        // stays empty for this model.
                                        if (ushort.TryParse(model.Startbit, out ushort start) && int.TryParse(model.RowCount, out int rowcount))
                                        {
                                            value = DuiHelperModbusProtocol.ReadValue(rowcount, start, (ushort)ReceivedListData[i]).ToString();
                                        }
                                        break;
                                    case ReadRegisterType.Hex:
                                        // Each of the Count registers from i onward yields two
                                        // characters, high byte first: on a little-endian machine
                                        // a register 0x4142 gives bytes 42 41, reversed to 41 42,
                                        // which read as "AB". NUL bytes are dropped, so a register
                                        // 0x4100 gives just "A".
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            value += strStr1.Replace("\0", "");
                                        }
                                        break;
                                    // This type leaves value empty, so only a unit, if any, ends
                                    // up in Value.
                                    case ReadRegisterType.失败:
                                        break;
                                    case ReadRegisterType.失败2:
                                        // Decoded exactly like Hex, NUL bytes removed.
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            value += strStr1.Replace("\0", "");
                                        }
                                        break;
                                    case ReadRegisterType.Hex3:
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            // Unlike Hex, NUL bytes are kept, so 0x4100 gives "A"
                                            // followed by a NUL character.
                                            value += strStr1;
                                        }
                                        break;
                                    case ReadRegisterType.BitValue8:
                                        // These three types call ReadValue with fixed arguments,
                                        // in the same order the Bit case passes RowCount and
                                        // Startbit.
                                        value = DuiHelperModbusProtocol.ReadValue(8, 0, (ushort)ReceivedListData[i]).ToString();
                                        break;
                                    case ReadRegisterType.BitValue5:
                                        value = DuiHelperModbusProtocol.ReadValue(4, 4, (ushort)ReceivedListData[i]).ToString();
                                        break;
                                    case ReadRegisterType.BitValue40:
                                        value = DuiHelperModbusProtocol.ReadValue(4, 0, (ushort)ReceivedListData[i]).ToString();
                                        break;

                                }
                                // Only built-in decodes reach this mapping, and only when the
                                // model has a Name and a DataSource; colons become spaces and the
                                // ends are trimmed, so ":Mode " becomes "Mode", and an empty
                                // lookup result keeps the decoded value.
                                if (model.Name != null && !string.IsNullOrEmpty(model.DataSource))
                                {
                                    var aaaa = model.DataSource.Replace(':', ' ').Trim();
                                    var aaaaa = ControlCmdData.GetDataSource(value, aaaa);
                                    if (!string.IsNullOrEmpty(aaaaa))
                                    {
                                        value = aaaaa;
                                    }
                                }
                            }

                            // The unit is added after any mapping, so value "12.5" with Unit " V "
                            // becomes "12.5 V"; Value, RawVal and the return value all carry this
                            // suffix.
                            if (model.Unit != null && !string.IsNullOrEmpty(model.Unit))
                                value += " " + model.Unit.Trim();
                            model.Value = value;
                            if (model.vM_AutoUConfigueModel != null)
                            {

                                model.vM_AutoUConfigueModel.RawVal = value;
                                // The same configuration entry can be added more than once if
                                // several matched models link to it.
                                resolveReceivedArrayDataToMessage.Add(model.vM_AutoUConfigueModel);
                            }

                            // Only the model that issued this request gets the decoded text back
                            // as ReturnReadValue, once the whole reply is decoded (its waiter then
                            // reads the other registers' Value). Other models that share the
                            // address are updated only through Value.
                            var modell = serialPortSendModel.NewCurrentModbusModel.obj as VM_UniformModelMVVMModel;
                            if (modell != null && modell.Equals(model))
                            {
                                returnReadValue = value;
                            }
                        }





                    }
                }
                // Posted once per reply after every register is walked, even when no model was
                // matched and the list is empty; an exception earlier skips this post.
                UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(resolveReceivedArrayDataToMessage);

            }
            catch (Exception err)
            {
                // Errors are logged and swallowed, so the caller sees no failure; models decoded
                // before the error keep their new Value.
                DuiHelperLog.WriteErrorLog(err);
            }
            finally
            {
                // Every register returned is handed to the requesting model as ushort values once
                // the whole reply is decoded, so its waiter finds the registers' decoded values.
                if (serialPortSendModel.NewCurrentModbusModel?.obj is VM_UniformModelMVVMModel mODEL)
                    mODEL.ReturnUshorListValue = ReceivedListData.Select(o => (ushort)o).ToList();
                // returnReadValue only becomes non-null after obj matched as a
                // VM_UniformModelMVVMModel, so this direct cast holds; it is set after
                // ReturnUshorListValue.
                if (returnReadValue != null) ((VM_UniformModelMVVMModel)serialPortSendModel.NewCurrentModbusModel.obj).ReturnReadValue = returnReadValue;
            }
        }
        /// <summary>
        /// 解析从站（解析模组）串口接收数据并更新相应寄存器的值
        /// </summary>
        /// <param name="serialPortSendModel">调用对象</param>
        /// <param name="ReceivedListData">接收数据</param>
        /// <param name="firstAdd">数据起始地址</param>
        /// <param name="str">显示数据</param>
        /// <param name="sRecvCode">功能码</param>
        /// <param name="SalveCode">从机站号</param>
        public void ResolveReceivedArrayDataTemp(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> ReceivedListData, ushort firstAdd, string str, string sRecvCode, ushort SalveCode)
        {
            // Same matching and decoding as ResolveReceivedArrayData, but it publishes no raw
            // bytes, applies no DataSource mapping or unit, leaves model Value alone and returns
            // nothing to the requesting model; only RawVal of linked configuration entries
            // changes.
            try
            {
                var resolveReceivedArrayDataToMessage = new List<VM_AutoUConfigueModel>();
                // Address and function code are derived exactly as in ResolveReceivedArrayData; an
                // empty match list simply runs no inner iterations.
                for (int i = 0; i < ReceivedListData.Count; i++)
                {
                    int add = firstAdd + i;

                    ushort dataCode = Convert.ToUInt16(sRecvCode, 16);
                    var vM_UniformModelMVVMModels = lstElectricInformationModel.FindAll(o =>
                         o.StartAddress == add.ToString() && dataCode == Convert.ToUInt16(o.FuncCode.Trim(), 16)
                && o.ColCount.ToString().Equals(SalveCode.ToString())).ToList();
                    for (int j = 0; j < vM_UniformModelMVVMModels.Count; j++)
                    {
                        VM_UniformModelMVVMModel model = vM_UniformModelMVVMModels[j];
                        string value = "";
                        if (model != null && int.TryParse(model.Count, out int count) && Enum.TryParse<ReadRegisterType>(model.Type, out ReadRegisterType registerType) && double.TryParse(model.Ratio, out double ratio))
                        {
                            // A custom decoder receives the same arguments as in
                            // ResolveReceivedArrayData and replaces the switch result.
                            if (model.ToResolveAction != null)
                                value = model.ToResolveAction?.Invoke(model, i, ReceivedListData, add, sRecvCode);
                            else
                                switch (registerType)
                                {
                                    case ReadRegisterType.S16:
                                        value = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        break;
                                    case ReadRegisterType.U16:
                                        value = DuiHelperModbusProtocol.GetTwoRegisterValue(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        break;
                                    case ReadRegisterType.BitS16:
                                        if (count == 2)
                                            value = DuiHelperModbusProtocol.GetTwoRegisterU16Value(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        else
                                            value = DuiHelperModbusProtocol.GetUshortRegister(ratio, (ushort)ReceivedListData[i]);
                                        break;
                                    case ReadRegisterType.BitU16:
                                        if (count == 2)
                                            value = DuiHelperModbusProtocol.GetTwoRegister16Value(ratio, (ushort)ReceivedListData[i], (ushort)ReceivedListData[i + 1]);
                                        else
                                            value = DuiHelperModbusProtocol.GetUshortRegister(ratio, (short)ReceivedListData[i]);
                                        break;
                                    case ReadRegisterType.Bit:
                                        if (ushort.TryParse(model.Startbit, out ushort start) && int.TryParse(model.RowCount, out int rowcount))
                                        {
                                            value = DuiHelperModbusProtocol.ReadValue(rowcount, start, (ushort)ReceivedListData[i]).ToString();
                                        }
                                        break;
                                    case ReadRegisterType.Hex:
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            value += strStr1.Replace("\0", "");
                                        }
                                        break;
                                    case ReadRegisterType.失败:
                                        break;
                                    case ReadRegisterType.失败2:
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            value += strStr1.Replace("\0", "");
                                        }
                                        break;
                                    case ReadRegisterType.Hex3:
                                        for (int k = 0; k < count; k++)
                                        {
                                            var strArray1 = BitConverter.GetBytes((ushort)ReceivedListData[i + k]).Reverse().Select(O => Encoding.UTF8.GetString(new byte[] { O })).ToList();
                                            var strStr1 = string.Join("", strArray1);
                                            value += strStr1;
                                        }
                                        break;
                                    case ReadRegisterType.BitValue8:
                                        value = DuiHelperModbusProtocol.ReadValue(8, 0, (ushort)ReceivedListData[i]).ToString();
                                        break;
                                    case ReadRegisterType.BitValue5:
                                        value = DuiHelperModbusProtocol.ReadValue(4, 4, (ushort)ReceivedListData[i]).ToString();
                                        break;
                                    case ReadRegisterType.BitValue40:
                                        value = DuiHelperModbusProtocol.ReadValue(4, 0, (ushort)ReceivedListData[i]).ToString();
                                        break;

                                }
                            // RawVal here is the bare decoded text, without the unit suffix the
                            // other method adds.
                            if (model.vM_AutoUConfigueModel != null)
                            {

                                model.vM_AutoUConfigueModel.RawVal = value;
                                resolveReceivedArrayDataToMessage.Add(model.vM_AutoUConfigueModel);
                            }
                        }





                    }
                }
                // One batch per reply, posted even when empty; an exception before this line skips
                // it and is only logged.
                UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(resolveReceivedArrayDataToMessage);

            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err);
            }
        }

        /// <summary>
        /// Public fields rather than properties, so the view model below can pass them by ref into
        /// Set.
        /// </summary>
        public class MessageStatusuCus
        {
            public string Idstring;
            public string getDatas;
            public string Mesaage;
            public byte[] Datas;
        }
        public class MessageStatusuCusVModel : ViewModelBase
        {
            /// <summary>
            /// Holds a reference to the wrapped record, so edits through the view model change the
            /// same object the caller passed in.
            /// </summary>
            public CommandProcesser.MessageStatusuCus _DataModel = null;
            public MessageStatusuCusVModel()
            {
                // The parameterless form starts with an empty record so the property getters never
                // see a null record.
                _DataModel = new CommandProcesser.MessageStatusuCus();
            }

            public MessageStatusuCusVModel(CommandProcesser.MessageStatusuCus autouconfiguemodel)
            {
                // The passed record is stored as is, not copied; unlike the DataModel setter, a
                // null argument is kept as null.
                _DataModel = autouconfiguemodel;
            }

            public override object DataModel
            {
                get
                {
                    return _DataModel;
                }

                set
                {

                    // A null value is replaced by a new empty record, and any other type throws
                    // InvalidCastException on the cast; the empty property name then signals that
                    // all bound properties changed.
                    Set(ref _DataModel, value == null ? new CommandProcesser.MessageStatusuCus() : (CommandProcesser.MessageStatusuCus)value);
                    RaisePropertyChanged("");
                }
            }
            public string Idstring
            {
                get { return _DataModel.Idstring; }
                // Each setter writes straight into the wrapped record's field through the ref, so
                // the record and the view model never hold separate copies.
                set { Set(ref _DataModel.Idstring, value); }
            }
            public string Mesaage
            {
                get { return _DataModel.Mesaage; }
                set { Set(ref _DataModel.Mesaage, value); }
            }

            public byte[] Datas
            {
                get { return _DataModel.Datas; }
                set { Set(ref _DataModel.Datas, value); }
            }
            public string getDatas
            {
                get { return _DataModel.getDatas; }
                set { Set(ref _DataModel.getDatas, value); }
            }

        }

        /// <summary>
        /// These delegates and settings are static, so one value is shared by every
        /// CommandProcesser; the delegates are null until something assigns them, and
        /// EEPROMDirectory starts as an empty string.
        /// </summary>
        public static System.Func<IEnumerable<VM_AutoUConfigueModel>> GetlistUpdateItems = null;
        static bool GetPatchresult = false;

        public static string EEPROMDirectory = string.Empty;
        public static System.Action<VM_AutoUConfigueModel> actionCancellItem = null;
        public static Action ENDAction = null;
        public static Action<VM_AutoUConfigueModel> LastAction = null;
        public static Action printExport = null;
    }
}
