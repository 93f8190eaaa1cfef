/*
 * Per-account data grouped by subsystem, one field each, all created empty so none starts out
 * null. SetRole installs the subsystems of a loaded role and ClearRole resets most of them. Server
 * identity, serial, friend recommendations, login friend points and activities have their own
 * setters and clearers.
 */
namespace Dravonix
{
    [System.Serializable]
    public class DataNet
    {
        /// <summary>
        /// Dungeon id taken from the loaded role's in_dungeon_id; 0 means none, which
        /// IsServerInFight reads as not in a fight.
        /// </summary>
        public int server_in_fight_dungeon_id;

        public DataServer server = new DataServer();

        public DataSerial serial = new DataSerial();

        public DataRoleSystem role = new DataRoleSystem();

        public DataCardSystem card = new DataCardSystem();

        public DataCardGallery cardgallery = new DataCardGallery();

        public DataTeamSystem team = new DataTeamSystem();

        public DataDungeonHistory dungeons = new DataDungeonHistory();

        public DataRegionHistory regions = new DataRegionHistory();

        public DataItemSystem items = new DataItemSystem();

        public DataFriendList friend = new DataFriendList();

        public DataTutorialHistory tutorials = new DataTutorialHistory();

        public DataMailSystem mails = new DataMailSystem();

        public DataLottery lottery = new DataLottery();

        public DataRanking ranking = new DataRanking();

        public DataVip vip = new DataVip();

        public DataTask task = new DataTask();

        public DataMarket market = new DataMarket();

        public DataFriendRecommand fightFriendRecommand = new DataFriendRecommand();

        public DataLoginAddFriendPoint loginfriendpoint = new DataLoginAddFriendPoint();

        public DataSignInDays signindays = new DataSignInDays();

        public DataLoginAwardDays logindays = new DataLoginAwardDays();

        public DataDungeonActivities activities = new DataDungeonActivities();

        public DataInviteCode inviteCode = new DataInviteCode();

        public DataChapterAwards chapterawards = new DataChapterAwards();

        public bool IsServerInFight
        {
            get
            {
                return this.server_in_fight_dungeon_id != 0;
            }
        }

        /// <summary>
        /// Copies the four identity fields into the existing server object instead of keeping
        /// income, so references already held to server see the new values.
        /// </summary>
        public void SetDataServer(DataServer income)
        {
            this.server.zoneid = income.zoneid;
            this.server.userid = income.userid;
            this.server.mode = income.mode;
            this.server.serverid = income.serverid;
        }

        /// <summary>
        /// Zeroes the same four fields in place.
        /// </summary>
        public void ClearDataServer()
        {
            this.server.zoneid = 0;
            this.server.userid = 0L;
            this.server.mode = 0;
            this.server.serverid = 0;
        }

        public void SetDataSerial(DataSerial serial)
        {
            this.serial = serial;
        }

        /// <summary>
        /// Takes each subsystem object from save by reference. lottery, ranking,
        /// fightFriendRecommand, loginfriendpoint and activities are not set here.
        /// </summary>
        public void SetRole(NetRoleData save)
        {
            this.role = save.role;
            this.card = save.cards;
            this.cardgallery = save.cardgallery;
            this.team = save.team;
            this.dungeons = save.dungeons;
            this.regions = save.regions;
            this.items = save.items;
            this.friend = save.friend;
            this.mails = save.mails;
            this.logindays = save.logindays;
            this.signindays = save.signindays;
            this.inviteCode = save.inviteCode;
            this.chapterawards = save.chapterawards;
            this.tutorials = save.tutorials;
            this.vip = save.vip;
            this.task = save.task;
            this.market = save.market;
            this.server_in_fight_dungeon_id = save.in_dungeon_id;
        }

        /// <summary>
        /// Gives each role subsystem a new empty instance; server, serial, regions, lottery, vip,
        /// fightFriendRecommand, loginfriendpoint and activities keep their current objects.
        /// </summary>
        public void ClearRole()
        {
            this.role = new DataRoleSystem();
            this.card = new DataCardSystem();
            this.cardgallery = new DataCardGallery();
            this.team = new DataTeamSystem();
            this.dungeons = new DataDungeonHistory();
            this.items = new DataItemSystem();
            this.friend = new DataFriendList();
            this.mails = new DataMailSystem();
            this.tutorials = new DataTutorialHistory();
            this.logindays = new DataLoginAwardDays();
            this.signindays = new DataSignInDays();
            this.inviteCode = new DataInviteCode();
            this.chapterawards = new DataChapterAwards();
            this.ranking = new DataRanking();
            this.task = new DataTask();
            this.market = new DataMarket();
            this.server_in_fight_dungeon_id = 0;
        }

        public void ClearFriendRecommand()
        {
            // Empties the existing recommendation object in place rather than replacing it.
            this.fightFriendRecommand.Clear();
        }

        public void ClearLoginFriendPoint()
        {
            this.loginfriendpoint.Clear();
        }

        public void SetLoginFriendPoint(DataLoginAddFriendPoint fp)
        {
            // Replaces the object rather than updating it, so references taken earlier keep the
            // old data.
            this.loginfriendpoint = fp;
        }

        public void SetDungeonActivites(DataDungeonActivities acts)
        {
            this.activities = acts;
        }
    }
}
