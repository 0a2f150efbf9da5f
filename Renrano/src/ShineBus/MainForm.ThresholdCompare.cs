/*
 * Builds a short text report that checks a measured voltage or frequency protection setting
 * against a configured standard. CompareVoltFrequency first sets the shared CurrentDevice field
 * from CommonHelper.DeviceName. It then uses that field to find the matching entry in
 * autoTestConfigs, parses four numeric inputs and appends four lines: limit value, limit time,
 * trigger value and trigger time. Labels are Chinese or English depending on label233's text.
 */
using Renrano.Component;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;
using Microsoft.Win32;
using ScottPlot;
using ScottPlot.Plottables;
using ScottPlot.WinForms;
using ShineBus.Model;
using System;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace ShineBus
{
    public partial class MainForm : Form , IApplication
    {
        #region set threshold data


        /// <summary>
        /// Returns one line per check, or an empty string when no config entry matches or any of
        /// the four inputs fails to parse.
        /// </summary>
        private string CompareVoltFrequency(string Name, string limitValue,string ActionValue, string limiteTime, string ActionTime)
        {
            // Tl, SPH3 and SPA map to the single-phase profile and every other device maps to
            // three-phase; the lookup below filters on this value.
            if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.Tl) || CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPH3)|| CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                 CurrentDevice = "CEI-021 sigle phase";
            else
                 CurrentDevice = "CEI-021 three phase";
            StringBuilder textStandard = new StringBuilder();

            // An entry matches when either Parameter or AnotherName equals Name and its
            // listDevices contains the profile; the first match wins.
            var autoTestConfig = autoTestConfigs
               .FirstOrDefault(o => (o.Parameter.Equals(Name) || o.AnotherName.Equals(Name))
                   && o.listDevices.Contains(CurrentDevice)
                   && !string.IsNullOrEmpty(CurrentDevice));
            if (autoTestConfig != null)
            {
                // All four strings must parse as doubles; if any one fails, nothing is appended.
                if (double.TryParse(limitValue, out double v1) && double.TryParse(ActionValue, out double v2)
                    && double.TryParse(limiteTime, out double t1) && double.TryParse(ActionTime, out double t2))
                {
                    // For a Parameter containing "81", both values are divided by ten, so a
                    // limitValue of "505" is compared as 50.5. The times are left unchanged.
                    if (autoTestConfig.Parameter.Contains("81"))
                    {
                        v1 /= 10;
                        v2 /= 10;
                    }
                    string CompareText = "对比数值";
                    // The UI language is read from label233: the Chinese status caption selects
                    // Chinese labels, and any other text selects English.
                    if (label233.Text != "测试状态：")
                        CompareText = "Compare";
                    string StandardText = "标准";
                    if (label233.Text != "测试状态：")
                        StandardText = "Standard";
                    string Unit = "V";
                    // The unit is V only when type is exactly "Volt"; any other type is reported
                    // in Hz.
                    if (!autoTestConfig.type.Equals("Volt"))
                        Unit = "Hz";

                    string protectionText = string.Empty;
                    // This value is replaced straight away by the language-specific label.
                    protectionText = autoTestConfig.type;
                    string valueText = string.Empty;
                    if (label233.Text == "测试状态：")
                        protectionText = "限制数值";
                    else
                        protectionText = "Protection";

                    if (label233.Text == "测试状态：")
                        valueText = "触发数值";
                    else
                        valueText = "Trigger";


                    string timeText = string.Empty;
                    timeText = autoTestConfig.type;
                    string triggerTimeText = string.Empty;
                    if (label233.Text == "测试状态：")
                        timeText = "限制时间";
                    else
                        timeText = "Protection Time";

                    if (label233.Text == "测试状态：")
                        triggerTimeText = "触发时间";
                    else
                        triggerTimeText = "Trigger Time";








                    // The limit value must equal StandardValue exactly, with no tolerance.
                    if (v1 == autoTestConfig.StandardValue)
                        textStandard.AppendLine($"{CompareText}:{protectionText} = {StandardText}{protectionText}({autoTestConfig.StandardValue}{Unit})");
                    else
                        textStandard.AppendLine($"{CompareText}:{protectionText} != {StandardText}{protectionText}({autoTestConfig.StandardValue}{Unit})");

                    if (t1 == autoTestConfig.StandardTime)
                        textStandard.AppendLine($"{CompareText}:{timeText} = {StandardText}{timeText}({autoTestConfig.StandardTime}ms)");
                    else
                        textStandard.AppendLine($"{CompareText}:{timeText} != {StandardText}{timeText}({autoTestConfig.StandardTime}ms)");



                    // Both bounds are inclusive and are StandardValue plus MinValue or MaxValue.
                    // For example, 50 with -0.5 and 0.2 gives the range [49.5, 50.2], so a trigger
                    // value of 50.1 is In.
                    if (v2 <= (autoTestConfig.StandardValue + autoTestConfig.MaxValue)
                        && v2 >= (autoTestConfig.StandardValue + autoTestConfig.MinValue))
                        textStandard.AppendLine($"{valueText}  In [{(autoTestConfig.StandardValue + autoTestConfig.MinValue)}{Unit}，{(autoTestConfig.StandardValue + autoTestConfig.MaxValue)}{Unit}]");
                    else
                        textStandard.AppendLine($"{valueText}:Not In [{(autoTestConfig.StandardValue + autoTestConfig.MinValue)}{Unit}，{(autoTestConfig.StandardValue + autoTestConfig.MaxValue)}{Unit}]");

                    // The same rule applies to times in ms. For example, StandardTime 100 with
                    // MinTime -20 and MaxTime 40 gives [80, 140].
                    if (t2 <= (autoTestConfig.StandardTime + autoTestConfig.MaxTime)
                        && t2 >= (autoTestConfig.StandardTime + autoTestConfig.MinTime))
                        textStandard.AppendLine($"{triggerTimeText}  In [{(autoTestConfig.StandardTime + autoTestConfig.MinTime)}ms，{(autoTestConfig.StandardTime + autoTestConfig.MaxTime)}ms]");
                    else
                        textStandard.AppendLine($"{triggerTimeText}:Not In [{(autoTestConfig.StandardTime + autoTestConfig.MinTime)}ms，{(autoTestConfig.StandardTime + autoTestConfig.MaxTime)}ms]");
                }

            }
            // The result holds four lines when a config entry matched and all four inputs parsed,
            // and is empty otherwise.
            return textStandard.ToString();
        }


        #endregion



    }
}
