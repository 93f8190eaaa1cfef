/*
 * Converts ConfSound, a record of eleven string fields, to and from binary. Write emits a presence
 * flag and then each string through StringSerializer in a fixed order; Read takes the flag and
 * then the strings back in that same order. Every field has the same type, so swapping two lines
 * on one side would still consume the same bytes but would put each value into the wrong field.
 */
namespace Dravonix.Generated
{
	public class ConfSoundSerializer
	{
		public ConfSoundSerializer()
		{
		}
		
		public static ConfSound Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSound
			{
				createRoleAlalei = StringSerializer.Read(o)
				,createRoleBaQiao = StringSerializer.Read(o)
				,createRoleGangTieXia = StringSerializer.Read(o)
				,createRoleMingRen = StringSerializer.Read(o)
				,friendPageDrop = StringSerializer.Read(o)
				,generalBack = StringSerializer.Read(o)
				,generalOk = StringSerializer.Read(o)
				,levelUpProgressLoop = StringSerializer.Read(o)
				,tenRollCashLottery = StringSerializer.Read(o)
				,tenRollFriendLottery = StringSerializer.Read(o)
				,tenRollVipLottery = StringSerializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSound d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.createRoleAlalei);
			StringSerializer.Write(o, d.createRoleBaQiao);
			StringSerializer.Write(o, d.createRoleGangTieXia);
			StringSerializer.Write(o, d.createRoleMingRen);
			StringSerializer.Write(o, d.friendPageDrop);
			StringSerializer.Write(o, d.generalBack);
			StringSerializer.Write(o, d.generalOk);
			StringSerializer.Write(o, d.levelUpProgressLoop);
			StringSerializer.Write(o, d.tenRollCashLottery);
			StringSerializer.Write(o, d.tenRollFriendLottery);
			StringSerializer.Write(o, d.tenRollVipLottery);
		}
	}
}
