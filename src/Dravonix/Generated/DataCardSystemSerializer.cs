/*
 * Serializes a DataCardSystem as a presence flag, the cards dictionary, the Int64 nextserial and
 * the transferCards dictionary.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataCardSystemSerializer
    {
        public DataCardSystemSerializer()
        {
        }
        public static DataCardSystem Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataCardSystem()
            {
                cards = SerializableDictionary_Int64_DataCardSerializer.Read(o),
                nextserial = o.ReadInt64(),
                transferCards = SerializableDictionary_Int64_DataCardSerializer.Read(o)
            }; ;
        }
        public static void Write(BinaryWriter o, DataCardSystem d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // cards and transferCards share one dictionary serializer, so only their position in
            // the stream tells them apart; nextserial between them is read as 8 bytes.
            SerializableDictionary_Int64_DataCardSerializer.Write(o, d.cards);
            o.Write(d.nextserial);
            SerializableDictionary_Int64_DataCardSerializer.Write(o, d.transferCards);
        }
    }
}
