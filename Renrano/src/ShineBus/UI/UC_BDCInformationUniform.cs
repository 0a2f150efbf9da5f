// UC_BDCInformationUniform: the page that owns the UC_BDCParameterViewUniform panels (missing from the
// first commit; Langs names it). Only what the panels read is here: the register list of the CSV, the
// PM/BM lookup tables keyed "<start>_<count>_<name>_<unit>", the panels by unit, the BM count per unit
// and the event that asks the panels to lay out their BMs. As CommonHelper holds them for UC_BDCParaView.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using ShineBus.Model;

namespace ShineBus.UI
{
    public class UC_BDCInformationUniform : UserControl
    {
        /// <summary>
        /// Register list of the CSV; every panel's constructor replaces it with the table it loads.
        /// </summary>
        public static List<CSVFileFormatModel> lstRTUModel = new List<CSVFileFormatModel>();
        public Dictionary<string, Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>> DicPMlst = new Dictionary<string, Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>>();
        public ConcurrentDictionary<string, Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>> DicBMlst = new ConcurrentDictionary<string, Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>>();
        public Dictionary<string, UC_BDCParameterViewUniform> dicBdc = new Dictionary<string, UC_BDCParameterViewUniform>();
        public Dictionary<int, string> PMcountdic = new Dictionary<int, string>();
        /// <summary>
        /// Raised with the first BM address and the BM count when the BM panels are to be laid out.
        /// </summary>
        public event Action<string, int> OnCeateBM;
    }
}
