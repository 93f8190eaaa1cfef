/*
 * Reply of type 18 holding ids, a nested role data record, friend counters, an activity vector,
 * two timestamps, six strings and a trailing octet buffer. Clone calls Clone on every nested
 * object, vector, string and buffer and copies the plain values. Marshal and unmarshal handle all
 * seventeen fields in one fixed order. Nested records are filled in place, while the strings and
 * the buffer are assigned fresh from the stream.
 */
namespace LANRAREL.Realm
{
	public class Login_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 18;
		
		public long dataserial;
		public long userid;
		public long roleid;
		public LANRAREL.Realm.Data.GRoleData roledata;
		public int daily_friendpoint;
		public int friend_use_you_count;
		public int friend_use_you_give_you_friendpoint;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GActivity> activitys;
		public long friend_timestamp;
		public long mail_timestamp;
		public string server_version;
		public string resource_version;
		public string client_version;
		public string activity_version;
		public string broadcast_version;
		public string server_broadcast_version;
		public LANRAREL.Common.Octets data;
		
		public Login_Re() : base(18, 1024000, 1)
		{
			dataserial = 0L;
			userid = 0L;
			roleid = 0L;
			// roledata and activitys are allocated here because unmarshal fills them in place; the
			// strings and data are replaced on unmarshal, so their defaults matter only until
			// then.
			roledata = new LANRAREL.Realm.Data.GRoleData();
			daily_friendpoint = 0;
			friend_use_you_count = 0;
			friend_use_you_give_you_friendpoint = 0;
			activitys = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GActivity>();
			friend_timestamp = 0L;
			mail_timestamp = 0L;
			server_version = string.Empty;
			resource_version = string.Empty;
			client_version = string.Empty;
			activity_version = string.Empty;
			broadcast_version = string.Empty;
			server_broadcast_version = string.Empty;
			data = new LANRAREL.Common.Octets();
		}
		
		public override object Clone()
		{
			return new Login_Re()
			{
				dataserial = dataserial,
				userid = userid,
				roleid = roleid,
				roledata = (LANRAREL.Realm.Data.GRoleData)roledata.Clone(),
				daily_friendpoint = daily_friendpoint,
				friend_use_you_count = friend_use_you_count,
				friend_use_you_give_you_friendpoint = friend_use_you_give_you_friendpoint,
				activitys = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GActivity>)activitys.Clone(),
				friend_timestamp = friend_timestamp,
				mail_timestamp = mail_timestamp,
				server_version = (string)server_version.Clone(),
				resource_version = (string)resource_version.Clone(),
				client_version = (string)client_version.Clone(),
				activity_version = (string)activity_version.Clone(),
				broadcast_version = (string)broadcast_version.Clone(),
				server_broadcast_version = (string)server_broadcast_version.Clone(),
				data = (LANRAREL.Common.Octets)data.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(dataserial);
			__os__.marshal(userid);
			__os__.marshal(roleid);
			__os__.marshal(roledata);
			__os__.marshal(daily_friendpoint);
			__os__.marshal(friend_use_you_count);
			__os__.marshal(friend_use_you_give_you_friendpoint);
			__os__.marshal(activitys);
			__os__.marshal(friend_timestamp);
			__os__.marshal(mail_timestamp);
			__os__.marshal(server_version);
			__os__.marshal(resource_version);
			__os__.marshal(client_version);
			__os__.marshal(activity_version);
			__os__.marshal(broadcast_version);
			__os__.marshal(server_broadcast_version);
			__os__.marshal(data);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			dataserial = __os__.unmarshal_long();
			userid = __os__.unmarshal_long();
			roleid = __os__.unmarshal_long();
			// Three longs come before the role data, and it must be read at exactly this point, or
			// every field after it is decoded from the wrong bytes.
			__os__.unmarshal(roledata);
			daily_friendpoint = __os__.unmarshal_int();
			friend_use_you_count = __os__.unmarshal_int();
			friend_use_you_give_you_friendpoint = __os__.unmarshal_int();
			// The activity vector sits between the three counter ints and the two timestamps,
			// matching its place in marshal.
			__os__.unmarshal(activitys);
			friend_timestamp = __os__.unmarshal_long();
			mail_timestamp = __os__.unmarshal_long();
			// The six version strings share one type, so reading them out of order would not fail
			// but would mislabel them: server_version would receive the resource version if these
			// two lines were swapped.
			server_version = __os__.unmarshal_String();
			resource_version = __os__.unmarshal_String();
			client_version = __os__.unmarshal_String();
			activity_version = __os__.unmarshal_String();
			broadcast_version = __os__.unmarshal_String();
			server_broadcast_version = __os__.unmarshal_String();
			// The octet buffer is the last field and is assigned from the stream rather than
			// filled in place.
			data = __os__.unmarshal_Octets();
			return __os__;
		}
	}
}
