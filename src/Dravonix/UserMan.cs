/*
 * Keeps the account and server context, maps it to a save folder, and handles server replies for
 * login, role creation, role deletion and tutorial sync. Each Commit method sends a request
 * through NetworkMan and registers a Recv handler, which updates GameData, writes the save and
 * broadcasts a role change. The Add methods push deferred commits onto a CommitQueue, where a
 * function returning null means nothing needs sending. A daily reboot check compares the stored
 * login time with a cutoff ten minutes past midnight.
 */
using UnityEngine;
using System;

namespace Dravonix
{
    // 管理所有和服务器交互的协议
    public class UserMan : Bean<UserMan>
    {
        public override void OnInit()
        {
            this.data = Bean<GameData>.Instance;
            this.net = Bean<NetworkMan>.Instance;
            this.role = Bean<RoleMan>.Instance;
        }

        public void SetCommitorUI(ICommitorUI ui)
        {
            this.ui = ui;
        }

        public void OnConnectServer(DataServer server)
        {
            this.data.net.SetDataServer(server);
        }

        public void OnLeaveServer()
        {
            this.data.net.ClearDataServer();
        }

        /// <summary>
        /// A zone id of 0 is treated as "no server data".
        /// </summary>
        public bool HasServerData()
        {
            return this.data.net.server.zoneid != 0;
        }

        public int GetServerID()
        {
            DataServer ser = this.data.net.server;
            return ser != null ? ser.serverid : 0;
        }

        public bool IsInBlockMode
        {
            get
            {
                return this.data.net.server.mode == 1;
            }
        }

        public void SetAccontId(string account)
        {
            this.account = account;
        }

        /// <summary>
        /// Falls back to "0" so the save folder path always has an account part.
        /// </summary>
        public string GetAccountId()
        {
            return string.IsNullOrEmpty(this.account) ? "0" : this.account;
        }


        /// <summary>
        /// The folder is keyed by the server selected in AppConfig, not by the connected server
        /// stored in GameData.
        /// </summary>
        public string GetCurrentSaveFolder()
        {
            return AppConfig.path.GetSaveFolder(AppConfig.server.GetSelectedServer().serverid, GetAccountId());
        }

        public bool HasRole()
        {
            return this.data.HasRole;
        }

        /// <summary>
        /// Main data and fight info are written to the same folder; the save format comes from boot
        /// config.
        /// </summary>
        public void WriteData()
        {
            using (new OProfiler("write data"))
            {
                string tmpFolder = this.GetCurrentSaveFolder();
                this.data.Write(tmpFolder, AppConfig.boot.saveFormat);
                this.data.WriteFightInfo(tmpFolder);
            }
        }

        public void ReadData()
        {
            using (new OProfiler("read data"))
            {
                this.data.Read(this.GetCurrentSaveFolder(), AppConfig.boot.saveFormat);
            }
        }

        public DataLocalFightInfo ReadFightInfo()
        {
            return this.data.ReadFightInfo(this.GetCurrentSaveFolder());
        }

        public void BuildAndLoadNewSave()
        {
            data.BuildAndLoadNewSave(AppConfig.path.GetSaveFolder(AppConfig.server.GetSelectedServer().serverid, GetAccountId()),
                AppConfig.boot.saveFormat);
        }

        public void ClearDataBeforeReboot()
        {
            // The role is cleared before writing, so the saved state has no role when the app
            // reboots.
            this.data.ClearRole();
            this.WriteData();
        }

        public bool NeedDailyReboot()
        {
            // A debug flag forces true. Otherwise a role must exist and the day-pass rule in
            // IsNeedDaypassReboot must hold.
            if (AppConfig.debug.alwaysDailyReboot)
            {
                return true;
            }

            return this.data.hasRole && this.IsNeedDaypassReboot();
        }

        public bool NeedSpanDayReLogin()
        {
            if (AppConfig.debug.alwaysDailyReboot)
            {
                return true;
            }

            return this.data.hasRole && this.IsNeedDaypassReboot();
        }

        public WaitResult<CommitResult> CommitLoginAndSyncRole(int dungeonid, int fightid)
        {
            return this.net.Commit<TaskLoginAndSyncRole.Result>(new TaskLoginAndSyncRole(false, dungeonid, fightid), this.RecvLoginSync, null);
        }

