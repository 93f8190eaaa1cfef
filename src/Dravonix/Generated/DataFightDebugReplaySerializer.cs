/*
 * Reads and writes a DataFightDebugReplay after a presence byte by delegating its header and its
 * list of DataLocalFight states to their serializers.
 */
namespace Dravonix.Generated
{
    public class DataFightDebugReplaySerializer
    {
        public static DataFightDebugReplay Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The header is read before the states because Write emits it first.
            return new DataFightDebugReplay{ header = DataFightDebugReplay_HeaderSerializer.Read(o), states = ListDataLocalFightSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightDebugReplay d)
        {
            o.Write(d != null);
            if (d == null) return;
            DataFightDebugReplay_HeaderSerializer.Write(o, d.header);
            ListDataLocalFightSerializer.Write(o, d.states);
        }
    }
}
