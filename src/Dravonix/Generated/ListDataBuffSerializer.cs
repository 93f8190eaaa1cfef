/*
 * Round-trips a nullable List of DataBuff through BinaryWriter and BinaryReader as a flag, a
 * count, then each DataBuff via DataBuffSerializer.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataBuffSerializer
	{
		public ListDataBuffSerializer()
		{
		}

		public static List<DataBuff> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataBuff>);
			// Read must take this count straight after the flag because Write emits them in that
			// order; reading out of step shifts every later field.
			var count0 = o.ReadInt32();
			d = new List<DataBuff>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = DataBuffSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataBuff> d)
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
				DataBuffSerializer.Write(o, d[i0]);
			}
		}
	}
}
