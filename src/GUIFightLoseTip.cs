/*
 * Builds the hint shown after a lost fight, made of two lists of text-and-icon pairs: improvement
 * tips drawn from the team, the item manager and daily tasks, and recommended cards drawn from the
 * dungeon's suggested card suites. Show builds both lists, picks layout states on the roots from
 * their counts and fills the icon slots. The team checks only look at member slots 0 to 4.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.Unity;

public class GUIFightLoseTip : MonoBehaviour
{
	public GameObject background;
	public GameObject tipRoot;
	public GameObject recommandRoot;
	public GUICardItemNormal[] tipIcons;
	public GUICardItemNormal[] recommandCards;
	public UILabel[] recommandLabels;

	public void Show(ConfDungeon confDungeon, DataFightTeam team) {
		MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(confDungeon.id);
		// In activity regions with index 1 or 3 the method returns before activating the object,
		// so nothing is shown for those dungeons.
		if (region.IsActivity) {
			if (region.regionIndex == 1 || region.regionIndex == 3) {
				return;
			}
		}

		gameObject.SetActiveEx(true);
		var tips = GenerateTips(team);
		// GenerateTips always returns at least one entry, so the state is 0 to 3; for example, two
		// tips give state 1.
		tipRoot.SetStatus(Math.Min(3, tips.Count - 1), false);
		for (var i = 0; i < tips.Count && i < tipIcons.Length; ++i) {
			tipIcons[i].SetIcon(tips[i].Value.ToDisplayIconEx());
		}

		// ToList runs the lazy generator once, so Count and indexing don't repeat the config and
		// card lookups.
		var recommands = GenerateRecommands(confDungeon, team).ToList();
		recommandRoot.SetActiveEx(recommands.Count != 0);
		if (recommands.Count > 0) {
			recommandRoot.SetStatus(Math.Min(4, recommands.Count - 1), false);
			for (var i = 0; i < recommands.Count && i < recommandCards.Length; ++i) {
				recommandCards[i].SetIcon(recommands[i].Value.ToDisplayIconEx());
				recommandLabels[i].SetTextEx(recommands[i].Key);
			}
		}

		background.SetStatus(recommands.Count > 0 ? 1 : 0, false);
	}

	public void Hide() {
		gameObject.SetActiveEx(false);
	}

	private KeyValuePair<string, string> MakeTip(string text, string icon) {
		return new KeyValuePair<string, string>(Locale.L(text), icon);
	}

	private List<KeyValuePair<string, string>> GenerateTips(DataFightTeam team) {
		var tips = new List<KeyValuePair<string, string>>();
		if (CanUpgradeTeamCard(team)) {
			tips.Add(MakeTip("fight.losetip.cardupgrade", Config.systemicons[SystemIconType.ICON_LOSE_TIP_UPGRADE]));
		}
		if (CanEvolveTeamCard(team)) {
			tips.Add(MakeTip("fight.losetip.cardevolve", Config.systemicons[SystemIconType.ICON_LOSE_TIP_EVOLVE]));
		}
		if (CanImproveEquipment(team)) {
			tips.Add(MakeTip("fight.losetip.equipment", Config.systemicons[SystemIconType.ICON_LOSE_TIP_EQUIPMENT]));
		}
		if (CanFinishDailyTask()) {
			tips.Add(MakeTip("fight.losetip.dailytask", Config.systemicons[SystemIconType.ICON_LOSE_TIP_DAILYTASK]));
		}
		// The team fallback tip is added only when none of the four checks matched, which keeps
		// the list non-empty for Show.
		if (tips.Count == 0) {
			tips.Add(MakeTip("fight.losetip.team", Config.systemicons[SystemIconType.ICON_LOSE_TIP_TEAM]));
		}
		return tips;
	}

	private bool CanUpgradeTeamCard(DataFightTeam team) {
		// Only slots 0 to 4 are examined and index 5 is skipped; any non-null member not at max
		// level yields true.
		for (var i = 0; i < 6; ++i) {
			if (i == 5) {
				continue;
			}
			if (team.members[i] != null && !team.members[i].IsMaxLevel) {
				return true;
			}
		}
		return false;
	}

	private bool CanEvolveTeamCard(DataFightTeam team) {
		for (var i = 0; i < 6; ++i) {
			if (i == 5) {
				continue;
			}
			// A member counts here when its config star value is exactly 1.
			if (team.members[i] != null && team.members[i].Conf.star == 1) {
				return true;
			}
		}
		return false;
	}

	private bool CanImproveEquipment(DataFightTeam team) {
		for (var i = 0; i < 6; ++i) {
			if (i == 5) {
				continue;
			}
			if (team.members[i] != null) {
				// Either a positive equipable slot count or an evolvable equipment on any checked
				// member is enough.
				if (Bean<ItemMan>.Instance.GetEquipableSlot(team.members[i]) > 0) {
					return true;
				}
				if (team.members[i].CanCardEquipEvolve) {
					return true;
				}
			}
		}
		return false;
	}

	private bool CanFinishDailyTask() {
		foreach (var x in Bean<GameData>.Instance.net.task.TaskList) {
			if (x.taskType == TaskType.TASK_TYPE_DAILY && x.awardType == DataTaskItem.TaskAwardType.AwardInvaild) {
				return true;
			}
		}
		return false;
	}

	private IEnumerable<KeyValuePair<string, string>> GenerateRecommands(ConfDungeon confDungeon, DataFightTeam team) {
		// Each suite yields at most one card, and suite ids with no config are skipped.
		foreach (var x in confDungeon.recommend_card_suites) {
			var confSuite = Config.Get<ConfCardSuite>(x);
			if (confSuite == null) {
				continue;
			}

			var foundInTeam = 0;
			var foundInBag = 0;
			// Both trackers keep the last matching id in suite order, with 0 meaning no match.
			foreach (var cardid in confSuite.cards) {
				if (HasRecommendedCardInTeam(cardid, team)) {
					foundInTeam = cardid;
				}
				if (Bean<GameData>.Instance.net.card.HasCard(cardid)) {
					foundInBag = cardid;
				}
			}

			ConfCard confCard = null;
			// If any suite card is in the team, the suite yields nothing; otherwise an owned card
			// is preferred, else the base card. Example: with cards 101 and 102, where only 102 is
			// owned and not in the team, the suite yields 102.
			if (foundInTeam == 0 && foundInBag > 0) {
				confCard = Config.Get<ConfCard>(foundInBag);
			} else if (foundInTeam == 0 && foundInBag == 0) {
				confCard = Config.Get<ConfCard>(confSuite.GetBaseCardID());
			}
			if (confCard != null) {
				yield return new KeyValuePair<string, string>(confCard.Name, confCard.icon);
			}
		}
	}

	private bool HasRecommendedCardInTeam(int cardid, DataFightTeam team) {
		for (var i = 0; i < 6; ++i) {
			if (i == 5) {
				continue;
			}
			if (team.members[i] != null && team.members[i].id == cardid) {
				return true;
			}
		}
		return false;
	}
}
