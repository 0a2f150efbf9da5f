/*
 * Checks that text lookup follows the language chosen by Init or InitShinebus. A key can be an
 * enum value, its int value or a string, and a key with no text falls back to its name.
 */
using Renrano.Core;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class LanguageTests
    {
        [Fact]
        public void LookupFollowsTheChosenLanguage()
        {
            PubLangSer.Init("EN");
            Assert.Equal("Save", PubLangSer.Lang(Langs.Save));
            Assert.Equal("English", PubLangSer.Lang(Langs.输出文件语言));

            PubLangSer.InitShinebus("CN");
            Assert.Equal("CN", PubLangSer.Language);
            Assert.Equal("保存配置", PubLangSer.Lang(Langs.Save));
            Assert.Equal("保存配置", PubLangSer.Lang((int)Langs.Save));
        }

        [Fact]
        public void KeyWithoutTextFallsBackToItsName()
        {
            PubLangSer.Init("EN");
            Assert.Equal("PipeCleanTime", PubLangSer.Lang(Langs.PipeCleanTime));
            // A key named with a Lang_P528_ prefix falls back to the part after the prefix.
            Assert.Equal("读取", PubLangSer.Lang(Langs.Lang_P528_读取));
            Assert.Equal("Renrano_5298", PubLangSer.Lang("Renrano_5298"));
        }
    }
}
