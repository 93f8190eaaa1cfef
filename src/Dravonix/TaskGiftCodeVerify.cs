/*
 * Redeems a gift code and reports the card or item it granted. Each field of the reply is
 * converted only when its id is positive and is otherwise left null, so a caller has to null-check
 * both. The local path returns both as null.
 */
namespace Dravonix
{
	public class TaskGiftCodeVerify : DravonixNetworkTaskBase
	{
		// Input
		public string giftCode;

		// Output
		// Result.item or Result.card
		public class Result
		{
			public DataCard card;
			public DataItem item;
		}
	
		public TaskGiftCodeVerify(string code) : base()
		{
			this.giftCode = code;
		}
	
		public override void LocalDebugRun()
		{
			SetFinishAccept(new Result());
		}
	
		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.GIFT_CODE_VERIFY);
			
			LANRAREL.Realm.GiftCodeVerify p = new LANRAREL.Realm.GiftCodeVerify();
			p.code = giftCode;
			Send(p);
			
			EndCommit();
		}
	
		protected void OnGiftCodeVerify_Re(LANRAREL.Realm.GiftCodeVerify_Re p)
		{
            Result result = new Result()
            {
                card = (p.card.cardid > 0) ? NetDataUtil.ToCard(p.card) : null,
                item = (p.item.itemid > 0) ? NetDataUtil.ToItem(p.item) : null,
            };
			SetFinishAccept(result);
		}
	}
}
