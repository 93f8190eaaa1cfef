/*
 * Holds dungeon-wide constants: cash prices for extra daily entries, a starting dungeon id and the
 * friend points added on a wipe-out. It also has a lookup that picks the price for the nth extra
 * entry.
 */
using System.Xml.Serialization;
using Dravonix;
using UnityEngine;

namespace Dravonix {
    [XmlType("dungeonconst")]
    [System.Serializable]
    public class ConfDungeonConst {
        [Min(0)]
        public int[] dungeon_extend_daily_enter_count_cash;
        [RefID(dict = typeof(ConfDungeon))]
        public int dungeon_where_everything_begins;
        [Min(0)]
        public int dungeon_wipe_out_add_friendpoint;

        /// <summary>
        /// count is 1-based. A count of 0 or less costs nothing, and counts past the end of the
        /// array reuse the last price, so with 3 prices a count of 5 returns the third.
        /// </summary>
        public int GetCashByCount(int count) {
            if (count <= 0) {
                return 0;
            }
            if (count > dungeon_extend_daily_enter_count_cash.Length) {
                return dungeon_extend_daily_enter_count_cash[dungeon_extend_daily_enter_count_cash.Length - 1];
            }
            return dungeon_extend_daily_enter_count_cash[count - 1];
        }
    }
}
