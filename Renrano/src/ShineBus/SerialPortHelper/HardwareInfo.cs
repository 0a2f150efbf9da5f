/*
 * Runs a WMI query for every instance of the given hardware class and returns the values of one
 * property that contain "COM", such as serial port names. If the query itself fails, the result is
 * an empty array. An instance whose property is missing or null makes the inner catch skip that
 * instance, and the rest are still collected.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;//要引用System.Management;
using System.Windows.Forms;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// WMI类获取硬件信息
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// 获取硬件信息
        /// </summary>
        /// <param name="hardType">硬件枚举</param>
        /// <param name="propKey">属性关键词</param>
        public static string[] GetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            List<string> hardInfos = new List<string>();
            try
            {
                // The enum member's name is concatenated into the query as the WMI class name.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    var hardInfosTmp = searcher.Get();
                    foreach (var obj in hardInfosTmp)
                    {
                        try
                        {
                            if (!obj.Properties[propKey].IsLocal)
                                continue;  // 判断是否包含WMI属性key
                            // Contains is case-sensitive, so a value holding only a lowercase
                            // "com" is not collected.
                            if(obj.Properties[propKey].Value.ToString().Contains("COM"))
                            {
                                hardInfos.Add(obj.Properties[propKey].Value.ToString());
                            }
                            
                        }
                        catch
                        {
                        }
                    }
                    searcher.Dispose();
                }
                return hardInfos.ToArray();
            }
            catch
            {
                return new string[0];
            }
            finally
            {
                hardInfos = null;
            }
        }
    }
}
