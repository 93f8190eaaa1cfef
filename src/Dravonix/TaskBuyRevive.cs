/*
 * Buys a revive during a dungeon and reports whether it cost an item or coin, and how much. On the
 * remote path the server reply decides the cost; the local debug path picks it from the player's
 * item count and cash.
 */
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {
    public class TaskBuyRevive : DravonixNetworkTaskBase {
        public class Result {
            public TaskBuyReviveCost costType;
            public int costCount;
            public int costItemId;
        }

        public enum TaskBuyReviveCost {
            ITEM = 0,
            COIN = 1,
        }

        public override void LocalDebugRun() {
            // Items are preferred. With enough of the alternative item, the result keeps the
            // default costType ITEM. Otherwise coin is used if cash covers revive_cost; failing
            // both, the task rejects with code 1.
            if (Bean<GameData>.Instance.net.items.Count(Config.fightconst.revive_alternative_item_id) >= Config.fightconst.revive_alternative_item_cost_count) {
                SetFinishAccept(new Result { 
                    costCount = Config.fightconst.revive_alternative_item_cost_count,
                    costItemId = Config.fightconst.revive_alternative_item_id,
                });
            } else if (Bean<GameData>.Instance.net.role.cash >= Config.shopconst.revive_cost) {
                SetFinishAccept(new Result {
                    costType = TaskBuyReviveCost.COIN, 
                    costCount = Config.shopconst.revive_cost
                });
            } else { 
                SetFinishReject(1);
            }
        }
        
        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.DUNGEON_RESURGE);
            Send(new DungeonResurge(){});
            EndCommit();
        }

        /// <summary>
        /// A non-zero retcode rejects with that code. Otherwise cost_type is cast straight to the
        /// enum, so 0 means ITEM and 1 means COIN.
        /// </summary>
        protected void OnDungeonResurge_Re(DungeonResurge_Re p) { 
            if (p.retcode != 0) {
                SetFinishReject(p.retcode);
            }else{
                SetFinishAccept(new Result {
                    costType = (TaskBuyReviveCost)p.cost_type,
                    costCount = p.cost_value,
                    costItemId = p.cost_item_id,
                });
            }
        }

        /// <summary>
        /// Returning false keeps this task from ending as a reboot on a version change, and it also
        /// leaves the stored versions untouched.
        /// </summary>
        protected override bool NeedReboot(ServerNotify serverNotify) {
            return false;
        }
    }
}
