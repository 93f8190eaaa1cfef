/*
 * A pop-up tip for the start of a dungeon. It plays a show animation, waits waitSeconds, plays a
 * hide animation and then destroys itself. Each coroutine sets State and goes on to the next step
 * only if no other step has changed it meanwhile. A close-button click during the wait hides the
 * tip early. The nested Holder clones the prefab, starts it and yields until the tip raises
 * OnHide.
 */
using System;
using System.Collections;
using UnityEngine;

using Dravonix;
using Dravonix.Unity;

public class GUIFightBeginTip : MonoBehaviour
{
	enum State
	{
		None,
		Show,
		Wait,
		Hide,
	}

	const string animShow = "anim_show";
	const string animHide = "anim_hide";

	public UILabel label;
	public UISprite icon;
	public float waitSeconds = 5;
	public Collider btnClose;

	State state;

	public Action OnHide;

	protected void Start()
	{
		btnClose.OnClick(ProcessClick);
	}

	public void ProcessShow(ConfDungeonBeginTip tip)
	{
		// Only a fresh tip can be shown; later calls are ignored.
		if (state == State.None)
		{
			ShowTip(tip);
			Co.Start(ShowRoutine());
		}
	}

	public void ProcessClick()
	{
		if (state == State.Wait)
		{
			Co.Start(HideRoutine());
		}
	}

	public void ProcessHide()
	{
		// Hiding is allowed from any state except Hide, so the hide routine is not started twice.
		if (state == State.None || state == State.Show || state == State.Wait)
		{
			Co.Start(HideRoutine());
		}
	}

	void ShowTip(ConfDungeonBeginTip tip)
	{
		if (tip != null)
		{
			label.SetTextEx(Locale.L(tip.text));
			icon.SetSpriteNameEx(tip.icon_sprite_name);
		}
	}

	IEnumerator ShowRoutine()
	{
		state = State.Show;
		animation.Play(animShow);

		yield return new WaitForSeconds(animation.GetAnimationTime(animShow));

		// If a hide began during the show animation, state is already Hide, and the wait step is
		// skipped.
		if (state == State.Show)
		{
			Co.Start(WaitRoutine());
		}
	}

	IEnumerator WaitRoutine()
	{
		state = State.Wait;
		yield return new WaitForSeconds(waitSeconds);

		if (state == State.Wait)
		{
			Co.Start(HideRoutine());
		}
	}

	IEnumerator HideRoutine()
	{
		state = State.Hide;
		animation.Play(animHide);

		// OnHide fires when the hide animation starts, before the object is destroyed.
		if (OnHide != null)
			OnHide();

		yield return new WaitForSeconds(animation.GetAnimationTime(animHide));

		if (state == State.Hide)
		{
			Destroy(gameObject);
		}
	}

	public class Holder
	{
		readonly Transform root;
		readonly GameObject proto;
		GUIFightBeginTip instance;
		WaitResult wait;

		public Holder(GameObject root, GameObject proto)
		{
			this.root = root.transform;
			this.proto = proto;
		}

		public IEnumerator Show(ConfDungeonBeginTip tip)
		{
			// Only one tip at a time: while an instance exists, Show returns at once.
			if (!instance && tip != null && proto)
			{
				wait = new WaitResult();
				var cloned = proto.CloneAt(root);
				if (cloned)
				{
					instance = cloned.GetComponentEx<GUIFightBeginTip>();
					instance.OnHide += OnHide;
				}
				if (instance)
					instance.ProcessShow(tip);

				// Yields until OnHide calls SetFinish on this wait.
				yield return wait.Wait();
			}
		}

		public void Hide()
		{
			if (instance)
			{
				instance.ProcessHide();
			}
		}

		/// <summary>
		/// Detaches the handler and clears the instance, so a later Show can create a new tip.
		/// </summary>
		void OnHide()
		{
			if (instance)
			{
				instance.OnHide -= OnHide;
				instance = null;
			}
			if (wait != null)
				wait.SetFinish();
		}
	}
}
