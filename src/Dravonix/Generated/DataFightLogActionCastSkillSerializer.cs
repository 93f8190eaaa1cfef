/*
 * Reads and writes a DataFightLogActionCastSkill: presence byte, card index and serial as 4-byte
 * ints, then the skill position through DataCellPosSerializer.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionCastSkillSerializer
    {
        public static DataFightLogActionCastSkill Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Here serial is a 4-byte int, while DataFightCard stores its serial in 8 bytes.
            return new DataFightLogActionCastSkill{ cardIndex = o.ReadInt32(), serial = o.ReadInt32(), skillPos = DataCellPosSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionCastSkill d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.cardIndex);
            o.Write(d.serial);
            DataCellPosSerializer.Write(o, d.skillPos);
        }
    }
}
