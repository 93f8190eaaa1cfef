/*
 * Fetches the leaderboards and sorts the reply into the main cook and damage lists, the current
 * role's own entries, and extra cook and damage entries outside the normal list range. Entries
 * from cooklist and damagelist are taken as they come. Entries from ranks are filtered by role id,
 * rank and type before they are placed.
 */
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix {


    public class TaskTopList :DravonixNetworkTaskBase {
        public class Result {
            public List<DataRankingItem> myRankInfo = new List<DataRankingItem>();
            public List<DataRankingItem> cookList = new List<DataRankingItem>();
            public List<DataRankingItem> damageList = new List<DataRankingItem>();
            public List<DataRankingItem> extraCookList = new List<DataRankingItem>();
            public List<DataRankingItem> extraDamageList = new List<DataRankingItem>();
           
        }
        private readonly GameData data = Bean<GameData>.Instance;

        public TaskTopList() {
            
        }

        public override void LocalDebugRun() {
            SetFinishAccept(new Result());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.TOP_LIST);
            TopList p = new TopList();
            Send(p);
            EndCommit();
        }

        protected void OnTopList_Re(TopList_Re re) {
            Result result = new Result();
            // The current role's id from the global GameData picks out its own entries.
            long roleId = data.net.role.id;
            foreach (var item in re.cooklist) {
                result.cookList.Add(new DataRankingItem(item));
            } 
            foreach(var item in re.damagelist) {             
                    result.damageList.Add(new DataRankingItem(item));                
            }

            foreach(var item in re.ranks)  {
                // Own entries go to myRankInfo whatever their rank or type, and are never added to
                // the extra lists.
                if (item.id.Equals(roleId)) {
                    result.myRankInfo.Add(new DataRankingItem(item));
                    continue;
                }
                // Keeps only ranks above ranking_normal_list_end and below 1000. Example: with an
                // end of 50, ranks 50 and 1000 are skipped, while 51 to 999 are kept.
                if(item.rank <= Config.roleconst.ranking_normal_list_end || item.rank >= 1000) {
                    continue;
                }
                ConfTopList.TopListType tType = (ConfTopList.TopListType)item.type;
                // Entries of any type other than cook or damage are dropped.
                switch (tType) {
                    case ConfTopList.TopListType.TOP_LIST_COOK:
                        result.extraCookList.Add(new DataRankingItem(item));
                        break;
    
                    case ConfTopList.TopListType.TOP_LIST_DAMAGE:
                        result.extraDamageList.Add(new DataRankingItem(item));
                        break;                   
                }
            }
            SetFinishAccept(result);
        
        }

      
    }
}
