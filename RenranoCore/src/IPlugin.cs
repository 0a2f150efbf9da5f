namespace Renrano.Core
{
    using Obvalio.Core.Interface;


    /// <summary>
    /// 插件接口
    /// </summary>
    [System.ComponentModel.Description("插件接口")]
    public interface IPlugin
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        string PluginName { get; }

        /// <summary>
        /// 插件版本
        /// </summary>
        string PluginVer { get; }

      
     

        /// <summary>
        /// 注册插件模块服务对象
        /// </summary>
        void RegisterService();

        /// <summary>
        /// 各插件的初始化
        /// </summary>
        void Init();
    }
}
