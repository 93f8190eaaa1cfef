/*
 * Creates a new role from a name, a starting team choice and an invite code. The remote path sends
 * the name, the chosen team's leader card id and the code. The returned role data becomes a
 * NetRoleData, along with the last login time. The local debug path builds the whole role locally:
 * a random id at level 1, empty histories and systems, and cards plus a team from the configured
 * starting choice.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class TaskRoleCreate : DravonixNetworkTaskBase {
        private string roleName;
        private int teamChoiceIndex;
        private string inviteCode;

        public class Result {
            public NetRoleData data;
            public long login_time;
        }

        public TaskRoleCreate(string roleName, int teamChoiceIndex, string code) {
            this.roleName = roleName;
            this.inviteCode = code;
            this.teamChoiceIndex = teamChoiceIndex;
        }

        public override void LocalDebugRun() {
            NetRoleData dataCopy = new NetRoleData();
            dataCopy.role = LocalCreateRole();
            dataCopy.dungeons = LocalCreateDungeons();
            dataCopy.regions = LocalCreateRegions();
            LocalCreateCardAndTeam(out dataCopy.cards, out dataCopy.team);
            dataCopy.cardgallery = new DataCardGallery();
            dataCopy.items = new DataItemSystem();
            dataCopy.friend = new DataFriendList();
            dataCopy.mails = new DataMailSystem();
            dataCopy.task = NetDataUtil.ToTaskData(new LANRAREL.Realm.Data.GRoleStatus());
            dataCopy.vip = NetDataUtil.ToVipData(new LANRAREL.Realm.Data.GRoleStatus());
            dataCopy.chapterawards = NetDataUtil.ToChapterAwardsData(new LANRAREL.Realm.Data.GRoleStatus());

            SetFinishAccept(new Result { data = dataCopy });
        }

        /// <summary>
        /// The leader goes into team slot 0, then each non-zero member id fills the next slot. Each
        /// card takes the current nextserial, which is then incremented. Example: with nextserial
        /// at 1 and members 11, 0 and 12, the leader gets serial 1 in slot 0, 11 gets 2 in slot 1
        /// and 12 gets 3 in slot 2. Entries in choice.cards are added at their configured level but
        /// never placed in the team.
        /// </summary>
        private void LocalCreateCardAndTeam(out DataCardSystem cards, out DataTeamSystem teamSys) {
            cards = new DataCardSystem();
            teamSys = new DataTeamSystem();
            DataRoleTeam team = new DataRoleTeam(1);
            // teamChoiceIndex must name a valid entry before it is used to index init_team_choice.
            Global.Assert(Config.rolecreate.IsValidInitTeamChoice(teamChoiceIndex));
            ConfNewRoleTeam choice = Config.rolecreate.init_team_choice[teamChoiceIndex];
            int seq = 0;
            cards.AddCard(new DataCard(cards.nextserial, choice.leaderid, 1, 0, 0, 0, 0, 0, 0));
            team.SetMember(seq, cards.nextserial);
            cards.nextserial++;
            seq++;
            foreach (int cardid in choice.memberids) {
                if (cardid == 0) {
                    continue;
                }
                cards.AddCard(new DataCard(cards.nextserial, cardid, 1, 0, 0, 0, 0, 0, 0));
                team.SetMember(seq, cards.nextserial);
                cards.nextserial++;
                seq++;
            }

            foreach (ConfNewRoleTeam.Card card in choice.cards) {
                if (card == null || card.id == 0) {
                    continue;
                }
                cards.AddCard(new DataCard(cards.nextserial, card.id, card.lv, 0, 0, 0, 0, 0, 0));
                cards.nextserial++;
            }

            teamSys.SetTeam(team);
        }

        private DataDungeonHistory LocalCreateDungeons() {
            return new DataDungeonHistory();
        }

        private DataRegionHistory LocalCreateRegions() {
            return new DataRegionHistory();
        }

        private DataRoleSystem LocalCreateRole() {
            return new DataRoleSystem { id = MakeRandomRoleId(), game_step = GameStep.NormalGame, name = roleName, level = 1 };
        }

        private int MakeRandomRoleId() {
            // Scales Rand.Random() by 1e9 in float arithmetic and truncates the result to int.
            return (int)(1e9f * Rand.Random());
        }

        protected override void RemoteTaskBegin() {
            BeginCommit(TransactionType.ROLE_CREATE);
            // Only the leader's card id from the chosen team is sent, not the members or the extra
            // cards.
            RoleCreate p = new RoleCreate {
               rolename = this.roleName,
               init_cardid = Config.rolecreate.init_team_choice[teamChoiceIndex].leaderid,
               invite_code = inviteCode,
            };
            Send(p);
            EndCommit();
        }

        private void OnRoleCreate_Re(RoleCreate_Re p){
            // Both userid and roleid must be non-zero in the reply.
            Global.Assert(p.userid != 0 && p.roleid != 0);
            
            NetRoleData data = NetDataUtil.ToNetRoleData(p.roledata);
            SetFinishAccept(new Result { data = data, login_time = p.roledata.rolebase.last_login_time});
        }
    }
}