        /// <summary>
        /// Differs from CommitLoginAndSyncRole only by passing true as the first argument and zero
        /// dungeon and fight ids; all login variants share RecvLoginSync.
        /// </summary>
        public WaitResult<CommitResult> CommitForceLoginAndSyncRole()
        {
            return this.net.Commit<TaskLoginAndSyncRole.Result>(new TaskLoginAndSyncRole(true, 0, 0), this.RecvLoginSync, null);
        }

        public WaitResult<CommitResult> CommitLoginSpanDay()
        {
            return this.net.Commit<TaskLoginAndSyncRole.Result>(new TaskLoginAndSyncRole(false, 0, 0), this.RecvLoginSync, null);
        }

        public WaitResult<CommitResult> CommitCreateRole(string name, int teamIndex, string code)
        {
            return this.net.Commit<TaskRoleCreate.Result>(new TaskRoleCreate(name, teamIndex, code), this.RecvCreateRole, null);
        }

        public WaitResult<CommitResult> CommitDeleteRole(RoleMan roleMan)
        {
            return this.net.Commit<TaskRoleDelete.Result>(
                new TaskRoleDelete(Bean<GameData>.Instance.net.role.id),
                this.RecvDeleteRole,
                null);
        }

        public void AddCommitLocalChange(CommitQueue queue)
        {
            if (this.NeedCommitLocalHistory())
            {
                // The method is queued, not called, so CommitLocalTutorial re-checks for
                // differences when the queue actually runs it.
                queue.Add(this.CommitLocalTutorial);
            }

            if (Bean<MailMan>.Instance.CountOverdue() > 0)
            {
                queue.Add(Bean<MailMan>.Instance.CommitBurnOverdueMail);
            }
        }

        public void AddSyncServerChange(CommitQueue queue)
        {
            // 这些是在登录时获取
            queue.Add(() =>
            {
                return Bean<MailMan>.Instance.NeedSyncMail() ? Bean<MailMan>.Instance.CommitSyncMailList() : null;
            });

            queue.Add(() =>
            {
                return Bean<FriendMan>.Instance.NeedSyncFriend() ? Bean<FriendMan>.Instance.CommitSyncFriendList() : null;
            });

            queue.Add(() =>
            {
                return Bean<ActivityMan>.Instance.NeedSyncActivities() ? Bean<ActivityMan>.Instance.CommitSyncActivityList() : null;
            });

            // 通告同步
            queue.Add(() =>
            {
                return Bean<MailMan>.Instance.NeedSyncBroadcast() ? Bean<MailMan>.Instance.CommitSyncBroadcast() : null;
            });
        }

        public void AddDailyRebootCheck(CommitQueue queue)
        {
            queue.Add(() =>
            {
                // Skipped in local mode. When a reboot is due, it shows the reboot message and
                // returns an already-finished RejectNeedSyncData result instead of null.
                if (this.NeedDailyReboot() && !this.net.IsLocalMode)
                {
                    LogMan.Log("perform daily reboot");
                    this.ShowMessageBoxAndReboot(Result.DailyReboot);
                    return WaitResult<CommitResult>.CreateFinished(new CommitResult(CommitResult.Type.RejectNeedSyncData, 0, null));
                }
                else
                {
                    return null;
                }
            });
        }

        private void RecvLoginSync(TaskLoginAndSyncRole.Result result)
        {
            Global.Assert(result != null);
            // A reply that reports a role must carry role data.
            Global.Assert(!result.haveRole || result.data != null);

            if (result.haveRole)
            {
                this.data.hasRole = true;
                this.data.net.SetRole(result.data);
                // Ranking is replaced with a fresh instance on every login with a role.
                this.data.net.ranking = new DataRanking();
                this.data.net.ranking.OnInit();
                this.data.net.chapterawards.RefreshWhenDungeonPass();
                this.data.net.chapterawards.RefreshNumOfAwardsNew();

                this.data.net.ClearFriendRecommand();
                this.data.net.SetLoginFriendPoint(result.login_friendpoint);
                this.data.net.SetDungeonActivites(result.dungeon_activities);
                this.data.net.SetDataSerial(result.serial);

                // Local new-item markers are reconciled against the server's card and item lists.
                this.data.local.newState.RemoveRedundentCard(result.data.cards);
                this.data.local.newState.RemoveRedundentItem(result.data.items);

                // Net-derived local changes are cleared before tutorials are copied from the
                // server, so NeedCommitLocalHistory starts from the server's state.
                this.data.localchange.ClearNetData();
                this.data.localchange.SyncNetTutorials(this.data.net.tutorials);
            }
            else
            {
                this.ApplyClearRole();
                // The serial is stored in both branches, so it is saved even when the account has
                // no role.
                this.data.net.SetDataSerial(result.serial);
            }

            this.WriteData();
            this.role.BroadCastChangeEvent();
        }

