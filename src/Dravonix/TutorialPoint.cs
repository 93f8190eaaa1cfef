using System.Xml.Serialization;

namespace Dravonix
{
	/// <summary>
	/// 引导切片
	/// </summary>
	public enum TutorialPoint {
		/// <summary>
		/// 队伍配置
		/// </summary>
		TeamReady = 0,
		/// <summary>
		/// 地图
		/// </summary>
		MapReady,
		/// <summary>
		/// 仓库
		/// </summary>
		InventoryReady,
		/// <summary>
		/// 升级栏
		/// </summary>
		UpgradeListReady,
		/// <summary>
		/// 升级界面
		/// </summary>
		UpgradeUIReady,
		/// <summary>
		/// 升级结束
		/// </summary>
		UpgradeMonsterFinish,
		/// <summary>
		/// 开始计时
		/// </summary>
		UpgradeStart,
		/// <summary>
		/// 结束计时
		/// </summary>
		UpgradeFinish,
		/// <summary>
		/// 背包
		/// </summary>
		ItemPackReady,
		/// <summary>
		/// 道具详情
		/// </summary>
		ItemUseReady,
		/// <summary>
		/// 称号
		/// </summary>
		TitleReady,
		/// <summary>
		/// 副本选择
		/// </summary>
		DungeonList,
		/// <summary>
		/// 战斗界面
		/// </summary>
		RegionMap,
		/// <summary>
		/// 地区选择
		/// </summary>
		RegionList,
		/// <summary>
		/// 主切换引导
		/// </summary>
		MapChange,
		/// <summary>
		/// 助阵请求
		/// </summary>
		PartnerReady,
		/// <summary>
		/// 战斗
		/// </summary>
		FightReady,
		/// <summary>
		/// 主菜单闪烁动画
		/// </summary>
		MainMapAnimation,
		/// <summary>
		/// 选项按钮
		/// </summary>
		OptionButtonReady,
		/// <summary>
		/// 功能按钮
		/// </summary>
		FunctionButtonReady,
		/// <summary>
		/// 等待用户点击任意地方
		/// </summary>
		ClickAny,
		/// <summary>
		/// 抽卡界面
		/// </summary>
		ShopReady,
		/// <summary>
		/// 队伍界面
		/// </summary>
		ChapterUIFinish,
		/// <summary>
		/// 副本详情
		/// </summary>
		DungeonDetailReady,
		/// <summary>
		/// Lottey界面
		/// </summary>
		LotteryReady,
		/// <summary>
		/// Lottey界面
		/// </summary>
		LotteryFinished,
		/// <summary>
		/// Lottey界面
		/// </summary>
		LotteryBack,
		/// <summary>
		/// 关闭特定卡牌界面
		/// </summary>
		CloseCardView
	}


}
