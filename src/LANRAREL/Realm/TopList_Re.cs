/*
 * Holds the message with code 109: three RpcDataVector lists of GRank named ranks, cooklist and
 * damagelist. marshal and unmarshal handle them in that order, and Clone gives the copy the result
 * of each vector's own Clone.
 */
using LANRAREL.Common;
using LitJson;

namespace LANRAREL.Realm
{
    public class TopList_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 109;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank> ranks;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank> cooklist;
        public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank> damagelist;
        public TopList_Re() : base(TopList_Re.PROTOCOL_TYPE, 1280000, 1)
        {
            // Created here so that unmarshal has existing vectors to fill.
            this.ranks = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>();
            this.cooklist = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>();
            this.damagelist = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>();
        }
        public override object Clone()
        {
            TopList_Re a = new TopList_Re();
            a.ranks = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>)this.ranks.Clone();
            a.cooklist = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>)this.cooklist.Clone();
            a.damagelist = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GRank>)this.damagelist.Clone();
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            __os__.marshal(this.ranks);
            __os__.marshal(this.cooklist);
            __os__.marshal(this.damagelist);
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            // Each vector is filled in place in the order marshal wrote it. All three share the
            // GRank element type, so swapping two of these lines would silently put one list's
            // entries into another.
            __os__.unmarshal(this.ranks);
            __os__.unmarshal(this.cooklist);
            __os__.unmarshal(this.damagelist);
            return __os__;
        }
    }
}
