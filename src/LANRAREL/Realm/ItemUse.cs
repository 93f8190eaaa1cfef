/*
 * Request of type 74 carrying a vector of GUseItem records; Clone deep-copies it, and unmarshal
 * fills the vector the constructor allocated.
 */
namespace LANRAREL.Realm
{
	public class ItemUse : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 74;
		
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem> items;
		
		public ItemUse() : base(74, 128, 1)
		{
			items = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem>();
		}
		
		public override object Clone()
		{
			return new ItemUse()
			{
				items = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem>)items.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			// The whole body is this one vector.
			__os__.marshal(items);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.unmarshal(items);
			return __os__;
		}
	}
}
