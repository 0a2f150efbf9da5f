namespace Renrano.Core
{
    using System;
 
    /// <summary>
    /// 视图接口
    /// </summary>
    [System.ComponentModel.Description("视图接口")]
    public interface IView
    {
        /// <summary>
        /// 用于程序内部Name
        /// </summary>
        String ViewName { get; }

        /// <summary>
        /// 显示视图的标题
        /// </summary>
        String ViewTitle { get; set; }

      

        /// <summary>
        /// 视图对象
        /// </summary>
        Object ViewContent { get; }

        /// <summary>
        /// 用户区域标志
        /// </summary>
        bool IsUserView { get; }

        /// <summary>
        /// 用户设置权限
        /// </summary>
        void SetUserPower();

        /// <summary>
        /// 关闭界面功能
        /// </summary>
        void CloseView();

        /// <summary>
        /// 界面翻译
        /// </summary>
        void Translate();

        /// <summary>
        /// 强制停止该界面的所有动作，在某些情况下执行该动作表，如通讯中断，用户退出等
        /// </summary>
        void SetStop(bool flag);
    }
}
