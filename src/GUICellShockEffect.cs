/*
 * Flips the child "icon" sprite between a normal and a shock sprite name each time more than
 * interval seconds pass, so with an interval of 0.5 one normal-and-shock cycle lasts about a
 * second.
 */
using UnityEngine;

public class GUICellShockEffect : MonoBehaviour {
	
	public string spriteNameNormal;
	public string spriteNameShock;
	
	public float interval;

	public UISprite icon;
	private bool isShock = false;
	private float lastTime;
	// Use this for initialization
	public void Start () {
		// Looks up the child at Start, replacing any icon set in the inspector.
		icon = gameObject.transform.FindChild("icon").GetComponent<UISprite>();
		lastTime = Time.time;
		UpdateIcon();
	}
	
	// Update is called once per frame
	public void Update () {
		float t = Time.time;
		if(t - lastTime > interval) {
			lastTime = t;
			isShock = !isShock;
			UpdateIcon();
		}
	}
	
	private void UpdateIcon() {
		icon.spriteName = isShock ? spriteNameShock : spriteNameNormal;
	}
}
