// Added: the string extension the const-array text builder calls (UC_CreateCustom).
namespace Renrano.Component.Cls
{
    public static class HelperStringExtensions
    {
        /// <summary>
        /// Removes the last comma of the text (what follows it stays): "1,\t2,\t" gives "1,\t2\t".
        /// </summary>
        public static string DelLastComma(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            int i = text.LastIndexOf(',');
            return i < 0 ? text : text.Remove(i, 1);
        }
    }
}
