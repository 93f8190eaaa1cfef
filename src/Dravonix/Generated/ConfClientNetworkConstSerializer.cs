/*
 * Reads and writes one ConfClientNetworkConst, whose only field, commit_retry_max, follows the
 * presence flag as a 4-byte integer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfClientNetworkConstSerializer
	{
        public static ConfClientNetworkConst Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfClientNetworkConst d = new ConfClientNetworkConst();
			d.commit_retry_max = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfClientNetworkConst d)
        {
            // A present record is 5 bytes.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.commit_retry_max);
        }
	}
}
