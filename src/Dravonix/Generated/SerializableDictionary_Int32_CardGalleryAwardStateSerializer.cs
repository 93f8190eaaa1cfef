/*
 * Converts a SerializableDictionary from int to DataCardGallery.CardGalleryAwardState to and from
 * a binary stream: a presence flag, an Int32 count, then for each entry the Int32 key and the
 * state's enum value written as an Int32.
 */
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Generated {
    public class SerializableDictionary_Int32_CardGalleryAwardStateSerializer {
        public SerializableDictionary_Int32_CardGalleryAwardStateSerializer() {
        }

        public static SerializableDictionary<int, DataCardGallery.CardGalleryAwardState> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            SerializableDictionary<int, DataCardGallery.CardGalleryAwardState> d = null;
            int count = o.ReadInt32();
            d = new SerializableDictionary<int, DataCardGallery.CardGalleryAwardState>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                DataCardGallery.CardGalleryAwardState value;
                // The state is rebuilt with a plain cast from the stored Int32, mirroring the
                // (int) cast in Write.
                value = (DataCardGallery.CardGalleryAwardState)o.ReadInt32();
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, SerializableDictionary<int, DataCardGallery.CardGalleryAwardState> d) {
            // Writing false for null lets Read return null rather than an empty dictionary.
            // ReferenceEquals avoids any overloaded equality.
            o.Write(!ReferenceEquals(d, null));
            if (ReferenceEquals(d, null)) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (KeyValuePair<int, DataCardGallery.CardGalleryAwardState> pair in d) {
                o.Write(pair.Key);
                o.Write((int)pair.Value);
            }
        }
    }
}
