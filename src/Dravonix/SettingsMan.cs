/*
 * Wraps the music, sound and visual-effect settings stored in GameData. Reads fall back to
 * defaults when no settings object exists, and writes save user data and raise both change events.
 */
namespace Dravonix
{
	using System;

	/// <summary>
	/// 管理游戏相关设置，使用此接口避免直接访问songdata
	/// </summary>
	public class SettingsMan : Bean<SettingsMan>
	{
		[LeakCheck]
		public Action OnSettingChangedWithLeakCheck; // < 和其他UIEvent的不同点是，会在UIManager关闭时自动被反注册
		public Action OnSettingChanged;

		public SettingsMan()
		{ }

		public bool MusicEnabled
		{
			get
			{
				// Without a settings object, music counts as enabled and a set is dropped.
				if (Bean<GameData>.Instance.settings != null)
				{
					return Bean<GameData>.Instance.settings.play_music;
				}
				return true;
			}
			set
			{
				if (Bean<GameData>.Instance.settings != null)
				{
					Bean<GameData>.Instance.settings.play_music = value;
					// Every set saves and notifies, even when the value is unchanged.
					Bean<UserMan>.Instance.WriteData();
					NotifySettingChanged();
				}
			}
		}

		public bool SoundEffectEnabled
		{
			get
			{
				if (Bean<GameData>.Instance.settings != null)
				{
					return Bean<GameData>.Instance.settings.play_sound_effect;
				}
				return true;
			}
			set
			{
				if (Bean<GameData>.Instance.settings != null)
				{
					Bean<GameData>.Instance.settings.play_sound_effect = value;
					Bean<UserMan>.Instance.WriteData();
					NotifySettingChanged();
				}
			}
		}

		public bool SimplifyVisualEffect
		{
			get
			{
				if (Bean<GameData>.Instance.settings != null)
				{
					return Bean<GameData>.Instance.settings.simplify_visual_effect;
				}
				// Defaults to false; unlike the other two settings, a set that leaves the value
				// unchanged neither saves nor notifies.
				return false;
			}
			set
			{
				if (Bean<GameData>.Instance.settings != null && Bean<GameData>.Instance.settings.simplify_visual_effect != value)
				{
					Bean<GameData>.Instance.settings.simplify_visual_effect = value;
					Bean<UserMan>.Instance.WriteData();
					NotifySettingChanged();
				}
			}
		}

		public void ToggleMusic()
		{
			// Goes through the setter, so toggling also saves and notifies; with no settings
			// object it stays at the true default.
			MusicEnabled = !MusicEnabled;
		}

		public void ToggleSound()
		{
			SoundEffectEnabled = !SoundEffectEnabled;
		}

		void NotifySettingChanged()
		{
			if (OnSettingChangedWithLeakCheck != null)
			{
				OnSettingChangedWithLeakCheck();
			}
			if (OnSettingChanged != null)
			{
				OnSettingChanged();
			}
		}
	}
}
