/*
 * Fades the attached AudioSource in or out over one second when a status change asks its object to
 * turn on or off. OnStatusChanging raises UIStatus.CancelStatusChange, copies the requested local
 * transform and starts a coroutine through Dravonix.Unity.Co. Each fade checks targetActive after
 * every frame and stops once an opposite request has replaced it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GUIAudioFader : MonoBehaviour
{
	private AudioSource audioSource;
	
	private bool started = false;
	
	/// <summary>
	/// Last requested active state, seeded from the AudioSource's enabled flag when Start runs.
	/// </summary>
	private bool targetActive;
 	
 	public GUIAudioFader()
    {
    }
	
	void Start()
	{
		if(started)
		{
			return;
		}
		started = true;
		audioSource = GetComponent<AudioSource>();
		targetActive = audioSource.enabled;
	}
	
	void OnStatusChanging(UIStatus.StatusChanging props)
	{
		// The message can arrive before Unity has called Start, so audioSource and targetActive
		// are set up here first.
		Start();
		UIStatus.CancelStatusChange = true;
		transform.localPosition=props.localPosition;
		transform.localRotation=props.localRotation;
		transform.localScale=props.localScale;
		// Fades only when the requested state differs from the last requested state; a repeat
		// request starts no second fade.
		if(props.activeSelf!=targetActive)
		{
			targetActive=props.activeSelf;
			if(props.activeSelf)
			{
				Dravonix.Unity.Co.Start(FadeInRoutine());
			}else
			{
				Dravonix.Unity.Co.Start(FadeOutRoutine());
			}
		}
	}
	
	private const float transitionInSeconds = 1.0F;
	
	private IEnumerator FadeOutRoutine()
	{
		float t=Time.time;
		audioSource.volume=1;
		while(Time.time<t+transitionInSeconds)
		{
			// Linear ramp from 1 down to 0; for example, 0.25 s into the fade the volume is 0.75.
			audioSource.volume=1-((Time.time-t)/transitionInSeconds);
			yield return null;
			// If a fade-in was requested meanwhile, this loop stops before the source is disabled.
			if(targetActive) yield break;
		}
		audioSource.volume=0;
		audioSource.enabled=false;
	}
	
	private IEnumerator FadeInRoutine()
	{
		audioSource.enabled=true;
		audioSource.volume=0;
		float t=Time.time;
		while(Time.time<t+transitionInSeconds)
		{
			audioSource.volume=(Time.time-t)/transitionInSeconds;
			yield return null;
			if(!targetActive) yield break;
		}
		audioSource.volume=1;
	}
}
