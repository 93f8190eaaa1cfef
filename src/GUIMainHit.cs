/*
 * Shows a short message popup. Show sets the label and flags Update to resize the background. A
 * hidden panel fades in over 0.1 seconds, while a visible one restarts its display timer. After
 * 1.5 real-time seconds it fades out over 0.5 seconds and hides itself. Hide cancels a pending
 * timer.
 */
using UnityEngine;
using System.Collections;
using Dravonix.Unity;
using Dravonix.UI;
using Dravonix;

public class GUIMainHit : MonoBehaviour
{
	const float WIDTH_MARGIN = 10f;
	public GameObject hit_panel;
	public UILabel lable;
	public UISprite background;

	Co.Breaker breaker;
	bool started;
	bool repositionNow;
	float duration = 1.5f;
	
	void Start()
	{
		if (!this.started)
		{
			this.started = true;
			repositionNow = false;
		}
	}

	public void Show(string message)
	{
		// Calling Start by hand makes Show safe before Unity's Start has run.
		this.Start();
		lable.SetTextEx(message);
		repositionNow = true;
		if (!hit_panel.activeSelf)
		{
			gameObject.SetActiveEx(true);
			hit_panel.SetActiveEx(true);
			Co.Start(FadeIn());
		}
		else if (breaker != null && hit_panel.activeSelf)
		{
			breaker.Break();
			OnStand();
		}
	}

	void Update()
	{
		if (repositionNow)
		{
			var rect = lable.gameObject.GetNGUIObjectRect();
			repositionNow = false;
			// The background width is the label's rounded-up width times its x scale, plus the
			// 10-unit margin. For example, width 87.2 at scale 1 gives 98.
			background.transform.localScale = new Vector3(Mathf.Ceil(rect.width) * lable.transform.localScale.x + WIDTH_MARGIN, 2.0f * lable.transform.localScale.y, 0);
		}
	}

	IEnumerator FadeIn()
	{
		yield return AnimationController.Fade.Fade(hit_panel, 0, 1, 0.1f);
		OnStand();
	}

	IEnumerator FadeOut()
	{
		yield return AnimationController.Fade.Fade(hit_panel, 1, 0, 0.5f);
		this.Hide();
	}

	IEnumerator Stand()
	{
		// Real time keeps the message up for the full 1.5 seconds even when the time scale is
		// changed.
		float time = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < time + duration)
		{
			yield return null;
		}
		yield return FadeOut();
	}

	void OnStand()
	{
		Co.Start(Stand(), out breaker);
	}

	public void Hide()
	{
		this.Start();
		if (breaker != null && !breaker.isBroken)
		{
			breaker.Break();
		}
		breaker = null;
		this.gameObject.SetActiveEx(false);
		hit_panel.SetActiveEx(false);
	}
}
