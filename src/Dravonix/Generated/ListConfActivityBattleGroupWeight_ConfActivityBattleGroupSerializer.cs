/*
 * Turns a nullable list of ConfActivityBattleGroupWeight.ConfActivityBattleGroup into bytes and
 * back: one presence flag, an Int32 count, then every element handed to
 * ConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer. Read must consume these fields
 * in the order Write emits them.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer
	{
		public ListConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer()
		{
		}

		public static List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup> Read(BinaryReader o)
		{
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup>);
			var count0 = o.ReadInt32();
			d = new List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = ConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<ConfActivityBattleGroupWeight.ConfActivityBattleGroup> d)
		{
			// An empty list writes true and a zero count, so Read returns an empty list rather
			// than null.
			o.Write(d != null);
			if (d == null)
			{
				return;
			}
			var count0 = d.Count;
			o.Write(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				ConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer.Write(o, d[i0]);
			}
		}
	}
}
