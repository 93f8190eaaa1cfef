/*
 * Round-trips a nullable List of DataLocalFight: a bool flag, an Int32 count, then
 * DataLocalFightSerializer output per element in index order.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataLocalFightSerializer
	{
		public ListDataLocalFightSerializer()
		{
		}

		public static List<DataLocalFight> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataLocalFight>);
			var count0 = o.ReadInt32();
			d = new List<DataLocalFight>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				// Elements are appended in stream order, so index i here matches index i on the
				// writing side.
				var value0 = DataLocalFightSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataLocalFight> d)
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
				DataLocalFightSerializer.Write(o, d[i0]);
			}
		}
	}
}
