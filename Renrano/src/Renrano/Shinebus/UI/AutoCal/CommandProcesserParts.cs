// Missing classes the AutoCal steps use, written from their callers: the operator dialog of
// ShowDialogCommand, the waveform test condition of the oscilloscope analysis, and the red-light
// check of IsNormal on a camera frame.
using System.Drawing;
using System.Windows.Forms;
using OpenCvSharp;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>Shows the step's text; DialogResult is true once the operator confirms with OK.</summary>
    public class DialogForm : Form
    {
        public new bool DialogResult { get; private set; }

        public DialogForm(string message)
        {
            Text = "提示";
            Width = 420;
            Height = 200;
            StartPosition = FormStartPosition.CenterScreen;
            var label = new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            var ok = new Button { Text = "确定", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => { DialogResult = true; Close(); };
            var cancel = new Button { Text = "取消", Dock = DockStyle.Bottom };
            cancel.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(ok);
            Controls.Add(cancel);
        }
    }

    /// <summary>
    /// A waveform check's condition as the step name gives it ("mode;A:5V,B:10ms:50Hz,C,D:2k"):
    /// the voltage set, the interval, the grid frequency and the record's sampling rate.
    /// </summary>
    public class TestCondition
    {
        public TestCondition(string compareMode, double voltage, double interval, int frequency, double length)
        {
            CompareMode = compareMode;
            Condition = voltage;
            condition_inerval = interval;
            Frequency = frequency;
            SamplingFrequency = length;
        }

        public string CompareMode { get; }

        public double Condition { get; }

        public double condition_inerval { get; }

        public double Frequency { get; }

        public double SamplingFrequency { get; }
    }

    /// <summary>Finds the red of a lit fault light in a camera frame.</summary>
    public class ColorDetectorWithSpecifyColorRangeWithRed
    {
        public static readonly ColorDetectorWithSpecifyColorRangeWithRed colorDetector = new ColorDetectorWithSpecifyColorRangeWithRed();

        /// <summary>True when at least 0.5 % of the frame's pixels are saturated, bright red (both ends of the hue circle).</summary>
        public bool GetColorWithMat(Mat frame)
        {
            if (frame == null || frame.Empty())
                return false;
            using (var hsv = frame.CvtColor(ColorConversionCodes.BGR2HSV))
            using (var low = hsv.InRange(new Scalar(0, 120, 120), new Scalar(10, 255, 255)))
            using (var high = hsv.InRange(new Scalar(170, 120, 120), new Scalar(180, 255, 255)))
            using (var red = new Mat())
            {
                Cv2.BitwiseOr(low, high, red);
                return Cv2.CountNonZero(red) >= frame.Rows * frame.Cols / 200;
            }
        }
    }
}
