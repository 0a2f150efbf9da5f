using CommonServiceLocator;
using Renrano.Core.Interface;
using Renrano.Core.Service;
using Renrano.DeviceMqtt;
using Renrano.Entity;
using Renrano.MESServer;
using Renrano.MESWebAPI;
using Renrano.ServerLibrary;
using Renrano.Service;
using Renrano.SQLite.Interface;
using Renrano.SQLite.Models;
using Renrano.SQLite.Service;
using Renrano.SQLite.SqlMethodExtension;
using OpenCvSharp;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus.Beans;
using ShineBus.Common;
using ShineBus.Common.DuiHelperModbusProtocol;
using ShineBus.Common.SetForm;
using ShineBus.Common.Thirdparty;
using ShineBus.Common.ToolForm;
using ShineBus.ConfigPlanForm;
using ShineBus.Context;
using ShineBus.TestModules.SetForm;
using Sunny.UI;
using SunnyUI;
using System;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Formats the command code as two lowercase hex digits, padded with a leading zero, e.g. 5
        /// gives "05" and 26 gives "1a". A code above 255 yields more than two digits, so the text
        /// width is not fixed.
        /// </summary>
        public static string ConvertEnumToHexString(Common.DuiHelperModbusProtocol.UpdateInstructions_Outside enumValue)
        {
            return Convert.ToInt32(enumValue).ToString("x2"); // 转换为十六进制字符串
        }
        /// <summary>
        /// Returns the command code as a raw byte. Convert.ToByte throws OverflowException for
        /// codes above 255 or below zero rather than truncating.
        /// </summary>
        public static byte ConvertEnumToHexbyte(Common.DuiHelperModbusProtocol.UpdateInstructions_Outside enumValue)
        {
            return Convert.ToByte(enumValue);
        }
    }
}
