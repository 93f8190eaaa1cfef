/*
 * Reads and writes a DataFightDebugReplay.Header: a presence byte, the error enum stored as a
 * 4-byte int, the fight id, the first error message and the 64-bit role id.
 */
namespace Dravonix.Generated
{
    public class DataFightDebugReplay_HeaderSerializer
    {
        public static DataFightDebugReplay.Header Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The enum cast accepts any int, so a value matching no named Error member still reads
            // without an exception.
            return new DataFightDebugReplay.Header{ error = (DataFightDebugReplay.Error)o.ReadInt32(), fightId = o.ReadInt32(), firstErrorMsg = StringSerializer.Read(o), roleId = o.ReadInt64() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightDebugReplay.Header d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write((int)d.error);
            o.Write(d.fightId);
            StringSerializer.Write(o, d.firstErrorMsg);
            o.Write(d.roleId);
        }
    }
}
