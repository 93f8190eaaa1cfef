/*
 * Cycles the child "icon" sprite through five sprite names, moving one step whenever more than
 * interval seconds have passed since the last change; at the default 0.1 a full cycle takes about
 * half a second.
 */
using UnityEngine;

public class GUICellMatchAnyAttack : MonoBehaviour {

	private UISprite icon;

	private float lastTime;
	private int iconIndex;

	public float interval = 0.1f;

	private string[] iconNameList= new string[]{
		"slime5_stand1_00",
		"slime1_stand1_00",
		"slime3_stand1_00",
		"slime4_stand1_00",
		"slime2_stand1_00"
	};

	// Use this for initialization
	void Start () {
		icon = gameObject.transform.FindChild("icon").GetComponent<UISprite>();
		lastTime = Time.time;
		UpdateIcon();
	}

	// Update is called once per frame
	void Update () {
		float t = Time.time;
		if(t - lastTime > interval) {
			lastTime = t;
			UpdateIcon();
		}
	}

	private void UpdateIcon() {
		icon.spriteName = iconNameList[iconIndex];
		// Wraps back to the first name after the last.
		iconIndex = (iconIndex + 1) % iconNameList.Length;
	}
}
