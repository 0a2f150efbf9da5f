/*
 * Waits for device replies on reactive streams and sends register read requests. Three receive
 * methods collect CAN frame strings, CAN MessageStatus records or raw UART bytes in 10 ms windows
 * and add each window to one running list. They finish when the list holds exactly the expected
 * count or when the timeout passes. A fourth method returns the first model received.
 * _Task_ReceiveFramesAsync picks the frame type from the function code, builds a read request and
 * hands it to DoWorkAsync, which registers a callback on the receive pool that stores each
 * successful reply in a list shared with the caller. Failures and timeouts come back as false with
 * an empty array rather than as exceptions.
 */
using Renrano.CANBasic;
using Renrano.CANBasic.Models;
using static Renrano.Component.Cls.TaskUtils;
using Renrano.DuiHelpers;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        #region 串口相关指令发送接收
        /// <summary>
        /// 发送数据指令后等待自定义校验的数据帧【数据帧内连续，数据帧之间的间隔为10ms】
        /// </summary>
        public async Task<(bool, string[])> Task_ReceiveFramesAsyncByGrownetSelfDefinedCheck(string sendData, int expectedResponseLength, int timeout)
        {
            try
            {
                // Only frames whose data starts with "00", "01" or "02" are counted. Buffer emits
                // every 10 ms, even for empty windows, and Scan appends each window to the same
                // list, so the Where sees the running total. The count must match exactly: with
                // expectedResponseLength 3, windows of 2 frames and then 1 frame pass on the
                // second window, but windows of 2 and 2 jump from 2 to 4, so the call ends only at
                // the timeout.
                var task = Observable.Buffer(
                uC_PCan.subjectPcanUpdateMessage
                    .Where(model => model.StartsWith("00") || model.StartsWith("01") || model.StartsWith("02"))
                    .Select(o => o), TimeSpan.FromMilliseconds(10)).Scan(new List<string>(), (acc, b) =>
                    {
                      acc.AddRange(b);
                      return acc;
                    })
                .Where(acc => acc.Count == expectedResponseLength)
                .Timeout(TimeSpan.FromMilliseconds(timeout))
                .FirstOrDefaultAsync();
                // Timeout sits after the Where, so it throws if no matching running total arrives
                // within timeout milliseconds.
                var buffer = await task;
                if (buffer != null && buffer.Count == expectedResponseLength)
                {
                  // ToArray copies the accumulated list into the returned array.
                  return (true, buffer.ToArray());
                }
                // Reached only when the source completes before the count is met, because
                // FirstOrDefaultAsync then yields null.
                return (false, Array.Empty<string>());
            }
            catch (TimeoutException)
            {
                // 超时，未收到完整数据
                return (false, Array.Empty<string>());
            }
            catch (Exception ex)
            {
              // Other exceptions are logged and reported the same way as a timeout.
              DuiHelperLog.WriteErrorLog(ex);
              // 发生异常
              return (false, Array.Empty<string>());
            }

          }

        public async Task<(bool, MessageStatus[])> Task_ReceiveFramesAsyncByGrownetSelfDefinedCheckWithPcan(string sendData, int expectedResponseLength, int timeout)
        {
            try
            {
                // Uses the same windowing and exact-count rule as the string version, but the
                // prefix test is on CanFrameData and whole MessageStatus records are returned.
                var task = Observable.Buffer(
                uC_PCan.subjectPcanUpdateMessageMessageStatus
                    .Where(o => o.CanFrameData.StartsWith("00") || o.CanFrameData.StartsWith("01") || o.CanFrameData.StartsWith("02"))
                    .Select(o => o), TimeSpan.FromMilliseconds(10)).Scan(new List<MessageStatus>(), (acc, b) =>
                    {
                      acc.AddRange(b);
                      return acc;
                    })
                .Where(acc => acc.Count == expectedResponseLength)
                .Timeout(TimeSpan.FromMilliseconds(timeout))
                .FirstOrDefaultAsync();
                var buffer = await task;
                if (buffer != null && buffer.Count == expectedResponseLength)
                {
                  return (true, buffer.ToArray());
                }
                return (false, Array.Empty<MessageStatus>());
            }
            catch (TimeoutException)
            {
                // 超时，未收到完整数据
                return (false, Array.Empty<MessageStatus>());
            }
            catch (Exception ex)
            {
              DuiHelperLog.WriteErrorLog(ex);
              // 发生异常
              return (false, Array.Empty<MessageStatus>());
            }

          }


        /// <summary>
        /// 读硬串口接收数据
        /// </summary>
        public async Task<(bool, byte[])> Task_ReadDataAsyncHardUart(int expectedResponseLength, int timeout)
        {
            try
            {
                // SelectMany flattens each received chunk into single bytes, so
                // expectedResponseLength counts bytes, not chunks. Example: chunks of 4 and 4
                // bytes arriving in separate windows complete an 8-byte request on the second
                // window.
                var task = _dataReceivedReadDataSubject.SelectMany(o => o).
                Buffer(TimeSpan.FromMilliseconds(10))
                .Scan(new List<byte>(), (acc, b) =>
                {
                  acc.AddRange(b);
                  return acc;
                }).Where(acc => acc.Count == expectedResponseLength)
                .Timeout(TimeSpan.FromMilliseconds(timeout))
                .FirstOrDefaultAsync();
                var buffer = await task;
                if (buffer != null && buffer.Count == expectedResponseLength)
                {
                  return (true, buffer.ToArray());
                }
                return (false, Array.Empty<byte>());
            }
            catch (TimeoutException)
            {
                // 超时，未收到完整数据
                return (false, Array.Empty<byte>());
            }
            catch (Exception)
            {
              // 发生异常
              return (false, Array.Empty<byte>());
            }

          }

        /// <summary>
        /// 读硬串口接收数据异步模型
        /// </summary>
        public async Task<(bool, byte[])> Task_ReadDataAsyncHardUartByModel(int expectedResponseLength, int timeout)
        {
            try
            {
                // There is no counting or windowing here: the first model from
                // _dataReceivedSubject within timeout milliseconds is the result, and its SendData
                // bytes are returned.
                var task = _dataReceivedSubject.Select(o => o).Timeout(TimeSpan.FromMilliseconds(timeout)).FirstOrDefaultAsync();
                var model = await task;
                // A null model means the subject completed without an element.
                if (model != null)
                {
                  return (true, model.SendData.ToArray());
                }
                return (false, Array.Empty<byte>());
            }
            catch (TimeoutException)
            {
                // 超时，未收到完整数据
                return (false, Array.Empty<byte>());
            }
            catch (Exception)
            {
              // 发生异常
              return (false, Array.Empty<byte>());
            }

          }

        /// <summary>
        /// 模拟异步传输数据【单次】
        /// </summary>
        public async Task<StatusTask> _Task_ReceiveFramesAsync(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem, System.Threading.CancellationToken cancellationToken)
        {
            var currentDataFrame = false;
            //注意当前寄存器对应的值【按照一对的获取的】--寄存器是成对出现的[UNIFORM 需满足如下公式：addr  % 2 == 0 ? addr + 1 : addr];
            bool Modbus16DataFrame = true;
            bool Modbus04DataFrame = false;

            // The flags are folded through funcgetItem. Each call gets the previous result and a
            // name and returns the new flag, so the order of the calls affects the result.
            // Modbus16DataFrame starts as true and Modbus04DataFrame as false.
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Challengecapabilityoptionconfiguration);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Uart2DataFrame);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Uart3DataFrame);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, NumberGroupsOfPeakvalleyelectricityPdtUThd);

            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, PdtNormalCal);
            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, PkgVersion);
            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, SunNormalCal);
            // Function code 0x10 takes the first flag and 0x04 takes the second. Any other code,
            // such as 0x03, gives false, which makes the count byte 1.
            currentDataFrame = Funcode == 0x10 ? Modbus16DataFrame : (Funcode == 0x04 ? Modbus04DataFrame : false);
            // For 0x10, an even Addr is the first register of a pair and is skipped. The result is
            // success with a null frame and an empty list, and nothing is sent or registered.
            if (Funcode == 0x10 && (VM_AutoUConfigueModelParas.Addr % 2 == 0))
            {
              return new StatusTask(true, default(byte[]), new List<VM_UniformModelMVVMModel>());
            }

            // buildData is a 2048-byte work buffer passed to PackageUniformRead. The returned
            // buildData2 is what gets sent and returned.
            var buildData = new byte[2048];
            var VM_UniformModelMVVMModelSave = new List<VM_UniformModelMVVMModel>();
            //临时标记--为了修改Renrano协议与UNIFORM协议电池容量显示倍数不一致
            var currentgrownetItem = CurrentPdtProtocol == ProtocolMode.Renrano;
            // When currentgrownetItem is true, PdtModeUniform is chosen. The PdtModeRenrano branch
            // applies only if CurrentPdtProtocol equals Renrano, and that case already makes
            // currentgrownetItem true.
            var pdtProtocoll = currentgrownetItem ? PdtModeUniform : (CurrentPdtProtocol == ProtocolMode.Renrano ? PdtModeRenrano : PdtModeUniform);
            // The count byte is 2 when the selected flag is set. Under the Renrano protocol this
            // also requires an odd Addr, which reads the register pair. Otherwise the count byte
            // is 1. Example: a flag that is true with Addr 7 gives 2, and with Addr 6 gives 1.
            var buildData2 = Uniform.PackageUniformRead(pdtProtocoll, VM_AutoUConfigueModelParas.Addr, (byte)(currentDataFrame && (currentgrownetItem ? ((VM_AutoUConfigueModelParas.Addr % 2 == 1)) : true) ? 2 : 1), 0x00, 0x00, buildData);
            // The request bytes are passed along so DoWorkAsync can attach them to each reply it
            // stores in VM_UniformModelMVVMModelSave.
            await DoWorkAsync(VM_AutoUConfigueModelParas, Funcode, funcgetcompareItem, funcgetItem, cancellationToken, VM_UniformModelMVVMModelSave, buildData2.ToArray());


            // The returned list is filled only by the callback that DoWorkAsync registers.
            return new StatusTask(true, buildData2.ToArray(), VM_UniformModelMVVMModelSave);
          }

        private async Task<bool> DoWorkAsync(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem, System.Threading.CancellationToken cancellationToken, List<VM_UniformModelMVVMModel> VM_UniformModelMVVMModelSave, byte[] sendData)
        {
            // Repeats the caller's flag folding and even-address check, so a direct call with 0x10
            // and an even Addr also returns true without registering anything.
            var currentDataFrame = false;
            //注意当前寄存器对应的值【按照一对的获取的】--寄存器是成对出现的[UNIFORM 需满足如下公式：addr  % 2 == 0 ? addr + 1 : addr];
            bool Modbus16DataFrame = true;
            bool Modbus04DataFrame = false;

            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Challengecapabilityoptionconfiguration);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Uart2DataFrame);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, Uart3DataFrame);
            Modbus16DataFrame = funcgetItem(Modbus16DataFrame, NumberGroupsOfPeakvalleyelectricityPdtUThd);

            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, PdtNormalCal);
            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, PkgVersion);
            Modbus04DataFrame = funcgetItem(Modbus04DataFrame, SunNormalCal);
            currentDataFrame = Funcode == 0x10 ? Modbus16DataFrame : (Funcode == 0x04 ? Modbus04DataFrame : false);
            if (Funcode == 0x10 && (VM_AutoUConfigueModelParas.Addr % 2 == 0))
            {
              return true;
            }

            // The pool is keyed by Item, with a single property name built from ClassName plus
            // ".Mvvm.Name". On success the callback casts the data to VM_UniformModelMVVMModel,
            // stamps it with the sent frame and adds it to the caller's list.
            var isReceivedda = await _dataReceivedPool.GetOrCreateSubjectAsync(VM_AutoUConfigueModelParas.Item, new List<string>() { $"{VM_AutoUConfigueModelParas.ClassName}.Mvvm.Name" }, isOkCallBack: (operationResult, data) =>
            {
              if (operationResult.Result)
              {
                var buildata = data as VM_UniformModelMVVMModel;
                buildata.SendData = sendData.ToList();
                VM_UniformModelMVVMModelSave.Add(buildata);
              }
            }, cancellationToken: cancellationToken);
            // Returns true on every path that does not throw.
            return true;
          }


        #endregion
      }
}
