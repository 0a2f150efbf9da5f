using Renrano.Component.Cls;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The energy-meter screen (UC_ElectricInfoMainForm) polls with function 0x20 and decodes a
    /// reply only when ModbusAnalysisHelper gives it back as a ModbusResponse of its registers.
    /// </summary>
    public class EnergyMeterReplyTests
    {
        [Fact]
        public void A0x20ReplyGivesItsRegisters()
        {
            byte[] reply = DeviceStandIns.ModbusSlave.WithCrc(new byte[] { 1, 0x20, 4, 0x08, 0xFD, 0x02, 0x00 });

            var response = Assert.IsType<ModbusResponse>(ModbusAnalysisHelper.ProcessModbusMessageWithObj(reply, SendType.Response));
            Assert.Equal(new ushort[] { 2301, 512 }, response.Data);
        }
    }
}
