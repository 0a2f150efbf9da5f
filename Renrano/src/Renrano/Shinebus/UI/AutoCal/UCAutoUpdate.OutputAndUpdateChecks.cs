// Members UCAutoUpdate's parts use and no file declares (written from their callers).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component;
using Renrano.DuiHelpers;
using ShineBus.Common;
using Renrano.Component.Cls;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate
    {
        // The run loops of UCAutoUpdate.UpdateAnotherRun and .BSUpdateUseCOMRun name this screen uiview.
        private UCAutoUpdate uiview => this;

        /// <summary>Result ("success"/"false") of each unit of the current run, in run order.</summary>
        private List<string> listResult = new List<string>();

        /// <summary>Appends a time-stamped line to the output box; fa = true suppresses it.</summary>
        public void RichboxOutputStrings(string str, bool fa = false)
        {
            if (fa)
                return;
            HelperWin.UpdateUI(this, () => richTextBox1.AppendTextColorFont("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str, Color.Black));
        }

        private void ShowBeginStrings(int i)
        {
            if (i != 0)
                RichboxOutputStrings("");
            RichboxOutputStrings("****************************************************************");
            RichboxOutputStrings($"当前升级序号:{i + 1},升级芯片:{modelSettingSource[i].Meaasge1}");
        }

        /// <summary>Empties the values read for the previous unit, so a unit's row holds only its own reads.</summary>
        private void ClearReadParameterRemark()
        {
            foreach (var list in keyValuePairs.Values)
                foreach (var model in list)
                    model.Remark = string.Empty;
        }

        private void RichBoxOutputRecordStatusStrings(string arg1, bool arg2) => RichboxOutputStrings(arg1, arg2);

        /// <summary>
        /// Shows the device information read so far under the title (the read parameters, then
        /// the inverter's software versions) and gives the values in that order, so a run can set
        /// the readings before and after an update side by side.
        /// </summary>
        private List<string> RichBoxGetAllPMBMINVInformation(string title, AutoUpdateModel model)
        {
            RichboxOutputStrings(title);
            var values = new List<string>();
            foreach (var item in keyValuePairs.Values.SelectMany(o => o))
            {
                RichboxOutputStrings(item.Name + ":" + item.Remark);
                values.Add(item.Remark);
            }
            foreach (var (name, version) in new[] { ("PCS_DSP", dspVer), ("PCS_M3", M3Ver), ("INV_AFCI", INV_AFCIVer), ("INV_M0", INV_M0) })
            {
                RichboxOutputStrings(name + ":" + version);
                values.Add(version);
            }
            return values;
        }

        /// <summary>
        /// After an update: each register the unit names (Register, ';'-separated) must read the
        /// version its row expects (VersionFirst + VersionSec at the same place), as the disk
        /// update checks it; a battery or PM register also needs every module to read alike.
        /// A mismatch makes the unit "false"; otherwise its result stays as it was set.
        /// </summary>
        private void CheckIsUpdateSuccessful(AutoUpdateModel model)
        {
            if (model == null)
                return;
            var registers = model.Register.Split(';');
            var first = model.VersionFirst.Split(';');
            var second = model.VersionSec.Split(';');
            var read = new Dictionary<string, IEnumerable<string>>
            {
                ["PCS_DSP"] = new[] { dspVer },
                ["PCS_M3"] = new[] { M3Ver },
                ["PCS_AFCI"] = new[] { INV_AFCIVer },
                ["INV_M0"] = new[] { INV_M0 },
                ["BM_DSP"] = keyValuePairsDictionary_BMModel.Select(o => o.BMSoftVersion + o.BMVersion),
                ["BM_M3"] = keyValuePairsDictionary_BMModel.Select(o => o.BMSequence + o.BMSoftSequence),
                ["CM_BCU"] = keyValuePairsDictionary_PMModelcs.Select(o => o.Version + o.DSPVersion),
                ["CM_M3"] = keyValuePairsDictionary_PMModelcs.Select(o => o.MNum + o.MVersion),
            };
            for (int i = 0; i < registers.Length; i++)
            {
                string expected = (i < first.Length ? first[i] : "") + (i < second.Length ? second[i] : "");
                if (read.TryGetValue(registers[i].Trim(), out var values))
                {
                    var distinct = values.Distinct().ToList();
                    if (distinct.Count != 1 || distinct[0] != expected)
                        model.MeaasgeResultActual = "false";
                }
            }
        }

        /// <summary>Waits while the devices' messages are read in the background; the caller's time limit ends it.</summary>
        private async Task LongRunningReadMessageAsync(CancellationToken cancellationToken)
        {
            while (true)
                await Task.Delay(1000, cancellationToken);
        }

        /// <summary>Removes the previous run's logs; false when one of them cannot be removed (still open).</summary>
        private bool DeleteLogfile()
        {
            try
            {
                if (Directory.Exists(pathSourceLog))
                    foreach (var file in Directory.GetFiles(pathSourceLog))
                        File.Delete(file);
                return true;
            }
            catch (IOException ex)
            {
                RichboxOutputStrings("日志文件删除失败:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the update list from the first sheet of an .xlsx: the columns are taken in the
        /// order of AutoUpdateModel's properties; rows without 序号 are left out.
        /// </summary>
        private void IsInputXlsxFileSuccessful(string TranslatePath)
        {
            try
            {
                if (!TranslatePath.EndsWith(".xlsx"))
                {
                    ShinebusHelpWin.ShowMessage("请上传.xlsx文件");
                    return;
                }
                var dt = ExcelHelper.ReadFromExcel(TranslatePath, new List<int> { 0 });
                if (dt == null || dt.Count == 0)
                {
                    ShinebusHelpWin.ShowMessage("打开.xlsx文件有误,请先关闭/检查.xlsx文件!");
                    return;
                }
                var nameList = typeof(AutoUpdateModel).GetProperties().Select(o => o.Name).ToList();
                for (int i = 0; i < nameList.Count && i < dt[0].Columns.Count; i++)
                    dt[0].Columns[i].ColumnName = nameList[i];
                modelSettingSource.Clear();
                modelSettingSource.AddRange(dt[0].DataTableToList<AutoUpdateModel>().Where(o => !string.IsNullOrEmpty(o.Index)));
                OutPutDataHeader = string.Join(",", nameList);
                SelDatatable.ResetBindings();
                RichboxOutputStrings("导入配置文件成功!");
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                ShinebusHelpWin.ShowMessage("导入失败:" + ex.Message);
            }
        }
    }
}
