/*
 * Each time the object is enabled, plays soundName once if sound effects are on, directly or after
 * delay seconds through Co; the setting is read only at enable time.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using System.Collections;

public class PlaySound : MonoBehaviour 
{
	public string soundName;
	public float delay;
	
	public void OnEnable() {
		if(Bean<SettingsMan>.Instance.SoundEffectEnabled) {
			if(delay > 0f) {
				Co.Start(DelayedPlay(soundName, delay));
			}
			else {
				AudioTrackPlayer.Instance.Play(soundName, false);
			}
		}
	}
	
	private IEnumerator DelayedPlay(string soundName, float delay) {
		yield return new WaitForSeconds(delay);
		AudioTrackPlayer.Instance.Play(soundName, false);
	}
}
