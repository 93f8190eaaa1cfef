/*
 * Builds the settings menu lazily, so on-and-off labels show current values and entries appear
 * only when block mode, the console flag or SDK availability allow them. While the menu is active,
 * the settings-change event triggers NotifyDataItemChange so toggled rows refresh. OnActive and
 * OnInactive must come in pairs to add and remove that handler. The gift-code entry runs a
 * coroutine: it asks for input, waits for server verification, then shows any awards, cards and
 * items gained.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class CmdSettings : CmdTextMenu, IEnumerable, IUIElemCmd
{
	/// <summary>
	/// Any two CmdSettings instances are equal. The hash depends only on the type, so it matches
	/// this Equals.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj != null && GetType() == obj.GetType();
	}

	public override int GetHashCode()
	{
		return GetType().GetHashCode().GetHashCode();
	}

	public override string ToString()
	{
		return Locale.L("mainmenu.settings.title");
	}

	public void PushToStack()
	{
	}

	public void PopFromStack()
	{
	}

	/// <summary>
	/// Subscribes the refresh handler. Each call must be matched by OnInactive, or the handler
	/// stays attached to SettingsMan.
	/// </summary>
	public void OnActive()
	{
		Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck += NotifyDataItemChange;
	}

	public void OnInactive()
	{
		Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck -= NotifyDataItemChange;
	}

	public bool SaveBeforePopFromStack()
	{
		return true;
	}

	/// <summary>
	/// Rebuilt on every enumeration, so the state text is read fresh. A toggle only flips the
	/// setting, and the refresh shows the new label.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		if (!Bean<UserMan>.Instance.IsInBlockMode)
		{
			yield return new TextListMenuItem
			{
				Title = Locale.L("mainmenu.settings.giftcode"),
				onClick = InputGiftCode
			};
		}
		yield return new TextListMenuItem
		{
			Title = Locale.L("mainmenu.settings.music"),
			EventInfo = Locale.L((Bean<SettingsMan>.Instance.MusicEnabled ? "mainmenu.settings.on" : "mainmenu.settings.off")),
			onClick = delegate
			{
				Bean<SettingsMan>.Instance.MusicEnabled = !Bean<SettingsMan>.Instance.MusicEnabled;
			}
		};
		yield return new TextListMenuItem
		{
			Title = Locale.L("mainmenu.settings.sfx"),
			EventInfo = Locale.L((Bean<SettingsMan>.Instance.SoundEffectEnabled ? "mainmenu.settings.on" : "mainmenu.settings.off")),
			onClick = delegate
			{
				Bean<SettingsMan>.Instance.SoundEffectEnabled = !Bean<SettingsMan>.Instance.SoundEffectEnabled;
			}
		};
		yield return new TextListMenuItem
		{
			Title = Locale.L("mainmenu.settings.simplifyvisualeffect"),
			EventInfo = Locale.L((Bean<SettingsMan>.Instance.SimplifyVisualEffect ? "mainmenu.settings.off" : "mainmenu.settings.on")),
			onClick = delegate
			{
				Bean<SettingsMan>.Instance.SimplifyVisualEffect = !Bean<SettingsMan>.Instance.SimplifyVisualEffect;
			}
		};
		yield return new TextListMenuItem
		{
			Title = Locale.L("mainmenu.general.sign"),
			onClick = delegate
			{
				Bean<SceneMainMenu>.Instance.ShowDialogSign();
			}
		};
		if (Config.env.enable_console)
		{
			yield return new TextListMenuItem
			{
				Title = Locale.L("mainmenu.settings.watchfilm"),
				onClick = delegate
				{
					Bean<GameMan>.Instance.SwitchTo(GameStateType.StartFilm);
				}
			};
		}
		if (Bean<SDKMan>.Instance.IsUserCenterAvailable)
		{
			yield return new MenuItem(Bean<SDKMan>.Instance.LaunchUserCenter, Locale.L("mainmenu.settings.usercenter"));
		}
		if (Bean<SDKMan>.Instance.IsGameCenterAvailable)
		{
			yield return new MenuItem(Bean<SDKMan>.Instance.LaunchGameCenter, Locale.L("mainmenu.settings.gamecenter"));
		}
		if (Bean<SDKMan>.Instance.IsCommunityAvailable)
		{
			yield return new TextListMenuItem
			{
				Title = Locale.L("mainmenu.social.community." + Bean<SDKMan>.Instance.PlatformName),
				onClick = delegate
				{
					Bean<SDKMan>.Instance.LaunchCommunity();
				}
			};
		}
		if (Bean<SDKMan>.Instance.IsLogoutAvailable)
		{
			yield return new MenuItem(Bean<SDKMan>.Instance.Logout, Locale.L("mainmenu.settings.logout"));
		}
		if (Bean<SDKMan>.Instance.IsSwitchUserAvailable)
		{
			yield return new MenuItem(delegate
			{
				Bean<SDKMan>.Instance.SwitchUser(false);
			}, Locale.L("mainmenu.settings.switchuser"));
		}
		if (Config.env.enable_console)
		{
			yield return new MenuItem(Bean<OConsole>.Instance.ToggleVisible, Locale.L("mainmenu.settings.toggleconsole"));
		}
		yield return new MenuItem(delegate
		{
			GameLogSender.SendLogAsBugReport();
		}, Locale.L("mainmenu.settings.sendlog"));
		if (!Bean<UserMan>.Instance.IsInBlockMode)
		{
			yield return new MenuItem(delegate
			{
				Bean<SceneMainMenu>.Instance.ShowDialogAnnounce();
			}, Locale.L("mainmenu.settings.show.announce"));
		}
		// The support entry appears only outside block mode and only when the SDK channel equals
		// 9.
		if (!Bean<UserMan>.Instance.IsInBlockMode && Bean<SDKMan>.Instance.Channel == 9)
		{
			yield return new MenuItem(ShowSupportInfo, Locale.L("mainmenu.settings.support"));
		}
	}

	private void ShowSupportInfo()
	{
		string message = Locale.L("mainmenu.settings.supportinfo");
		Bean<UiDialogMan>.Instance.ShowMessage(message);
	}

	/// <summary>
	/// Starts the gift-code flow as a coroutine, so the menu tap returns at once.
	/// </summary>
	private void InputGiftCode()
	{
		Co.Start(InputGiftCodeRoutine());
	}

	private IEnumerator InputGiftCodeRoutine()
	{
		WaitResult<string> resultInput = Bean<SceneMainMenu>.Instance.ShowInput(Locale.L("mainmenu.settings.inputgiftcode.info"), Locale.L("mainmenu.settings.inputgiftcode.placeholder"), true);
		yield return resultInput.Wait();
		// A null input result ends the flow before anything is sent.
		if (resultInput.Result == null)
		{
			yield break;
		}
		// The three trackers are created before the commit, and their show methods are called only
		// after it is accepted.
		TransferCardPackTracker ct = new TransferCardPackTracker();
		TransferItemPackTracker it = new TransferItemPackTracker();
		AwardTracker at = new AwardTracker();
		TaskGiftCodeVerify.Result resultCommit = null;
		WaitResult<CommitResult> waitCommit = Bean<ActivityMan>.Instance.CommitGiftCodeVerify(resultInput.Result, delegate(TaskGiftCodeVerify.Result x)
		{
			resultCommit = x;
		});
		yield return waitCommit.Wait();
		// Stops if the server did not accept, or if the result callback never set resultCommit.
		if (!waitCommit.Result.IsAccpeted || resultCommit == null)
		{
			yield break;
		}
		// Award, card and item displays are awaited one after another, then card listeners are
		// notified.
		yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
		yield return ct.ShowNewCardsGot(string.Empty);
		yield return it.ShowNewItemsGot(string.Empty);
		Bean<CardMan>.Instance.BroadCastChangeEvent();
	}
}
