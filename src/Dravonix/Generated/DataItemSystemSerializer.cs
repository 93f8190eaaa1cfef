/*
 * Reads and writes a DataItemSystem as a presence byte and two int-keyed DataItem dictionaries,
 * items then tranfserItems, both through one dictionary serializer.
 */
namespace Dravonix.Generated
{
    public class DataItemSystemSerializer
    {
        public static DataItemSystem Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Because both maps share a serializer, only their position separates them.
            return new DataItemSystem{ items = SerializableDictionary_Int32_DataItemSerializer.Read(o), tranfserItems = SerializableDictionary_Int32_DataItemSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataItemSystem d)
        {
            o.Write(d != null);
            if (d == null) return;
            SerializableDictionary_Int32_DataItemSerializer.Write(o, d.items);
            SerializableDictionary_Int32_DataItemSerializer.Write(o, d.tranfserItems);
        }
    }
}
