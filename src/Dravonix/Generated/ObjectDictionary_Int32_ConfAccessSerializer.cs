/*
 * Converts a nullable ObjectDictionary from Int32 keys to ConfAccess values to bytes and back: a
 * flag, an Int32 entry count, then for each entry the key as four bytes followed by its
 * ConfAccessSerializer record.
 */
using System;
using System.IO;

namespace Dravonix.Generated 
{
	public class ObjectDictionary_Int32_ConfAccessSerializer
	{
		public ObjectDictionary_Int32_ConfAccessSerializer()
		{
		}

		public static ObjectDictionary<System.Int32, ConfAccess> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(ObjectDictionary<System.Int32, ConfAccess>);
			var count0 = o.ReadInt32();
			d = new ObjectDictionary<System.Int32, ConfAccess>(count0, Singleton<Int32EqualityComparer>.Instance);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var key0 = o.ReadInt32();
				var value0 = ConfAccessSerializer.Read(o);
				d.Add(key0, value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, ObjectDictionary<System.Int32, ConfAccess> d)
		{
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			// Keys go out in the dictionary's enumeration order, and each value is looked up and
			// written right after its key, so Read sees adjacent pairs.
			foreach (var kv0 in d.Keys)
			{
				o.Write(kv0);
				ConfAccessSerializer.Write(o, d[kv0]);
			}
		}
	}
}
