using System.Xml.Serialization;
namespace Dravonix
{
    /// <summary>
    /// 图标类型
    /// </summary>
    public enum SystemIconType
    {
        #region 主界面 左下角
        // 左下角系统图标
        ICON_CASH_LOTTERY = 0,     // 钻石抽卡
        ICON_FRIEND_POINT_LOTTERY, // 友情点抽卡
        ICON_VIP_LOTTERY, // VIP抽卡

        // 右上角系统图标
        ICON_BUY_SP,      // 购买体力
        ICON_BUY_CARD_PACK_SIZE,  // 卡牌存储已满
        ICON_BUY_FRIEND_SIZE, // 好友栏已满

        // 右下角系统图标
        ICON_FRIEND_APPLY,// 查看好友申请
        ICON_FRIEND_LIST, // 查看好友列表
        ICON_FRIEND_SEARCH, // 搜索好友
        ICON_MAIL_BOX, // 邮件

        ICON_CHARGE1, // 充值档位1
        ICON_CHARGE2, // 充值档位2
        ICON_CHARGE3, // 充值档位3
        ICON_CHARGE4, // 充值档位4
        ICON_CHARGE5, // 充值档位5
        ICON_CHARGE6, // 充值档位6
        #endregion

        ICON_LEVEL, // 等级
        ICON_FRIEND_POINT, // 友情点
        ICON_MONEY, // 金币
        ICON_CASH, // 钻石
        ICON_SP, // 体力
        ICON_EXP, // 经验
        ICON_DICE, // 骰子
        ICON_VIP_DICE,// VIP骰子
        ICON_MEDAL, // 勋章

        #region 卡牌属性
        // 卡牌四属性(小头像 + 数字图标)
        ICON_ATK_PURPLE,
        ICON_ATK_YELLOW,
        ICON_ATK_BLUE,
        ICON_ATK_GREEN,
        ICON_ATK_RED,
        #endregion

        #region CDN列表用图标
        // CDN副本菜单 右边大小图标
        ICON_DUNGEON_LIST_CASH, // 协力石副本
        #endregion

        #region 右上角大图标
        // 主菜单大图标
        ICON_LARGE_CASH, // 钻石
        ICON_LARGE_MONEY, // 金币
        ICON_LARGE_FRIEND_POINT, // 友情点
        ICON_LARGE_SP, // 体力
        ICON_LARGE_EXP, // 经验
        ICON_LARGE_MEDAL, // 勋章
        #endregion

        #region 右下角
        // 右下角选项菜单
        ICON_OPTION_WORLD,
        ICON_OPTION_ACTIVITY,
        #endregion

        #region slime
        // slime小头像
        ICON_SLIME_RED,
        ICON_SLIME_GREEN,
        ICON_SLIME_BLUE,
        ICON_SLIME_YELLOW,
        ICON_SLIME_PURPLE,
        #endregion

        #region 装备属性
        // 装备属性
        ICON_EQUIP_BUFF_SKILL_CD_INIT_DEC,         // 减ＣＤ [技能]
        ICON_EQUIP_BUFF_SKILL_CD_DEC,              // 减次数 [技能]
        ICON_EQUIP_BUFF_SKILL_LIMIT_INC,           // 增上限 [技能]
        ICON_EQUIP_BUFF_ENERGY_STORE_RED_INIT,     // 角落色珠(红)
        ICON_EQUIP_BUFF_ENERGY_STORE_GREEN_INIT,   // 角落色珠(绿)
        ICON_EQUIP_BUFF_ENERGY_STORE_BLUE_INIT,    // 角落色珠(蓝)
        ICON_EQUIP_BUFF_ENERGY_STORE_YELLOW_INIT,  // 角落色珠(黄)
        ICON_EQUIP_BUFF_ENERGY_STORE_PURPLE_INIT,  // 角落色珠(紫)
        ICON_EQUIP_BUFF_BATTLE_FINISH_HEAL,        // 体力无限

        #endregion

        #region 次月卡
        ICON_MONTHLY_CARD, // 次月卡
        #endregion

        // 提示系统
        ICON_LOSE_TIP_UPGRADE,
        ICON_LOSE_TIP_EVOLVE,
        ICON_LOSE_TIP_EQUIPMENT,
        ICON_LOSE_TIP_DAILYTASK,
        ICON_LOSE_TIP_TEAM,

    }

}
