/*
 * Writes nullable strings with a BinaryWriter and reads them back with a BinaryReader. A bool flag
 * goes first, and the string follows only when the flag is true, so a null comes back as null.
 */
using System.IO;

namespace Dravonix
{
	public class BinarySerializerUtil
	{
		public static string ReadString(BinaryReader o)
		{
			if (!o.ReadBoolean())
			{
      	return null;
      }

			string temp = null;
			temp = o.ReadString();

      return temp;
    }

		public static void WriteString(BinaryWriter o, string d)
		{
			o.Write(d != null);

      if (d == null)
			{
        return;
      }

	    o.Write(d);
    }
  }
}
