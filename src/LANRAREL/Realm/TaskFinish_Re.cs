/*
 * Carries the data of message code 113: a retcode, three RpcDataVector lists of GTask, GCard and
 * GItem, and five int totals. marshal writes the fields to an OctetsStream in a fixed order and
 * unmarshal reads them back in that same order, so the two methods must change together. Clone
 * builds a fresh instance and copies each field into it.
 */
using LANRAREL.Common;
using LitJson;
namespace LANRAREL.Realm
{
    public class TaskFinish_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 113;
        public int retcode;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask> tasks;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard> cards;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem> items;
        public int money;
        public int cash;
        public int friendpoint;
        public int exp;
        public int spirit;
        public TaskFinish_Re() : base(TaskFinish_Re.PROTOCOL_TYPE, 2048, 1)
        {
            this.retcode = 0;
            // The vectors are allocated here because unmarshal fills these existing objects rather
            // than assigning new ones.
            this.tasks = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask>();
            this.cards = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>();
            this.items = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>();
            this.money = 0;
            this.cash = 0;
            this.friendpoint = 0;
            this.exp = 0;
            this.spirit = 0;
        }
        public override object Clone()
        {
            // The new instance's constructor builds empty vectors, which are then replaced by the
            // Clone results below, while the ints are copied by value.
            TaskFinish_Re a = new TaskFinish_Re();
            a.retcode = this.retcode;
            a.tasks = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GTask>)this.tasks.Clone();
            a.cards = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>)this.cards.Clone();
            a.items = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>)this.items.Clone();
            a.money = this.money;
            a.cash = this.cash;
            a.friendpoint = this.friendpoint;
            a.exp = this.exp;
            a.spirit = this.spirit;
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            __os__.marshal(this.retcode);
            __os__.marshal(this.tasks);
            __os__.marshal(this.cards);
            __os__.marshal(this.items);
            __os__.marshal(this.money);
            __os__.marshal(this.cash);
            __os__.marshal(this.friendpoint);
            __os__.marshal(this.exp);
            __os__.marshal(this.spirit);
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            // Ints are assigned from unmarshal_int, while each vector is passed in to be filled.
            // Reading any field out of the order marshal used would shift every later field.
            this.retcode = __os__.unmarshal_int();
            __os__.unmarshal(this.tasks);
            __os__.unmarshal(this.cards);
            __os__.unmarshal(this.items);
            this.money = __os__.unmarshal_int();
            this.cash = __os__.unmarshal_int();
            this.friendpoint = __os__.unmarshal_int();
            this.exp = __os__.unmarshal_int();
            this.spirit = __os__.unmarshal_int();
            return __os__;
        }
    }
}
