/*
 * Shows a text tip that fades in and stays until the collider is tapped, then fades out and hides.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

public class GUIFightResultTip : MonoBehaviour
{
    public UILabel content;
    public Collider touchCollider;

    private WaitResult wait;

    public IEnumerator Show(string tip) {
        // A non-null wait means a tip is already showing, so overlapping calls return at once;
        // Hide clears it.
        if (wait != null) {
			yield break;
		}
        wait = new WaitResult();
		gameObject.SetActiveEx(true);
        content.SetTextEx(tip);
        touchCollider.SetActiveEx(true);
		touchCollider.ResetOnClick();
        touchCollider.OnClick(OnTouch);

        yield return Fade.FadeIn(gameObject, 1f);
        yield return wait.Wait();
        yield return Fade.FadeOut(gameObject, 0.1f);
        Hide();
	}

    public void Hide() {
		gameObject.SetActiveEx(false);
        wait = null;
    }

    private void OnTouch() {
        if (wait != null) {
			wait.SetFinish();
		}
    }
}
