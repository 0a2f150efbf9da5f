using System.Data;
using System.Windows.Forms;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The custom-parameter grid on the MAX correction page (panel31) against the serial device stand-in.</summary>
    [Collection(MainWindowCollection.Name)]
    public class CustomParameterGridJobTests
    {
        private readonly MainWindowFixture main;

        public CustomParameterGridJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        /// <summary>Read all fills the grid's Value column from the device's holding registers, and can be clicked again.</summary>
        [Fact]
        public void ReadAllFillsTheGridAndCanBeClickedAgain()
        {
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel31"));
            var grid = (DataGridView)main.Control("dataGridView2");
            var readAll = (Button)main.Control("button70");
            Assert.Same(main.Control("panel31"), main.Ui(() => readAll.Parent));
            var table = new DataTable();   // the imported sheet's columns, then 设置值
            foreach (var c in new[] { "Name", "Description", "Unit", "Address", "Type", "Scale", "Offset", "Range", "Value", "设置值" })
                table.Columns.Add(c);
            table.Rows.Add("Module", "", "", "28", "uint16", "1", "0", "", "", "");      // 0x1234
            table.Rows.Add("Neg", "", "", "21", "int16", "0.1", "0", "", "", "");      // 0xFF38
            main.Ui(() => grid.DataSource = table);
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    main.Ui(() => { grid.Rows[0].Cells[8].Value = ""; readAll.PerformClick(); });
                    main.Pump(30000, () => grid.Rows[0].Cells[8].Value.ToString() != "" && readAll.Enabled);
                    Assert.Equal(("4660", "-20", true), main.Ui(() => (grid.Rows[0].Cells[8].Value.ToString(), grid.Rows[1].Cells[8].Value.ToString(), readAll.Enabled)));
                }
            }
            finally { main.Ui(() => grid.DataSource = null); }
        }
    }
}
