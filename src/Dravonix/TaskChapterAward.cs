/*
 * Claims a chapter award. RemoteTaskBegin sends a MuchAward with the ACHIEVEMENT category and the
 * chapter id inside a MUCH_AWARD commit. OnMuchAward_Re turns the reply into a Result holding the
 * currencies, cards and items granted. LocalDebugRun finishes at once with only the chapter id
 * set.
 */
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Realm;

namespace Dravonix {

/// <summary>
/// 领取章节奖励
/// (c->s) Protocol.MuchAward
/// (s->c) Protocol.MuchAward_Re
/// </summary>
public class TaskChapterAward : DravonixNetworkTaskBase {

    int _chapterId;
    public TaskChapterAward(int id) {
        _chapterId = id;
    }

    public override void LocalDebugRun() {
        SetFinishAccept(new Result {
            chapterId = _chapterId
        });
    }

    protected override void RemoteTaskBegin() {
        BeginCommit(TransactionType.MUCH_AWARD);
        MuchAward send = new MuchAward() {
            category = AwardCategory.ACHIEVEMENT,
            value = _chapterId
        };
        Send(send);
        EndCommit();
    }

    protected void OnMuchAward_Re(MuchAward_Re p) {
        var result = new Result();
        // The chapter id in the result is taken from the reply's value, not from the requested id.
        result.chapterId = p.value;
        result.cash = p.cash;
        result.money = p.money;
        result.friendpoint = p.friendpoint;
        // ToCard and ToItem give null for entries with id 0, and those nulls are still added to
        // the lists.
        foreach (var g in p.cards) {
            result.cards.Add(NetDataUtil.ToCard(g));
        }
        foreach (var g in p.items) {
            result.items.Add(NetDataUtil.ToItem(g));
        }

        SetFinishAccept(result);
    }

    public class Result {
        /// <summary>
        /// 无法将此操作分散到DataChapterAwards中(要访问玩家资产、卡牌、道具数据结构)
        /// </summary>
        public int chapterId;
        public int cash;
        public int money;
        public int friendpoint;
        public readonly List<DataCard> cards = new List<DataCard>();
        public readonly List<DataItem> items = new List<DataItem>();
    }
}
}
