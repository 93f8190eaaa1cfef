/*
 * Runs a card lottery draw of one or ten rolls for a given lottery type. The server reply becomes
 * cards, items, cost details and VIP free-draw state. The remote path sends the type and roll
 * count and finishes on CardLottery_Re. The local debug path checks LotteryMan.CanRoll and, on
 * Success, finishes with an empty result.
 */
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {
    public class TaskCardLottery : DravonixNetworkTaskBase {
        private readonly LotteryType lotteryType;
        private readonly bool isTenRoll;
        private readonly int rollCount;

        public class Result {
            public LotteryType lottery_type;
            public LotteryCostType cost_type;
            public int cost;
            public int item_cost_id;
            public long last_vip_free_lottery_time;
            public int last_vip_free_lottery_count;
            public readonly List<DataCard> cards = new List<DataCard>();
            public readonly List<DataItem> items = new List<DataItem>();
            public int count;
        }

        public TaskCardLottery(LotteryType type, bool isTenRoll) {
            this.lotteryType = type;
            this.isTenRoll = isTenRoll;
            // The ten-roll flag maps to a count of 10, otherwise 1; the reply handler copies this
            // value into Result.count.
            this.rollCount = this.isTenRoll ? 10 : 1;
        }

        public override void LocalDebugRun() {
            Global.Assert(Bean<GameData>.Instance.HasRole);
                        
            Dravonix.Result result = Bean<LotteryMan>.Instance.CanRoll(lotteryType, isTenRoll);
            if (result == Dravonix.Result.Success) {
                Result re = LocalLottery();
                if (re != null) {
                    SetFinishAccept(re);
                } 
            }
        }
        
        private Result LocalLottery() {
            return new Result(); 
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.CARD_LOTTERY);
            CardLottery p = new CardLottery { 
                key = (int)lotteryType,
                count = isTenRoll ? 10 : 1,
            };
            Send(p);
            EndCommit();
        }

        void OnCardLottery_Re(CardLottery_Re re) {
            // The reply's key must match the requested lottery type, and lottery_type in the
            // result is taken from that key.
            Global.Assert(re.key == (int)lotteryType);
            // Cost fields and the VIP free-draw time and count are copied as sent; count is the
            // local rollCount, not a reply field.
            if (re.retcode == 0) {
                Result result = new Result {
                    cost = re.value,
                    cost_type = (LotteryCostType)re.cost_type,
                    lottery_type = (LotteryType)re.key,
                    item_cost_id = re.item_cost_id,
                    last_vip_free_lottery_count = re.last_vip_free_lottery_count,
                    last_vip_free_lottery_time = re.last_vip_free_lottery_time,
                    count = rollCount,
                };
                // Each network card and item is converted into client data in reply order.
                foreach (GCard card in re.cards) {
                    result.cards.Add(NetDataUtil.ToCard(card));
                }
                foreach (GItem item in re.items) {
                    result.items.Add(NetDataUtil.ToItem(item));
                }
                SetFinishAccept(result);
            } else {
                // Any non-zero retcode rejects with that code.
                SetFinishReject(re.retcode);
            }
        }


    }
}
