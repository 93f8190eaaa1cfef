/*
 * Moves int-keyed tables of config records to and from a binary stream, with one static Read and
 * Write pair per record type. Write first emits whether the table exists, then, for a present
 * table, its entry count and each key followed by the record that the type's own serializer
 * writes. Read consumes those fields in the same order and rebuilds a new table with the Int32
 * comparer. These classes only frame the records with keys and a count, and they keep no state
 * between calls. A table must be read back by the Read of the same record type that wrote it,
 * starting at the same stream position.
 */
#pragma warning disable
using System.IO;

namespace Dravonix.Generated
{
    // The Int32-keyed table serializers that StaticConfigSerializer calls, on the pattern of
    // DictionarySerializers.Dravonix.cs.

    /// <summary>
    /// Table of ConfBuff keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffSerializer
    {
        /// <summary>
        /// Reads one table starting at the reader's current position and leaves o just past the
        /// last record, where the caller's next field begins.
        /// </summary>
        public static ObjectDictionary<int, ConfBuff> Read(BinaryReader o)
        {
            // A false flag means Write was given a null table, so null is returned at once. No
            // count follows in the stream, which matches Write's early return.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            // n comes straight from the stream and goes to the constructor together with the
            // comparer taken from Singleton<Int32EqualityComparer>.Instance.
            var d = new ObjectDictionary<int, ConfBuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Keys and records alternate: the key's 4 bytes are read first, then
                // ConfBuffSerializer reads the whole record, so these two reads must stay in this
                // order.
                ConfBuff v = ConfBuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        /// <summary>
        /// Mirror of Read: every field written here is read back there in the same order, so a
        /// change to either method has to be made to both.
        /// </summary>
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuff> d)
        {
            // BinaryWriter writes a bool as one byte, 1 or 0, so a null table costs a single byte
            // and nothing more.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // Entries go out in the order d.Keys yields them, and each value is found again by
            // d[k]. Read adds them in exactly that stream order.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectAttack keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectAttackSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectAttack> Read(BinaryReader o)
        {
            // ReadBoolean treats any nonzero byte as true, so the 1 that Write puts out for a
            // present table reads back as true and the 0 for null as false.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectAttack>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectAttack v = ConfBuffEffectAttackSerializer.Read(o);
                d.Add(k, v);
            }
            // An empty table still comes back as a dictionary with no entries, not as null,
            // because its flag was true and its count was 0. Only a false flag yields null.
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectAttack> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // The count goes out before any entry, and Read takes it with ReadInt32, so it must be
            // written as a 4-byte int for the pairs to line up.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectAttackSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectBoardChangeCell keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectBoardChangeCellSerializer
    {
        /// <summary>
        /// Nothing is shared between calls: each call builds and returns a new dictionary, and the
        /// only state involved is the reader's position.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectBoardChangeCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectBoardChangeCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // If the stream ends before n pairs are read, ReadInt32 throws
                // EndOfStreamException. The partly filled dictionary is then dropped, because d is
                // only returned after the loop.
                int k = o.ReadInt32();
                ConfBuffEffectBoardChangeCell v = ConfBuffEffectBoardChangeCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectBoardChangeCell> d)
        {
            // Worked size: a table with keys 3 and 8 takes 1 flag byte, 4 count bytes, then 4 key
            // bytes plus the record's own bytes for each of the two entries.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectBoardChangeCellSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectBoardChangeSelectedCell keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectBoardChangeSelectedCellSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Returning here skips the count, leaving the reader right after the single flag
                // byte, which is all that Write emits for a null table.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // ConfBuffEffectBoardChangeSelectedCellSerializer must consume exactly the bytes
                // its own Write produced. Reading more or fewer shifts every following key and the
                // caller's later fields.
                ConfBuffEffectBoardChangeSelectedCell v = ConfBuffEffectBoardChangeSelectedCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectBoardChangeSelectedCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // BinaryWriter writes an int little-endian, so key 5 goes out as the bytes 05 00
                // 00 00, and ReadInt32 turns them back into 5.
                o.Write(k);
                ConfBuffEffectBoardChangeSelectedCellSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectBoardRemoveCell keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectBoardRemoveCellSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectBoardRemoveCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The loop runs exactly n times, so n must equal the number of pairs Write emitted. A
            // count of 0 leaves the loop body unrun.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectBoardRemoveCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectBoardRemoveCell v = ConfBuffEffectBoardRemoveCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectBoardRemoveCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // The count written just above and this loop must agree, because Read trusts the count
            // and looks for no end marker.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectBoardRemoveCellSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectBoardSetCell keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectBoardSetCellSerializer
    {
        /// <summary>
        /// Pairs with the Write below. To read a table back, call the Read of the same record type
        /// that wrote it, so that the same value serializer consumes each record.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectBoardSetCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectBoardSetCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectBoardSetCell v = ConfBuffEffectBoardSetCellSerializer.Read(o);
                // Keys are added in stream order, which is the order Write took from d.Keys.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectBoardSetCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                // Each value is looked up by its key inside the loop instead of being taken from
                // an entry enumeration, so writing n entries costs n lookups.
                ConfBuffEffectBoardSetCellSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectChangeCellStore keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectChangeCellStoreSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectChangeCellStore> Read(BinaryReader o)
        {
            // This flag is the first byte of the table. A caller that reads its fields out of
            // order lands on the wrong byte here and misreads everything after it.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            // Keys are compared through the Int32EqualityComparer instance, the same comparer type
            // that every table in this file uses.
            var d = new ObjectDictionary<int, ConfBuffEffectChangeCellStore>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectChangeCellStore v = ConfBuffEffectChangeCellStoreSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectChangeCellStore> d)
        {
            // The flag is d != null, so a null table and one with no entries stay distinct after a
            // round trip: the first reads back as null, the second as an empty dictionary.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectChangeCellStoreSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectChangeCellWeight keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectChangeCellWeightSerializer
    {
        /// <summary>
        /// Reads the flag, then the count and n pairs, and returns either a new dictionary or null.
        /// It advances o by exactly what the matching Write emitted.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectChangeCellWeight> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectChangeCellWeight>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record is read right after its key, because a record written by
                // ConfBuffEffectChangeCellWeightSerializer.Write begins at exactly this position.
                ConfBuffEffectChangeCellWeight v = ConfBuffEffectChangeCellWeightSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectChangeCellWeight> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // A table of three entries writes the flag and this count, then three key and record
            // pairs, each starting with a 4-byte key.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectChangeCellWeightSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectChangeProperty keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectChangePropertySerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectChangeProperty> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Null comes back only when the flag byte is zero. Any other byte value counts as
                // present, and the count is read next.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectChangeProperty>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // Each pass of the loop reads a fresh key. For n = 2 the reader takes key, record,
                // key, record.
                int k = o.ReadInt32();
                ConfBuffEffectChangeProperty v = ConfBuffEffectChangePropertySerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectChangeProperty> d)
        {
            // The flag is written before d is checked, so one path covers both cases. When d is
            // null the method stops after this byte.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectChangePropertySerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectCombineEffect keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectCombineEffectSerializer
    {
        /// <summary>
        /// Returns null, an empty table or a filled one, depending on the flag and the count read
        /// from o.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectCombineEffect> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectCombineEffect>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectCombineEffect v = ConfBuffEffectCombineEffectSerializer.Read(o);
                // Each pair is added as soon as its record is read, so at the end of the loop d
                // holds the n pairs in the order they appear in the stream.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectCombineEffect> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // The count is taken from d at this moment. d must not change until the loop below
            // ends, or the count and the pairs written would disagree.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectCombineEffectSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectDisableAttack keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectDisableAttackSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectDisableAttack> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The count is read right after the flag byte. When it is 0, an empty dictionary is
            // returned without any further reads.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectDisableAttack>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record's own fields are left entirely to
                // ConfBuffEffectDisableAttackSerializer. This method only frames the records with
                // keys and a count.
                ConfBuffEffectDisableAttack v = ConfBuffEffectDisableAttackSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectDisableAttack> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // For an empty d this writes a count of 0 and the loop writes nothing, so the whole
            // table is the flag byte plus the 4-byte count Read expects.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectDisableAttackSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectDisableDrop keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectDisableDropSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectDisableDrop> Read(BinaryReader o)
        {
            // ReadBoolean consumes one byte. At the end of the stream it throws
            // EndOfStreamException, so a truncated stream fails here instead of yielding null.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectDisableDrop>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectDisableDrop v = ConfBuffEffectDisableDropSerializer.Read(o);
                d.Add(k, v);
            }
            // d is returned only after all n pairs were read without error.
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectDisableDrop> d)
        {
            // Write and Read share the same three parts in the same order: flag, count and pairs.
            // Adding a new field means changing both methods.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectDisableDropSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectHealPlayer keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectHealPlayerSerializer
    {
        /// <summary>
        /// Static and stateless: o is the only input, and after the call its position is just past
        /// this table.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectHealPlayer> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectHealPlayer>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record follows its key with no separator or length prefix, so the reader
                // relies on ConfBuffEffectHealPlayerSerializer.Read to stop at the record's end.
                ConfBuffEffectHealPlayer v = ConfBuffEffectHealPlayerSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectHealPlayer> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // Keys come from d.Keys and each value from d[k], so a key and the record written
            // after it always belong to the same entry.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectHealPlayerSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectPreventDeath keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectPreventDeathSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectPreventDeath> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Null here means the table was absent when it was written, not that it was empty.
                // Callers receive null and must check for it before use.
                return null;
            }
            int n = o.ReadInt32();
            // The constructor receives the count read from the stream as its first argument,
            // before any pair has been read.
            var d = new ObjectDictionary<int, ConfBuffEffectPreventDeath>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfBuffEffectPreventDeath v = ConfBuffEffectPreventDeathSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectPreventDeath> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // Each pair is written key first, then record, which is the order in which Read's loop
            // reads them back.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectPreventDeathSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectStopSkillCd keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectStopSkillCdSerializer
    {
        /// <summary>
        /// Rebuilds the table written by the Write below. A round trip returns the same keys, each
        /// paired with the record its serializer reads.
        /// </summary>
        public static ObjectDictionary<int, ConfBuffEffectStopSkillCd> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectStopSkillCd>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // There is one record per key. After this read the stream sits at the next key, or
                // past the table once i reaches n - 1.
                ConfBuffEffectStopSkillCd v = ConfBuffEffectStopSkillCdSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectStopSkillCd> d)
        {
            // When d is null this puts out the single byte 0 and nothing else, and Read turns that
            // back into null.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfBuffEffectStopSkillCdSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfBuffEffectTranscolor keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfBuffEffectTranscolorSerializer
    {
        public static ObjectDictionary<int, ConfBuffEffectTranscolor> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // For a stream holding flag 1 and count 2, the loop runs for i = 0 and i = 1 and reads
            // two key and record pairs.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfBuffEffectTranscolor>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // The key bytes are read before the record bytes because Write emitted them in
                // that order.
                int k = o.ReadInt32();
                ConfBuffEffectTranscolor v = ConfBuffEffectTranscolorSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfBuffEffectTranscolor> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Key 300 is written as the bytes 2C 01 00 00, and ReadInt32 on the other side
                // rebuilds 300 from them.
                o.Write(k);
                ConfBuffEffectTranscolorSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfCard keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfCardSerializer
    {
        /// <summary>
        /// Takes the same flag, count and pair steps as every Read in this file, with
        /// ConfCardSerializer reading each value.
        /// </summary>
        public static ObjectDictionary<int, ConfCard> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfCard>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfCard v = ConfCardSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfCard> d)
        {
            // Because the flag is computed from d, a caller may pass null and still get a valid
            // encoding back instead of an exception.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                // d[k] is read inside the same loop that walks d.Keys, so each record written
                // follows the key it is stored under.
                ConfCardSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfCardEvolve keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfCardEvolveSerializer
    {
        public static ObjectDictionary<int, ConfCardEvolve> Read(BinaryReader o)
        {
            // The flag is checked before anything else, so the count is read only for a table that
            // is present.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfCardEvolve>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // An exception thrown inside ConfCardEvolveSerializer.Read leaves this method
                // uncaught, and the partly built table is lost with it.
                ConfCardEvolve v = ConfCardEvolveSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfCardEvolve> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // Read uses this number as its loop bound, so it must be the exact number of pairs the
            // loop below writes.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfCardEvolveSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfCardSkill keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfCardSkillSerializer
    {
        public static ObjectDictionary<int, ConfCardSkill> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            // The comparer is fetched from Singleton<Int32EqualityComparer>.Instance on every call
            // and handed to the constructor.
            var d = new ObjectDictionary<int, ConfCardSkill>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfCardSkill v = ConfCardSkillSerializer.Read(o);
                // The loop counter i is never used as a key. Each key always comes from the
                // stream.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfCardSkill> d)
        {
            // The only byte Read inspects before deciding whether to go on is this one: 1 for a
            // present table, 0 for null.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfCardSkillSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfCardStandardGrow keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfCardStandardGrowSerializer
    {
        /// <summary>
        /// Decodes what the Write below encoded. The two methods form one format and must be
        /// changed together.
        /// </summary>
        public static ObjectDictionary<int, ConfCardStandardGrow> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfCardStandardGrow>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The key is read first so that the record read here pairs with it in the Add
                // below.
                ConfCardStandardGrow v = ConfCardStandardGrowSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfCardStandardGrow> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // For a table with keys 10, 20 and 30, this writes 3, the bound Read loops over,
            // followed by three key and record pairs.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfCardStandardGrowSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfCardSuite keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfCardSuiteSerializer
    {
        public static ObjectDictionary<int, ConfCardSuite> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // A count of 0 yields an empty table. The flag has already told Read that the table
            // exists, so empty and absent stay apart.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfCardSuite>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // ConfCardSuiteSerializer.Read starts exactly where the key ended. There is no
                // per-record length that would allow skipping a record that fails to read.
                ConfCardSuite v = ConfCardSuiteSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfCardSuite> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // Walking Keys and indexing d[k] in the same step means every key written has its
            // record written right after it.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfCardSuiteSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfChapterConversation keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfChapterConversationSerializer
    {
        /// <summary>
        /// One call reads one whole table, so calling it twice reads two consecutive tables from o.
        /// </summary>
        public static ObjectDictionary<int, ConfChapterConversation> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // n is read only after a true flag, because the stream holds no count for a null
            // table.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfChapterConversation>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfChapterConversation v = ConfChapterConversationSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfChapterConversation> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                // Each record is written in full by ConfChapterConversationSerializer before the
                // next key goes out.
                ConfChapterConversationSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuff keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffSerializer
    {
        public static ObjectDictionary<int, ConfDebuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Whatever byte the reader is on is taken as this flag, so o must be positioned
                // exactly at the start of a table.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDebuff v = ConfDebuffSerializer.Read(o);
                // Each ConfDebuff record is parsed by its own serializer, which decides how many
                // bytes it takes.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuff> d)
        {
            // A present table with one entry under key 7 is written as byte 1, the count 1, the
            // bytes 07 00 00 00, and then the record.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectAttackMonster keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectAttackMonsterSerializer
    {
        /// <summary>
        /// Returns the table or null. It catches no exceptions, so errors from o or from the value
        /// serializer reach the caller.
        /// </summary>
        public static ObjectDictionary<int, ConfDebuffEffectAttackMonster> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectAttackMonster>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                // Keys are read as 4-byte little-endian ints, matching how Write puts out each int
                // key.
                int k = o.ReadInt32();
                ConfDebuffEffectAttackMonster v = ConfDebuffEffectAttackMonsterSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectAttackMonster> d)
        {
            // A null d produces one byte and an early return. Nothing about the record type is
            // written in that case.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffEffectAttackMonsterSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectBoardSetCell keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectBoardSetCellSerializer
    {
        public static ObjectDictionary<int, ConfDebuffEffectBoardSetCell> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The count is the table's only length information, with no total byte size, so a
            // table can be skipped only by reading it fully.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectBoardSetCell>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // ConfDebuffEffectBoardSetCellSerializer.Read is called once per key, n times in
                // all.
                ConfDebuffEffectBoardSetCell v = ConfDebuffEffectBoardSetCellSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectBoardSetCell> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // The order on disk follows d.Keys, and Read rebuilds d by adding pairs in that same
            // order.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffEffectBoardSetCellSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectChangeProperty keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectChangePropertySerializer
    {
        /// <summary>
        /// For a stream written by the Write below, returns a table holding the keys written, each
        /// with the record ConfDebuffEffectChangePropertySerializer.Read gives back.
        /// </summary>
        public static ObjectDictionary<int, ConfDebuffEffectChangeProperty> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // With flag 1 and count 0 in the stream, the loop is skipped and an empty table is
            // returned after reading 5 bytes.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectChangeProperty>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDebuffEffectChangeProperty v = ConfDebuffEffectChangePropertySerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectChangeProperty> d)
        {
            // The flag is written before the null check, so it goes out whether or not the table
            // exists.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffEffectChangePropertySerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectCombineEffect keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectCombineEffectSerializer
    {
        public static ObjectDictionary<int, ConfDebuffEffectCombineEffect> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Returning null needs no further reads, and the reader is left on the byte after
                // the flag.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectCombineEffect>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDebuffEffectCombineEffect v = ConfDebuffEffectCombineEffectSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectCombineEffect> d)
        {
            // Read checks nothing beyond this flag and the count, so the bytes written here fully
            // decide the shape that Read rebuilds.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            // Three entries are written as key, record, key, record, key, record, with no
            // separators between them.
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffEffectCombineEffectSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectDoAction keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectDoActionSerializer
    {
        /// <summary>
        /// Reads the flag and, if it is set, the count and the pairs. The position of o afterwards
        /// depends on the lengths of the records read.
        /// </summary>
        public static ObjectDictionary<int, ConfDebuffEffectDoAction> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectDoAction>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDebuffEffectDoAction v = ConfDebuffEffectDoActionSerializer.Read(o);
                // Each pair goes into d right away, and d is seen by no caller until it is
                // returned.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectDoAction> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // Read takes this count back with ReadInt32 as its loop bound, so it must match the
            // entries the foreach writes.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDebuffEffectDoActionSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDebuffEffectHealMonster keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDebuffEffectHealMonsterSerializer
    {
        public static ObjectDictionary<int, ConfDebuffEffectHealMonster> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // A false flag is answered with null, not an empty table, and callers rely on that
                // difference.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDebuffEffectHealMonster>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDebuffEffectHealMonster v = ConfDebuffEffectHealMonsterSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDebuffEffectHealMonster> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Key 1000 is written as E8 03 00 00, and Read's ReadInt32 rebuilds 1000 from
                // those four bytes.
                o.Write(k);
                ConfDebuffEffectHealMonsterSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDropTable keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDropTableSerializer
    {
        /// <summary>
        /// Reads the ConfDropTable records keyed by int in the layout the Write below produced.
        /// </summary>
        public static ObjectDictionary<int, ConfDropTable> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDropTable>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Each record is parsed by ConfDropTableSerializer, which decides how many bytes
                // it consumes.
                ConfDropTable v = ConfDropTableSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDropTable> d)
        {
            // A null table gives one byte 0 in the stream. An empty one gives the byte 1 followed
            // by a count of 0.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDropTableSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeon keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonSerializer
    {
        public static ObjectDictionary<int, ConfDungeon> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // For a stream starting with flag 1 and count 4, the loop takes four key and
            // ConfDungeon pairs before returning.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeon>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDungeon v = ConfDungeonSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        /// <summary>
        /// Writes at the current position of o and calls no flush, so the caller decides when the
        /// bytes reach the underlying stream.
        /// </summary>
        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeon> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDungeonSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonBeginTip keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonBeginTipSerializer
    {
        /// <summary>
        /// The flag byte is taken before anything else is decided. A table whose first byte is zero
        /// yields null after that one byte.
        /// </summary>
        public static ObjectDictionary<int, ConfDungeonBeginTip> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonBeginTip>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record begins right after the 4-byte key and runs for however many bytes
                // ConfDungeonBeginTipSerializer.Read consumes.
                ConfDungeonBeginTip v = ConfDungeonBeginTipSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonBeginTip> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Int keys are written unchanged, with no remapping, so Read gives back exactly
                // the keys that were in d.
                o.Write(k);
                ConfDungeonBeginTipSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonScene keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonSceneSerializer
    {
        /// <summary>
        /// Reads one table of ConfDungeonScene records. Its result depends only on the bytes in o
        /// from the current position onward.
        /// </summary>
        public static ObjectDictionary<int, ConfDungeonScene> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonScene>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfDungeonScene v = ConfDungeonSceneSerializer.Read(o);
                // Pairs enter the new table one at a time, so after the k-th pass it holds k
                // entries in stream order.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonScene> d)
        {
            // A null d writes only the presence byte 0, which makes Read return null without
            // reading a count.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDungeonSceneSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonStarCombineRequirement keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonStarCombineRequirementSerializer
    {
        public static ObjectDictionary<int, ConfDungeonStarCombineRequirement> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The count is read only after the flag has confirmed a table is present, never for a
            // null one.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonStarCombineRequirement>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Each requirement record is read in place, right after its key, by
                // ConfDungeonStarCombineRequirementSerializer.
                ConfDungeonStarCombineRequirement v = ConfDungeonStarCombineRequirementSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonStarCombineRequirement> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // The count goes first so that Read knows, before any pair arrives, how many pairs
            // belong to this table.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDungeonStarCombineRequirementSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonStarDamageRequirement keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonStarDamageRequirementSerializer
    {
        public static ObjectDictionary<int, ConfDungeonStarDamageRequirement> Read(BinaryReader o)
        {
            // The one-byte flag decides everything that follows: 0 ends the table here, and any
            // other value means a count and pairs come next.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonStarDamageRequirement>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The value serializer must read back exactly what its Write wrote, or the next
                // key is taken from the middle of a record.
                ConfDungeonStarDamageRequirement v = ConfDungeonStarDamageRequirementSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonStarDamageRequirement> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Every int key takes four bytes in the stream, whatever its size; key 0 is
                // written as four zero bytes.
                o.Write(k);
                ConfDungeonStarDamageRequirementSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonStarRemoveCountRequirement keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonStarRemoveCountRequirementSerializer
    {
        /// <summary>
        /// Builds the table from flag, count and pairs. On any read failure nothing is returned,
        /// because the exception leaves the method.
        /// </summary>
        public static ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // One ConfDungeonStarRemoveCountRequirement record is read per pass, so the stream
                // moves forward by one key and one record each time.
                ConfDungeonStarRemoveCountRequirement v = ConfDungeonStarRemoveCountRequirementSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonStarRemoveCountRequirement> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // With two entries this writes the count 2, then two pairs, and Read's loop runs
            // exactly twice.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDungeonStarRemoveCountRequirementSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfDungeonStarRoundRequirement keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfDungeonStarRoundRequirementSerializer
    {
        public static ObjectDictionary<int, ConfDungeonStarRoundRequirement> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // If the stream holds a negative count, the loop below does not run; the count is
            // still passed to the constructor as it stands.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfDungeonStarRoundRequirement>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record is decoded right after its key, so the pair order key then value is
                // part of the format.
                ConfDungeonStarRoundRequirement v = ConfDungeonStarRoundRequirementSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfDungeonStarRoundRequirement> d)
        {
            // Writing the flag first lets Read tell a missing table from an empty one without any
            // other marker.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfDungeonStarRoundRequirementSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfEffectBoard keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfEffectBoardSerializer
    {
        /// <summary>
        /// Reads a table of ConfEffectBoard records in the same flag, count and pairs form that the
        /// Write below produces.
        /// </summary>
        public static ObjectDictionary<int, ConfEffectBoard> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfEffectBoard>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // ConfEffectBoardSerializer.Read picks up at the first byte after the key and
                // decides where the record ends.
                ConfEffectBoard v = ConfEffectBoardSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfEffectBoard> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Each key is written before its record, which is the order Read expects within a
                // pair.
                o.Write(k);
                ConfEffectBoardSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfEquipEvolve keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfEquipEvolveSerializer
    {
        public static ObjectDictionary<int, ConfEquipEvolve> Read(BinaryReader o)
        {
            // Read decides between null and a table from this flag alone, and reads nothing else
            // when it is false.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfEquipEvolve>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // After this record the stream is at the next pair's key, or at the caller's next
                // field after the last pair.
                ConfEquipEvolve v = ConfEquipEvolveSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfEquipEvolve> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // A table holding a single entry writes 1 here, and Read then runs its loop once.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfEquipEvolveSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfEquipEvolveProperty keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfEquipEvolvePropertySerializer
    {
        public static ObjectDictionary<int, ConfEquipEvolveProperty> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The entry count follows the flag directly. Read takes no version or type marker, so
            // the layout is fixed at flag, count and pairs.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfEquipEvolveProperty>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfEquipEvolveProperty v = ConfEquipEvolvePropertySerializer.Read(o);
                // The key read just before is the one this record is stored under.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfEquipEvolveProperty> d)
        {
            // For d == null the stream receives byte 0 and the method returns before touching
            // Count, so null never reaches d.Count.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfEquipEvolvePropertySerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfEquipItem keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfEquipItemSerializer
    {
        /// <summary>
        /// Reads a ConfEquipItem table. Its length in bytes is not known in advance and depends on
        /// the records inside it.
        /// </summary>
        public static ObjectDictionary<int, ConfEquipItem> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfEquipItem>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Each ConfEquipItem record is decoded by ConfEquipItemSerializer, which reads
                // exactly the bytes its own Write emitted.
                ConfEquipItem v = ConfEquipItemSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfEquipItem> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Key 42 is written as 2A 00 00 00, ahead of the record stored under it.
                o.Write(k);
                ConfEquipItemSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfEquipMaterialItem keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfEquipMaterialItemSerializer
    {
        public static ObjectDictionary<int, ConfEquipMaterialItem> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // Null comes back without any further read, leaving the stream one byte past where
                // the call began.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfEquipMaterialItem>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfEquipMaterialItem v = ConfEquipMaterialItemSerializer.Read(o);
                // By the time the loop ends, d holds the n pairs read; d escapes only through the
                // return below.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfEquipMaterialItem> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // Read needs this count before the first pair, so it is written ahead of the loop and
            // never after it.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfEquipMaterialItemSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfExpType keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfExpTypeSerializer
    {
        /// <summary>
        /// Reads the flag, then, for a present table, the count and n key and record pairs.
        /// </summary>
        public static ObjectDictionary<int, ConfExpType> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfExpType>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record is read straight after its key, with no length prefix and no padding
                // between them.
                ConfExpType v = ConfExpTypeSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfExpType> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // The key goes out as a plain 4-byte int, and ReadInt32 reads it back without any
                // conversion.
                o.Write(k);
                ConfExpTypeSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfFightConversation keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfFightConversationSerializer
    {
        public static ObjectDictionary<int, ConfFightConversation> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                // The null result stands for an absent table. An empty table comes back as a
                // dictionary with no entries instead.
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfFightConversation>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                ConfFightConversation v = ConfFightConversationSerializer.Read(o);
                // Keys are added in the order they appear, which is the order Write walked d.Keys.
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfFightConversation> d)
        {
            // The flag byte is 1 for a present table, even an empty one, and 0 only for null.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfFightConversationSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfFightConversationSentence keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfFightConversationSentenceSerializer
    {
        public static ObjectDictionary<int, ConfFightConversationSentence> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // This count bounds the loop, so a count of 3 reads three pairs and then stops,
            // leaving o at the caller's next field.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfFightConversationSentence>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Each sentence record is read by its own serializer right after its key, which
                // keeps keys and records aligned.
                ConfFightConversationSentence v = ConfFightConversationSentenceSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfFightConversationSentence> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                // The record written here starts immediately after its key, so Read finds it where
                // its loop expects it.
                ConfFightConversationSentenceSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfGallery keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfGallerySerializer
    {
        /// <summary>
        /// Reads the ConfGallery table written by the Write below, or returns null when the flag
        /// says none was written.
        /// </summary>
        public static ObjectDictionary<int, ConfGallery> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfGallery>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // Each ConfGallery record takes as many bytes as ConfGallerySerializer reads, so
                // the next key's position depends on it.
                ConfGallery v = ConfGallerySerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfGallery> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // Together with the flag, this count forms the table's header; a table of two entries
            // has header 1 and then the count 2.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfGallerySerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfGiftItem keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfGiftItemSerializer
    {
        public static ObjectDictionary<int, ConfGiftItem> Read(BinaryReader o)
        {
            // Any nonzero flag byte makes Read go on to the count, so only a written 0 produces
            // null.
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfGiftItem>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The key is read before the record because Write puts each key ahead of its
                // record.
                ConfGiftItem v = ConfGiftItemSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfGiftItem> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Keys are written in d.Keys order, and d[k] fetches the record stored under each
                // one.
                o.Write(k);
                ConfGiftItemSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfLeaderSkill keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfLeaderSkillSerializer
    {
        /// <summary>
        /// Reads a ConfLeaderSkill table. A null result means the table was written as absent.
        /// </summary>
        public static ObjectDictionary<int, ConfLeaderSkill> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfLeaderSkill>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // ConfLeaderSkillSerializer.Read consumes one full record, and the loop then reads
                // the next key.
                ConfLeaderSkill v = ConfLeaderSkillSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfLeaderSkill> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Writing the key first and then its record keeps each entry together in the
                // stream.
                o.Write(k);
                ConfLeaderSkillSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfMarket keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMarketSerializer
    {
        public static ObjectDictionary<int, ConfMarket> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // The count is read right after the flag and sets how many times the loop runs; with 0
            // it does not run at all.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfMarket>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // The record follows its 4-byte key directly and is decoded by
                // ConfMarketSerializer.Read.
                ConfMarket v = ConfMarketSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMarket> d)
        {
            // The presence byte is written first, so for a null table it is also the only thing
            // written.
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMarketSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfMonsterActionAddBuff keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionAddBuffSerializer
    {
        public static ObjectDictionary<int, ConfMonsterActionAddBuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            // With flag 1 and count 1, a single key and ConfMonsterActionAddBuff record are read,
            // and then the table is returned.
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfMonsterActionAddBuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // A record that reads more or fewer bytes than its Write wrote misplaces every
                // later pair in this table.
                ConfMonsterActionAddBuff v = ConfMonsterActionAddBuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionAddBuff> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                // Key 12 is written as 0C 00 00 00, and the record it holds follows right after
                // it.
                o.Write(k);
                ConfMonsterActionAddBuffSerializer.Write(o, d[k]);
            }
        }
    }

    /// <summary>
    /// Table of ConfMonsterActionAddDebuff keyed by int: a presence flag, an int count, then each key and its value.
    /// </summary>
    public class ObjectDictionary_Int32_ConfMonsterActionAddDebuffSerializer
    {
        /// <summary>
        /// Reads the last table type in this file in the same flag, count and pairs form, returning
        /// null for a false flag.
        /// </summary>
        public static ObjectDictionary<int, ConfMonsterActionAddDebuff> Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
            {
                return null;
            }
            int n = o.ReadInt32();
            var d = new ObjectDictionary<int, ConfMonsterActionAddDebuff>(n, Singleton<Int32EqualityComparer>.Instance);
            for (int i = 0; i < n; ++i)
            {
                int k = o.ReadInt32();
                // One ConfMonsterActionAddDebuff record is read per key, so the loop reads n
                // records in total.
                ConfMonsterActionAddDebuff v = ConfMonsterActionAddDebuffSerializer.Read(o);
                d.Add(k, v);
            }
            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfMonsterActionAddDebuff> d)
        {
            o.Write(d != null);
            if (d == null)
            {
                return;
            }
            // The count written here is the bound Read's loop will use, so it must equal the
            // number of pairs the foreach writes.
            o.Write(d.Count);
            foreach (var k in d.Keys)
            {
                o.Write(k);
                ConfMonsterActionAddDebuffSerializer.Write(o, d[k]);
            }
        }
    }
}
