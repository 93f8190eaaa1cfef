/*
 * Shows a map region as a single cloned child object that matches its progress state. ShowState
 * swaps in a state's prefab at once. SwitchStateWithAnimation steps forward through the states,
 * showing each configured transition prefab for its set time, and then settles on the final
 * state's prefab. All content goes through SetContent, which keeps one live instance under the
 * region's transform. The collider takes clicks and is turned off while the region is hidden or in
 * a transition.
 */
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

[RequireComponent(typeof(Collider))]
public class GUIMapRegion : MonoBehaviour
{
    public GameObject locked;
    public GameObject availiable;
    public GameObject clear;
    public GameObject fullclear;
    public GameObject lockedToAvailiable;
    public float lockedToAvailiableTime;
    public GameObject availiableToCleared;
    public float availiableToClearedTime;
    public GameObject availableToFullClear;
    public float availableToFullClearTime;
    public GameObject clearToFullClear;
    public float clearToFullClearTime;

    private Collider mCol;
    private Transform mTrans;
    private bool started = false;
    private GameObject currentObj = null;

    /// <summary>
    /// The started flag lets the public methods call this to set up before Unity does; later calls
    /// return at once.
    /// </summary>
    protected void Start()
    {
        if (started) return;
        started = true;

        mCol = gameObject.GetComponentEx<Collider>(ErrorBehaviour.LogError);
        mCol.OnClick(OnClickRegion);
        mTrans = transform;
    }

    /// <summary>设置是否可见</summary>
    public void SetVisible(bool visible)
    {
        Start();
        this.SetActiveEx(visible);
        mCol.enabled = visible;
    }

    /// <summary>根据当前状态显示规定的内容（无过渡）</summary>
    public void ShowState(MapRegionState state)
    {
        Start();
        switch (state)
        {
            case MapRegionState.Locked:
                SetContent(locked);
                break;
            case MapRegionState.InProgress:
                SetContent(availiable);
                break;
            case MapRegionState.Clear:
                SetContent(clear);
                break;
            case MapRegionState.FullClear:
                SetContent(fullclear);
                break;
        }
    }

    /// <summary>播放过渡动画，并将地图显示成指定内容</summary>
    public IEnumerator SwitchStateWithAnimation(MapRegionState from, MapRegionState to)
    {
        Start();
        // Clicks stay blocked for the whole transition and come back only after the final state is
        // shown.
        mCol.enabled = false;

        MapRegionState state = from;
        // Relies on the enum order Locked, InProgress, Clear, FullClear. If from is not below to,
        // no animation plays and only ShowState runs.
        while (state < to)
        {
            switch (state)
            {
                case MapRegionState.Locked:
                    yield return PlayAnimationIfExist(lockedToAvailiable, lockedToAvailiableTime);
                    state += 1;
                    break;
                case MapRegionState.InProgress:
                    // Going from InProgress to FullClear with availableToFullClear set plays one
                    // animation and adds 2, skipping Clear. Otherwise the region passes through
                    // Clear and then clearToFullClear.
                    if (to >= MapRegionState.FullClear && availableToFullClear != null)
                    {
                        yield return PlayAnimationIfExist(availableToFullClear, availableToFullClearTime);
                        state += 2;
                    }
                    else
                    {
                        yield return PlayAnimationIfExist(availiableToCleared, availiableToClearedTime);
                        state += 1;
                    }
                    break;
                case MapRegionState.Clear:
                    yield return PlayAnimationIfExist(clearToFullClear, clearToFullClearTime);
                    state += 1;
                    break;
            }
        }

        ShowState(to);
        mCol.enabled = true;
    }

    /// <summary>
    /// When yielded as a nested coroutine, a null prototype finishes at once with no wait and
    /// leaves the current content in place.
    /// </summary>
    private IEnumerator PlayAnimationIfExist(GameObject protoAnimation, float time)
    {
        if (protoAnimation != null)
        {
            SetContent(protoAnimation);
            yield return new WaitForSeconds(time);
        } // 如果配置了过度框，则播放
    }

    /// <summary>显示相应内容</summary>
    private void SetContent(GameObject proto)
    {
        // old != new
        if (proto != currentObj)
        {
            // destroy(old)
            if (currentObj != null)
            {
                // The old instance is destroyed first, so a null proto leaves the region empty.
                DestroyObject(currentObj);
                currentObj = null;
            }

            // instanciate(new)
            if (proto != null)
            {
                currentObj = proto.CloneAt(mTrans, false);
            }
        }
    }

    // ---------------------------------------------------------------
    // 点击地图区域

    private void OnClickRegion()
    {
        // The bounce is only a visual response; clicking changes no region state here.
        Co.Start(gameObject.Bounce(15, 1));
    }
}
