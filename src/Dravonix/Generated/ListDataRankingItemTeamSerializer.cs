/*
 * Reads and writes a nullable List of DataRankingItemTeam as a flag byte, an Int32 count and
 * elements handled by DataRankingItemTeamSerializer.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataRankingItemTeamSerializer
	{
		public ListDataRankingItemTeamSerializer()
		{
		}

		public static List<DataRankingItemTeam> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataRankingItemTeam>);
			// The count follows a true flag directly. A negative value makes the List constructor
			// throw ArgumentOutOfRangeException, and zero yields an empty list.
			var count0 = o.ReadInt32();
			d = new List<DataRankingItemTeam>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = DataRankingItemTeamSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataRankingItemTeam> d)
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
				DataRankingItemTeamSerializer.Write(o, d[i0]);
			}
		}
	}
}
