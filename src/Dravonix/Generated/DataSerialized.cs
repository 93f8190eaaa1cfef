/*
 * Binary serialization for the game's saved data types, one serializer class per type, each with a
 * static Read and Write that move fields through a BinaryReader or BinaryWriter in a fixed order.
 * Every value starts with a boolean presence flag, so a null reference is stored as a single false
 * byte and read back as null. Nested values go through other serializer classes for strings,
 * lists, dictionaries and sub-objects, so writing a GameData walks the whole object graph and Read
 * must take bytes in exactly the same sequence. Enums are stored as 32-bit ints and DateTime as
 * ticks. Adding, removing or reordering a field means changing Read and Write together, and a
 * stream written before such a change will be misread.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using Dravonix;
using System.IO;
namespace Dravonix.Generated
{
/// <summary>
/// Serializes DataNewState: two 64-bit hash sets and two 32-bit hash sets interleaved, then an
/// int-to-int dictionary.
/// </summary>
public class DataNewStateSerializer {
public DataNewStateSerializer() {}
public static DataNewState Read(System.IO.BinaryReader o)
{
// A false flag means Write was given null; nothing else was written for this object, so the reader
// stops here.
if (!o.ReadBoolean())
return null;
// C# runs object-initializer assignments in textual order, so the order of these lines is the
// order bytes are consumed and must match Write field for field.
return new DataNewState
{cardIsNew = SerializableHash_Int64Serializer.Read(o),
dungeonDetailsVisited = SerializableHash_Int32Serializer.Read(o),
friendIsNew = SerializableHash_Int64Serializer.Read(o),
galleryGroupIsNew = SerializableHash_Int32Serializer.Read(o),
itemNewCount = SerializableDictionary_Int32_Int32Serializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataNewState d)
{
// The flag is written even for null so Read always has one boolean to consume at this position.
o.Write(d != null);
if (d == null)
return;
// The Int64, Int32, Int64, Int32 alternation here is what Read mirrors; swapping two calls that
// use different element types would misalign every later value.
SerializableHash_Int64Serializer.Write(o, d.cardIsNew);
SerializableHash_Int32Serializer.Write(o, d.dungeonDetailsVisited);
SerializableHash_Int64Serializer.Write(o, d.friendIsNew);
SerializableHash_Int32Serializer.Write(o, d.galleryGroupIsNew);
SerializableDictionary_Int32_Int32Serializer.Write(o, d.itemNewCount);
}
}



/// <summary>
/// Serializes DataRandomState as two ints; a non-null value takes 9 bytes (1 flag byte plus 4 for
/// count and 4 for curseed).
/// </summary>
public class DataRandomStateSerializer {
public DataRandomStateSerializer() {}
public static DataRandomState Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRandomState
{count = o.ReadInt32(),
curseed = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataRandomState d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.count);
o.Write(d.curseed);
}
}



/// <summary>
/// Serializes one DataRankingItem, including its nested team list and a TopListType enum stored as
/// an int.
/// </summary>
public class DataRankingItemSerializer {
public DataRankingItemSerializer() {}
public static DataRankingItem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRankingItem
{old_rank = o.ReadInt32(),
rank = o.ReadInt32(),
rankId = o.ReadInt32(),
roleId = o.ReadInt64(),
roleLevel = o.ReadInt32(),
roleName = StringSerializer.Read(o),
team = ListDataRankingItemTeamSerializer.Read(o),
type = (ConfTopList.TopListType)o.ReadInt32(),
value = o.ReadInt64()
};
}
public static void Write(System.IO.BinaryWriter o, DataRankingItem d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.old_rank);
o.Write(d.rank);
o.Write(d.rankId);
o.Write(d.roleId);
o.Write(d.roleLevel);
StringSerializer.Write(o, d.roleName);
// The team list is written inline in the middle of the item, so a reader must finish the whole
// list before it reaches type and value.
ListDataRankingItemTeamSerializer.Write(o, d.team);
// Writes the enum's underlying value as 4 bytes, matching the ReadInt32 cast in Read.
o.Write((int)d.type);
o.Write(d.value);
}
}



/// <summary>
/// Serializes one team entry of a ranking item; a non-null entry is a fixed 33 bytes, 1 flag byte
/// plus eight 4-byte ints.
/// </summary>
public class DataRankingItemTeamSerializer {
public DataRankingItemTeamSerializer() {}
public static DataRankingItemTeam Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRankingItemTeam
{card_equipe_slot1 = o.ReadInt32(),
card_equipe_slot2 = o.ReadInt32(),
card_equipe_slot3 = o.ReadInt32(),
card_equipe_slot4 = o.ReadInt32(),
card_evolve = o.ReadInt32(),
card_id = o.ReadInt32(),
card_level = o.ReadInt32(),
index = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataRankingItemTeam d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.card_equipe_slot1);
o.Write(d.card_equipe_slot2);
o.Write(d.card_equipe_slot3);
o.Write(d.card_equipe_slot4);
o.Write(d.card_evolve);
o.Write(d.card_id);
o.Write(d.card_level);
o.Write(d.index);
}
}



/// <summary>
/// Serializes DataRanking: three ranking-item lists with the last update time stored between the
/// second and third.
/// </summary>
public class DataRankingSerializer {
public DataRankingSerializer() {}
public static DataRanking Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRanking
{cookTopLists = SerializableListDataRankingItemSerializer.Read(o),
damageTopLists = SerializableListDataRankingItemSerializer.Read(o),
lastUpdateTime = new DateTime(o.ReadInt64()),
myRankInfo = SerializableListDataRankingItemSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataRanking d)
{
o.Write(d != null);
if (d == null)
return;
SerializableListDataRankingItemSerializer.Write(o, d.cookTopLists);
SerializableListDataRankingItemSerializer.Write(o, d.damageTopLists);
// Only Ticks is stored; the DateTimeKind is dropped.
o.Write(d.lastUpdateTime.Ticks);
SerializableListDataRankingItemSerializer.Write(o, d.myRankInfo);
}
}



/// <summary>
/// Serializes DataRegionHistory, whose only field is an int-to-int dictionary.
/// </summary>
public class DataRegionHistorySerializer {
public DataRegionHistorySerializer() {}
public static DataRegionHistory Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRegionHistory
{regions_today_enter_count = SerializableDictionary_Int32_Int32Serializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataRegionHistory d)
{
o.Write(d != null);
if (d == null)
return;
SerializableDictionary_Int32_Int32Serializer.Write(o, d.regions_today_enter_count);
}
}



/// <summary>
/// Serializes DataRoleSystem: fifteen fields, mostly ints, with id and last_sp_update as 64-bit
/// values, name as a string and game_step as an int-backed enum.
/// </summary>
public class DataRoleSystemSerializer {
public DataRoleSystemSerializer() {}
public static DataRoleSystem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataRoleSystem
{cash = o.ReadInt32(),
cashStatus = o.ReadInt32(),
chargedCash = o.ReadInt32(),
exp = o.ReadInt32(),
friend_max_by_cash = o.ReadInt32(),
friendpoint = o.ReadInt32(),
game_step = (GameStep)o.ReadInt32(),
id = o.ReadInt64(),
init_cardId = o.ReadInt32(),
last_sp_update = o.ReadInt64(),
level = o.ReadInt32(),
medal = o.ReadInt32(),
money = o.ReadInt32(),
name = StringSerializer.Read(o),
sp = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataRoleSystem d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.cash);
o.Write(d.cashStatus);
o.Write(d.chargedCash);
o.Write(d.exp);
o.Write(d.friend_max_by_cash);
o.Write(d.friendpoint);
// game_step goes out as its int value; Read casts it back to GameStep.
o.Write((int)d.game_step);
o.Write(d.id);
o.Write(d.init_cardId);
o.Write(d.last_sp_update);
o.Write(d.level);
o.Write(d.medal);
o.Write(d.money);
StringSerializer.Write(o, d.name);
o.Write(d.sp);
}
}



/// <summary>
/// Serializes DataRoleTeam as an int id followed by a list of 64-bit members.
/// </summary>
public class DataRoleTeamSerializer {
public DataRoleTeamSerializer() {}
public static DataRoleTeam Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
// The object is built with constructor argument 1, then id and member are assigned from the
// stream, so those two fields end up with the stored values.
return new DataRoleTeam(1)
{id = o.ReadInt32(),
member = ListInt64Serializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataRoleTeam d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.id);
ListInt64Serializer.Write(o, d.member);
}
}



/// <summary>
/// Serializes DataSerial: three version strings, four 64-bit values, four sync flags of one byte
/// each, then two more version strings.
/// </summary>
public class DataSerialSerializer {
public DataSerialSerializer() {}
public static DataSerial Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataSerial
{activity_version = StringSerializer.Read(o),
broadcast_version = StringSerializer.Read(o),
client_version = StringSerializer.Read(o),
friend_timestamp = o.ReadInt64(),
login_serial = o.ReadInt64(),
login_timestamp = o.ReadInt64(),
mail_timestamp = o.ReadInt64(),
need_sync_activity = o.ReadBoolean(),
need_sync_broadcast = o.ReadBoolean(),
need_sync_friend = o.ReadBoolean(),
need_sync_mail = o.ReadBoolean(),
resource_version = StringSerializer.Read(o),
server_version = StringSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataSerial d)
{
o.Write(d != null);
if (d == null)
return;
StringSerializer.Write(o, d.activity_version);
StringSerializer.Write(o, d.broadcast_version);
StringSerializer.Write(o, d.client_version);
o.Write(d.friend_timestamp);
o.Write(d.login_serial);
o.Write(d.login_timestamp);
o.Write(d.mail_timestamp);
o.Write(d.need_sync_activity);
o.Write(d.need_sync_broadcast);
o.Write(d.need_sync_friend);
o.Write(d.need_sync_mail);
StringSerializer.Write(o, d.resource_version);
StringSerializer.Write(o, d.server_version);
}
}



public class DataServerSerializer {
public DataServerSerializer() {}
public static DataServer Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataServer
{mode = o.ReadInt32(),
serverid = o.ReadInt32(),
userid = o.ReadInt64(),
zoneid = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataServer d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.mode);
o.Write(d.serverid);
o.Write(d.userid);
o.Write(d.zoneid);
}
}



/// <summary>
/// Serializes DataSettings: one string followed by five one-byte booleans.
/// </summary>
public class DataSettingsSerializer {
public DataSettingsSerializer() {}
public static DataSettings Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataSettings
{fakeIdentity = StringSerializer.Read(o),
isLocalMode = o.ReadBoolean(),
play_music = o.ReadBoolean(),
play_sound_effect = o.ReadBoolean(),
simplify_visual_effect = o.ReadBoolean(),
useFakeId = o.ReadBoolean()
};
}
public static void Write(System.IO.BinaryWriter o, DataSettings d)
{
o.Write(d != null);
if (d == null)
return;
StringSerializer.Write(o, d.fakeIdentity);
o.Write(d.isLocalMode);
o.Write(d.play_music);
o.Write(d.play_sound_effect);
o.Write(d.simplify_visual_effect);
o.Write(d.useFakeId);
}
}



/// <summary>
/// Serializes DataSignInDays: an int-keyed dictionary of DataSignItem, one boolean and two
/// counters.
/// </summary>
public class DataSignInDaysSerializer {
public DataSignInDaysSerializer() {}
public static DataSignInDays Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataSignInDays
{awards = SerializableDictionary_Int32_DataSignItemSerializer.Read(o),
needSignToday = o.ReadBoolean(),
signedAndGainDaysCount = o.ReadInt32(),
signedDaysCount = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataSignInDays d)
{
o.Write(d != null);
if (d == null)
return;
SerializableDictionary_Int32_DataSignItemSerializer.Write(o, d.awards);
o.Write(d.needSignToday);
o.Write(d.signedAndGainDaysCount);
o.Write(d.signedDaysCount);
}
}



/// <summary>
/// Serializes one DataSignItem; a non-null item is 1 flag byte, eight 4-byte ints, one boolean byte
/// and the 4-byte award type, 42 bytes in all.
/// </summary>
public class DataSignItemSerializer {
public DataSignItemSerializer() {}
public static DataSignItem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataSignItem
{card_id = o.ReadInt32(),
card_level = o.ReadInt32(),
cash = o.ReadInt32(),
day = o.ReadInt32(),
friendpoint = o.ReadInt32(),
itemCount = o.ReadInt32(),
itemId = o.ReadInt32(),
money = o.ReadInt32(),
show_real_icon = o.ReadBoolean(),
type = (DataSignItem.SignAwardType)o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataSignItem d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.card_id);
o.Write(d.card_level);
o.Write(d.cash);
o.Write(d.day);
o.Write(d.friendpoint);
o.Write(d.itemCount);
o.Write(d.itemId);
o.Write(d.money);
o.Write(d.show_real_icon);
o.Write((int)d.type);
}
}



/// <summary>
/// Serializes DataTaskItem, three of whose fields are enums stored as ints, plus two strings and a
/// bonus list.
/// </summary>
public class DataTaskItemSerializer {
public DataTaskItemSerializer() {}
public static DataTaskItem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataTaskItem
{awardType = (DataTaskItem.TaskAwardType)o.ReadInt32(),
finish_key = o.ReadInt32(),
finish_type = (TaskFinishType)o.ReadInt32(),
finish_value = o.ReadInt32(),
icon = StringSerializer.Read(o),
now_finish_value = o.ReadInt32(),
orderValue = o.ReadInt32(),
taskBonuses = ListConfTask_BonusSerializer.Read(o),
taskId = o.ReadInt32(),
taskName = StringSerializer.Read(o),
taskType = (TaskType)o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataTaskItem d)
{
o.Write(d != null);
if (d == null)
return;
o.Write((int)d.awardType);
o.Write(d.finish_key);
o.Write((int)d.finish_type);
o.Write(d.finish_value);
StringSerializer.Write(o, d.icon);
o.Write(d.now_finish_value);
o.Write(d.orderValue);
ListConfTask_BonusSerializer.Write(o, d.taskBonuses);
o.Write(d.taskId);
StringSerializer.Write(o, d.taskName);
o.Write((int)d.taskType);
}
}



/// <summary>
/// Serializes DataTask: a list of finished task ids and an int-keyed dictionary of task items.
/// </summary>
public class DataTaskSerializer {
public DataTaskSerializer() {}
public static DataTask Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataTask
{finishedTaskIds = SerializableListInt32Serializer.Read(o),
goingAcceptTasks = SerializableDictionary_Int32_DataTaskItemSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataTask d)
{
o.Write(d != null);
if (d == null)
return;
SerializableListInt32Serializer.Write(o, d.finishedTaskIds);
SerializableDictionary_Int32_DataTaskItemSerializer.Write(o, d.goingAcceptTasks);
}
}



/// <summary>
/// Serializes DataTeamSystem through the int-to-DataRoleTeam dictionary serializer below.
/// </summary>
public class DataTeamSystemSerializer {
public DataTeamSystemSerializer() {}
public static DataTeamSystem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataTeamSystem
{teams = Dictionary_Int32_DataRoleTeamSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataTeamSystem d)
{
o.Write(d != null);
if (d == null)
return;
Dictionary_Int32_DataRoleTeamSerializer.Write(o, d.teams);
}
}



public class DataTutorialHistorySerializer {
public DataTutorialHistorySerializer() {}
public static DataTutorialHistory Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataTutorialHistory
{visitedTutorials = ListInt32Serializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataTutorialHistory d)
{
o.Write(d != null);
if (d == null)
return;
ListInt32Serializer.Write(o, d.visitedTutorials);
}
}



/// <summary>
/// Serializes DataVipItem; vipBonusShow is a single bonus object, written separately from the
/// vipBonuses list.
/// </summary>
public class DataVipItemSerializer {
public DataVipItemSerializer() {}
public static DataVipItem Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataVipItem
{awardType = (DataVipItem.VipAwardType)o.ReadInt32(),
level = o.ReadInt32(),
needCash = o.ReadInt32(),
vipBonusShow = ConfVip_BonusSerializer.Read(o),
vipBonusShowName = StringSerializer.Read(o),
vipBonuses = ListConfVip_BonusSerializer.Read(o),
vipRights = ListStringSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, DataVipItem d)
{
o.Write(d != null);
if (d == null)
return;
o.Write((int)d.awardType);
o.Write(d.level);
o.Write(d.needCash);
ConfVip_BonusSerializer.Write(o, d.vipBonusShow);
StringSerializer.Write(o, d.vipBonusShowName);
ListConfVip_BonusSerializer.Write(o, d.vipBonuses);
ListStringSerializer.Write(o, d.vipRights);
}
}



/// <summary>
/// Serializes DataVip: counters, two 64-bit time values, an int-keyed dictionary of DataVipItem,
/// then the VIP exp and level.
/// </summary>
public class DataVipSerializer {
public DataVipSerializer() {}
public static DataVip Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
return new DataVip
{last_vip_free_lottery_count = o.ReadInt32(),
last_vip_free_lottery_time = o.ReadInt64(),
month_card_expired_time = o.ReadInt64(),
today_buy_money_count = o.ReadInt32(),
today_buy_spirit_count = o.ReadInt32(),
vipItems = SerializableDictionary_Int32_DataVipItemSerializer.Read(o),
vip_exp = o.ReadInt32(),
vip_gain_level = o.ReadInt32()
};
}
public static void Write(System.IO.BinaryWriter o, DataVip d)
{
o.Write(d != null);
if (d == null)
return;
o.Write(d.last_vip_free_lottery_count);
o.Write(d.last_vip_free_lottery_time);
o.Write(d.month_card_expired_time);
o.Write(d.today_buy_money_count);
o.Write(d.today_buy_spirit_count);
SerializableDictionary_Int32_DataVipItemSerializer.Write(o, d.vipItems);
o.Write(d.vip_exp);
o.Write(d.vip_gain_level);
}
}



/// <summary>
/// Serializes a Dictionary&lt;int, DataRoleTeam&gt; as presence flag, entry count, then count pairs
/// of int key and team record.
/// </summary>
public class Dictionary_Int32_DataRoleTeamSerializer {
public Dictionary_Int32_DataRoleTeamSerializer() {}
public static System.Collections.Generic.Dictionary<int,DataRoleTeam> Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
System.Collections.Generic.Dictionary<int,DataRoleTeam> t = null;
// The count comes straight from the stream; a negative value makes the Dictionary constructor
// throw ArgumentOutOfRangeException before any entry is read.
int count = o.ReadInt32();
// The count written by Write is used as the initial capacity, and the dictionary is built with the
// Int32EqualityComparer singleton instead of the default comparer.
t = new System.Collections.Generic.Dictionary<int,DataRoleTeam>(count, Singleton<Int32EqualityComparer>.Instance);
for (int i = 0; i < count; i++)
{
int k = o.ReadInt32();
// A value may be null, because DataRoleTeamSerializer writes its own presence flag for each team.
DataRoleTeam v = DataRoleTeamSerializer.Read(o);
// Add throws ArgumentException on a repeated key; a stream made by Write holds unique keys because
// it comes from a dictionary.
t.Add(k, v);
}
return t;
}
public static void Write(System.IO.BinaryWriter o, System.Collections.Generic.Dictionary<int,DataRoleTeam> d)
{
o.Write(d != null);
if (d == null)
return;
// The count goes first so Read knows how many pairs follow; for {1: team, 2: null} the stream is
// true, 2, 1, team bytes, 2, false.
int count = d.Count;
o.Write(count);
foreach (var entry in d)
{
o.Write(entry.Key);
DataRoleTeamSerializer.Write(o, entry.Value);
}
}
}



/// <summary>
/// Serializes the root GameData object, from which every other serializer here is reached.
/// </summary>
public class GameDataSerializer {
public GameDataSerializer() {}
public static GameData Read(System.IO.BinaryReader o)
{
if (!o.ReadBoolean())
return null;
// hasRole is read first, then the local, local-change, local-fight, network and settings sections,
// each with its own presence flag.
return new GameData
{hasRole = o.ReadBoolean(),
local = DataLocalSerializer.Read(o),
localchange = DataLocalChangeSerializer.Read(o),
localfight = DataLocalFightSerializer.Read(o),
net = DataNetSerializer.Read(o),
settings = DataSettingsSerializer.Read(o)
};
}
public static void Write(System.IO.BinaryWriter o, GameData d)
{
o.Write(d != null);
if (d == null)
return;
// This is the top-level write order; the section serializers below it must run in this sequence
// for Read to line up.
o.Write(d.hasRole);
DataLocalSerializer.Write(o, d.local);
DataLocalChangeSerializer.Write(o, d.localchange);
DataLocalFightSerializer.Write(o, d.localfight);
DataNetSerializer.Write(o, d.net);
DataSettingsSerializer.Write(o, d.settings);
}
}

}
