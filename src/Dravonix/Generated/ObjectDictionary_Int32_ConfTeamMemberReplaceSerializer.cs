/*
 * Moves an int-keyed ObjectDictionary of ConfTeamMemberReplace values to and from binary form.
 * Read and Write walk the same sequence of presence flag, Int32 count and key-value pairs, with
 * each value handled by ConfTeamMemberReplaceSerializer.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTeamMemberReplaceSerializer {
        public ObjectDictionary_Int32_ConfTeamMemberReplaceSerializer() {
        }

        public static ObjectDictionary<int, ConfTeamMemberReplace> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTeamMemberReplace> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTeamMemberReplace>(count, Singleton<Int32EqualityComparer>.Instance);

            // The loop reads exactly as many pairs as the stored count says, so a count that
            // disagrees with the data misaligns everything after it.
            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTeamMemberReplace value;
                value = ConfTeamMemberReplaceSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTeamMemberReplace> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTeamMemberReplaceSerializer.Write(o, d[key]);
            }
        }
    }
}
