/*
 * Converts a nullable List of DataFightCard to bytes and back: a flag, an Int32 count, then each
 * card via DataFightCardSerializer.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataFightCardSerializer
	{
		public ListDataFightCardSerializer()
		{
		}

		public static List<DataFightCard> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataFightCard>);
			var count0 = o.ReadInt32();
			// Creating the list with count0 as its capacity avoids regrowth while the loop adds
			// exactly count0 cards.
			d = new List<DataFightCard>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = DataFightCardSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataFightCard> d)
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
				DataFightCardSerializer.Write(o, d[i0]);
			}
		}
	}
}
