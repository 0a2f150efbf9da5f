// UC_ParameterMainFormVersionSecond, the safety-standard list the safety-parameter screens read
// (UC_SafetyParamMain, the chained test): ReadFile loads Config\SafetyParam\安规汇总表.xlsx — its sheet
// "安规汇总表" (one row a standard: Num, Name, NewModel, OldModel, NameChinese, DTCDefault) and one sheet
// for each DTC table of typeData (columns DTC and Name) — and the screen shows the standards as a tree.
// Written from its callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using static Renrano.Shinebus.UI.SafetyParameterExport.UC_ParameterMainFormVersionThird;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public class UC_ParameterMainFormVersionSecond : BaseUI
    {
        public static string SummaryFile => Path.Combine(Service.ProgramDir, "Config", "SafetyParam", "安规汇总表.xlsx");

        /// <summary>The standards, one a row of the summary sheet.</summary>
        public List<CalculateExportBeforeSerial> calculateExportBeforeSerials = new List<CalculateExportBeforeSerial>();
        /// <summary>Old model number → standard name (for reading back a device's standard).</summary>
        public List<SafetyModelOldAndNewname> calculateExportBeforeSerialsList = new List<SafetyModelOldAndNewname>();
        /// <summary>The DTCs of each DTC table.</summary>
        public List<(typeData, List<ushort>)> DTC = new List<(typeData, List<ushort>)>();
        /// <summary>The names beside those DTCs, in the same order.</summary>
        public List<(typeData, List<string>)> DTCName = new List<(typeData, List<string>)>();
        /// <summary>DTC → the standards whose DTCDefault names it ("DTC_1" or "DTC_2").</summary>
        public Dictionary<string, List<string>> CurrentDTCDefaultData = new Dictionary<string, List<string>>();

        private readonly TreeView treeView1 = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };

        public UC_ParameterMainFormVersionSecond(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            Controls.Add(treeView1);
            Dock = DockStyle.Fill;
            Load += async (s, e) =>
            {
                if (calculateExportBeforeSerials.Count == 0) await ReadFile();
                treeView1.Nodes.Clear();
                treeView1.Nodes.AddRange(GetTreeNode().ToArray());
            };
        }

        /// <summary>Loads the summary workbook (nothing when it is missing).</summary>
        public Task ReadFile()
        {
            return Task.Run(() =>
            {
                var sheets = File.Exists(SummaryFile) ? ExcelHelper.ReadFromExcelMultipleSheetWithName(SummaryFile) : null;
                if (sheets == null) return;
                var summary = sheets.FirstOrDefault(o => o.Item1 == "安规汇总表").Item2 ?? sheets[0].Item2;
                calculateExportBeforeSerials = DuiHelperConvert.DataTableToList<CalculateExportBeforeSerial>(summary) ?? new List<CalculateExportBeforeSerial>();
                calculateExportBeforeSerialsList = calculateExportBeforeSerials
                    .Select(o => new SafetyModelOldAndNewname { OldName = o.OldModel, NewName = o.NewModel, SafetyName = o.Name }).ToList();
                DTC.Clear();
                DTCName.Clear();
                foreach (typeData type in Enum.GetValues(typeof(typeData)))
                {
                    DataTable table = sheets.FirstOrDefault(o => o.Item1 == type.ToString()).Item2;
                    DTC.Add((type, Column(table, "DTC").Select(v => ushort.TryParse(v, out ushort d) ? (ushort?)d : null).Where(d => d.HasValue).Select(d => d.Value).ToList()));
                    DTCName.Add((type, Column(table, "Name")));
                }
                CurrentDTCDefaultData.Clear();
                foreach (var item in calculateExportBeforeSerials)
                    foreach (var dtc in (item.DTCDefault ?? "").Split(new[] { ',', '，', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string key = dtc.Trim();
                        int mark = key.LastIndexOf('_');
                        if (mark > 0) key = key.Substring(0, mark);
                        if (!CurrentDTCDefaultData.ContainsKey(key)) CurrentDTCDefaultData[key] = new List<string>();
                        CurrentDTCDefaultData[key].Add(item.Name);
                    }
            });
        }

        /// <summary>One node a standard: Text its name, Tag its model number.</summary>
        public List<TreeNode> GetTreeNode()
        {
            return calculateExportBeforeSerials.Select(o => new TreeNode(o.Name ?? "") { Tag = o.NewModel ?? "" }).ToList();
        }

        private static List<string> Column(DataTable table, string name)
        {
            if (table == null || !table.Columns.Contains(name)) return new List<string>();
            return table.Rows.Cast<DataRow>().Select(r => r[name].ToString().Trim()).Where(v => v != "").ToList();
        }
    }
}
