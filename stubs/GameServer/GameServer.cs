// Stand-in for the game's server. A game's server is not rebuilt: this is a plain stand-in that lets the
// client's network jobs run. It listens on 127.0.0.1 at the port given on its command line, speaks through the
// project's own LANRAREL classes (one codec for both ends), runs the handshake as TaskConnectOnline expects it,
// and answers each request with its _Re filled plainly from the request. What a client creates is kept for the
// life of the process, bound to the identity of the handshake.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using Dravonix;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix.GameServer
{
	public class GameServer : Manager
	{
		/// <summary>Returned in Billing_Re: no payment record (TaskBilling.NonePayRecordFound). The stand-in never sees a payment.</summary>
		public const int RETCODE_NO_PAY_RECORD = 18002;
		const int RETCODE_FAILED = 1;

		class Account
		{
			public long userid;
			public GRoleData role;
			public long dataserial;
		}

		class Link
		{
			public string identity;
			public Octets nonce;
			public bool debugApplied;
		}

		readonly object mutex = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly Dictionary<Session, Link> links = new Dictionary<Session, Link>();
		readonly int serverid;
		long nextUserid = 10000;
		bool stopped;

		/// <summary>
		/// Usage: GameServer PORT [DATA_FOLDER]. Reads DATA_FOLDER/config (default "data") as the game reads it and
		/// serves until the process ends.
		/// </summary>
		public static void Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: GameServer PORT [DATA_FOLDER]");
				Environment.Exit(2);
			}
			int port = int.Parse(args[0]);
			string data = args.Length > 1 ? args[1] : "data";
			string config = System.IO.Path.Combine(data, "config");
			ConfigSerializer.ReadStaticFields(typeof(Config), new[] { config, System.IO.Path.Combine(config, "activities") }, DravonixDataFormat.DATA_FORMAT_XML);
			Start("127.0.0.1", port, 1);
			Console.WriteLine("GameServer listening on 127.0.0.1:{0}", port);
			Console.Out.Flush();
			Thread.Sleep(Timeout.Infinite);
		}

		public static GameServer Start(string host, int port, int serverid)
		{
			LANRAREL.ProtocolList.RegisterProtocols();
			GameServer server = new GameServer(serverid) { HostName = host, Port = port };
			PassiveIO.Open(new Session(server));
			PollIO.Init();
			return server;
		}

		/// <summary>
		/// Closes every connection and refuses new ones. The listening socket stays with LANRAREL's poll loop,
		/// which offers no way to drop one listener, until the process ends.
		/// </summary>
		public void Stop()
		{
			List<Session> open;
			lock (mutex)
			{
				stopped = true;
				open = new List<Session>(links.Keys);
			}
			foreach (Session s in open)
				Close(s);
		}

		GameServer(int serverid)
		{
			this.serverid = serverid;
		}

		public override string Identification()
		{
			return "GameServer";
		}

		static Octets Key(string identity, Octets x)
		{
			Octets key = new Octets();
			key.replace(Encoding.ASCII.GetBytes(TaskConnectOnline.Commonkey));
			key.insert(key.size(), Encoding.ASCII.GetBytes(identity));
			key.insert(key.size(), x);
			return MD5Hash.Digest(key);
		}

		static Octets RandomOctets(int n)
		{
			Octets o = new Octets();
			o.resize(n);
			new LANRAREL.Common.Security.Random().Update(o);
			return o;
		}

		static bool SameBytes(Octets a, Octets b)
		{
			if (a == null || b == null || a.size() != b.size())
				return false;
			for (int i = 0; i < a.size(); i++)
				if (a.array()[i] != b.array()[i])
					return false;
			return true;
		}

		protected override void OnAddSession(Session s)
		{
			Link link = new Link { nonce = RandomOctets(16) };
			lock (mutex)
			{
				if (stopped)
				{
					Close(s);
					return;
				}
				links[s] = link;
			}
			SetOSecurity(s, Security.Type.CompressArc4, null);
			SetISecurity(s, Security.Type.DecompressArc4, null);
			Send(s, new Challenge { version = 1, nonce = link.nonce });
		}

		protected override void OnDelSession(Session s)
		{
			lock (mutex)
				links.Remove(s);
		}

		protected override void OnAbortSession(Session s)
		{
		}

		protected override void OnConnectOpenFail()
		{
		}

		public override void OnRecvProtocol(Session s, Protocol p)
		{
			Link link;
			lock (mutex)
			{
				if (!links.TryGetValue(s, out link))
					return;
			}
			if (p is Response)
			{
				Response r = (Response)p;
				if (!SameBytes(r.response, Key(r.identity, link.nonce)))
				{
					Send(s, new ErrorInfo { retcode = RETCODE_FAILED, msg = "bad response" });
					Close(s);
					return;
				}
				link.identity = r.identity;
				Octets sk = RandomOctets(16);
				Send(s, new KeyExchange { key = sk });
				SetISecurity(s, Security.Type.DecompressArc4, Key(r.identity, sk));
				return;
			}
			if (link.identity == null)
			{
				Close(s);
				return;
			}
			if (p is KeyExchange)
			{
				SetOSecurity(s, Security.Type.CompressArc4, Key(link.identity, ((KeyExchange)p).key));
				Account account = AccountOf(link.identity);
				Send(s, new OnlineAnnounce { userid = account.userid, zoneid = serverid, serverid = serverid, target = 0 });
				return;
			}
			if (p is CommitBegin || p is BattleSynchronize)
				return;
			Protocol answer = null;
			lock (mutex)
			{
				Account account = AccountOf(link.identity);
				if (p is DebugCommand)
					link.debugApplied = Debug(account, (DebugCommand)p);
				else if (p is CommitEnd && link.debugApplied)
				{
					// One commit may carry several debug commands: their one answer goes at its end.
					link.debugApplied = false;
					answer = new DebugCommand_Re { roledata = (GRoleData)account.role.Clone() };
				}
				else if (!(p is CommitEnd))
					answer = Answer(account, p);
			}
			if (answer != null)
				Send(s, answer);
		}

		Account AccountOf(string identity)
		{
			lock (mutex)
			{
				Account account;
				if (!accounts.TryGetValue(identity, out account))
				{
					account = new Account { userid = ++nextUserid };
					accounts[identity] = account;
				}
				return account;
			}
		}

		static long Now()
		{
			return TimeUtil.DateToCTime(DateTime.Now);
		}

		/// <summary>
		/// One answer per request type; a request with no entry here gets its _Re (the next type id) with the
		/// request's same-named fields copied and retcode 0.
		/// </summary>
		Protocol Answer(Account a, Protocol p)
		{
			if (p is KeepAlive)
				return new KeepAlive { t = Now() };
			if (p is Login)
			{
				Login_Re re = new Login_Re { dataserial = ++a.dataserial, userid = a.userid };
				if (a.role != null)
				{
					a.role.rolebase.last_login_time = Now();
					re.roleid = a.role.rolebase.roleid;
					re.roledata = a.role;
				}
				return re;
			}
			if (p is RoleCreate)
			{
				RoleCreate req = (RoleCreate)p;
				GRoleData role = CreateRole(a, req);
				if (role == null)
					return new RoleCreate_Re { retcode = RETCODE_FAILED };
				a.role = role;
				return new RoleCreate_Re { userid = a.userid, roleid = role.rolebase.roleid, roledata = role };
			}
			if (p is RoleDelete)
			{
				RoleDelete_Re re = new RoleDelete_Re { roledata = a.role ?? new GRoleData() };
				a.role = null;
				return re;
			}
			if (p is DungeonEnter)
			{
				DungeonEnter req = (DungeonEnter)p;
				if (a.role != null)
					a.role.dungeonid = req.dungeonid;
				return new DungeonEnter_Re {
					regionid = req.regionid, dungeon = CreateDungeon(req.dungeonid), team = req.team,
					spirit = req.spirit, last_update_spirit_time = req.last_update_spirit_time, fightid = new System.Random().Next(1, int.MaxValue)
				};
			}
			if (p is DungeonLeave || p is DungeonOver)
			{
				if (a.role != null)
					a.role.dungeonid = 0;
			}
			if (p is TutorialSet && a.role != null)
				a.role.rolestatus.tutorial = (Octets)((TutorialSet)p).tutorial.Clone();
			if (p is Billing)
				return new Billing_Re { retcode = RETCODE_NO_PAY_RECORD };
			if (p is CardUpgrade && a.role != null)
			{
				CardUpgrade req = (CardUpgrade)p;
				GCard card = a.role.rolecardpocket.cards.Find(c => c.uuid == req.main_id.uuid);
				if (card == null)
					return new CardUpgrade_Re { retcode = RETCODE_FAILED };
				card.card_exp += req.money;
				a.role.rolestatus.money -= req.money;
				return new CardUpgrade_Re { main_card = (GCard)card.Clone(), money = req.money };
			}
			if (p is CardLottery && a.role != null)
			{
				CardLottery req = (CardLottery)p;
				CardLottery_Re re = new CardLottery_Re { key = req.key };
				List<int> cardids = new List<int>(Config.cards.Keys);
				for (int i = 0; i < req.count && cardids.Count > 0; i++)
					re.cards.Add((GCard)AddCard(a, cardids[new System.Random().Next(cardids.Count)]).Clone());
				return re;
			}
			if (p is ItemUse && a.role != null)
			{
				ItemUse_Re re = new ItemUse_Re();
				foreach (GUseItem use in ((ItemUse)p).items)
				{
					AddItem(a, use.itemid, -use.count);
					re.useitems.Add((GUseItem)use.Clone());
				}
				return re;
			}
			if (p is TaskAccept)
			{
				TaskAccept_Re re = new TaskAccept_Re();
				foreach (int id in ((TaskAccept)p).id)
					re.tasks.Add(new GTask { task_id = id });
				return re;
			}
			if (p is TaskFinish)
			{
				TaskFinish_Re re = new TaskFinish_Re();
				foreach (int id in ((TaskFinish)p).id)
					re.tasks.Add(new GTask { task_id = id });
				return re;
			}
			return PlainAnswer(p);
		}

		static GCard AddCard(Account a, int cardid)
		{
			long serial = DataCardSystem.INIT_LOCAL_SERIAL;
			foreach (GCard c in a.role.rolecardpocket.cards)
				serial = Math.Max(serial, c.uuid + 1);
			GCard card = new GCard { uuid = serial, cardid = cardid, card_level = 1 };
			a.role.rolecardpocket.cards.Add(card);
			return card;
		}

		static void AddItem(Account a, int itemid, int count)
		{
			GItem item = a.role.roleitems.Find(i => i.itemid == itemid);
			if (item == null)
				a.role.roleitems.Add(item = new GItem { itemid = itemid });
			item.count = Math.Max(0, item.count + count);
			if (item.count == 0)
				a.role.roleitems.Remove(item);
		}

		/// <summary>
		/// Applies a debug command (the game's console cheats) to the role; true when it was applied.
		/// Cards, items, money, cash and friend points; other keys change nothing.
		/// </summary>
		static bool Debug(Account a, DebugCommand p)
		{
			if (a.role == null)
				return false;
			if (p.key == DebugCommandKey.CREATE_CARD)
			{
				GCard card = AddCard(a, (int)p.id);
				card.card_level = p.values.Count > 0 ? (int)p.values[0] : 1;
			}
			else if (p.key == DebugCommandKey.ADD_ITEM)
				AddItem(a, (int)p.id, p.count);
			else if (p.key == DebugCommandKey.ADD_STATUS && p.id == (int)TaskDebugCommand.IncStatusType.MONEY)
				a.role.rolestatus.money += p.count;
			else if (p.key == DebugCommandKey.ADD_STATUS && p.id == (int)TaskDebugCommand.IncStatusType.CASH)
				a.role.rolebase.cash += p.count;
			else if (p.key == DebugCommandKey.ADD_STATUS && p.id == (int)TaskDebugCommand.IncStatusType.FRIEND_POINT)
				a.role.rolestatus.friendpoint += p.count;
			return true;
		}

		static Protocol PlainAnswer(Protocol p)
		{
			Protocol stub = Protocol.GetStub(p.type + 1);
			if (stub == null)
				return null;
			Protocol re = (Protocol)stub.Clone();
			foreach (FieldInfo to in re.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				FieldInfo from = p.GetType().GetField(to.Name, BindingFlags.Public | BindingFlags.Instance);
				if (from != null && from.FieldType == to.FieldType && to.Name != "type")
					to.SetValue(re, from.GetValue(p));
			}
			return re;
		}

		/// <summary>
		/// As TaskRoleCreate.LocalDebugRun builds a role: level 1, the chosen team's leader and members as team 1,
		/// the choice's extra cards, plus the config's initial money and cash.
		/// </summary>
		static GRoleData CreateRole(Account a, RoleCreate req)
		{
			ConfRoleCreate conf = Config.rolecreate;
			ConfNewRoleTeam choice = conf == null ? null : Array.Find(conf.init_team_choice, c => c != null && c.leaderid == req.init_cardid);
			if (choice == null)
				return null;
			GRoleData role = new GRoleData();
			role.rolebase.roleid = a.userid;
			role.rolebase.rolename = req.rolename;
			role.rolebase.invite_code = req.invite_code;
			role.rolebase.init_cardid = req.init_cardid;
			role.rolebase.cash = conf.init_cash;
			role.rolebase.last_login_time = Now();
			role.rolestatus.level = 1;
			role.rolestatus.money = conf.init_money;

			List<long> team = new List<long>();
			long serial = DataCardSystem.INIT_LOCAL_SERIAL;
			List<int> teamCards = new List<int> { choice.leaderid };
			teamCards.AddRange(Array.FindAll(choice.memberids, id => id != 0));
			foreach (int cardid in teamCards)
			{
				role.rolecardpocket.cards.Add(new GCard { uuid = serial, cardid = cardid, card_level = 1 });
				team.Add(serial++);
			}
			foreach (ConfNewRoleTeam.Card card in choice.cards)
			{
				if (card == null || card.id == 0)
					continue;
				role.rolecardpocket.cards.Add(new GCard { uuid = serial++, cardid = card.id, card_level = card.lv });
			}
			while (team.Count < 5)
				team.Add(0);
			role.roleteams.Add(new GTeam { teamid = 1, leaderid = team[0], memberid1 = team[1], memberid2 = team[2], memberid3 = team[3], memberid4 = team[4] });
			return role;
		}

		/// <summary>The dungeon's battles from the config, each with its fixed monsters and no drop.</summary>
		static GDungeon CreateDungeon(int dungeonid)
		{
			GDungeon dungeon = new GDungeon { dungeonid = dungeonid, dungeon_random_seed = new System.Random().Next() };
			ConfDungeon conf = Config.Get<ConfDungeon>(dungeonid, true);
			if (conf == null || conf.battles == null)
				return dungeon;
			foreach (var b in conf.battles)
			{
				GBattle battle = new GBattle { battleid = b.battle_id };
				ConfBattle confBattle = Config.Get<ConfBattle>(b.battle_id, true);
				if (confBattle != null)
					foreach (int monsterid in confBattle.fix_monster_ids)
						battle.monsters.Add(new GMonster { monsterid = monsterid });
				dungeon.battles.Add(battle);
			}
			return dungeon;
		}
	}
}
