/*
 * Defines three attributes, each holding a Chinese and an English display name for a tagged
 * property. Of the three, only RTUModelAttribute's names are read by the generic dialog, which
 * shows one of them depending on the page language.
 */
namespace Renrano.Shinebus.UI.AutoCal
{

    public class AutoUpdateSecModelAttribute : System.Attribute
    {
        /// <summary>
        /// Both names are stored exactly as given, null included, since nothing here checks them.
        /// </summary>
        public AutoUpdateSecModelAttribute(string ChineseName,string EnName )
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }
        public string ChineseName { get; }

        public string EnName { get; }
    }

    public class RTUModelAttribute : System.Attribute
    {
        public RTUModelAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }
        public string ChineseName { get; }

        public string EnName { get; }
    }

    public class SecModelAttribute:System.Attribute
    {
        public SecModelAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }
        public string ChineseName { get; }

        public string EnName { get; }
    }
}
