// Members UCAutoUpdateVerSec's parts use and no file declares, written from their callers: the
// start button's reset, the jump-point threshold, and the per-run message logs the export links.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrano.CANBasic.UC;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec
    {
        /// <summary>Steps from this number on are the jump points (return targets), not ordinary steps.</summary>
        public static int VariableJumpPointAddressMin = 6000;

        /// <summary>The run's step log (the one flashLoggerExtensionDirectory opens).</summary>
        private IFlashLogger DirectoryLogger_Currnt => flashLoggerExtension;

        /// <summary>After a failed start: the start caption back and the port controls usable again.</summary>
        private void BtnStartProcessFun()
        {
            BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
            foreach (var control in listcontrol)
                control.Enabled = true;
        }

        /// <summary>New message logs need the log directory chosen.</summary>
        private bool CheckIfCanStartDataLoging() => !string.IsNullOrEmpty(selectedDirectory);

        /// <summary>The name this run's message logs carry: the sheet and the time.</summary>
        private string GetLogTitleText() => CurrentSheetName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");

        /// <summary>
        /// Starts a message log on every connected link for the next run and keeps the names under
        /// the run's number ("无" for a link that is not connected), so the export links them; the
        /// run's own step log (the one the export reads) starts under the same title.
        /// </summary>
        private void RenameDicDifferentTimesLogFileName()
        {
            string title = GetLogTitleText();
            flashLoggerExtensionRecordLogName_totalPath = title;
            flashLoggerExtensionDirectory(nameof(UCAutoUpdateVerSec), title, selectedDirectory);
            var names = new List<(string, string)>();
            foreach (Control control in listcontrol)
            {
                if (control is UC_SerialportControl serial)
                {
                    string name = serial.ShowConnect() ? serial.title + "_" + title : "无";
                    if (name != "无")
                        serial.StartLog_title(name, selectedDirectory);
                    names.Add((serial.title, name));
                }
                else if (control is UC_PCan can)
                {
                    string name = can.ShowConnect() ? "PCan_" + can.TitleString + "_" + title : "无";
                    if (name != "无")
                        can.StartLog_title(name, selectedDirectory);
                    names.Add((can.TitleString, name));
                }
            }
            DicDifferentTimesLogFileName[DicDifferentTimesLogFileName.Count] = names;
        }
    }

    /// <summary>A step row with its number columns typed: loading it reports the cells that are not numbers (a jump target may also be next, now or back).</summary>
    public class AutoUpdateModelHasDatatype
    {
        public int step_index { get; set; }
        public string success_step_index { get; set; }
        public string failed_jump_step_index { get; set; }
        public int? baud_rate { get; set; }
        public int? interval_time { get; set; }
        public double? timeout { get; set; }
        public int? maximum_number_of_retries { get; set; }
    }

    /// <summary>A window listing items with a check box each (the real-time rows).</summary>
    public class CheckableListViewForm<T> : Form
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public CheckableListViewForm()
        {
            Text = typeof(T).Name;
            Width = 500;
            Height = 400;
            Controls.Add(list);
        }

        public void LoadSampleData(List<T> items)
        {
            list.Items.Clear();
            foreach (var item in items ?? new List<T>())
                list.Items.Add(item, true);
        }
    }
}
