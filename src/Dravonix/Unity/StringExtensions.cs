namespace Dravonix.Unity
{
    /// <summary>
    /// Extension forms of the project's string helpers, for screens that call them on the string. Locale.L
    /// keeps its plain form: CmdShop imports it with `using static`, which brings no extension method in.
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
