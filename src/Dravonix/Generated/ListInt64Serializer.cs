/*
 * Serializes a nullable list of Int64 values as a flag, an Int32 count and eight-byte integers
 * read and written directly by BinaryReader and BinaryWriter.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListInt64Serializer
	{
		public ListInt64Serializer()
		{
		}

		public static List<System.Int64> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<System.Int64>);
			var count0 = o.ReadInt32();
			d = new List<System.Int64>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				// Elements take eight bytes each while the count before them takes four, so a list
				// [5] takes 1 + 4 + 8 = 13 bytes.
				var value0 = o.ReadInt64();
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<System.Int64> d)
		{
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				o.Write(d[i0]);
			}
		}
	}
}
