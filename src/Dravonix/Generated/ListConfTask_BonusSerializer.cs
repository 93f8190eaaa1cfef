/*
 * Serializes a nullable List of ConfTask.Bonus as a presence flag, an Int32 count and one
 * ConfTask_BonusSerializer record per element, and Read rebuilds it in the same order.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListConfTask_BonusSerializer
	{
		public ListConfTask_BonusSerializer()
		{
		}

		public static List<ConfTask.Bonus> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<ConfTask.Bonus>);
			var count0 = o.ReadInt32();
			d = new List<ConfTask.Bonus>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = ConfTask_BonusSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<ConfTask.Bonus> d)
		{
			// A null list costs a single false byte, and Read returns null when it sees that byte.
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				ConfTask_BonusSerializer.Write(o, d[i0]);
			}
		}
	}
}
