/*
 * Replays one SpriteAnimation clip every delay seconds, starting on the first Update since the
 * countdown begins at zero.
 */
using UnityEngine;

[RequireComponent(typeof(global::SpriteAnimation))]
public class PlaySpriteAnimation : MonoBehaviour 
{
	public string clipName;
	public float delay;

	SpriteAnimation anim;
	int clipIndex;
	float lastPlay;
	
	public void Start() {
		anim = GetComponent<SpriteAnimation>();
		// The last matching clip wins; with no match index 0 plays.
		for(var i = 0; i < anim.AniArray.Count; i++) {
			if(anim.AniArray[i].AniName == clipName) {
				clipIndex = i;
			}
		}
	}
	
	public void Update() {
		lastPlay -= Time.deltaTime;
		if(lastPlay <= 0) {
			lastPlay = delay;
			anim.PlayAnimation(clipIndex, false, null);
		}
	}
}
