/*
 * Serializes a nullable list of Int32 values as a flag, a count and raw four-byte integers written
 * directly by BinaryWriter.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListInt32Serializer
	{
		public ListInt32Serializer()
		{
		}

		public static List<System.Int32> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<System.Int32>);
			var count0 = o.ReadInt32();
			d = new List<System.Int32>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = o.ReadInt32();
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<System.Int32> d)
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
				// For example, [7, 9] produces one true byte, count 2, then 7 and 9: 1 + 4 + 8 =
				// 13 bytes in all.
				o.Write(d[i0]);
			}
		}
	}
}
