/*
 * Runs one step of an automated device sequence over a shared serial port and reports Success,
 * Failure or Canceled. A semaphore lets only one step run at a time. Update instructions are
 * handed to ExecuteUpdateAsync. Function codes 0x10, 0x05 and 0x06 send a write and wait for an
 * acknowledgement of the expected length. Any other instruction reads the inverter PM register
 * block, waits for the row's ReturnReadValue to change, matches rows to that value and applies the
 * caller's checks. The step makes a single pass when maximum_number_of_retries is set and
 * otherwise repeats until it succeeds or is cancelled.
 */
using Renrano.Component.Cls;
using Renrano.Shinebus.SerialPortHelper;
using ShineBus.SerialPortHelper;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Shinebus.UI;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// The two optional delegates decide success on the read path. funcgetcompareItem takes
        /// precedence over funcgetItem, and with neither given, any read that changes
        /// ReturnReadValue counts as a pass.
        /// </summary>
        public async Task<TaskUtils.StatusTask> ExecuteCommandAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem = null, Func<bool, string, bool> funcgetItem = null)
        {
            // The wait takes no token, so a cancelled step still waits its turn; the finally below
            // releases the semaphore on every return and exception.
            await semaphore.WaitAsync();
            try
            {
                // Both fields are set to this step's parameters before any branch runs, so the
                // other methods read the current step through them.
                this.VM_AutoUConfigueModelParas = VM_AutoUConfigueModelSerialPortParas = VM_AutoUConfigueModelParas;
                // These update instructions skip the serial setup below and report Success once
                // ExecuteUpdateAsync completes without throwing.
                if (VM_AutoUConfigueModelParas.instruction.Equals("start_up") || VM_AutoUConfigueModelParas.instruction.Equals("start_up_no_search") || VM_AutoUConfigueModelParas.instruction.Equals("start_up_Immediately") || VM_AutoUConfigueModelParas.instruction.Equals("start_dif_up") || VM_AutoUConfigueModelParas.instruction.Equals("start_dif_up_Immediately") || VM_AutoUConfigueModelParas.instruction.Equals("start_up_ThirdPart"))
                {
                    await ExecuteUpdateAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    return TaskUtils.StatusTask.Success;
                }
                int BaudRate;
                // An empty or non-numeric baud_rate leaves the port's current rate. A value such
                // as "9600" sets the rate only if it differs from the current one.
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out BaudRate))
                {
                    if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != BaudRate)
                    {
                        this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = BaudRate;
                    }
                }
                bool IsRead = true;
                // DataModel is expected to be an AutoUConfigueModel; its output_value is cleared
                // so a value from an earlier step is not reported for this one.
                AutoUConfigueModel model = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                model.output_value = string.Empty;
                VM_UniformModelMVVMModel vM_UniformModelMVVMModel = null;
                // The step message is shown only while the main read is not cancelled and the
                // instruction text contains a '0', as in "0x03".
                if (!UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.IsCancellationRequested && VM_AutoUConfigueModelParas.instruction.Contains("0")) NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
                // The loop is left only by a return or an exception. With
                // maximum_number_of_retries empty, IsRead stays true and a failed attempt starts
                // the whole exchange again.
                while (IsRead)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    while (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].getCount() > 0) this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].Clear();
                    if (!this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen) this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.openSerial();
                    // Any non-empty value, whatever its number, limits the step to a single
                    // attempt; the check near the end of the loop then turns a failed pass into
                    // Failure.
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries)) IsRead = false;
                    if (VM_AutoUConfigueModelParas.instruction.Contains("0x06") || VM_AutoUConfigueModelParas.instruction.Contains("0x05") || VM_AutoUConfigueModelParas.instruction.Contains("0x10"))
                    {
                        if (VM_AutoUConfigueModelParas.instruction.Contains("0x10"))
                        {
                            // A port marked DisabledToRead is reopened before writing so the
                            // acknowledgement can be received.
                            if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.DisabledToRead) this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.openSerial();
                            model.output_value = string.Empty;
                            ushort start_register;
                            if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out start_register) && !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                            {
                                var result = null as IEnumerable<short>;
                                // Values are split on ',' or '&', parsed as ushort and cast to
                                // short, which keeps the 16-bit pattern. For example,
                                // "100,65535&2" gives 100, -1, 2. Parsing is deferred until the
                                // sequence is enumerated.
                                result = VM_AutoUConfigueModelParas.write_value.Split(new[] { ',', '&' }).ToList().Select(o => (short)ushort.Parse(o));
                                var SendData = null as byte[];
                                // slave_address must parse as an int here; the frame is kept in
                                // SendData so it can be seen after the call.
                                SendData = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(VM_AutoUConfigueModelParas.slave_address), start_register, result);
                                VM_AutoUConfigueModelParas.SendData = SendData;
                                // a reply an earlier step left unread is not this write's reply
                                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].ReadBuffer(out _);
                                this.Downloader.SendCustomDataMethod(this.Downloader.SerialHelpeName, SendData, true, true, VM_AutoUConfigueModelParas);
                                result = null;
                                SendData = null; ;
                            }
                            else
                            {
                                // If start_register or write_value is unusable, a cancelled main
                                // read throws; otherwise the step fails at once without sending or
                                // retrying.
                                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                return TaskUtils.StatusTask.Failure;
                            }
                            var DataModels = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            // A cancellation during the wait is swallowed and treated as a failed
                            // attempt; the checks at the top of the loop then throw if either
                            // token is still cancelled.
                            try
                            {
                                // The device's acknowledgement of 0x10 is 8 bytes; an exception
                                // reply (5 bytes) never reaches that, so the step then fails after
                                // interval_time, which must parse as an integer.
                                var data = await WaitForResponseSetAsync(8, int.Parse(VM_AutoUConfigueModelParas.interval_time));
                                // Item1 reports whether the expected reply arrived in time;
                                // StepResult is copied into the model only on success.
                                if (data.Item1)
                                {
                                    VM_AutoUConfigueModelParas.output_value = VM_AutoUConfigueModelParas.output_value;
                                    model.result = StepResult;
                                    return TaskUtils.StatusTask.Success;
                                }
                                Debug.WriteLine("读取失败!");
                            }
                            catch (OperationCanceledException)
                            {

                            }
                            DataModels = null;
                        }
                        else
                        {
                            if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.DisabledToRead) this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.openSerial();
                            model.output_value = string.Empty;
                            ushort start_register;
                            ushort write_value;
                            if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out start_register) && !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value) && ushort.TryParse(VM_AutoUConfigueModelParas.write_value, out write_value))
                            {
                                // The code for the write call is taken from the instruction text.
                                // For example, "0x06" becomes "06" and parses to 6, while the
                                // frame below is built with the Funcode argument.
                                byte writeFuncode = byte.Parse(VM_AutoUConfigueModelParas.instruction.Replace("0x", ""));
                                // This frame is stored in SendData, and its length becomes the
                                // expected reply length; a Modbus single-write reply echoes the
                                // request, so the two lengths match.
                                var SendData = Downloader.ModbusSendPack(VM_AutoUConfigueModelParas.slave_address, Funcode, start_register, (short)write_value, true);
                                VM_AutoUConfigueModelParas.SendData = SendData;
                                // The value is passed as text with a count of 1, so each 0x05 or
                                // 0x06 step writes one register.
                                this.Downloader.SetSingleData(VM_AutoUConfigueModelParas.slave_address, start_register, 1, write_value.ToString(), false, 1, "ReadFloat", VM_AutoUConfigueModelParas, true, writeFuncode);
                                SendData = null;
                            }
                            else
                            {
                                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                return TaskUtils.StatusTask.Failure;
                            }
                            var DataModels = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            try
                            {
                                // interval_time is the reply timeout in milliseconds and must
                                // parse as an integer, or int.Parse throws.
                                var data = await WaitForResponseSetAsync(VM_AutoUConfigueModelParas.SendData.Length, int.Parse(VM_AutoUConfigueModelParas.interval_time));
                                if (data.Item1)
                                {
                                    VM_AutoUConfigueModelParas.output_value = VM_AutoUConfigueModelParas.output_value;
                                    model.result = StepResult;
                                    return TaskUtils.StatusTask.Success;
                                }
                                Debug.WriteLine("读取失败!");
                            }
                            catch (OperationCanceledException)
                            {

                            }
                            DataModels = null;
                        }
                    }
                    else
                    {
                        // The read branch needs an inverter "PM" entry in
                        // lstElectricInformationModel. If none exists, vM_UniformModelMVVMModel
                        // stays null and the step fails after this block.
                        var inverterPMModel = lstElectricInformationModel.FirstOrDefault(vm => vm.VariableName.Contains("PM") && vm.NameOfCode.Contains("逆变器"));
                        if (inverterPMModel != null)
                        {
                            try
                            {
                                inverterPMModel.Value = string.Empty;
                                vM_UniformModelMVVMModel = inverterPMModel;
                                // The PM/CM rows are queried first and the BM rows second, and
                                // each call is awaited, so the two queries never overlap on the
                                // port.
                                await LongRunningGetPMVersionAsync(VM_AutoUConfigueModelParas, inverterPMModel, vm => (vm.variable_name.Contains("PM") || vm.variable_name.Contains("CM")) && vm.variable_mapping_table.Contains("逆变器"), "PMCount_PM");
                                await LongRunningGetPMVersionAsync(VM_AutoUConfigueModelParas, inverterPMModel, vm => vm.variable_name.Contains("BM") && vm.variable_mapping_table.Contains("逆变器"), "BMCount_PM");
                                // A cancelled step token here returns Canceled instead of
                                // throwing, so the register read is never sent after cancellation.
                                try
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                }
                                catch (Exception ex)
                                {

                                    return TaskUtils.StatusTask.Canceled;
                                }
                                // StartAddress and Count come from the PM row and must parse as
                                // ushort and short; the same row is passed so the reply can be
                                // written into it.
                                Downloader.ReadArrayRegisterData(Funcode, VM_AutoUConfigueModelParas.slave_address, ushort.Parse(inverterPMModel.StartAddress), "PM", short.Parse(inverterPMModel.Count), null, vM_UniformModelMVVMModel);
                            }
                            catch (OperationCanceledException ex)
                            {
                                // 任务被取消，退出循环

                            }
                        }
                        // A missing PM row, or a cancellation caught above before the row was
                        // chosen, ends the step with Failure even when retries are unlimited.
                        if (vM_UniformModelMVVMModel == null) return TaskUtils.StatusTask.Failure;
                        vM_UniformModelMVVMModel.ColCount = VM_AutoUConfigueModelParas.slave_address;
                        // ReturnReadValue is cleared first so the wait below only reports true for
                        // a value written after this point.
                        vM_UniformModelMVVMModel.ReturnReadValue = string.Empty;
                        // Despite the method's name, the timeout is interval_time in milliseconds.
                        // For example, "1500" waits up to 1.5 s for ReturnReadValue to change.
                        var result = await TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(vM_UniformModelMVVMModel, nameof(vM_UniformModelMVVMModel.ReturnReadValue), TimeSpan.FromMilliseconds(int.Parse(VM_AutoUConfigueModelParas.interval_time)));
                        //检查list列表中所有满足条件的位置
                        List<VM_UniformModelMVVMModel> vM_UniformModelMVVMModels = lstElectricInformationModel.FindAll(
                                                delegate (VM_UniformModelMVVMModel candidate) {
                                                    // Candidates must share the caller's Funcode and the
                                                    // PM row's SlaveAddress, and their ColCount text
                                                    // must equal the value just read into
                                                    // ReturnReadValue.
                                                    return candidate.Funcode == Funcode && candidate.SlaveAddress == vM_UniformModelMVVMModel.SlaveAddress && candidate.ColCount == vM_UniformModelMVVMModel.ReturnReadValue;
                                                }
                                                    );
                        if (vM_UniformModelMVVMModels.Count > 0)
                        {
                            VM_AutoUConfigueModelParas.OutputString = string.Empty;
                            // OutputString is filled only when two or more rows match; with a
                            // single match it stays empty. TrimEnd removes trailing commas left by
                            // empty values at the end.
                            if (vM_UniformModelMVVMModels.Count > 1)
                            {
                                VM_AutoUConfigueModelParas.OutputString = string.Join(",", vM_UniformModelMVVMModels.Select(o => o.Value)).TrimEnd(',');
                            }
                            for (int i = 0; i < vM_UniformModelMVVMModels.Count; i++)
                            {
                                VM_UniformModelMVVMModel vM_UniformModelMVVM = vM_UniformModelMVVMModels[i];
                                try
                                {
                                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                    // When the value did not change in time, each candidate is
                                    // skipped and the pass ends with no result.
                                    if (result)
                                    {
                                        bool IsSuccess = true;
                                        model.output_value = vM_UniformModelMVVMModel.ReturnReadValue;
                                        var Group = vM_UniformModelMVVMModels.Select(o => o.Value);
                                        if (funcgetcompareItem != null)
                                        {
                                            // compare_value is split on '|' and compared with
                                            // the value of the matched row the step names
                                            // (variable_name); no such row gives null.
                                            var strs = VM_AutoUConfigueModelParas.compare_value.Split('|');
                                            IsSuccess = funcgetcompareItem?.Invoke(strs, IsSuccess, vM_UniformModelMVVMModels.FirstOrDefault(o => o.VariableName == VM_AutoUConfigueModelParas.variable_name)?.Value) ?? IsSuccess;
                                        }
                                        else if (funcgetItem != null)
                                        {
                                            // IsSuccess is passed through every value in turn, so
                                            // each call sees the outcome of the previous one and
                                            // the last call decides.
                                            foreach (var item in Group)
                                            {
                                                IsSuccess = funcgetItem?.Invoke(IsSuccess, item) ?? IsSuccess;
                                            }
                                        }
                                        // Success returns on the first candidate whose check
                                        // passes. The check is the same for every candidate, so
                                        // later passes give the same outcome.
                                        if (IsSuccess)
                                        {
                                            model.result = StepResult;
                                            // output_value is first set to ReturnReadValue for the
                                            // checks, then replaced here by the PM row's Value,
                                            // which is also copied into RawVal.
                                            model.output_value = vM_UniformModelMVVMModel.Value;
                                            VM_AutoUConfigueModelParas.RawVal = model.output_value;
                                            // A cancellation raised after a passing check is
                                            // caught by the handler below, so that pass is not
                                            // reported as Success.
                                            cancellationToken.ThrowIfCancellationRequested();
                                            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                            return TaskUtils.StatusTask.Success;
                                        }
                                    }
                                }
                                catch (OperationCanceledException ex)
                                {
                                    // 任务被取消，退出循环

                                }
                            }
                        }
                    }
                    // Reached after any attempt that did not return; with a single attempt
                    // allowed, the step fails here instead of looping.
                    if (!IsRead)
                    {
                        return TaskUtils.StatusTask.Failure;
                    }
                }
                return TaskUtils.StatusTask.Canceled;
            }
            finally
            {
                // The release runs on every return and exception, including the update path, so
                // the next queued step can start.
                semaphore.Release();
            }
        }
    }
    /// <summary>
    /// A plain holder of text fields for a custom message; each string property starts empty and
    /// IsExecute starts false, so a new instance holds no null text.
    /// </summary>
    public class CustomSendMessage
    {
        public string Funcode { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string DataType { get; set; } = string.Empty;
        public string Ratio { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string Count { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string SetValue { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public bool IsExecute { get; set; } = false;
    }
}
