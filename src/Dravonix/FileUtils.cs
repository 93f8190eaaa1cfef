/*
 * File-system helpers. They clear attributes, create missing directories before a write, swap
 * extensions, recover a file name's stored casing, and find the highest numeric suffix among files
 * sharing a prefix. Each helper checks for existence first, so missing paths produce no change,
 * null or 0 rather than an exception.
 */
using System;
using System.IO;
using System.Linq;

namespace Dravonix
{
  public class FileUtils
  {
    public static void RemoveReadonlyAttribute(string file)
    {
      RemoveAttribute(file, FileAttributes.ReadOnly);
    }

    public static void RemoveAttribute(string file, FileAttributes attr)
    {
      if (!File.Exists(file))
      {
        return;
      }

      var fileAttributes = File.GetAttributes(file);
      // The attribute is removed only if the flag is already set; all other attribute bits are
      // kept.
      if ((fileAttributes & attr) != 0)
      {
        //去掉指定属性 
        File.SetAttributes(file, fileAttributes & ~attr);
      }
    }

    public static void CreateParentDirectoryIfNeed(String file)
    {
      var parentDirectory = Path.GetDirectoryName(file);
      // A bare file name has an empty directory part, and in that case nothing is created.
      if (!string.IsNullOrEmpty(parentDirectory) && !Directory.Exists(parentDirectory))
      {
        Directory.CreateDirectory(parentDirectory);
      }
    }

    public static void CreateDirectoryIfNeed(string folder)
    {
      if (!Directory.Exists(folder))
      {
        Directory.CreateDirectory(folder);
      }
    }

    public static String ReplaceExtension(string file, string ext)
    {
      var dir = Path.GetDirectoryName(file);

      // The extension should include its dot; for example, "a/b.txt" with ".bin" gives "a/b.bin".
      return Path.Combine(dir ?? string.Empty, Path.GetFileNameWithoutExtension(file) + ext);
    }

    /// <summary>
    /// 获取一个文件的原始名字(大小写敏感)
    /// <remarks>
    /// 如果不区分大小写，返回的可能不是想要的大小写格式
    /// </remarks>
    /// </summary>
    public static String FindCaseSensitiveName(string file)
    {
      var dir = Path.GetDirectoryName(file);
      var name = Path.GetFileName(file);

			if (dir == null || !Directory.Exists(dir))
			{
        return null;
      }

			// The name serves as a search pattern, so the file system returns the entry with its
			// stored casing.
			var originalNames = Directory.GetFiles(dir, name);

      // When no file matches, FirstOrDefault gives null, and Path.GetFileName(null) returns null.
      return Path.GetFileName(originalNames.FirstOrDefault());
    }

    /// <summary>
    /// 返回folder下所有以file_prefix开头的文件名中数值最大的那一个。
    /// 这个方法还是挺有用的，比如抓日志的时候，需要每次重启程序都保存一份现有日志，用这个方法可以找需要保存的日志名字
    /// <example>
    /// 如果folder下只有ShowDll12.txt和ShowDll3.txt，prefix = "ShowDll"返回12
    /// </example>
    /// </summary>
    public static Int32 GetMaxFileNameIndex(string folder, string file_prefix)
    {
      if (!Directory.Exists(folder))
      {
        return 0;
      }

      int index = 0;

      foreach (var f in Directory.GetFiles(folder, file_prefix + "*"))
      {
        var cur_name = Path.GetFileNameWithoutExtension(f);
        if (cur_name == null)
        {
          continue;
        }
        int curIndex;
        // The text after the prefix must parse as a whole integer, so a file named "ShowDllA" is
        // skipped. Because index starts at 0, negative suffixes never win, and the result is 0
        // when nothing matches.
        if (int.TryParse(cur_name.Substring(file_prefix.Length), out curIndex))
        {
          if (curIndex > index)
          {
            index = curIndex;
          }
        }
      }

      return index;
    }
  }
}
