/*
 * Writes a nullable List of ConfActivityLotteryWeight.LotteryWeight as a bool flag, an Int32 count
 * and the elements in index order, and reads that layout back, with
 * ConfActivityLotteryWeight_LotteryWeightSerializer handling each element.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListConfActivityLotteryWeight_LotteryWeightSerializer
	{
		public ListConfActivityLotteryWeight_LotteryWeightSerializer()
		{
		}

		public static List<ConfActivityLotteryWeight.LotteryWeight> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<ConfActivityLotteryWeight.LotteryWeight>);
			// The count sizes the list up front; a negative value makes the List constructor throw
			// ArgumentOutOfRangeException.
			var count0 = o.ReadInt32();
			d = new List<ConfActivityLotteryWeight.LotteryWeight>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = ConfActivityLotteryWeight_LotteryWeightSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<ConfActivityLotteryWeight.LotteryWeight> d)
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
				ConfActivityLotteryWeight_LotteryWeightSerializer.Write(o, d[i0]);
			}
		}
	}
}
