using System.Collections.Generic;
using System.Linq;
using Renrano.Core;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.SafetyParameterExport;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>How the main window reaches its screens (ShinebusHelperMainUI, registered once by the program's start).</summary>
    [Collection(MainWindowCollection.Name)]
    public class NavigationJobTests
    {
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
    }
}
