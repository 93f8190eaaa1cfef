using System.Collections.Generic;
using System.IO;

namespace Dravonix.Unity
{
    /// <summary>
    /// The dependencies of a bundle file, read from the list beside it (same name, extension
    /// AppConfig.path.dependFileExt): one resource path per line, relative to the os resource
    /// folder as BundlePath.GetResourcePath takes it. A file without a list has no dependencies.
    /// Lists are read once and kept until Clear.
    /// </summary>
    public class BundleDependency
    {
        readonly Dictionary<string, string[]> depends = new Dictionary<string, string[]>();

        /// <summary>
        /// Returns the full paths of the files that file depends on, or null when it has no list.
        /// </summary>
        public string[] GetDepend(string file)
        {
            string[] result;
            if (!depends.TryGetValue(file, out result))
            {
                result = ReadDependList(AppConfig.path.GetDependListFile(file));
                depends[file] = result;
            }
            return result;
        }

        public void Clear()
        {
            depends.Clear();
        }

        static string[] ReadDependList(string listFile)
        {
            if (!File.Exists(listFile))
                return null;
            var result = new List<string>();
            foreach (var line in File.ReadAllLines(listFile))
            {
                string path = line.Trim();
                if (path.Length > 0)
                    result.Add(BundlePath.GetResourcePath(path));
            }
            return result.ToArray();
        }
    }
}
