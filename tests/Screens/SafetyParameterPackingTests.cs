using Renrano.Shinebus.Helper;
using Xunit;

namespace Tests.Screens
{
    /// <summary>How a safety set's model number is packed into the registers it is written to (register 118).</summary>
    public class SafetyParameterPackingTests
    {
        [Fact]
        public void ModelNumberIsPackedTwoFieldsARegister()
        {
            Assert.Equal(new ushort[] { 0x0200, 0x0008, 0x0E01, 0x0000 }, ModelSettingHelper.ResolveSBDTPUModelNumber("S02B00D00T08P0EU01M0000"));
            Assert.Equal(new ushort[] { 0x1A00, 0x0008, 0x0E01, 0x1234 }, ModelSettingHelper.ResolveSBDTPUModelNumber("S1AB00D00T08P0EU01M1234"));
        }

        [Fact]
        public void ModelNumberWithANonHexFieldIsRefused()
        {
            Assert.Null(ModelSettingHelper.ResolveSBDTPUModelNumber("S0GB00D00T08P0EU01M0000"));
        }
    }
}
