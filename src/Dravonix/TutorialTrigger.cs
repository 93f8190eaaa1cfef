using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// 触发点
    /// </summary>
    public enum TutorialTrigger
    {
        /// <summary>
        /// TriggerType: point = null, param = DungeonId, time = 0.0, order=[ack.EnterDungeon], condition= [ack.EnterDungeon] & [finihsed] = 0
        /// </summary>
        TUTORIAL_TRIGGER_ENTER_DUNGEON = 0,
		/// <summary>
		/// TriggerType: point = FightReady, param = DungeonId, time = 0.0, order=[ack.EnterFight], condition= [ack.EnterDungeon] & [ack.EnterFight] & [finished] == 0
		/// </summary>
		TUTORIAL_TRIGGER_ENTER_BATTLE,
		/// <summary>
		/// TriggerType: point = close, param = SimpleX*10000 + SimpleY, time = 0.0
		/// </summary>
		TUTORIAL_TRIGGER_SPECIAL_CELL_TYPE,
		/// <summary>
		/// TriggerType: point = null, 
		/// </summary>
		TUTORIAL_TRIGGER_SPECIAL_CELL_STATUS,
		/// <summary>
		/// TriggerType: point = MapReady, 
		/// </summary>
		TUTORIAL_TRIGGER_BEFORE_DUNGEON,
		/// <summary>
		/// TriggerType: point = null, 
		/// </summary>
		TUTORIAL_TRIGGER_AFTER_DUNGEON,
		/// <summary>
		/// TriggerType: point = FightReady, 
		/// </summary>
		TUTORIAL_TRIGGER_SELECT_PARTNER,
		/// <summary>
		/// TriggerType: point = null, param = Monster Id, time = 0.0
		/// </summary>
		TUTORIAL_TRIGGER_CAST_SKILL,
		/// <summary>
		/// TriggerType: point = null, 
		/// </summary>
		TUTORIAL_TRIGGER_UNFORCED_CAST_SKILL,
        /// <summary>
        /// TriggerType: point = DungeonList, 
        /// </summary>
        TUTORIAL_TRIGGER_OPEN_DUNGEON_LIST,
        /// <summary>
        /// TriggerType: point = FightReady, param = DungeonId, time = 0.0, order=[skill.LeaderSkillCast], condition = [skill.LeadSkillCast] & [finished] == 0
        /// </summary>
        TUTORIAL_TRIGGER_CAST_LEADER_SKILL,
        /// <summary>
        /// TriggerType: point = close, param = EnemyId, time = 0.0, order=[ack.EnterFight], condition = [ack.EnterDungeon] & [ack.EnterFight] & [finished] == 0
        /// </summary>
        TUTORIAL_TRIGGER_CARD_VIEW,
        /// <summary>
        /// TriggerType: point = null, param = DungeonId, time = 1.0, order=[skill.MonsterAction], condition = [skill.LeaderSkillCast] & [skill.MonsterAction] & [finished] == 0 & [component] == battle
        /// </summary>
        TUTORIAL_TRIGGER_AFTER_MONSTER_ACTION,
    }

}
