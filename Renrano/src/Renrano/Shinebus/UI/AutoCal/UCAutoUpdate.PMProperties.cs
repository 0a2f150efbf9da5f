/*
 * Builds the per-module register map that links each tagged property of a PM view model to a row
 * of the shared RTU address table, and sets label texts by walking a control tree. For each
 * module, the properties are found by reflection and matched against CommonHelper.lstRTUModel. A
 * copy of the matched row gets a shifted start address with a suffix. The copy, the module's view
 * model and its view are stored in CommonHelper.DicPMlst, which is cleared and rebuilt on each
 * call.
 */
using Renrano.Core.Base;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Drawing.Printing;
using System.Data.OleDb;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Renrano.ThirdPartAssistantProcess;
using Renrano.Shinebus.Model;
namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// Modules are numbered from 1 to PMCount, and CommonHelper.dicBdc must hold an entry keyed
        /// by each number as a string.
        /// </summary>
        private void InitialPMProperty(int PMCount)
        {
            // Per-module offsets stay 0 unless connected with more than one module, so
            // single-module and unconnected layouts share one address block.
            int PMSystemRange = 0;
            int PMInteriorRange = 0;
            CommonHelper.DicPMlst.Clear();
            // These are the bases for the multi-module layout; the branches below replace them
            // with 3165 and 3085, which cancel the subtractions in the address formulas and keep
            // the table's own addresses.
            int PMInterior = 4008;
            int PMSystem = 5000;
            for (int i = 1; i <= PMCount; i++)
            {
                if (CommonHelper.IsConnectINV)
                {
                    if (PMCount!=1)
                    {
                        // Example: connected with PMCount 3, module i = 2 gets a system offset of
                        // 40 and an interior offset of 108.
                        PMSystemRange = (i - 1) * 40;
                        PMInteriorRange = (i - 1) * 108;
                    }
                    else
                    {
                        PMInterior= 3165;
                        PMSystem = 3085;
                    }
                }
                else
                {
                    PMInterior= 3165;
                    PMSystem = 3085;
                }
                PropertyInfo[] pros = CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels.GetType().GetProperties();
                Array.ForEach(pros, p =>
                {
                    var att = p.GetCustomAttribute<UIHelpAttribute>();
                    if (att != null)
                    {
                        // A row matches only when its name, function group and parameter name
                        // equal the attribute's title, group and the property name; the first such
                        // row is used.
                        CSVFileFormatModel pMModel = CommonHelper.lstRTUModel.Find(o => o.Name.Trim() == att.Title.Trim()
                         && o.Funtion.Trim() == att.group.Trim() && o.PraName.Trim() == p.Name //管道-PM系统信息 管道-PM内部状态信息
                        );
                        if (pMModel != null)
                        {
                            // The copy is the one changed, so the shared table row keeps its start
                            // address for the next module.
                            CSVFileFormatModel FForeignKey = new CSVFileFormatModel()
                            {
                                Funtion = pMModel.Funtion,
                                Name = pMModel.Name,
                                StartAddress = pMModel.StartAddress,
                                Ratio = pMModel.Ratio,
                                Type = pMModel.Type,
                                Count = pMModel.Count,
                                PraName = pMModel.PraName,
                                Unit = pMModel.Unit,
                                EnTitle = pMModel.EnTitle,
                                Remark = pMModel.Remark
                            };
                            att.Unit = FForeignKey.Unit;
                            if (FForeignKey != null)
                            {
                                // A missing start address is written back into the shared row as a
                                // large placeholder so the int.Parse calls below succeed; any
                                // other non-numeric address throws.
                                if (pMModel.StartAddress == null)
                                {
                                    pMModel.StartAddress = "999999999";
                                }
                                // System-info example for i = 2 above: start 3090 gives 5000 + 40
                                // + 3090 - 3085 = 5045, stored as 5045_03.
                                if (FForeignKey.Funtion.Contains("PM系统信息"))
                                    FForeignKey.StartAddress = (PMSystem + PMSystemRange + int.Parse(pMModel.StartAddress.Trim()) - 3085).ToString() + "_03";
                                else
                                {
                                    // Addresses 3125 and 3129 are not shifted; other interior rows
                                    // move by the interior offset, e.g. start 3170 for i = 2 gives
                                    // 4008 + 108 + 3170 - 3165 = 4121.
                                    if (int.Parse(pMModel.StartAddress.Trim()) == 3125 || int.Parse(pMModel.StartAddress.Trim()) == 3129)
                                    {
                                        FForeignKey.StartAddress = $"{int.Parse(pMModel.StartAddress.Trim())}_04";
                                    }
                                    else
                                        FForeignKey.StartAddress = (PMInterior + PMInteriorRange + int.Parse(pMModel.StartAddress.Trim()) - 3165).ToString() + "_04";
                                }
                                // This pass appends a second suffix, so the rows above end as
                                // 5045_03_03 and 4121_04_04.
                                if (FForeignKey.Funtion.Contains("PM系统信息"))
                                {
                                    ushort interAddress = 0;
                                    // Each module after the first gets a 40-register shift per
                                    // module for registers 916 and 918; module 1 uses 0.
                                    if (i >= 2)
                                    {
                                        interAddress = (ushort)((i - 1) * 40);
                                    }
                                    // Registers 916 and 918 ignore the formula above: when
                                    // connected they move into the 15016 block with 40 per module
                                    // after the first, otherwise they get fixed addresses.
                                    if (CommonHelper.IsConnectINV)
                                    {
                                        if (int.Parse(pMModel.StartAddress.Trim()) == 916)
                                        {
                                            FForeignKey.StartAddress = (15016 + interAddress).ToString();
                                            FForeignKey.StartAddress += "_03";
                                        }

                                        if (int.Parse(pMModel.StartAddress.Trim()) == 918)
                                        {
                                            FForeignKey.StartAddress = (15018 + interAddress).ToString();
                                        }
                                    }
                                    else
                                    {
                                        if (int.Parse(pMModel.StartAddress.Trim()) == 916)
                                        {
                                            FForeignKey.StartAddress = "19916";
                                        }

                                        if (int.Parse(pMModel.StartAddress.Trim()) == 918)
                                        {
                                            FForeignKey.StartAddress = "19918";
                                        }
                                    }
                                    FForeignKey.StartAddress += "_03";
                                    // In the system group, address 3163 overrides everything above
                                    // with its raw address and the interior suffix.
                                    if (int.Parse(pMModel.StartAddress.Trim()) == 3163)
                                    {
                                        FForeignKey.StartAddress = $"{int.Parse(pMModel.StartAddress.Trim())}_04_04";
                                    }
                                }
                                else
                                {
                                    FForeignKey.StartAddress += "_04";
                                }
                                // The module number in the key keeps identical rows of different
                                // modules apart; a repeated key within one module is skipped, so
                                // the first entry wins.
                                string key = $"{FForeignKey.StartAddress}_{FForeignKey.Count}_{FForeignKey.PraName}_{i}";
                                if (!CommonHelper.DicPMlst.ContainsKey(key))
                                {
                                    CommonHelper.DicPMlst.Add(key, new Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>(FForeignKey, CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels, CommonHelper.dicBdc[i.ToString()].uC_PMPara));
                                    // The key of the MNum row is also stored as the Address of the
                                    // module's view model.
                                    if (FForeignKey.PraName == "MNum")
                                    {
                                        keyValuePairsDictionary_PMModelcs.Add(CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels);
                                        if (keyValuePairsDictionary_PMModelcs.Contains(CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels))
                                            CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels.Address = key;
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Recursively walks every control under container and sets label texts by naming
        /// convention: the tlab_ label for ctrlName gets content and the lab_ label gets add.
        /// </summary>
        private void EnumControls(Control container, string ctrlName, string content, string add)
        {
            foreach (Control item in container.Controls)
            {
                if (item is Label)
                {
                    Label lab = item as Label;
                    // This label is set to A on every call, whatever ctrlName is.
                    if (lab.Name == "tlab_LLCElectric")
                    {
                        lab.Text = "A";
                    }
                    else
                    {
                        if (lab.Name == "tlab_" + ctrlName)
                        {
                            lab.Text = content;
                        }
                        if (lab.Name == "lab_" + ctrlName)
                        {
                            lab.Text = add;
                        }
                    }
                }
                // Inside the loop this count is at least one, so every child is visited; a child
                // without controls ends the recursion by looping zero times.
                if (container.Controls.Count > 0)
                {
                    EnumControls(item, ctrlName, content, add);
                }

            }
        }
    }
}
