/*
 * Writes and reads a nullable List of DataFightStateCheckSum in a flag, Int32 count and elements
 * layout, with DataFightStateCheckSumSerializer handling each entry.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataFightStateCheckSumSerializer
	{
		public ListDataFightStateCheckSumSerializer()
		{
		}

		public static List<DataFightStateCheckSum> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataFightStateCheckSum>);
			var count0 = o.ReadInt32();
			d = new List<DataFightStateCheckSum>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = DataFightStateCheckSumSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataFightStateCheckSum> d)
		{
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			// The count is taken once before the loop and written ahead of the elements, which
			// tells Read how many entries to read.
			var count0 = d.Count;
			o.Write(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				DataFightStateCheckSumSerializer.Write(o, d[i0]);
			}
		}
	}
}
