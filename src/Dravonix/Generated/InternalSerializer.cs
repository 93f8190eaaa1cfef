/*
 * Converts collection types and one static configuration to and from a binary stream through
 * BinaryReader and BinaryWriter. Each serializer class pairs a Read with a Write that share one
 * layout: a presence boolean, an Int32 element count, then each element in turn. For dictionaries
 * each element is a key followed by its value. Keys and values are encoded by a primitive
 * BinaryWriter overload, by an enum cast to Int32, or by another type's serializer, so nested
 * containers are handled by delegating one level down. Read consumes bytes strictly in the order
 * Write produces them, so any change to one side must be mirrored on the other.
 * StaticAppConfigSerializer instead moves three static AppConfig fields, with no flag or count of
 * its own.
 */
using System.IO;

namespace Dravonix.Generated {
/// <summary>
/// Maps Int32 keys to DataChapterAwardItem values. The other dictionary serializers below use the
/// same byte layout and differ only in how a key or a value is encoded.
/// </summary>
public class SerializableDictionary_Int32_DataChapterAwardItemSerializer {
    public static SerializableDictionary<int, DataChapterAwardItem> Read(BinaryReader o)
    {
        // A false flag means Write was handed null, so no count or entries follow, and the reader
        // is left at the start of the next field. If the stream is already exhausted, ReadBoolean
        // throws EndOfStreamException.
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataChapterAwardItem> instance = null;
        var count = o.ReadInt32();
        // The count read just above is passed to the constructor as the initial capacity before
        // any entries are read.
        instance = new SerializableDictionary<int, DataChapterAwardItem>(count, Singleton<Int32EqualityComparer>.Instance);
        // With a count of zero the loop body never runs, and an empty but non-null dictionary is
        // returned, so empty and null stay distinct after a round trip.
        for (var i = 0; i < count; i++) {
            // The key is read before the value because Write emits each pair in that order. How
            // many bytes the value takes is decided by DataChapterAwardItemSerializer.
            var item_key = o.ReadInt32();
            var item_value = DataChapterAwardItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataChapterAwardItem> instance)
    {
        // With BinaryWriter's little-endian encoding, null writes the single byte 00. An empty
        // dictionary writes 01 followed by 00 00 00 00. One entry with key 5 writes 01, then 01 00
        // 00 00, then 05 00 00 00, then the value's bytes.
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        // The count goes out before any entry so that Read knows how many pairs to consume. It has
        // to match the number of pairs the foreach below actually yields, or Read falls out of
        // step.
        o.Write(count);
        // Entries are written in the dictionary's enumeration order. Read rebuilds the dictionary
        // by key, so that order is not carried into the result.
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataChapterAwardItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataDungeonActivity values, using the shared presence, count and
/// pair layout.
/// </summary>
public class SerializableDictionary_Int32_DataDungeonActivitySerializer {
    public static SerializableDictionary<int, DataDungeonActivity> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataDungeonActivity> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataDungeonActivity>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            // The value's byte length comes entirely from DataDungeonActivitySerializer, which
            // must consume exactly what its Write produced.
            var item_value = DataDungeonActivitySerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataDungeonActivity> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataDungeonActivitySerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataItem values, using the same layout.
/// </summary>
public class SerializableDictionary_Int32_DataItemSerializer {
    public static SerializableDictionary<int, DataItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataItem>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            // Each value is decoded by DataItemSerializer directly after its 4-byte key.
            var item_value = DataItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataLoginAward values.
/// </summary>
public class SerializableDictionary_Int32_DataLoginAwardSerializer {
    public static SerializableDictionary<int, DataLoginAward> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataLoginAward> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataLoginAward>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            var item_value = DataLoginAwardSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    /// <summary>
    /// The encoding mirrors Read: flag, count, then a key and a DataLoginAwardSerializer payload
    /// for each entry.
    /// </summary>
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataLoginAward> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataLoginAwardSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataMail values.
/// </summary>
public class SerializableDictionary_Int32_DataMailSerializer {
    public static SerializableDictionary<int, DataMail> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataMail> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataMail>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            // Each value is handed to DataMailSerializer, which continues reading from the same
            // stream position.
            var item_value = DataMailSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataMail> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataMailSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataMarketItem values.
/// </summary>
public class SerializableDictionary_Int32_DataMarketItemSerializer {
    public static SerializableDictionary<int, DataMarketItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataMarketItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataMarketItem>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            var item_value = DataMarketItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    /// <summary>
    /// An empty dictionary still writes its flag and a zero count, so this method always writes at
    /// least five bytes unless the dictionary is null.
    /// </summary>
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataMarketItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataMarketItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataSignItem values.
/// </summary>
public class SerializableDictionary_Int32_DataSignItemSerializer {
    public static SerializableDictionary<int, DataSignItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataSignItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataSignItem>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            var item_value = DataSignItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataSignItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataSignItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataTaskItem values.
/// </summary>
public class SerializableDictionary_Int32_DataTaskItemSerializer {
    public static SerializableDictionary<int, DataTaskItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataTaskItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataTaskItem>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            var item_value = DataTaskItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    /// <summary>
    /// Writes the flag, the count, and then each key followed by its DataTaskItemSerializer
    /// payload.
    /// </summary>
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataTaskItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataTaskItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int32 keys to DataVipItem values.
/// </summary>
public class SerializableDictionary_Int32_DataVipItemSerializer {
    public static SerializableDictionary<int, DataVipItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DataVipItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DataVipItem>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            var item_value = DataVipItemSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DataVipItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataVipItemSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Both keys and values are plain 4-byte integers here: the DungeonStatus value is stored as its
/// Int32 form.
/// </summary>
public class SerializableDictionary_Int32_DungeonStatusSerializer {
    public static SerializableDictionary<int, DungeonStatus> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, DungeonStatus> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, DungeonStatus>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            // An enum cast does not check its input, so any Int32 in the stream becomes a
            // DungeonStatus, including numbers that match no named member.
            var item_value = (DungeonStatus)o.ReadInt32();
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, DungeonStatus> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            // The value is cast to int so that the 4-byte integer overload of Write is chosen,
            // which matches the ReadInt32 in Read.
            o.Write((int)(kvp.Value));
        }
    }
}
/// <summary>
/// Every entry is exactly eight bytes here, so n entries take 5 + 8n bytes including the flag and
/// the count. For example, three entries take 29 bytes.
/// </summary>
public class SerializableDictionary_Int32_Int32Serializer {
    public static SerializableDictionary<int, int> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<int, int> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<int, int>(count, Singleton<Int32EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt32();
            // The value is a raw 4-byte integer read straight after its key, with no nested flag.
            var item_value = o.ReadInt32();
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<int, int> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            o.Write(kvp.Value);
        }
    }
}
/// <summary>
/// The keys are 64-bit, but the count that precedes them is still a 4-byte Int32.
/// </summary>
public class SerializableDictionary_Int64_DataCardSerializer {
    public static SerializableDictionary<long, DataCard> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<long, DataCard> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<long, DataCard>(count, Singleton<Int64EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            // The key is 8 bytes and is read with ReadInt64 to match the long overload that Write
            // selects for kvp.Key.
            var item_key = o.ReadInt64();
            var item_value = DataCardSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<long, DataCard> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            o.Write(kvp.Key);
            DataCardSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Dictionary from Int64 keys to DataFriend values, laid out like the DataCard variant above.
/// </summary>
public class SerializableDictionary_Int64_DataFriendSerializer {
    public static SerializableDictionary<long, DataFriend> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<long, DataFriend> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<long, DataFriend>(count, Singleton<Int64EqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = o.ReadInt64();
            var item_value = DataFriendSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<long, DataFriend> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            // kvp.Key is a long, so this call writes 8 bytes, which the ReadInt64 in Read
            // consumes.
            o.Write(kvp.Key);
            DataFriendSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// String keys are encoded by StringSerializer, and each float value takes 4 bytes through
/// ReadSingle and Write(float).
/// </summary>
public class SerializableDictionary_String_SingleSerializer {
    public static SerializableDictionary<string, float> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<string, float> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<string, float>(count, Singleton<stringEqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            // The encoded length of the key string is decided by StringSerializer, so the key must
            // be read completely before ReadSingle takes the next 4 bytes.
            var item_key = StringSerializer.Read(o);
            var item_value = o.ReadSingle();
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<string, float> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            StringSerializer.Write(o, kvp.Key);
            o.Write(kvp.Value);
        }
    }
}
/// <summary>
/// Both keys and values go through StringSerializer, one string directly after the other for each
/// entry.
/// </summary>
public class SerializableDictionary_String_StringSerializer {
    public static SerializableDictionary<string, string> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<string, string> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<string, string>(count, Singleton<stringEqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = StringSerializer.Read(o);
            // The value string starts where StringSerializer left the stream after reading the
            // key.
            var item_value = StringSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<string, string> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            StringSerializer.Write(o, kvp.Key);
            StringSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Keys are StyleJoinType values stored as Int32, and each value is a ConfStyleAction payload.
/// </summary>
public class SerializableDictionary_StyleJoinType_ConfStyleActionSerializer {
    public static SerializableDictionary<StyleJoinType, ConfStyleAction> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<StyleJoinType, ConfStyleAction> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<StyleJoinType, ConfStyleAction>(count, Singleton<StyleJoinTypeEqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            // The key's Int32 is cast back without validation, so numbers that match no named
            // StyleJoinType member are kept as they are.
            var item_key = (StyleJoinType)o.ReadInt32();
            var item_value = ConfStyleActionSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<StyleJoinType, ConfStyleAction> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            // The enum key is cast to int to select the 4-byte Write overload that Read expects.
            o.Write((int)(kvp.Key));
            ConfStyleActionSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// Keys are SystemIconType values stored as Int32, and each value is a string written by
/// StringSerializer.
/// </summary>
public class SerializableDictionary_SystemIconType_StringSerializer {
    public static SerializableDictionary<SystemIconType, string> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableDictionary<SystemIconType, string> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableDictionary<SystemIconType, string>(count, Singleton<SystemIconTypeEqualityComparer>.Instance);
        for (var i = 0; i < count; i++) {
            var item_key = (SystemIconType)o.ReadInt32();
            var item_value = StringSerializer.Read(o);
            instance.Add(item_key, item_value);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableDictionary<SystemIconType, string> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var kvp in instance) {
            // Writing the key as its Int32 form means Read decodes it with ReadInt32 followed by a
            // cast back to SystemIconType.
            o.Write((int)(kvp.Key));
            StringSerializer.Write(o, kvp.Value);
        }
    }
}
/// <summary>
/// A set of Int32 values: a flag and a count are followed by each element as 4 bytes, with no keys.
/// </summary>
public class SerializableHash_Int32Serializer {
    public static SerializableHash<int> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableHash<int> instance = null;
        var count = o.ReadInt32();
        // Unlike the dictionaries and lists, the set is built without a capacity, and the count is
        // used only to bound the loop.
        instance = new SerializableHash<int>();
        for (var i = 0; i < count; i++) {
            var item = o.ReadInt32();
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableHash<int> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        // Elements are written in the set's enumeration order. Read adds them back without relying
        // on that order.
        foreach (var item in instance) {
            o.Write(item);
        }
    }
}
/// <summary>
/// A set of Int64 values: the count is still an Int32, but each element takes 8 bytes.
/// </summary>
public class SerializableHash_Int64Serializer {
    public static SerializableHash<long> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableHash<long> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableHash<long>();
        for (var i = 0; i < count; i++) {
            // ReadInt64 matches the long overload chosen by Write(item) in Write below.
            var item = o.ReadInt64();
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableHash<long> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        foreach (var item in instance) {
            o.Write(item);
        }
    }
}
/// <summary>
/// For lists, elements are written by index from 0 to Count-1 and appended in the same order on
/// Read, so every position is kept exactly.
/// </summary>
public class SerializableListConfCellEffectSerializer {
    public static SerializableList<ConfCellEffect> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableList<ConfCellEffect> instance = null;
        var count = o.ReadInt32();
        // The count is given as the list's initial capacity before the elements are appended.
        instance = new SerializableList<ConfCellEffect>(count);
        for (var i = 0; i < count; i++) {
            var item = ConfCellEffectSerializer.Read(o);
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableList<ConfCellEffect> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        // The loop is indexed rather than using foreach so that element i in the stream is element
        // i of the list.
        for (var i = 0; i < count; i++) {
            ConfCellEffectSerializer.Write(o, instance[i]);
        }
    }
}
/// <summary>
/// A list of ConfCell values. SerializableListSerializableListConfCellSerializer below also uses it
/// for each inner list.
/// </summary>
public class SerializableListConfCellSerializer {
    public static SerializableList<ConfCell> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableList<ConfCell> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableList<ConfCell>(count);
        for (var i = 0; i < count; i++) {
            // ConfCellSerializer decodes each element at the current stream position, after the
            // previous element's bytes.
            var item = ConfCellSerializer.Read(o);
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableList<ConfCell> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        for (var i = 0; i < count; i++) {
            ConfCellSerializer.Write(o, instance[i]);
        }
    }
}
/// <summary>
/// A list of DataRankingItem values, using the same flag, count and ordered-elements layout.
/// </summary>
public class SerializableListDataRankingItemSerializer {
    public static SerializableList<DataRankingItem> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableList<DataRankingItem> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableList<DataRankingItem>(count);
        for (var i = 0; i < count; i++) {
            var item = DataRankingItemSerializer.Read(o);
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableList<DataRankingItem> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        for (var i = 0; i < count; i++) {
            DataRankingItemSerializer.Write(o, instance[i]);
        }
    }
}
/// <summary>
/// Each element is a raw 4-byte integer, so a list of n integers takes 5 + 4n bytes. For example,
/// [7, 9] writes 01, 02 00 00 00, 07 00 00 00, 09 00 00 00.
/// </summary>
public class SerializableListInt32Serializer {
    public static SerializableList<int> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableList<int> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableList<int>(count);
        for (var i = 0; i < count; i++) {
            var item = o.ReadInt32();
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableList<int> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        for (var i = 0; i < count; i++) {
            o.Write(instance[i]);
        }
    }
}
/// <summary>
/// A list of lists. Each inner list carries its own flag and count, so inner lists can differ in
/// length and a null inner list comes back as null.
/// </summary>
public class SerializableListSerializableListConfCellSerializer {
    public static SerializableList<SerializableList<ConfCell>> Read(BinaryReader o)
    {
        if (!o.ReadBoolean()) return null;
        SerializableList<SerializableList<ConfCell>> instance = null;
        var count = o.ReadInt32();
        instance = new SerializableList<SerializableList<ConfCell>>(count);
        for (var i = 0; i < count; i++) {
            // SerializableListConfCellSerializer.Read returns null when the inner flag is false,
            // and that null is added as an element in its own right.
            var item = SerializableListConfCellSerializer.Read(o);
            instance.Add(item);
        }
        return instance;
    }
    public static void Write(BinaryWriter o, SerializableList<SerializableList<ConfCell>> instance)
    {
        o.Write(instance != null);
        if (instance == null) return;
        var count = instance.Count;
        o.Write(count);
        for (var i = 0; i < count; i++) {
            // For [[a], []] the output is 01, 02 00 00 00, then 01 01 00 00 00 followed by the
            // bytes for a, then 01 00 00 00 00.
            SerializableListConfCellSerializer.Write(o, instance[i]);
        }
    }
}
/// <summary>
/// Moves the static AppConfig fields boot, bootui and update. Nothing is returned, because the
/// result is stored in shared static state.
/// </summary>
public class StaticAppConfigSerializer {
    /// <summary>
    /// There is no presence flag or count at this level. The three payloads follow one another in a
    /// fixed order and are assigned directly to the static fields, replacing their current values.
    /// </summary>
    public static void Read(BinaryReader o)
    {
        // boot must be read first, then bootui, then update, matching the order of the calls in
        // Write. Swapping any two calls would misalign every later byte.
        AppConfig.boot = ConfBootSerializer.Read(o);
        AppConfig.bootui = ConfBootUiSerializer.Read(o);
        AppConfig.update = ConfUpdateSerializer.Read(o);
    }
    /// <summary>
    /// Writes whatever the three static fields hold at the time of the call, in the same order that
    /// Read assigns them.
    /// </summary>
    public static void Write(BinaryWriter o)
    {
        ConfBootSerializer.Write(o, AppConfig.boot);
        ConfBootUiSerializer.Write(o, AppConfig.bootui);
        ConfUpdateSerializer.Write(o, AppConfig.update);
    }
}}
