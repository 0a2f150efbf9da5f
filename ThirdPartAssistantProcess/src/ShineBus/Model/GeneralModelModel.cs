using System;

namespace ShineBus.Model
{
    /// <summary>
    /// 配置文件实体类
    /// </summary>
    public class GeneralModelModel
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Ischeck = false;
        /// <summary>
        /// 环境
        /// </summary>
        public string Environment1 = "";
        /// <summary>
        /// Environment2 shares the 环境 comment above. All fields default to an empty string except
        /// Offset and MultiplyingPower, which default to "0", so parsing other numeric fields must
        /// allow for empty text. These are public fields rather than properties, so Windows Forms
        /// data binding does not see them. GetReturnValueAction starts as null and must be checked
        /// before invoking.
        /// </summary>
        public string Environment2 = "";
        /// <summary>
        /// 功能
        /// </summary>
        public string Funtion = "";
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name = "";
        /// <summary>
        /// 起始地址
        /// </summary>
        public string StartAddress = "";
        /// <summary>
        /// 结果倍率
        /// </summary>
        public string Ratio = "";
        /// <summary>
        /// 结果偏移
        /// </summary>
        public string Offset = "0";
        /// <summary>
        /// 值范围
        /// </summary>
        public string Range = "";
        /// <summary>
        /// 小数位数
        /// </summary>
        public string MultiplyingPower = "0";
        /// <summary>
        /// 数据类型
        /// </summary>
        public string Type = "";
        /// <summary>
        /// 起始位
        /// </summary>
        public string Startbit = "";
        /// <summary>
        /// 长度
        /// </summary>
        public string Count = "";
        /// <summary>
        /// 参数文件中定义的名称
        /// </summary>
        public string ParaName = "";
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit = "";
        /// <summary>
        /// 英文翻译
        /// </summary>
        public string EnTitle = "";
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark = "";
        /// <summary>
        /// 参数文件中定义的参数类型
        /// </summary>
        public string DataSource = "";
        /// <summary>
        /// 参数值（显示选中参数的参数）
        /// </summary>
        public string Value = "";
        /// <summary>
        /// 功能码（测试定义的）
        /// </summary>
        public string FuncCode = "";
        /// <summary>
        /// 指定参数范围为自动时使用，指定参数表左侧自动范围读取时使用
        /// </summary>
        public string SecGroupName = "";
        /// <summary>
        /// 指定参数范围为自动,指定参数列表时使用，主参数列表中参数名称
        /// </summary>
        public string SecGroupLeftTitleName = "";
        /// <summary>
        /// 当起始地址为自动时设定，起始地址的行数
        /// </summary>
        public string RowCount = "";
        /// <summary>
        /// 当起始地址为自动时设定，起始地址的列数
        /// </summary>
        public string ColCount = "";
        /// <summary>
        /// 是否带符号
        /// </summary>
        public string Signed = "";
        /// <summary>
        /// 上一次设置后返回的结果值(回读值)
        /// </summary>
        public string ReturnReadValue = "";
        /// <summary>
        /// 传感器使用：信息...返回的原始值
        /// </summary>
        public string Hex = "";
        /// <summary>
        /// 传感器使用：信息...返回的原始值
        /// </summary>
        public string ASCII = "";
        /// <summary>
        /// 传感器使用：信息...返回的原始值
        /// </summary>
        public string Binary = "";
        /// <summary>
        /// 发送时间
        /// </summary>
        public string SendTime = "";
        /// <summary>
        /// 响应返回的新值
        /// </summary>
        public string SetValue = "";
        /// <summary>
        /// 上一次写入的值
        /// </summary>
        public string OriginalValue = "";
        /// <summary>
        /// 获取返回值
        /// </summary>
        public Action<string> GetReturnValueAction = null;
    }
}
