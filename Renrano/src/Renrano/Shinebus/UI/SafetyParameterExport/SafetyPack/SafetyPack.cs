/*
 * Declares the attributes and string-typed record classes that describe a safety-regulation pack:
 * a summary header, per-country entries, per-regulation entries and a working row model. The
 * classes hold data only and contain no logic. Most properties carry a SafetyPackNameAttribute
 * label that can be read back through reflection. CountryNum.IndexCountryNum and every member of
 * RegulationModel have no label. Every value, including numbers and byte arrays, is kept as a
 * string, and CountryNum.Reserved defaults to eleven zero characters.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Shinebus.UI.SafetyParameterExport.SafetyPack
{
    /// <summary>
    /// 应急包特性类
    /// </summary>
    public class SafetyPackAttribute : Attribute
    {
        /// <summary>
        /// Holds the byte count given to the constructor; it is private and has no accessor, so
        /// outside code cannot get the value back from the attribute instance.
        /// </summary>
        private int BytesClount;
        /// <summary>
        /// Accepts any int, including zero or negative values, with no checking, so the value is
        /// kept exactly as written in the attribute usage.
        /// </summary>
        public SafetyPackAttribute(int bytesClount)
        {
            // This assignment is the constructor's only effect; there is no other state.
            BytesClount = bytesClount;
        }
    }

    /// <summary>
    /// 应急包名称特性类
    /// </summary>
    public class SafetyPackNameAttribute : Attribute
    {
        /// <summary>
        /// A public field rather than a property, so code that finds this attribute by reflection
        /// reads the label directly; it is whatever string was passed, null or empty included.
        /// </summary>
        public string NameStrings;
        /// <summary>
        /// Despite the parameter name, the argument is the display label text, as in
        /// SafetyPackName("安规版本"), not a byte count.
        /// </summary>
        public SafetyPackNameAttribute(string bytesClount)
        {
            // Stores the label unchanged, with no trimming, so leading spaces such as in " model
            // s号" stay part of NameStrings.
            NameStrings = bytesClount;
        }
    }

    /// <summary>
    /// 安规文件汇总表
    /// </summary>
    public class SafetyRegulationSummary
    {
        /// <summary>
        /// 安规汇总表
        /// </summary>
        public class RegulationSummary
        {
            /// <summary>
            /// 安规汇总表版本
            /// </summary>
            [SafetyPackName("安规版本")]
            public string RegulationSummaryVersion { get; set; }
            /// <summary>
            /// 安规汇总表中的安规总数
            /// </summary>
            [SafetyPackName("安规汇总表安规总条数")]
            public string TotalRegulationCount { get; set; }
            /// <summary>
            /// 每条安规的参数字节数
            /// </summary>
            [SafetyPackName("每条安规的安规参数字节数")]
            public string RegulationParameterByteSizePerEntry { get; set; }
            /// <summary>
            /// 标识符,字符串“SAFE”的ASCII码，用于搜索
            /// </summary>
            [SafetyPackName("标识符“SAFE”")]
            public string Identifier { get; set; }
            /// <summary>
            /// 存储开机国家编号1-255对应Model S号的字节数组
            /// </summary>
            [SafetyPackName("存储开机国家编号1-255对应Model S号的字节数组")]
            public string StartupCountryCodeArray { get; set; }
            /// <summary>
            /// 存储设备展示Model S号1-255对应安规条号的字节数组
            /// </summary>
            [SafetyPackName("存储Model S号1-255对应安规条号的字节数组")]
            public string ModelSNumberArray { get; set; }
        }

        /// <summary>
        /// 每个国家数据存放格式
        /// </summary>
        public class CountryNum
        {
            /// <summary>
            /// model s号
            /// </summary>
            [SafetyPackName(" model s号")]
            public string ModelSNumber { get; set; }
            /// <summary>
            /// 国家下拉框显示字符
            /// </summary>
            [SafetyPackName(" 显示字符")]
            public string CountryName1 { get; set; }
            /// <summary>
            ///  国家选项编号
            /// </summary>
            public string IndexCountryNum { get; set; }
            /// <summary>
            /// 地区编号
            /// </summary>
            [SafetyPackName("地区编号")]
            public string NumberOfRegulations { get; set; }

            /// <summary>
            /// 是否支持
            /// </summary>
            [SafetyPackName("是否支持")]
            public string deviceNum { get; set; }
            /// <summary>
            /// 预留 十一个字节
            /// </summary>
            [SafetyPackName("预留")]
            public string Reserved { get; set; } = "00000000000";
        }

        /// <summary>
        /// Has no SafetyPackName labels on any member, so code that collects labelled properties
        /// finds nothing here.
        /// </summary>
        public class RegulationModel
        {
            /// <summary>
            /// Plain int field that starts at 0 until a caller assigns it.
            /// </summary>
            public int RowInidex;
            /// <summary>
            /// Plain int field that starts at 0 unless set.
            /// </summary>
            public int ttInidex;
            /// <summary>
            /// Starts as null, so a caller must assign a list before adding parameters or reading
            /// its count.
            /// </summary>
            public List<String> ParameterList;
            /// <summary>
            /// The string properties below all start as null, not empty, until they are set.
            /// </summary>
            public string DisplayRegulationNumber { get; set; }
            public string RegulationName { get; set; }
            public string CountryOrRegion { get; set; }
            /// <summary>
            /// Kept as its own property next to DisplayRegulationNumber, so the displayed and
            /// actual values can differ.
            /// </summary>
            public string ActualRegulationNumber { get; set; }
        }

        /// <summary>
        /// 安规信息
        /// </summary>
        public class RegulationInfo
        {
            /// <summary>
            /// 安规条号
            /// </summary>
            [SafetyPackName("安规条号")]
            public string RegulationNumber { get; set; }
            /// <summary>
            /// 展示的Model S号
            /// </summary>
            [SafetyPackName("显示Model S号")]
            public string DisplayModelSNumber { get; set; }
            /// <summary>
            /// 实际的Model S号
            /// </summary>
            [SafetyPackName("实际Model S号")]
            public string ActualModelSNumber { get; set; }
            /// <summary>
            /// 预留区的字节数
            /// </summary>
            [SafetyPackName("预留")]
            public string Reserved { get; set; }
            /// <summary>
            /// 安规参数
            /// </summary>
            [SafetyPackName("安规参数")]
            public string RegulationParameters { get; set; }

            /// <summary>
            /// 开机国家选项编号
            /// </summary>
            [SafetyPackName("开机国家选项编号")]
            public string StartupCountryOptionCode { get; set; }

            /// <summary>
            /// 国家国家下拉框显示字符
            /// </summary>
            [SafetyPackName("显示字符")]
            public string DisplayCharacter { get; set; }

            /// <summary>
            /// 地区编号
            /// </summary>
            [SafetyPackName("地区编号")]
            public string RegionNumber { get; set; }


            /// <summary>
            /// 国家是否支持
            /// </summary>
            [SafetyPackName("是否支持国家")]
            public string SupportingInformation { get; set; }
        }
    }
}
