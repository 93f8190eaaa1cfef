/*
 * Controls one world map region's visuals: cloud objects that cover it while locked and a light
 * that marks it. CloudUnlockAnimation shows the clouds, restarts their animators at slightly
 * different offsets, waits 1.4 seconds and then turns the light on.
 */
using System.Collections;
using Dravonix.Unity;
using UnityEngine;

public class GUIWorldMapRegion : MonoBehaviour
{
    public Collider2D clickCollider;
    public GameObject[] clouds;
    public GameObject mapLight;

    public void ShowCloud(bool show)
    {
        if (clouds == null) return;
        foreach (var cloud in clouds)
        {
            cloud.SetActiveEx(show);
        }
    }

    public void UnlockCloud()
    {
        ShowCloud(true);
        ActiveCloudAniamtion();
    }

    public void ShowLight(bool show)
    {
        mapLight.SetActiveEx(show);
    }

    //随机cloud帧数,不然一样的动画太单一
    private void ActiveCloudAniamtion()
    {
        if (clouds == null) return;
        foreach (var cloud in clouds)
        {
            var an = cloud != null ? cloud.GetComponent<Animator>() : null;
            if (an != null)
            {
                an.enabled = true;
                if (an.layerCount > 0)
                {
                    // Replays the current state of layer 0 from a normalized time between 0 and
                    // 0.1, picked separately for each cloud.
                    an.Play(an.GetCurrentAnimatorStateInfo(0).nameHash, 0, Random.Range(0f, 0.1f));
                }
            }
        }
    }

    public IEnumerator CloudUnlockAnimation()
    {
        UnlockCloud();
        // The light appears only after this fixed wait, so callers yielding on this coroutine
        // resume with the light already on.
        yield return new WaitForSeconds(1.4f);
        ShowLight(true);
    }

}
