/*
 * Logs in, optionally kicking an existing session, and returns the role data, sync serial, login
 * friend points and dungeon activities. The remote path sends one Login request and builds the
 * result from Login_Re. When the account has no role, only the serial is filled and the rest stays
 * null. The local debug path loads a saved GameData from the current save folder and copies its
 * role data into a NetRoleData, with a fresh empty serial and empty extras.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskLoginAndSyncRole : DravonixNetworkTaskBase {
        private readonly bool kickLastUser;
        private readonly int dungeonid;
        private readonly int fightid;

        public class Result {
            public bool haveRole;
            public DataSerial serial;
            public NetRoleData data;
            public DataLoginAddFriendPoint login_friendpoint;
            public DataDungeonActivities dungeon_activities;
        }

        public TaskLoginAndSyncRole(bool kickLastUser, int dungeonid, int fightid) {
            this.kickLastUser = kickLastUser;
            this.dungeonid = dungeonid;
            this.fightid = fightid;
        }

        public override void LocalDebugRun() {
            GameData localRole = new GameData();
            // Reads into a new GameData object, not the global instance, using the save format
            // from the boot config.
            localRole.Read(Bean<UserMan>.Instance.GetCurrentSaveFolder(), AppConfig.boot.saveFormat);

            // Only these fields are copied; anything else in the saved data is not passed on.
            NetRoleData net = new NetRoleData {
                role = localRole.net.role,
                cards = localRole.net.card,
                cardgallery = localRole.net.cardgallery,
                team = localRole.net.team,
                dungeons = localRole.net.dungeons,
                regions = localRole.net.regions,
                items = localRole.net.items,
                friend = localRole.net.friend,
                mails = localRole.net.mails,
                logindays = localRole.net.logindays,
                signindays = localRole.net.signindays,
                inviteCode = localRole.net.inviteCode,
                chapterawards = localRole.net.chapterawards,
                tutorials = localRole.net.tutorials,
                vip = localRole.net.vip,
            };
            SetFinishAccept(new Result {
                haveRole = localRole.hasRole,
                serial = new DataSerial(),
                data = net,
                login_friendpoint = new DataLoginAddFriendPoint(),
                dungeon_activities = new DataDungeonActivities(),
            });
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.DATA_GET);
            Login p = new Login {
                force = kickLastUser ? 1 : 0,
                dungeonid = dungeonid,
                fightid = fightid,
            };
            Send(p);
            // Passes 0 to the base overload directly instead of the stored login serial that the
            // parameterless EndCommit uses.
            EndCommit(0);
        }

        private void OnLogin_Re(Login_Re p) {
            // A roleid of 0 means the account has no role; otherwise it must equal the id inside
            // the role data.
            Global.Assert(p.roleid == 0 || p.roleid == p.roledata.rolebase.roleid);
            Result result = new Result();
            result.serial = NetDataUtil.ToDataSerial(p);
            if (p.roleid != 0) {
                // have a role already
                result.haveRole = true;
                result.data = NetDataUtil.ToNetRoleData(p.roledata);
                result.login_friendpoint = NetDataUtil.ToLoginFriendPoint(p);
                result.dungeon_activities = NetDataUtil.ToDungeonActivityData(p);
                // Flags a broadcast sync when the serial's broadcast version differs from the
                // server's current one, the same comparison NeedSyncBroadcast makes.
                if (result.serial.broadcast_version != p.server_broadcast_version) {
                    result.serial.need_sync_broadcast = true;
                }
            } else {
                result.haveRole = false;
                result.data = null;
                result.login_friendpoint = null;
                result.dungeon_activities = null;
            }
            
            SetFinishAccept(result);
        }
    }
}
