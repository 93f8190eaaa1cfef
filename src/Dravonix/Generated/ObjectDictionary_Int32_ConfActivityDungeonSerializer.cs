/*
 * Encodes a nullable ObjectDictionary of Int32 to ConfActivityDungeon as a flag, a count and
 * key-value pairs, with ConfActivityDungeonSerializer handling the values in both directions.
 */
using System;
using System.IO;

namespace Dravonix.Generated 
{
	public class ObjectDictionary_Int32_ConfActivityDungeonSerializer
	{
		public ObjectDictionary_Int32_ConfActivityDungeonSerializer()
		{
		}

		public static ObjectDictionary<System.Int32, ConfActivityDungeon> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				// A false flag returns null at once, matching Write, which emits only that byte
				// for a null dictionary.
				return null;
			}
			var d = default(ObjectDictionary<System.Int32, ConfActivityDungeon>);
			var count0 = o.ReadInt32();
			d = new ObjectDictionary<System.Int32, ConfActivityDungeon>(count0, Singleton<Int32EqualityComparer>.Instance);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var key0 = o.ReadInt32();
				var value0 = ConfActivityDungeonSerializer.Read(o);
				d.Add(key0, value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, ObjectDictionary<System.Int32, ConfActivityDungeon> d)
		{
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			// Each key is written before its value so Read can pair them with d.Add.
			foreach (var kv0 in d.Keys)
			{
				o.Write(kv0);
				ConfActivityDungeonSerializer.Write(o, d[kv0]);
			}
		}
	}
}
