/*
 * Defines the game's serializable records (role status, tasks, task key/value pairs, teams, team
 * members, used items) and the client/server messages that carry them. Every type follows one
 * pattern: the constructor sets numbers to zero, strings to empty and containers or nested records
 * to fresh empty instances. Clone builds a new object, copying scalars and calling Clone on each
 * container or nested record. marshal writes the fields to an OctetsStream in a fixed order, and
 * unmarshal reads them back in that same order. The layout is purely positional, with no names or
 * tags, so both methods and the peer must agree field by field on order and width.
 */
using System;
using LANRAREL.Common;
namespace LANRAREL.Realm.Data
{
	// role status (私有)
	public class GRoleStatus : MarshalData
	{
		// 玩家等级
		public int level;
		// 玩家经验
		public int exp;
		// 玩家游戏币
		public int money;
		// 玩家社交币
		public int friendpoint;
		// 玩家成就值
		public int medal;
		// 玩家自动战斗时间,单位为秒，0为没有自动战斗
		public int status;
		// 玩家体力值
		public int spirit;
		// 因花钱而做成的好友列表增加数
		public int friendlist_size_by_cash;
		// 上次体力x来自后的时间
		public Int64 last_update_spirit_time;
		// 已获得过的卡片
		public IntVector gain_cards;
		// 已发现的卡片
		public IntVector discover_cards;
		// 美图id(完成事件解锁,第一张图是默认的)
		public IntVector gallery;
		// 累计登陆次数(每次登陆都累加1)
		public int login_total_days;
		// (0到6)，表示次数是否已领
		public IntVector award_day;
		// 上次签到的时间
		public Int64 last_sign_time;
		// 本月签到次数(减去漏签次数就是实际签到次数)
		public int sign_count;
		// 签到获得次数(每签到7次，此值就加1)
		public int sign_gain_count;
		// 成就列表
		public IntVector achievements;
		// Vip等级
		public int vip_exp;
		// 上次Vip免费抽奖时间
		public Int64 last_vip_free_lottery_time;
		// 上次Vip免费抽奖次数
		public int last_vip_free_lottery_count;
		// 今日已经买了社交币的数量
		public int today_buy_money_count;
		// 今日已经买了体力的数量
		public int today_buy_spirit_count;
		// Vip升级要奖励的情况记录
		public int vip_gain_level;
		// 正在进行中的任务
		public RpcDataVector<GTask> tasks;
		// 今日刷新市场次数
		public int today_refresh_market_count;
		// 上次刷新市场时间
		public Int64 last_refresh_market_time;
		// 月卡到期时间
		public Int64 month_card_expired_time;
		// 新手引导信息
		public Octets tutorial;
		/// <summary>
		/// Nothing starts null: each int and Int64 is zero and each vector and buffer is a new
		/// empty instance. This matters because unmarshal fills gain_cards, discover_cards,
		/// gallery, award_day, achievements and tasks in place instead of assigning them.
		/// </summary>
		public GRoleStatus()
		{
			level = 0;
			exp = 0;
			money = 0;
			friendpoint = 0;
			medal = 0;
			status = 0;
			spirit = 0;
			friendlist_size_by_cash = 0;
			last_update_spirit_time = 0;
			gain_cards = new IntVector();
			discover_cards = new IntVector();
			gallery = new IntVector();
			login_total_days = 0;
			award_day = new IntVector();
			last_sign_time = 0;
			sign_count = 0;
			sign_gain_count = 0;
			achievements = new IntVector();
			vip_exp = 0;
			last_vip_free_lottery_time = 0;
			last_vip_free_lottery_count = 0;
			today_buy_money_count = 0;
			today_buy_spirit_count = 0;
			vip_gain_level = 0;
			// Each GTask in tasks carries its own vector of GTaskAchievement, so a role status
			// nests three levels deep on the wire.
			tasks = new RpcDataVector<GTask>();
			today_refresh_market_count = 0;
			last_refresh_market_time = 0;
			month_card_expired_time = 0;
			// tutorial is the one field that unmarshal replaces outright rather than filling, so
			// this empty instance only matters for objects that are marshalled without first being
			// unmarshalled.
			tutorial = new Octets();
		}
		/// <summary>
		/// Value fields are copied directly, while every vector and the tutorial buffer go through
		/// their own Clone instead of sharing the reference. The casts are needed because Clone
		/// returns object.
		/// </summary>
		public override object Clone()
		{
			GRoleStatus xx      = new GRoleStatus();
			xx.level            = level;
			xx.exp              = exp;
			xx.money            = money;
			xx.friendpoint      = friendpoint;
			xx.medal            = medal;
			xx.status           = status;
			xx.spirit           = spirit;
			xx.friendlist_size_by_cash = friendlist_size_by_cash;
			xx.last_update_spirit_time = last_update_spirit_time;
			xx.gain_cards       = (IntVector)gain_cards.Clone();
			xx.discover_cards   = (IntVector)discover_cards.Clone();
			xx.gallery		    = (IntVector)gallery.Clone(); 
			xx.login_total_days = login_total_days;
			xx.award_day = (IntVector)award_day.Clone();
			xx.last_sign_time = last_sign_time;
			xx.sign_count = sign_count;
			xx.sign_gain_count = sign_gain_count;
			xx.achievements	    = (IntVector)achievements.Clone();
			xx.vip_exp          = vip_exp;
			xx.last_vip_free_lottery_time = last_vip_free_lottery_time;
			xx.last_vip_free_lottery_count = last_vip_free_lottery_count;
			xx.today_buy_money_count = today_buy_money_count;
			xx.today_buy_spirit_count = today_buy_spirit_count;
			xx.vip_gain_level   = vip_gain_level;
			// Cloning tasks goes through RpcDataVector<GTask>.Clone, so how the GTask elements are
			// copied is decided by that container.
			xx.tasks 			= (RpcDataVector<GTask>)tasks.Clone();
			xx.today_refresh_market_count = today_refresh_market_count;
			xx.last_refresh_market_time = last_refresh_market_time;
			xx.month_card_expired_time = month_card_expired_time;
			xx.tutorial         = (Octets)tutorial.Clone();
			return xx;
		}

