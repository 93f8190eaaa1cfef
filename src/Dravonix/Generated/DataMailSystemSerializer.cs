/*
 * Reads and writes a DataMailSystem as a presence byte and the int-keyed mail dictionary, handed
 * to SerializableDictionary_Int32_DataMailSerializer.
 */
namespace Dravonix.Generated
{
    public class DataMailSystemSerializer
    {
        public static DataMailSystem Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataMailSystem{ mails = SerializableDictionary_Int32_DataMailSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataMailSystem d)
        {
            o.Write(d != null);
            if (d == null) return;
            SerializableDictionary_Int32_DataMailSerializer.Write(o, d.mails);
        }
    }
}
