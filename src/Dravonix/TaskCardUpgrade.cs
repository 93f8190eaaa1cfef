/*
 * Upgrades an owned card by paying a chosen amount of money and reports the upgraded card and the
 * money spent. The local path takes the card preview that CardMan computes for that card and
 * amount; the remote path sends the serial and amount as CARD_UPGRADE and reads the card, money
 * and success level from the reply. taskRelatedCount is passed through untouched and reaches the
 * Result only on the remote path.
 */
namespace Dravonix
{
	public class TaskCardUpgrade : DravonixNetworkTaskBase
	{
		private GameData data = Bean<GameData>.Instance;

		public class Result
		{
			public DataCard upgraded;
			public int moneyCost;
			public int successLevel;
			public int taskRelatedCount;
		}
	
		long baseCardSerial;
		int money;
		int taskRelatedCount;
	
		/// <summary>
		/// relatedCount defaults to 1 and is stored only so it can be copied into the remote
		/// Result.
		/// </summary>
		public TaskCardUpgrade(long baseCardSerial, int money, int relatedCount = 1)
		{
			Global.Assert(money >= 0);
			this.baseCardSerial = baseCardSerial;
			this.money = money;
			this.taskRelatedCount = relatedCount;
		}
	
		public override void LocalDebugRun()
		{
			Global.Assert(Bean<GameData>.Instance.HasRole);
			DataCard result = Bean<CardMan>.Instance.CalculateUpgradePreview(
					data.net.card.FindCard(this.baseCardSerial),
					this.money);
			Global.Assert(result != null);
			// The local Result leaves successLevel and taskRelatedCount at 0.
			SetFinishAccept(new Result { upgraded = result, moneyCost = this.money });
		}

        protected override void RemoteTaskBegin()
		{
			Global.Assert(data.HasRole);
			
            LANRAREL.Realm.Data.GCardID mainCard = NetDataUtil.ToGCardId(this.baseCardSerial);
			// The non-negative money check is repeated here, before anything is sent.
			Global.Assert(mainCard != null && this.money >= 0);

			BeginCommit(TransactionType.CARD_UPGRADE);
            Send(new LANRAREL.Realm.CardUpgrade
            {
				main_id = mainCard,
				money = this.money,
			});
			EndCommit();
		}
	
		private void OnCardUpgrade_Re(LANRAREL.Realm.CardUpgrade_Re re)
		{
			Global.Assert(re.main_card != null);
			SetFinishAccept(new Result
			{
				upgraded = NetDataUtil.ToCard(re.main_card),
				moneyCost = re.money,
				successLevel = re.success,
				taskRelatedCount = this.taskRelatedCount
			});
		}
	}
}
