/*
 * Request of type 72 carrying a vector of ints; Clone clones the vector, and unmarshal fills it in
 * place rather than replacing it.
 */
namespace LANRAREL.Realm
{
	public class ItemForge : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 72;
		
		public LANRAREL.Common.IntVector itemids;
		
		public ItemForge() : base(72, 12800, 1)
		{
			// Allocated here because unmarshal reads into this existing vector.
			itemids = new LANRAREL.Common.IntVector();
		}
		
		public override object Clone()
		{
			return new ItemForge()
			{
				itemids = (LANRAREL.Common.IntVector)itemids.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(itemids);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.unmarshal(itemids);
			return __os__;
		}
	}
}
