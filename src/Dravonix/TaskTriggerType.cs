using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// 触发类型
    /// </summary>
    public enum TaskTriggerType
    {
        /// <summary>
        /// 升级
        /// </summary>
        TASK_TRIGGER_LEVEL_UP, // 升级
        /// <summary>
        /// 指定关卡
        /// </summary>
        TASK_TRIGGER_DUNGEON, // 指定关卡
        /// <summary>
        /// 满星副本
        /// </summary>
        TASK_TRIGGER_DUNGEON_FULL_STAR, // 满星副本
        /// <summary>
        /// 任务链路
        /// </summary>
        TASK_TRIGGER_TASK, // 任务链路
        /// <summary>
        /// VIP等级
        /// </summary>
        TASK_TRIGGER_VIP, // VIP等级
        /// <summary>
        /// 每日
        /// </summary>
        TASK_TRIGGER_DATE, // 每日（android 上每日0:自动刷新）
        /// <summary>
        /// 每周
        /// </summary>
        TASK_TRIGGER_WEEK,
        /// <summary>
        /// 选中队伍的时候
        /// </summary>
        TASK_TRIGGER_SELECT_ROLE, // 选中队伍
        /// <summary>
        /// 成套卡牌
        /// </summary>
        TASK_TRIGGER_CARD_SUITE, // 成套卡牌
        /// <summary>
        /// 时间
        /// </summary>
        TASK_TRIGGER_TIME,
    }
}
