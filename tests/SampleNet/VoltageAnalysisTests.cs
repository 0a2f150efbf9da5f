/*
 * Unit tests of VoltageAnalysisToolUse on sampled 311 V, 50 Hz sines at 625000 samples a second,
 * some with a dip. They also cover FormWelbetor's non-public CheckFileFormat, which is reached by
 * reflection.
 */
using System;
using System.IO;
using System.Reflection;
using global::SampleNet;
using Xunit;

namespace Tests.SampleNet
{
    public class VoltageAnalysisTests
    {
        const double Rate = 625000;

        /// <summary>
        /// The length is Rate·seconds truncated, so Sine(0.1) gives 62500 samples, five periods of
        /// 12500 each. Samples with t in [dipStart, dipStart + dipLength) are scaled by dipLevel.
        /// </summary>
        private static double[] Sine(double seconds, double dipStart = 0, double dipLength = 0, double dipLevel = 1)
        {
            var data = new double[(int)(Rate * seconds)];
            for (int i = 0; i < data.Length; i++)
            {
                double t = i / Rate;
                double level = t >= dipStart && t < dipStart + dipLength ? dipLevel : 1;
                data[i] = level * 311 * Math.Sin(2 * Math.PI * 50 * t);
            }
            return data;
        }

        [Fact]
        public void PeakRmsAndAverageOfASine()
        {
            double[] data = Sine(0.1);
            var analysis = new VoltageAnalysisToolUse(data, Rate, 50);

            // For a 311 V sine the expected RMS is 311/√2 ≈ 219.9, and the expected average is
            // 2·311/π ≈ 198.0, the mean of the absolute value. Each is checked to one decimal
            // place.
            Assert.Equal(311, analysis.GetPeakValue(data), 1);
            Assert.Equal(311 / Math.Sqrt(2), analysis.GetRMSValue(data), 1);
            Assert.Equal(311 * 2 / Math.PI, analysis.GetAverageValue(data), 1);
        }

        [Fact]
        public void SineIsNotDistortedButSquareAndClippedWavesAre()
        {
            double[] sine = Sine(0.1);
            double[] square = Array.ConvertAll(sine, v => v >= 0 ? 311.0 : -311.0);
            double[] clipped = Array.ConvertAll(sine, v => Math.Max(-250, Math.Min(250, v)));
            var analysis = new VoltageAnalysisToolUse(sine, Rate, 50);

            // Each wave's own peak, RMS and average are passed in, even though the analysis object
            // was built from the sine.
            Func<double[], bool> distorted = d => analysis.IsWaveformDistorted(analysis.GetPeakValue(d), analysis.GetRMSValue(d), analysis.GetAverageValue(d));

            Assert.False(distorted(sine));
            Assert.True(distorted(square));
            Assert.True(distorted(clipped));
        }

        [Theory]
        [InlineData(0.1, 0.5, 50, true)]    // 100 ms at 50 %: found
        [InlineData(0.0, 0.5, 50, false)]   // no dip
        [InlineData(0.1, 0.95, 50, false)]  // 95 % stays above 201 V RMS
        [InlineData(0.02, 0.5, 100, false)] // 20 ms is shorter than the 100 ms asked for
        public void LowVoltageDipIsFoundOnlyBelowTheSettingForTheInterval(double dipLength, double dipLevel, int interval, bool found)
        {
            // The sine lasts 0.4 s and the dip starts at 0.1 s, with interval given in
            // milliseconds as the cases show.
            var analysis = new VoltageAnalysisToolUse(Sine(0.4, 0.1, dipLength, dipLevel), Rate, 50);

            var (vrmsList, isLowVoltage) = analysis.LowVoltageDipAnalysis(201, Rate, 50, interval);

            Assert.Equal(found, isLowVoltage);
            // The same 39 RMS values come back in every case, whether or not there is a dip.
            Assert.Equal(39, vrmsList.Count);
            Assert.Contains(found ? "检测到" : "未检测到", analysis.StringBuilderPass.ToString());
        }

        [Theory]
        [InlineData("%WDF DLM3000HD\nTRACES 1\n", true)]
        [InlineData("TRACES 1\n%WDF\n", false)]
        public void OnlyAFileWhoseFirstLineHasTheWdfMarkIsAWaveformFile(string text, bool accepted)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            using (var form = new FormWelbetor())
            {
                MethodInfo check = typeof(FormWelbetor).GetMethod("CheckFileFormat", BindingFlags.NonPublic | BindingFlags.Instance);
                // CheckFileFormat is private, so it is invoked by reflection on a real form
                // instance.
                Assert.Equal(accepted, (bool)check.Invoke(form, new object[] { file }));
            }
            File.Delete(file);
        }
    }
}
