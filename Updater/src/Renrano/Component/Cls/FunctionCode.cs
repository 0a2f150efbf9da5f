namespace Renrano.Component.Cls
{
    /// <summary>
    /// 功能码类型枚举
    /// </summary>
    public enum FunctionCode 
    {

        /// <summary>
        /// SetFunctionCode10
        /// </summary>
        SetFunctionCode10 = 0x10,

        /// <summary>
        /// SetFunctionCode06
        /// </summary>
        SetFunctionCode06 = 0x06,

        /// <summary>
        /// ReadFunctionCode03
        /// </summary>
        ReadFunctionCode03 = 0x03,

        /// <summary>
        /// ReadFunctionCode04
        /// </summary>
        ReadFunctionCode04 = 0x04,

        /// <summary>
        /// ReadFunctionCode20
        /// </summary>
        ReadFunctionCode20 = 0x20
    }
}
