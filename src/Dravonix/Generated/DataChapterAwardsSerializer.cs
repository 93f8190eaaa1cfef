/*
 * Serializes a DataChapterAwards as a presence flag, the awards dictionary of chapter award items,
 * then an Int32 numOfAwardsNew.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataChapterAwardsSerializer
    {
        public DataChapterAwardsSerializer()
        {
        }
        public static DataChapterAwards Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataChapterAwards()
            {
                awards = SerializableDictionary_Int32_DataChapterAwardItemSerializer.Read(o),
                numOfAwardsNew = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataChapterAwards d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // The dictionary is written first, so numOfAwardsNew can only be read once the
            // dictionary serializer has consumed all of its entries.
            SerializableDictionary_Int32_DataChapterAwardItemSerializer.Write(o, d.awards);
            o.Write(d.numOfAwardsNew);
        }
    }
}
