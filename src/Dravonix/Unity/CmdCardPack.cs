/*
 * Lists every non-test card suite as one grid cell. That cell is the owned card when the bag holds
 * one; otherwise it is a soul-stone entry comparing the stones held with the evolve cost.
 * GetDataUnordered builds these CardPackDisplayIcon entries, records owned card serials in
 * cardSerialList, sets the separator and pads with invisible cells. CardPackComparer then ranks
 * them under the selected CardOrder. Tapping an owned card opens its view with cardSerialList for
 * stepping through cards; tapping an affordable stone entry runs a coroutine that confirms, checks
 * and commits a summon.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Dravonix;
using Dravonix.Unity;

namespace Dravonix.Unity
{
    public class CmdCardPack : CmdIconListSelection, IUIElemCmd
    {
		/// <summary>
		/// One grid cell. The card and config constructors set exactly one of card or confcard,
		/// while the parent-only constructor leaves both null.
		/// </summary>
		public class CardPackDisplayIcon : IUIListDataItem, IDisplayIcon
		{
			public readonly DataCard card;
			public readonly ConfCard confcard;
			public readonly int costStone;
			public readonly int count;
			public readonly int costMoney;
			private readonly CmdCardPack parentCmd;
            public readonly bool canEvolve;

			public CardPackDisplayIcon(CmdCardPack parentCmd)
			{
				this.card = null;
				this.confcard = null;
				this.count = 0;
				this.costStone = 0;
				this.costMoney = 0;
				this.parentCmd = parentCmd;
                this.canEvolve = false;
			}

			/// <summary>
			/// Owned card: it counts as evolvable when the check succeeds or fails only on money,
			/// so a card short of money is still highlighted.
			/// </summary>
			public CardPackDisplayIcon(DataCard card, CmdCardPack parentCmd) {
				this.card = card;
				this.confcard = null;
				this.count = 0;
				this.costStone = 0;
				this.costMoney = 0;
				this.parentCmd = parentCmd;
                var result = Bean<CardMan>.Instance.CanEvolveCard(card, false);
                this.canEvolve = result == Result.Success || result == Result.CardEvolveNotEnoughMoney;
            }
			
			/// <summary>
			/// Unowned suite: count is the number of stones held, and costStone and costMoney are
			/// the evolve cost to the suite's base star.
			/// </summary>
			public CardPackDisplayIcon(ConfCard confcard, int count, int costStone, int costMoney, CmdCardPack parentCmd) {
				this.card = null;
				this.confcard = confcard;
				this.count = count;
				this.costStone = costStone;
				this.costMoney = costMoney;
				this.parentCmd = parentCmd;

                this.canEvolve = false;
			}

			#region IDisplayIcon implementation
			/// <summary>
			/// Uses the owned card first, then the config, then the shared default icon when
			/// neither is set.
			/// </summary>
			public string Icon {
				get {
					if (card != null) {
						return card.Conf.icon;
					}
					else if (confcard != null) {
						return confcard.icon;
					}

					return Config.cardconst.default_card_null_icon;
				}
			}

            public string CenterInfo {
				get {
                    return null;
				}
			}
			
			/// <summary>
			/// Owned cards show the evolve hint or the label of the current order. Stone entries
			/// show the summon hint once count reaches costStone, otherwise their progress: count 3
			/// with cost 10 gives "3/10".
			/// </summary>
			public string BottomInfo {
				get {
					if (card != null) {
                        if (canEvolve) {
                            return Locale.L("mainmenu.cardlist.evolve.can.title");
                        }
						return parentCmd.GetCardLabelByOrder(parentCmd.Order, this);
					}
					else if (count >= costStone) {
						return Locale.L("mainmenu.cardlist.summon.can.title");
					}
					else {
						return count.ToString() + "/" + costStone.ToString();
					}
				}
			}
			
			public CardFlag CardFlag {
				get {
					return card == null ? CardFlag.CARD_FLAG_NULL : card.GetCardFlag(true);
				}
			}
			
			public CardColor CardColor {
				get {
					if (card != null) {
						return card.Conf.GetCardColor();
					}
					else if (confcard != null) {
						return confcard.GetCardColor();
					}

					return global::Dravonix.CardColor.CARD_COLOR_NULL;
				}
			}
			
			public int CardStar {
				get {
					if (card != null) {
						return card.Conf.star;
					}
					else if (confcard != null) {
						return confcard.star;
					}

					return 0;
				}
			}
			
			public CellType CellType {
				get {
					return card == null ? CellType.CELL_TYPE_NULL : (CellType)((int)card.Type);
				}
			}

            /// <summary>
            /// Every cell shows frame and star. A stone entry adds highlight with only the icon
            /// darkened when summonable, and is fully darkened otherwise. An evolvable card adds
            /// highlight and the evolve flag.
            /// </summary>
            public DisplayIconStatus Status {
                get {
                    var ret = DisplayIconStatus.ShowFrameAndStar;
					if (card == null) {
						if (count >= costStone) {
							ret |= Unity.DisplayIconStatus.Highlighted | Unity.DisplayIconStatus.DarkenOnlyIcon;
						}
						else {
							ret |= Unity.DisplayIconStatus.Darken;
						}
					}
					else {
						if (canEvolve) {
							ret |= Unity.DisplayIconStatus.Highlighted;
							ret |= Unity.DisplayIconStatus.CanEvovle;
						}
					}
					return ret;
                }
            }
            #endregion

			#region IUIListDataItem implementation
			public bool OnHoldHover (bool isHover)
			{
				return false;
			}

			/// <summary>
			/// Returns true when it handled the hold. A stone entry previews a DataCard built
			/// locally from its config id.
			/// </summary>
			public bool OnHold ()
			{
				if (card != null) {
					Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardViewAndCultivate(card, this.parentCmd.cardSerialList, null);
					return true;
				}
				else if (confcard != null) {
					DataCard summondCard = new DataCard(0, confcard.id, 1, 0, 0, 0, 0, 0, 0);
					Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(summondCard, null, null, new MenuItem[0]);
					return true;
				}

				return false;
			}
			
			
			/// <summary>
			/// An owned card opens the same view as a hold. A stone entry summons when affordable,
			/// and otherwise opens the stone link dialog with count and cost.
			/// </summary>
			public void OnClick ()
			{
				if (card != null) {
					Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardViewAndCultivate(card, this.parentCmd.cardSerialList, null);
				}
				else if (confcard != null) {
					if (count >= costStone) {
						Co.Start(TrySummonCardRoutine(this), null);
					}
					else {
						Bean<SceneMainMenu>.Instance.ShowCardStoneLinkDialog(confcard.id, count, costStone);
					}
				}
			}
			#endregion

			// --- Card Summon ---
			public static IEnumerator TrySummonCardRoutine(CardPackDisplayIcon displayIcon)
			{
				// Asks the player to confirm with the money cost and card name, then waits for the
				// answer. Only a yes proceeds to CanSummonCard, and a non-success result there
				// shows an alert instead of summoning. A no yields a named Cancel step.
				var resultYesOrNo = Bean<SceneMainMenu>.Instance.ShowPrompt(Locale.L("mainmenu.cardlist.summon.alter", displayIcon.costMoney.ToString(), displayIcon.confcard.Name), null, null);
				yield return new Co.NamedEnumerator("WaitConfirm", resultYesOrNo.Wait());
				
				if (resultYesOrNo.Result) {
					var resultCanSummonOrNot = Bean<CardMan>.Instance.CanSummonCard(displayIcon.confcard);
					if(resultCanSummonOrNot != Result.Success)
					{
						yield return ShowAlertWhenCardCannotSummon(resultCanSummonOrNot);
					}
					else
					{
						yield return SummonCardRoutine(displayIcon.confcard);
					}
				}
				else {
					yield return new Co.NamedEnumerator("Cancel", null);
				}	
			}

			private static IEnumerator ShowAlertWhenCardCannotSummon(Result resultCanNotSummon)
			{
				// Only the four listed results show an alert; any other failure code ends the
				// coroutine without a message.
				switch (resultCanNotSummon)
				{
				case Result.CardEvolveConfigNotFound:
				case Result.CardEvolveEvovleConfigNotFound:
					yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.cardevolve.evolvenotconfig")).Wait();
					break;
				
				case Result.CardEvolveNotEnoughMoney:
					yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.cardevolve.noenoughcash")).Wait();
					break;
					
				case Result.CardEvolveItemNotEnough:
					yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.cardevolve.noenoughsoulstone")).Wait();
					break;
				}
			}

			private static IEnumerator SummonCardRoutine(ConfCard confcard)
			{
				// The tracker is created before the summon commit is awaited, and afterwards shows
				// the new cards got.
				var _cardTracker = new TransferCardPackTracker();
				yield return Bean<CardMan>.Instance.CommitSummonCard(confcard.id, null).Wait();
                yield return _cardTracker.ShowNewCardsGot(string.Empty);
			}
		}

		/// <summary>
		/// Invisible filler cell; the one shared instance is yielded as many times as grid padding
		/// needs.
		/// </summary>
		private class NullDisplayCard : Singleton<NullDisplayCard>, IUIListDataItem, IDisplayIcon
		{
			public NullDisplayCard ()
			{
			}
			
			public string Icon {
				get {
					return Config.cardconst.default_card_null_icon;
				}
			}
			
			public DisplayIconStatus Status {
				get {
					return Unity.DisplayIconStatus.Invisible;
				}
			}

            public string CenterInfo {
				get { return null; }
			}
			public string BottomInfo
			{
				get { return null; }
			}
			public CardFlag CardFlag
			{
				get { return CardFlag.CARD_FLAG_NULL; }
			}
			public CellType CellType
			{
				get { return CellType.CELL_TYPE_NULL; }
			}
			
			public CardColor CardColor
			{
				get { return global::Dravonix.CardColor.CARD_COLOR_NULL; }
			}
			
			public int CardStar
			{
				get { return 0; }
			}

			
			public void OnClick()
			{
			}
			
			public bool OnHold()
			{
				return false;
			}
			
			public bool OnHoldHover (bool isHover)
			{
				return false;
			}
			
			
		}

		/// <summary>
		/// Ranks cells with higher ranks first: summonable stones 5, evolvable cards 4, other owned
		/// cards 3, filler 2, stones still short 1. Within ranks 4 and 3, owned cards follow the
		/// selected order's card comparer.
		/// </summary>
		protected class CardPackComparer : IComparer<IDisplayIcon>
		{
			private readonly IComparer<DataCard> cardComparer;
			public CardPackComparer(IComparer<DataCard> cardComparer) {
				this.cardComparer = cardComparer;
			}
			
			public int Compare(IDisplayIcon x, IDisplayIcon y) {
				CardPackDisplayIcon mx = x as CardPackDisplayIcon;
				CardPackDisplayIcon my = y as CardPackDisplayIcon;
				
				NullDisplayCard nx = x as NullDisplayCard;
				NullDisplayCard ny = y as NullDisplayCard;

                if (mx != null || nx != null)
                {
                    if (my != null || ny != null)
                    {
                        var kx = nx != null ? 2 : (mx.card != null ? (mx.canEvolve ? 4 : 3) : (mx.count >= mx.costStone ? 5 : 1));
                        var ky = ny != null ? 2 : (my.card != null ? (my.canEvolve ? 4 : 3) : (my.count >= my.costStone ? 5 : 1));
                        // A summonable stone (5) against an owned card (3) gives -(5 - 3) = -2, so
                        // the stone sorts first.
                        if (kx != ky)
                        {
                            return -(kx - ky);
                        }
                        if (kx == 5)
                        {
                            // Summonable stones order by ascending config id.
                            return mx.confcard.id - my.confcard.id;
                        }
                        if (kx == 4 || kx == 3)
                        {
                            return cardComparer.Compare(mx.card, my.card);
                        }
                        if (kx == 2)
                        {
                            return 0;
                        }

                        // Stones still short group by ascending cell type, then more stones held
                        // come first: counts 8 and 3 in one cell type give -(8 - 3) = -5.
                        return mx.confcard.cell_type == my.confcard.cell_type ? -(mx.count - my.count) : (int)mx.confcard.cell_type - (int)my.confcard.cell_type;
                    }
                }
                return 0;
            }
        }

		/// <summary>
		/// Serials of owned cards, handed to the card view so it can step through them.
		/// GetDataUnordered rebuilds the list in config order, and OnDataChanged rebuilds it in the
		/// order of the data it receives.
		/// </summary>
		public List<long> cardSerialList = new List<long>();
		public CmdCardPack ()
		{
		}
		
		
		#region IUIElemCmd implementation
		public void PushToStack ()
		{
		}

		
		public void PopFromStack ()
		{
		}

		
		public void OnActive ()
		{
		}

		
		public void OnInactive ()
		{
			// Writes user data each time the list goes inactive.
			Bean<UserMan>.Instance.WriteData();
		}
		

		public bool SaveBeforePopFromStack()
		{
			return true;
		}
		#endregion
		
		
		#region OrderBarDescriptor implementation
		
		public override string Title {
			get {
				return Locale.L("mainmenu.cardpack.title");
			}
		}

		public override string SeparatorText() {
			return Locale.L("mainmenu.separator.name.cardbag");
		}
		
		public override IEnumerable<object> GetOrders ()
		{
			return CardOrder.OrderListCardPack();
		}
		
		public override string CornerTip {
			get {
				return Locale.L("mainmenu.cardpack.items");
			}
		}

		protected override IEnumerable<IDisplayIcon> GetDataUnordered()
		{
			var cardMan = Bean<CardMan>.Instance;
			var data = Bean<GameData>.Instance;
			var cardSystem = data.net.card;
			var itemSystem = data.net.items;

			// --- Record index ---
			int upCount = 0, downCount = 0;
            
            // Rebuilt from scratch on each enumeration, so serials never pile up across refreshes.
            cardSerialList = new List<long>();
            foreach (var suite in Config.cardsuites.Values) {
				// Test cards are recognised by their suite's base card id and skipped.
				int suiteBaseCardId = suite.GetBaseCardID();
				if (cardMan.IsTestCard(suiteBaseCardId)) {
					continue;
				}
				
				// The do/while(false) runs once. The break after an owned card skips the stone
				// entry, so a suite yields at most one cell, and none when it is not owned and its
				// base card config is missing.
				do {
					DataCard card = suite.TryFindCardInBag(cardSystem);
					if (card != null) {
						upCount ++;
                        cardSerialList.Add(card.serial);
						yield return new CardPackDisplayIcon(card, this);
						break;
					}
					
					var confStone = Config.Get<ConfCard>(suiteBaseCardId, true);
					if (confStone != null){
						int costStone, costMoney;
						cardMan.GetCardEvolveToStarNeed(suite.base_star, out costStone, out costMoney);
						var itemData = itemSystem.GetItem(suite.soul_stone_item_id);
						// With no stone item at all, the entry shows zero stones and counts below
						// the separator.
						if (itemData != null) {
							if (itemData.count >= costStone) {
								upCount ++;
							}
							else {
								downCount ++;
							}
							yield return new CardPackDisplayIcon(confStone, itemData.count, costStone, costMoney, this);
						}
						else {
							downCount ++;
							yield return new CardPackDisplayIcon(confStone, 0, costStone, costMoney, this);
						}
					}
				} while (false);
			}
			
			// --- Change ---
			this.SeparatorLocation = downCount > 0 ? ((upCount + 4) / 5) : -1;
			
			// --- Add Null cell ---
			int nullCount = upCount % 5;
			// Owned cards and summonable stones count as up. With upCount 12, the separator is (12
			// + 4) / 5 = 3 and 12 % 5 = 2, so 3 filler cells follow.
			if (nullCount > 0) {
				nullCount = 5 - nullCount;
			}
			while (nullCount > 0) {
				yield return NullDisplayCard.Instance;
				nullCount --;
			}
		}

		/// <summary>
		/// Keeps only owned cards, in the order given, so the card view steps through cells as the
		/// data shows them.
		/// </summary>
		public override void OnDataChanged(IEnumerable<IDisplayIcon> data)
		{
			cardSerialList = new List<long>();
            foreach (var _value in data)
            {
                var value = _value as CardPackDisplayIcon;
                if (value != null && value.card != null)
                {
                    cardSerialList.Add(value.card.serial);
                }
            }
		}
		
		/// <summary>
		/// Each order helper asserts that the order is a CardOrder.Order before using it.
		/// </summary>
		public virtual Func<DataCard, string> GetOrderLabelFunc(object order)
		{
			var displayOrder = order as CardOrder.Order;
			Global.Assert(displayOrder != null);
			return displayOrder.GetCardLabel;
		}
		
		/// <summary>
		/// Wraps the order's DataCard comparer so that cell ranks apply before card order.
		/// </summary>
		public override IComparer<IDisplayIcon> GetOrderComparer(object order)
		{
			var displayOrder = order as CardOrder.Order;
			Global.Assert(displayOrder != null);
			return new CardPackComparer(displayOrder.Comparer);
		}
		
		public override string GetOrderText(object order)
		{
			var displayOrder = order as CardOrder.Order;
			Global.Assert(displayOrder != null);
			
			return displayOrder.Label;
		}
		
		private string GetCardLabelByOrder(object order, CardPackDisplayIcon icon)
		{
			var displayOrder = order as CardOrder.Order;
			Global.Assert(displayOrder != null);

			return icon.card == null ? null : displayOrder.GetCardLabel(icon.card);
		}

		public void NotifyDatasetChange()
		{
			base.NotifyDatasetChange();
		}

		#endregion

		#region Public Functions
		/// <summary>
		/// Returns the index of the card (from the current data set, could be sorted or filtered),
		/// returns -1 if card is null or not found.
		/// </summary>
		public int IndexOfCard(DataCard card) {
			if (card == null) {
				return -1;
			}

			// Re-runs GetData on each call and matches on serial, so the index follows the current
			// ordering.
			var allData = GetData().ToList();
			for (int i = 0; i < allData.Count; i++) {
				if (allData[i] is CardPackDisplayIcon) {
					var data = allData[i] as CardPackDisplayIcon;
					if (data.card != null && data.card.serial == card.serial) {
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Finds a stone entry by config id. Owned cards and filler cells never match, and a null
		/// or absent card gives -1.
		/// </summary>
		public int IndexOfStone(ConfCard card)
		{
			if (card != null)
			{
				var allData = this.GetData().Select(displayIcon => displayIcon as CardPackDisplayIcon).ToList();
				for (int i = 0; i < allData.Count; i++)
				{
					if (allData[i] != null && allData[i].card == null && allData[i].confcard != null&& allData[i].confcard .id == card.id) {
						return i;
					}
				}
			}
			return -1;
		}
        #endregion


	}
}
