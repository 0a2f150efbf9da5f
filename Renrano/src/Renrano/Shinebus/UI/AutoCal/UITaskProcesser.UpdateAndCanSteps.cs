/*
 * Builds deferred step delegates for an automated sequence and registers each one in dicTask under
 * the step's Index. Each private method reads a VM_AutoUConfigueModel row, picks one
 * CommandProcesser operation, and wraps it in a lambda that calls
 * ExecuteWithTimeoutAndRetryManualCancel with a time limit and a count. A timeout that parses sets
 * the limit in minutes with a count of 1. Otherwise a maximum_number_of_retries that parses sets
 * the count, with a fixed 400-minute limit. Building a delegate sends nothing; the operation
 * starts only when the stored delegate is invoked.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using log4net.Util.TypeConverters;
using NModbus;
using SampleNet;
using System;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Subjects;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Renrano.Component.Cls.TaskUtils;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser : UserControl
    {
        /// <summary>
        /// 判断是否是长时间的响应命令(相等)_network
        /// </summary>
        private void IsLongNetCommandAsyncEqualNet_Async(VM_AutoUConfigueModel item,CommandProcesser commandProcesser)
        {
            // Stays null when neither timeout nor maximum_number_of_retries parses, and that null
            // is what gets registered for the step.
            Func<Task<bool>> cancellableTask9 = null;

            // The timeout branch wins whenever it parses, so a row with both fields set ignores
            // its retry value. double.TryParse here follows the current culture, so the decimal
            // separator accepted in timeout depends on the machine's settings.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                // The lambda captures item and calls double.Parse again when invoked, so it uses
                // item.timeout as it is at run time, not at registration. Example: timeout "2.5"
                // gives TimeSpan.FromMinutes(2.5), two minutes thirty seconds, with a count of 1.
                // "NaN" or a value too large for TimeSpan passes TryParse, but FromMinutes throws
                // only when the delegate runs.
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                    commandProcesser.LongRunningIsSendReadMessageNet_EqualAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // Reached only when timeout is empty or does not parse as a double. A value
                // outside the int range fails int.TryParse and leaves the delegate null.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    // Example: an empty timeout and maximum_number_of_retries "3" give a
                    // 400-minute limit, six hours forty minutes, with a count of 3. As in the
                    // timeout branch, the count is parsed again from item when the delegate runs.
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageNet_EqualAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }
            }
            // int.Parse throws if Index is null or not an integer, so a bad Index fails here at
            // registration rather than when the step runs.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 判断是否是长时间的响应命令(不等)_network
        /// </summary>
        private void IsLongNetCommandAsyncDisEqualNet_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Same construction as the equal network check; only the wrapped operation differs,
            // the not-equal network variant.
            Func<Task<bool>> cancellableTask9 = null;
            // Example: timeout "abc" with maximum_number_of_retries "2" fails this test and drops
            // to the retry branch, giving 400 minutes and a count of 2.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                // Re-reads item.timeout on each invocation, so the limit can differ between
                // registration and run if the row is edited in between.
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
          commandProcesser.LongRunningIsSendReadMessageNet_disEqualAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // On this path the 400-minute limit is fixed, so only the parsed retry count
                // varies between rows.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageNet_disEqualAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // The key is the integer value of Index, so "07" and "7" produce the same key.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 判断是否匹配相关文件_incomplete match file=
        /// </summary>
        private void IsLongRunningIsMatch_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps LongRunningIsMatch_Async and keeps the same timeout-first branching as the
            // other step builders.
            Func<Task<bool>> cancellableTask9 = null;

            // An empty timeout short-circuits before TryParse is called, which sends the row to
            // the retry branch.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                // The timeout string uses the default float style, so an exponent form such as
                // "1e1" is read as ten minutes.
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsMatch_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // int.TryParse accepts surrounding whitespace and a leading sign, so " 3 " parses
                // as 3 and "-2" parses as -2.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    // Example: maximum_number_of_retries "0" parses, so the delegate is built with
                    // a count of 0. What a zero or negative count does is decided inside
                    // ExecuteWithTimeoutAndRetryManualCancel.
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsMatch_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // Even when both fields are unusable, the step is still added, with a null delegate as
            // its value.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///读取服务器等待服务器回复和指定的相等
        /// </summary>
        private void Read_Server_Equal(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps the HTTP equal-check operation rather than the network one used by
            // IsLongNetCommandAsyncEqualNet_Async.
            Func<Task<bool>> cancellableTask9 = null;

            // Example: timeout "10" gives a ten-minute limit and a single call with a count of 1.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageHttp_EqualAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    // A row that has only a retry count waits up to 400 minutes in total for the
                    // server reply to match.
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageHttp_EqualAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // Registration happens at build time, so invoking the delegates later needs every
            // Index parsed here first.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///读取服务器等待服务器回复和指定的不相等
        /// </summary>
        private void Read_Server_disEqual(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Counterpart of Read_Server_Equal; it wraps the HTTP not-equal operation.
            Func<Task<bool>> cancellableTask9 = null;

            // Example: timeout "0.5" gives thirty seconds with a count of 1.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageHttp_DisEqualAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // Example: timeout empty and maximum_number_of_retries "5" give 400 minutes with a
                // count of 5.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageHttp_DisEqualAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // The value stored here is null when neither field parses.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 读取电池SN_Read SN of battery
        /// </summary>
        private void ReadBatterySN(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps LongRunningIsSendReadSNAsync, the same operation ReadInverterSN wraps, so the
            // two steps differ only in the contents of item.
            Func<Task<bool>> cancellableTask9 = null;

            // Under a culture that uses a comma as the group separator, "1,000" parses as one
            // thousand minutes here.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadSNAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // Retries are considered only after the timeout test fails, even when both fields
                // hold numbers.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadSNAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 读取逆变器SN_Read SN of inverter
        /// </summary>
        private void ReadInverterSN(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Code identical to ReadBatterySN; any difference between the battery and inverter
            // reads has to come from item's fields.
            Func<Task<bool>> cancellableTask9 = null;

            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadSNAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // A retry value such as "3000000000" exceeds the int range, fails here and leaves
                // the delegate null.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadSNAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 判断是否是长时间的响应命令【异步】开启线程
        /// </summary>
        private void Set_model(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps LongRunningIsSendReadMessageSetModelAsync with the same timeout-first
            // branching.
            Func<Task<bool>> cancellableTask9 = null;

            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageSetModelAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // With only retries given, the count comes from the row and the limit is the fixed
                // 400 minutes.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageSetModelAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // The key comes from item.Index; a non-integer value throws before anything is stored.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///启动升级，pcs等待服务器的回复
        /// </summary>
        private void start_up(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
           
            // start_up, start_up_No_Search_Successful, start_up_Immediately, start_dif_up and
            // start_dif_up_Immediately all wrap LongRunningIsSendReadMessageStartUp_Async with the
            // same branches, so their behaviour differs only by what each item holds.
            Func<Task<bool>> cancellableTask9 = null;
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                // Example: timeout "30" gives a thirty-minute limit with a count of 1.
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    // Example: retries "4" with an empty timeout give 400 minutes and a count of
                    // 4.
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }


        /// <summary>
        ///启动升级，【没有SD卡读取成功】
        /// </summary>
        private void start_up_No_Search_Successful(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Same wrapped operation and branches as start_up; only the row passed in differs.
            Func<Task<bool>> cancellableTask9 = null;

            // The parsed value x is not what reaches the call; the lambda parses item.timeout
            // again when it runs.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // Stores the delegate, or null if neither field parsed, under this row's Index.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }


        /// <summary>
        ///取消升级_COMMUNICATION_MSG_CANCEL_UPDATE【例如=取消升级[6242][77](c200)】
        /// </summary>
        private void cancel_update(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Wraps LongRunning_Cancel_Update_ItemCancel_Async with the same timeout-first
            // branching.
            Func<Task<bool>> cancellableTask9 = null;

            // A timeout that parses fixes the count at 1 regardless of maximum_number_of_retries.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunning_Cancel_Update_ItemCancel_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunning_Cancel_Update_ItemCancel_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // Index is parsed at registration time, so a bad Index throws before the cancel step
            // can be built.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 用于拦截SCO
        /// </summary>
        private void SnipateSCO(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps LongRunningSnipateSCOAsync.
            Func<Task<bool>> cancellableTask9 = null;

            // Whitespace-only timeout text passes the IsNullOrEmpty test but fails TryParse, so it
            // falls to the retry branch.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
           commandProcesser.LongRunningSnipateSCOAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningSnipateSCOAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }
        /// <summary>
        /// 用于拦截【串口】_COM
        /// </summary>
        private void Snipate(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Wraps LongRunningSnipateAsync, the serial-port counterpart of SnipateSCO's
            // operation.
            Func<Task<bool>> cancellableTask9 = null;

            // Example: timeout "15" gives a fifteen-minute limit with a count of 1.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                    commandProcesser.LongRunningSnipateAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                // If the retry text does not parse either, nothing is built and null is
                // registered.
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningSnipateAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///启动升级，pcs立即回复[00 00 00 00 00 78 77 6E 63 48 54 54 50]，直接跳过启动
        /// </summary>
        private void start_up_Immediately(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Same wrapped operation as start_up.
            Func<Task<bool>> cancellableTask9 = null;

            // Timeout takes precedence here exactly as in start_up.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///启动升级，pcs等待服务器的回复(差异升级)
        /// </summary>
        private void start_dif_up(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Same wrapped operation as start_up.
            Func<Task<bool>> cancellableTask9 = null;

            // The minutes value can be fractional, since timeout is read as a double.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        ///启动升级，pcs立即回复[00 00 00 00 00 78 77 6E 63 48 54 54 50]，直接跳过启动(差异升级)
        /// </summary>
        private void start_dif_up_Immediately(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Same wrapped operation as start_up.
            Func<Task<bool>> cancellableTask9 = null;

            // A timeout of "0" parses, giving a zero-length limit with a count of 1.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsSendReadMessageStartUp_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }
        /// <summary>
        /// 判断是否是长时间的响应命令【异步】开启线程
        /// </summary>
        private void send_can(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Wraps LongRunningIsWRITE_CANAsync.
            Func<Task<bool>> cancellableTask9 = null;

            // The limit and count are decided only when the delegate runs, because both values are
            // parsed inside the lambda.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningIsWRITE_CANAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningIsWRITE_CANAsync,
                                            TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }
        /// <summary>
        /// 判断是否是长时间的响应命令【异步】开启线程
        /// </summary>
        private void read_can(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Wraps LongRunningRead_CANAsync.
            Func<Task<bool>> cancellableTask9 = null;

            // Example: timeout "1" gives one minute with a count of 1.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
            commandProcesser.LongRunningRead_CANAsync,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningRead_CANAsync,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }

        /// <summary>
        /// 判断是否是长时间的响应命令【异步】开启线程
        /// </summary>
        private void read_can_equal(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            // Wraps LongRunningRead_CAN_equal_Async.
            Func<Task<bool>> cancellableTask9 = null;

            // Both fields are strings on item, so an unset or malformed value only changes which
            // branch runs, or leaves the delegate null; it never throws here.
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double x))
            {
                cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
             commandProcesser.LongRunningRead_CAN_equal_Async,
                    TimeSpan.FromMinutes(double.Parse(item.timeout)),
                    item,
                    1);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int y))
                {
                    cancellableTask9 = () => ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser.LongRunningRead_CAN_equal_Async,
                        TimeSpan.FromMinutes(400),
                        item,
                        int.Parse(item.maximum_number_of_retries));
                }

            }
            // The only step in this method that can throw at build time is int.Parse on Index.
            dicTask.Add(int.Parse(item.Index), cancellableTask9);
        }
    }

}
