/*
 * Adds two static helpers to MainForm that turn an UpdateInstructions_Outside enum value into its
 * numeric code, either as hex text or as one byte.
 */
using Renrano.Core.Interface;
using static Renrano.Core.Service;
using OpenCvSharp;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus.Common;
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        public static string ConvertEnumToHexString(ShineBus.Common.DuiHelperModbusProtocol.UpdateInstructions_Outside enumValue)
        {
            // "x2" pads to at least two lowercase digits, so 10 gives "0a"; values above 255
            // produce more digits.
            return Convert.ToInt32(enumValue).ToString("x2"); // 转换为十六进制字符串
        }
        public static byte ConvertEnumToHexbyte(ShineBus.Common.DuiHelperModbusProtocol.UpdateInstructions_Outside enumValue)
        {
            // Throws OverflowException when the value lies outside 0–255.
            return Convert.ToByte(enumValue);
        }
    }
}
