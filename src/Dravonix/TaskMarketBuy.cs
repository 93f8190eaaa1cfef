/*
 * Buys the market slot at a given position and returns the card or item received and the four
 * currency costs.
 */
using LANRAREL.Realm;

namespace Dravonix {

    public class TaskMarketBuy : DravonixNetworkTaskBase {
        private int pos;
        public class Result {
            public int pos;
            public DataCard card;
            public DataItem item;
            public int moneyCost;
            public int cashCost;
            public int friendpointCost;
            public int medalCost;
        }

        public TaskMarketBuy(int pos) {
            this.pos = pos;
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MARKET_BUY);
            MarketBuy p = new MarketBuy();
            p.pos = pos;
            Send(p);
            EndCommit();
        }

        protected void OnMarketBuy_Re(MarketBuy_Re re) {
            Result result = new Result();
            // pos is echoed from the request. Card and item are converted only when present in the
            // reply, so either one may stay null.
            result.pos = pos;
            if (re.card != null) {
                result.card = NetDataUtil.ToCard(re.card);
            }
            if (re.item != null) {
                result.item = NetDataUtil.ToItem(re.item);
            }
            result.moneyCost = re.money;
            result.cashCost = re.cash;
            result.friendpointCost = re.friendpoint;
            result.medalCost = re.medal;

            SetFinishAccept(result);
        }
    }
}
