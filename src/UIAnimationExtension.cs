/*
 * Coroutine and animation helpers. ToRoutine lets a coroutine yield until a UITweener reports
 * finished. The two queue methods copy the speed of the clip's existing state onto the newly
 * queued state.
 */
using UnityEngine;
using System.Collections;
using Dravonix;

public static class UIAnimationExtension
{
	public static IEnumerator ToRoutine(this UITweener tweener)
	{
		WaitResult<UITweener> wait = new WaitResult<UITweener>();
		tweener.onFinished += wait.SetFinish;
		yield return wait.Wait();
	}

	public static void PlayQueuedWithClonedSpeed(this Animation ani, string clipName)
	{
		AnimationState sourceState = ani[clipName];
		// A missing state falls back to speed 1, so the queued copy plays at normal speed.
		float speed = sourceState != null ? sourceState.speed : 1;
		AnimationState targetState = ani.PlayQueued(clipName);
		targetState.speed = speed;
	}

	public static void CrossFadeQueuedWithClonedSpeed(this Animation ani, string clipName)
	{
		AnimationState sourceState = ani[clipName];
		float speed = sourceState != null ? sourceState.speed : 1;
		AnimationState targetState = ani.CrossFadeQueued(clipName);
		targetState.speed = speed;
	}
}
