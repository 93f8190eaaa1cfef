/*
 * Carries a dungeon-wipe reply of type 44: the constructor gives every field a default, Clone
 * deep-copies the nested dungeon, and marshal and unmarshal write and read the six fields in one
 * fixed order.
 */
namespace LANRAREL.Realm
{
	public class DungeonWipe_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 44;
		
		public int retcode;
		public byte result;
		public int regionid;
		public LANRAREL.Realm.Data.GDungeon dungeon;
		public int spirit;
		public long last_update_spirit_time;
		
		public DungeonWipe_Re() : base(44, 12800, 1)
		{
			retcode = 0;
			result = 0;
			regionid = 0;
			dungeon = new LANRAREL.Realm.Data.GDungeon();
			spirit = 0;
			last_update_spirit_time = 0L;
		}
		
		public override object Clone()
		{
			return new DungeonWipe_Re()
			{
				retcode = retcode,
				result = result,
				regionid = regionid,
				dungeon = (LANRAREL.Realm.Data.GDungeon)dungeon.Clone(),
				spirit = spirit,
				last_update_spirit_time = last_update_spirit_time
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(result);
			__os__.marshal(regionid);
			__os__.marshal(dungeon);
			__os__.marshal(spirit);
			__os__.marshal(last_update_spirit_time);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			retcode = __os__.unmarshal_int();
			result = __os__.unmarshal_byte();
			regionid = __os__.unmarshal_int();
			// Reads into the existing dungeon object instead of assigning a new one, so it relies
			// on the instance the constructor creates. Its place between regionid and spirit must
			// match marshal.
			__os__.unmarshal(dungeon);
			spirit = __os__.unmarshal_int();
			last_update_spirit_time = __os__.unmarshal_long();
			return __os__;
		}
	}
}
