/*
 * Wraps the native channel and account SDKs behind one class. Each call goes either to Android, by
 * passing a method-name string to AndroidCaller, or to iOS functions linked into the app binary
 * through DllImport("__Internal"). The platform checks exclude the editor, so in the editor and on
 * other platforms most calls do nothing and return a default such as 0, false, null or "0.0.0".
 * Several actions first read availability flags from the SDKMan instance taken at construction and
 * return silently when the feature is off. Pay builds an order serial, registers the payment with
 * SDKMan, then hands off to native code. Most wrappers log exceptions instead of throwing them;
 * Init, Login, Logout and Pay do not catch.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class SDKExternInterface
	{
		public const int COMMON_APPID = 1011;
		
		/// <summary>
		/// Pay type is passed to the iOS pay function and embedded in the order serial. Only
		/// PAY_TYPE_CASH is committed locally in editor or debug Windows builds.
		/// </summary>
		public const int PAY_TYPE_CASH			= 0;
		public const int PAY_TYPE_MONTHLY_CARD = 1;
		
		/// <summary>
		/// Numeric values are channel IDs: GetPlatformName casts a plain int channel to this enum.
		/// Values 7, 11 and 16 have no member.
		/// </summary>
		public enum SDK
		{
			SDK_NONE = 0,
			SDK_91 = 1,
			SDK_UC = 2,
			SDK_360 = 3,
			SDK_DOWNJOY = 4,
			SDK_DUOKU = 5,
			SDK_MI = 6,
			SDK_OPPO = 8,
			SDK_LAOHU = 9,
			SDK_PP = 10,
			SDK_TONGBU = 12,
			SDK_WANDOUJIA = 13,
			SDK_ANZHI = 14,
			SDK_KY = 15,
			SDK_ITOOLS = 17,
		}
		
		/// <summary>
		/// GetModuleAvailability casts these values to int before handing them to native code.
		/// </summary>
		public enum SDKModule
		{
			MODULE_USERCENTER = 1,
			MODULE_TOOLBAR = 2,
			MODULE_LOGOUT = 3,
			MODULE_SWITCHUSER = 4,
			MODULE_UPDATE = 5,
			MODULE_COMMUNITY = 6,
			MODULE_GAMECENTER = 7,
			MODULE_EXITPAGE = 8,
		}
		
		/// <summary>
		/// Holds one entry for every SDK member, so GetPlatformName returns null only for ints
		/// outside the enum. It is an instance field, so each SDKExternInterface builds its own
		/// copy.
		/// </summary>
		Dictionary<SDK, string> sdkPlatformNames = new Dictionary<SDK, string> { { SDK.SDK_NONE, "nosdk" },
																				 { SDK.SDK_360, "qh360" },
																				 { SDK.SDK_91, "nd91" },
																				 { SDK.SDK_DOWNJOY, "downjoy" },
																				 { SDK.SDK_LAOHU, "laohu" },
																				 { SDK.SDK_MI, "mi" },
																				 { SDK.SDK_UC, "uc" },
																				 { SDK.SDK_WANDOUJIA, "wdj" },
																				 { SDK.SDK_PP, "pp" },
																				 { SDK.SDK_ANZHI, "anzhi" },
																				 { SDK.SDK_DUOKU, "baidu" },
																				 { SDK.SDK_OPPO, "oppo" },
																				 { SDK.SDK_TONGBU, "tb" },
																				 { SDK.SDK_KY, "ky" },
																				 { SDK.SDK_ITOOLS, "itools" } };
	    #region iOS
		
	    /// <summary>
	    /// "__Internal" resolves these functions from the statically linked app binary. Most
	    /// wrappers check IsIPhone before calling them.
	    /// </summary>
	    [DllImport ("__Internal")]  
	 	private static extern int  init();
		
	    [DllImport ("__Internal")]  
	 	private static extern bool  login(bool skipIfPossible);
		
		[DllImport ("__Internal")]	
		private static extern void  logout();
			
	    /// <summary>
	    /// price arrives here in hundredths, as the rmbMoney computed in Pay.
	    /// </summary>
	    [DllImport ("__Internal")]
	    private static extern bool  pay(  int price, 
		 						  int pay_type, 
							      string serial, 
							      string product, 
								  int serverid, 
								  string product_desc,
								  string extra);
		
		[DllImport ("__Internal")]	
		private static extern bool  setToolbarVisibility(bool visibility);
		
		[DllImport ("__Internal")]	
		private static extern void  launchUserCenter();
		
		[DllImport ("__Internal")]	
		private static extern void  launchCommunity();
		
		[DllImport ("__Internal")]
		private static extern int getChannelID();
		
		[DllImport ("__Internal")]
		private static extern string getVersion();
		
		[DllImport ("__Internal")]
		private static extern bool  isAppStoreOfficial();
		
		[DllImport ("__Internal")]
		private static extern bool isInhouse();
		
		[DllImport ("__Internal")]
		private static extern void  openURL(string url);
		
		[DllImport ("__Internal")]
		private static extern bool isModuleAvailable(int module);
		
		[DllImport ("__Internal")]
		private static extern bool enterForeground();
		
		[DllImport ("__Internal")]
		private static extern bool setDebugMode();
		
		[DllImport ("__Internal")]
		private static extern void switchUser();
		
		[DllImport ("__Internal")]
		private static extern bool hasUser();
		
		[DllImport ("__Internal")]
		private static extern bool extractLZMAFile(string fileFrom, string fileTo);

		[DllImport ("__Internal")]
		private static extern void finishExtractFile();
		
		[DllImport ("__Internal")]
		private static extern void savePreference(string key, string value);
		
		[DllImport ("__Internal")]
		private static extern string getPreference(string key);
	    #endregion
		
		#region Android constant
		
		/// <summary>
		/// These strings name the methods AndroidCaller invokes on the Android side, so each must
		/// match that side's method name exactly.
		/// </summary>
		public const string METHOD_GETCHANNELID		= "getChannelID";
		
		public const string METHOD_INIT 				= "init";
				
		public const string METHOD_LOGIN 				= "login";
		
		public const string METHOD_UC_AVAILABLE		= "isUserCenterAvailable";
		
		public const string METHOD_LAUNCH_UC 			= "launchUserCenter";
		
		public const string METHOD_LAUNCH_COMMUNITY 	= "launchCommunity";
		
		public const string METHOD_LAUNCH_GAMECENTER	= "launchGameCenter";
		
		public const string METHOD_REBOOT 			= "reboot";
		
		public const string METHOD_TB_AVAILABLE 		= "isToolbarAvailable";
		
		public const string METHOD_TOOLBAR 			= "setToolbarVisibility";
		
		public const string METHOD_LOGOUT_AVAILABLE 	= "isLogoutAvailable";
		
		public const string METHOD_LOGOUT 			= "logout";
		
		public const string METHOD_PAY 				= "pay";
		
		public const string METHOD_SWITCHUSER_AVAILABLE 	= "isSwitchUserAvailable";
		
		public const string METHOD_SWITCHUSER 		= "switchUser";
		
		public const string METHOD_VERSION 			= "getVersion";
		
		public const string METHOD_CLOSELOGIN			= "closeLogin";
		
		public const string METHOD_SHOWMESSAGE		= "showMessage";
		
		public const string METHOD_MODULE_AVAILABLE	= "isModuleAvailable";
		
		public const string METHOD_GET_RESFILE_COUNT	= "getResFileCount";
		
		public const string METHOD_UNZIP_RESFILE_ONEBYONE	= "unzipResFileOneByOne";
		
		public const string METHOD_HASUSER			= "hasUser";
		
		public const string METHOD_CHECK_EXTERNAL_STORAGE = "checkExternalStorage";
		
		public const string METHOD_DOWNLOADAPK		= "downloadApkAndInstall";
		
		public const string METHOD_SHOW_EXITPAGE		= "showExitPage";
		
		public const string METHOD_SAVE_PREFERENCE	= "savePreference";

		public const string METHOD_GET_PREFERENCE		= "getPreference";
		
		public const string METHOD_SUBMIT_USERINFO		= "submitUserInfo";
		
		public const string RESULT_SUCCESS 			= "success";
		
		public const string RESULT_FAIL 				= "fail";
		
		public const string RESULT_CANCEL 			= "cancel";
		
		public const string RESULT_ORDERED 			= "ordered";
		
	    #endregion
		
		/// <summary>
		/// The shared SDKMan singleton supplies the availability flags that gate the launch,
		/// logout, switch-user and exit-page calls, and records payments in Pay.
		/// </summary>
		private SDKMan man;
		
		public SDKExternInterface()
		{
			man = Bean<SDKMan>.Instance;
		}
		
		/// <summary>
		/// False in the editor even when the build target is Android, so the editor never reaches
		/// native Android code.
		/// </summary>
		public bool IsAndroid
		{
			get 
			{
				return PlatformInfo.Platform == Platform.Android && !PlatformInfo.IsEditor;
			}
		}
		
		public bool IsIPhone
		{
			get 
			{
				return PlatformInfo.Platform == Platform.iPhone && !PlatformInfo.IsEditor;
			}
		}
		
		/// <summary>
		/// Returns 0 (SDK_NONE) in the editor, on other platforms, or after a logged exception;
		/// GetPlatformName(0) then yields "nosdk".
		/// </summary>
		public int GetChannelID()
		{
			try 
			{
				if (IsAndroid) 
				{
					return AndroidCaller.Call<int>(METHOD_GETCHANNELID);
				} else if (IsIPhone) 
				{
					return getChannelID();
				}
			} catch (Exception ex) 
			{
				LogMan.Error("SDK Error:" + ex);
			}
			return 0;
		}
		
		/// <summary>
		/// Only iOS runs native init; Android and the editor return 0 without calling METHOD_INIT.
		/// </summary>
		public int Init()
		{
			if (IsIPhone) {
				return init();
			}
			return 0;
		}
		
		/// <summary>
		/// skipIfPossible reaches only the iOS function; the Android call takes no arguments.
		/// Exceptions from either side propagate to the caller.
		/// </summary>
		public bool Login(bool skipIfPossible)
		{
			if (IsAndroid) {
				return AndroidCaller.Call<bool>(METHOD_LOGIN);
			} else if (IsIPhone) {
				return login(skipIfPossible);
			}
			return false;
		}
		
		public void Logout()
		{
			// Gated by SDKMan's flag. The two platform checks below are separate ifs, but at most
			// one can be true.
			if (!man.IsLogoutAvailable) { return; }
			LogMan.Log("SDK Logout");
			if (IsAndroid) {
				AndroidCaller.Call(METHOD_LOGOUT);
			}
			if (IsIPhone) {
				logout();
			}
		}
		
		/// <summary>
		/// Example: price 6.5f becomes rmbMoney 650. CreatePayment runs before the platform
		/// dispatch, so the payment is recorded even when the native call returns false or the
		/// platform is unsupported. cash is read only by the local debug commit.
		/// </summary>
		public bool Pay(int payType, float price, int cash, string product, string productDesc, string extra = "")
		{
			string serial = GenerateOrderSerial(payType);
			int serverid = Bean<UserMan>.Instance.GetServerID();
			int rmbMoney = (int)Math.Round(price * 100);
			man.CreatePayment(serial, rmbMoney, extra, serverid);
			LogMan.Log("SDK Pay:{0}:{1}:{2}:{3}", price, product, serial, serverid);
			// && binds tighter than ||, so this reads as (debug Windows standalone) or editor.
			// Only cash payments return early here; a monthly-card payment falls through to the
			// dispatch below, which returns false on both of these platforms.
			if (PlatformInfo.Platform == Platform.StandaloneWindows && PlatformInfo.IsDebugBuild ||
			    PlatformInfo.IsEditor)
			{
				// 本地调试自动处理购买商品
				if (payType == PAY_TYPE_CASH) { 
					Bean<DebugCommitMan>.Instance.CommitAddShopCash(cash); 
					return true;
				}
			}
			
			if (IsAndroid) {
				// payType is not sent to Android; only the iOS call receives it.
				return AndroidCaller.Call<bool>(METHOD_PAY, rmbMoney, serial, product, serverid, productDesc, extra);
			} else if(IsIPhone) {
				return pay(rmbMoney, payType, serial, product, serverid, productDesc, extra);
			} else {
				return false;
			}
		}
		
		public void SetToolbarVisibility(bool visibility)
		{
			try 
			{
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_TOOLBAR, visibility);
				} else if (IsIPhone)
				{
					setToolbarVisibility(visibility);
				}
			} catch(Exception ex) {
				LogMan.Error("SDK Error SetToolbarVisibility:" + ex);
			}
		}
		
		public void LaunchUserCenter()
		{
			if (!man.IsUserCenterAvailable) { return; }
			
			LogMan.Log("SDK Lanch User Center");
			try 
			{
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_LAUNCH_UC);
				} else if (IsIPhone) 
				{
					launchUserCenter();
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error LaunchUserCenter:" + ex);
			}
		}
		
		public void LaunchCommunity()
		{
			// Checks the same user-center flag as LaunchUserCenter rather than a separate
			// community flag.
			if (!man.IsUserCenterAvailable) { return; }
			
			LogMan.Log("SDK Lanch Community");
			try 
			{
				if (IsIPhone)
				{
					launchCommunity();
				} else if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_LAUNCH_COMMUNITY);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error LaunchCommunity:" + ex);
			}
		}
		
		public void LaunchGameCenter()
		{
			if (!man.IsGameCenterAvailable) { return; }
			
			LogMan.Log("SDK Lanch GameCenter");
			try 
			{

				// Only Android has a game center call, so on iOS this only logs.
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_LAUNCH_GAMECENTER);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error LanchGameCenter:" + ex);
			}
		}
		
		public void SwitchUser(bool switchBeforeEnter)
		{
			if (!man.IsSwitchUserAvailable) { return; }
			
			LogMan.Log("SDK Switch User");
			try 
			{
				if (IsAndroid)
				{
					// switchBeforeEnter is forwarded only to Android; the iOS function takes no
					// argument.
					AndroidCaller.Call(METHOD_SWITCHUSER, switchBeforeEnter);
				} else if (IsIPhone) {
					switchUser();
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error SwitchUser:" + ex);
			}
		}
		
		public string GetVersion()
		{
			try 
			{
				string version = null;
				if (IsAndroid)
				{
					version = AndroidCaller.Call<string>(METHOD_VERSION);
				} else if (IsIPhone)
				{
					version = getVersion();
				}
				// A null from native code, and every non-native platform, yields "0.0.0".
				// string.Empty is returned only after an exception, so callers can tell the two
				// cases apart.
				return version ?? "0.0.0";
			} catch (Exception ex) {
				LogMan.Error("SDK Error GetVersion:" + ex);
			}
			return string.Empty;
		}
		
		public void OpenClientDownloadURL(string url)
		{
			try 
			{
				// Logs the URL on every platform, but only iOS opens it.
				LogMan.Log("SDK OpenURL:" + url);
				if (IsIPhone)
				{
					openURL(url);
				}
			} catch (Exception ex)
			{
				LogMan.Error("SDK Error OpenClientDownloadURL:" + ex);
			}
		}
		
		public bool GetModuleAvailability(SDKModule module)
		{
			try 
			{
				// Any platform other than non-editor Android takes the iOS branch. An exception
				// from either call is logged and reported as false.
				if (IsAndroid)
				{
					return AndroidCaller.Call<bool>(METHOD_MODULE_AVAILABLE, (int)module);
				} else
				{
					return isModuleAvailable((int)module);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error GetModuleAvailability:" + ex);
			}
			return false;
		}
		
		public void OnEnterForeground()
		{
			try
			{
				if (IsIPhone) 
				{
					enterForeground();
				}
			} catch(Exception ex) {
				LogMan.Error("SDK Error OnEnterForeground:" + ex);
			}
		}
		
		public void SetDebugMode()
		{
			try 
			{
				if (IsIPhone) 
				{
					setDebugMode();
				}
			} catch(Exception ex) {
				LogMan.Error("SDK Error SetDebugMode:" + ex);
			}
		}
		
		public bool HasUser 
		{
			get 
			{
				try 
				{
					if (IsIPhone)
					{
						// Returns false on unsupported platforms and after a logged exception, the
						// same as when there is no user.
						return hasUser();
					} else if (IsAndroid)
					{
						return AndroidCaller.Call<bool>(METHOD_HASUSER);
					}
				} catch(Exception ex) {
					LogMan.Error("SDK Error HasUser:" + ex);
				}
				return false;
			}
		}

		public bool IsAppStoreOfficial
		{
			get
			{
				try 
				{
					// && short-circuits, so the native function is invoked only on iPhone.
					return IsIPhone && isAppStoreOfficial();
				} catch (Exception ex)
				{
					LogMan.Error("SDK Error IsAppStoreOfficial:" + ex);
				}
				return false;
			}
		}
		
		public bool IsInhouse
		{
			get
			{
				try 
				{
					return IsIPhone && isInhouse();
				} catch (Exception ex)
				{
					LogMan.Error("SDK Error IsInhouse:" + ex);
				}
				return false;
			}
		}
		
		public bool CheckExternalStorage()
		{
			try 
			{
				// Android only; the native method is always called with the argument true.
				return IsAndroid && AndroidCaller.Call<bool>(METHOD_CHECK_EXTERNAL_STORAGE, true);
			} catch (Exception ex) {
				LogMan.Error("SDK Error IsExternalStorageAvailable:" + ex);
			}
			return false;
		}
		
		public void DownloadApkAndInstall(string url)
		{
			try 
			{
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_DOWNLOADAPK, url);
				}
			} catch (Exception ex) {
				// Only non-editor Android builds start the download.
				LogMan.Error("SDK Error IsExternalStorageAvailable:" + ex);
			}
		}
		
		public bool ExtractLZMAFile(string fileFrom, string fileTo)
		{
			try 
			{
				if (IsIPhone)
				{
					// false is returned both on failure and on any non-iOS platform, so it does
					// not by itself mean extraction failed.
					return extractLZMAFile(fileFrom, fileTo);
				} 
			} catch (Exception ex) {
				LogMan.Error("SDK Error ExtractLZMAFile:" + ex);
			}
			return false;
		}
		
		public void FinishExtractFile()
		{
			try 
			{
				if (IsIPhone)
				{
					finishExtractFile();
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error FinishExtractFile:" + ex);
			}
		}
		
		public void ShowExitPage()
		{
			// Gated by SDKMan's exit-page flag and sent only on Android.
			if (!man.IsExitPageAvailable) { return; }
			LogMan.Log("SDK Show ExitPage");
			try 
			{
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_SHOW_EXITPAGE);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error Show ExitPage:" + ex);
			}
		}
		
		public void SavePreference(string key, string value)
		{
			try 
			{
				// Logs the key and value before either platform call, on every platform.
				LogMan.Log("SDK SavePreference:{0}/{1}", key, value);
				if (IsIPhone)
				{
					savePreference(key, value);
				}
				if (IsAndroid)
				{
					AndroidCaller.Call(METHOD_SAVE_PREFERENCE, key, value);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error SavePreference:" + ex);
			}
		}

		public string GetPreference(string key)
		{
			try 
			{
				LogMan.Log("SDK GetPreference:{0}", key);
				if (IsIPhone) 
				{
					// Returns null on unsupported platforms or after a logged exception, so
					// callers cannot tell a missing key from an unavailable store.
					return getPreference(key);
				}
				if (IsAndroid)
				{
					return AndroidCaller.Call<string>(METHOD_GET_PREFERENCE, key);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error GetPreference:" + ex);
			}
			return null;
		}
		
		public void SubmitUserInfo(string roleId, string roleName, string roleLv, int zoneId, string zoneName)
		{
			try 
			{
				LogMan.Log("SDK SubmitUserInfo:{0}:{1}:{2}:{3}:{4}", roleId, roleName, roleLv, zoneId, zoneName);
				if (IsAndroid)
				{
					// Role details are sent only on Android; other platforms only log them.
					AndroidCaller.Call(METHOD_SUBMIT_USERINFO, roleId, roleName, roleLv, zoneId, zoneName);
				}
			} catch (Exception ex) {
				LogMan.Error("SDK Error SubmitUserInfo:" + ex);
			}
		}
		
		/// <summary>
		/// Example: channel 3 returns "qh360", while channel 7 returns null. Casting 7 is legal C#,
		/// but no dictionary entry exists for it.
		/// </summary>
		public string GetPlatformName(int channel)
		{
			if (sdkPlatformNames.ContainsKey((SDK)channel)) 
			{
				return sdkPlatformNames[(SDK)channel];
			}
			return null;
		}
		
		/// <summary>
		/// Builds "&lt;role id&gt;_&lt;pay type&gt;_&lt;current time&gt;" from GameData and
		/// TimeMan. Pay calls this first, so role data must be loaded before a payment starts.
		/// </summary>
		private string GenerateOrderSerial(int type)
		{
			return Bean<GameData>.Instance.net.role.id + "_" + type + "_" + Bean<TimeMan>.Instance.CurTime();
		}
	}
}
