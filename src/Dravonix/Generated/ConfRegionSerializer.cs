/*
 * Serializes ConfRegion as a presence flag, then background, daily_enter_count, desc, the
 * dungeon_ids list, icon, id, name and type, matched field for field by Read and Write.
 */
namespace Dravonix.Generated {
    public class ConfRegionSerializer {
        public ConfRegionSerializer() {
        }
        public static ConfRegion Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Four strings are interleaved with ints and a list, so each fixed-size read depends
            // on the variable-length field before it ending in the right place; type is cast back
            // from its stored int.
            return new ConfRegion(){background = StringSerializer.Read(o), daily_enter_count = o.ReadInt32(), desc = StringSerializer.Read(o), dungeon_ids = ListInt32Serializer.Read(o), icon = StringSerializer.Read(o), id = o.ReadInt32(), name = StringSerializer.Read(o), type = (RegionType)o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfRegion d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            StringSerializer.Write(o, d.background);
            o.Write(d.daily_enter_count);
            StringSerializer.Write(o, d.desc);
            ListInt32Serializer.Write(o, d.dungeon_ids);
            StringSerializer.Write(o, d.icon);
            o.Write(d.id);
            StringSerializer.Write(o, d.name);
            o.Write((int)d.type);
        }
    }
}
