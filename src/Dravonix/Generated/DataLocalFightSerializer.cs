/*
 * Reads and writes a DataLocalFight, the element type of DataFightDebugReplay.states: a presence
 * byte, eight nested parts each through its own serializer, then the type enum as a 4-byte int.
 */
namespace Dravonix.Generated
{
    public class DataLocalFightSerializer
    {
        public static DataLocalFight Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The nested values are found only by stream position: if one Write emits a different
            // byte count than its Read consumes, every later part, including type, is misread.
            return new DataLocalFight{ board = DataBoardSerializer.Read(o), dungeon = DataDungeonSerializer.Read(o), friend = DataFriendSerializer.Read(o), log = DataFightLogSerializer.Read(o), player = DataFightPlayerSerializer.Read(o), randstate = DataRandomStateSerializer.Read(o), state = DataDungeonStateSerializer.Read(o), statistics = DataFightStatisticsSerializer.Read(o), type = (DataLocalFight.Type)o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataLocalFight d)
        {
            o.Write(d != null);
            if (d == null) return;
            DataBoardSerializer.Write(o, d.board);
            DataDungeonSerializer.Write(o, d.dungeon);
            DataFriendSerializer.Write(o, d.friend);
            DataFightLogSerializer.Write(o, d.log);
            DataFightPlayerSerializer.Write(o, d.player);
            DataRandomStateSerializer.Write(o, d.randstate);
            DataDungeonStateSerializer.Write(o, d.state);
            DataFightStatisticsSerializer.Write(o, d.statistics);
            o.Write((int)d.type);
        }
    }
}
