using ScottPlot;
using ScottPlot.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

/// <summary>
/// Shows a voltage array in its own ScottPlot window, with the x axis derived from the sample rate.
/// </summary>
public class WaveformPlotter
{
    private double[] _voltageData;
    private double _samplingFrequency;  // 采样频率

    public WaveformPlotter(double[] voltageData, double samplingFrequency)
    {
        _voltageData = voltageData;
        _samplingFrequency = samplingFrequency;
    }

    // 电压波形显示文档（用于显示原波形）
    public void PlotVoltageWaveform(List<double> peakVoltages)
    {
        // Initialize the FormsPlot control
        var formsPlot = new FormsPlot
        {
            Dock = DockStyle.Fill
        };

        var plt = formsPlot.Plot;

        // Create time array (x-axis) based on sampling frequency
        double[] time = new double[_voltageData.Length];
        for (int i = 0; i < _voltageData.Length; i++)
        {
            // Converts the sample index to seconds. At 625000 Hz, sample 625000 sits at 1.0 s and
            // neighbouring samples are 1.6 µs apart.
            time[i] = i / _samplingFrequency;  // Time = index / sampling frequency
        }

        var sp = plt.Add.SignalXY(time, _voltageData);

        plt.Title("Voltage Waveform");
        plt.XLabel("Time (s)");
        plt.YLabel("Voltage");

        var form = new Form
        {
            Text = "Voltage Waveform",
            Width = 800,
            Height = 600
        };

        var crosshair = plt.Add.Crosshair(0, 0);
        crosshair.IsVisible = true;

        var coordinateLabel = new System.Windows.Forms.Label
        {
            AutoSize = true,
            Location = new System.Drawing.Point(10, 10), // Position at the top-left corner
            ForeColor = System.Drawing.Color.Black,       // Set text color
            BackColor = System.Drawing.Color.Transparent  // Transparent background
        };

        // Update label with mouse coordinates
        formsPlot.MouseMove += (s, e) =>
        {
            var mousePixel = new ScottPlot.Pixel(e.X, e.Y);
            var mouseCoordinate = plt.GetCoordinates(mousePixel);  // Convert mouse point to coordinates

            // GetCoordinates maps the pixel into axis units, so the label shows seconds and volts.
            // N2 rounds to two decimals, so steps shorter than 10 ms do not show on the time
            // readout.
            coordinateLabel.Text = $"X: {mouseCoordinate.X:N2} s, Y: {mouseCoordinate.Y:N2} V";

        };

        // Add the coordinate label directly to the form
        form.Controls.Add(coordinateLabel);

        // Add the FormsPlot to the form
        formsPlot.Dock = DockStyle.Fill;
        // The label is added before the fill-docked plot, which keeps it on top in the z-order.
        // Application.Run blocks until the window closes, and it throws on a thread that already
        // runs a message loop, such as the main form's.
        form.Controls.Add(formsPlot);

        // Run the form
        Application.Run(form);


    }

    // RMS随时间变化的波形图
    public void PlotRMSOverTime(double f0 = 50)
    {
        // 计算RMS值随时间的变化: as VoltageAnalysisToolUse.LowVoltageDipAnalysis does, the RMS over
        // one mains cycle (f0, 电网频率), refreshed every half cycle.
        int cycleSamples = (int)Math.Round(_samplingFrequency / f0);
        int step = Math.Max(1, cycleSamples / 2);
        var rmsList = new List<double>();
        for (int start = 0; start + cycleSamples <= _voltageData.Length; start += step)
        {
            double sumSquares = 0;
            for (int i = start; i < start + cycleSamples; i++)
            {
                sumSquares += _voltageData[i] * _voltageData[i];
            }
            rmsList.Add(Math.Sqrt(sumSquares / cycleSamples));
        }
        double[] rmsValues = rmsList.ToArray();

        // 生成时间数组: each value stands at the start of its cycle, as the dip analysis reports it.
        double[] time = Enumerable.Range(0, rmsValues.Length).Select(i => (double)i * step / _samplingFrequency).ToArray();

        // 初始化 FormsPlot 控件
        var formsPlot = new FormsPlot
        {
            Dock = DockStyle.Fill
        };

        // Each point is the RMS of the mains cycle starting at that time, so it is never negative
        // and a dip shows for as long as it lasts.
        var plt = formsPlot.Plot;

        // 使用时间和RMS值构建波形
        var signal = plt.Add.SignalXY(time, rmsValues);  // 使用时间和RMS值构建波形

        plt.Title("RMS Change Over Time");
        plt.XLabel("Time (s)");
        plt.YLabel("RMS Voltage");

        // 添加十字光标
        var crosshair = plt.Add.Crosshair(0, 0);
        crosshair.IsVisible = true;

        // 创建坐标标签
        var coordinateLabel = new System.Windows.Forms.Label
        {
            AutoSize = true,
            Location = new System.Drawing.Point(10, 10), // 坐标标签位置
            ForeColor = System.Drawing.Color.Black,       // 坐标标签颜色
            BackColor = System.Drawing.Color.Transparent // 坐标标签背景透明
        };

        // 创建并显示窗体
        var form = new Form
        {
            Text = "RMS Change Over Time",
            Width = 800,
            Height = 600
        };

        // 鼠标移动事件更新坐标
        formsPlot.MouseMove += (s, e) =>
        {
            var mousePixel = new ScottPlot.Pixel(e.X, e.Y);
            var mouseCoordinate = plt.GetCoordinates(mousePixel);

            // 更新坐标标签
            coordinateLabel.Text = $"X: {mouseCoordinate.X:N2} s, Y: {mouseCoordinate.Y:N2} V";
        };

        // 将坐标标签添加到窗体
        form.Controls.Add(coordinateLabel);

        // 添加FormsPlot到窗体
        formsPlot.Dock = DockStyle.Fill;
        // Blocks until the window closes. As above, this must not be called from a thread that
        // already runs a message loop.
        form.Controls.Add(formsPlot);

        // 显示窗体
        Application.Run(form);
    }
}
