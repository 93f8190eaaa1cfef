/*
 * Fetches or refreshes the market goods. It returns each slot with its sale count and sale time,
 * plus the refresh cost and refresh counters.
 */
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {

    public class TaskMarketList : DravonixNetworkTaskBase {
        public class Result {
            public List<DataMarketItem> goods = new List<DataMarketItem>();
            public int cash_cost;
            public long last_refresh_market_time;
            public int today_refresh_market_count;
        }
        private bool normalRefresh;

        public TaskMarketList(bool normalRefresh) {
            this.normalRefresh = normalRefresh;
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.MARKET_LIST);
            MarketList p = new MarketList();
            // how is 0 for a normal refresh and 1 otherwise.
            p.how = normalRefresh ? 0 : 1;
            Send(p);
            EndCommit();
        }

        protected void OnMarketList_Re(MarketList_Re re) {
            Result result = new Result();
            foreach (GMarketItem goods in re.goods) {
                result.goods.Add(new DataMarketItem(goods.marketid, goods.sale_count, goods.sale_time));
            }
            // cash_cost is the reply's cash field.
            result.cash_cost = re.cash;
            result.last_refresh_market_time = re.last_refresh_market_time;
            result.today_refresh_market_count = re.today_refresh_market_count;
            SetFinishAccept(result);
        }
    }
}
