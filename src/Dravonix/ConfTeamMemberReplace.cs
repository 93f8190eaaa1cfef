/*
 * Configuration record read from the "teamreplace" XML element: an id and an array of member
 * entries, each with a team index from 0 to 5, two card references and a card level of at least 1.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [Serializable]
    [XmlType("teamreplace")]
    public class ConfTeamMemberReplace {
        [ID]
        public int id;
        public Member[] replace;

        [Serializable]
        [XmlType("member")]
        public class Member {
            [Range(0, 5)]
            public int team_index;
            [RefID(dict = typeof(ConfCard))]
            public int target_card_id;
            [RefID(dict = typeof(ConfCard))]
            public int card_id;
            [Min(1)]
            public int card_level;
        }
    }
}
