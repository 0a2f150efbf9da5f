namespace Renrano.Component.Cls
{
    /// <summary>
    /// 传输类型
    /// </summary>
    public enum SendType
    {
        /// <summary>
        /// 请求
        /// </summary>
        Request,
        /// <summary>
        /// 响应
        /// </summary>
        Response
    }
}
