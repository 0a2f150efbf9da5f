using System.IO;
using System.Linq;
using Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Xunit;

namespace Tests.Assistant
{
    /// <summary>The CAN protocol files (.sym, .dbc) as CANHelper reads them, and MessageAnalyse's bit packing.</summary>
    public class CanProtocolTests
    {
        private static string File(string extension, string text)
        {
            string path = Path.ChangeExtension(Path.GetTempFileName(), extension);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void SymSignalsCarryIdLayoutFactorAndByteOrder()
        {
            var signals = CANHelper.ParseInput(File(".sym", "FormatVersion=6.0\n{SENDRECEIVE}\n[S]\nID=18FF50E5h\nType=Extended\nDLC=8\n"
                + "Var=V unsigned 0,16 /u:V /f:0.1 /max:1000\nVar=T signed 40,8 -m /u:C /o:-40\n"));
            Assert.Equal(new[] { "V 18FF50E5 0 16 1 0.1 0 V", "T 18FF50E5 40 8 0 1 -40 C" },
                signals.Select(o => $"{o.VariableName} {o.ID} {o.Startbit} {o.Length} {o.DataFormat} {o.MultiplyingPower} {o.Offset} {o.Unit}"));
        }

        /// <summary>A DBC message id loses its extended flag; a Motorola start bit (its most significant bit) becomes the bit counted from the top of byte 0.</summary>
        [Fact]
        public void DbcSignalsCarryIdSignAndMotorolaStart()
        {
            var signals = CANHelper.ParseInput(File(".dbc", "BO_ 2566869477 M: 8 BMS\n SG_ A : 0|16@1+ (0.001,0) [0|5] \"V\" PCS\n"
                + " SG_ B : 39|16@0- (0.1,2) [0|1000] \"A\" PCS\n"));
            Assert.Equal(new[] { "A 18ff51e5 0 16 1 unsigend 0.001 0 V", "B 18ff51e5 32 16 0 sigend 0.1 2 A" },
                signals.Select(o => $"{o.VariableName} {o.ID} {o.Startbit} {o.Length} {o.DataFormat} {o.DataType} {o.MultiplyingPower} {o.Offset} {o.Unit}"));
        }

        /// <summary>Intel: bit n is bit n%8 of byte n/8; Motorola: the most significant bit first from the top of byte 0. Values packed into a frame read back out of it.</summary>
        [Theory]
        [InlineData(1, 4, 12, 0xABCUL, "C0AB000000000000")]
        [InlineData(1, 7, 2, 0x3UL, "8001000000000000")]
        [InlineData(0, 32, 16, 0x1400UL, "0000000014000000")]
        public void SignalsPackIntoTheFrameAndReadBack(byte order, int start, int length, ulong raw, string frame)
        {
            var data = new byte[8];
            MessageAnalyse.setSignalRawValue(ref data, raw, start, length, order);
            Assert.Equal(frame, string.Concat(data.Select(b => b.ToString("X2"))));
            Assert.Equal(raw, MessageAnalyse.getRawValue(MessageAnalyse.dataSpread(data), start, length, order));
        }
    }
}
