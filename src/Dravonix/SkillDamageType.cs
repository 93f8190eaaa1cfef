using System.Xml.Serialization;


namespace Dravonix
{
    /// <summary>
    /// 伤害类型
    /// </summary>
    [XmlType("skill_damage_type")]
    public enum SkillDamageType
    {
        /// <summary>
        /// 预定义
        /// </summary>
        SKILL_DAMAGE_TYPE_NULL,
        /// <summary>
        /// 常数伤害
        /// </summary>
        SKILL_DAMAGE_TYPE_CONST,
        /// <summary>
        /// 攻击力百分比伤害
        /// </summary>
        SKILL_DAMAGE_TYPE_ATK_PERCENTAGE,
        /// <summary>
        /// 怪物血量百分比伤害
        /// </summary>
        SKILL_DAMAGE_TYPE_TARGET_HP_PERCENTAGE,
        /// <summary>
        /// 按照色珠数量计算伤害
        /// </summary>
        SKILL_DAMAGE_TYPE_CELL_COUNT,
        /// <summary>
        /// 怪物上限血量百分比伤害
        /// </summary>
        SKILL_DAMAGE_TYPE_TARGET_MAX_HP_PERCENTAGE,
        /// <summary>
        /// 攻击力百分比 但是会受到地图环境的影响
        /// </summary>
        SKILL_DAMAGE_TYPE_ATK_PERCENTAGE_WITHCHANGE_MAP,
        /// <summary>
        /// 攻击力百分比 但是当前地图颜色加值
        /// </summary>
        SKILL_DAMAGE_TYPE_CELL_COUNT_MUL_ATK_PERCENTAGE,
    }
}
