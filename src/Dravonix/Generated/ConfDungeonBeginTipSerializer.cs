/*
 * Reads and writes one ConfDungeonBeginTip as a presence flag, icon_sprite_name through
 * StringSerializer, a 4-byte id, then text through StringSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDungeonBeginTipSerializer
	{
        public static ConfDungeonBeginTip Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDungeonBeginTip d = new ConfDungeonBeginTip();
			d.icon_sprite_name = StringSerializer.Read(o);
			// id sits between the two strings, so its offset depends on the first string's encoded
			// length.
			d.id = o.ReadInt32();
			d.text = StringSerializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfDungeonBeginTip d)
        {
            o.Write(d != null);
            if (d == null) return;
			StringSerializer.Write(o, d.icon_sprite_name);
			o.Write(d.id);
			StringSerializer.Write(o, d.text);
        }
	}
}
