using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// Level-up gains page: old, new and increase for level, friend limit and stamina limit.
/// </summary>
public class GUIFightResultLevelUp : MonoBehaviour {
  public GameObject levelRoot;
  public GameObject maxFriendRoot;
  public GameObject maxSpRoot;
  public UILabel levelOld;
  public UILabel levelNew;
  public UILabel levelInc;
  public UILabel maxFriendOld;
  public UILabel maxFriendNew;
  public UILabel maxFriendInc;
  public UILabel maxSpOld;
  public UILabel maxSpNew;
  public UILabel maxSpInc;
  public float[] levelUpItemsPositionY;

  /// <summary>
  /// Shown only on a level-up: fills the level, friend limit and stamina limit rows (a row whose value
  /// did not grow stays hidden, the shown ones stack at levelUpItemsPositionY), fades them in, waits
  /// WaitToFinish or a click, then hides the page.
  /// </summary>
  public IEnumerator Show(GUIFightResult gui, LevelUpTracker levelTracker) {
    if (levelTracker == null || !levelTracker.IsLevelUp) yield break;
    this.SetActiveEx(true);
    var rows = new System.Collections.Generic.List<GameObject>();
    SetRow(levelRoot, levelOld, levelNew, levelInc, levelTracker.OldLevel, levelTracker.NewLevel, rows);
    SetRow(maxFriendRoot, maxFriendOld, maxFriendNew, maxFriendInc, levelTracker.OldFriendMax, levelTracker.NewFriendMax, rows);
    SetRow(maxSpRoot, maxSpOld, maxSpNew, maxSpInc, levelTracker.OldSpMax, levelTracker.NewSpMax, rows);
    for (int i = 0; i < rows.Count && levelUpItemsPositionY != null && i < levelUpItemsPositionY.Length; ++i) {
      var pos = rows[i].transform.localPosition;
      rows[i].transform.localPosition = new Vector3(pos.x, levelUpItemsPositionY[i], pos.z);
    }
    foreach (var row in rows) {
      yield return row.FadeIn(AnimationConst.DURAION_MODERATE, true, 1f);
    }
    yield return gui.WaitAnimFinishOrClick(WaitToFinish());
    this.SetActiveEx(false);
  }

  static void SetRow(GameObject root, UILabel oldLabel, UILabel newLabel, UILabel incLabel, int oldValue, int newValue,
      System.Collections.Generic.List<GameObject> shownRows) {
    root.SetActiveEx(false);
    if (newValue <= oldValue) return;
    oldLabel.SetTextEx(oldValue);
    newLabel.SetTextEx(newValue);
    incLabel.SetTextEx("+" + (newValue - oldValue));
    shownRows.Add(root);
  }

  /// <summary>
  /// Fixed two-second pause.
  /// </summary>
  IEnumerator WaitToFinish() {
    yield return new WaitForSeconds(2);
  }
}
