/*
 * Lists serial-port names found through Windows Management Instrumentation. It queries every
 * object of the WMI class named by the enum value and keeps each value of one property that
 * contains "COM".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management; // 需要添加System.Management引用

namespace ShineBus.SerialPortHelper
{
    public static class HardwareInfo
    {
        /// <summary>
        /// 获取硬件信息
        /// </summary>
        /// <param name="hardType">硬件类型</param>
        /// <param name="propKey">该硬件的标识属性</param>
        public static string[] GetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> _result = new List<string>();
            try
            {
                // Concatenating the enum writes its member name into the query, so each member
                // name must be a WMI class name.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    ManagementObjectCollection hardInfos = searcher.Get();
                    foreach (var hardInfo in hardInfos)
                    {
                        try
                        {
                            // A property name the class lacks, or a null value, throws; the inner
                            // catch then skips just that object.
                            if (hardInfo.Properties[propKey].IsLocal)
                            {
                                if (hardInfo.Properties[propKey].Value.ToString().Contains("COM"))
                                {
                                    _result.Add(hardInfo.Properties[propKey].Value.ToString());
                                }
                            }
                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    searcher.Dispose();
                }
                return _result.ToArray();
            }
            catch
            {
                // A failed query or enumeration returns an empty array, so callers see the same
                // result as when no port matches.
                return new string[] { };
            }
            finally
            {
                _result = null;
            }
        }
    }
}
