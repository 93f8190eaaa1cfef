/*
 * Converts a DataDungeon to and from a flag-prefixed record that nests the award, a list of
 * battle-and-drop entries, two Int32 ids, a partner card and an Int32 seed.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeonSerializer
    {
        public DataDungeonSerializer()
        {
        }
        public static DataDungeon Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataDungeon()
            {
                award = DataDungeon_AwardSerializer.Read(o),
                battleAndDrops = ListDataDungeon_BattleAndDropSerializer.Read(o),
                dungeonId = o.ReadInt32(),
                fightId = o.ReadInt32(),
                partner = DataCardSerializer.Read(o),
                seed = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeon d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // Nested records go through their own serializers, each with its own presence flag: a
            // null award or partner costs one false byte, while a present partner costs 41 bytes,
            // as DataCardSerializer writes it.
            DataDungeon_AwardSerializer.Write(o, d.award);
            ListDataDungeon_BattleAndDropSerializer.Write(o, d.battleAndDrops);
            o.Write(d.dungeonId);
            o.Write(d.fightId);
            DataCardSerializer.Write(o, d.partner);
            o.Write(d.seed);
        }
    }
}
