/*
 * Drives the in-fight HUD: a pause button raising OnPauseButtonClick, a combo readout, a single
 * drop-lock effect clone, and coroutines that slide the panel vertically through its UIAnchorEx
 * offset.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System;
using System.Collections;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using Debug = System.Diagnostics.Debug;

public class GUIFightPanel : MonoBehaviour
{
	public GameObject btnBack;
	public float relativeHeight;
	public GameObject comboPanel;
	public UILabel labelCombo;
	public UILabel labelMultiply;
	public Animator comboEnterAnim;
	public string comboEnterAnimationName;

	public Transform lockBoardPos;
	public GameObject lockBoardEffect;

	public event Action OnPauseButtonClick;

	private float screenHeight;
	private GameObject clonedDropLockEffect;

	public void ShowDropLock(bool showLockBoard) {
		// At most one clone exists, so repeat calls with the same flag do nothing.
		if (showLockBoard && clonedDropLockEffect == null) {
			clonedDropLockEffect = GameObjectUtil.CloneAt(lockBoardEffect, lockBoardPos);
		} else if (!showLockBoard && clonedDropLockEffect != null) {
			UnityEngine.Object.DestroyObject(clonedDropLockEffect);
			clonedDropLockEffect = null;
		}
	}

	protected void Start() {
		UIEventUtils.OnClick(btnBack, () => {
			if (OnPauseButtonClick != null) {
				OnPauseButtonClick();
			}
		});
		
		HideCombo();
	}

	public void BeforeStartDungeonAnim() {
		var anchor = gameObject.GetComponentEx<UIAnchorEx>();
		if (anchor != null) {
			// Call before StartDungeonAnim so the panel starts off-screen by relativeHeight and
			// the slide-in has no jump.
			anchor.relativeOffset = new Vector2(0, -relativeHeight);
		}
	}

	public IEnumerator StartDungeonAnim(float duration = 1) {
		var anchor = gameObject.GetComponentEx<UIAnchorEx>();
		if (anchor != null) {
			try {
				var now = Time.time;
				while (Time.time < now + duration) {
					// SmoothStep eases from -relativeHeight to 0; with duration 1, half a second
					// in gives -relativeHeight/2. The last loop frame stays short of 0, so the
					// finally block sets the exact end offset.
					var h = Mathf.SmoothStep(-relativeHeight, 0, (Time.time - now) / duration);
					anchor.relativeOffset = new Vector2(0, h);
					yield return null;
				}
			} finally {
				anchor.relativeOffset = new Vector2(0, 0);
			}
		}
	}

	public IEnumerator HideFightPanelAnim(float duration = 1) {
		var anchor = gameObject.GetComponentEx<UIAnchorEx>();
		if (anchor != null) {
			try {
				var now = Time.time;
				while (Time.time < now + duration) {
					var h = Mathf.SmoothStep(0, -relativeHeight, (Time.time - now) / duration);
					anchor.relativeOffset = new Vector2(0, h);
					yield return null;
				}
			} finally {
				anchor.relativeOffset = new Vector2(0, -relativeHeight);
			}
		}
	}

	public void ShowCombo(int combo, float multiply) {
		labelCombo.SetTextEx(combo.ToString());
		labelMultiply.SetTextEx(multiply.ToString("F1"));
		comboPanel.SetActiveEx(true);
		if (comboEnterAnim != null) {
			// Toggling the Animator off and on and then playing at normalized time 0 restarts the
			// enter animation, even when a combo shows again mid-animation.
			comboEnterAnim.enabled = false;
			comboEnterAnim.enabled = true;
			comboEnterAnim.Play(comboEnterAnimationName, -1, 0);
		}
	}

	public void HideCombo() {
		comboPanel.SetActiveEx(false);
	}
}
