/*
 * Fight-wide constants read from a fightconst XML element. They cover style actions per join type,
 * a revive item substitute, monster display orders, effect-id tables keyed by cell state or type,
 * weight caps, stored-cell counts, percentages and board reset limits. GetMonsterOrder is the only
 * logic: it picks and checks the order entry for a given monster count.
 */
using System.Linq;
using System.Xml.Serialization;
using Dravonix;
using System;

namespace Dravonix {
    [XmlType("fightconst")]
    [System.Serializable]
    public class ConfFightConst {
        public SerializableDictionary<StyleJoinType, ConfStyleAction> global_style_action;
        [RefID(dict = typeof(ConfItem))]
        public int revive_alternative_item_id;
        public int revive_alternative_item_cost_count;
        /// <summary>
        /// Searched by GetMonsterOrder, which matches entries on their count field.
        /// </summary>
        public ConfMonsterOrder[] monsterorders;
        public SerializableList<ConfCellEffect> escape_effect;
		[RefID(dict = typeof(ConfVisualEffect))]
		public SerializableDictionary<CellState, int> weaken_effect;


        public int max_cell_type_weight = 3000;
        public int max_cell_state_weight = 1000;

		/// <summary>
		/// 默认填充数组30个
		/// </summary>
		public int fight_store_cells = 30;

		/// <summary>
		/// 累计最多100个
		/// </summary>
		public int fight_store_max_cells = 100;

        /// <summary>
        /// 默认切换果冻攻击Bar条件的伤害比例
        /// </summary>
        public int default_evil_damage_hp_max_percantage = 5;

        /// <summary>
        /// 血量危险的百分比
        /// </summary>
        public int blood_dangerous_percentage = 40;

        [RefID(dict = typeof(ConfVisualEffect))]
        public int evil_cell_hurt_effect_id;

		[RefID(dict = typeof(ConfVisualEffect))]
		public SerializableDictionary<CellType, int> type_explosion_effect;

		/// <summary>
		/// 折线的接龙连段数时，默认7个折线为一条bolt
		/// </summary>
		public int default_chain_bolt_remove_cell_count = 7;

        /// <summary>
        /// reload buff最大程度
        /// </summary>
        public SerializableDictionary<CellState, int> reset_board_keep_state_max;
        /// <summary>
        /// reload type最大程度
        /// </summary>
        public SerializableDictionary<CellType, int> reset_board_keep_type_max;
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public CellType[] reset_board_keep_pos = new CellType[0];


        /// <summary>
        /// Takes the first entry whose count matches, so later entries with the same count are
        /// never used. It returns null after a warning unless that entry has exactly monsterCount
        /// indices, each from 0 to monsterCount-1. Example: for 3 monsters, {2,0,1} passes, {0,1,3}
        /// fails because 3 is out of range, and {0,1} fails on length.
        /// </summary>
        public ConfMonsterOrder GetMonsterOrder(int monsterCount) {

            var order =
                monsterorders.FirstOrDefault(x => x.count == monsterCount);
            if (order == null
                || order.order.Length != monsterCount
                || order.order.Any(i => i < 0 || i >= monsterCount)) {
                LogMan.Warning("fightconst.monsterorders error: cannot find order for " + monsterCount + " monsters, or the order is invalid.");
                return null;
            }
            return order;
        }
    } // ConfFightConst
}
