// The column positions UC_EEPROMParameter reads in its parameter grid (the value column and the
// data-source column), looked up by the bound property's name; -1 when the grid has no such column.
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.TorbeVelProject
{
    public partial class UC_EEPROMParameter
    {
        private int Index_value => ColumnIndex("Value");
        private int Index_dataSource => ColumnIndex("DataSource");

        private int ColumnIndex(string propertyName)
        {
            foreach (DataGridViewColumn column in uC_ParameterDgv.dgv_SequenceRunState.Columns)
                if (column.DataPropertyName == propertyName || column.Name == propertyName)
                    return column.Index;
            return -1;
        }
    }
}
