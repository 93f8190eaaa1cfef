namespace Dravonix.Unity
{
    /// <summary>
    /// Extension forms of the project's string helpers, for screens that call them on the string.
    /// </summary>
    public static class StringExtensions
    {
        public static string L(this string path)
        {
            return Locale.L(path);
        }

        public static string L(this string path, params object[] args)
        {
            return Locale.L(path, args);
        }

        public static string SensitiveFilter(this string text)
        {
            return StringUtil.SensitiveFilter(text);
        }

        /// <summary>
        /// The first maxLength characters followed by "...", or the text itself when it is not longer.
        /// </summary>
        public static string Brief(this string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
                return text;
            return text.Substring(0, maxLength) + "...";
        }
    }
}
