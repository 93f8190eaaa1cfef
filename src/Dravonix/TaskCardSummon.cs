/*
 * Summons a card by config id and reports the new card plus an item refund and a money figure. On
 * the local path the refund is the total soul-stone count and money that the evolve configs list
 * for every star from the card's star down to 1. On the remote path only the card id is sent and
 * all three figures come from the CARD_SUMMON reply.
 */
namespace Dravonix
{
	public class TaskCardSummon : DravonixNetworkTaskBase
	{
		private GameData data = Bean<GameData>.Instance;

		public class Result
		{
			public DataCard card;
			public int itemId;
			public int itemCount;
			public int costMoney;
		}
	
		int cardid;
	
		public TaskCardSummon(int cardid)
		{
			this.cardid = cardid;
		}

		public override void LocalDebugRun()
		{
			Global.Assert(Bean<GameData>.Instance.HasRole);
			Global.Assert(Bean<CardMan>.Instance.CanSummonCard( Config.Get<ConfCard>(this.cardid) ) == Dravonix.Result.Success);

			ConfCardSuite suite = Bean<CardMan>.Instance.GetCardSuite(this.cardid);
			// Star stays 0 when the card belongs to no suite, which makes the loop below run zero
			// times and leaves both totals at 0.
			int star = 0;
			if (suite != null)
            {
				star = suite.GetCardStar(this.cardid);
			}

			// fake return item from evolve cost, calc original items count
			int evolveCost = 0;
			int moneyCost = 0;
			// Walks down from the card's star, so a 3-star card adds the ConfCardEvolve entries
			// for stars 3, 2 and 1; a star with no config entry adds nothing.
			for (int starDiff = star; starDiff > 0; --starDiff)
            {
				ConfCardEvolve conf = Config.Get<ConfCardEvolve>(starDiff);
				if (conf != null)
                {
					evolveCost += conf.evolve_soul_stone_item_count;
					moneyCost += conf.evolve_money;
				}
			}

			// Provide the returning card
			DataCard card = new DataCard(this.data.net.card.nextserial++, this.cardid, 1, 0,
				0, 0, 0, 0, 0);

			SetFinishAccept(new Result { 
				card = card,
				itemId = suite.soul_stone_item_id,
				itemCount = evolveCost,
			    costMoney = moneyCost,
			});
		}
	
		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.CARD_SUMMON);
            Send(new LANRAREL.Realm.CardSummon { cardid = this.cardid });
			EndCommit();
		}
	
		private void OnCardSummon_Re(LANRAREL.Realm.CardSummon_Re re)
		{
			Global.Assert(this.data.HasRole);
			DataCard card = NetDataUtil.ToCard(re.card);
			// itemId, itemCount and costMoney come straight from the reply rather than from the
			// star walk used locally.
			SetFinishAccept(new Result {
				card = card,
				itemId = re.itemid,
				itemCount = re.itemnum,
			    costMoney = re.money
			});
		}
	}
}
