using System.Xml.Serialization;


namespace Dravonix
{
    /// <summary>
    /// 治疗类型
    /// </summary>
    public enum SkillHealType
    {
        /// <summary>
        /// 预定义
        /// </summary>
        SKILL_HEAL_TYPE_NULL,
        /// <summary>
        /// 常数治疗
        /// </summary>
        SKILL_HEAL_TYPE_CONST,
        /// <summary>
        /// 百分比治疗
        /// </summary>
        SKILL_HEAL_TYPE_CARD_HEAL_PERCENTAGE,
        /// <summary>
        /// 怪物血量百分比治疗
        /// </summary>
        SKILL_HEAL_TYPE_TARGET_HP_PERCENTAGE,
        /// <summary>
        /// 按照色珠数量计算治疗
        /// </summary>
        SKILL_HEAL_TYPE_CELL_COUNT,
    }
}
