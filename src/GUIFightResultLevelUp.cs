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
  /// Fixed two-second pause.
  /// </summary>
  IEnumerator WaitToFinish() {
    yield return new WaitForSeconds(2);
  }
}
