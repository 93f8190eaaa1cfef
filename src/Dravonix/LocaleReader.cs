using System.IO;
using System.Text;

namespace Dravonix
{
    /// <summary>
    /// Fills Locale.locales from the *.txt files of a folder (UTF-8, in name order). Each line is
    /// "key=text"; the text runs to the line's end and "\n" in it stands for a line break. Empty
    /// lines and lines starting with '#' are skipped; a key read again replaces the earlier text.
    /// </summary>
    public static class LocaleReader
    {
        public static void Clear()
        {
            Locale.locales.Clear();
        }

        public static void AddLocaleFromFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                LogMan.Warning("locale folder {0} not found", folder);
                return;
            }
            var files = Directory.GetFiles(folder, "*.txt");
            System.Array.Sort(files, System.StringComparer.Ordinal);
            foreach (var file in files)
            {
                foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    if (line.Length == 0 || line[0] == '#')
                        continue;
                    int split = line.IndexOf('=');
                    if (split <= 0)
                    {
                        LogMan.Warning("locale file {0}: line without key skipped: {1}", file, line);
                        continue;
                    }
                    Locale.locales[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
                }
            }
        }
    }
}
