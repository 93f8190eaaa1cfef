/*
 * Network task that claims the award for one VIP level and reports what the reply granted. The
 * level is sent as the value of a MuchAward request whose category is fixed at 5, inside a
 * MUCH_AWARD commit. The reply's value, currencies, cards and items are copied into a Result
 * before SetFinishAccept. LocalDebugRun accepts an empty Result without sending anything.
 */
using UnityEngine;
using Dravonix.Unity;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Realm;

namespace Dravonix
{
    public class TaskVipAward : DravonixNetworkTaskBase
    {
        int _vipLevel;

        public class Result
        {
            public int vipLevel;
            public int cash = 0;
            public int money = 0;
            public int friendpoint = 0;
            public readonly List<DataCard> cards = new List<DataCard>();
            public readonly List<DataItem> items = new List<DataItem>();
        }

        protected TaskVipAward()
        {
        }
        public TaskVipAward(int level)
        {
            _vipLevel = level;
        }

        public override void LocalDebugRun()
        {
            SetFinishAccept(new Result ());
        }

        protected override void RemoteTaskBegin()
        {
            BeginCommit(TransactionType.MUCH_AWARD);
            MuchAward req = new MuchAward();
            req.category = 5;
            req.value = _vipLevel;
            Send(req);
            EndCommit();
        }

        protected void OnMuchAward_Re(MuchAward_Re p)
        {
            var result = new Result();
            // vipLevel is read from the reply rather than from _vipLevel, so it shows whatever
            // level the reply reports.
            result.vipLevel = p.value;
            result.cash = p.cash;
            result.money = p.money;
            result.friendpoint = p.friendpoint;
            for (int i = 0; i < p.cards.Count; i++)
            {
                result.cards.Add(NetDataUtil.ToCard(p.cards[i]));
            }
            for (int i = 0; i < p.items.Count; i++)
            {
                result.items.Add(NetDataUtil.ToItem(p.items[i]));
            }
            SetFinishAccept(result);
        }
    }
}
