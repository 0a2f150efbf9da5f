namespace Renrano.Core
{
    /// <summary>
    /// Disable = 0 and Enable = 1, so a default-initialised value reads as Disable.
    /// </summary>
    public enum Enabled
    {
        /// <summary>
        /// 禁用
        /// </summary>
        Disable,

        /// <summary>
        /// 激活
        /// </summary>
        Enable
    }

}
