/*
 * Plays background music from external files through the object's AudioSource. Looping is done by
 * replaying the clip when a timer runs out, not by the source itself. On its first call, PlayMusic
 * subscribes to setting changes. It then stops any load still in progress and starts a coroutine
 * that loads the file through WWW, waits until the clip is ready and plays it. Update replays the
 * clip whenever the length configured in Config.musiclen has elapsed.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Dravonix;

public class MusicPlayer: MonoBehaviour
{
	private static MusicPlayer instance;

	private AudioSource audioSource;
	private bool registed;
	private Dravonix.Unity.Co.Breaker curMusicLoad; // 当前正在进行的加载任务

	AudioClip clip;
	bool loop;
	bool playing;
	float lenSeconds;
	/// <summary>
	/// Wall-clock time at which the current play counts as finished, taken from the configured
	/// length rather than the clip. With a length of 90, the clip replays 90 seconds after each
	/// start.
	/// </summary>
	DateTime currentClipFinish;

	public static MusicPlayer Instance { get { return instance; } }

	void Awake()
	{
		if (instance != null)
		{
			LogMan.Warning("There should be only one MusicPlayer instance");
			return;
		}

		instance = this;
		audioSource = audio;
	}

	void OnDestroy()
	{
		StopMusic();

		if (registed)
		{
			UnregisterEvents();
		}

		if (instance == this)
		{
			instance = null;
		}
	}

	public void PlayMusic(string name, bool loop = true)
	{
		if (!registed)
		{
			registed = true;
			RegisterEvents();
			UpdateVolume();
		}
		
		// 如果当前正在加载别的,则终止它
		if (curMusicLoad != null)
		{
			curMusicLoad.Break();
			curMusicLoad = null;
		}

		if (!audioSource)
		{
			LogMan.Warning("Unable to find AudioSource");
			return;
		}

		// The out Breaker lets a later PlayMusic call stop this load before it plays.
		Dravonix.Unity.Co.Start(_PlayMusic(name, loop), out curMusicLoad);
	}

	public void StopMusic()
	{
		if (audioSource != null)
		{
			audioSource.Stop();
		}
		playing = false;
		loop = false;
		lenSeconds = 0.0f;
		clip = null;
		// Tick 0 is the minimum DateTime, so IsMusicComplete would report true, but Update also
		// requires playing, which is now false.
		currentClipFinish = new DateTime(0);
	}

    // 根据是否启用(SettingsMan设置中的同名字段)背景音乐，修改背景音乐播放的音量大小
	private void UpdateVolume()
	{
		if (Bean<SettingsMan>.Instance.MusicEnabled)
		{
			audioSource.volume = 100f;
		}
		else
		{
			audioSource.volume = 0f;
		}
	}

	void Update()
	{
		if (playing && loop && audioSource != null && IsMusicComplete())
		{
			PlayMusicOnce();
		}
	}

	private void RegisterEvents()
	{
		Bean<SettingsMan>.Instance.OnSettingChanged += UpdateVolume;
	}

	private void UnregisterEvents()
	{
		Bean<SettingsMan>.Instance.OnSettingChanged -= UpdateVolume;
	}

	IEnumerator _PlayMusic(string name, bool setLoop)
	{
		// Cleared first so that Update cannot replay the previous clip while the new one loads.
		playing = false;
		loop = false;
		string file = Path.GetFullPath(AppConfig.path.GetExternalMusicFile(name));
		if (!File.Exists(file))
		{
			LogMan.Warning("PlayMusic: file {0} does not exist", file);
			yield break;
		}

		playing = true;
		loop = setLoop;
		lenSeconds = Config.musiclen.GetLengthSecond(name);
		
		WWW www = null;

		try
		{
			www = new WWW("file://" + file);
			AudioClip income = www.GetAudioClip(false, true);
			if (!income)
			{
				LogMan.Warning("Unable to retrieve audio clip from file '{0}'", file);
				yield break;
			}

			while (!income.isReadyToPlay)
			{
				yield return null;
			}

			www.Dispose();
			clip = income;
			PlayMusicOnce();
			www = null;
		}
		finally
		{
			if (www != null)
			{
				www.Dispose();
			}
		}
	}

	void PlayMusicOnce()
	{
		audioSource.Stop();
		audioSource.PlayOneShot(clip);
		currentClipFinish = DateTime.Now + TimeSpan.FromSeconds(lenSeconds);
	}

	bool IsMusicComplete()
	{
		return DateTime.Now >= currentClipFinish;
	}
}
