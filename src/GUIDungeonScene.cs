/*
 * Runs the dungeon entry camera move as a coroutine: an animated marker moves, and the dungeon
 * camera copies its pose each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIDungeonScene : MonoBehaviour
{
    [HasComponent(typeof(Animator))]
    public GameObject cameraPos;
    public string enterDungeonAnimation;
    public float enterDungeonAnimationDuration;
    public Transform npcPos;

    public IEnumerator StartDungeonAnim(GUIFight gui)
    {
        // Without a marker the coroutine ends at once, so callers yielding on it continue
        // immediately.
        if (cameraPos == null)
        {
            yield break;
        }
        cameraPos.SetActive(true);
        Animator anim = cameraPos.GetComponentEx<Animator>(ErrorBehaviour.LogError);
        anim.Play(enterDungeonAnimation);

        var cameraTran = gui.uiDungeonContainer.cameraDungeon.transform;
        var targetTran = this.cameraPos.transform;

        float startTime = Time.time;
        // Uses scaled Time.time; a duration of 0 or less skips the loop entirely.
        while (Time.time < startTime + enterDungeonAnimationDuration)
        {
            cameraTran.position = targetTran.position;
            cameraTran.rotation = targetTran.rotation;
            yield return null;
        }
    }
}
