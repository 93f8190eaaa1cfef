/*
 * On click, plays the named sound through AudioTrackPlayer, but only while this component is
 * enabled and sound effects are on in settings.
 */
using UnityEngine;

public class GUIButtonSoundWithSettings : MonoBehaviour
{
	public string soundName;
 	
 	public GUIButtonSoundWithSettings()
    {
    }

	protected void OnClick()
	{
		if(enabled && Dravonix.SettingsMan.Instance.SoundEffectEnabled)
		{
			AudioTrackPlayer.Instance.Play(soundName);
		}
	}
}
