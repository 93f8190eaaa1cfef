/*
 * Gathers the names of sound clips asked for during a frame and plays them together in Update. The
 * set keeps each distinct clip to one play per frame, however many times it was asked for. The
 * Play methods ignore null or empty clip names. A settings subscription turns the audio source on
 * or off, and Start has to run before Update can use that source.
 */
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;

[UnityEngine.RequireComponent(typeof(AudioTrackSource))]
public class GUIFightAudioPlayer : UnityEngine.MonoBehaviour
{
	public AudioTrack track;

	public string[] comboClips;
	public string moveClip;
	public string selectClip;
	public string bombClip;
	public string chainClip;
	public string crossClip;
	public string cellFlyClip;
	public string hintClip;
	public string wrongMoveClip;
	public string normalAttackClip;

	AudioTrackSource audioSource;
	/// <summary>
	/// A HashSet drops repeated requests for the same clip within one frame.
	/// </summary>
	readonly HashSet<string> clipBuffer = new HashSet<string>();

	public void Start()
	{
		audioSource = gameObject.GetComponentEx<AudioTrackSource>();
		audioSource.track = track;

		// Subscribed here and removed in OnDestroy, so no handler stays on the settings object
		// after this component is gone.
		Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck += UpdateSettings;
		UpdateSettings();
	}

	public void OnDestroy()
	{
		Bean<SettingsMan>.Instance.OnSettingChangedWithLeakCheck -= UpdateSettings;
	}

	private void UpdateSettings()
	{
		audioSource.enabled = Bean<SettingsMan>.Instance.SoundEffectEnabled;
	}

	public void Update()
	{
		if (audioSource.enabled)
		{
			foreach (var clip in clipBuffer)
			{
				audioSource.Play(clip, false);
			}
		}

		// Cleared even when sound is off, so requests made while muted are dropped, not played
		// later.
		clipBuffer.Clear();
	}

	public void PlayCombo(int combo)
	{
		// Combo 1 uses the first clip; 0 or less also uses the first, and counts above the clip
		// count use the last. Example: combo 5 with 3 clips gives index 2.
		var index = MathUtil.Clamp(combo - 1, 0, comboClips.Length - 1);
		var clip = comboClips[index];
		if (!string.IsNullOrEmpty(clip))
			clipBuffer.Add(clip);
	}

	public void PlayMove()
	{
		if (!string.IsNullOrEmpty(moveClip))
			clipBuffer.Add(moveClip);
	}

	public void PlayWrongMove()
	{
		if (!string.IsNullOrEmpty(wrongMoveClip))
			clipBuffer.Add(wrongMoveClip);
	}

	public void PlaySelectCell()
	{
		if (!string.IsNullOrEmpty(selectClip))
			clipBuffer.Add(selectClip);
	}

	public void PlayBomb()
	{
		if (!string.IsNullOrEmpty(bombClip))
			clipBuffer.Add(bombClip);
	}

	public void PlayCross()
	{
		if (!string.IsNullOrEmpty(crossClip))
			clipBuffer.Add(crossClip);
	}

	public void PlayChain()
	{
		if (!string.IsNullOrEmpty(chainClip))
			clipBuffer.Add(chainClip);
	}

	public void PlayNormalAttack()
	{
		if (!string.IsNullOrEmpty(normalAttackClip))
			clipBuffer.Add(normalAttackClip);
	}
}
