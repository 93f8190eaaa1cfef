/*
 * Keeps the card collection rules in one place. When config loads, it builds lookup tables from
 * the card-suite configuration. It answers queries about stars, evolve costs and equip-evolve
 * property bonuses, and checks whether an upgrade, evolve, summon, equip-evolve or forge is
 * affordable. Actions go through the Commit methods, which send a task through the network
 * manager; when the result arrives, the matching Recv handler updates the local bag, items, money
 * and new-flags, saves user data and mostly raises OnCardPackChange. Cards gained by evolve,
 * summon or gallery award pass through AddCardAsNew, which turns a same-suite duplicate into soul
 * stones, and queries made before config loads return null, zero or defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Dravonix
{
    public class CardMan : Bean<CardMan>
    {
		/// <summary>
		/// Raised by BroadCastChangeEvent after card data changes, so listeners can refresh.
		/// </summary>
		[LeakCheck]
        public Action OnCardPackChange;

		GameData data;
		RoleMan role;
		NetworkMan net;
		TeamMan team;
		/// <summary>
		/// Reverse index from every card id listed in a suite to that suite; if two suites list the
		/// same id, the suite read last wins.
		/// </summary>
		Dictionary<int, ConfCardSuite> cardToSuite = new Dictionary<int, ConfCardSuite>();
		/// <summary>
		/// Maps a suite's soul stone item id back to the suite.
		/// </summary>
		Dictionary<int, ConfCardSuite> stoneToSuite = new Dictionary<int, ConfCardSuite>();

		/// <summary>
		/// Per suite id, the equip-evolve property table: five rows per evolve level, first the
		/// level's cumulative row, then one row per equip slot, each row holding 14 values indexed
		/// by EquipPropertyType.
		/// </summary>
		Dictionary<int, List<List<int>>> suiteToEvolveProperty = new Dictionary<
			int, List<List<int>>
		>();

		/// <summary>
		/// Per suite id, one list per evolve level holding the four equip item ids required at that
		/// level, in slot order.
		/// </summary>
		Dictionary<int, List<List<int>>> suiteToEvolveEquipId = new Dictionary<
			int, List<List<int>>
		>();

		/// <summary>
		/// Caches the other managers and subscribes to config loading; the lookup tables stay empty
		/// until that event fires.
		/// </summary>
		public override void OnInit()
		{
			data = Bean<GameData>.Instance;
			role = Bean<RoleMan>.Instance;
			net = Bean<NetworkMan>.Instance;
			team = Bean<TeamMan>.Instance;
			Config.OnConfigLoad += OnConfigLoad;
		}

		public void BroadCastChangeEvent()
		{
            if (OnCardPackChange != null)
                OnCardPackChange();
        }

		/// <summary>
		/// Rebuilds both reverse indexes and both evolve tables for every suite. Entries are stored
		/// by key with fresh lists, so a repeated load replaces old values instead of adding to
		/// them.
		/// </summary>
		void OnConfigLoad()
		{			
			using (new OProfiler("CardMan OnConfigLoad"))
			{
                //加载card数据,创建一个反向索引:cardId=>cardSuite
                foreach (ConfCardSuite suite in Config.cardsuites.Values)
				{
					foreach (int cardid in suite.cards)
					{
						cardToSuite[cardid] = suite; 
					}
					stoneToSuite[suite.soul_stone_item_id] = suite;

                    //creat suite->evolve indexer
                    List<List<int>> PropertyList = new List<List<int>>();
                    List<List<int>> idList = new List<List<int>>();

					// A suite without equip evolves still gets empty lists stored, so later
					// lookups find the key and fall through their range checks to zero.
					if (suite.equip_evolves != null && suite.equip_evolves.Length > 0)
					{
						int evolveLevels = suite.equip_evolves.Length;
						// One cumulative row plus four equip rows per level.
						PropertyList.Capacity = 5 * evolveLevels;
						for (int j = 0; j < evolveLevels; j++)
						{
							List<int> id = new List<int>(4);

							// caculate one suite of evolve level total idx values
							ConfEquipEvolve evolve = Config.Get<ConfEquipEvolve>(
								suite.equip_evolves[j], true
							);

							Global.Assert(evolve != null && evolve.evolve_equip_item_id != null);
							int count = evolve.evolve_equip_item_id.Length;
							// The slot loop below reads exactly four ids, so each level's config
							// must give four.
							Global.Assert(count == 4); 

							// Level 0 has no earlier level to accumulate, so its cumulative row is
							// left with no values; the level-only property lookup returns 0
							// because of that empty row.
							if (j == 0)
							{
								List<int> ret = new List<int>(14);
								PropertyList.Add(ret);
							}
							else
							{
								//evolve diss.
								List<int> ret = new List<int>(14);
								// For level j, each property k collects what was gained before
								// this level: the previous level's four equip bonuses, the
								// previous cumulative row, and the extra bonus defined for level
								// j.
								for (int k = 0; k < 14; k++)
								{
									// The previous level's four equip rows sit just before this
									// level's cumulative row; for j = 2 these are rows 9, 8, 7 and
									// 6.
									int total = PropertyList[j * 5 - 1][k]
									+ PropertyList[j * 5 - 2][k]
									+ PropertyList[j * 5 - 3][k]
									+ PropertyList[j * 5 - 4][k];

									//extra diss from prev evolve to new evolve, 
									//this diss is from special evolve which has advanced property evolve
									if (j > 1)
									{
										// For j = 2 this adds row 5. It is skipped for j = 1
										// because row 0 is empty and indexing it would throw.
										total += PropertyList[(j - 1) * 5][k];
									}

									// The extra bonus is looked up by the level number j alone, so
									// every suite shares it; a missing entry adds nothing.
									ConfEquipEvolveProperty addProperty = Config.Get<ConfEquipEvolveProperty>(j, true);

									if (addProperty != null && addProperty.properties != null)
									{
										foreach (ConfEquipEvolveProperty.Property p in addProperty.properties)
										{
											// Only properties whose type matches the current
											// column k count toward it.
											if (p != null && (int)p.type == k)
											{
												total += p.value;
											}
										}
									}

									ret.Add(total);
								}
								PropertyList.Add(ret);
							}

							//4 item, 5 for slot is for evolve diss clean for each slot
							for (int i = 0; i < 4; i++)
							{
								// The id and its property row are added in the same step, so slot
								// i of the id list lines up with row j*5+i+1 of the property
								// table.
								int equipItemId = evolve.evolve_equip_item_id[i];
								id.Add(equipItemId);

								List<int> ret = new List<int>(14);
								for (int k = 0; k < 14; k++)
								{
									// Each value is the suite's own bonus for that equip item and
									// property type.
									ret.Add(suite.GetEquipAdd((EquipPropertyType)k, equipItemId));
								}
								PropertyList.Add(ret);
							}
							idList.Add(id);
						}
					}
					suiteToEvolveProperty[suite.id] = PropertyList;
					suiteToEvolveEquipId[suite.id] = idList;
				}
			}
		}

		public bool IsFull()
		{
			// False whenever no role exists, without consulting the bag.
			return data.hasRole && data.net.card.IsFull();
		}

		public bool IsTestCard(int id)
		{
			// Test cards occupy the low id range, up to the configured maximum inclusive.
			return id <= Config.cardconst.max_test_card_id;
		}

		public bool IsTestCardSuite(int id)
		{
			// Test suites occupy the high id range, from the configured minimum inclusive.
			return id >= Config.cardconst.min_test_card_suite_id;
		}

		public ConfCardSuite GetCardSuite(int cardid)
		{
			// Returns null for ids that belong to no suite, which is every id before config loads.
			return cardToSuite.ContainsKey(cardid) ? cardToSuite[cardid] : null;
		}

		public ConfCardSuite GetCardSuiteBySoulStoneID(int itemid)
		{
			return stoneToSuite.ContainsKey(itemid) ? stoneToSuite[itemid] : null;
		}

		/// <summary>
		/// Walks the suite's cards in config order and returns the first one present in the bag, or
		/// 0 when none is owned or the suite is null.
		/// </summary>
		public int GetSuiteRelatedNowCardIDInCardBag(ConfCardSuite suite)
		{
			if (suite == null)
				return 0;

			foreach (int id in suite.cards)
			{
				if (data.net.card.HasCard(id))
				{
					return id;
				}
			}
			return 0; //unlikely
		}

		/// <summary>
		/// With cardid 0, meaning the card is not owned, returns the total stones to reach the
		/// suite's base star, summed over stars 1 to base_star; otherwise returns the stone count
		/// for the next star, or 0 when no config exists for star + 1.
		/// </summary>
		public int GetEvolveSoulStoneCount(ConfCardSuite suite, int cardid)
		{
			int needed = 0, x = 0;
			if (cardid == 0)
			{
				//card not exist
				GetCardEvolveToStarNeed(suite.base_star, out needed, out x);
			}
			else
			{
				int star = GetCardStar(cardid);
				ConfCardEvolve conf = Config.Get<ConfCardEvolve>(star + 1, false);
				if (conf != null)
				{
					needed = conf.evolve_soul_stone_item_count;
				}
			}
			return needed;
		}

		/// <summary>
		/// Falls back to 1 star for cards outside any suite.
		/// </summary>
		public int GetCardStar(int cardid)
		{
			ConfCardSuite suite = GetCardSuite(cardid);
			if (suite != null)
				return suite.GetCardStar(cardid);
			else 
				return 1;
		}

		/// <summary>
		/// Star of whichever card of the suite the bag holds, or 0 when the suite is unknown or
		/// none is owned.
		/// </summary>
		public int GetSuiteRelatedCardStar(int suiteId)
		{
			ConfCardSuite suite = Config.Get<ConfCardSuite>(suiteId, false);
			if (suite != null)
			{
				DataCard card = suite.TryFindCardInBag(data.net.card);
				if (card != null)
				{
					return card.Conf.star;
				}
			}
			return 0;
		}

		/// <summary>
		/// 0 means no evolve target, which CanEvolveCard reports as max star.
		/// </summary>
		public int GetEvolveCardID(int cardid)
		{
			ConfCardSuite suite = GetCardSuite(cardid);
			if (suite != null)
				return suite.GetEvolveCardID(cardid);
			return 0;
		}

		/// <summary>
		/// Card level is capped at the player role's current level.
		/// </summary>
		public int GetCardMaxLevel()
		{
			return Bean<GameData>.Instance.net.role.level;
		}

		/// <summary>
		/// Adds up the stone and money costs of every star step from star down to 1; missing steps
		/// add nothing, and star 0 or below gives 0 and 0. For star 3 the totals are the sums of
		/// configs 3, 2 and 1.
		/// </summary>
		public void GetCardEvolveToStarNeed(int star, out int stoneCount, out int moneyCount)
		{
			stoneCount = 0;
			moneyCount = 0;

			for (int i = star; i > 0; --i)
			{
				ConfCardEvolve conf = Config.Get<ConfCardEvolve>(i);

				if (conf != null)
				{
					stoneCount += conf.evolve_soul_stone_item_count;
					moneyCount += conf.evolve_money;
				}
			}
		}

		/// <summary>
		/// Writes the four equip ids required at the given evolve level, or all zeros when the
		/// suite or level is unknown.
		/// </summary>
		public void GetSuiteRelatedEquipIdSetByNowEvolveLevel(int suiteId, int evolveLevel, out int slot1, out int slot2, out int slot3, out int slot4)
		{
			slot1 = slot2 = slot3 = slot4 = 0;

			if (suiteToEvolveEquipId.ContainsKey(suiteId))
			{
				List<List<int>> evolveLevelToEquipsId = suiteToEvolveEquipId[suiteId];

				if (evolveLevel > -1 && evolveLevel < evolveLevelToEquipsId.Count)
				{
					slot1 = evolveLevelToEquipsId[evolveLevel][0];
					slot2 = evolveLevelToEquipsId[evolveLevel][1];
					slot3 = evolveLevelToEquipsId[evolveLevel][2];
					slot4 = evolveLevelToEquipsId[evolveLevel][3];
				}
			}
		}

		public int GetSuiteRelatedPropertyByOnlyEvolveLevel(int suiteId, int evolveLevel, EquipPropertyType proType)
		{
			int diss = 0;

			if (suiteToEvolveProperty.ContainsKey(suiteId))
			{
				List<List<int>> totals = suiteToEvolveProperty[suiteId];

				// Needs all five rows of the level to exist. Index evolveLevel*5 is the cumulative
				// row, which holds no values for level 0, so level 0 gives 0.
				if (evolveLevel > -1 && evolveLevel * 5 + 4 < totals.Count && (int)proType < totals[evolveLevel * 5].Count)//lower bar will always be 0, for loop to evolve level 1 is skiped
				{
					diss = totals[evolveLevel * 5 + 0 ][(int)proType];
				}
			}
			return diss;
		}

		/// <summary>
		/// index selects an equip slot from 1 to 4, matching the rows after the level's cumulative
		/// row; index 0 would be that cumulative row and is refused, and out-of-range input returns
		/// 0.
		/// </summary>
		public int GetSuiteRelatdOneEquipPropertyByEvolveLevelAndIndex(int suiteId, int evolveLevel, int index, EquipPropertyType proType)
		{
			int diss = 0;

			if (suiteToEvolveProperty.ContainsKey(suiteId))
			{
				List<List<int>> totals = suiteToEvolveProperty[suiteId];

				if (evolveLevel > -1 && evolveLevel * 5 + 4 < totals.Count && index > 0 && index < 5)//exclude index is 0
				{
					// For example, level 1 with index 2 reads row 7.
					diss = totals[evolveLevel * 5 + index][(int)proType];
				}
			}
			return diss;
		}

		/// <summary>
		/// Checks run in order: known suite, an evolve target, config for the next star, enough
		/// soul stones, then money unless concernMoney is false; the first failing check decides
		/// the result.
		/// </summary>
		public Result CanEvolveCard(DataCard baseCard, bool concernMoney = true)
		{
			ConfCardSuite suite = GetCardSuite(baseCard.id);
			if (suite == null)
				return Result.CardEvolveConfigNotFound;

			int evolveId = suite.GetEvolveCardID(baseCard.id);
			if (evolveId == 0)
				return Result.CardEvolveMaxStar;

			int baseStar = suite.GetCardStar(baseCard.id);
			ConfCardEvolve evolveConf = Config.Get<ConfCardEvolve>(baseStar+1);
			if (evolveConf == null)
				return Result.CardEvolveEvovleConfigNotFound;

			ItemMan item = Bean<ItemMan>.Instance;
			if (item.CountItem(suite.soul_stone_item_id) < evolveConf.evolve_soul_stone_item_count)
				return Result.CardEvolveItemNotEnough;

			if (concernMoney)
				if (data.net.role.money < evolveConf.evolve_money)
					return Result.CardEvolveNotEnoughMoney;

			return Result.Success;
		}

		/// <summary>
		/// Finds the card by serial and returns the first overload's result, with money checked.
		/// </summary>
		public Result CanEvolveCard(long baseCardSerial, DataItem soulStoneItem)
		{
			DataCard baseCard = data.net.card.FindCard(baseCardSerial);
			Result re = CanEvolveCard(baseCard);
			if (re != Result.Success)
				return re;

			return Result.Success;
		}

		/// <summary>
		/// Existence is checked first, so FindCard runs only once the serial is known to be in the
		/// bag.
		/// </summary>
		public Result CanUpgradeCard(long baseCardSerial)
		{
			if (!data.net.card.HasCard(baseCardSerial))
				return Result.CardSerialNotExist;

			DataCard baseCard = data.net.card.FindCard(baseCardSerial);
			if (baseCard.IsMaxLevel)
				return Result.CardLevelUpHasReachedMaxLevel;

			if (data.net.card.GetUpgradeCost(baseCardSerial) > data.net.role.money)
				return Result.CardLevelUpNotEnoughMoney;

			return Result.Success;
		}

		/// <summary>
		/// Summoning needs the full cost of reaching the card's star from nothing, so it sums every
		/// star step, while evolving pays one step; money is checked before stones.
		/// </summary>
		public Result CanSummonCard(ConfCard card)
		{
			ConfCardSuite suite = GetCardSuite(card.id);
			if (suite == null)
				return Result.CardEvolveConfigNotFound;

			int star = suite.GetCardStar(card.id);
			ConfCardEvolve conf = Config.Get<ConfCardEvolve>(star);
			if (conf == null)
				return Result.CardEvolveEvovleConfigNotFound;

			int stoneCount = 0, moneyCount = 0;
			GetCardEvolveToStarNeed(star, out stoneCount, out moneyCount);
						
			if (data.net.role.money < moneyCount)
				return Result.CardEvolveNotEnoughMoney;

			if (Bean<ItemMan>.Instance.CountItem(suite.soul_stone_item_id) < stoneCount)
				return Result.CardEvolveItemNotEnough;

			return Result.Success;
		}

		/// <summary>
		/// Builds a separate card with the gained level and leftover experience, leaving baseCard
		/// unchanged; the money amount is used as the experience gained.
		/// </summary>
		public DataCard CalculateUpgradePreview(DataCard baseCard, int money)
		{
			if (baseCard == null)
				return null;

			int newLv;
			int newExpInCurrentLv = GetNewExpAfterGain(baseCard, money, out newLv);

			DataCard ret = new DataCard(baseCard.serial, baseCard.Conf.id, newLv, newExpInCurrentLv, 0, 0, 0, 0, 0);
			return ret;
		}
		
		/// <summary>
		/// The preview keeps the card's level but starts the new card with serial 0 and zero
		/// experience; it returns null when there is no evolve target.
		/// </summary>
		public DataCard CalculateEvolvePreview(DataCard card)
		{
			Global.Assert(card.CanEvolve);
			int evolveId = GetEvolveCardID(card.id);
			if (evolveId != 0)
				return new DataCard(0, evolveId, card.lv, 0, 0, 0, 0, 0, 0);
			else
				return null;
		}

		/// <summary>
		/// Unlike the preview, this changes baseCard in place and returns it; negative experience
		/// leaves it untouched.
		/// </summary>
		public DataCard UpgradeCard(DataCard baseCard, int card_exp)
		{
			if (baseCard == null)
				return null;

			if (card_exp < 0)
				return baseCard;

			int newLv;
			int newExpInCurrentLv = GetNewExpAfterGain(baseCard, card_exp, out newLv);

			baseCard.lv = newLv;
			baseCard.exp_in_current_lv = newExpInCurrentLv;
			return baseCard;
		}

        /// <summary>
        /// A card counts as new if it is flagged new, if it can take equipment once the equip
        /// module is open, or if it can evolve with the stones in hand, money ignored; test cards
        /// never count.
        /// </summary>
        public int TotalCountOfNew()
        {
            return data.net.card.cards.Values.Count(c => {
				if (IsTestCard(c.id))
					return false;

				bool conditionOfNew = c.IsNew
					|| (Bean<DungeonMan>.Instance.IsModuleOpened(ModuleName.MODULE_NAME_EQUIP) && c.IsEquipable)
					|| (c.CanEvolve
						&& CanEvolveCard(c, false) == Result.Success);
                    
                return conditionOfNew;
            });
        }

		/// <summary>
		/// Counts suites whose base card is not a test card, of which no card is owned yet, whose
		/// base card config exists, and for which the player holds at least the stones needed to
		/// reach the base star. Money plays no part in this count.
		/// </summary>
		public int TotalCountOfSummonable()
		{
			int cnt = 0;
			DataCardSystem cards = data.net.card;
			DataItemSystem items = data.net.items;

			foreach (ConfCardSuite suite in Config.cardsuites.Values)
			{
				int baseCardId = suite.GetBaseCardID();
				if (IsTestCard(baseCardId))
					continue;

				DataCard unlockedCard = suite.TryFindCardInBag(cards);
				if (unlockedCard != null)
					continue;

				ConfCard baseCard = Config.Get<ConfCard>(baseCardId);
				if (baseCard == null)
					continue;

				int stoneNeed = 0, evolveNeed = 0;
				GetCardEvolveToStarNeed(suite.base_star, out stoneNeed, out evolveNeed);

				DataItem stone = items.GetItem(suite.soul_stone_item_id);
				if (stone != null
					&& stone.count >= stoneNeed)
				{
					cnt++;
				}
			}

			return cnt;
		}

		/// <summary>
		/// card_evolve is the card's current equip-evolve level and indexes the suite's
		/// equip_evolves; once it reaches the array length there is nothing left to evolve.
		/// </summary>
		public Result CanEvovleCardEquips(DataCard card)
		{
			Global.Assert(card != null);
			ConfCardSuite suite = GetCardSuite(card.id);

			if (card.card_evolve >= suite.equip_evolves.Length)
			{
				return Result.CardEquipEvolveMax;
			}
			
			//四个装备都需求被佩带上去才可以强化
			if (card.card_equipe_slot1 == 0 || card.card_equipe_slot2 == 0 
				|| card.card_equipe_slot3 == 0 || card.card_equipe_slot4 == 0)
			{
				return Result.CardEquipEvolveMaterialLost;
			}

			ConfEquipEvolve evolve = Config.Get<ConfEquipEvolve>(suite.equip_evolves[card.card_evolve]);

			// When no config is found, the money check is skipped and the result is Success.
			if (evolve != null)
			{
				if (data.net.role.money < evolve.evolve_money)
					return Result.CardEquipEvolveNotEnoughMoney;
			}

			return Result.Success;
		}

		/// <summary>
		/// Dispatches on the item type to the equip or equip-material check; any other type is
		/// refused.
		/// </summary>
		public Result CanEquipForgeable(int itemId)
		{
			ConfItem conf = Config.Get<ConfItem>(itemId);

			if (conf == null)
			{
				return Result.ConfigNotExist;
			}

			if (conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
			{
				return CanEquipForgeable(conf as ConfEquipItem);
			}
			else if(conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
			{
				return CanEquipMaterialForgeable(conf as ConfEquipMaterialItem);
			}
			
			return Result.ItemIsNotEquipOrEquipMaterial;
		}

		/// <summary>
		/// Requires a forge recipe, then each material in recipe order, then money; the first
		/// shortfall decides the result.
		/// </summary>
		public Result CanEquipForgeable(ConfEquipItem conf)
		{
			Global.Assert(conf != null);

			if (conf.forge_materials_needed == null 
				|| conf.forge_materials_needed.Length == 0)
			{
				return Result.EquipCannotFromForge;
			}
			ItemMan item = Bean<ItemMan>.Instance;

			foreach(var material in conf.forge_materials_needed)
			{
				int count = item.CountItem(material.material_id);
				if (count < material.count)
				{
					return Result.EquipForgeMaterialLost;
				}
			}

			if (data.net.role.money < conf.forge_need_money)
			{
				return Result.EquipForgeMoneyNotEnough;
			}

			return Result.Success;
		}

		/// <summary>
		/// Runs the same checks as the equip overload, for equip material items.
		/// </summary>
		public Result CanEquipMaterialForgeable(ConfEquipMaterialItem conf)
		{
			Global.Assert(conf != null);

			if (conf.forge_materials_needed == null
				|| conf.forge_materials_needed.Length == 0)
			{
				return Result.EquipCannotFromForge;
			}

			ItemMan item = Bean<ItemMan>.Instance;

			foreach (var material in conf.forge_materials_needed)
			{
				int count = item.CountItem(material.material_id);
				if (count < material.count)
				{
					return Result.EquipForgeMaterialLost;
				}
			}

			if (data.net.role.money < conf.forge_need_money)
			{
				return Result.EquipForgeMoneyNotEnough;
			}

			return Result.Success;
		}

		//For view controller
		public Result GetEvolveNeedAndCheckSatisfied(
			DataCard evolveFromCard,
			out DataItem soulStoneItem,
			out int costMoney
		)
		{
			// Both outputs start empty, so callers get a zero cost when the suite is unknown, the
			// card is at its star cap, or no config exists for the next star.
			soulStoneItem = new DataItem(0, 0);
			costMoney = 0;
			
			ConfCardSuite suite = GetCardSuite(evolveFromCard.id);
			if (suite != null)
			{
				int star = suite.GetCardStar(evolveFromCard.id);
				if (star < evolveFromCard.Conf.StarMax)
				{
					ConfCardEvolve evolveRequirement = Config.Get<ConfCardEvolve>(star + 1, false);
					if (evolveRequirement != null)
					{
						soulStoneItem = new DataItem(suite.soul_stone_item_id, evolveRequirement.evolve_soul_stone_item_count);
						costMoney = evolveRequirement.evolve_money;
					}
				}
			}
			// The result comes from CanEvolveCard, which looks the card up again by serial in the
			// bag.
			return CanEvolveCard(evolveFromCard.serial, soulStoneItem);
		}
				
		public DataCard MakeFakeCardForDisplay(ConfCard conf, int level = 1)
		{
			if (conf == null)
				return null;

			return new DataCard(0, conf.id, level, 0, 0, 0, 0, 0, 0);
		}

		/// <summary>
		/// Returns 1 for any nonzero skill id and 0 otherwise; the card list is not read.
		/// </summary>
		public int FindMaxCardSkillLevel(List<DataCard> cards, int card_skill_id)
		{
			if (card_skill_id == 0)
				return 0;
			else
				return 1;
		}

		/// <summary>
		/// Adds the card to the bag, records it in the gallery, refreshes the gallery award count
		/// and flags the card as new. The assertions require a role, a non-null card and a serial
		/// the bag accepts.
		/// </summary>
		void AddCardOnly(DataCard card)
		{
			Global.Assert(data.HasRole);
			Global.Assert(card != null);
			Global.Assert(data.net.card.CanAddCard(card.serial));
			
			data.net.card.AddCard(card);
			data.net.cardgallery.OnGetCard(card.Conf.id, true);
			data.net.cardgallery.RefreshNumOfAwardsNew();
			data.local.newState.SetCardNew(card.serial);
		}

		/// <summary>
		/// Records the card in the transfer list only; the bag is not touched.
		/// </summary>
		void AddTransferCardOnly(DataCard card)
		{
			Global.Assert(data.HasRole);
			Global.Assert(card != null);
			data.net.card.AddTransferCard(card);
		}

		/// <summary>
		/// When the bag already holds a card of the same suite, only the higher-star card is kept
		/// and the other becomes soul stones, priced by the lower star. Holding a 2-star and adding
		/// a 4-star removes the 2-star, adds the 4-star and grants the stones of config 2. Adding a
		/// 1-star to a held 3-star keeps the 3-star and grants config 1's stones. Equal stars
		/// discard the incoming card.
		/// </summary>
		public CardAddResult AddCardAsNew(DataCard card)
		{
			Global.Assert(card != null);
            var ret = new CardAddResult();
            ret.type = CardAddResult.AddTye.Add_DIRECTLY;
            ret.count = 0;

			ConfCardSuite suite = GetCardSuite(card.id);

			if (suite != null)
			{
				DataCard unlockedCard = suite.TryFindCardInBag(data.net.card);

				if (unlockedCard != null)
				{
					int oldStar = suite.GetCardStar(unlockedCard.id);
					int addingCardStar = suite.GetCardStar(card.id);
                    ret.type
                        = oldStar < addingCardStar ? CardAddResult.AddTye.ADD_WITH_LOWER_CARD_THROWED
                        : CardAddResult.AddTye.THROWED_BY_HIGHER_CARD;
					
					if (oldStar < addingCardStar)//替换更新
					{
						// The held card leaves the bag before the new one enters; the stone grant
						// below then uses the old, lower star.
						RemoveCardFromData(unlockedCard.serial);
						AddCardOnly(card);
						//old star must replaced with new star
						addingCardStar = oldStar;
					}

					//每一种转化都要发色素。
					ConfCardEvolve soulExchange = Config.Get<ConfCardEvolve>(addingCardStar);

					if (soulExchange != null)
					{
						Bean<ItemMan>.Instance.AddCardEquivalentStoneItemAsNew(suite.soul_stone_item_id, soulExchange.sell_soul_stone_item_count);

						ret.count = soulExchange.sell_soul_stone_item_count;
					}
				}
				else
				{
					AddCardOnly(card);
				}
			}
			else
			{
				AddCardOnly(card);
			}

            // Every path, a discarded card included, stores the result on the card and adds it to
            // the transfer list.
            card.CardAddResult = ret;
			AddTransferCardOnly(card);
            return ret;
		}

		/// <summary>
		/// Marks as seen the gallery card of each monster in every battle of the dungeon, skipping
		/// monsters with no config or no gallery card.
		/// </summary>
		public void SetMonsterCardAsSeen(DataDungeon dungeon)
		{
			foreach (DataDungeon.BattleAndDrop dd in dungeon.battleAndDrops)
			{
				foreach (int monsterId in dd.monsters)
				{
					ConfMonster monster = Config.Get<ConfMonster>(monsterId);
					if (monster != null
						&& monster.gallery_card_id != 0)
					{
						var card = Config.Get<ConfCard>(monster.gallery_card_id);
						if (card != null)
						{
							data.net.cardgallery.OnSeenCard(card.id);
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves and notifies only when the flag was actually set, so repeated calls do nothing
		/// more.
		/// </summary>
		public void ClearCardNewAndSaveIfNeed(long serial)
		{
			if (data.local.newState.IsCardNew(serial))
			{
				data.local.newState.ClearCardNew(serial);
				Bean<UserMan>.Instance.WriteData();
				BroadCastChangeEvent();
			}
		}

		/// <summary>
		/// Sends the upgrade task. When its result comes back, RecvUpgradeCard updates local data
		/// before onFinish runs, so the callback sees the new state. The other Commit methods below
		/// follow the same pattern.
		/// </summary>
		public WaitResult<CommitResult> CommitUpgradeCard(
			long baseCardSerial,
			int money,
			int count = 1,
			Action<TaskCardUpgrade.Result> onFinish = null
		)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskCardUpgrade(baseCardSerial, money, count),
				delegate(TaskCardUpgrade.Result r)
				{
					RecvUpgradeCard(r);
					if (onFinish != null)
						onFinish(r);
				}
			);
		}

		public WaitResult<CommitResult> CommitEvolveCard(
			long baseCardSerial,
			DataItem item,//分离到现在已经无意义
			Action<TaskCardEvolve.Result> onFinish = null
		)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskCardEvolve(baseCardSerial, item),
				delegate(TaskCardEvolve.Result r)
				{
					RecvEvolveCard(r);
					if (onFinish != null)
						onFinish(r);
				}
			);
		}

		public WaitResult<CommitResult> CommitGalleryAward(
			int groupId,
			Action<TaskGalleryAward.Result> onFinish = null
		)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskGalleryAward(groupId),
				delegate(TaskGalleryAward.Result r)
				{
					RecvGalleryAward(r);
					if (onFinish != null)
						onFinish(r);
				}
			);
		}

		public WaitResult<CommitResult> CommitSummonCard(int cardid, Action<TaskCardSummon.Result> onFinish = null)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskCardSummon(cardid),
				delegate(TaskCardSummon.Result r)
				{
					RecvSummonCard(r);
					if (onFinish != null)
						onFinish(r);
				}
			);
		}

		public WaitResult<CommitResult> CommitCardEquipEquip(long serial, int itemId, int index, Action<TaskCardEquipEquip.Result> onFinish = null)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskCardEquipEquip(serial, index, itemId),
				delegate (TaskCardEquipEquip.Result r)
				{
					RecvCardEquipEquip(r);
					if (onFinish != null)
						onFinish(r);
				});
		}

		public WaitResult<CommitResult> CommitCardEquipEvolve(long serial, Action<TaskCardEquipEvolve.Result> onFinish = null)
		{
			return net.CommitWithLocalChangeAndSync(
				new TaskCardEquipEvolve(serial),
				delegate (TaskCardEquipEvolve.Result r) 
				{
					RecvCardEquipEvolve(r);
					if (onFinish != null)
						onFinish(r);
				});
		}

		//------------------below Receive commit result and handle data change-------------------
		void RecvUpgradeCard(TaskCardUpgrade.Result result)
		{
			// Replaces the card with the returned upgraded copy, charges the money, advances the
			// upgrade task counter, then saves and notifies.
			Global.Assert(result.upgraded != null);
			Global.Assert(result.upgraded.CheckValidCard());
			Global.Assert(data.net.card.HasCard(result.upgraded.serial));
			data.net.card.UpdateCard(result.upgraded);
			role.AddMoney(-result.moneyCost);

			Bean<TaskMan>.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_CARD_UPGRADE_NUM, 0, result.taskRelatedCount);

			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		/// <summary>
		/// Removes the base card and the spent stones before adding the evolved card, so
		/// AddCardAsNew no longer sees the base card in the bag when it looks for a card of the
		/// same suite. The team slot is then moved to the evolved card's serial.
		/// </summary>
		void RecvEvolveCard(TaskCardEvolve.Result result)
		{
			Global.Assert(result != null && result.soulStoneItem != null);
			Global.Assert(result.evolved != null);
			Global.Assert(result.evolved.CheckValidCard());
			RemoveCardFromData(result.baseCardSerial);
			RemoveItemFromData(result.soulStoneItem);
			AddCardAsNew(result.evolved);
			role.AddMoney(-result.moneyCost);

			team.ReplaceMember(result.baseCardSerial, result.evolved.serial);
			
			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		/// <summary>
		/// Removes the spent items, adds the summoned card through AddCardAsNew, which may turn it
		/// into stones, then charges the money.
		/// </summary>
		void RecvSummonCard(TaskCardSummon.Result result)
		{
			Global.Assert(result != null && result.card != null);
			data.net.items.RemoveItems(result.itemId, result.itemCount);
			AddCardAsNew(result.card);
			role.AddMoney(-result.costMoney);

			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

        /// <summary>
        /// Applies a gallery group award: marks the group, then adds currencies, cards through
        /// AddCardAsNew, and items before saving.
        /// </summary>
        void RecvGalleryAward(TaskGalleryAward.Result re)
        {
            Global.Assert(data.HasRole, "GameData.HasRole");
            data.net.cardgallery.OnGalleryAward(re.group);
            data.net.cardgallery.RefreshNumOfAwardsNew();

            Bean<RoleMan>.Instance.AddCash(re.cash);
            Bean<RoleMan>.Instance.AddMoney(re.money);
            Bean<RoleMan>.Instance.AddFriendPoint(re.friendpoint);
            foreach (DataCard c in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(c);
            }
            foreach (DataItem i in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(i.id, i.count);
            }

            Bean<UserMan>.Instance.WriteData();
        }

		void RecvCardEquipEquip(TaskCardEquipEquip.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			Global.Assert(result != null && result.equiped != null);

			// Equipping consumes one item from the inventory.
			data.net.items.RemoveItems(result.itemId, 1);
			//装备削减，装备new数量也削减
			data.local.newState.LimitNewCountTo(result.itemId, data.net.items.Count(result.itemId));

			data.net.card.UpdateCard(result.equiped);

			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		/// <summary>
		/// Replaces the card with its evolved copy and charges the cost.
		/// </summary>
		void RecvCardEquipEvolve(TaskCardEquipEvolve.Result result)
		{
			Global.Assert(data.HasRole, "GameData.HasRole");

			Global.Assert(result != null && result.evolved != null);
			data.net.card.UpdateCard(result.evolved);
            role.AddMoney(-result.costMoney);

			Bean<UserMan>.Instance.WriteData();
		}

		/// <summary>
		/// Also clears the new flag, so a removed serial keeps no flag behind.
		/// </summary>
		void RemoveCardFromData(long serial)
		{
			data.net.card.RemoveCard(serial);
			data.local.newState.ClearCardNew(serial);
		}

		void RemoveItemFromData(DataItem item)
		{
			data.net.items.RemoveItems(item.id, item.count);
		}

		/// <summary>
		/// exp[n] is the experience needed to leave level n. Leveling stops at the role level or at
		/// the end of the table, and leftover experience stays in the current level. Example: level
		/// 1 with 30 exp gains 100, with exp[1] = 80 and exp[2] = 200; 130 minus 80 leaves 50 at
		/// level 2, which is below 200, so the result is level 2 with 50.
		/// </summary>
		int GetNewExpAfterGain(DataCard card, int expGain, out int newLv)
		{
			newLv = card.lv;
			int before = card.exp_in_current_lv + expGain;
			int[] exp = Config.Get<ConfExpType>(card.Conf.exp_type_id).level_exp_values;
			// Without a table the level is kept and all experience is added.
			if (exp == null)
				return before;

			for ( ; newLv < GetCardMaxLevel() 
					&& newLv < exp.Length && before >= exp[newLv]; 
				++newLv )
			{
				before -= exp[newLv];
			}
			return before;
		}
	}
}
