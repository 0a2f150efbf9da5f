using System;
using Renrano.Core;

namespace Renrano.DuiHelpers.Language
{
    /// <summary>
    /// Names the language key whose text stands for a member (an enum value, a field).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LangAttribute : Attribute
    {
        public Langs Lang { get; }

        public LangAttribute(Langs lang)
        {
            Lang = lang;
        }

        /// <summary>
        /// The key's text in the current language.
        /// </summary>
        public string Text => PubLangSer.Lang(Lang);
    }
}
