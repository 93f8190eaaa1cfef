/*
 * Reads and writes a SerializableDictionary from int to DataCardGallery.CardGalleryState as a
 * presence flag, an Int32 count, then count pairs of Int32s: the key, then the state's enum value.
 */
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Generated {
    public class SerializableDictionary_Int32_CardGalleryStateSerializer {
        public SerializableDictionary_Int32_CardGalleryStateSerializer() {
        }

        public static SerializableDictionary<int, DataCardGallery.CardGalleryState> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            SerializableDictionary<int, DataCardGallery.CardGalleryState> d = null;
            int count = o.ReadInt32();
            d = new SerializableDictionary<int, DataCardGallery.CardGalleryState>(count, Singleton<Int32EqualityComparer>.Instance);

            // Example: two entries occupy 1 + 4 + 2 × 8 = 21 bytes in total, 16 of them read by
            // this loop.
            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                DataCardGallery.CardGalleryState value;
                value = (DataCardGallery.CardGalleryState)o.ReadInt32();
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, SerializableDictionary<int, DataCardGallery.CardGalleryState> d) {
            o.Write(!ReferenceEquals(d, null));
            if (ReferenceEquals(d, null)) {
                return;
            }

            // The count must equal the number of pairs that follow, since Read loops exactly that
            // many times.
            int count = d.Count;
            o.Write(count);
            foreach (KeyValuePair<int, DataCardGallery.CardGalleryState> pair in d) {
                o.Write(pair.Key);
                o.Write((int)pair.Value);
            }
        }
    }
}
