/*
 * Encodes a nullable List of DataDungeon.BattleAndDrop as a flag, an Int32 count and elements
 * written by DataDungeon_BattleAndDropSerializer. Read consumes the same fields in the same order
 * to rebuild the list.
 */
using System.IO;
using System.Collections.Generic;

namespace Dravonix.Generated 
{
	public class ListDataDungeon_BattleAndDropSerializer
	{
		public ListDataDungeon_BattleAndDropSerializer()
		{
		}

		public static List<DataDungeon.BattleAndDrop> Read(BinaryReader o)
		{
			// On a false flag Read stops after that one byte, matching Write, which emits nothing
			// else for null.
			if (o.ReadBoolean() == false)
			{
				return null;
			}
			var d = default(List<DataDungeon.BattleAndDrop>);
			var count0 = o.ReadInt32();
			d = new List<DataDungeon.BattleAndDrop>(count0);
			for (var i0 = 0; i0 < count0; ++i0)
			{
				var value0 = DataDungeon_BattleAndDropSerializer.Read(o);
				d.Add(value0);
			}
			return d;
		}

		public static void Write(BinaryWriter o, List<DataDungeon.BattleAndDrop> d)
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
				DataDungeon_BattleAndDropSerializer.Write(o, d[i0]);
			}
		}
	}
}
