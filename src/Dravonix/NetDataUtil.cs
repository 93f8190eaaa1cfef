/*
 * Converts between the server's wire structures (G-prefixed types, Login_Re, GRoleData, Octets)
 * and the client's in-memory Data* models, in both directions. At login, ToNetRoleData hands parts
 * of GRoleData to one converter per subsystem and collects the results in a NetRoleData holder.
 * ToDataSerial, ToLoginFriendPoint and ToDungeonActivityData read other fields of the same
 * Login_Re. Dungeon data is converted both ways: ToGeneratedDungeon builds a DataDungeon from a
 * GDungeon and ToGDungeon rebuilds the GDungeon. The monster list and drop index pass through the
 * configured monster order on each trip. The static GameData field is read only by ToGCardId;
 * every other method that uses the name data declares a local that hides it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LANRAREL.Realm.Data;
using LANRAREL.Common;
using LitJson;
using LANRAREL.Realm;
using Dravonix;

namespace Dravonix {

// 将网络数据结构与游戏内存数据结构相互转换
public class NetDataUtil {
    /// <summary>
    /// OnInit runs before the setters. The total login days are stored first, then each day listed
    /// in award_day is marked as already claimed.
    /// </summary>
    public static DataLoginAwardDays ToLoginAwardData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        DataLoginAwardDays data = new DataLoginAwardDays();
        data.OnInit();
        data.OnSetTotalLoginDay(rolestatus.login_total_days);
        foreach (int key in rolestatus.award_day) {
            data.OnAddGotAwardDay(key);
        }
        return data;
    }

    /// <summary>
    /// The sign-in state is initialised for the year and month of TimeMan's current date at
    /// conversion time. RefreshAwardType runs last, after both the signed and the signed-and-gained
    /// counts are set.
    /// </summary>
    public static DataSignInDays ToSignInData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        var now = Bean<TimeMan>.Instance.CurTimeDate();
        DataSignInDays data = new DataSignInDays();
        data.OnInit(now.Year, now.Month);
        data.OnSetSignedDayCount(rolestatus.sign_count);
        data.OnSetSignedAndGainedDayCount(rolestatus.sign_gain_count);
        data.RefreshAwardType();

        return data;
    }

    /// <summary>
    /// Each GActivity in the login reply goes through ToDungeonActivity. The Select is lazy, so the
    /// mapping runs only when OnSetDungeonActivities enumerates the sequence.
    /// </summary>
    public static DataDungeonActivities ToDungeonActivityData(Login_Re loginRe) {
        DataDungeonActivities dungeonActivities = new DataDungeonActivities();
        dungeonActivities.OnSetDungeonActivities(loginRe.activitys.Select(o => ToDungeonActivity(o)));
        return dungeonActivities;
    }

    /// <summary>
    /// Activity type 0 is ActivityBattleDrop. Any other value is treated as ActivityBattleGroupWeight.
    /// </summary>
    public static DataDungeonActivity ToDungeonActivity(GActivity act) {
        return new DataDungeonActivity {
            activityId = act.activity_id,
            type = act.activity_type == 0 ? DataDungeonActivity.ActivityType.ActivityBattleDrop : DataDungeonActivity.ActivityType.ActivityBattleGroupWeight,
            begin_date = act.begin_date,
            end_date = act.end_date,
            begin_time = act.begin_time,
            end_time = act.end_time,
            day_of_week = act.day_of_week
        };
    }

    public static DataInviteCode ToInviteCodeData(string code) {
        DataInviteCode data = new DataInviteCode();
        data.OnSetInviteCode(code);
        return data;
    }

    /// <summary>
    /// RefreshWhenDungeonPass is called before the claimed chapters are added from
    /// rolestatus.achievements, so it runs on a freshly initialised state with nothing claimed yet.
    /// </summary>
    public static DataChapterAwards ToChapterAwardsData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        DataChapterAwards data = new DataChapterAwards();
        data.OnInit();
        data.RefreshWhenDungeonPass();
        foreach (int key in rolestatus.achievements) {
            data.OnAddGotAwardChapter(key);
        }
        return data;
    }

    /// <summary>
    /// The six VIP values are passed to RefreshVipInfo by position, so their order must match its
    /// parameters. The month card expiry is assigned after that call and before RefreshAwardType
    /// runs.
    /// </summary>
    public static DataVip ToVipData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        DataVip data = new DataVip();
        data.OnInit();

        data.RefreshVipInfo(rolestatus.vip_exp, rolestatus.vip_gain_level, rolestatus.last_vip_free_lottery_time, rolestatus.last_vip_free_lottery_count, rolestatus.today_buy_money_count, rolestatus.today_buy_spirit_count);
        data.month_card_expired_time = rolestatus.month_card_expired_time;
        data.RefreshAwardType();
        
        return data;
    }

    /// <summary>
    /// The tutorial blob is read as consecutive marshalled ints until the stream ends, and only
    /// positive values are kept. For example, ints 3, 0, 7 give visitedTutorials [3, 7]. A null
    /// blob gives an empty list, not null.
    /// </summary>
    public static DataTutorialHistory ToTutorialHistory(Octets tuturials) {
        var data = new DataTutorialHistory();
        data.visitedTutorials = new List<int>();
        if (tuturials != null) {
            var buff = new OctetsStream(tuturials);
            while (!buff.eos()) {
                var new_state = buff.unmarshal_int();
                if (new_state > 0) {
                    data.visitedTutorials.Add(new_state);
                }
            }
        }
        return data;
    }

    /// <summary>
    /// A task with finish_count above zero is recorded as finished by id only. Every other task
    /// becomes an accepted task built by ToLoginTaskItemData, which returns null when the task id
    /// has no ConfTask.
    /// </summary>
    public static DataTask ToTaskData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        DataTask data = new DataTask();
        data.OnInit();
        foreach (var task in rolestatus.tasks) {
            if (task.finish_count > 0) {
                data.OnLoginInitFinishedTask(task.task_id);
            } else {
                data.OnLoginInitAcceptedTask(ToLoginTaskItemData(task));
            }
        }
        return data;
    }

    public static DataTaskItem ToAcceptTaskItemData(GTask task, ConfTask confTask) {
        DataTaskItem item = new DataTaskItem(confTask);
        return item;
    }

    /// <summary>
    /// Returns null when no ConfTask exists for the id. Progress comes only from the first
    /// achievement entry. With no entries, the item keeps its constructor default.
    /// </summary>
    public static DataTaskItem ToLoginTaskItemData(GTask task) {
        var conf = Config.Get<ConfTask>(task.task_id);
        if (conf != null) {
            if (task.achievements.Count > 0) {
                return new DataTaskItem(conf) {
                    now_finish_value = task.achievements.First().value
                };
            } else {
                return new DataTaskItem(conf);
            }
        }
        return null;
    }

    /// <summary>
    /// The last refresh time starts at 0. Only today's refresh count is copied from rolestatus.
    /// </summary>
    public static DataMarket ToMarketData(LANRAREL.Realm.Data.GRoleStatus rolestatus) {
        DataMarket data = new DataMarket();
        data.last_refresh_market_time = 0;
        data.today_refresh_market_count = rolestatus.today_refresh_market_count;
        return data;
    }

    /// <summary>
    /// 将网络数据类型列表转换为游戏内数据类型列表
    /// </summary>
    public static List<T> ToList<T>(LongVector vector) {
        // A null vector gives null, not an empty list, so callers must check the result. Each
        // element is cast to T, so a T the element does not convert to makes the cast throw at
        // runtime.
        if (vector == null)
            return null;
        var count = vector.Count;
        var result = new List<T>(count);
        for (int i = 0; i < count; ++i) {
            result.Add((T)vector[i]);
        }
        return result;
    }

    /// <summary>
    /// 将网络数据类型列表转换为游戏内数据类型列表
    /// </summary>
    public static List<T> ToList<T>(IntVector vector) {
        // Same rules as the LongVector overload: null in gives null out, and each element is cast
        // to T.
        if (vector == null)
            return null;
        var count = vector.Count;
        var result = new List<T>(count);
        for (int i = 0; i < count; ++i) {
            result.Add((T)vector[i]);
        }
        return result;
    }

    /// <summary>
    /// The GameData instance is used only by ToGCardId, which looks up the current role's cards by
    /// serial.
    /// </summary>
    private static readonly GameData data = Bean<GameData>.Instance;

    public static DataCard ToCard(GCard gcard) {
        Global.Assert(gcard != null);
        // Card id 0 marks an empty card, so null is returned. List-building callers such as the
        // RpcDataVector overload and ToCardData pass that null on.
        if (gcard.cardid == 0) {
            return null;
        }
        DataCard card = new DataCard(
            gcard.uuid,
            gcard.cardid,
            gcard.card_level,
            gcard.card_exp,
            gcard.card_evolve,
            gcard.card_equipe_slot1,
            gcard.card_equipe_slot2,
            gcard.card_equipe_slot3,
            gcard.card_equipe_slot4
        );
        return card;
    }

    /// <summary>
    /// A team member has no serial or experience, so both are passed as 0. Card id 0 gives null, as
    /// in the GCard overload.
    /// </summary>
    public static DataCard ToCard(LANRAREL.Realm.Data.GTeamMember gmember) {
        Global.Assert(gmember != null);
        if (gmember.card_id == 0) {
            return null;
        }
        DataCard card = new DataCard(
            0,      // serial
            gmember.card_id,
            gmember.card_level,
            0,      // exp
            gmember.card_evolve,
            gmember.card_equipe_slot1,
            gmember.card_equipe_slot2,
            gmember.card_equipe_slot3,
            gmember.card_equipe_slot4
        );
        return card;
    }
    /// <summary>
    /// Null results for empty cards stay in the list, so its length and positions match gcards.
    /// </summary>
    public static List<DataCard> ToCard(RpcDataVector<GCard> gcards) {
        var cards = new List<DataCard>();
        foreach (var g in gcards) {
            cards.Add(ToCard(g));
        }
        return cards;
    }

    /// <summary>
    /// Asserts that a role is loaded and that the serial exists in that role's card system. The
    /// wire card id is taken from the found card, and the serial becomes its uuid.
    /// </summary>
    public static GCardID ToGCardId(long serial) {
        Global.Assert(data.HasRole);
        var card = data.net.card.FindCard(serial);
        Global.Assert(card != null);
        return new GCardID() { cardid = card.id, uuid = serial };
    }
    /// <summary>
    /// Serials are converted one by one in list order, so every serial must pass ToGCardId's
    /// asserts.
    /// </summary>
    public static RpcDataVector<GCardID> ToGCardId(List<long> serials) {
        var gcards = new RpcDataVector<GCardID>();
        foreach (var s in serials) {
            gcards.Add(ToGCardId(s));
        }
        return gcards;
    }

    /// <summary>
    /// A null friend gives a default GRoleInfo instead of null. Its main card goes through ToGCard,
    /// which also turns null into an empty GCard.
    /// </summary>
    public static GRoleInfo ToGRoleInfo(DataFriend friend) {
        if (friend == null) {
            return new GRoleInfo();
        }
        return new GRoleInfo() {
            last_login_time = TimeUtil.DateToCTime(friend.last_login_time),
            level = friend.level,
            main_card = ToGCard(friend.main_card),
            roleid = friend.id,
            rolename = friend.Rolename,
            roletype = (byte)friend.type
        };
    }

    /// <summary>
    /// A null card gives an empty GCard. The level and the experience within the current level map
    /// to card_level and card_exp.
    /// </summary>
    public static GCard ToGCard(DataCard card) {
        if (card == null) {
            return new GCard();
        }
        return new GCard {
            uuid = card.serial,
            cardid = card.id,
            card_level = card.lv,
            card_exp = card.exp_in_current_lv,
            card_evolve = card.card_evolve,
            card_equipe_slot1 = card.card_equipe_slot1,
            card_equipe_slot2 = card.card_equipe_slot2,
            card_equipe_slot3 = card.card_equipe_slot3,
            card_equipe_slot4 = card.card_equipe_slot4
        };
    }
    /// <summary>
    /// Null array entries become empty GCards, so the vector keeps the same positions as the array.
    /// </summary>
    public static RpcDataVector<GCard> ToGCard(DataCard[] cards) {
        var gcards = new RpcDataVector<GCard>();
        foreach (var c in cards) {
            gcards.Add(ToGCard(c));
        }
        return gcards;
    }

    /// <summary>
    /// Slot 0 holds the leader and slots 1 to 4 hold the four members, the same layout that
    /// ToTeamData reads back.
    /// </summary>
    public static GTeam ToGTeam(DataRoleTeam team) {
        Global.Assert(team != null);
        return new GTeam() {
            teamid = team.id,
            leaderid = team.SerialOfMember(0),
            memberid1 = team.SerialOfMember(1),
            memberid2 = team.SerialOfMember(2),
            memberid3 = team.SerialOfMember(3),
            memberid4 = team.SerialOfMember(4)
        };
    }

    /// <summary>
    /// A null partner gives an empty GFriend. Otherwise the role info comes from ToGRoleInfo and
    /// the friend point is copied.
    /// </summary>
    public static GFriend ToGFriend(DataFriend partner) {
        if (partner == null) {
            return new GFriend();
        }
        return new GFriend() {
            role = ToGRoleInfo(partner),
            friendpoint = partner.friendpoint
        };
    }

    /// <summary>
    /// Asserts the pocket and its card list exist. Empty cards arrive as null from ToCard and are
    /// passed to AddCard as they are.
    /// </summary>
    public static DataCardSystem ToCardData(GCardPocket cardpocket) {
        Global.Assert(cardpocket != null && cardpocket.cards != null);
        var data = new DataCardSystem();
        foreach (var gcard in cardpocket.cards) {
            data.AddCard(ToCard(gcard));
        }
        return data;
    }

    public static DataRoleTeam ToTeamData(GTeam gteam) {
        Global.Assert(true);
        // The leader goes into slot 0 and the four members into slots 1 to 4, mirroring ToGTeam.
        DataRoleTeam data = new DataRoleTeam(1);
        data.id = gteam.teamid;
        data.SetMember(0, gteam.leaderid);
        data.SetMember(1, gteam.memberid1);
        data.SetMember(2, gteam.memberid2);
        data.SetMember(3, gteam.memberid3);
        data.SetMember(4, gteam.memberid4);
        return data;
    }

    /// <summary>
    /// Each team is passed to SetTeam in server order.
    /// </summary>
    public static DataTeamSystem ToTeamSystem(RpcDataVector<GTeam> gteams) {
        var data = new DataTeamSystem();
        foreach (var team in gteams) {
            data.SetTeam(ToTeamData(team));
        }
        return data;
    }

    /// <summary>
    /// Item id 0 means no item and gives null. The count is copied without a check.
    /// </summary>
    public static DataItem ToItem(GItem gitem) {
        if (gitem.itemid != 0) {
            return new DataItem(gitem.itemid, gitem.count);
        } else {
            return null;
        }
    }

    /// <summary>
    /// Both friends and pending requests go through ToFriend(GRoleInfo), so any entry with role id
    /// 0 is passed on as null.
    /// </summary>
    public static DataFriendList ToFriendSystem(RpcDataVector<GRoleInfo> friends, RpcDataVector<GRoleInfo> applylist) {
        var data = new DataFriendList();
        foreach (var friend in friends) {
            data.AddFriend(ToFriend(friend));
        }
        foreach (var v in applylist) {
            data.AddFriendRequest(ToFriend(v));
        }
        return data;
    }

    /// <summary>
    /// Asserts that the dungeon and its ConfDungeon exist. fightId and partner come from the
    /// caller, not from the packet. Battles, the drop index and the awards are converted by the
    /// helpers below.
    /// </summary>
    public static DataDungeon ToGeneratedDungeon(GDungeon dungeon, int fightId, DataCard partner) {
        Global.Assert(dungeon != null);
        var dungeonConf = Config.Get<ConfDungeon>(dungeon.dungeonid);
        Global.Assert(dungeonConf != null);

        return new DataDungeon() {
            dungeonId = dungeon.dungeonid,
            fightId = fightId,
            battleAndDrops = ToDungeonBattle(dungeon.battles),
            award = ToDungeonAward(dungeon.award, dungeon.firstclearaward),
            partner = partner,
            seed = dungeon.dungeon_random_seed
        };
    }

    /// <summary>
    /// Splits the result into two groups of fields. Cash, one item and one card come from the
    /// first-clear award, while exp, money, card exp and friend point come from the per-run award.
    /// </summary>
    static DataDungeon.Award ToDungeonAward(GDungeonAward award, GDungeonFirstClearAward firstClearAward) {
        return new DataDungeon.Award() {
            fullClearCashAward = firstClearAward.cash,
            fullClearItemAwardId = firstClearAward.item.itemid,
            fullClearItemAwardCount = firstClearAward.item.count,
            fullClearCardAwardSerial = firstClearAward.card.uuid,
            fullClearCardAwardId = firstClearAward.card.cardid,
            fullClearCardAwardLevel = firstClearAward.card.card_level,

            exp = award.exp,
            money = award.money,
            card_exp = award.card_exp,
            friendpoint = award.friendpoint
        };
    }

    /// <summary>
    /// Asserts the vector exists and converts each battle in order.
    /// </summary>
    static List<DataDungeon.BattleAndDrop> ToDungeonBattle(RpcDataVector<GBattle> gbattles) {
        Global.Assert(gbattles != null);
        var battleAndDrops = new List<DataDungeon.BattleAndDrop>();
        foreach (var b in gbattles) {
            battleAndDrops.Add(ToDungeonBattle(b));
        }
        return battleAndDrops;
    }

    static DataDungeon.BattleAndDrop ToDungeonBattle(GBattle gbattle) {
        Global.Assert(gbattle != null && gbattle.monsters != null);
        DataDungeon.Drop battleDrop = null;

        var monsters = new List<int>();
        // dropIndex starts at 0, so when no monster is flagged it stays 0. When several are
        // flagged, the last one wins.
        int dropIndex = 0;
        for (int i = 0; i < gbattle.monsters.Count; i++) {
            var monster = gbattle.monsters[i];
            Global.Assert(monster != null);
            monsters.Add(monster.monsterid);
            if (monster.dropped == 1) {
                dropIndex = i;
            }
        }
        // When the fight config defines an order for this monster count, both the id list and the
        // drop index are remapped with ToClient and ToClientIndex. Otherwise the server order is
        // kept.
        var monsterOrder = Config.fightconst.GetMonsterOrder(monsters.Count);
        if (monsterOrder != null) {
            monsters = monsterOrder.ToClient(monsters);
            dropIndex = monsterOrder.ToClientIndex(dropIndex);
        }

        if (gbattle.drop_card != null) {
            // A drop is created only when drop_card exists and holds either a card with non-zero
            // id and uuid or an item with positive id and count. For example, cardid 0 with itemid
            // 5 and count 2 gives a drop with itemId 5 and itemCount 2. Otherwise drop stays null.
            if ((gbattle.drop_card.cardid != 0 && gbattle.drop_card.uuid != 0)
                || (gbattle.drop_item.itemid > 0 && gbattle.drop_item.count > 0)) {
                battleDrop = new DataDungeon.Drop() {
                    serial = gbattle.drop_card.uuid,
                    cardId = gbattle.drop_card.cardid,
                    cardLevel = gbattle.drop_card.card_level,
                    itemId = gbattle.drop_item.itemid,
                    itemCount = gbattle.drop_item.count,
                    monsterIndex = dropIndex
                };
            }
        }

        return new DataDungeon.BattleAndDrop() {
            battleId = gbattle.battleid,
            drop = battleDrop,
            monsters = monsters
        };
    }

    /// <summary>
    /// Asserts that no dungeon id is 0. Entries with no ConfDungeon or a negative status are logged
    /// as warnings and skipped, so the client history can hold fewer dungeons than the server sent.
    /// </summary>
    static DataDungeonHistory ToDungeonHistoryData(RpcDataVector<GDungeonHistory> dungeonList) {
        var data = new DataDungeonHistory();
        foreach (GDungeonHistory gd in dungeonList) {
            Global.Assert(gd.dungeonid != 0, Result.DungeonIdIsZero);

            if (Config.Get<ConfDungeon>(gd.dungeonid) == null) {
                LogMan.Warning(Result.DungeonNotExist);
                continue;
            }

            bool bGotCheck = gd.status >= 0;
            if (!bGotCheck) {
                LogMan.Warning(Result.BadDataValue);
                continue;
            }

            data.SetDungeonStatus(gd.dungeonid, (DungeonStatus)(gd.status));
            data.SetDungeonTodayEnterCount(gd.dungeonid, gd.today_count, gd.today_cash_count);
        }
        return data;
    }
    /// <summary>
    /// Asserts that no region id is 0. Regions with no ConfRegion are logged and skipped, and only
    /// today's enter count is stored for the rest.
    /// </summary>
    static DataRegionHistory ToRegionHistoryData(RpcDataVector<GRegionHistory> regionList) {
        var data = new DataRegionHistory();
        foreach (GRegionHistory gr in regionList) {
            Global.Assert(gr.regionid != 0, Result.RegionIdIsZero);
            if (Config.Get<ConfRegion>(gr.regionid) == null) {
                LogMan.Warning(Result.RegionNotExist);
                continue;
            }

            data.SetRegionTodayEnterCount(gr.regionid, gr.today_count);
        }
        return data;
    }

    /// <summary>
    /// Rebuilds the GDungeon from a DataDungeon. The single Award is split back into per-run and
    /// first-clear parts. fightId and partner are not sent.
    /// </summary>
    public static GDungeon ToGDungeon(DataDungeon dungeon) {
        return new GDungeon() {
            dungeonid = dungeon.dungeonId,
            dungeon_random_seed = dungeon.seed,
            battles = ToGBattle(dungeon.battleAndDrops),
            award = ToGDungeonAward(dungeon.award),
            firstclearaward = ToGDungeonFirstClearAward(dungeon.award)
        };
    }

    static RpcDataVector<GBattle> ToGBattle(List<DataDungeon.BattleAndDrop> battleAndDrops) {
        RpcDataVector<GBattle> gbattles = new RpcDataVector<GBattle>();
        for (int i = 0; i < battleAndDrops.Count; i++) {
            gbattles.Add(ToGBattle(battleAndDrops[i]));
        }
        return gbattles;
    }

    static GBattle ToGBattle(DataDungeon.BattleAndDrop battleAndDrops) {
        var monsters = battleAndDrops.monsters;
        bool hasDrop = battleAndDrops.drop != null;
        // -1 marks a battle with no drop, so ToGMonster flags no monster. With a drop, the index
        // is remapped to server order together with the monster list.
        int dropIndex = hasDrop ? battleAndDrops.drop.monsterIndex : -1;

        var monsterOrder = Config.fightconst.GetMonsterOrder(monsters.Count);
        if (monsterOrder != null) {
            monsters = monsterOrder.ToServer(monsters);
            dropIndex = hasDrop ? monsterOrder.ToServerIndex(dropIndex) : -1;
        }
        RpcDataVector<GMonster> gmonsters = ToGMonster(monsters, dropIndex);
        // When there is no drop, the drop card and drop item are still sent, with every field set
        // to zero.
        return new GBattle {
            battleid = battleAndDrops.battleId,
            monsters = gmonsters,
            drop_card = new GCard {
                uuid = hasDrop ? battleAndDrops.drop.serial : 0,
                cardid = hasDrop ? battleAndDrops.drop.cardId : 0,
                card_level = hasDrop ? battleAndDrops.drop.cardLevel : 0
            },
            drop_item = new GItem {
                itemid = hasDrop ? battleAndDrops.drop.itemId : 0,
                count = hasDrop ? battleAndDrops.drop.itemCount : 0
            }
        };
    }

    /// <summary>
    /// Flags the monster whose position equals dropIndex. For example, 3 monsters with dropIndex 1
    /// give dropped values 0, 1, 0. A dropIndex of -1 or outside the list flags none.
    /// </summary>
    static RpcDataVector<GMonster> ToGMonster(List<int> monsters, int dropIndex) {
        RpcDataVector<GMonster> gmonsters = new RpcDataVector<GMonster>();
        for (int i = 0; i < monsters.Count; i++) {
            int monsterId = monsters[i];
            gmonsters.Add(new GMonster() {
                monsterid = monsterId,
                dropped = (byte)((dropIndex == i) ? 1 : 0)
            });
        }
        return gmonsters;
    }

    static GDungeonAward ToGDungeonAward(DataDungeon.Award award) {
        return new GDungeonAward() {
            card_exp = award.card_exp,
            exp = award.exp,
            friendpoint = award.friendpoint,
            money = award.money
        };
    }

    /// <summary>
    /// The card and item are rebuilt from the flat award fields. Any card fields beyond uuid, id
    /// and level keep their defaults.
    /// </summary>
    static GDungeonFirstClearAward ToGDungeonFirstClearAward(DataDungeon.Award award) {
        return new GDungeonFirstClearAward() {
            cash = award.fullClearCashAward,
            card = new GCard() {
                uuid = award.fullClearCardAwardSerial,
                cardid = award.fullClearCardAwardId,
                card_level = award.fullClearCardAwardLevel
            },
            item = new GItem() {
                itemid = award.fullClearItemAwardId,
                count = award.fullClearItemAwardCount
            }
        };
    }

    public static DataRankingItemTeam ToRankingItemTeamData(GTeamMember team) {
        DataRankingItemTeam data = new DataRankingItemTeam {
            card_id = team.card_id,
            card_level = team.card_level,
            index = team.index,
            card_evolve = team.card_evolve,
            card_equipe_slot1 = team.card_equipe_slot1,
            card_equipe_slot2 = team.card_equipe_slot2,
            card_equipe_slot3 = team.card_equipe_slot3,
            card_equipe_slot4 = team.card_equipe_slot4
        };
        return data;
    }

    /// <summary>
    /// Maps the role data carried by the login_re packet
    /// </summary>
    public static NetRoleData ToNetRoleData(LANRAREL.Realm.Data.GRoleData gRoleData) {
        // Each property is filled by a separate converter, and many of them read the same
        // rolestatus. Unknown dungeons and regions are dropped here through the history
        // converters.
        return new NetRoleData() {
            role = ToRoleData(gRoleData.rolebase.roleid, gRoleData.rolebase, gRoleData.rolestatus),
            cards = ToCardData(gRoleData.rolecardpocket),
            cardgallery = ToCardGallery(gRoleData.rolestatus),
            team = ToTeamSystem(gRoleData.roleteams),
            dungeons = ToDungeonHistoryData(gRoleData.roledungeonhistory),
            regions = ToRegionHistoryData(gRoleData.roleregionhistory),
            items = ToItemData(gRoleData.roleitems),
            friend = ToFriendSystem(gRoleData.friends, gRoleData.applylist),
            mails = ToMailSystem(gRoleData.mails),
            logindays = ToLoginAwardData(gRoleData.rolestatus),
            signindays = ToSignInData(gRoleData.rolestatus),
            in_dungeon_id = gRoleData.dungeonid,
            inviteCode = ToInviteCodeData(gRoleData.rolebase.invite_code),
            chapterawards = ToChapterAwardsData(gRoleData.rolestatus),
            tutorials = ToTutorialHistory(gRoleData.rolestatus.tutorial),
            vip = ToVipData(gRoleData.rolestatus),
            task = ToTaskData(gRoleData.rolestatus),
            market = ToMarketData(gRoleData.rolestatus)
        };
    }

    /// <summary>
    /// Mainly associated with login_re msg
    /// </summary>
    public static DataLoginAddFriendPoint ToLoginFriendPoint(Login_Re loginRe) {
        return new DataLoginAddFriendPoint() {
            from_friend_count = loginRe.daily_friendpoint,
            from_help = loginRe.friend_use_you_give_you_friendpoint,
            friend_helped = loginRe.friend_use_you_count
        };
    }

    /// <summary>
    /// Mainly associated with login_re msg
    /// Server would mark the version&timestamp of client resource into this one
    /// </summary>
    public static DataSerial ToDataSerial(Login_Re loginRe) {
        // The login timestamp is read from roledata.rolebase, so the reply must carry role data
        // for this to work.
        return new DataSerial() {
            login_serial = loginRe.dataserial,
            login_timestamp = loginRe.roledata.rolebase.last_login_time,
            client_version = loginRe.client_version,
            server_version = loginRe.server_version,
            resource_version = loginRe.resource_version,
            friend_timestamp = loginRe.friend_timestamp,
            mail_timestamp = loginRe.mail_timestamp,
            activity_version = loginRe.activity_version,
            broadcast_version = loginRe.broadcast_version
        };
    }

    /// <summary>
    /// game_step is always set to NormalGame. The spirit update time is narrowed to int by an
    /// explicit cast.
    /// </summary>
    static DataRoleSystem ToRoleData(long roleid, GRoleBase rolebase, GRoleStatus rolestatus) {
        return new DataRoleSystem() {
            id = roleid,
            game_step = GameStep.NormalGame,
            name = rolebase.rolename,
            level = rolestatus.level,
            exp = rolestatus.exp,
            cash = rolebase.cash,
            cashStatus = rolebase.cash_status,
            chargedCash = rolebase.cash_add,
            money = rolestatus.money,
            friendpoint = rolestatus.friendpoint,
            sp = rolestatus.spirit,
            medal = rolestatus.medal,
            friend_max_by_cash = rolestatus.friendlist_size_by_cash,
            last_sp_update = (int)rolestatus.last_update_spirit_time,
            init_cardId = rolebase.init_cardid
        };
    }

    /// <summary>
    /// Gained cards are applied first with false as the flag, then discovered cards, then cards
    /// whose gallery award was claimed.
    /// </summary>
    static DataCardGallery ToCardGallery(GRoleStatus rolestatus) {
        var gallery = new DataCardGallery();
        foreach (int cardId in rolestatus.gain_cards) {
            gallery.OnGetCard(cardId, false);
        }
        foreach (int cardId in rolestatus.discover_cards) {
            gallery.OnSeenCard(cardId);
        }
        foreach (int awardCardId in rolestatus.gallery) {
            gallery.OnGalleryAward(awardCardId);
        }
        return gallery;
    }

    /// <summary>
    /// Each server item entry is passed to AddItem with its id and count. A repeated id means one
    /// AddItem call per entry.
    /// </summary>
    public static DataItemSystem ToItemData(RpcDataVector<GItem> roleitems) {
        var data = new DataItemSystem();
        foreach (var item in roleitems) {
            data.AddItem(item.itemid, item.count, 0);
        }
        return data;
    }

    /// <summary>
    /// Builds one entry per GRoleInfo. Null results for role id 0 are kept, so positions match the
    /// input.
    /// </summary>
    static List<DataFriend> ToFriend(RpcDataVector<GRoleInfo> friends) {
        var data = new List<DataFriend>(friends.Count);
        foreach (GRoleInfo f in friends) {
            data.Add(ToFriend(f));
        }
        return data;
    }

    public static DataFriend ToFriend(GRoleInfo friend) {
        // Role id 0 means an empty entry and gives null. The main card goes through ToCard and is
        // null when its card id is 0.
        if (friend.roleid == 0) { return null; }

        return new DataFriend {
            id = friend.roleid,
            last_login_time = TimeUtil.CTimeToDate(friend.last_login_time),
            level = friend.level,
            main_card = ToCard(friend.main_card),
            rolename = friend.rolename,
            type = (DataFriend.Type)friend.roletype
        };
    }

    public static DataFriend ToFriend(GFriend friend) {
        // Gives null when the role is missing or its id is 0. Unlike the GRoleInfo overload, this
        // one also copies the friend point.
        if (friend.role == null || friend.role.roleid == 0) { return null; }

        return new DataFriend {
            id = friend.role.roleid,
            last_login_time = TimeUtil.CTimeToDate(friend.role.last_login_time),
            level = friend.role.level,
            main_card = ToCard(friend.role.main_card),
            rolename = friend.role.rolename,
            type = (DataFriend.Type)friend.role.roletype,
            friendpoint = friend.friendpoint
        };
    }

    /// <summary>
    /// Any non-zero read flag counts as read. The card and item are null when their ids are 0,
    /// because they go through ToCard and ToItem.
    /// </summary>
    public static DataMail ToMail(GMail mail) {
        return new DataMail {
            card = ToCard(mail.card),
            item = ToItem(mail.item),
            cash = mail.cash,
            friendpoint = mail.friendpoint,
            id = mail.mailid, // id是服务器内存数据，同邮箱类内使用
            mailtype = (DataMail.Type)mail.mailtype,
            money = mail.money,
            medal = mail.medal,
            isRead = mail.read == 0 ? false : true,
            src_roleid = mail.src_roleid,
            src_rolename = mail.src_rolename,
            text = mail.text,
            send_time = TimeUtil.CTimeToDate(mail.timestamp),
            burn_time = TimeUtil.CTimeToDate(mail.burn_timestamp)
        };
    }

    /// <summary>
    /// Mails are added in server order.
    /// </summary>
    static DataMailSystem ToMailSystem(RpcDataVector<GMail> mails) {
        var data = new DataMailSystem();
        foreach (GMail mail in mails) {
            data.Add(ToMail(mail));
        }
        return data;
    }
}

/// <summary>
/// Holds the per-subsystem client data built from one login's role data by ToNetRoleData.
/// </summary>
public class NetRoleData {
    public int in_dungeon_id;
    public DataRoleSystem role;
    public DataCardSystem cards;
    public DataCardGallery cardgallery;
    public DataTeamSystem team;
    public DataDungeonHistory dungeons;
    public DataRegionHistory regions;
    public DataItemSystem items;
    public DataFriendList friend;
    public DataMailSystem mails;
    public DataSignInDays signindays;
    public DataLoginAwardDays logindays;
    public DataInviteCode inviteCode;
    public DataChapterAwards chapterawards;
    public DataTutorialHistory tutorials;
    public DataVip vip;
    public DataTask task;
    public DataMarket market;

    /// <summary>
    /// True only when role data is present with a non-zero role id.
    /// </summary>
    public bool HaveRole {
        get {
            return role != null && role.id != 0;
        }
    }
}

}
