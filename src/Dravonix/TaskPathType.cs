using System.Xml.Serialization;

namespace Dravonix 
{
    /// <summary>
    /// 任务快捷路径
    /// </summary>
    public enum TaskPathType
    {
        /// <summary>
        /// null
        /// </summary>
        PATH_NONE = 0,
        /// <summary>
        /// 副本选择界面
        /// </summary>
        PATH_DUNGEON = 1,
        /// <summary>
        /// 钻石抽卡
        /// </summary>
        PATH_CASH_LOTTERY = 2,
        /// <summary>
        /// 友情抽卡
        /// </summary>
        PATH_FRIEND_LOTTERY = 3,
        /// <summary>
        /// 买体力
        /// </summary>
        PATH_BUY_SPRITE = 4,
        /// <summary>
        /// 购买钻石
        /// </summary>
        PATH_BUY_CASH = 5,
        /// <summary>
        /// 扩展仓库
        /// </summary>
        PATH_EXTEND_FRIEND_SLOT_SIZE = 6,
        /// <summary>
        /// 特定卡牌强化界面
        /// </summary>
        PATH_CARD_LINK = 7,
    }
}
