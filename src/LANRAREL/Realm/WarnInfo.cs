/*
 * Wraps code 3, an int retcode and a string msg, which marshal writes and unmarshal reads back in
 * that order.
 */
using LANRAREL.Common;
using LitJson;
namespace LANRAREL.Realm
{
    public class WarnInfo : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 3;
        public int retcode;
        public string msg;
        public WarnInfo() : base(WarnInfo.PROTOCOL_TYPE, 1024, 1)
        {
            this.retcode = 0;
            // msg starts as string.Empty rather than null, so Clone on a fresh instance can call
            // msg.Clone() without a null reference.
            this.msg = string.Empty;
        }
        public override object Clone()
        {
            WarnInfo a = new WarnInfo();
            a.retcode = this.retcode;
            // String.Clone in .NET returns the same instance, which is harmless because strings
            // are immutable.
            a.msg = (string)this.msg.Clone();
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            __os__.marshal(this.retcode);
            __os__.marshal(this.msg);
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            this.retcode = __os__.unmarshal_int();
            this.msg = __os__.unmarshal_String();
            return __os__;
        }
    }
}
