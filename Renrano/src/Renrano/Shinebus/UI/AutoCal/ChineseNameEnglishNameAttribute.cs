/*
 * Defines four attribute classes of the same shape. Each takes a Chinese name and an English name
 * in its constructor and exposes them as read-only properties. The view model's step properties
 * carry AutoUpdateSecModel and, for some, AutoUpdateRealModel, always with the English name equal
 * to the property name.
 */
using System;


namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// Every forwarding step property of the view model carries this attribute, so it marks the
    /// full column set.
    /// </summary>
    public class AutoUpdateSecModelAttribute : Attribute
    {
        /// <summary>
        /// Both names are stored exactly as passed, with no check for null or empty.
        /// </summary>
        public AutoUpdateSecModelAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }

        /// <summary> 中文名称 </summary>
        public string ChineseName { get; }
        /// <summary> 英文名 </summary>
        public string EnName { get; }
    }
    /// <summary> 标识字段属性：字段格式不限制，用于UI层面显示名 </summary>
    public class AutoUpdateRealModelAttribute : Attribute
    {
        public AutoUpdateRealModelAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }

        /// <summary> 中文名称 </summary>
        public string ChineseName { get; }
        /// <summary> 英文名 </summary>
        public string EnName { get; }
    }

    public class RTUModelAttribute : Attribute
    {
        public RTUModelAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }

        /// <summary> 中文名称 </summary>
        public string ChineseName { get; }
        /// <summary> 英文名 </summary>
        public string EnName { get; }
    }

    /// <summary> 标识字段属性：字段格式不限制，用于UI层面显示名 </summary>
    public class ChineseNameEnglishNameAttribute : Attribute
    {
        public ChineseNameEnglishNameAttribute(string ChineseName, string EnName)
        {
            this.ChineseName = ChineseName;
            this.EnName = EnName;
        }

        /// <summary> 中文名称 </summary>
        public string ChineseName { get; }
        /// <summary> 英文名称 </summary>
        public string EnName { get; }
    }
}
