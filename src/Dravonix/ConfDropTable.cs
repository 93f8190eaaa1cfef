/*
 * Holds weighted drop combinations. GetRandomDropCell picks one cell in proportion to its weight,
 * and the caller reads the item and card fields to build the drop.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlTypeAttribute("droptable")]
	public class ConfDropTable {
		[ID]
		public int id;
		public Cell[] cells = new Cell[0];

		// 按概率掉落。用于行动力掉落，怪物掉落
		[Serializable]
		[XmlTypeAttribute("cell")]
		public class Cell {
			[RefID(dict = typeof(ConfItem), ignoreZero = true)]
			public int item_id;   // 掉落道具ID，id为0则说明没有道具掉落
			[Min(0)]
			public int item_count; // 该道具掉落数量
			[RefID(dict = typeof(ConfCard), ignoreZero = true)]
			public int card_id;    // 掉落卡牌ID，为0则说明没有卡牌掉落
			[Min(1)]
			public int card_level;  // 掉落卡牌等级
			[Min(0)]
			public int weight;      // 该组合在 droptable 中的权重
		}

		/// <summary>
		/// Each cell's weight is its relative chance; a cell with weight 0 is presumably never
		/// picked.
		/// </summary>
		public Cell GetRandomDropCell() {
			return Rand.RandomSelectByWeight(cells, obj => obj.weight);
		}
	}
}
