/*
 * Buys stamina with cash through the generic buy-value request and returns the stamina value and
 * the cash spent.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskBuySp : DravonixNetworkTaskBase {
        /// <summary>
        /// Sent as the request key and asserted on the reply, so that the response matches this
        /// purchase.
        /// </summary>
        private const int BUY_SP = 2;
        
        public class Result {
            public int sp;
            public int coin_cost;
        }

        private int cashNeed;

        public TaskBuySp(int cashNeed) {
            this.cashNeed = cashNeed;
        }
        
        public override void LocalDebugRun() {
            // Debug path: with enough cash, stamina is set to SpMax and the full cashNeed is
            // charged; otherwise the task rejects with code 1.
            if (Bean<GameData>.Instance.net.role.cash >= cashNeed) {
                SetFinishAccept(new Result { 
                    sp = Bean<GameData>.Instance.net.role.SpMax ,
                    coin_cost = cashNeed
                });
            } else {
                SetFinishReject(1);
            }
        }
        
        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.BUY_SOME_VALUE);
            BuySomeValue p = new BuySomeValue {
                key = BUY_SP,
            };
            Send(p);
            EndCommit();
        }

        protected void OnBuySomeValue_Re(BuySomeValue_Re p) {
            Global.Assert(p.key == BUY_SP);
            if (p.retcode != 0) {
                SetFinishReject(p.retcode);
            }else{
                // coin_cost comes from the reply's cash field and sp from its value field.
                SetFinishAccept(new Result {
                    coin_cost = p.cash,
                    sp = p.value
                });
            }
        }
    }
}
