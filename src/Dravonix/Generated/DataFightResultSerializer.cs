/*
 * Reads and writes a DataFightResult as a presence byte and eight mixed-width fields, 35 bytes
 * when non-null: three 4-byte ints, a status stored as an int, two 8-byte values and two 1-byte
 * booleans.
 */
namespace Dravonix.Generated
{
    public class DataFightResultSerializer
    {
        public static DataFightResult Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // ReadBoolean treats any nonzero byte as true.
            return new DataFightResult{ cookRemoved = o.ReadInt32(), finished = o.ReadBoolean(), money = o.ReadInt32(), reviveCount = o.ReadInt32(), score = o.ReadInt64(), status = (DungeonStatus)o.ReadInt32(), totalDamage = o.ReadInt64(), win = o.ReadBoolean() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightResult d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.cookRemoved);
            o.Write(d.finished);
            o.Write(d.money);
            o.Write(d.reviveCount);
            o.Write(d.score);
            o.Write((int)d.status);
            o.Write(d.totalDamage);
            o.Write(d.win);
        }
    }
}
