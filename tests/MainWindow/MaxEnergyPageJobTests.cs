using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The MAX energy page (panel26, History Energy of MAX) against the serial device stand-in.</summary>
    [Collection(MainWindowCollection.Name)]
    public class MaxEnergyPageJobTests
    {
        private readonly MainWindowFixture main;

        public MaxEnergyPageJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        /// <summary>Start reads the device's energy history (code 0x30); Day, Month and Year draw it in the page's chart3.</summary>
        [Fact]
        public void StartReadsTheEnergyAndDayMonthYearDrawIt()
        {
            main.FreePort();
            main.Call("setPanelVisible", main.Control("panel26"));
            var chart = (Chart)main.Control("chart3");
            Assert.Same(main.Control("panel26"), main.Ui(() => chart.Parent));
            main.Ui(() => { main.Control("label714").Text = ""; ((Button)main.Control("button56")).PerformClick(); });   // Start
            main.Pump(30000, () => main.Control("label714").Text != "" && main.Control("button56").Text == "Start");
            int Points(string view) => main.Ui(() => { ((Button)main.Control(view)).PerformClick(); return chart.Series[0].Points.Count; });
            // Year, Month, then Day: the page ends in the day view that a read leaves
            Assert.Equal(("2024-05-07", "1234.5", 25, 293, 366),
                (main.Text("label714"), main.Text("label715"), Points("button59"), Points("button60"), Points("button61")));
            Assert.Contains("<- 01 30 03 E8 00 7D", main.Frames);   // the ninth block, registers 1000-1124
            Assert.Equal(12.3, ((double[])main.Field("energyDay"))[0]);
        }
    }
}
