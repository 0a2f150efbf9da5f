using MiniExcelLibs;
using System;
using System.IO;

namespace Renrano.Component.Cls
{
    public class MiniExcelHelper
    {
        public void testMiniexcel(string path)
        {
            // The file stream is disposed when this method returns, so rows must be enumerated
            // before that point.
            using var stream = File.OpenRead(path);
            // Query reads lazily, and the first sheet row is taken as the header.
            var rows = stream.Query<AutoUpdateModelHasDatatype>();
        }

        /// <summary>
        /// One row of the test-step sheet. MiniExcel maps header cells to these properties by name,
        /// so each property name must match its column header exactly, including the casing of
        /// Communication_format. Jump targets, registers and addresses are kept as strings. Only
        /// the int and double columns are parsed as numbers.
        /// </summary>
        public class AutoUpdateModelHasDatatype
        {

            /// <summary>
            /// 步骤名称
            /// </summary>
            public string step_name { get; set; } // string

            /// <summary>
            /// 步骤序号
            /// </summary>
            public int step_index { get; set; } // Int32


            /// <summary>
            /// 成功后跳转步骤
            /// </summary>
            public string success_step_index { get; set; } // string

            /// <summary>
            /// 失败跳转步骤
            /// </summary>
            public string failed_jump_step_index { get; set; } // string

            /// <summary>
            /// 串口号（仅测试时可用）
            /// </summary>
            public string com_port { get; set; } // string

            /// <summary>
            /// 波特率（仅测试时可用）
            /// </summary>
            public int baud_rate { get; set; } // Int32

            /// <summary>
            /// 从机号
            /// </summary>
            public string slave_address { get; set; } // string
            /// <summary>
            /// 指令
            /// </summary>
            public string instruction { get; set; } // string
            /// <summary>
            /// 变量名
            /// </summary>
            public string variable_name { get; set; } // string
            /// <summary>
            /// 变量映射表
            /// </summary>
            public string variable_mapping_table { get; set; } // string

            /// <summary>
            /// 起始寄存器
            /// </summary>
            public string start_register { get; set; } // string
            /// <summary>
            /// 寄存器数量
            /// </summary>
            public string number_of_registers { get; set; } // string
            /// <summary>
            /// 数据类型
            /// </summary>
            public string data_type { get; set; } // string
            /// <summary>
            /// 通讯格式
            /// </summary>
            public string Communication_format { get; set; } // string

            /// <summary>
            /// 起始位号
            /// </summary>
            public int startbit { get; set; } // Int32

            /// <summary>
            /// 位长度
            /// </summary>
            public int bit_length { get; set; } // Int32

            /// <summary>
            /// 写入值
            /// </summary>
            public string write_value { get; set; } // string

            /// <summary>
            /// 对比值
            /// </summary>
            public string compare_value { get; set; } // string

            /// <summary>
            /// 输出值
            /// </summary>
            public string output_value { get; set; } // string

            /// <summary>
            /// 间隔时间（毫秒）
            /// </summary>
            public double interval_time { get; set; } // Double

            /// <summary>
            /// 超时（毫秒）
            /// </summary>
            public double timeout { get; set; } // Double

            /// <summary>
            /// 最大重试次数
            /// </summary>
            public int maximum_number_of_retries { get; set; } // Int32

            /// <summary>
            /// 结果（VDT程序用）
            /// </summary>
            public string result { get; set; } // string
        }
    }
}
