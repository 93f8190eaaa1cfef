/*
 * Plays sound effects through one scene-wide AudioTrackSource and keeps their volume in step with
 * the sound-effect setting. Awake records the first instance and finds the sibling
 * AudioTrackSource. Init must then be called: it subscribes to setting changes, applies the
 * current volume and loads the global track into the source. Play returns null until a track has
 * loaded, and OnDestroy drops the subscription and detaches the track.
 */
using System;
using UnityEngine;
using Dravonix;

public class AudioTrackPlayer: MonoBehaviour
{
	private static AudioTrackPlayer instance;
	private AudioTrackSource source;
	private AudioTrack sfxtrack;

	/// <summary>
	/// Stops a repeated Init from subscribing UpdateVolume twice, and lets OnDestroy unsubscribe
	/// only when a subscription exists.
	/// </summary>
	private bool eventRegistered;

	public static AudioTrackPlayer Instance { get { return instance; } }

	void Awake()
	{
		if (instance != null)
		{
			LogMan.Warning("There should be only one AudioTrackPlayer instance");
			return;
		}

		instance = this;
		source = GetComponent<AudioTrackSource>();
	}

	void OnDestroy()
	{
		UnregisterEvents();
		sfxtrack = null;
		if (source != null)
		{
			source.track = null;
		}
	}

	/// <summary>
	/// True only after LoadTrack found an AudioTrack, so a missing bundle or a main asset without
	/// that component leaves Play returning null.
	/// </summary>
	public bool IsInitialized { get { return sfxtrack != null; } }

	public void Init()
	{
		RegisterEvents();
		UpdateVolume();
		LoadGlobalTrack();
	}

	public void LoadGlobalTrack()
	{
		sfxtrack = LoadTrack(GetSfxTrackFile());
		source.track = sfxtrack;
	}

	public IDisposable Play(string clip, bool loop = false)
	{
		if (IsInitialized)
		{
			return source.Play(clip, loop);
		}

		return null;
	}

	/// <summary>
	/// Volume is either 100 or 0; once registered, this also runs on every settings change.
	/// </summary>
	private void UpdateVolume()
	{
		if (Bean<SettingsMan>.Instance.SoundEffectEnabled)
		{
			source.SetVolume(100);
		}
		else
		{
			source.SetVolume(0);
		}
	}

	private void RegisterEvents()
	{
		if (!eventRegistered)
		{
			Bean<SettingsMan>.Instance.OnSettingChanged += UpdateVolume;
			eventRegistered = true;
		}
	}

	private void UnregisterEvents()
	{
		if (eventRegistered)
		{
			Bean<SettingsMan>.Instance.OnSettingChanged -= UpdateVolume;
			eventRegistered = false;
		}
	}

	private static string GetSfxTrackFile()
	{
		return BundlePath.GetByName(AppConfig.bootui.global_sfx_track);
	}

	private AudioTrack LoadTrack(string trackfile)
	{
		Dravonix.Unity.ResourceMan res = Bean<Dravonix.Unity.ResourceMan>.Instance;
		Global.Assert(res != null);

		// A missing file is only logged; loading is still attempted, and the IsLoaded check below
		// decides the result.
		if (!System.IO.File.Exists(trackfile))
		{
			LogMan.Warning("trackfile {0} not exist", trackfile);
		}

		res.MarkAllocMainAndDependent(trackfile, Dravonix.Unity.ResourceMan.Reason.BootGlobal);
		res.LoadAndUnload();

		if (Bean<Dravonix.Unity.BundleLoader>.Instance.IsLoaded(trackfile))
		{
			var go = Bean<Dravonix.Unity.BundleLoader>.Instance.GetLoadedMainAsset(trackfile) as GameObject;
			if (go != null)
			{
				return go.GetComponent<AudioTrack>();
			}
		}

		return null;
	}
}
