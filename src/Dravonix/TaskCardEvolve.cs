/*
 * Evolves one owned card by spending a soul stone item and produces a Result holding the new card,
 * the base serial, the item used and the money cost. LocalDebugRun builds that Result from config
 * tables, while RemoteTaskBegin sends a CARD_EVOLVE request and OnCardEvolve_Re builds the same
 * Result from the reply. Neither path removes the base card or the item itself; the Result carries
 * both so its consumer can apply the change.
 */
namespace Dravonix
{
	public class TaskCardEvolve : DravonixNetworkTaskBase
	{
		private GameData data = Bean<GameData>.Instance;

		/// <summary>
		/// Serial of the card being evolved, kept so both paths can report it back in the Result.
		/// </summary>
		long baseCardSerial;
		DataItem soulStoneItem;

		public class Result
		{
			public long baseCardSerial;
			public DataCard evolved;
			public DataItem soulStoneItem;
			public int moneyCost;
		}
	
		public TaskCardEvolve(long baseCardSerial, DataItem item)
		{
			// A null item is rejected here because both paths read the item's id or count later.
			Global.Assert(item != null);

			this.baseCardSerial = baseCardSerial;
			this.soulStoneItem = item;
		}

		public override void LocalDebugRun()
		{
			Global.Assert(Bean<GameData>.Instance.HasRole);
			Global.Assert(Bean<CardMan>.Instance.CanEvolveCard(this.baseCardSerial, this.soulStoneItem) == Dravonix.Result.Success);

			DataCard data = this.data.net.card.FindCard(this.baseCardSerial);
			Global.Assert(data != null);

			// like server do, calculate new serial and create evolved card
			int newCardId = Bean<CardMan>.Instance.GetEvolveCardID(data.id);
			ConfCardEvolve conf = Config.Get<ConfCardEvolve>(Bean<CardMan>.Instance.GetCardStar(newCardId));
			int moneyCost = conf.evolve_money;

			// The post-increment gives the new card the current counter value and moves the shared
			// counter on, so the next locally made card gets a different serial. The new card
			// keeps the base card's level.
			DataCard evolved = new DataCard(this.data.net.card.nextserial++,
				newCardId,
				data.lv, 0, 0, 0, 0, 0, 0);

			// Normal early result to support local mode
			SetFinishAccept(new Result {
				baseCardSerial = this.baseCardSerial,
				soulStoneItem = this.soulStoneItem,
				moneyCost = moneyCost,
				evolved = evolved,
			});
		}
	
		protected override void RemoteTaskBegin()
		{
			// The stone is sent as its id plus its full count, so the whole stack held in
			// soulStoneItem is offered for the evolve.
			LANRAREL.Realm.Data.GCardID base_id = NetDataUtil.ToGCardId(this.baseCardSerial);
			LANRAREL.Realm.Data.GItem soul_stone_item = new LANRAREL.Realm.Data.GItem
			{
				itemid = this.soulStoneItem.id,
				count = this.soulStoneItem.count
			};
			Global.Assert(base_id != null);

			BeginCommit(TransactionType.CARD_EVOLVE);
            Send(new LANRAREL.Realm.CardEvolve {
				id = base_id,
				soul_stone_item = soul_stone_item,
			});
			EndCommit();
		}
	
		private void OnCardEvolve_Re(LANRAREL.Realm.CardEvolve_Re re)
		{
			Global.Assert(this.data.HasRole);
			DataCard evolved = NetDataUtil.ToCard(re.card);

			// The money cost is taken from the reply, not from ConfCardEvolve as on the local
			// path.
			SetFinishAccept(new Result
			{
				baseCardSerial = this.baseCardSerial,
				soulStoneItem = this.soulStoneItem,
				moneyCost = re.money,
				evolved = evolved,
			});
		}
	}
}
