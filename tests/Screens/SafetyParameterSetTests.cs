using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.SafetyParameterExport;
using ShineBus.Model;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The safety-parameter screens' shipped data: the parameter table (BDCInfo.xlsx, sheet
    /// UC_SafetyParamOneClickExport) read as UC_SafetyParamMain reads it, and the saved sets
    /// (Config\UC_SafetyParamOneClickExport.dat) that its set choice lists.
    /// </summary>
    public class SafetyParameterSetTests
    {
        [Fact]
        public void ShippedSetsNameParametersOfTheTable()
        {
            ShinebusHelperMainUI.LoadFileBySheet(typeof(ShineBus.UI.UC_BDCParaView), "BDCInfo.xlsx", new List<System.Type> { typeof(UC_SafetyParamOneClickExport) });
            var table = new UserControlCreate().ToInitial(typeof(UC_SafetyParamOneClickExport), out Dictionary<string, List<ushort>> addresses, 100);

            Assert.Equal(new[] { "过压保护", "欠压保护", "频率保护" }, table.Select(o => o.Funtion).Distinct());
            Assert.Contains((ushort)70, addresses["3"]);

            // Each checked item of a set must stand in the table under its name and function: the
            // screen takes its unit and English title from there.
            string json = File.ReadAllText(Path.Combine(Service.ProgramDir, "Config", "UC_SafetyParamOneClickExport.dat"));
            var sets = DuiHelperJson.JsonToObject<List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>>(json);
            var items = sets.SelectMany(o => o.ListParamCurrent).Where(o => o.IsCheck).ToList();
            Assert.NotEmpty(items);
            Assert.All(items, o => Assert.Contains(table, t => t.Name == o.Name && t.Funtion == o.Funtion));
        }

        /// <summary>
        /// UC_SafetyParamMain decodes a parameter only by the lower-case types it knows, scales by a
        /// Ratio of 1 or a power of ten (10 = tenths, multiplied on write), and takes a block that
        /// starts at a system-information address (9: firmware, read 100 registers) as system
        /// information only: a parameter within 45 registers of 9 lands in that block and is never shown.
        /// </summary>
        [Fact]
        public void ShippedTableFitsHowTheScreenReadsAndWrites()
        {
            ShinebusHelperMainUI.LoadFileBySheet(typeof(ShineBus.UI.UC_BDCParaView), "BDCInfo.xlsx", new List<System.Type> { typeof(UC_SafetyParamOneClickExport) });
            var table = new UserControlCreate().ToInitial(typeof(UC_SafetyParamOneClickExport), out Dictionary<string, List<ushort>> _, 100);

            Assert.All(table, o => Assert.Contains(o.Type, new[] { "int16", "uint16", "int32", "uint32", "int8", "uint8", "bool" }));
            Assert.All(table, o => Assert.Contains(o.Ratio, new[] { 1.0, 10, 100, 1000 }));
            Assert.All(table, o => Assert.True(int.Parse(o.StartAddress) >= 9 + 45, o.Name));
        }

        /// <summary>
        /// The QU set point (QU模式无功百分比设置点) is written as entered when the model number read
        /// (Model号数) is none of the six whose set point the screen shows at 90 %.
        /// </summary>
        [Fact]
        public void QuSetPointOfAnotherModelIsWrittenAsEntered()
        {
            if (IOC.Default.GetInstance<IUserControlCreate>() == null)   // as the program's RegisterSubUI does
                IOC.Default.Register<IUserControlCreate, UserControlCreate>();
            using (var screen = new UC_SafetyParamMain(ShineBus.SerialPortHelper.Device.CreateInstance("COM1", 9600, 8, System.IO.Ports.StopBits.One)))
            {
                var setPoint = new DefaultFileModelMVVM { Name = "QU模式无功百分比设置点", Value = "45" };
                UC_SafetyParamMain.ListParam = new List<DefaultFileModelMVVM> { setPoint };
                typeof(UC_SafetyParamMain).GetField("ListParamSystem", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(screen, new List<DefaultFileModelMVVM> { new DefaultFileModelMVVM { Name = PubLangSer.Lang(Langs.Model号数), Value = "0x01" } });
                typeof(UC_SafetyParamMain).GetMethod("SetMethod", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
                Assert.Equal(new[] { "45" }, setPoint.SetAction(setPoint));
            }
        }
    }
}
