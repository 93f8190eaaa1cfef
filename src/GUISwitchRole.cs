/*
 * Shows one role model at a time and switches between them by drag, arrow buttons or card index,
 * with out and in animations and a per-role sound. selectionIndex is the shared state. It changes
 * at the start of each switch and raises OnSelectionIndexChanged, which GUICreateRole follows.
 * Drag and tap input is ignored until AllowClickAndDrag is set. isInTransition blocks a new switch
 * for half a second after the last one.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using S = System;

public class GUISwitchRole : MonoBehaviour
{
    /// <summary>
    /// The horizontal drag distance, summed over one press, that triggers a switch.
    /// </summary>
    const float Threshold = 40;
    const float DelayBetweenAction = 0.5f;
    const float DelayBetweenSwitchRole = 0.3f;

    public GameObject characterRoot;
    public GameObject[] roles;

    public string animLeftOut;
    public string animRightOut;
    public string animLeftIn;
    public string animRightIn;
    public string animStand;
    public string[] animPose;
    public Collider switchCollider;

    int selectionIndex;
    Animation[] anims;

    bool isDragging;
    Vector2 offset;

    Co.Breaker breaker;
    bool isInTransition;

    private int[] posIndexList = new int[] { 0, 1, 2, 3 };

    /// <summary>
    /// Indexed by the new role index, so it needs one entry per role.
    /// </summary>
    private string[] soundList = new string[] { "createrole_mingren", "createrole_alalei", "createrole_gangtiexia", "createrole_baqiao" };
    public GUISwitchRole() { }
    public event S.Action OnSelectionIndexChanged;

    public bool AllowClickAndDrag { get; set; }
    public int SelectionIndex { get { return selectionIndex; } }

    public void Start()
    {
        // anims stays parallel to roles. A role without an Animation gives a null entry, which the
        // play paths check.
        anims = roles.Select(x => x.GetComponentEx<Animation>()).ToArray();
        for (var i = 0; i < roles.Length; ++i) roles[i].SetActive(false);
        switchCollider.OnPress(OnPress);
        switchCollider.OnDrag(OnDrag);
        switchCollider.OnClick(OnClick);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            ResetIsDraggingValue();
    }

    void OnPress(bool isPress)
    {
        if (!AllowClickAndDrag) return;
        // A press starts a fresh drag. Releasing before the threshold is reached counts as a tap
        // and plays a pose.
        if (isPress)
        {
            isDragging = true;
            offset = Vector2.zero;
        }
        else if (isDragging)
        {
            isDragging = false;
            OnClick();
        }
    }

    void OnMultiPress(bool isPress)
    {
        ResetIsDraggingValue();
    }

    void OnClick()
    {
        if (!AllowClickAndDrag) return;
        var anim = anims[selectionIndex];
        if (anim != null)
        {
            anim.CrossFade(Rand.RandomSelect(animPose));
            anim.CrossFadeQueuedWithClonedSpeed(animStand);
        }
    }

    void OnDrag(Vector2 offset)
    {
        if (!AllowClickAndDrag) return;
        if (isDragging)
        {
            this.offset += offset;

            // Example: offsets of -25 then -20 sum to -45, past 40, so the drag ends. A left drag
            // picks the next role and a right drag the previous one.
            if (S.Math.Abs(this.offset.x) > Threshold)
            {
                isDragging = false;
                TryToDragDirectly(this.offset.x < 0);
            }
        }
    }

    public void SetCharactersShow()
    {
        characterRoot.SetActiveEx(true);
    }

    public void ResetIsDraggingValue()
    {
        isDragging = false;
    }

    public void TryToShowDirectlyByFirstClick(int index)
    {
        selectionIndex = index;

        if (OnSelectionIndexChanged != null) OnSelectionIndexChanged();

        for (var i = 0; i < roles.Length; ++i)
        {
            var role = roles[i];
            var anim = anims[i];

            if (i == SelectionIndex)
            {
                role.SetActive(true);
                if (anim != null)
                {
                    anim.Play(Rand.RandomSelect(animPose));
                    anim.PlayQueuedWithClonedSpeed(animStand);
                }
            }
            else
            {
                role.SetActive(false);
            }
        }
    }

    public void TryToSwitchDirectly(int index)
    {
        if (isDragging) return;
        if (SelectionIndex == index) return;

        var oldIdx = posIndexList.IndexOfEx(selectionIndex);
        var newIdx = posIndexList.IndexOfEx(index);

        // A target ranked after the current one in posIndexList slides left, matching the
        // next-role direction in TryToDragDirectly.
        SwitchTo(index, newIdx > oldIdx);
    }

    public void TryToDragDirectly(bool tryLeft = true)
    {
        if (isDragging) return;
        var newIndex = 0;
        bool toLeft;
        if (tryLeft)
        {
            // The direction follows the step except at the wrap. With four roles, next from 3
            // gives 0 and slides right, and previous from 0 gives 3 and slides left.
            newIndex = (SelectionIndex + 1) % roles.Length;
            if (newIndex == 0) toLeft = false;
            else toLeft = true;
        }
        else
        {
            newIndex = (SelectionIndex + roles.Length - 1) % roles.Length;
            if (newIndex == roles.Length - 1) toLeft = true;
            else toLeft = false;
        }

        SwitchTo(newIndex, toLeft);
    }

    void SwitchTo(int newIndex, bool toLeft)
    {
        if (isInTransition) return;    // skip, had not finished last transition
        if (breaker != null) breaker.Break();   // cancel last action

        Co.Start(SwitchToAnim(newIndex, toLeft), out breaker);
    }

    IEnumerator SwitchToAnim(int newIndex, bool toLeft)
    {
        isInTransition = true;
        // The transition flag clears on its own timer after DelayBetweenAction, independent of how
        // long the animations run.
        Co.DeferredCall(() => isInTransition = false, DelayBetweenAction);

        var oldAnim = anims[SelectionIndex];
        var oldRole = roles[SelectionIndex];

        var newAnim = anims[newIndex];
        var newRole = roles[newIndex];

        try
        {
            // Updated before any animation so listeners read the new index at once.
            selectionIndex = newIndex;

            // If the new model come before the old one removed
            // it comes with a cost which is the two models may intersect with each other

            if (OnSelectionIndexChanged != null) OnSelectionIndexChanged();

            // play the old character's out animation
            if (oldAnim != null)
            {
                oldAnim.Play(toLeft ? animLeftOut : animRightOut);
                // The new role enters only after this delay, while the old out animation may still
                // be playing.
                yield return new WaitForSeconds(DelayBetweenSwitchRole);
            }
            using (AudioTrackPlayer.Instance.Play(soundList[newIndex]))
            {
                // play the new character's in animation
                newRole.SetActive(true);
                if (newAnim != null)
                {
                    newAnim.Play(toLeft ? animRightIn : animLeftIn);
                    newAnim.CrossFadeQueuedWithClonedSpeed(animStand);
                }

                // Waits for the old role's out animation to end; the finally block then hides the
                // old role.
                yield return WaitForAnimFinish(oldAnim, toLeft ? animLeftOut : animRightOut);
            }
        }
        finally
        {
            if (oldRole) oldRole.SetActive(false);
        }
    }

    IEnumerator WaitForAnimFinish(Animation anim, string animName)
    {
        while (anim.IsPlaying(animName)) yield return null;
    }
}
