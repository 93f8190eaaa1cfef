/*
 * Converts int-keyed ObjectDictionary instances to and from a binary stream, with one class
 * holding a static Read and Write pair for each value type, from ConfMonsterAction types through
 * ConfMonster, purchase, race, region, role level and scene types to ConfSkillEffect types. Each
 * Write emits a one-byte presence flag and, for a non-null dictionary, a 32-bit entry count
 * followed by every key and its value, with the value encoded by the matching per-type serializer
 * such as ConfMonsterSerializer. Each Read consumes the same sequence in the same order and
 * returns null when the flag is false. A Read must therefore be paired with the Write of the same
 * class, over streams positioned at the same field. The classes hold no state of their own, and
 * all context lives in the reader or writer passed in.
 */
#pragma warning disable
namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Reads and writes ObjectDictionary&lt;int, ConfMonsterActionAttack&gt;, handing each value to
    /// ConfMonsterActionAttackSerializer; every other class below uses this same byte layout with a
    /// different value type.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionAttackSerializer
    {
        /// <summary>
        /// Consumes exactly the bytes the matching Write produced and leaves the reader just after
        /// the last value, so a caller can go on to the next field; if the stream ends early, the
        /// BinaryReader throws EndOfStreamException partway through.
        /// </summary>
        public static ObjectDictionary<int, ConfMonsterActionAttack> Read(BinaryReader o)
        {
            // A false flag byte means Write was given null, so nothing else was written for this
            // field and nothing more is read.
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionAttack> d = null;
            // The count is the only length marker, and no terminator follows the entries, so a
            // count that disagrees with the data misaligns every later read from the stream.
            int n = o.ReadInt32();
            // The count read above is passed to the constructor together with the int comparer
            // before any entry is read.
            d = new ObjectDictionary<int, ConfMonsterActionAttack>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // The key comes before the value, matching the order in Write; reading them the
                // other way round would treat value bytes as a key.
                int k = o.ReadInt32();;
                ConfMonsterActionAttack v = ConfMonsterActionAttackSerializer.Read(o);
                // Entries are inserted in the order they appear in the stream.
                d.Add(k, v);
            }
            return d;
        }
        /// <summary>
        /// Worked example: a dictionary holding keys 3 and 7 is written as byte 1, int 2, int 3,
        /// the bytes of the value at 3, int 7, then the bytes of the value at 7; a null dictionary
        /// is the single byte 0.
        /// </summary>
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionAttack> d)
        {
            // BinaryWriter stores the bool as one byte, 1 for present and 0 for null.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            // Count is read once and written ahead of the entries, so Read knows how many key and
            // value pairs follow.
            int n = d.Count;
            o.Write(n);

            // Pairs are written in whatever order Keys enumerates, and each value is fetched by an
            // index lookup on its key.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                // The value's bytes follow directly after the four-byte little-endian key.
                ConfMonsterActionAttackSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Same layout for ObjectDictionary&lt;int, ConfMonsterActionBoardChangeCell&gt;, with values
    /// encoded by ConfMonsterActionBoardChangeCellSerializer.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionBoardChangeCellSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionBoardChangeCell> Read(BinaryReader o)
        {
            // Null comes back as null; only this flag byte tells it apart from an empty
            // dictionary.
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionBoardChangeCell> d = null;
            // An empty dictionary was written as flag 1 and count 0, five bytes in all, and comes
            // back from this method as an empty dictionary rather than null.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionBoardChangeCell>(n, Singleton<Int32EqualityComparer>.Instance);
            // When n is zero or less, the loop body never runs and no key or value bytes are
            // consumed.
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                ConfMonsterActionBoardChangeCell v = ConfMonsterActionBoardChangeCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionBoardChangeCell> d)
        {
            // The presence flag is written before anything else, even for null, so Read always has
            // a byte to test.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionBoardChangeCellSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionBoardRemoveCell&gt;, with
    /// values encoded by ConfMonsterActionBoardRemoveCellSerializer.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionBoardRemoveCellSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionBoardRemoveCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionBoardRemoveCell> d = null;
            int n = o.ReadInt32();
            // Keys are compared through Singleton<Int32EqualityComparer>.Instance, the same
            // comparer expression every Read in this group uses.
            d = new ObjectDictionary<int, ConfMonsterActionBoardRemoveCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // ReadInt32 takes four bytes in little-endian order, matching
                // BinaryWriter.Write(int) on the writing side.
                int k = o.ReadInt32();;
                // The value reader must consume exactly the bytes
                // ConfMonsterActionBoardRemoveCellSerializer.Write produced; otherwise the next
                // key is read from the wrong offset.
                ConfMonsterActionBoardRemoveCell v = ConfMonsterActionBoardRemoveCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionBoardRemoveCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // For a dictionary of five entries this writes int 5, and five key and value pairs
            // follow.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionBoardRemoveCellSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionBoardSetCell&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionBoardSetCellSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionBoardSetCell> Read(BinaryReader o)
        {
            // The flag is one byte, and it is always consumed before the count is looked at.
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionBoardSetCell> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionBoardSetCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // Reads the value back from the same position where
                // ConfMonsterActionBoardSetCellSerializer.Write placed it, directly after its key.
                ConfMonsterActionBoardSetCell v = ConfMonsterActionBoardSetCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionBoardSetCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // Size worked out for three entries: 1 flag byte plus 4 count bytes plus 3 times 4 key
            // bytes makes 17 bytes, plus whatever the three values take.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionBoardSetCellSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionChangeModel&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionChangeModelSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionChangeModel> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionChangeModel> d = null;
            int n = o.ReadInt32();
            // The dictionary is built only after the flag says one exists, so a null field
            // allocates nothing.
            d = new ObjectDictionary<int, ConfMonsterActionChangeModel>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // Each value is decoded by ConfMonsterActionChangeModelSerializer.Read, the
                // counterpart of the Write call used below.
                ConfMonsterActionChangeModel v = ConfMonsterActionChangeModelSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionChangeModel> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                // The key is written as a four-byte int; the value written next is fetched with
                // d[k].
                o.Write(k);
                ConfMonsterActionChangeModelSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionCombineAction&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionCombineActionSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionCombineAction> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionCombineAction> d = null;
            // The count is read immediately after the flag byte, in the same position Write puts
            // it.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionCombineAction>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                ConfMonsterActionCombineAction v = ConfMonsterActionCombineActionSerializer.Read(o);
                // Pairs are added one by one as they are read, so after n iterations the
                // dictionary holds what the stream listed.
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionCombineAction> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // The count must be written before any entry, because Read sizes its loop from it.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionCombineActionSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionHealMonster&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionHealMonsterSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionHealMonster> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionHealMonster> d = null;
            // Worked example: bytes 1, then int 0, give an empty dictionary; bytes 1, then int 1,
            // then key and value give a single entry.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionHealMonster>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfMonsterActionHealMonsterSerializer.Read from the
                // bytes after the key.
                ConfMonsterActionHealMonster v = ConfMonsterActionHealMonsterSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionHealMonster> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            // Every key from Keys produces one key and value pair in the output.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionHealMonsterSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionPolicy&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionPolicySerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionPolicy> Read(BinaryReader o)
        {
            // The single flag byte separates a missing dictionary from one that is present, which
            // may be empty.
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionPolicy> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionPolicy>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value reader continues from the byte after the key, so keys and values stay
                // interleaved as Write laid them out.
                ConfMonsterActionPolicy v = ConfMonsterActionPolicySerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionPolicy> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // The count written here is d.Count, read once just before it.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionPolicySerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionRemoveBuff&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionRemoveBuffSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionRemoveBuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionRemoveBuff> d = null;
            // This value bounds the loop below; no other length information exists for this field.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionRemoveBuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                ConfMonsterActionRemoveBuff v = ConfMonsterActionRemoveBuffSerializer.Read(o);
                // Insertion uses the int comparer set at construction.
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionRemoveBuff> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                // Key first, then ConfMonsterActionRemoveBuffSerializer.Write for the value, the
                // same order Read expects.
                o.Write(k);
                ConfMonsterActionRemoveBuffSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionRemoveDebuff&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionRemoveDebuffSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionRemoveDebuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Returning here leaves the reader just past the flag byte, which is where a null
                // field ends.
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionRemoveDebuff> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionRemoveDebuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfMonsterActionRemoveDebuffSerializer.Read, which must
                // mirror the Write used below.
                ConfMonsterActionRemoveDebuff v = ConfMonsterActionRemoveDebuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionRemoveDebuff> d)
        {
            // A null dictionary writes only this byte, 0, and the method ends.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionRemoveDebuffSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionSuicide&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionSuicideSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionSuicide> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionSuicide> d = null;
            // A count of 4 means four pairs follow, each a four-byte key and then a value.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionSuicide>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfMonsterActionSuicideSerializer.Read.
                ConfMonsterActionSuicide v = ConfMonsterActionSuicideSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionSuicide> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            // Each key is looked up again with d[k] to get the value that is passed to the value
            // serializer.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionSuicideSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonsterActionWait&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionWaitSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionWait> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonsterActionWait> d = null;
            // The count is read as a signed 32-bit int, matching the int written by Write.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfMonsterActionWait>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfMonsterActionWaitSerializer.Read from the bytes that
                // follow the key.
                ConfMonsterActionWait v = ConfMonsterActionWaitSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionWait> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // The entry count goes out as four little-endian bytes.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionWaitSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfMonster&gt;, with values encoded by
    /// ConfMonsterSerializer.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterSerializer
    {
        public static ObjectDictionary<int, ConfMonster> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfMonster> d = null;
            int n = o.ReadInt32();
            // The count is passed to the constructor along with the int comparer, as in every
            // other Read here.
            d = new ObjectDictionary<int, ConfMonster>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // ConfMonsterSerializer.Read must leave the reader at the start of the next key
                // for the loop to stay aligned.
                ConfMonster v = ConfMonsterSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonster> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                // The value is written through ConfMonsterSerializer.Write, the counterpart of the
                // Read above.
                ConfMonsterSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfPurchaseMoney&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfPurchaseMoneySerializer
    {
        public static ObjectDictionary<int, ConfPurchaseMoney> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfPurchaseMoney> d = null;
            // For two entries, this reads int 2 and the loop then runs twice.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfPurchaseMoney>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfPurchaseMoneySerializer.Read.
                ConfPurchaseMoney v = ConfPurchaseMoneySerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfPurchaseMoney> d)
        {
            // One byte: 1 when a dictionary follows, 0 when the field is null.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfPurchaseMoneySerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfRace&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfRaceSerializer
    {
        public static ObjectDictionary<int, ConfRace> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfRace> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfRace>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // A four-byte key, read before its value.
                int k = o.ReadInt32();;
                // ConfRaceSerializer.Read decodes the value that ConfRaceSerializer.Write placed
                // after this key.
                ConfRace v = ConfRaceSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfRace> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            // Keys are walked once, writing one key and value pair per key.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfRaceSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfRegion&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfRegionSerializer
    {
        public static ObjectDictionary<int, ConfRegion> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfRegion> d = null;
            // The count follows the flag directly, with no padding between them.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfRegion>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfRegionSerializer.Read.
                ConfRegion v = ConfRegionSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfRegion> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // Read depends on this count to stop, because nothing after the last pair marks the
            // end.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfRegionSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfRoleLevel&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfRoleLevelSerializer
    {
        public static ObjectDictionary<int, ConfRoleLevel> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfRoleLevel> d = null;
            int n = o.ReadInt32();
            // The dictionary is created only after the count is known, and before any entry is
            // read.
            d = new ObjectDictionary<int, ConfRoleLevel>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfRoleLevelSerializer.Read.
                ConfRoleLevel v = ConfRoleLevelSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfRoleLevel> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                // Writes the key, then hands the value at that key to
                // ConfRoleLevelSerializer.Write.
                o.Write(k);
                ConfRoleLevelSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfScene&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSceneSerializer
    {
        public static ObjectDictionary<int, ConfScene> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfScene> d = null;
            int n = o.ReadInt32();
            // Keys use the same comparer as every other dictionary built in this group.
            d = new ObjectDictionary<int, ConfScene>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // ConfSceneSerializer.Read decodes the value that directly follows the key.
                ConfScene v = ConfSceneSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfScene> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            // The count is taken once and written before the loop.
            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfSceneSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectAddBuff&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectAddBuffSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectAddBuff> Read(BinaryReader o)
        {
            // Reads the presence flag written by the matching Write.
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectAddBuff> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectAddBuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectAddBuffSerializer.Read.
                ConfSkillEffectAddBuff v = ConfSkillEffectAddBuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectAddBuff> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                // Keys are four-byte ints, and each one is followed directly by its encoded value.
                o.Write(k);
                ConfSkillEffectAddBuffSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectAddDebuff&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectAddDebuffSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectAddDebuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectAddDebuff> d = null;
            // Read as a signed 32-bit int in the same position Write put d.Count.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectAddDebuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectAddDebuffSerializer.Read.
                ConfSkillEffectAddDebuff v = ConfSkillEffectAddDebuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectAddDebuff> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                // Encodes the value at this key with ConfSkillEffectAddDebuffSerializer.Write,
                // right after the key bytes.
                ConfSkillEffectAddDebuffSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectAttackPlayer&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectAttackPlayerSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectAttackPlayer> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectAttackPlayer> d = null;
            // Header example: bytes 1 then int 6 mean six key and value pairs follow.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectAttackPlayer>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectAttackPlayerSerializer.Read.
                ConfSkillEffectAttackPlayer v = ConfSkillEffectAttackPlayerSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectAttackPlayer> d)
        {
            // The flag byte comes first even when the dictionary is empty, so that empty and null
            // stay distinct.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfSkillEffectAttackPlayerSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectAttack&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectAttackSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectAttack> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectAttack> d = null;
            // The count sets how many pairs the loop reads.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectAttack>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // ConfSkillEffectAttackSerializer.Read consumes the value bytes that follow the
                // key.
                ConfSkillEffectAttack v = ConfSkillEffectAttackSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectAttack> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                // The value at this key goes to ConfSkillEffectAttackSerializer.Write.
                ConfSkillEffectAttackSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectCardAttack&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectCardAttackSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectCardAttack> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectCardAttack> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectCardAttack>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectCardAttackSerializer.Read.
                ConfSkillEffectCardAttack v = ConfSkillEffectCardAttackSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectCardAttack> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            // A dictionary of ten entries writes int 10, then ten pairs.
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfSkillEffectCardAttackSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectChangeCell&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectChangeCellSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectChangeCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectChangeCell> d = null;
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectChangeCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectChangeCellSerializer.Read.
                ConfSkillEffectChangeCell v = ConfSkillEffectChangeCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectChangeCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                // The value at this key is written with ConfSkillEffectChangeCellSerializer.Write,
                // keeping the key-then-value order Read relies on.
                ConfSkillEffectChangeCellSerializer.Write(o, d[k]);
            }
        }
    }
}

namespace Dravonix.Generated
{
    using Dravonix;
    using System.IO;
    /// <summary>
    /// Serializer pair for ObjectDictionary&lt;int, ConfSkillEffectCombineEffect&gt;.
    /// </summary>
    public class ObjectDictionary_Int32_ConfSkillEffectCombineEffectSerializer
    {
        public static ObjectDictionary<int, ConfSkillEffectCombineEffect> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            ObjectDictionary<int, ConfSkillEffectCombineEffect> d = null;
            // The count read here decides how many pairs follow the header.
            int n = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectCombineEffect>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();;
                // The value is decoded by ConfSkillEffectCombineEffectSerializer.Read.
                ConfSkillEffectCombineEffect v = ConfSkillEffectCombineEffectSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectCombineEffect> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }

            int n = d.Count;
            o.Write(n);

            foreach (var k in d.Keys)
            {
                o.Write(k);
                // Writes the last part of each pair; once the loop ends, the writer stands at the
                // end of this field.
                ConfSkillEffectCombineEffectSerializer.Write(o, d[k]);
            }
        }
    }
}

#pragma warning restore
