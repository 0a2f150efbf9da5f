using System;
using System.Collections.Generic;
using System.Text;

namespace SampleNet
{
    /// <summary>
    /// 电压波形分析：峰值、有效值、平均值、畸变判断和低电压跌落分析。
    /// The data is one captured trace in volts, as FormWelbetor decodes it from a waveform file.
    /// </summary>
    public class VoltageAnalysisToolUse
    {
        /// <summary>
        /// Peak / RMS of a pure sine (√2).
        /// </summary>
        const double SINE_CREST_FACTOR = 1.4142135623730951;
        /// <summary>
        /// RMS / rectified average of a pure sine (π / (2√2)).
        /// </summary>
        const double SINE_FORM_FACTOR = 1.1107207345395915;
        /// <summary>
        /// Relative deviation from the sine factors above which a waveform counts as distorted.
        /// </summary>
        const double DISTORTION_TOLERANCE = 0.05;

        private readonly double[] _data;
        private readonly double _samplingFrequency;
        private readonly double _f0;

        /// <summary>
        /// 分析结果文本，每次分析追加若干行。
        /// </summary>
        public StringBuilder StringBuilderPass { get; } = new StringBuilder();

        /// <param name="data">电压采样数据 (V)</param>
        /// <param name="samplingFrequency">采样频率 (Hz)</param>
        /// <param name="f0">电网频率 (Hz)</param>
        public VoltageAnalysisToolUse(double[] data, double samplingFrequency, double f0)
        {
            _data = data;
            _samplingFrequency = samplingFrequency;
            _f0 = f0;
        }

        /// <summary>
        /// 低电压跌落分析。Computes the RMS over one mains cycle, refreshed every half cycle, and
        /// reports a dip when the RMS stays below lowVoltage for at least intervalTime ms.
        /// </summary>
        /// <param name="lowVoltage">低电压设置 (有效值, V)</param>
        /// <param name="samplingFrequency">采样频率 (Hz)</param>
        /// <param name="f0">电网频率 (Hz)</param>
        /// <param name="intervalTime">跌落最短持续时间 (ms)</param>
        /// <returns>各半周期刷新的有效值列表，以及是否检测到低电压</returns>
        public (List<double> vrmsList, bool isLowVoltage) LowVoltageDipAnalysis(double lowVoltage, double samplingFrequency, double f0, int intervalTime)
        {
            int cycleSamples = (int)Math.Round(samplingFrequency / f0);
            int step = Math.Max(1, cycleSamples / 2);
            double stepMs = 1000.0 * step / samplingFrequency;

            List<double> vrmsList = new List<double>();
            int run = 0;
            int longestRun = 0;
            int longestEnd = 0;
            for (int start = 0; start + cycleSamples <= _data.Length; start += step)
            {
                double rms = GetRMSValue(_data, start, cycleSamples);
                vrmsList.Add(rms);
                run = rms < lowVoltage ? run + 1 : 0;
                if (run > longestRun)
                {
                    longestRun = run;
                    longestEnd = vrmsList.Count;
                }
            }

            double dipMs = longestRun * stepMs;
            bool isLowVoltage = longestRun > 0 && dipMs >= intervalTime;

            StringBuilderPass.AppendLine($"采样点数: {_data.Length}, 采样频率: {samplingFrequency} Hz, 电网频率: {f0} Hz");
            if (vrmsList.Count > 0)
            {
                double min = double.MaxValue;
                double max = double.MinValue;
                foreach (double v in vrmsList)
                {
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
                StringBuilderPass.AppendLine($"有效值范围: {min:F2} V ~ {max:F2} V, 低电压设置: {lowVoltage} V");
            }
            if (longestRun > 0)
            {
                double startMs = (longestEnd - longestRun) * stepMs;
                StringBuilderPass.AppendLine($"低于设置的最长时段: {startMs:F1} ms 起, 持续 {dipMs:F1} ms (要求 {intervalTime} ms)");
            }
            StringBuilderPass.AppendLine(isLowVoltage ? "低电压跌落: 检测到" : "低电压跌落: 未检测到");

            return (vrmsList, isLowVoltage);
        }

        /// <summary>
        /// 峰值：最大绝对值。
        /// </summary>
        public double GetPeakValue(double[] data)
        {
            double peak = 0;
            foreach (double v in data)
            {
                peak = Math.Max(peak, Math.Abs(v));
            }
            return peak;
        }

        /// <summary>
        /// 有效值：均方根。
        /// </summary>
        public double GetRMSValue(double[] data)
        {
            return GetRMSValue(data, 0, data.Length);
        }

        /// <summary>
        /// 平均值：整流平均值（绝对值的平均），与有效值之比即波形因数。
        /// </summary>
        public double GetAverageValue(double[] data)
        {
            double sum = 0;
            foreach (double v in data)
            {
                sum += Math.Abs(v);
            }
            return sum / data.Length;
        }

        /// <summary>
        /// 波形是否畸变：峰值因数 (peak / RMS) 或波形因数 (RMS / average) 偏离正弦波超过 5% 即为畸变。
        /// A flat or empty trace gives NaN or infinite factors and counts as distorted.
        /// </summary>
        public bool IsWaveformDistorted(double peakValue, double rmsValue, double averageValue)
        {
            double crestDeviation = Math.Abs(peakValue / rmsValue / SINE_CREST_FACTOR - 1);
            double formDeviation = Math.Abs(rmsValue / averageValue / SINE_FORM_FACTOR - 1);
            return !(crestDeviation <= DISTORTION_TOLERANCE && formDeviation <= DISTORTION_TOLERANCE);
        }

        private static double GetRMSValue(double[] data, int start, int count)
        {
            double sum = 0;
            for (int i = start; i < start + count; i++)
            {
                sum += data[i] * data[i];
            }
            return Math.Sqrt(sum / count);
        }
    }
}
