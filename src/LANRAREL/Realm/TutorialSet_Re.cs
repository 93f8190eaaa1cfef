/*
 * Wraps code 105: a retcode followed by a tutorial Octets buffer, written by marshal and read by
 * unmarshal in that order. Clone copies retcode and takes the buffer's own Clone.
 */
using LANRAREL.Common;
using LitJson;
namespace LANRAREL.Realm
{
    public class TutorialSet_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 105;
        public int retcode;
        public LANRAREL.Common.Octets tutorial;
        public TutorialSet_Re() : base(TutorialSet_Re.PROTOCOL_TYPE, 4096, 1)
        {
            this.retcode = 0;
            this.tutorial = new LANRAREL.Common.Octets();
        }
        public override object Clone()
        {
            TutorialSet_Re a = new TutorialSet_Re();
            a.retcode = this.retcode;
            a.tutorial = (LANRAREL.Common.Octets)this.tutorial.Clone();
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            __os__.marshal(this.retcode);
            __os__.marshal(this.tutorial);
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            // retcode has to be read before the buffer to match marshal, and the buffer field is
            // then replaced by the returned Octets.
            this.retcode = __os__.unmarshal_int();
            this.tutorial = __os__.unmarshal_Octets();
            return __os__;
        }
    }
}
