using System.Linq;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// The client's network jobs against the game-server stand-in: Manager.Commit* -> NetworkMan -> Commitor ->
    /// NetworkTask -> GameLinker -> LANRAREL -> socket, replies pumped by NetworkMan.Update on the test's thread.
    /// </summary>
    [Collection("Config")]
    public class ServerTests
    {
        [Fact]
        public void ConnectHandshakeAndLoginOfANewIdentityFindNoRole()
        {
            // An exception on the worker thread is rethrown here with its stack trace kept, so an
            // assertion failed inside the body still fails this test.
            ServerKit.OnFreshThread(() =>
            {
                using (ServerKit kit = new ServerKit())
                {
                    kit.JoinClient(false);
                    // The identity is a fresh Guid-based string, so the server has never seen it
                    // and the login can only answer with no role.
                    CommitResult login = kit.Run("login", Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0));

                    Assert.Equal(NetworkState.Online, Bean<NetworkMan>.Instance.NetState);
                    // IsType fails the test if the result is of another type, and otherwise
                    // returns it cast so haveRole can be read.
                    Assert.False(Assert.IsType<TaskLoginAndSyncRole.Result>(login.result).haveRole);
                    Assert.False(Bean<GameData>.Instance.HasRole);
                }
            });
        }

        [Fact]
        public void CommitWhileAConnectIsStillInProgressIsRejectedAtOnce()
        {
            ServerKit.OnFreshThread(() =>
            {
                using (ServerKit kit = new ServerKit())
                {
                    kit.JoinClient(false);
                    // The returned WaitResult is dropped: this commit only serves to put the link
                    // into its connecting state.
                    Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0);
                    // The disconnect drops that commit; the link is still connecting until the next update.
                    Bean<NetworkMan>.Instance.Disconnect();

                    WaitResult<CommitResult> login = Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0);

                    // Finished without a single NetworkMan.Update, so the rejection comes from the
                    // client side and not from any server reply.
                    Assert.True(login.IsFinished);
                    Assert.Equal(CommitResult.Type.Reject, login.Result.type);
                }
            });
        }

        [Fact]
        public void ConnectToAHostNameEndsAsConnectionLost()
        {
            ServerKit.OnFreshThread(() =>
            {
                // Passing false starts no server, but the config and port are still set, so
                // JoinClient works as usual.
                using (ServerKit kit = new ServerKit(false))
                {
                    // ActiveIO takes only a literal address, so its setup throws before connecting.
                    Config.serverconst.server_list[0].address_list[0].address = "localhost";
                    kit.JoinClient(false);
                    // This stays null until the callback handed to ConnectSetup runs; PumpUntil
                    // keeps updating NetworkMan until then, or fails after 10 s.
                    RunOnceResult connect = null;
                    Bean<NetworkCore>.Instance.ConnectOnline(new ConnectSetup(new ConnectInfo(Config.serverconst.server_list[0], kit.Identity, 0, "test",
                        "", "", "", Config.serverconst.server_status_url, null), r => connect = r));

                    kit.PumpUntil("connect", () => connect != null);
                    Assert.Equal(RunOnceResult.Type.ConnectionLost, connect.type);
                    Assert.Equal(NetworkState.NotConnected, Bean<NetworkMan>.Instance.NetState);
                }
            });
        }

        [Fact]
        public void RoleCreatedOnTheServerIsSeenByTheNextLoginAfterAReconnect()
        {
            ServerKit.OnFreshThread(() =>
            {
                using (ServerKit kit = new ServerKit())
                {
                    kit.JoinClient(false);
                    kit.Run("login", Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0));
                    // The name contains a non-ASCII letter, and the login after the reconnect must
                    // read it back unchanged.
                    kit.Run("role create", Bean<UserMan>.Instance.CommitCreateRole("Ærin", 0, ""));
                    Assert.True(Bean<GameData>.Instance.HasRole, "role create: the client holds no role");
                    ConfNewRoleTeam choice = Config.rolecreate.init_team_choice[0];
                    // Expected card count is the leader plus each non-zero member id plus each
                    // non-null card with a non-zero id; for example, member ids {5, 0, 7} and
                    // cards {9, null} give 1 + 2 + 1 = 4.
                    int cards = 1 + choice.memberids.Count(id => id != 0) + choice.cards.Count(c => c != null && c.id != 0);

                    // A reconnect binds the new connection to the handshake identity.
                    Bean<NetworkMan>.Instance.Disconnect();
                    // Waiting for the link to be fully down makes the next commit open a new
                    // connection rather than reuse or collide with the old one.
                    kit.PumpUntil("disconnect", () => Bean<NetworkMan>.Instance.IsNotInAnyConnection);
                    CommitResult login = kit.Run("login after reconnect", Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0));

                    TaskLoginAndSyncRole.Result result = Assert.IsType<TaskLoginAndSyncRole.Result>(login.result);
                    Assert.True(result.haveRole, "login after role create: no role");
                    Assert.Equal("Ærin", result.data.role.name);
                    Assert.Equal(cards, result.data.cards.Count);
                    // Member 0 of the default team is looked up by serial in the returned card
                    // list, and its card id must be the chosen team's leader id.
                    Assert.Equal(choice.leaderid, result.data.cards.FindCard(result.data.team.DefaultTeam.SerialOfMember(0)).id);
                }
            });
        }

        [Fact]
        public void ManagerSyncRequestsReachTheirAnswersAndResults()
        {
            ServerKit.OnFreshThread(() =>
            {
                using (ServerKit kit = new ServerKit())
                {
                    kit.JoinClient(false);
                    kit.Run("login", Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0));
                    kit.Run("role create", Bean<UserMan>.Instance.CommitCreateRole("Ærin", 0, ""));

                    // Run already asserts each job was accepted; only RankMan gets an extra check,
                    // that its callback was actually called.
                    kit.Run("TimeMan sync time", Bean<TimeMan>.Instance.CommitSyncTime());
                    kit.Run("MailMan mail list", Bean<MailMan>.Instance.CommitSyncMailList());
                    kit.Run("FriendMan friend list", Bean<FriendMan>.Instance.CommitSyncFriendList());
                    kit.Run("ActivityMan activity list", Bean<ActivityMan>.Instance.CommitSyncActivityList());
                    bool ranked = false;
                    kit.Run("RankMan top list", Bean<RankMan>.Instance.CommitRequireTopListData(() => ranked = true));
                    Assert.True(ranked, "RankMan top list: no result handed on");
                }
            });
        }

        [Fact]
        public void ManagerActionsReachTheirAnswersAndResults()
        {
            ServerKit.OnFreshThread(() =>
            {
                using (ServerKit kit = new ServerKit())
                {
                    kit.JoinClient(false);
                    kit.Run("login", Bean<UserMan>.Instance.CommitLoginAndSyncRole(0, 0));
                    kit.Run("role create", Bean<UserMan>.Instance.CommitCreateRole("Ærin", 0, ""));
                    // Online mode: every effect checked inside must come from the server's
                    // answers.
                    RunManagerActions(kit, false);
                }
            });
        }

        /// <summary>
        /// The actions of CardMan, DungeonMan (a start, the fight played through FightServer, the finish),
        /// ItemMan, LotteryMan, TaskMan, VipMan and billing, each through its manager as the game calls it.
        /// </summary>
        static void RunManagerActions(ServerKit kit, bool localMode)
        {
            GameData data = Bean<GameData>.Instance;

            // The leader's serial and the money before the upgrade are captured so the charge can
            // be checked exactly: 10 less afterwards.
            long leader = data.net.team.DefaultTeam.SerialOfMember(0);
            int money = data.net.role.money;
            TaskCardUpgrade.Result upgraded = null;
            kit.Run("CardMan upgrade card", Bean<CardMan>.Instance.CommitUpgradeCard(leader, 10, 1, r => upgraded = r));
            Assert.True(upgraded != null && upgraded.upgraded.serial == leader, "CardMan upgrade card: no upgraded card");
            Assert.True(money - 10 == data.net.role.money, "CardMan upgrade card: money not charged");

            Result started = Result.None;
            DataDungeon dungeon = null;
            kit.Run("DungeonMan start dungeon", Bean<DungeonMan>.Instance.CommitStartDungeon(new MapDungeon { regionid = 1, dungeonid = 1 }, 0,
                data.net.team.DefaultTeam, (r, d) => { started = r; dungeon = d; }));
            // The server is expected to hand out dungeon 1 of region 1 with exactly two battles.
            Assert.True(started == Result.Success && dungeon != null && dungeon.BattleCount == 2, "DungeonMan start dungeon: " + started);
            FightServer fight = Bean<FightServer>.Instance;
            fight.Start(dungeon, Bean<FightMan>.Instance.CreateFightTeam(dungeon), false, DataLocalFight.Type.Normal);
            // At most 300 moves, each the best one the fight finds; the loop also stops on a win
            // or a failed state, and a fight still running after 300 moves is reported as not won.
            for (int i = 0; i < 300 && !fight.IsWin() && data.localfight.state.state != DataDungeonState.State.Failed; i++)
            {
                DataCellPosPair move = fight.FindBestMove();
                fight.MoveCell(move.Pos1, move.Pos2);
            }
            bool win = fight.IsWin();
            TaskDungeonFinish.Result finished = null;
            kit.Run("DungeonMan finish dungeon", Bean<DungeonMan>.Instance.CommitFinishDungeon(dungeon.dungeonId, dungeon.fightId, win, false,
                data.localfight.log, data.localfight.log.result.Clone(), r => finished = r));
            // The server's finish result must echo the win flag the client sent, and the local
            // fight must be released.
            Assert.True(finished != null && finished.win == win, "DungeonMan finish dungeon: the result is not the fight's");
            Assert.False(data.localfight.IsInFight(), "DungeonMan finish dungeon: the fight is still held");
            // Exit leaves FightServer out of the fight before the next actions.
            fight.Exit();

            // The debug command puts exactly 2 of the item in the bag, so the count after using
            // one is known.
            kit.Run("ItemMan add item (debug command)", Bean<DebugCommitMan>.Instance.CommitAddItem(ItemId, 2));
            Assert.True(data.net.items.Count(ItemId) == 2, "ItemMan add item (debug command): not in the bag");
            kit.Run("ItemMan use item", Bean<ItemMan>.Instance.CommitUseItem(new DataItem(ItemId, 1)));
            // Using one leaves 1 online, while local mode expects the count to stay at 2.
            Assert.True(data.net.items.Count(ItemId) == (localMode ? 2 : 1), "ItemMan use item: wrong count left");

            int cards = data.net.card.Count;
            TaskCardLottery.Result drawn = null;
            kit.Run("LotteryMan lottery", Bean<LotteryMan>.Instance.CommitLottery(LotteryType.LotteryType_FriendShip, false, r => drawn = r));
            // The pack must grow by exactly the number of cards the draw returned.
            Assert.True(drawn != null && data.net.card.Count == cards + drawn.cards.Count, "LotteryMan lottery: drawn cards not in the pack");

            kit.Run("TaskMan finish task", Bean<TaskMan>.Instance.CommitTaskFinish(1));
            // In local mode the finished-task list is not checked at all.
            Assert.True(localMode || data.net.task.finishedTaskIds.Contains(1), "TaskMan finish task: task 1 not finished");

            kit.Run("VipMan vip award", Bean<VipMan>.Instance.CommitVipAward(1));
            // Online the award raises the gained VIP level to 1; locally it is expected to stay at
            // 0.
            Assert.True(data.net.vip.vip_gain_level == (localMode ? 0 : 1), "VipMan vip award: wrong award level");

            TaskBilling billing = new TaskBilling("", 0, 1011L, "order", 1, 600, Config.serverconst.server_list[0].serverid, "");
            bool? unpaid = null;
            // On success unpaid becomes false; on failure it records NonePayRecordFound from the
            // task.
            WaitResult<CommitResult> paid = Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskBilling.Result>(billing,
                r => unpaid = false, (c, r) => unpaid = billing.NonePayRecordFound);
            // PumpUntil is used instead of Run because Run asserts acceptance, and this payment
            // must be refused.
            kit.PumpUntil("billing", () => paid.IsFinished);
            Assert.False(paid.Result.IsAccpeted, "billing: a payment was accepted");
            // Online, the refusal must say no pay record was found; locally, unpaid must end up
            // false.
            Assert.True(unpaid == !localMode, "billing: not refused as unpaid");
        }

        /// <summary>
        /// The same item id is used both to add and to use the item, so the bag counts refer to one
        /// stack.
        /// </summary>
        const int ItemId = 1;

        [Fact]
        public void LocalModeRunsEachTasksLocalDebugRunWithNoSocket()
        {
            ServerKit.OnFreshThread(() =>
            {
                // No server is started: every job here must finish through its local run alone.
                using (ServerKit kit = new ServerKit(false))
                {
                    kit.JoinClient(true);
                    // In local mode no login comes first; the role is created directly.
                    kit.Run("local time sync", Bean<TimeMan>.Instance.CommitSyncTime());
                    kit.Run("local role create", Bean<UserMan>.Instance.CommitCreateRole("Ærin", 0, ""));
                    Assert.True(Bean<GameData>.Instance.HasRole, "local role create: the client holds no role");
                    kit.Run("local mail list", Bean<MailMan>.Instance.CommitSyncMailList());
                    RunManagerActions(kit, true);

                    // After all the jobs the client never went online, so none of them used a
                    // socket.
                    Assert.Equal(NetworkState.NotConnected, Bean<NetworkMan>.Instance.NetState);
                }
            });
        }
    }
}
