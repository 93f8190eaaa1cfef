/*
 * Converts a nullable ObjectDictionary from Int32 to ConfAwardDay into a flag, an Int32 count and
 * key-value entries, and parses that layout back.
 */
using System;
using System.IO;

namespace Dravonix.Generated 
{
	public class ObjectDictionary_Int32_ConfAwardDaySerializer
	{
		public ObjectDictionary_Int32_ConfAwardDaySerializer()
		{
		}

		public static ObjectDictionary<System.Int32, ConfAwardDay> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(ObjectDictionary<System.Int32, ConfAwardDay>);
			var count0 = o.ReadInt32();
			d = new ObjectDictionary<System.Int32, ConfAwardDay>(count0, Singleton<Int32EqualityComparer>.Instance);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var key0 = o.ReadInt32();
				var value0 = ConfAwardDaySerializer.Read(o);
				d.Add(key0, value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, ObjectDictionary<System.Int32, ConfAwardDay> d)
		{
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			// For one entry with key 4 the output is true, 1, 4 and then the ConfAwardDay record.
			foreach (var kv0 in d.Keys)
			{
				o.Write(kv0);
				ConfAwardDaySerializer.Write(o, d[kv0]);
			}
		}
	}
}
