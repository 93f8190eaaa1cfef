/*
 * Shows the fight outcome overlay in one of three modes: a win with earned stars flying in, a loss
 * with a revive cost prompt answered by OK or Cancel, and a finish with a counted-up score. Init
 * must supply the status panel before ShowWin, since the star animation starts from that panel's
 * star positions.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

public class GUIFightResultPanel : MonoBehaviour
{
    public GameObject win;
    public GameObject lose;
    public GameObject finish;
    public float winTime;   // how many seconds would the victory results disappear
    public float loseTime;  // how many seconds would the lose results disappear
    public float finishTime;
    public UILabel finishScore;
    public GameObject[] starStatic;
    public GameObject[] starAnim;
    public UILabel labelCost;
    public UILabel labelTotal;
    public GameObject costTypeCoin;
    public GameObject costTypeReviveToken;
    public Collider btnOk;
    public Collider btnCancel;

    /// <summary>
    /// Pending answer to the lose prompt; the OK and Cancel handlers finish it with true or false
    /// and then hide the panel.
    /// </summary>
    private WaitResult<bool> waitConfirmLose = null;
    private GUIFightStatus statusPanel;

    public void Start() {
		UIEventUtils.OnClick(btnOk, () => {
			if (this.waitConfirmLose != null) {
				this.waitConfirmLose.SetFinish(true);
			}
			Hide();
		});
		UIEventUtils.OnClick(btnCancel, () => {
			if (this.waitConfirmLose != null) {
				this.waitConfirmLose.SetFinish(false);
			}
			Hide();
		});
    }

	public void Init(GUIFightStatus statusPanel) {
		this.statusPanel = statusPanel;
	}

    public void Hide() {
        win.SetActive(false);
        lose.SetActive(false);
        finish.SetActive(false);
        gameObject.SetActive(false);
    }

    public IEnumerator ShowWin(DungeonStatus newStars) {
        ShowResult(win);
        foreach (var o in starAnim) {
            o.SetActive(false);
        }
        for (var i = 0; i < starStatic.Length; ++i) {
            var o = starStatic[i];
            o.SetActive(false);
        }
        // Each earned star takes 0.5 seconds off winTime before the final wait; for example,
        // winTime 2 with three stars leaves 0.5.
        var remain = winTime;
		for (var i = 0; i < starAnim.Length; ++i) {
			// Stars are checked by index against the newly earned status and animated one after
			// another.
			if (DungeonStatusHelper.HasStar(newStars, i)
			) {
				yield return WinStarAnim(i);
				remain -= 0.5f;
			}	
        }
        yield return new WaitForSeconds(remain);
    }
    public WaitResult<bool> ShowLose(bool useToken) {
        ShowResult(lose);
        // Token mode uses the alternative item count and the token type text; coin mode uses the
        // shop revive cost.
        labelCost.SetTextEx(Locale.L("fight.lose.prompt", useToken ? Config.fightconst.revive_alternative_item_cost_count : Config.shopconst.revive_cost, Locale.L(useToken ? "fight.lose.prompt.type.token" : "fight.lose.prompt.type.coin")));
        if (useToken) {
            labelTotal.SetTextEx(Locale.L("fight.lose.itemcount", Config.fightconst.revive_alternative_item_cost_count));
        } else {
            labelTotal.SetTextEx(Locale.L("fight.lose.itemcount", Config.shopconst.revive_cost));
        }
        costTypeReviveToken.SetActive(useToken);
        costTypeCoin.SetActive(!useToken);
        var waitTask = new WaitResult<bool>();
        // If an earlier prompt is still open, the field keeps that one and the new wait is
        // finished through it, so one click resolves both.
        if (this.waitConfirmLose != null && !this.waitConfirmLose.IsFinished) {
            this.waitConfirmLose.OnFinish(waitTask.SetFinish);
        } else {
            this.waitConfirmLose = waitTask;
        }
        return waitTask;
    }

    public IEnumerator ShowFinish(long score) {
        ShowResult(finish);
        // The score is reset to 0, then grows to its final value after a 0.5 second pause.
        finishScore.SetTextEx(0);
        yield return new WaitForSeconds(0.5f);
        yield return WidgetProperty.NumberGrow(finishScore, 0, score, "{0}", 1);
    }

    private void ShowResult(GameObject res) {
        gameObject.SetActive(true);
        win.SetActive(res == win);
        lose.SetActive(res == lose);
        finish.SetActive(res == finish);
    }

    private IEnumerator WinStarAnim(int index) {
        starAnim[index].SetActive(true);
		// The status panel star's world position is converted into this panel's local space, so
		// the star flies from the HUD to its result slot while scaling from 0.4 to 0.8.
		var from = this.transform.InverseTransformPoint(statusPanel.stars[index].transform.position);
        var to = starAnim[index].transform.localPosition;
        yield return Dravonix.Unity.AnimationController.Transform.Transform(starAnim[index], from, Quaternion.identity, Vector3.one * 0.4f, to, Quaternion.identity, Vector3.one * 0.8f,
            0.1f
            );

        starAnim[index].SetActive(false);
        starStatic[index].SetActive(true);
    }
}
