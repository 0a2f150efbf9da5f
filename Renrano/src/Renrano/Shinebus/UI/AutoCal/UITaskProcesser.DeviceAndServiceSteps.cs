/*
 * Turns the steps of an automated run into deferred jobs. Each private method takes one
 * VM_AutoUConfigueModel and a CommandProcesser, wraps a single processor operation in
 * TaskUtils.ExecuteWithTimeoutAndRetryManualCancel inside a Func<Task<bool>>, and adds that
 * delegate to the shared dicTask keyed by the step's integer Index. Registering a step runs
 * nothing: the operation starts only when the stored delegate is invoked. The time limit and retry
 * count come from the step's string fields, and a parsable timeout takes precedence over a
 * parsable retry count. The methods differ only in which processor operation they call and in
 * whether they pass CancellationToken.None explicitly.
 */
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser:UserControl
    {
        /// <summary>
        /// Registers the step that runs LongRunningIsSendReadMessage10Async. The lambda given to
        /// TaskUtils takes the token and model that the utility supplies and forwards both
        /// unchanged, so the processor sees whatever cancellation token TaskUtils hands to the
        /// callback.
        /// </summary>
        private void set10(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Only one of the two branches below replaces this null. When neither timeout nor
            // maximum_number_of_retries parses, for example when both are empty, the null itself
            // is added to dicTask under the step's index.
            Func<Task<bool>> taskFunc = null;


            // The branch order sets precedence. With timeout "2.5" and maximum_number_of_retries
            // "3", only the first branch runs: it gives a limit of 2 min 30 s with retryCount 1,
            // and the 3 is ignored. A timeout such as "abc" fails TryParse and falls through to
            // the retry branch, which pairs "3" with 400 minutes (6 h 40 min). Parsing follows the
            // current culture, so under an English culture the comma is a group separator and
            // "2,5" is read as 25 minutes.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessage10Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1, 
                CancellationToken.None);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessage10Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries),
            CancellationToken.None);
            }

            // int.Parse throws FormatException for a non-integer Index such as "" or "1a". The key
            // is evaluated before Add runs, so in that case nothing is stored for the step.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }

        /// <summary>
        /// Same registration as set10, but for LongRunningIsSendReadMessageStartUp_Async. Like
        /// set10, it passes CancellationToken.None as the last argument to TaskUtils; the
        /// registrations after this one leave that argument out.
        /// </summary>
        private void start_up_ThirdPart(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            // Remains null, and is stored as null, when both configuration strings are empty or
            // unparsable.
            Func<Task<bool>> taskFunc = null;


            // TryParse only picks the branch. The value actually used is parsed again by
            // double.Parse inside the lambda, when the delegate is invoked. "NaN", or a number too
            // large for TimeSpan, passes this check but makes TimeSpan.FromMinutes throw at that
            // later call, not here. A negative value such as "-1" produces a negative TimeSpan,
            // which is passed on as is.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageStartUp_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1,
                CancellationToken.None);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageStartUp_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries),
            CancellationToken.None);
            }

            // A non-integer Index stops registration with FormatException before Add, so this step
            // gets no entry.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningIsSendReadMessageSetSNAsync with the same timeout-first policy. The
        /// TaskUtils call here has no trailing cancellation-token argument, so the outer token is
        /// whatever TaskUtils uses when none is given.
        /// </summary>
        private void Set_SN(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // Retry counts are passed through without range checks: "0" or "-2" parse and reach
            // TaskUtils unchanged. "2.0" fails int.TryParse, and if no timeout is set either,
            // taskFunc stays null.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageSetSNAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageSetSNAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // The delegate is stored, not run, so any exception from the processor call surfaces
            // only when the entry is later invoked.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }



        /// <summary>
        /// Registers LongRunningReadEEPROMAsync. Nothing here orders it against the compare_EEPROM
        /// entry; the relative position of the two steps comes only from the Index values in the
        /// configuration.
        /// </summary>
        private void Read_EEPROM(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // A step that sets only maximum_number_of_retries still gets a time limit: "2" yields
            // retryCount 2 together with the fixed 400-minute TimeSpan.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningReadEEPROMAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningReadEEPROMAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Keyed by the parsed Index, so "07" and "7" produce the same key, 7.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }



        /// <summary>
        /// Registers LongRunningCompareEEPROMAsync. Whoever later invokes this dicTask entry
        /// receives the Task&lt;bool&gt; that TaskUtils returns.
        /// </summary>
        private void compare_EEPROM(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // The default number styles allow surrounding white space, so a timeout of " 10 "
            // parses here and again inside the lambda as 10 minutes.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningCompareEEPROMAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningCompareEEPROMAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Evaluated after taskFunc is chosen, so a bad Index discards the delegate that was
            // just built.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningIsSendReadModelAsync under the step's index, using the same
        /// timeout-or-retries choice as the other registrations.
        /// </summary>
        private void read_Model(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // A timeout of "0" parses, so this branch runs with TimeSpan.Zero and retryCount 1,
            // and the retry field is never consulted.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadModelAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadModelAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // One entry per call. Invoking the stored delegate again starts a fresh TaskUtils run,
            // because the lambda builds its arguments each time it runs.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningStartUpServerAsync. Timeout and retries are resolved from the item
        /// the same way as for every other step.
        /// </summary>
        private void start_up_Server(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // The float number style allows exponents, so a timeout of "1e1" is accepted and
            // becomes 10 minutes.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningStartUpServerAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningStartUpServerAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // The stored value is the factory, not a started task, so the operation may run at a
            // much later time than this registration.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningIsSendReadMessageHttp_Async, with the timeout taken first and the
        /// retry count as the fallback.
        /// </summary>
        private void Read_Server(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // int.TryParse accepts a leading sign, so "+3" is read as 3 retries, while "3.0" is
            // rejected.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageHttp_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageHttp_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // The entry may be null when neither field parsed; the value is added whatever it
            // holds.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Although the name ends in _Async, this method is synchronous. It only builds and stores
        /// the delegate for LongRunningIsColorDetectorRed_Async.
        /// </summary>
        private void IsLongColorDetectorRed_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // Once timeout parses, whether or not the retry field is filled in, the retry count
            // passed is 1.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsColorDetectorRed_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsColorDetectorRed_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Shares dicTask with every other registration here, so all the steps end up in one
            // table keyed by Index.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }



        /// <summary>
        /// Synchronous despite its name: it records a delegate that later runs
        /// LongRunningIsOCRRecognize_Async through TaskUtils.
        /// </summary>
        private void IsLongOCRRecognize_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            Func<Task<bool>> taskFunc = null;

            // Both fields are strings and empty counts as absent. A timeout of "" falls through to
            // the retry check.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsOCRRecognize_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsOCRRecognize_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // The Index must parse as a 32-bit integer. "99999999999" overflows int.Parse and
            // throws OverflowException.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }



        /// <summary>
        /// Builds the entry for LongRunningFeishuSendMessage_Async. Nothing is sent during
        /// registration, only when the delegate is invoked.
        /// </summary>
        private void IsLongFeishuSendMessage_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            Func<Task<bool>> taskFunc = null;


            // A retries-only configuration pairs the parsed count with 400 minutes. For example,
            // "5" passes retryCount 5.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningFeishuSendMessage_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningFeishuSendMessage_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // The entry is added under the step's own Index, like every other registration in this
            // class.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Builds the entry for LongRunningFeishuSendUrgentPhone_Async. The delegate is only stored
        /// here; the call happens when it is invoked.
        /// </summary>
        private void IsLongFeishuSendUrgentPhone_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            Func<Task<bool>> taskFunc = null;


            // Timeout is in minutes: "0.5" becomes 30 seconds via TimeSpan.FromMinutes.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningFeishuSendUrgentPhone_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningFeishuSendUrgentPhone_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Same keying as the other steps; nothing here checks whether the index already holds
            // an entry before Add.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningOscilloscopeScreenshotAsync. The method name carries a doubled
        /// Async suffix but performs no asynchronous work itself.
        /// </summary>
        private void IsLongOscilloscopeScreenshotAsync_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // Minutes are doubles, so fractional limits are allowed: "1.25" gives 75 seconds.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningOscilloscopeScreenshotAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningOscilloscopeScreenshotAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // If Index fails to parse, the delegate built above is dropped along with the
            // exception.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }



        /// <summary>
        /// The step is named for picture analysis, but the delegate calls
        /// LongRunningPicAnalysisHelperAsync.
        /// </summary>
        private void IsLongPictureAnalysisAi_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // Precedence is fixed by the if/else order. Swapping the branches would let a
            // filled-in retry count override an explicit timeout.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningPicAnalysisHelperAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningPicAnalysisHelperAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Stored for later invocation, like every other step built here.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningRead_CANSNAsync, with the same deferred construction and the same
        /// timeout-or-retries policy.
        /// </summary>
        private void IsLongReadCANSN_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // An unparsable timeout together with an unparsable retry count leaves taskFunc null
            // for this step.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningRead_CANSNAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningRead_CANSNAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }
            // The key comes from item.Index at registration; later changes to Index do not move
            // the entry.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningIsLongShowDialogCommandAsync. Only the delegate is created here, so
        /// no dialog-related processing happens during registration.
        /// </summary>
        private void IsLongShowDialogCommand_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            Func<Task<bool>> taskFunc = null;


            // A long timeout here bounds how long the step may run once invoked. For example, "60"
            // gives one hour.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsLongShowDialogCommandAsync(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsLongShowDialogCommandAsync(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Entry added under the parsed Index.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningIsSendReadMessageNet_Async, so the processor operation is reached
        /// only through the stored delegate.
        /// </summary>
        private void IsLongNetCommandAsync_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // Only a non-empty, parsable timeout wins. "   " is non-empty but fails TryParse, so
            // the retry field decides.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageNet_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningIsSendReadMessageNet_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Keyed like every other step, so a FormatException from a bad Index surfaces during
            // registration rather than at run time.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningNetCommandWT3000eNet_Async. The download variant is registered
        /// separately by the next method.
        /// </summary>
        private void IsLongNetCommandWT3000_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {
            Func<Task<bool>> taskFunc = null;


            // With neither field usable, no TaskUtils wrapper is built and null is recorded.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningNetCommandWT3000eNet_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningNetCommandWT3000eNet_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Stores the factory under the step index.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }


        /// <summary>
        /// Registers LongRunningNetCommandWT3000eNetDownload_Async with the same timeout-first
        /// policy and no explicit cancellation-token argument.
        /// </summary>
        private void IsLongNetCommandWT3000Download_Async(VM_AutoUConfigueModel item, CommandProcesser commandProcesser)
        {

            Func<Task<bool>> taskFunc = null;


            // Example of the fallback: timeout empty and retries "4" give retryCount 4 against the
            // 400-minute TimeSpan.
            double timeout;
            // 判断超时条件：优先判断超时时间是否存在
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out timeout))
            {
                // 使用超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                (cancellationToken, model) => commandProcesser.LongRunningNetCommandWT3000eNetDownload_Async(cancellationToken, model),
                TimeSpan.FromMinutes(double.Parse(item.timeout)),
                item,
                retryCount: 1);
            }
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retryCount))
            {
                // 使用重试次数，并使用一个默认超时时间
                taskFunc = () => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
            (cancellationToken, model) => commandProcesser.LongRunningNetCommandWT3000eNetDownload_Async(cancellationToken, model),
            TimeSpan.FromMinutes(400),
            item,
            int.Parse(item.maximum_number_of_retries));
            }

            // Final registration in this class; like the others, it adds whatever taskFunc holds,
            // null included.
            dicTask.Add(int.Parse(item.Index), taskFunc);
        }
    }
}
