/*
 * A fight conversation keyed by id, linking a trigger kind and trigger_id to an ordered list of
 * sentence ids, with a repeat flag.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [XmlType("fightconversation"), Serializable]
    public class ConfFightConversation
    {
        #region XML
        [ID] public int id;
        public FightConversationTrigger trigger_type;
        public bool repeat;
        public int trigger_id;
        [RefID(dict = typeof(ConfFightConversationSentence))]
        public int[] sentences;
        /// <summary>
        /// Each member has an explicit integer value, so reordering the members keeps their
        /// numbers.
        /// </summary>
        public enum FightConversationTrigger : int
        {
			FIGHT_CONVERSATION_TRIGGER_DUNGEON_START = 0,
			FIGHT_CONVERSATION_TRIGGER_BATTLE_START = 1,
			FIGHT_CONVERSATION_TRIGGER_BATTLE_END = 2,
			FIGHT_CONVERSATION_TRIGGER_MONSTER_ACTION = 3,
			FIGHT_CONVERSATION_TRIGGER_FACETOFACE = 4,
        }

        #endregion
    }
}
