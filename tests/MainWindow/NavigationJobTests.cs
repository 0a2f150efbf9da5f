using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.SafetyParameterExport;
using ShineBus.Model;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>How the main window reaches its screens (ShinebusHelperMainUI, registered once by the program's start).</summary>
    [Collection(MainWindowCollection.Name)]
    public class NavigationJobTests
    {
        private readonly MainWindowFixture main;

        public NavigationJobTests(MainWindowFixture main) => this.main = main;

        [Fact]
        public void RegisteredViewsAreFoundByName()
        {
            Assert.Equal(typeof(UC_TL_X_J_TimeSetting), IOC.Default.GetInterface<IView>(typeof(UC_TL_X_J_TimeSetting).FullName));
            Assert.Equal(typeof(UC_TempControl), IOC.Default.GetInterface<IView>(typeof(UC_TempControl).FullName));
            Assert.IsType<UserControlCreate>(IOC.Default.GetInstance<IUserControlCreate>());
            Assert.IsType<CommunicationShinebus>(IOC.Default.GetInstance<ICommunicationShinebus>());
        }

        /// <summary>BDCInfo.xlsx holds a sheet a screen: each type gets the sheet of its name, a type without one nothing.</summary>
        [Fact]
        public void EachTypeGetsTheSheetOfItsName()
        {
            ShinebusHelperMainUI.LoadFileBySheet(typeof(ShineBus.UI.UC_BDCParaView), "BDCInfo.xlsx", new List<System.Type> { typeof(UC_TL_X_J_TimeSetting), typeof(UC_SafetyParamMain) });
            var table = ShinebusHelperMainUI.DicTypeDataTable[typeof(UC_TL_X_J_TimeSetting)].Single();
            Assert.Equal("UC_TL_X_J_TimeSetting", table.TableName);
            Assert.Contains("StartRegisterAddress", table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Null(ShinebusHelperMainUI.DicTypeDataTable[typeof(UC_SafetyParamMain)]);
        }

        /// <summary>
        /// The WIT series' menu in open mode (CurruntDeviceType "open"; the WIT series shows the MAX
        /// entry) is cut down for that menu only: MAX keeps its buttons and the menu its groups.
        /// </summary>
        [Fact]
        public void OpenModeOnTheWitSeriesCutsDownOnlyItsOwnMenu()
        {
            var panel = main.Control<Panel>("panel3");
            var strip = main.Control<MenuStrip>("menuStrip1");
            int Groups() => main.Ui(() => { ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel, CommonHelper.DeviceNow); return ((TreeView)panel.Controls[0]).Nodes.Count; });
            int groups = Groups();
            var maxButtons = ShinebusHelperMainUI.DicTypeALLDeviceButtonList["MAX"].ToList();
            var shown = main.Ui(() => strip.Items.Cast<ToolStripItem>().Select(i => i.Available).ToList());
            string device = CommonHelper.DeviceName;
            PubLangSer.langfield["CurruntDeviceType"] = "open";
            CommonHelper.DeviceName = "WIT系列";
            try
            {
                main.Ui(() => { ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel, "MAX"); ShinebusHelperMainUI.ChangeleftMenuButtonsVisable(panel, "MAX"); });
            }
            finally
            {
                PubLangSer.langfield.Remove("CurruntDeviceType");
                CommonHelper.DeviceName = device;
                main.Ui(() => { for (int i = 0; i < shown.Count; i++) strip.Items[i].Available = shown[i]; });
            }
            Assert.Equal(maxButtons, ShinebusHelperMainUI.DicTypeALLDeviceButtonList["MAX"]);
            Assert.Equal(groups, Groups());
        }
    }
}
