/*
 * Declares option settings, a style enumeration and a partial dictionary class with an empty
 * constructor.
 */
namespace NPinyin
{
    public partial class PinyinDict
    {
        public PinyinDict()
        {
        }
    }

    public class PinyinOption
    {
        /// <summary>
        /// Unset, this is Normal, the enum's zero value.
        /// </summary>
        public PinyinStyle Style { get; set; }
        public bool EnableInterval { get; set; } = true;
    }

    public enum PinyinStyle
    {
        Normal = 0,
        Tone = 1,
        Tone2 = 2,
        Tone3 = 3,
        Initial = 4,
        FirstLetter = 5
    }
}
