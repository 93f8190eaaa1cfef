/*
 * Reply of type 73 with a return code, a nested item, an int and a vector of items; Clone
 * deep-copies the item and the vector, and the serialization methods keep the order retcode, item,
 * money, costitems.
 */
namespace LANRAREL.Realm
{
	public class ItemForge_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 73;
		
		public int retcode;
		public LANRAREL.Realm.Data.GItem item;
		public int money;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem> costitems;
		
		public ItemForge_Re() : base(73, 12800, 1)
		{
			retcode = 0;
			item = new LANRAREL.Realm.Data.GItem();
			money = 0;
			costitems = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>();
		}
		
		public override object Clone()
		{
			return new ItemForge_Re()
			{
				retcode = retcode,
				item = (LANRAREL.Realm.Data.GItem)item.Clone(),
				money = money,
				costitems = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>)costitems.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(item);
			__os__.marshal(money);
			__os__.marshal(costitems);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			retcode = __os__.unmarshal_int();
			// The nested item and costitems are filled into the instances the constructor
			// allocated, while the plain ints between them are assigned from the stream.
			__os__.unmarshal(item);
			money = __os__.unmarshal_int();
			__os__.unmarshal(costitems);
			return __os__;
		}
	}
}
