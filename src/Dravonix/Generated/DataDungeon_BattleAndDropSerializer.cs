/*
 * Reads and writes a DataDungeon.BattleAndDrop as a presence byte, then the battle id, the nested
 * drop and the monster id list, each nested value handed to its own serializer.
 */
namespace Dravonix.Generated
{
    public class DataDungeon_BattleAndDropSerializer
    {
        public static DataDungeon.BattleAndDrop Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Initializer values are evaluated left to right, so fields are read in the order
            // Write emits them.
            return new DataDungeon.BattleAndDrop{ battleId = o.ReadInt32(), drop = DataDungeon_DropSerializer.Read(o), monsters = ListInt32Serializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataDungeon.BattleAndDrop d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.battleId);
            DataDungeon_DropSerializer.Write(o, d.drop);
            ListInt32Serializer.Write(o, d.monsters);
        }
    }
}
