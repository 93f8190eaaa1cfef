/*
 * Stores a nullable List of string as a presence flag, an Int32 count and each string via
 * StringSerializer, and restores it in the same order.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListStringSerializer
	{
		public ListStringSerializer()
		{
		}

		public static List<string> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<string>);
			var count0 = o.ReadInt32();
			d = new List<string>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = StringSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<string> d)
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
				// No per-element null check happens here; each string, null or not, is handed to
				// StringSerializer.Write.
				StringSerializer.Write(o, d[i0]);
			}
		}
	}
}
