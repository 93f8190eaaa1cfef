/*
 * Serializes a DataDungeonState as a presence flag, the nested battle, battleIndex, round and the
 * state enum as an Int32.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeonStateSerializer
    {
        public DataDungeonStateSerializer()
        {
        }
        public static DataDungeonState Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataDungeonState()
            {
                battle = DataBattleSerializer.Read(o),
                battleIndex = o.ReadInt32(),
                round = o.ReadInt32(),
                state = (DataDungeonState.State)o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeonState d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // DataBattleSerializer writes its own flag, so a null battle takes one byte and Read
            // gets null back before reading battleIndex.
            DataBattleSerializer.Write(o, d.battle);
            o.Write(d.battleIndex);
            o.Write(d.round);
            o.Write((int)d.state);
        }
    }
}
