/*
 * Monster definitions read from monster XML elements: display assets, size, cell type, race,
 * combat stats, cooldown settings, drop settings and id lists for born, over and policy actions.
 * Helper members resolve ids through Config.Get only when they are read. Born and over action ids
 * become lazy ConfMonsterAction sequences, and the drop table id yields a random drop cell.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("monster")]
    [System.Serializable]
    public class ConfMonster {
        public enum MonsterSize {
            MONSTER_SIZE_SMALL,
            MONSTER_SIZE_MEDIUM,
            MONSTER_SIZE_LARGE,
            MONSTER_SIZE_EXTRA_LARGE
        }
        [ID]
        public int id;

        public int star;

        [Prefab]
        public string model;
        [Icon]
        public string icon;
        public MonsterSize size;
        [Locale]
        public string name;
        public CellType cell_type;
        [RefID(dict = typeof(ConfRace))]
        public int race_id;

        public long atk;
        public long def;
        public long hp;

        /// <summary>
        /// The Min attribute allows -1 as the lowest cooldown. The initial cooldown range below has
        /// the same floor, and its min is declared less than or equal to cooldown_init_max.
        /// </summary>
        [Min(-1)]
        public int cooldown;

        /// <summary>
        /// cd初始值区间范围
        /// </summary>
        [Min(-1), Compare(op = CompareAttribute.OP.LESS_EQUAL, target = "cooldown_init_max")]
        public int cooldown_init_min;
        /// <summary>
        /// cd初始值区间范围
        /// </summary>
        [Min(-1)]
        public int cooldown_init_max;

        [Min(0)]
        public int drop_weight;
        [RefID(dict = typeof(ConfDropTable), ignoreZero = true)]
        public int drop_table_id;
        [RefID(dict = typeof(ConfCard), ignoreZero = true)]
        public int gallery_card_id;

        [XmlArrayItem("action_id")]
        [RefID(dict = typeof(ConfMonsterAction))]
        public System.Collections.Generic.List<int> born_action_ids = new System.Collections.Generic.List<int>();
        [XmlArrayItem("action_id")]
        [RefID(dict = typeof(ConfMonsterAction))]
        public System.Collections.Generic.List<int> over_action_ids = new System.Collections.Generic.List<int>();

        [XmlArrayItem("action_policy_id")]
        [RefID(dict = typeof(ConfMonsterActionPolicy))]
        public System.Collections.Generic.List<int> action_policy_ids = new System.Collections.Generic.List<int>();


        [XmlIgnore]
        public IEnumerable<ConfMonsterAction> BornActions { get { return GetConfMonsterActions(born_action_ids); } }
        [XmlIgnore]
        public IEnumerable<ConfMonsterAction> OverActions { get { return GetConfMonsterActions(over_action_ids); } }
        /// <summary>
        /// A zero weight or a table id of 0 or less gives false. GetRandomDropCell checks only the
        /// table id.
        /// </summary>
        [XmlIgnore]
        public bool CanDrop { get { return drop_weight != 0 && drop_table_id > 0; } }
        /// <summary>
        /// An iterator: ids are looked up only as the sequence is enumerated, and again on each new
        /// enumeration.
        /// </summary>
        IEnumerable<ConfMonsterAction> GetConfMonsterActions(System.Collections.Generic.List<int> actionIdList) 
        {
            foreach (int id in actionIdList) {
                yield return Config.Get<ConfMonsterAction>(id, true);
            }
        }
        /// <summary>
        /// Returns null when drop_table_id is 0 or less or when the lookup yields null; otherwise
        /// the table makes the random pick.
        /// </summary>
        public ConfDropTable.Cell GetRandomDropCell()
        {
            if (drop_table_id > 0)
            {
                var dropTable = Config.Get<ConfDropTable>(drop_table_id, true);
                if (dropTable != null)
                    return dropTable.GetRandomDropCell();
            }
            return null;
        }

    } // ConfMonster
}
