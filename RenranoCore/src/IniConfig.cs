/*
 * Declares the AppVer enum with Low and High, and Applang, which mixes short codes and full names
 * in differing case. It also declares the IIniConfig contract for loading, reading and saving an
 * INI configuration.
 */
namespace Renrano.Core
{
    using Renrano.Core.DataModel;

    public enum AppVer
    {
        Low,
        High
    }
    public enum Applang
    {
        EN, CN,TW,
        en,
        英文,
        Chinese,
        English,
    }


    public interface IIniConfig
    {
        string IniFileName { get; }//配置文件路径
        BaseResponse LoadIniFile(string pathname, bool ishasgroupname = true);
        BaseResponse ReadFile(bool ishasgroupname = true);
        bool SaveIniFile();
        string IniRead(string groupname, string key);
        string IniRead(string key);
    }
}
