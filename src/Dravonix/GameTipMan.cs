/*
 * Picks a random localized loading or fight-result tip. When a role exists, config tips are drawn
 * only from those whose prerequisite dungeon has been cleared in DungeonMan; before a role exists,
 * a numbered boot tip key is localized instead.
 */
using System.Linq;

namespace Dravonix
{
	public class GameTipMan : Bean<GameTipMan>
	{
		GameData data;

		DungeonMan dungeonMan;
		public override void OnInit()
		{
			data = Bean<GameData>.Instance;
			dungeonMan = Bean<DungeonMan>.Instance;
		}

		public string GetRandomSceneTip()
		{
			if (data.hasRole)
			{
				return GetRandomAccesibleTip(Config.loadtips);
			}
			else 
			{
				return GetRandomBootTip();
			}
		}

		public string GetWinFightTip()
		{
			return GetRandomAccesibleTip(Config.fightwintips);
		}

		public string GetLoseFightTip()
		{
			return GetRandomAccesibleTip(Config.fightlosetips);
		}

		private string GetRandomAccesibleTip(ConfRoleTip[] loadtips)
		{
			// Filters the tips to the accessible ones before choosing, and returns null when
			// RandomSelect yields nothing.
			ConfRoleTip tip = Rand.RandomSelect<ConfRoleTip>(loadtips.Where(IsAccessible).ToArray());
			return tip == null ? null : Locale.L(tip.locale);
		}

		private bool IsAccessible(ConfRoleTip tip)
		{
			// A pre_dungeonid of 0 means the tip has no prerequisite.
			return tip.pre_dungeonid == 0 || dungeonMan.IsCleared(tip.pre_dungeonid);
		}

		private string GetRandomBootTip()
		{
			// The random factor times tip_count is truncated to an int, e.g. 0.62 * 5 = 3.1 gives
			// key index 3.
			return Locale.L(string.Format("boot.load.tip.{0}", (int)(Rand.Random() * AppConfig.bootui.tip_count)));				
		}
	}
}
