/*
 * Plugin entry that reports the name "Component" and version 1.0.0, and registers UC_Settings as
 * the IView implementation with IOC.Default.
 */
using Renrano.Core;
using Renrano.Component.UC;
using Renrano.DuiHelpers;

namespace Renrano.Component
{
    public class Component_Plugin : IPlugin
    {
        public string PluginName => "Component";

        public string PluginVer => "1.0.0";

        public void RegisterService()
        {
            IOC.Default.Register<IView, UC_Settings>();
        }

        public void Init()
        {
        }
        
    }
}
