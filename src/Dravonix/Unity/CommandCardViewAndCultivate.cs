/*
 * Holds the state of a card view and upgrade screen and, when simulation is turned on, batches
 * level-ups on the client so they can be sent in one server commit. TryCommitLevelUp adds to the
 * pending cost and count and returns a preview card one level higher. Update, called repeatedly,
 * starts a commit coroutine when no commit is running, some cost is pending and more than five
 * seconds have passed since the last level-up or commit. After the server answers, the card
 * becomes the upgraded result or falls back to the last card the server confirmed; in both cases
 * the pending totals are cleared and listeners are notified.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class CommandCardViewAndCultivate : IUIElemCmd //if add more functions like FS, you can rename this class
	{
		public Action OnCardViewNeedRefresh;
		public DataCard card;  //current view
		public DataCard upgradedLastServerSrcCard; //use in exception. If commiting,what card is upgradedLastCard based
		public DataCard upgradedLastCard; //curView card which is upgraded
		public DataCard backCard;
		public bool needShowUpgradeProcess;
		public List<long> cardSerialList;
		public string title;
		
		private GameData data;

		/// <summary>
		/// Time of the last simulated level-up or commit; Update measures its five-second delay
		/// from this value.
		/// </summary>
		private DateTime lastCommitLevelUpTime;

		private Co.Breaker commitBreaker;

		public CommandCardViewAndCultivate(DataCard card, List<long> cardSerialList,string title =null)
		{
			this.card = card;
			// All four card references start at the given card, so a failed first commit falls
			// back to the card the screen opened with.
			upgradedLastCard = card;
			upgradedLastServerSrcCard = card;
			backCard = card;
			this.cardSerialList = cardSerialList;
			this.title = title;
			data = Bean<GameData>.Instance;
		}

		public int LevelUpCost { get; set; }
		public int EvolveCost { get; set; }
		public int EquipEvolveCost { get; set; } //if the card already did something before(like add to FS), The equip equip cost need cut orig data
		public DataItem EvolveRelatedSoulStone { get; set; }
		public long NextCardSerial { get; set; }
		public long BeforeCardSerial { get; set; }
		
		public bool ClientSimulateLevelUp { get; set; }
		
		public int LevelUpHasCost { get; set; }
		public int LevelUpCount { get; set; }
		public bool CommittingLevelUp { get; set; }

		public void SetLevelUpMode(bool clientSimulate)
		{
			this.ClientSimulateLevelUp = clientSimulate;
			// Switching mode drops any pending cost and count without committing them.
			ResetSimulateData();
		}

		public void ResetSimulateData()
		{
			this.LevelUpHasCost = 0;
			this.LevelUpCount = 0;
			this.lastCommitLevelUpTime = default(DateTime);
		}

		public void Update()
		{
			// Each new level-up moves the timestamp forward, so rapid taps keep pushing the commit
			// back. For example, a level-up at 0 s and nothing after it lets Update start the
			// commit at about 5.1 s.
			if (!CommittingLevelUp && LevelUpHasCost > 0)
			{
				if ((Bean<TimeMan>.Instance.CurTimeDate() - lastCommitLevelUpTime).TotalSeconds > 5)
				{
					// The timestamp is updated before the coroutine starts, so later Update calls
					// wait another five seconds before starting a commit.
					lastCommitLevelUpTime = Bean<TimeMan>.Instance.CurTimeDate();
					Co.Start(DoCommitLevelUpIfNeed());
				}
			}
		}

		public void BroadCastChangeEvent()
		{
			if (OnCardViewNeedRefresh != null)
			{
				OnCardViewNeedRefresh();
			}
		}

		//only can use when ClientSimulateLevelUp is turned on;
		public DataCard TryCommitLevelUp(int moneyCost)
		{
			// Callers get null while a commit is running and whenever simulation is off.
			if (CommittingLevelUp)
				return null;

			if (ClientSimulateLevelUp)
			{
				LevelUpHasCost += moneyCost;
				LevelUpCount++;
				lastCommitLevelUpTime = Bean<TimeMan>.Instance.CurTimeDate();
				// The preview keeps the serial, id, evolve value and four equip slots, raises the
				// level by one and passes 0 for the fourth value; the card field itself is not
				// changed here.
				return new DataCard(card.serial, card.id, card.lv + 1, 0,
						card.card_evolve, card.card_equipe_slot1, card.card_equipe_slot2, card.card_equipe_slot3, card.card_equipe_slot4);
			}
			else
			{
				return null;
			}
		}

		public IEnumerator DoCommitLevelUpIfNeed()
		{
			if (ClientSimulateLevelUp && LevelUpHasCost > 0)
			{
				CommittingLevelUp = true;
				TaskCardUpgrade.Result result = null;
				// Sends the serial of the card held at commit time, together with the total cost
				// and count gathered since the last reset.
				var waitResult = Bean<CardMan>.Instance.CommitUpgradeCard(card.serial, LevelUpHasCost, LevelUpCount, r => result = r);
				yield return waitResult.Wait();
				// A rejected request and an accepted one with no result are both handled as
				// failure.
				if (!waitResult.Result.IsAccpeted || result == null)
				{
					card = upgradedLastServerSrcCard;
					backCard = card;

					// Pending level-ups are dropped with the revert so later level-ups and commits can run.
					ResetSimulateData();
					BroadCastChangeEvent();
					CommittingLevelUp = false;
					yield break;
				}
				// backCard keeps the card as it was before the server result replaced it.
				backCard = card;
				card = result.upgraded;
				// Becomes the point a later failed commit falls back to.
				upgradedLastServerSrcCard = result.upgraded;


				// Cleared once the server answered; a failed commit clears it together with the
				// card revert.
				ResetSimulateData();
				BroadCastChangeEvent();
				// Restarts the five-second wait measured in Update.
				lastCommitLevelUpTime = Bean<TimeMan>.Instance.CurTimeDate();
				CommittingLevelUp = false;
			}
		}

		public int GetRoleMoney()
		{
			// Pending simulated cost is subtracted: with 1000 money and 300 pending this returns
			// 700.
			return data.net.role.money - (ClientSimulateLevelUp ? LevelUpHasCost : 0);
		}

		public int GetUpgradeCost()
		{
			if (ClientSimulateLevelUp)
			{
				// In simulation the cost is the experience left to finish the current level, taken
				// from the exp table at the current level and never below 0. For example, a table
				// value of 200 with 50 exp already earned gives 150; at the role's maximum level
				// it gives 0.
				if (card.lv >= data.net.role.LevelMax)
					return 0;
				int requireExp = -card.exp_in_current_lv;
				var levels = Config.Get<ConfExpType>(card.Conf.exp_type_id).level_exp_values;
				requireExp += levels[card.lv];
				if (requireExp < 0)
					requireExp = 0;
				return requireExp;
			}
			else
			{
				return data.net.card.GetUpgradeCost(card.serial);
			}
		}
		
		/// <summary>
		/// In simulation this checks that the base serial exists, the card is not at max level, and
		/// LevelUpCost fits within the money left after pending costs. Otherwise it asks CardMan
		/// about the card's own serial, and baseCardSerial is not used.
		/// </summary>
		public Result CanUpgradeCard(long baseCardSerial)
		{
			if(ClientSimulateLevelUp)
			{
				if (!data.net.card.HasCard(baseCardSerial))
				{
					return Result.CardSerialNotExist;
				}
				if(card.IsMaxLevel)
				{
					return Result.CardLevelUpHasReachedMaxLevel;
				}
				if (LevelUpCost > GetRoleMoney())
				{
					return Result.CardLevelUpNotEnoughMoney;
				}
				return Result.Success;
			}
			return Bean<CardMan>.Instance.CanUpgradeCard(card.serial);
		}

		//--------------- Front IUIElem
		public void PushToStack()
		{
		}

		public void PopFromStack()
		{
		}

		/// <summary>
		/// Hides the top and bottom bars while the view is active; OnInactive shows them again.
		/// </summary>
		public void OnActive()
		{
			Bean<SceneMainMenu>.Instance.HideTopAndBottom();
		}

		public void OnInactive()
		{
			Bean<SceneMainMenu>.Instance.ShowTopAndBottom();
		}

		/// <summary>
		/// Always allows the view to be popped.
		/// </summary>
		public bool SaveBeforePopFromStack()
		{
			return true;
		}
	}
}
