using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// 完成条件类型
    /// </summary>
    public enum TaskFinishType
    {
        // 无条件 -> 预定义
        TASK_FINISH_NONE = 0,
        // 升级
        TASK_FINISH_LEVEL_UP,
        // 通关指定副本
        TASK_FINISH_DUNGEON,
        // 通关指定副本并且全过星
        TASK_FINISH_DUNGEON_FULL_STAR,
        // 通关任意数量副本
        TASK_FINISH_DUNGEON_NUM,
        // 指定卡牌，强化几次
        TASK_FINISH_CARD_UPGRADE_NUM,
        // 钻石抽卡次数
        TASK_FINISH_CASH_LOTTERY_NUM,
        // 友情点抽卡次数
        TASK_FINISH_FRIEND_LOTTERY_NUM,
        // 购买次数
        TASK_FINISH_BUY_SPRITE_NUM,
        // 购买钻石
        TASK_FINISH_BUY_CASH_NUM,
        // 扩展好友栏数量上限
        TASK_FINISH_EXTEND_FRIEND_SLOT_NUM,
        // 随机一个任意属性的满级卡牌
        TASK_FINISH_CARD_MAX_NUM,
        // 随机一个任意属性的满星卡牌
        TASK_FINISH_CARD_STAR_MAX_NUM,
        // 指定成套满星
        TASK_FINISH_CARD_SUITE_AND_STAR,
        // login
        TASK_FINISH_LOGIN,
        // region goto
        TASK_FINISH_REGION_NUM,
        // 活动副本
        TASK_FINISH_ACTIVITY_NUM,
    }
}
