/*
 * One line of a fight conversation: a localized speaker name and text, an icon, and a position
 * from a three-value enum with explicit integers.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [XmlType("fightconversationsentence"), Serializable]
    public class ConfFightConversationSentence
    {
        #region XML
        [ID] public int id;
        [Locale] public string name;
        [Locale] public string sentence;
        [Icon] public string icon;
        public FightConversationPosition position;

        public enum FightConversationPosition : int
        {
			FIGHT_CONVERSATION_POSITION_DOWN = 0,
			FIGHT_CONVERSATION_POSITION_MIDDLE = 1,
			FIGHT_CONVERSATION_POSITION_UP = 2,
        }

        #endregion
    }
}
