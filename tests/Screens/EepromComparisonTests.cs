/*
 * Calls ToolOutputEEPROMComp's helpers directly on one instance: CompTripuleData judging three
 * dump values against a pair of flags, and the parsers turning hex cells and type tags into signed
 * values, byte widths and unsigned integers.
 */
using System;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Xunit;

namespace Tests.Screens
{
    /// <summary>The rules the EEPROM comparison rests on (ToolOutputEEPROMComp).</summary>
    public class EepromComparisonTests
    {
        private readonly ToolOutputEEPROMComp comp = new ToolOutputEEPROMComp();

        [Fact]
        public void ThreeDumpsAreJudgedByTheirCondition()
        {
            string[] sameSameOther = { "0x12", "0x12", "0x34" };
            // Two equal values and one different give true for (true, false) and false for (true,
            // true).
            Assert.True(comp.CompTripuleData(sameSameOther, (true, false)));
            Assert.False(comp.CompTripuleData(sameSameOther, (true, true)));
            Assert.True(comp.CompTripuleData(new[] { "1", "2", "2" }, (false, true)));
            Assert.True(comp.CompTripuleData(new[] { "1", "2", "3" }, (false, false)));
            Assert.True(comp.CompTripuleData(new[] { "7", "7", "7" }, (true, true)));
        }

        [Fact]
        public void HexCellsAreReadAsSignedValuesAndWidths()
        {
            // 0xFF9C is 65436 unsigned; read as a 16-bit signed value it is -100.
            Assert.Equal(-100, comp.StrTOS32("0xFF9C"));
            Assert.Equal(100, comp.StrTOS32("0x0064"));
            // Byte cells combine high byte first: 0x12 then 0x34 give 0x1234.
            Assert.Equal(0x1234, comp.ByteArrStrToS32("0x12 0x34"));
            Assert.Equal(42, comp.StrTOS32("42"));
            Assert.Equal(2, comp.GetBytesNumFromStr("_U16"));
            Assert.Equal(4, comp.GetBytesNumFromStr(" _S32 "));
            Assert.Equal(0x12345678u, comp.ConvertHexStringToUint("12 34 56 78"));
            // Five bytes do not fit in a uint, so the conversion throws ArgumentException.
            Assert.Throws<ArgumentException>(() => comp.ConvertHexStringToUint("12 34 56 78 9A"));
        }

        /// <summary>A signed cell written with an odd number of hex digits (a default value 0x1F4) is read as its value.</summary>
        [Fact]
        public void AnOddLengthHexCellIsReadAsItsValue()
        {
            // 0x1F4 has three hex digits and is 500.
            Assert.Equal(500, comp.StrTOS32("0x1F4"));
        }
    }
}
