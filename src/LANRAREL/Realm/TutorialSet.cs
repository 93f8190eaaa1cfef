/*
 * Wraps code 104, whose single field is an Octets buffer named tutorial that marshal writes and
 * unmarshal reads back.
 */
using LANRAREL.Common;
using LitJson;
namespace LANRAREL.Realm
{
    public class TutorialSet : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 104;
        public LANRAREL.Common.Octets tutorial;
        public TutorialSet() : base(TutorialSet.PROTOCOL_TYPE, 4096, 1)
        {
            this.tutorial = new LANRAREL.Common.Octets();
        }
        public override object Clone()
        {
            TutorialSet a = new TutorialSet();
            a.tutorial = (LANRAREL.Common.Octets)this.tutorial.Clone();
            return a;
        }
        public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
        {
            __os__.marshal(this.tutorial);
            return __os__;
        }
        public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
        {
            // Unlike vector fields, which are filled in place, the Octets field is replaced by the
            // object unmarshal_Octets returns.
            this.tutorial = __os__.unmarshal_Octets();
            return __os__;
        }
    }
}
