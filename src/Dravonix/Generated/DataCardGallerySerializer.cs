/*
 * Serializes a DataCardGallery as a presence flag, the awardStates dictionary, the Int32
 * numOfAwardsNew, then the states dictionary.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataCardGallerySerializer
    {
        public DataCardGallerySerializer()
        {
        }
        public static DataCardGallery Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataCardGallery()
            {
                awardStates = SerializableDictionary_Int32_CardGalleryAwardStateSerializer.Read(o),
                numOfAwardsNew = o.ReadInt32(),
                states = SerializableDictionary_Int32_CardGalleryStateSerializer.Read(o)
            }; ;
        }
        public static void Write(BinaryWriter o, DataCardGallery d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // The two dictionaries use different serializers for different value types;
            // numOfAwardsNew sits between them, so swapping either call in Write or Read misaligns
            // everything after it.
            SerializableDictionary_Int32_CardGalleryAwardStateSerializer.Write(o, d.awardStates);
            o.Write(d.numOfAwardsNew);
            SerializableDictionary_Int32_CardGalleryStateSerializer.Write(o, d.states);
        }
    }
}
