/*
 * Declares data-only classes with no methods. Some are request bodies keyed by device serial
 * number, one of which also carries a path and job id. Others are response shapes with result and
 * msg, plus obj for status, alongside a name/value pair.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Renrano.Shinebus.UI.AutoCal
{
    public class HelperGetText
    {
    }

    #region  发送参数类

    public class StartUpServerParameterModel
    {
        public string deviceSn { get; set; }

        public string path { get; set; }

        public string jobId { get; set; }
    }

    public class StartUpServerParameterStatusModel
    {
        public string deviceSn { get; set; }
    }

    public class StartupServerResponseModel
    {
        public string result { get; set; }
        public string msg { get; set; }
    }

    public class StartupServerResponseSatusModel
    {
        public string result { get; set; }
        public string msg { get; set; }

        public string obj { get; set; }
    }

    public class DefinitelTuple
    {
        /// <summary>
        /// key
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// 设置状态值
    /// </summary>
    public class ProcessingUpdater
    {
        /// <summary>
        /// Public fields with defaults of false and an empty string; any holder of the instance can
        /// change them directly.
        /// </summary>
        public bool ProcessingUpdate = false;//升级流程所在的状态
        public string PortNameUpdate = string.Empty;
    }

    #endregion
}
