/*
 * Converts a ConfRoleConst to and from a binary stream. Write emits a one-byte presence flag and,
 * when the object exists, every field in a fixed sequence; Read consumes the same flag and then
 * the same fields in the same sequence. The notification array and the strings are handed to other
 * serializers that share the same reader or writer. The stream holds no field names or lengths, so
 * the two methods must stay in lockstep field by field.
 */
namespace Dravonix.Generated
{
	public class ConfRoleConstSerializer
	{
		public ConfRoleConstSerializer()
		{
		}
		
		public static ConfRoleConst Read(System.IO.BinaryReader o)
		{
			// A false flag means Write was given null; no field bytes follow, so null is returned
			// with the stream already at the next record.
			if(!o.ReadBoolean()){
				return null;
			}
			// Object initializer assignments run in the order written, so each Read call here
			// consumes bytes in exactly the order the Write calls below produce them.
			return new ConfRoleConst
			{
				everyday_notifications = Dravonix.Generated.ArrayConfRoleConst_ConfEverydayNotificationSerializer.Read(o)
				,friend_friendpoint_bonus = o.ReadInt32()
				,friend_recommend_elapse = o.ReadInt32()
				,friendpoint_refresh_time = o.ReadInt32()
				,full_refond_sp_on_dungeon_fail_lessequal_level = o.ReadInt32()
				,gift_code_length = o.ReadInt32()
				,invite_code_billing_rebate_percentage = o.ReadInt32()
				,invite_code_invitee_bonus_item_id = o.ReadInt32()
				,invite_code_inviter_bonus_item_id = o.ReadInt32()
				,invite_code_open_level = o.ReadInt32()
				,invite_message = StringSerializer.Read(o)
				,mail_burn_time = StringSerializer.Read(o)
				,max_level = o.ReadInt32()
				,not_friend_friendpoint_bonus = o.ReadInt32()
				,notification_android_title = StringSerializer.Read(o)
				,notification_ios_action = StringSerializer.Read(o)
				,notification_sp_full_recover = StringSerializer.Read(o)
				,partial_refond_sp_percentage = o.ReadInt32()
				,ranking_normal_list_end = o.ReadInt32()
				,sp_recover_span_second = o.ReadInt64()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfRoleConst d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			Dravonix.Generated.ArrayConfRoleConst_ConfEverydayNotificationSerializer.Write(o, d.everyday_notifications);
			o.Write(d.friend_friendpoint_bonus);
			o.Write(d.friend_recommend_elapse);
			o.Write(d.friendpoint_refresh_time);
			o.Write(d.full_refond_sp_on_dungeon_fail_lessequal_level);
			o.Write(d.gift_code_length);
			o.Write(d.invite_code_billing_rebate_percentage);
			o.Write(d.invite_code_invitee_bonus_item_id);
			o.Write(d.invite_code_inviter_bonus_item_id);
			o.Write(d.invite_code_open_level);
			StringSerializer.Write(o, d.invite_message);
			StringSerializer.Write(o, d.mail_burn_time);
			o.Write(d.max_level);
			o.Write(d.not_friend_friendpoint_bonus);
			StringSerializer.Write(o, d.notification_android_title);
			StringSerializer.Write(o, d.notification_ios_action);
			StringSerializer.Write(o, d.notification_sp_full_recover);
			o.Write(d.partial_refond_sp_percentage);
			o.Write(d.ranking_normal_list_end);
			// Written as an eight-byte long to match ReadInt64 in Read; every other numeric field
			// here is a four-byte int.
			o.Write(d.sp_recover_span_second);
		}
	}
}
