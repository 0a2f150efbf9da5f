using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.IO;

namespace Renrano.Core
{
    /// <summary>
    /// The language lookup: the texts of the Langs keys in English and Chinese, read from
    /// Lang/Langs.dat beside the program (settings-store format, group "Langs", one ModelSetting a
    /// key with its EN and CN text). A key without a text in the chosen language falls back to its
    /// other text, and then to the key's own name.
    /// </summary>
    public static class PubLangSer
    {
        /// <summary>
        /// Name of the group that holds the texts in the language file.
        /// </summary>
        private const string LangGroup = "Langs";

        /// <summary>
        /// Path of the language file.
        /// </summary>
        public static string LangFilePath = Path.Combine(Service.ProgramDir, "Lang", "Langs.dat");

        /// <summary>
        /// The chosen language: "EN", "CN" or "TW" (TW shows the Chinese texts).
        /// </summary>
        public static string Language { get; private set; } = Applang.CN.ToString();

        /// <summary>
        /// Texts of the chosen language by key, built by Init.
        /// </summary>
        public static Dictionary<string, string> langfield = new Dictionary<string, string>();

        private static List<ModelSetting> texts;

        /// <summary>
        /// Reads the language file and builds the texts of the given language.
        /// </summary>
        public static void Init(string language)
        {
            var data = DuiHelperSetting.LoadExtroSetting(LangFilePath);
            texts = data != null && data.ContainsKey(LangGroup) && data[LangGroup] != null
                ? data[LangGroup] : new List<ModelSetting>();
            InitShinebus(language);
        }

        /// <summary>
        /// Switches to the given language ("EN", "CN", "TW"); the texts are read first if they
        /// are not yet.
        /// </summary>
        public static void InitShinebus(string language)
        {
            if (texts == null)
            {
                Init(language);
                return;
            }
            if (!string.IsNullOrEmpty(language))
                Language = language;
            var field = new Dictionary<string, string>();
            bool english = Language == Applang.EN.ToString();
            foreach (var item in texts)
            {
                if (string.IsNullOrEmpty(item?.Key))
                    continue;
                string text = english ? item.EN : item.CN;
                if (string.IsNullOrEmpty(text))
                    text = english ? item.CN : item.EN;
                if (!string.IsNullOrEmpty(text))
                    field[item.Key] = text;
            }
            langfield = field;
        }

        public static string Lang(Langs key)
        {
            return Lang(key.ToString());
        }

        /// <summary>
        /// The text of the key with this number (its position in Langs).
        /// </summary>
        public static string Lang(int key)
        {
            return Lang(((Langs)key).ToString());
        }

        /// <summary>
        /// The text of the key with this number, as an extension: 652.SLang().
        /// </summary>
        public static string SLang(this int key)
        {
            return Lang(key);
        }

        /// <summary>
        /// The text of a key by name; the name itself when it has none.
        /// </summary>
        public static string Lang(string key)
        {
            if (key == null)
                return null;
            if (texts == null)
                Init(Language);
            string text;
            return langfield.TryGetValue(key, out text) ? text : key;
        }
    }
}
