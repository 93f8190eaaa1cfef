/*
 * Reads and writes a DataBattle as a presence flag, index, the monster list, round and
 * selectedMonsterIndex.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataBattleSerializer
    {
        public DataBattleSerializer()
        {
        }
        public static DataBattle Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataBattle()
            {
                index = o.ReadInt32(),
                monsterList = ListDataMonsterSerializer.Read(o),
                round = o.ReadInt32(),
                selectedMonsterIndex = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataBattle d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            o.Write(d.index);
            // The list's bytes sit inline between the two ints, so ListDataMonsterSerializer must
            // consume exactly what it wrote for round to be read from the right place.
            ListDataMonsterSerializer.Write(o, d.monsterList);
            o.Write(d.round);
            o.Write(d.selectedMonsterIndex);
        }
    }
}
