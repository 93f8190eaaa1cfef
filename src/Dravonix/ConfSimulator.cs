/*
 * Settings for one simulated fight: the dungeon, the auto-fight and silent flags, a round limit,
 * and the team given as separate lists of card ids, card levels and card skill levels.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("simulator")]
    [System.Serializable]
    public class ConfSimulator {
        [RefID(dict = typeof(ConfDungeon))]
        public int dungeon_id;
        public bool auto_fight;
        [Min(0)]
        public int max_round;
        public bool silent;
        [XmlArrayItem("card_id")]
        [RefID(dict = typeof(ConfCard))]
        public List<int> team_card_ids = new List<int>();
        [XmlArrayItem("card_lv")]
        public List<int> team_card_lvs = new List<int>();
        [XmlArrayItem("card_skill_lv")]
        public List<int> team_card_skill_lvs = new List<int>();
    } // ConfSimulator
}
