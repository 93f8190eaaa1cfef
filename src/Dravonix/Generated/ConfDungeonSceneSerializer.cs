/*
 * Reads and writes one ConfDungeonScene as a presence flag, a 4-byte id, then model and root as
 * strings through StringSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDungeonSceneSerializer
	{
        public static ConfDungeonScene Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDungeonScene d = new ConfDungeonScene();
			d.id = o.ReadInt32();
			// Because id comes first, it always starts 1 byte into a present record, whatever the
			// strings contain.
			d.model = StringSerializer.Read(o);
			d.root = StringSerializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfDungeonScene d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.id);
			StringSerializer.Write(o, d.model);
			StringSerializer.Write(o, d.root);
        }
	}
}
