using ShineBus.Common;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// How the time-setting screen (UC_TL_X_J_TimeSetting) packs a bit field into the register it
    /// writes with function 06, and reads it back.
    /// </summary>
    public class TimeSettingFrameTests
    {
        [Fact]
        public void AFieldIsWrittenWithoutTouchingItsNeighbours()
        {
            ushort register = DuiHelperModbusProtocol.SettingData(5, (ushort)9, (ushort)0xE0FF, 8);
            Assert.Equal(0xE9FF, register);
            Assert.Equal(9, DuiHelperModbusProtocol.ReadValue(5, 8, register));
            Assert.Equal(0xFF, DuiHelperModbusProtocol.ReadValue(8, 0, register));
        }
    }
}
