/*
 * Reads and writes a DataMonster after a presence byte, mixing fixed-width numbers with a model
 * string, a debuff list and an int-to-int dictionary, all in one shared order.
 */
namespace Dravonix.Generated
{
    public class DataMonsterSerializer
    {
        public static DataMonster Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // serial is read as an unsigned 4-byte value (0 to 4294967295) and hp as 8 bytes; the
            // Write overloads, picked by the fields' declared types, must produce the same widths.
            return new DataMonster{ actionCount = o.ReadInt32(), changeModel = StringSerializer.Read(o), cooldown_init = o.ReadInt32(), dead = o.ReadBoolean(), debuffList = ListDataDebuffSerializer.Read(o), hp = o.ReadInt64(), id = o.ReadInt32(), index = o.ReadInt32(), policyIdToCount = SerializableDictionary_Int32_Int32Serializer.Read(o), round = o.ReadInt32(), serial = o.ReadUInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataMonster d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.actionCount);
            StringSerializer.Write(o, d.changeModel);
            o.Write(d.cooldown_init);
            o.Write(d.dead);
            ListDataDebuffSerializer.Write(o, d.debuffList);
            o.Write(d.hp);
            o.Write(d.id);
            o.Write(d.index);
            SerializableDictionary_Int32_Int32Serializer.Write(o, d.policyIdToCount);
            o.Write(d.round);
            o.Write(d.serial);
        }
    }
}
