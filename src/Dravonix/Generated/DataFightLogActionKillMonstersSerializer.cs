/*
 * Stores a DataFightLogActionKillMonsters as a presence byte and a single 4-byte serial; a null
 * action becomes one zero byte and reads back as null.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionKillMonstersSerializer
    {
        public static DataFightLogActionKillMonsters Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataFightLogActionKillMonsters{ serial = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionKillMonsters d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.serial);
        }
    }
}