        private void RecvCreateRole(TaskRoleCreate.Result result)
        {
            Global.Assert(result != null && result.data != null);
            // Creation expects no existing role; all local, fight and change data is wiped because
            // it belonged to no role or an earlier one.
            Global.Assert(!this.data.hasRole);

            this.data.hasRole = true;
            this.data.net.SetRole(result.data);
            this.data.net.ClearFriendRecommand();
            this.data.net.ClearLoginFriendPoint();

            this.data.net.serial.login_timestamp = result.login_time;

            this.data.net.ranking = new DataRanking();
            this.data.net.ranking.OnInit();

            this.data.local.Clear();
            this.data.localfight.Clear();
            this.data.localchange.Clear();

            this.WriteData();
            this.role.BroadCastChangeEvent();
        }

        private void RecvDeleteRole(TaskRoleDelete.Result result)
        {
            Global.Assert(result != null);

            this.ApplyClearRole();
            this.WriteData();
            this.role.BroadCastChangeEvent();
        }

        /// <summary>
        /// Recvs the tutorial set.
        /// </summary>
        /// <param name="result">Result.</param>
        private void RecvSetTutorial(TaskTutorialSet.Result result)
        {
            if (result != null && result.visited != null)
            {
                this.data.net.tutorials.visitedTutorials = result.visited;
                // Local tutorials become a clone of the server's, so NeedCommitLocalHistory
                // reports no difference until a new tutorial is visited.
                this.data.localchange.tutorials = this.data.net.tutorials.Clone();
                this.WriteData();
            }
        }

        private void ApplyClearRole()
        {
            this.data.hasRole = false;
            this.data.net.ClearRole();

            this.data.net.ClearFriendRecommand();
            this.data.net.ClearLoginFriendPoint();

            this.data.localchange.Clear();
            this.data.local.Clear();
            this.data.localfight.Clear();
        }

        /// <summary>
        /// True once now is past the 00:10 cutoff, if the login was on an earlier date or at or
        /// before the cutoff. Login yesterday 23:00 and now 00:05 gives false; now 00:15 gives
        /// true. Login today 00:05 and now 09:00 gives true; login today 08:00 and now 09:00 gives
        /// false.
        /// </summary>
        private bool IsNeedDaypassReboot()
        {
            if (!this.data.hasRole)
            {
                return false;
            }

            DateTime now = Bean<TimeMan>.Instance.CurTimeDate();
            DateTime login_date = TimeUtil.CTimeToDate(this.data.net.serial.login_timestamp);
            return ((login_date.Date != now.Date || login_date.TimeOfDay <= this.DayPassRebootTimeOfDay) && now.TimeOfDay > this.DayPassRebootTimeOfDay);
        }

        private void ShowMessageBoxAndReboot(Result reason)
        {
            if (this.ui != null)
            {
                this.ui.WaitShowNeedReboot(0, reason);
            }
        }

        private bool NeedCommitLocalHistory()
        {
            // Null means no tutorial was visited locally since the last sync, so there is nothing
            // to send.
            if (this.data.localchange.tutorials == null)
            {
                return false;
            }

            // localchange.tutorials != null 说明是访问过
            return this.data.localchange.tutorials.Different(this.data.net.tutorials);
        }

        /// <summary>
        /// 提交本地教程修改.
        /// </summary>
        /// <returns>The local tutorial.</returns>
        private WaitResult<CommitResult> CommitLocalTutorial()
        {
            if (this.NeedCommitLocalHistory())
            {
                return Bean<NetworkMan>.Instance.Commit<TaskTutorialSet.Result>(
                    new TaskTutorialSet(this.data.localchange.tutorials.visitedTutorials), this.RecvSetTutorial, null);
            }

            return null;
        }

        private GameData data;
        private ICommitorUI ui;
        private NetworkMan net;
        private RoleMan role;

        private string account;
        /// <summary>
        /// The cutoff the daily reboot check compares against, as a time of day.
        /// </summary>
        private readonly TimeSpan DayPassRebootTimeOfDay = TimeSpan.FromMinutes(10);
    }
}
