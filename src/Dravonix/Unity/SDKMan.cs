/*
 * Wraps the native SDK. OnInit reads channel, version and OS, and init and login run as coroutines
 * that block on WaitResult objects. OnCallback turns the SDK's string messages into state changes:
 * init and login replies finish the pending waits, and logout or reboot restarts the game. Pay
 * replies look up a payment registered earlier by CreatePayment and commit it to the server, with
 * retries. A Channel of zero or less skips SDK setup and login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using UnityEngine;

namespace Dravonix.Unity
{
	public class SDKMan : Bean<SDKMan>
	{
		#region constant
		/// <summary>
		/// Seconds before the first billing commit after a pay callback; retry n waits
		/// PAYMENT_DELAY times n, so six retries wait 5, 10, 15, 20, 25 and 30 seconds.
		/// </summary>
		private const int		PAYMENT_FIRST_DELAY	= 13;
		private const int		PAYMENT_DELAY		= 5;
		private const int		PAYMENT_MAX_QUERY_COUNT = 6;

		// OS名称定义
		public const string OS_IOS_OFFICIAL = "ios_official";
		public const string OS_IOS_JAILBREAK = "ios_jailbreak";
		public const string OS_IOS_INHOUSE = "ios_inhouse";
		public const string OS_ANDROID = "android";
		public const string OS_WINDOWS = "windows";
		#endregion

		/// <summary>
		/// Finished by an init callback; Init returning a negative code sets it to null, so later
		/// init callbacks are ignored.
		/// </summary>
		private WaitResult<bool>				initWait;
		/// <summary>
		/// Created anew by each LoginAndEnter; login callbacks that arrive while it is still null
		/// are ignored.
		/// </summary>
		private WaitResult<bool>				loginWait;
		private SDKExternInterface				sdkInterface;
		/// <summary>
		/// Pending payments keyed by serial; a handled pay callback removes its entry whatever the
		/// result.
		/// </summary>
		private Dictionary<string, Payment>		payments;

		public int	Channel				{ get; private set; }
		public string 	Uid				{ get; private set; }
		public string 	Token			{ get; private set; }
		public string		UserName	{ get; private set; }
		public string		OS			{ get; private set; }
		public string		ClientVersion		{ get; private set; }
		public bool		SkipLoginIfPossible	{ get; private set; }

		/// <summary>
		/// Example: OS android with platform name p gives android_p; an empty platform name or
		/// ios_official gives just the OS; an in-house build gives ios_inhouse_ plus the platform
		/// name.
		/// </summary>
		public string ClientName 
		{
			get 
			{ 
				if (string.IsNullOrEmpty(PlatformName) || OS == OS_IOS_OFFICIAL) return OS;
				if (sdkInterface.IsInhouse) return "ios_inhouse_" + PlatformName;
				return OS + "_" + PlatformName;
			}
		}
		
		public bool		HasUser					{ get{ return sdkInterface != null && sdkInterface.HasUser; } }
		public bool		IsUserCenterAvailable	{ get; private set; }
		public bool		IsToolbarAvailable		{ get; private set; }
		public bool		IsLogoutAvailable		{ get; private set; }
		public bool		IsSwitchUserAvailable	{ get; private set; }
		public bool		IsClientUpdateAvailable	{ get; private set; }	
		public bool		IsCommunityAvailable	{ get; private set; }
		public bool		IsGameCenterAvailable	{ get; private set; }
		public bool 	IsExitPageAvailable		{ get { return Channel == 2;} }
		
		
		// 支付信息结构体
		private class Payment
		{
			public string		serial;
			public int			amount;
			public string		ext;
			public int			trycount;
			public long			orderid;
			public int			serverid;
			// 增加支付成功的标识符
			public bool			success;
		}		
		
		/// <summary>
		/// Must run before the other members, since most of them dereference sdkInterface;
		/// loginWait is created later, by LoginAndEnter.
		/// </summary>
		public override void OnInit()
		{
			sdkInterface 	= new SDKExternInterface();
			payments		= new Dictionary<string,Payment>();
			SkipLoginIfPossible = false;

			initWait 		= new WaitResult<bool>();
			Uid				= string.Empty;
			Token			= string.Empty;
			UserName		= string.Empty;
			Channel			= sdkInterface.GetChannelID();
			ClientVersion 	= sdkInterface.GetVersion();
			// GetOSInfo reads sdkInterface, so it has to come after the interface is created.
			OS				= GetOSInfo();
			LogMan.Log("Client version:" + ClientVersion + "-" + Version.revision + "-" + Version.branch);
		}
		
		public string		PlatformName			{ get{ return sdkInterface.GetPlatformName(Channel); } }
		public bool			IsShopCashEnabled		{ get{ return Config.env.enable_shopcash; } }
		
		/// <summary>
		/// A missing, empty or unparsable preference reads as 0; setting 0 or less is ignored, so a
		/// stored id is never cleared here.
		/// </summary>
		public int			LastServerId			
		{ 
			get
			{
				string lastServerId = sdkInterface.GetPreference("LastServerId");
				if (!string.IsNullOrEmpty(lastServerId))
				{
					int id = 0;
					Int32.TryParse(lastServerId, out id);
					return id;
				}

				return 0;
			}
			set
			{
				if (value > 0)
					sdkInterface.SavePreference("LastServerId", value.ToString());
			}
		}

		public IEnumerator InitSDK()
		{
			if (Channel > 0)
				yield return SetupSDK();
		}

		public IEnumerator LoginAndEnter()
		{
			// A fresh wait for each run, so a result from an earlier login does not carry over.
			loginWait		= new WaitResult<bool>();
			if (Channel > 0)
			{
				Bean<SceneEnter>.Instance.ShowLogo();
				yield return new WaitForSeconds(1);
				// The click prompt calls Login again, letting the user retry after a cancel.
				Bean<SceneEnter>.Instance.SetClickToLogin(Login);
				Login();
				yield return loginWait.Wait();
				// A failed login reboots the game through SDKInitFail, and module availability is
				// then never read.
				if (!loginWait.Result)
				{
					SDKInitFail();
					yield break;
				}

				IsUserCenterAvailable	= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_USERCENTER);
				IsToolbarAvailable		= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_TOOLBAR);
				IsLogoutAvailable		= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_LOGOUT);
				IsSwitchUserAvailable	= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_SWITCHUSER);
				IsClientUpdateAvailable	= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_UPDATE);
				IsCommunityAvailable	= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_COMMUNITY);
				IsGameCenterAvailable	= sdkInterface.GetModuleAvailability(SDKExternInterface.SDKModule.MODULE_GAMECENTER);
				// Depends on IsToolbarAvailable being set just above; before that the call does
				// nothing.
				HideToolbar();
			}
			else
			{
				Bean<SceneEnter>.Instance.ShowLogo();
			}
			// Both paths end by hiding the click prompt and sending the login analytics event.
			Bean<SceneEnter>.Instance.HideClick();
			AnalyzeLogMan.SendLog(AnalyzeLogMan.LOGIN);
		}

		private IEnumerator SetupSDK()
		{
			// Setup runs only on iPhone; on other platforms the coroutine ends at once.
			if (sdkInterface.IsIPhone) //第三方SDK初始化
			{
				// Channel 17 skips init when the skip-login flag was set by LogoutAndReboot.
				if (Channel == 17 && SkipLoginIfPossible)
					yield break;
					
				LogMan.Log("SDK Init");
				if (sdkInterface.IsIPhone)
				{
					initWait = new WaitResult<bool>();
					try
					{
						// A return of 0 ends setup without waiting. A negative value drops the
						// wait, so setup also ends. A positive value leaves initWait pending for
						// the init callback.
						int ret = sdkInterface.Init();
						if (ret == 0) yield break;
						
						if (ret < 0) initWait = null;
					}
					catch (Exception e)
					{
						LogMan.Error("SDK Error Init:" + e);
						yield break;
					}
				}
								
				if (initWait != null && !initWait.IsFinished)
				{
					// Waits for the init callback; a failure reboots the game through SDKInitFail.
					yield return initWait.Wait();
					if (!initWait.Result)
					{
						SDKInitFail();
						yield break;
					}
				}
			}
		}

		/// <summary>
		/// For channel 5, the click prompt is hidden while a login is in progress and restored when
		/// the user cancels.
		/// </summary>
		private bool NeedToBlockWhenLogin()
		{
			return Channel == 5;
		}

		/// <summary>
		/// Called directly and from the click prompt. A false return or an exception finishes the
		/// login wait as failed; on success, the outcome comes later through OnCallback.
		/// </summary>
		private void Login()
		{
			LogMan.Log("SDK Login");
			try
			{
				bool ret = sdkInterface.Login(SkipLoginIfPossible);
				// The skip flag applies to a single login attempt, so it is cleared right after
				// use.
				SkipLoginIfPossible		= false;
				if (!ret)
					loginWait.SetFinish(false);
				else if (NeedToBlockWhenLogin())
					Bean<SceneEnter>.Instance.HideClick();
			}
			catch (Exception e)
			{
				LogMan.Error("SDK Error Login:" + e);
				loginWait.SetFinish(false);
			}			
		}

		/// <summary>
		/// SDK回调处理
		/// </summary>
		public void OnCallback(string msg)
		{
			// Messages are colon-separated, with the event first and its result second. A
			// successful login carries uid at index 3, token at 4 and an optional user name at 5;
			// for example, login:success:x:42:abc sets Uid 42 and Token abc.
			LogMan.Log("SDK:" + msg);
			if (msg == null) return;
			string[] ss = msg.Split(':');
			if (ss.Length >= 2)
			{
				if (ss[0] == "init" && initWait != null)
				{
					initWait.SetFinish(ss[1] == "success");
				}
				else if (ss[0] == "login" && loginWait != null)
				{
					if (ss[1] == "success" && ss.Length >= 5)
					{
						// A successful login with a different uid or token while a uid was already
						// set counts as a user switch. The game is then logged out and rebooted
						// with the skip-login flag on.
						bool needReLogin = !string.IsNullOrEmpty(Uid) && (Uid != ss[3] || Token != ss[4]);
						Uid = ss[3];
						Token = ss[4];
						UserName = ss.Length >= 6 ? ss[5] : string.Empty;
						if (needReLogin)
						{
							// has user switch in game
							Co.Start(LogoutAndReboot(true));
						}
					}
					// A cancel leaves loginWait pending so the user can retry. Any other result
					// finishes the wait, and it counts as a success only with at least five
					// fields.
					if (ss[1] == "cancel")
					{
						if (NeedToBlockWhenLogin())
							Bean<SceneEnter>.Instance.SetClickToLogin(Login);
					} else {
						loginWait.SetFinish(ss[1] == "success" && (ss.Length >= 5));
					}
				}
				else if (ss[0] == "closeLogin")
				{
				}
				else if (ss[0] == "reboot" || ss[0] == "logout")
				{
					// reboot sets the skip-login flag before rebooting; logout clears it.
					Co.Start(LogoutAndReboot(ss[0] == "reboot"));
				}
				else if (ss[0] == "pay" && ss.Length >= 4)
				{
					// The fields are the result, the order id and the serial, in that order.
					CommitPayment(ss[1], ss[2], ss[3]);
				}
				else if(ss[0] == "showMessage")
				{
					ShowMessage(ss[1]);
				}
			}
		}
		
		private IEnumerator LogoutAndReboot(bool skip)
		{
			// Any current fight is cancelled and awaited before the network is dropped and the
			// game rebooted.
			GameFight fight = Bean<GameMan>.Instance.GetState<GameFight>();
			if (fight != null) 
			{
				var wait = fight.CancelCurrentFight();
				if (wait != null) yield return wait.Wait();
			}
			SkipLoginIfPossible = skip;
			Bean<NetworkMan>.Instance.Disconnect();
			Bean<GameMan>.Instance.Reboot();
		}
		
		/// <summary>
		/// Unknown serials are ignored. success and ordered both commit a billing task after
		/// PAYMENT_FIRST_DELAY seconds, but only success locks the UI for that first commit. An
		/// unparsable order id commits nothing. The entry is removed in every handled case; retries
		/// keep their own reference to the Payment.
		/// </summary>
		private void CommitPayment(string result, string order, string serial)
		{
			if (!payments.ContainsKey(serial)) return;
			
			if (result == "success" || result == "ordered")
			{
				long orderid;
				if (long.TryParse(order, out orderid))
				{
					Payment pay = payments[serial];
					pay.orderid = orderid;
					pay.success = true;
					CommitBilling(new TaskBilling(Uid, Channel, 1011L, pay.serial, orderid, pay.amount, pay.serverid, pay.ext), OnBillingConfirmed, OnBillingRejected(pay), PAYMENT_FIRST_DELAY, result == "success");
				}
			}
			else if (result == "fail")
			{
				OnBillingFailed();
			}
			payments.Remove(serial);
		}

		private void ShowMessage(string msg)
		{
			// The text is the localized string found under mainmenu.sdk plus the key the SDK sent.
			Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("mainmenu.sdk." + msg));
		}

		/// <summary>
		/// With Uid cleared, the next login callback is not treated as a user switch.
		/// </summary>
		public void ClearDataBeforeReboot()
		{
			Uid = string.Empty;
			Token = string.Empty;
			UserName = string.Empty;
		}

		/// <summary>
		/// Must run before the SDK reports this payment, since CommitPayment ignores unknown
		/// serials; a repeated serial replaces the earlier entry and resets its retry count.
		/// </summary>
		public void CreatePayment(string serial, int amount, string extra, int serverid)
		{
			payments[serial] = new Payment()
			{
				serial	= serial,
				amount	= amount,
				ext		= extra,
				serverid= serverid,
			};
		}
		
		public void ShowToolbar()
		{
			// Does nothing until LoginAndEnter has read toolbar availability.
			if (!IsToolbarAvailable) return;
			sdkInterface.SetToolbarVisibility(true);
		}

		public void HideToolbar()
		{
			if (!IsToolbarAvailable) return;
			sdkInterface.SetToolbarVisibility(false);
		}
		
		public void LaunchUserCenter()
		{
			sdkInterface.LaunchUserCenter();
		}
		
		public void LaunchGameCenter()
		{
			sdkInterface.LaunchGameCenter();
		}
		
		public void LaunchCommunity()
		{
			sdkInterface.LaunchCommunity();
		}
		
		public void Logout()
		{
			sdkInterface.Logout();
		}
		
		public void SwitchUser(bool switchBeforeEnter = false)
		{
			sdkInterface.SwitchUser(switchBeforeEnter);
		}

		public void Pay(float price, int cash, string product, string productDesc)
		{
			// Pay and PayMonthCard differ only in the first argument, 0 or 1, and month cards pass
			// 0 cash.
			sdkInterface.Pay(0, price, cash, product, productDesc, string.Empty);
		}
		
		public void PayMonthCard(float price, string product, string productDesc)
		{
			sdkInterface.Pay(1, price, 0, product, productDesc, string.Empty);
		}
		
		public void DownloadAndInstall(string url)
		{
			// Both iOS variants open the download URL; every other OS, including windows,
			// downloads and installs an APK.
			if (OS == OS_IOS_OFFICIAL || OS == OS_IOS_JAILBREAK)
				sdkInterface.OpenClientDownloadURL(url);
			else
				sdkInterface.DownloadApkAndInstall(url);
		}
		
		public void ExtractLZMAFile(string fileFrom, string fileTo)
		{
			sdkInterface.ExtractLZMAFile(fileFrom, fileTo);
		}
		
		public void FinishExtractFile()
		{
			sdkInterface.FinishExtractFile();
		}
		
		public void OnEnterForeground()
		{
			sdkInterface.OnEnterForeground();
		}
		
		public void ShowExitPage()
		{	
			sdkInterface.ShowExitPage();
		}

		public void SubmitUserInfo()
		{
			DataRoleSystem role = Bean<GameData>.Instance.net.role;
			ConfServer srv = AppConfig.server.GetSelectedServer();
			// Nothing is sent unless a role exists and a server is selected.
			if (Bean<UserMan>.Instance.HasRole() && role != null && srv != null)
				sdkInterface.SubmitUserInfo(role.id.ToString(), role.name, role.level.ToString(), srv.serverid, srv.name);
		}
		
		public bool CheckExternalStorage()
		{
			bool ret = sdkInterface != null && sdkInterface.CheckExternalStorage();
			if (!ret) LogMan.Error("Cannot find the SDCard");
			return ret;
		}

		#region 计费处理

		/// <summary>
		/// Starts the delayed commit as a coroutine and returns a wait that finishes with the
		/// server's commit result; both callbacks are required.
		/// </summary>
		private WaitResult<CommitResult> CommitBilling(TaskBilling task, Action<TaskBilling.Result> onAccept, Action<bool> onReject, int delay, bool lockui)
		{
			Global.Assert(onAccept != null);
			Global.Assert(onReject != null);
			
			WaitResult<CommitResult> wait = new WaitResult<CommitResult>();
			Co.Start(BillingWithDelay(task, onAccept, onReject, wait, delay, lockui));
			return wait;
		}

		private IEnumerator BillingWithDelay(TaskBilling task, Action<TaskBilling.Result> onAccept, Action<bool> onReject, WaitResult<CommitResult> wait, int delay, bool lockui)
		{
			// When requested, the UI lock is held from before the delay until the commit finishes.
			UICommitingLock commitLock = null;
			if (lockui)
				commitLock = new UICommitingLock();
			
			yield return new WaitForSeconds(delay);
			WaitResult<CommitResult> commit_wait = Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskBilling.Result>(task, 
				delegate(TaskBilling.Result result) { onAccept(result); },
				delegate(CommitResult commitResult, TaskBilling.Result result) { onReject(task.NonePayRecordFound); });

			yield return commit_wait.Wait();

			wait.SetFinish(commit_wait.Result);
			
			if (lockui)
				commitLock.Dispose();
		}
		
		/// <summary>
		/// Server values replace the local role and VIP data. The shown amount is the cash
		/// increase, clamped at zero: local cash 100 and result cash 160 shows 60, and a differing
		/// result.amount is only logged.
		/// </summary>
		private void OnBillingConfirmed(TaskBilling.Result result)
		{
			Global.Assert(result != null);
			Global.Assert(Bean<GameData>.Instance.HasRole, "GameData.HasRole");
			
			if (Bean<GameData>.Instance.net.role.cash + result.amount != result.cash)
				LogMan.Log("payment mismatch [amount:{0}, cash:{1}, cash before:{2}]", result.amount, result.cash, Bean<GameData>.Instance.net.role.cash);
			int amount_diff = Math.Max(result.cash - Bean<GameData>.Instance.net.role.cash, 0);
			
			// 以真正计费成功的结果为准，刷新cash和firstcharge
			Bean<RoleMan>.Instance.SetCash(result.cash);
			Bean<GameData>.Instance.net.role.cashStatus			= result.cash_status;
			Bean<GameData>.Instance.net.vip.month_card_expired_time	= result.month_card_expired_time;
			Bean<GameData>.Instance.net.vip.RefreshVipExp(result.vip_exp);
			Bean<VipMan>.Instance.NotifyVipDataChange();

			// 保存数据
			Bean<UserMan>.Instance.WriteData();

			// 显示成功
			Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("mainmenu.shop.pay.success", amount_diff));
		}
		
		/// <summary>
		/// Builds a rejection handler bound to one payment. When the server found no pay record, it
		/// retries up to PAYMENT_MAX_QUERY_COUNT times, each delay PAYMENT_DELAY longer than the
		/// last. Once out of tries, or on any other rejection, a payment marked success goes to
		/// OnBillingQueryFailed.
		/// </summary>
		private Action<bool> OnBillingRejected(Payment pay)
		{
			return delegate(bool norecord) 
			{ 
				if (norecord && pay.trycount < PAYMENT_MAX_QUERY_COUNT)
				{
					++pay.trycount;
					// Retries lock the UI whenever the payment was committed, because success is
					// set for both success and ordered results.
					CommitBilling(new TaskBilling(Uid, Channel, 1011L, pay.serial, pay.orderid, pay.amount, pay.serverid, pay.ext), OnBillingConfirmed, OnBillingRejected(pay), PAYMENT_DELAY * pay.trycount, pay.success);
				}
				else if(pay.success) 
					OnBillingQueryFailed();
			};
		}
		
		private void OnBillingQueryFailed()
		{
		}
		
		private void OnBillingFailed()
		{
			Bean<UiDialogMan>.Instance.ShowMessage(Locale.L("mainmenu.shop.pay.fail"));
		}
		#endregion

		/// <summary>
		/// Shared by init and login failure: drops the connection and reboots the game.
		/// </summary>
		private void SDKInitFail()
		{
			Bean<NetworkMan>.Instance.Disconnect();
			Bean<GameMan>.Instance.Reboot();
		}

		private string GetOSInfo()
		{
			// Platforms other than Android and iPhone report windows; on iPhone, the App Store
			// check chooses between the official and jailbreak names.
			if (PlatformInfo.Platform == Platform.Android)
				return OS_ANDROID;
			if (PlatformInfo.Platform == Platform.iPhone) 
				return sdkInterface.IsAppStoreOfficial ? OS_IOS_OFFICIAL : OS_IOS_JAILBREAK;
			return OS_WINDOWS;
		}
	}
}
