/*
 * Shows the between-wave progress banner and plays one of three transition effects, chosen by
 * which wave is starting. Callers either use ShowProgress to run it on Co or yield
 * ShowProgressAnim themselves.
 */
#pragma warning disable 0219,0414
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;
using Dravonix.UI;

public class GUIFightProgressPanel : MonoBehaviour
{
	public UILabel labelProgress;
	public UILabel labelProgress2;
	public Animator startDungeon;
	public string startDungeonAnimationName;
	public Animator enterBattle;
	public string enterBattleEnterAnimationName;
	public string enterBattleLeaveAnimationName;

	public void Init(GUIFight gui) {
		Hide();
	}

	public void ShowProgress(VisualEffectAni visualEffectAni, int last, int current, int total) {
		Co.Start(ShowProgressAnim(visualEffectAni, last, current, total));
	}

	public IEnumerator ShowProgressAnim(VisualEffectAni visualEffectAni, int last, int current, int total) {
		// This method is not an iterator, so activation and the label text happen at call time and
		// only ShowProgressRoutine is deferred.
		gameObject.SetActive(true);
		// A current value of 0 gives the start text; otherwise current and total fill the progress
		// string, for example 2 and 5.
		var text = current == 0 ? Locale.L("fight.battle.progress.start") : Locale.L("fight.battle.progress", current, total);
		labelProgress.text = text;
		labelProgress2.text = text;
		return ShowProgressRoutine(last, current, total, visualEffectAni);
	}

	public void Hide() {
		gameObject.SetActive(false);
		this.enterBattle.gameObject.SetActive(false);
	}

	private IEnumerator ShowProgressRoutine(int from, int to, int total, VisualEffectAni visualEffectAni) {
		// The first-wave check comes first, so with total 1 a step from 0 to 1 plays the start
		// animation rather than the boss effect.
		if (from == 0 && to == 1) {
			this.startDungeon.gameObject.SetActive(true);
			this.startDungeon.Play(startDungeonAnimationName);
			yield return new WaitForSeconds(2.5f);
			this.startDungeon.gameObject.SetActive(false);
		} else if (to == total) {
			var conf = Config.Get<ConfVisualEffect>(Config.fightani.boss_born_visual_effect);
			if (conf != null) {
				// The boss effect plays once with empty position and index sets, and it is skipped
				// when its config is missing.
				yield return visualEffectAni.PlayVisualEffect(new VisualEffect(conf, VisualEffect.Flag.PlayOnce, new DataCellPosSet(), new DataCellPosSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet(), new DataIndexSet()));
			}
		} else {
			this.enterBattle.gameObject.SetActive(true);
			this.enterBattle.enabled = true;
			this.enterBattle.Play(enterBattleEnterAnimationName);
			yield return new WaitForSeconds(1.5f);
			this.enterBattle.gameObject.SetActive(false);
		}
	}

	public void ShowWithoutAnim() {
		gameObject.SetActive(true);
	}
}
