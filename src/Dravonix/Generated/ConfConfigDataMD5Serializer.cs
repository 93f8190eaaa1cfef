/*
 * Reads and writes one ConfConfigDataMD5 as a presence flag followed by two strings, gameLogic
 * then rev, both handled by StringSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConfigDataMD5Serializer
	{
        public static ConfConfigDataMD5 Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConfigDataMD5 d = new ConfConfigDataMD5();
			// The contents pass through unchanged, and nothing here computes or checks a hash.
			d.gameLogic = StringSerializer.Read(o);
			d.rev = StringSerializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfConfigDataMD5 d)
        {
            o.Write(d != null);
            if (d == null) return;
			StringSerializer.Write(o, d.gameLogic);
			StringSerializer.Write(o, d.rev);
        }
	}
}