		/// <summary>
		/// Fields are concatenated as name=value pairs in declaration order. String concatenation
		/// calls each vector's and the buffer's own ToString for their parts.
		/// </summary>
		public override string ToString() {
			return "GRoleStatus level=" + level
				+ " exp=" + exp 
				+ " money=" + money 
				+ " friendpoint=" + friendpoint 
				+ " medal=" + medal 
				+ " status=" + status 
				+ " spirit=" + spirit 
				+ " friendlist_size_by_cash=" + friendlist_size_by_cash 
				+ " last_update_spirit_time=" + last_update_spirit_time 
				+ " gain_cards=" + gain_cards
				+ " discover_cards=" + discover_cards 
				+ " gallery=" + gallery 
				+ " login_total_days=" + login_total_days 
				+ " award_day=" + award_day 
				+ " last_sign_time=" + last_sign_time 
				+ " sign_count=" + sign_count 
				+ " sign_gain_count=" + sign_gain_count 
				+ " achievements=" + achievements 
				+ " vip_exp=" + vip_exp 
				+ " last_vip_free_lottery_time=" + last_vip_free_lottery_time 
				+ " last_vip_free_lottery_count=" + last_vip_free_lottery_count 
				+ " today_buy_money_count=" + today_buy_money_count 
				+ " today_buy_spirit_count=" + today_buy_spirit_count 
				+ " vip_gain_level=" + vip_gain_level 
				+ " tasks=" + tasks 
				+ " today_refresh_market_count=" + today_refresh_market_count 
				+ " last_refresh_market_time=" + last_refresh_market_time 
				+ " month_card_expired_time=" + month_card_expired_time 
				+ " tutorial=" + tutorial;
		}
		/// <summary>
		/// Writes 29 fields. The first nine are eight ints and one Int64, followed by the vectors,
		/// counters and timestamps, with tutorial last. unmarshal must read the same 29 in the same
		/// order. Example: if status and spirit were swapped here only, a reader would put the
		/// spirit value into status and the status value into spirit without any error, because
		/// both are ints.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(level);
			__os__.marshal(exp);
			__os__.marshal(money);
			__os__.marshal(friendpoint);
			__os__.marshal(medal);
			__os__.marshal(status);
			__os__.marshal(spirit);
			__os__.marshal(friendlist_size_by_cash);
			// last_update_spirit_time is an Int64 and is read back with unmarshal_long. A mismatch
			// in width at this position would shift every field after it, starting with
			// gain_cards.
			__os__.marshal(last_update_spirit_time);
			__os__.marshal(gain_cards);
			__os__.marshal(discover_cards);
			__os__.marshal(gallery);
			__os__.marshal(login_total_days);
			__os__.marshal(award_day);
			__os__.marshal(last_sign_time);
			__os__.marshal(sign_count);
			__os__.marshal(sign_gain_count);
			__os__.marshal(achievements);
			__os__.marshal(vip_exp);
			__os__.marshal(last_vip_free_lottery_time);
			__os__.marshal(last_vip_free_lottery_count);
			__os__.marshal(today_buy_money_count);
			__os__.marshal(today_buy_spirit_count);
			__os__.marshal(vip_gain_level);
			__os__.marshal(tasks);
			__os__.marshal(today_refresh_market_count);
			__os__.marshal(last_refresh_market_time);
			__os__.marshal(month_card_expired_time);
            // tutorial is the final field, and the read side also ends with it.
            __os__.marshal(tutorial);
			return __os__;
		}
		/// <summary>
		/// Reads fields in exactly the order marshal wrote them. Ints use unmarshal_int and Int64
		/// fields use unmarshal_long. The stream is returned so a caller can continue reading
		/// whatever follows this record.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			level              = __os__.unmarshal_int();
			exp                = __os__.unmarshal_int();
			money              = __os__.unmarshal_int();
			friendpoint        = __os__.unmarshal_int();
			medal              = __os__.unmarshal_int();
			status             = __os__.unmarshal_int();
			spirit             = __os__.unmarshal_int();
			friendlist_size_by_cash = __os__.unmarshal_int();
			last_update_spirit_time = __os__.unmarshal_long();
			// The vectors are passed to the stream and filled in place, which depends on the
			// constructor having created them.
			__os__.unmarshal(gain_cards);
			__os__.unmarshal(discover_cards);
			__os__.unmarshal(gallery);
			login_total_days   = __os__.unmarshal_int();
			__os__.unmarshal(award_day);
			last_sign_time     = __os__.unmarshal_long();
			sign_count         = __os__.unmarshal_int();
			sign_gain_count    = __os__.unmarshal_int();
			__os__.unmarshal(achievements);
			vip_exp            = __os__.unmarshal_int();
			last_vip_free_lottery_time = __os__.unmarshal_long();
			last_vip_free_lottery_count = __os__.unmarshal_int();
			today_buy_money_count = __os__.unmarshal_int();
			today_buy_spirit_count = __os__.unmarshal_int();
			vip_gain_level = __os__.unmarshal_int();
			// tasks is filled in place. Each GTask element is decoded by GTask.unmarshal, so
			// GTask's field order is part of this record's layout.
			__os__.unmarshal(tasks);
			today_refresh_market_count = __os__.unmarshal_int();
			last_refresh_market_time = __os__.unmarshal_long();
			month_card_expired_time = __os__.unmarshal_long();
			// Unlike the vectors above, tutorial is reassigned to the Octets the stream returns,
			// and the previous instance is dropped.
			tutorial           = __os__.unmarshal_Octets();
			return __os__;
		}
	}
	/// <summary>
	/// Element type of GRoleStatus.tasks. It has five scalar fields plus a vector of
	/// GTaskAchievement pairs and follows the same constructor, Clone and marshal pattern.
	/// </summary>
	public class GTask : MarshalData
	{
		// 任务id
		public int task_id;
		// 接取时间
		public Int64 accept_time;
		// 结束日期
		public Int64 end_date;
		// 已完成次数
		public int finish_count;
		// 任务失败次数
		public int fail_count;
		// 成就
		public RpcDataVector<GTaskAchievement> achievements;
		public GTask()
		{
			task_id = 0;
			accept_time = 0;
			end_date = 0;
			finish_count = 0;
			fail_count = 0;
			achievements = new RpcDataVector<GTaskAchievement>();
		}
		/// <summary>
		/// The five scalars are copied and the achievements vector is cloned, so the copy holds its
		/// own vector object.
		/// </summary>
		public override object Clone()
		{
			GTask xx          = new GTask();
			xx.task_id        = task_id;
			xx.accept_time    = accept_time;
			xx.end_date       = end_date;
			xx.finish_count   = finish_count;
			xx.fail_count     = fail_count;
			xx.achievements   = (RpcDataVector<GTaskAchievement>)achievements.Clone();
			return xx;
		}

		public override string ToString() {
			return "GTask task_id=" + task_id
				+ " accept_time=" + accept_time 
				+ " end_date=" + end_date 
				+ " finish_count=" + finish_count 
				+ " fail_count=" + fail_count 
				+ " achievements=" + achievements;
		}
		/// <summary>
		/// Wire order is task_id (int), accept_time and end_date (Int64), finish_count and
		/// fail_count (int), then achievements. unmarshal below matches each width at each
		/// position.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(task_id);
			__os__.marshal(accept_time);
			__os__.marshal(end_date);
			__os__.marshal(finish_count);
			__os__.marshal(fail_count);
			__os__.marshal(achievements);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			task_id            = __os__.unmarshal_int();
			accept_time        = __os__.unmarshal_long();
			end_date           = __os__.unmarshal_long();
			finish_count       = __os__.unmarshal_int();
			fail_count         = __os__.unmarshal_int();
			// achievements is filled in place, so the instance created in the constructor must be
			// present.
			__os__.unmarshal(achievements);
			return __os__;
		}
	}
	/// <summary>
	/// A plain pair of ints used as the element type of GTask.achievements. Nothing in this code
	/// gives key or value a fixed meaning.
	/// </summary>
	public class GTaskAchievement : MarshalData
	{
		/// <summary>
		/// key is always written and read before value. Example: key 3 and value 10 round-trip
		/// unchanged, but reversing the order in only one of the two methods would decode as key 10
		/// and value 3.
		/// </summary>
		public int key;
		public int value;
		public GTaskAchievement()
		{
			key = 0;
			value = 0;
		}
		public override object Clone()
		{
			GTaskAchievement xx = new GTaskAchievement();
			xx.key            = key;
			xx.value          = value;
			return xx;
		}

		public override string ToString() {
			return "GTaskAchievement key=" + key
				+ " value=" + value ;
		}
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(key);
			__os__.marshal(value);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			key                = __os__.unmarshal_int();
			value              = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 队伍信息
	public class GTeam : MarshalData
	{
		// 队伍id
		public int teamid;
		// 队长id
		public Int64 leaderid;
		// 队员id1
		public Int64 memberid1;
		// 队员id2
		public Int64 memberid2;
		// 队员id3
		public Int64 memberid3;
		// 队员id4
		public Int64 memberid4;
		/// <summary>
		/// teamid is an int while the leader and four member ids are Int64. All six start at zero.
		/// </summary>
		public GTeam()
		{
			teamid = 0;
			leaderid = 0;
			memberid1 = 0;
			memberid2 = 0;
			memberid3 = 0;
			memberid4 = 0;
		}
		public override object Clone()
		{
			GTeam xx          = new GTeam();
			xx.teamid         = teamid;
			xx.leaderid       = leaderid;
			xx.memberid1      = memberid1;
			xx.memberid2      = memberid2;
			xx.memberid3      = memberid3;
			xx.memberid4      = memberid4;
			return xx;
		}

		public override string ToString() {
			return "GTeam teamid=" + teamid
				+ " leaderid=" + leaderid 
				+ " memberid1=" + memberid1 
				+ " memberid2=" + memberid2 
				+ " memberid3=" + memberid3 
				+ " memberid4=" + memberid4;
		}
		/// <summary>
		/// Writes one int followed by five Int64 values. unmarshal reads one unmarshal_int and then
		/// five unmarshal_long calls, so widening teamid would require changing both methods
		/// together.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(teamid);
			__os__.marshal(leaderid);
			__os__.marshal(memberid1);
			__os__.marshal(memberid2);
			__os__.marshal(memberid3);
			__os__.marshal(memberid4);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			teamid             = __os__.unmarshal_int();
			leaderid           = __os__.unmarshal_long();
			memberid1          = __os__.unmarshal_long();
			memberid2          = __os__.unmarshal_long();
			memberid3          = __os__.unmarshal_long();
			memberid4          = __os__.unmarshal_long();
			return __os__;
		}
	}
	// 队伍成员
	public class GTeamMember : MarshalData
	{
		// 卡牌id
		public int card_id;
		// 卡牌等级
		public int card_level;
		// 卡牌位置
		public int index;
		// 卡牌进化
		public int card_evolve;
		// 卡牌装备1
		public int card_equipe_slot1;
		// 卡牌装备2
		public int card_equipe_slot2;
		// 卡牌装备3
		public int card_equipe_slot3;
		// 卡牌装备4
		public int card_equipe_slot4;
		/// <summary>
		/// All eight fields are ints set to zero.
		/// </summary>
		public GTeamMember()
		{
			card_id = 0;
			card_level = 0;
			index = 0;
			card_evolve = 0;
			card_equipe_slot1 = 0;
			card_equipe_slot2 = 0;
			card_equipe_slot3 = 0;
			card_equipe_slot4 = 0;
		}
		public override object Clone()
		{
			GTeamMember xx    = new GTeamMember();
			xx.card_id        = card_id;
			xx.card_level     = card_level;
			xx.index          = index;
			xx.card_evolve    = card_evolve;
			xx.card_equipe_slot1 = card_equipe_slot1;
			xx.card_equipe_slot2 = card_equipe_slot2;
			xx.card_equipe_slot3 = card_equipe_slot3;
			xx.card_equipe_slot4 = card_equipe_slot4;
			return xx;
		}

		public override string ToString() {
			return "GTeamMember card_id=" + card_id
				+ " card_level=" + card_level 
				+ " index=" + index 
				+ " card_evolve=" + card_evolve 
				+ " card_equipe_slot1=" + card_equipe_slot1 
				+ " card_equipe_slot2=" + card_equipe_slot2 
				+ " card_equipe_slot3=" + card_equipe_slot3 
				+ " card_equipe_slot4=" + card_equipe_slot4;
		}
		/// <summary>
		/// All eight values are ints written in declaration order. Because they share one width,
		/// reordering only one side would not break decoding but would silently move values. For
		/// example, swapping card_level and index would put a level into the position field.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(card_id);
			__os__.marshal(card_level);
			__os__.marshal(index);
			__os__.marshal(card_evolve);
			__os__.marshal(card_equipe_slot1);
			__os__.marshal(card_equipe_slot2);
			__os__.marshal(card_equipe_slot3);
			__os__.marshal(card_equipe_slot4);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			card_id            = __os__.unmarshal_int();
			card_level         = __os__.unmarshal_int();
			index              = __os__.unmarshal_int();
			card_evolve        = __os__.unmarshal_int();
			card_equipe_slot1  = __os__.unmarshal_int();
			card_equipe_slot2  = __os__.unmarshal_int();
			card_equipe_slot3  = __os__.unmarshal_int();
			card_equipe_slot4  = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 使用的物品
	public class GUseItem : MarshalData
	{
		// 物品Id
		public int itemid;
		// 数量
		public int count;
		// 选择下标
		public int choose_index;
		/// <summary>
		/// Three ints, all starting at zero.
		/// </summary>
		public GUseItem()
		{
			itemid = 0;
			count = 0;
			choose_index = 0;
		}
		public override object Clone()
		{
			GUseItem xx       = new GUseItem();
			xx.itemid         = itemid;
			xx.count          = count;
			xx.choose_index   = choose_index;
			return xx;
		}

		public override string ToString() {
			return "GUseItem itemid=" + itemid
				+ " count=" + count 
				+ " choose_index=" + choose_index;
		}
		/// <summary>
		/// Order is itemid, count, choose_index, and unmarshal reads them in the same order.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(itemid);
			__os__.marshal(count);
			__os__.marshal(choose_index);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			itemid             = __os__.unmarshal_int();
			count              = __os__.unmarshal_int();
			choose_index       = __os__.unmarshal_int();
			return __os__;
		}
	}
}
namespace LANRAREL.Realm
{
	// 数据发送, server->client
	public class DataNotify : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The type number is passed to the base Protocol constructor together with 1024 and 1.
		/// </summary>
		public const int PROTOCOL_TYPE = 4;
		/// <summary>
		/// Two Int64 fields followed by one int. marshal and unmarshal keep this order, reading the
		/// first two with unmarshal_long and cash with unmarshal_int.
		/// </summary>
		public Int64 friend_timestamp;
		public Int64 mail_timestamp;
		public int cash;
		public DataNotify() : base(PROTOCOL_TYPE, 1024, 1) {
			friend_timestamp = 0;
			mail_timestamp = 0;
			cash = 0;
		}
		public override object Clone()
		{
			DataNotify xx = new DataNotify();
			xx.friend_timestamp = friend_timestamp;
			xx.mail_timestamp = mail_timestamp;
			xx.cash = cash;
			return xx;
		}
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(friend_timestamp);
			__os__.marshal(mail_timestamp);
			__os__.marshal(cash);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			friend_timestamp   = __os__.unmarshal_long();
			mail_timestamp     = __os__.unmarshal_long();
			cash               = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 调试命令测试协议, client->server
	public class DebugCommand : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The reply class below uses 10002.
		/// </summary>
		public const int PROTOCOL_TYPE = 10001;
		public int key;
		public Int64 id;
		public int count;
		public IntVector values;
		public string str;
		public Octets data;
		public DebugCommand() : base(PROTOCOL_TYPE, 1024000, 1) {
			key = 0;
			id = 0;
			count = 0;
			values = new IntVector();
			// str starts empty and data as an empty Octets. unmarshal later replaces both with the
			// values it returns.
			str = "";
			data = new Octets();
		}
		public override object Clone()
		{
			DebugCommand xx   = new DebugCommand();
			xx.key            = key;
			xx.id             = id;
			xx.count          = count;
			xx.values         = (IntVector)values.Clone();
			// string.Clone returns the same instance. Since strings cannot be changed, the copy
			// sharing it has no effect.
			xx.str            = (string)str.Clone();
			xx.data           = (Octets)data.Clone();
			return xx;
		}
		/// <summary>
		/// Wire order is key (int), id (Int64), count (int), values, str and data. unmarshal fills
		/// values in place and reassigns str and data.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(key);
			__os__.marshal(id);
			__os__.marshal(count);
			__os__.marshal(values);
			__os__.marshal(str);
			__os__.marshal(data);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			key                = __os__.unmarshal_int();
			id                 = __os__.unmarshal_long();
			count              = __os__.unmarshal_int();
			__os__.unmarshal(values);
			str                = __os__.unmarshal_String();
			data               = __os__.unmarshal_Octets();
			return __os__;
		}
	}
	// 调试命令回复, server->client
	public class DebugCommand_Re : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// Its fields mirror DebugCommand's in the same relative order. retcode comes first and
		/// roledata sits between str and data.
		/// </summary>
		public const int PROTOCOL_TYPE = 10002;
		public int retcode;
		public int key;
		public Int64 id;
		public int count;
		public IntVector values;
		public string str;
		public Data.GRoleData roledata;
		public Octets data;
		public DebugCommand_Re() : base(PROTOCOL_TYPE, 1024000, 1) {
			retcode = 0;
			key = 0;
			id = 0;
			count = 0;
			values = new IntVector();
			str = "";
			// roledata is created here because unmarshal fills it in place rather than assigning a
			// new one.
			roledata = new Data.GRoleData();
			data = new Octets();
		}
		public override object Clone()
		{
			DebugCommand_Re xx = new DebugCommand_Re();
			xx.retcode        = retcode;
			xx.key            = key;
			xx.id             = id;
			xx.count          = count;
			xx.values         = (IntVector)values.Clone();
			xx.str            = (string)str.Clone();
			// roledata is copied through its own Clone, so the copy does not share that object
			// with the original.
			xx.roledata       = (Data.GRoleData)roledata.Clone();
			xx.data           = (Octets)data.Clone();
			return xx;
		}
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(key);
			__os__.marshal(id);
			__os__.marshal(count);
			__os__.marshal(values);
			__os__.marshal(str);
			// The nested roledata is written by its own marshal, so its field layout is embedded
			// in this message between str and data.
			__os__.marshal(roledata);
			__os__.marshal(data);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			retcode            = __os__.unmarshal_int();
			key                = __os__.unmarshal_int();
			id                 = __os__.unmarshal_long();
			count              = __os__.unmarshal_int();
			__os__.unmarshal(values);
			str                = __os__.unmarshal_String();
			// roledata is read in place, while str and data on either side are replaced by
			// returned values.
			__os__.unmarshal(roledata);
			data               = __os__.unmarshal_Octets();
			return __os__;
		}
	}
	// 副本进入条件判断, client->server
	public class DungeonEnter : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The reply class below uses 34.
		/// </summary>
		public const int PROTOCOL_TYPE = 33;
		// 大地图id
		public int regionid;
		// 副本地图id
		public int dungeonid;
		// 副本队伍信息
		public Data.GTeam team;
		// 副本附属队友
		public Data.GRoleInfo partner;
		// 体力值
		public int spirit;
		// 上次体力x来自后的时间
		public Int64 last_update_spirit_time;
		/// <summary>
		/// team and partner are created here because unmarshal fills both in place.
		/// </summary>
		public DungeonEnter() : base(PROTOCOL_TYPE, 1280, 1) {
			regionid = 0;
			dungeonid = 0;
			team = new Data.GTeam();
			partner = new Data.GRoleInfo();
			spirit = 0;
			last_update_spirit_time = 0;
		}
		public override object Clone()
		{
			DungeonEnter xx   = new DungeonEnter();
			xx.regionid       = regionid;
			xx.dungeonid      = dungeonid;
			xx.team           = (Data.GTeam)team.Clone();
			xx.partner        = (Data.GRoleInfo)partner.Clone();
			xx.spirit         = spirit;
			xx.last_update_spirit_time = last_update_spirit_time;
			return xx;
		}
		/// <summary>
		/// team and partner are written through their own marshal methods between dungeonid and
		/// spirit. Any change to GTeam's field order therefore also changes this message's layout.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(regionid);
			__os__.marshal(dungeonid);
			__os__.marshal(team);
			__os__.marshal(partner);
			__os__.marshal(spirit);
			__os__.marshal(last_update_spirit_time);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			regionid           = __os__.unmarshal_int();
			dungeonid          = __os__.unmarshal_int();
			// The nested team and partner are decoded into the instances already held before
			// spirit and the Int64 timestamp are read.
			__os__.unmarshal(team);
			__os__.unmarshal(partner);
			spirit             = __os__.unmarshal_int();
			last_update_spirit_time = __os__.unmarshal_long();
			return __os__;
		}
	}
	// 副本进入回复, server->client
	public class DungeonEnter_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 34;
		// 0 成功
		public int retcode;
		// 大地图id
		public int regionid;
		// 副本信息
		public Data.GDungeon dungeon;
		// 副本队伍信息
		public Data.GTeam team;
		// 体力
		public int spirit;
		// 体力x来自后的时间
		public Int64 last_update_spirit_time;
		// fightid
		public int fightid;
		/// <summary>
		/// dungeon and team are created here so unmarshal can fill them in place. The second base
		/// argument here is 12800.
		/// </summary>
		public DungeonEnter_Re() : base(PROTOCOL_TYPE, 12800, 1) {
			retcode = 0;
			regionid = 0;
			dungeon = new Data.GDungeon();
			team = new Data.GTeam();
			spirit = 0;
			last_update_spirit_time = 0;
			fightid = 0;
		}
		public override object Clone()
		{
			DungeonEnter_Re xx = new DungeonEnter_Re();
			xx.retcode        = retcode;
			xx.regionid       = regionid;
			xx.dungeon        = (Data.GDungeon)dungeon.Clone();
			xx.team           = (Data.GTeam)team.Clone();
			xx.spirit         = spirit;
			xx.last_update_spirit_time = last_update_spirit_time;
			xx.fightid        = fightid;
			return xx;
		}
		/// <summary>
		/// Wire order is retcode, regionid, dungeon, team, spirit, last_update_spirit_time,
		/// fightid. fightid is last, after the Int64 timestamp.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(regionid);
			__os__.marshal(dungeon);
			__os__.marshal(team);
			__os__.marshal(spirit);
			__os__.marshal(last_update_spirit_time);
			__os__.marshal(fightid);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			retcode            = __os__.unmarshal_int();
			regionid           = __os__.unmarshal_int();
			__os__.unmarshal(dungeon);
			__os__.unmarshal(team);
			spirit             = __os__.unmarshal_int();
			last_update_spirit_time = __os__.unmarshal_long();
			fightid            = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 退出副本, client->server
	public class DungeonLeave : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The reply class below uses 36.
		/// </summary>
		public const int PROTOCOL_TYPE = 35;
		public int dungeonid;
		/// <summary>
		/// The message carries a single int.
		/// </summary>
		public DungeonLeave() : base(PROTOCOL_TYPE, 128, 1) {
			dungeonid = 0;
		}
		public override object Clone()
		{
			DungeonLeave xx   = new DungeonLeave();
			xx.dungeonid      = dungeonid;
			return xx;
		}
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(dungeonid);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			dungeonid          = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 退出副本, server->client
	public class DungeonLeave_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 36;
		// 0 成功
		public int retcode;
		public int dungeonid;
		/// <summary>
		/// The reply puts retcode before dungeonid, and unmarshal reads them in that order.
		/// </summary>
		public DungeonLeave_Re() : base(PROTOCOL_TYPE, 128, 1) {
			retcode = 0;
			dungeonid = 0;
		}
		public override object Clone()
		{
			DungeonLeave_Re xx = new DungeonLeave_Re();
			xx.retcode        = retcode;
			xx.dungeonid      = dungeonid;
			return xx;
		}
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(dungeonid);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			retcode            = __os__.unmarshal_int();
			dungeonid          = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 副本结束, client->server
	public class DungeonOver : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The reply class below uses 38.
		/// </summary>
		public const int PROTOCOL_TYPE = 37;
		public int dungeonid;
		public int fightid;
		// 0失败 1 成功
		public byte result;
		// 是否调试模式
		public byte debug;
		// 状态点，用于判断5星
		public int status;
		// 奖励的游戏币
		public int bonus_money;
		// 用于计算点餐次数奖励
		public int cook;
		// 伤害总值
		public Int64 damage;
		// 是否再次战斗
		public int again;
		// 活动积累值
		public Int64 score;
		/// <summary>
		/// result and debug are byte fields and start at zero like the rest.
		/// </summary>
		public DungeonOver() : base(PROTOCOL_TYPE, 128, 1) {
			dungeonid = 0;
			fightid = 0;
			result = 0;
			debug = 0;
			status = 0;
			bonus_money = 0;
			cook = 0;
			damage = 0;
			again = 0;
			score = 0;
		}
		public override object Clone()
		{
			DungeonOver xx    = new DungeonOver();
			xx.dungeonid      = dungeonid;
			xx.fightid        = fightid;
			xx.result         = result;
			xx.debug          = debug;
			xx.status         = status;
			xx.bonus_money    = bonus_money;
			xx.cook           = cook;
			xx.damage         = damage;
			xx.again          = again;
			xx.score          = score;
			return xx;
		}
		/// <summary>
		/// Ten fields with mixed widths: int, int, byte, byte, int, int, int, Int64, int, Int64.
		/// unmarshal must use the matching read for each position.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(dungeonid);
			__os__.marshal(fightid);
			__os__.marshal(result);
			__os__.marshal(debug);
			__os__.marshal(status);
			__os__.marshal(bonus_money);
			__os__.marshal(cook);
			__os__.marshal(damage);
			__os__.marshal(again);
			__os__.marshal(score);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			dungeonid          = __os__.unmarshal_int();
			fightid            = __os__.unmarshal_int();
			// result and debug are read with unmarshal_byte to match their byte type. Reading
			// either as an int would consume data belonging to status and the fields after it.
			result             = __os__.unmarshal_byte();
			debug              = __os__.unmarshal_byte();
			status             = __os__.unmarshal_int();
			bonus_money        = __os__.unmarshal_int();
			cook               = __os__.unmarshal_int();
			// damage and score are the two Int64 fields, read with unmarshal_long at the same
			// positions marshal wrote them.
			damage             = __os__.unmarshal_long();
			again              = __os__.unmarshal_int();
			score              = __os__.unmarshal_long();
			return __os__;
		}
	}
	// 副本结束回复, server->client
	public class DungeonOver_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 38;
		// 0成功
		public int retcode;
		/// <summary>
		/// dungeonid is written second, directly after retcode.
		/// </summary>
		public int dungeonid;
		// 0失败 1 成功
		public byte result;
		// 奖励的银币数量
		public int extramoney;
		// 当前排名
		public Data.GRank rank;
		// 下个排名
		public Data.GRank nextrank;
		// 消息提示
		public string message;
		// 计费相关临时标记
		public int result_flag;
		/// <summary>
		/// validate_result is a byte written last, after result_flag, and read back with
		/// unmarshal_byte.
		/// </summary>
		public byte validate_result;
		/// <summary>
		/// rank and nextrank are created here so unmarshal can fill them in place. message starts
		/// as an empty string.
		/// </summary>
		public DungeonOver_Re() : base(PROTOCOL_TYPE, 128, 1) {
			retcode = 0;
			dungeonid = 0;
			result = 0;
			extramoney = 0;
			rank = new Data.GRank();
			nextrank = new Data.GRank();
			message = "";
			result_flag = 0;
			validate_result = 0;
		}
		public override object Clone()
		{
			DungeonOver_Re xx = new DungeonOver_Re();
			xx.retcode        = retcode;
			xx.dungeonid      = dungeonid;
			xx.result         = result;
			xx.extramoney     = extramoney;
			xx.rank           = (Data.GRank)rank.Clone();
			xx.nextrank       = (Data.GRank)nextrank.Clone();
			// Copying message this way yields the same string instance, as with the other string
			// fields in this file.
			xx.message        = (string)message.Clone();
			xx.result_flag    = result_flag;
			xx.validate_result = validate_result;
			return xx;
		}
		/// <summary>
		/// Order is retcode, dungeonid, result (byte), extramoney, rank, nextrank, message,
		/// result_flag, validate_result (byte).
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(dungeonid);
			__os__.marshal(result);
			__os__.marshal(extramoney);
			__os__.marshal(rank);
			__os__.marshal(nextrank);
			__os__.marshal(message);
			__os__.marshal(result_flag);
			__os__.marshal(validate_result);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			retcode            = __os__.unmarshal_int();
			dungeonid          = __os__.unmarshal_int();
			result             = __os__.unmarshal_byte();
			extramoney         = __os__.unmarshal_int();
			// rank and nextrank are decoded into their existing instances, while message is
			// reassigned from unmarshal_String.
			__os__.unmarshal(rank);
			__os__.unmarshal(nextrank);
			message            = __os__.unmarshal_String();
			result_flag        = __os__.unmarshal_int();
			validate_result    = __os__.unmarshal_byte();
			return __os__;
		}
	}
	// 在副本中复活, client->server
	public class DungeonResurge : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// The reply class below uses 85.
		/// </summary>
		public const int PROTOCOL_TYPE = 84;
		public DungeonResurge() : base(PROTOCOL_TYPE, 1281, 1) {
		}
		public override object Clone()
		{
			DungeonResurge xx = new DungeonResurge();
			return xx;
		}
		/// <summary>
		/// The message has no fields, so nothing is written or read. It is identified only by its
		/// type number.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			return __os__;
		}
	}
	// 在副本中复活, server->client
	public class DungeonResurge_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 85;
		// 0 成功 
		public int retcode;
		// 消耗类型（0银币 1神格）
		public int cost_type;
		// 消耗数量
		public int cost_value;
		// 消耗物品id
		public int cost_item_id;
		public DungeonResurge_Re() : base(PROTOCOL_TYPE, 1282, 1) {
			retcode = 0;
			cost_type = 0;
			cost_value = 0;
			cost_item_id = 0;
		}
		public override object Clone()
		{
			DungeonResurge_Re xx = new DungeonResurge_Re();
			xx.retcode        = retcode;
			xx.cost_type      = cost_type;
			xx.cost_value     = cost_value;
			xx.cost_item_id   = cost_item_id;
			return xx;
		}
		/// <summary>
		/// Writes four ints in order: retcode, cost_type, cost_value, cost_item_id. unmarshal reads
		/// the same four in the same order.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(cost_type);
			__os__.marshal(cost_value);
			__os__.marshal(cost_item_id);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			retcode            = __os__.unmarshal_int();
			cost_type          = __os__.unmarshal_int();
			cost_value         = __os__.unmarshal_int();
			cost_item_id       = __os__.unmarshal_int();
			return __os__;
		}
	}
	// 副本扫荡, client->server
	public class DungeonWipe : LANRAREL.IO.Protocol
	{
		/// <summary>
		/// Type number 43 is passed to the base constructor together with 128 and 1.
		/// </summary>
		public const int PROTOCOL_TYPE = 43;
		/// <summary>
		/// regionid is written first, before dungeonid.
		/// </summary>
		public int regionid;
		// 地图id
		public int dungeonid;
		// 体力
		public int spirit;
		// 体力x来自后的时间
		public Int64 last_update_spirit_time;
		public DungeonWipe() : base(PROTOCOL_TYPE, 128, 1) {
			regionid = 0;
			dungeonid = 0;
			spirit = 0;
			last_update_spirit_time = 0;
		}
		public override object Clone()
		{
			DungeonWipe xx    = new DungeonWipe();
			xx.regionid       = regionid;
			xx.dungeonid      = dungeonid;
			xx.spirit         = spirit;
			xx.last_update_spirit_time = last_update_spirit_time;
			return xx;
		}
		/// <summary>
		/// The last two fields, spirit (int) and last_update_spirit_time (Int64), follow the same
		/// int-then-Int64 order used at the end of DungeonEnter.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(regionid);
			__os__.marshal(dungeonid);
			__os__.marshal(spirit);
			__os__.marshal(last_update_spirit_time);
			return __os__;
		}
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			regionid           = __os__.unmarshal_int();
			dungeonid          = __os__.unmarshal_int();
			spirit             = __os__.unmarshal_int();
			last_update_spirit_time = __os__.unmarshal_long();
			return __os__;
		}
	}
}
