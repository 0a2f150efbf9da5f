/*
 * Writes the three curve kinds of TestDataGenerator to temp files and reads each back through
 * ChannelBufferFactory.FileChannelBuffer. Each curve is checked for its signal type, for 4000
 * valid samples and for its lowest and highest value.
 */
using System;
using System.IO;
using Oscilloscope.ChannelBuffer;
using Selvatec.VirtualOscilloscope;
using Xunit;

namespace Tests.Selvatec
{
    public class TestDataTests
    {
        [Fact]
        public void GeneratedCurvesLoadAsFileChannelBuffers()
        {
            // The hidden test-data menu's three curve kinds, one second each instead of thirty.
            string dir = Path.Combine(Path.GetTempPath(), "selvatec-testdata");
            Directory.CreateDirectory(dir);
            string[] files = { Path.Combine(dir, "data1"), Path.Combine(dir, "data2"), Path.Combine(dir, "data3") };
            // One second of each curve yields 4000 samples, as asserted below.
            TestDataGenerator.GenerateSingleDigitalCurve(files[0], 50, 4000, 1);
            TestDataGenerator.GenerateMultipleDigitalCurve(files[1], 50, 4000, 1);
            TestDataGenerator.GenerateSineCurve(files[2], 50, 4000, 2 * Math.PI, 220, 1);

            SignalType[] types = { SignalType.DigitalSingle, SignalType.DigitalMultiple, SignalType.AnalogSigned };
            for (int c = 0; c < 3; c++)
            {
                using (IChannelBuffer buffer = ChannelBufferFactory.FileChannelBuffer(files[c]))
                {
                    Assert.Equal(types[c], buffer.GetSignalType());
                    // The 4001 slots leave one spare, so a count of 4000 is not capped by the
                    // array size.
                    ChannelBufferData[] data = new ChannelBufferData[4001];
                    double first = 0;
                    Assert.Equal(4000, buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first));
                    // The minimum starts at MaxValue and the maximum at MinValue, so the first
                    // sample sets both.
                    double min = double.MaxValue, max = double.MinValue;
                    for (int i = 0; i < 4000; i++)
                    {
                        Assert.True(data[i].IsValid);
                        min = Math.Min(min, data[i].Data);
                        max = Math.Max(max, data[i].Data);
                    }
                    // Digital levels 0/1 and 0/0xFFFF; the sine centred on zero, 220 from peak to peak.
                    double[][] range = { new double[] { 0, 1 }, new double[] { 0, 0xFFFF }, new double[] { -110, 110 } };
                    // Assert.Equal compares the two arrays element by element. The sine must reach
                    // exactly -110 and 110 at sample points, half of 220 on each side of zero.
                    Assert.Equal(range[c], new[] { min, max });
                }
            }
        }
    }
}
