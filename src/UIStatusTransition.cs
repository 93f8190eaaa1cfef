/*
 * When UIStatus reports a change, records the current transform as the start and the new status
 * values as the end. Each enabled property is then eased toward its end by a coroutine, and all of
 * them share one start time and duration; disabled properties are set at once. A further coroutine
 * clears the parent panel's widgetsAreStatic while the animations run and restores the earlier
 * value afterwards. A new change stops any running animations by name before starting fresh ones,
 * so the latest status wins.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Animates toward the new layout instead of snapping, by handling OnStatusChanging and setting
/// UIStatus.CancelStatusChange. A status that hides the object is left to UIStatus to apply.
/// </summary>
public class UIStatusTransition : MonoBehaviour
{
    public bool animatePosition = true;
    public bool animateRotation = true;
    public bool animateScale = true;
    public float duration;

    float time;



    Vector3 positionFrom;
    Vector3 positionTo;

    Quaternion rotationFrom;
    Quaternion rotationTo;

    Vector3 scaleFrom;
    Vector3 scaleTo;

    bool prevStatic = false;

    UIPanel parentPanel;
    /// <summary>
    /// Looked up in the parents once and cached; the lookup repeats for as long as none is found.
    /// </summary>
    private UIPanel ParentPanel
    {
        get
        {
            return parentPanel ?? (parentPanel = NGUITools.FindInParents<UIPanel>(gameObject));
        }
    }
    
    Transform mTrans;
    /// <summary>
    /// Cached transform of this object.
    /// </summary>
    Transform Transform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }

            return mTrans;
        }
    }

    protected void OnStatusChanging(UIStatus.StatusChanging props)
    {
        prevStatic = ParentPanel.widgetsAreStatic;

        // Stopping by name only affects coroutines started by name, which is how all four are
        // started below.
        StopCoroutine("AnimatePosition");
        StopCoroutine("AnimateRotation");
        StopCoroutine("AnimateScale");
        StopCoroutine("SetPanelStatic");
        // The message only reaches an active object, so only a hide changes the active flag: UIStatus
        // then applies the layout and hides the object, which stops the coroutines started below.
        UIStatus.CancelStatusChange = props.activeSelf;

        // One start time drives all three animations, so they finish together.
        time = Time.time;

        List<Coroutine> coroutines = new List<Coroutine>();

        if (animatePosition)
        {
            positionFrom = Transform.localPosition;
            positionTo = props.localPosition;
            coroutines.Add(StartCoroutine("AnimatePosition"));
        }
        else
        {
            Transform.localPosition = props.localPosition;
        }
        if (animateRotation)
        {
            rotationFrom = Transform.localRotation;
            rotationTo = props.localRotation;
            coroutines.Add(StartCoroutine("AnimateRotation"));
        }
        else
        {
            Transform.localRotation = props.localRotation;
        }
        if (animateScale)
        {
            scaleFrom = Transform.localScale;
            scaleTo = props.localScale;
            coroutines.Add(StartCoroutine("AnimateScale"));
        }
        else
        {
            Transform.localScale = props.localScale;
        }

        if (coroutines.Any())
        {
            // The string overload passes the list as the coroutine's single argument.
            StartCoroutine("SetPanelStatic", coroutines);
        }
    }

    protected IEnumerator SetPanelStatic(IEnumerable<Coroutine> cos)
    {
        // Waits one frame before marking the panel non-static, and one more after the last
        // animation ends before restoring the saved flag.
        yield return null;

        ParentPanel.widgetsAreStatic = false;

        foreach (var item in cos)
        {
            // Yielding a Coroutine waits until it finishes, so this loop ends when the longest
            // animation does.
            yield return item;
        }

        yield return null;

        ParentPanel.widgetsAreStatic = prevStatic;
    }

    protected IEnumerator AnimatePosition()
    {
        // The fraction runs from 0 toward 1 over the duration and SmoothStep eases it. With
        // duration 0.5, 0.25 s in gives 0.5 and a halfway position. A duration of 0 skips the loop
        // and snaps.
        while (Time.time < time + duration)
        {
            Transform.localPosition = Vector3.Lerp(positionFrom, positionTo, Mathf.SmoothStep(0f, 1f, (Time.time - time) / duration));
            yield return null;
        }

        // Sets the exact target, since the last frame inside the loop stops short of a fraction of
        // 1.
        Transform.localPosition = positionTo;
    }

    protected IEnumerator AnimateRotation()
    {
        while (Time.time < time + duration)
        {
            // Quaternion.Lerp returns a normalized result, so the in-between rotations stay valid.
            Transform.localRotation = Quaternion.Lerp(rotationFrom, rotationTo, Mathf.SmoothStep(0f, 1f, (Time.time - time) / duration));
            yield return null;
        }

        Transform.localRotation = rotationTo;
    }

    protected IEnumerator AnimateScale()
    {
        while (Time.time < time + duration)
        {
            Transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, Mathf.SmoothStep(0f, 1f, (Time.time - time) / duration));
            yield return null;
        }

        Transform.localScale = scaleTo;
    }
}
