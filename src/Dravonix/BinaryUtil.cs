/*
 * Saves whole object graphs to files with BinaryFormatter and loads them back. Both directions
 * catch every exception and log it through LogMan. A caller learns that a read failed only because
 * Read returns null, and that a write failed only from the log.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dravonix
{
	public class BinaryUtil
	{
    /// <summary>
    /// The type argument only appears in the error message; the formatter decides the returned
    /// object's type from the stream.
    /// </summary>
    public static object Read(string file, Type type)
    {
			if (!File.Exists(file))
			{
  			return null;
  		}

			try
			{
  			var formatter = new BinaryFormatter();

  			using (var ms = new MemoryStream(File.ReadAllBytes(file)))
  			{
          return formatter.Deserialize(ms);
  			}
			}
			catch (Exception e)
			{
    		LogMan.Error("ReadBinary({0}) of type {1} fail:\n{2}", file, type.Name, e);
				return null;
			}
    }

    public static void Write(string file, object data, Type type)
    {
			try
			{
    		// The read-only flag is cleared first because FileMode.Create below must truncate or
    		// replace an existing file.
    		FileUtils.RemoveReadonlyAttribute(file);

    		var formatter = new BinaryFormatter();

    		FileUtils.CreateParentDirectoryIfNeed(file);
    		using (var fs = new FileStream(file, FileMode.Create))
    		{
        	formatter.Serialize(fs, data);
    		}
			}
			catch (Exception e)
			{
    		LogMan.Error("WriteBinary({0}) fail:\n{1}", file, e);
			}
    }
  }
}
