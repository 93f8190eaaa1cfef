/*
 * Shows the money and experience a fight earned and animates the level progress bar. Show stores
 * gui and the tracker and sets the bar to the old experience ratio. Without a level-up it fills
 * the bar to the new ratio; with one it fills to full. AfterShow reads the stored fields, so it
 * needs Show to have run first; on a level-up it switches the level label and fills the bar from
 * zero to the new ratio. Each animation's finally block sets its end value, so an early stop
 * leaves the bar where the animation would have.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIFightResultMoneyAndExp : MonoBehaviour {
  const float WaitBeforeNextPage = 0.5f;

  public GameObject expRoot;
  public GameObject moneyRoot;
  public UILabel lvl;
  public UISlider lvlUpProgress;
  public string lvlUpProgressAudioLoop;
  public UILabel gotExp;
  public UILabel gotExpActivityTip;
  public UILabel gotMoney;
  public UILabel gotMoneyActivityTip;

  GUIFightResult gui;
  LevelUpTracker levelTracker;

  void Init() {
    lvl.SetTextEx(levelTracker.OldLevel.ToString());
    // 1f forces float division; for example, 30 of 120 experience gives 0.25.
    lvlUpProgress.sliderValue = 1f * levelTracker.OldExp / levelTracker.OldLevelUpExp;
  }

  public IEnumerator Show(GUIFightResult gui, DataDungeon dungeon, LevelUpTracker levelTracker, int extraMoney) {
    this.gui = gui;
    this.levelTracker = levelTracker;
    Init();
    this.SetActiveEx(true);
    ShowMoneyAndExp(dungeon, extraMoney);
    if (levelTracker.IsLevelUp) {
      yield return gui.WaitAnimFinishOrClick(AwardAnimBeforeLevelUp());
    } else {
      yield return gui.WaitAnimFinishOrClick(AwardAnimWithoutLevelUp());
      yield return new WaitForSeconds(WaitBeforeNextPage);
    }
  }

  public IEnumerator AfterShow() {
    // Returns at once if Show never ran.
    if (levelTracker == null) yield break;
    if (levelTracker.IsLevelUp) {
      yield return gui.WaitAnimFinishOrClick(AwardAnimAfterLevelUp());
      yield return new WaitForSeconds(WaitBeforeNextPage);
    }
  }

  void ShowMoneyAndExp(DataDungeon dungeon, int extraMoney) {
    // Extra money is added to the shown total, while experience is the dungeon award alone.
    var money = dungeon.award.money + extraMoney;
    var exp = dungeon.award.exp;
    gotMoney.SetTextEx(money);
    gotExp.SetTextEx(exp);

    var tipTextForExp = string.Empty;
    var tipTextForMoney = string.Empty;
    // One flag controls both tips, so they are shown or hidden together.
    var hasTip = Bean<ActivityMan>.Instance.RetrieveFightResultActivityTip(
        dungeon.ConfDungeon.id, out tipTextForExp, out tipTextForMoney);
    gotMoneyActivityTip.SetActiveEx(hasTip);
    gotExpActivityTip.SetActiveEx(hasTip);
    if (hasTip) {
      gotExpActivityTip.SetTextEx(tipTextForExp);
      gotMoneyActivityTip.SetTextEx(tipTextForMoney);
    }

    expRoot.SetActiveEx(exp > 0);
    moneyRoot.SetActiveEx(money > 0);
    // With no experience but some money, the money row moves into the hidden experience row's
    // place.
    if (exp == 0 && money > 0) {
      moneyRoot.transform.localPosition = expRoot.transform.localPosition;
    }
  }

  IEnumerator AwardAnimBeforeLevelUp() {
    try {
      // The looping sound is disposed when the using block ends, which also happens when the
      // coroutine is stopped early.
      using (AudioTrackPlayer.Instance.Play(Config.sound.levelUpProgressLoop, true))
      yield return AnimationController.WidgetProperty.Progress(
        lvlUpProgress,
        1f * levelTracker.OldExp / levelTracker.OldLevelUpExp,
        1f);
    } finally {
      lvlUpProgress.sliderValue = 1f;
    }
  }

  IEnumerator AwardAnimAfterLevelUp() {
    try {
      using (AudioTrackPlayer.Instance.Play(Config.sound.levelUpProgressLoop, true)) {
        yield return AnimationController.WidgetProperty.JumpSwitch(lvl, levelTracker.NewLevel.ToString());
        yield return AnimationController.WidgetProperty.Progress(
          lvlUpProgress,
          0f,
          1f * levelTracker.NewExp / levelTracker.NewLevelUpExp);
      }
    } finally {
      lvlUpProgress.sliderValue = 1f * levelTracker.NewExp / levelTracker.NewLevelUpExp;
    }
  }

  IEnumerator AwardAnimWithoutLevelUp() {
    try {
      using (AudioTrackPlayer.Instance.Play(Config.sound.levelUpProgressLoop, true))
      yield return AnimationController.WidgetProperty.Progress(
        lvlUpProgress,
        1f * levelTracker.OldExp / levelTracker.OldLevelUpExp,
        1f * levelTracker.NewExp / levelTracker.NewLevelUpExp);
    } finally {
      lvlUpProgress.sliderValue = 1f * levelTracker.NewExp / levelTracker.NewLevelUpExp;
    }
  }
}
