using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Renrano.Shinebus.Helper;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The left menu after the Modbus test page (UC_ModbusSend): it still opens other pages.</summary>
    [Collection(MainWindowCollection.Name)]
    public class ModbusSendMenuJobTests
    {
        private readonly MainWindowFixture main;

        public ModbusSendMenuJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        [Fact]
        public void MenuOpensOtherPagesAfterTheModbusSendPage()
        {
            var menu = (TreeView)typeof(ShinebusHelperMainUI).GetField("MainMenu", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            TreeNode Node(string name) => menu.Nodes.Find(name, true).First();
            Control Shown() => main.Ui(() => ((SplitContainer)main.Control("splitContainer2")).Panel2.Controls.Cast<Control>().FirstOrDefault());
            Control before = Shown();
            try
            {
                main.Ui(() => ShinebusHelperMainUI.ButtoClick(Node("UC_ModbusSend")));
                Assert.Equal("UC_ModbusSend", Shown().Name);
                main.Ui(() => ShinebusHelperMainUI.ButtoClick(Node("UC_ModbusModualGeneral")));
                Assert.Equal("UC_ModbusModualGeneral", Shown().Name);
            }
            finally
            {
                if (before != null) main.Call("setPanelVisible", before);
            }
        }
    }
}
