/*
 * Request of type 17 carrying three ints, force, dungeonid and fightid, written and read in that
 * order; Clone copies all three.
 */
namespace LANRAREL.Realm
{
	public class Login : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 17;
		
		public int force;
		public int dungeonid = 0;
		public int fightid = 0;
		
		public Login() : base(17, 128, 1)
		{
			force = 0;
			dungeonid = 0;
			fightid = 0;
		}
		
		public override object Clone()
		{
			return new Login()
			{
				force = force,
				dungeonid = dungeonid,
				fightid = fightid
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(force);
			__os__.marshal(dungeonid);
			__os__.marshal(fightid);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// All three fields are ints, so the read order must track marshal exactly, or values
			// land in the wrong fields without any error.
			force = __os__.unmarshal_int();
			dungeonid = __os__.unmarshal_int();
			fightid = __os__.unmarshal_int();
			return __os__;
		}
	}
}
