/*
 * Defines the message with code 108, which has no fields. marshal and unmarshal leave the stream
 * untouched and Clone returns a new empty instance, so only the type code given to the base
 * constructor tells it apart.
 */
using LANRAREL.Common;
using LitJson;

namespace LANRAREL.Realm
{
    public class TopList : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 108;
        public TopList() : base(TopList.PROTOCOL_TYPE, 2048, 1)
        {
        }
        public override object Clone()
        {
            TopList a = new TopList();
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            return __os__;
        }
    }
}
