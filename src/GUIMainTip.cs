/*
 * Shows three kinds of tips on the main screen: a one-line toast, a titled key-value list that
 * follows the touch point, and a series of lines that each fade in and out. The toast and the list
 * each keep a Co.Breaker for their running fade, so a later show or hide stops that fade before
 * starting its own. Every show call first activates this object, and InitHide deactivates the
 * child roots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// 用于显示各种提示
public class GUIMainTip : MonoBehaviour {
    // 用于展示Toast信息的根节点
    public GameObject toastTip;
    // Toast的实际Label
    public UILabel toastLabel;

    // 用于展示Key-Value list的根节点
    public GameObject linesTip;
    // Key-Value list的标题
    public UILabel linesTitleLabel;
    /// <summary>
    /// Parallel arrays filled by entry position, the key into lineLabels and the value into
    /// lineValues.
    /// </summary>
    public UILabel[] lineLabels;
    public UILabel[] lineValues;

    // 自动Toast的Label
    public UILabel autoHideLabel;

    private Co.Breaker toastBreaker;
    private Co.Breaker linesBreaker;

    // 显示一行Toast文本
    public void ShowToast(string toast, float time = -1) {
        gameObject.SetActive(true);
        if (toastBreaker != null) {
            toastBreaker.Break();
        }
        toastLabel.text = toast;
        // The out breaker is kept so HideToast or the next ShowToast can stop this 0.3 second
        // fade-in.
        Co.Start(AnimationController.Fade.FadeIn(toastTip, 0.3f, true, 1), out toastBreaker);
    }

    // 淡入-等待-淡出； 淡入-等待-淡出； 逐行显示text, 每行间间隔time
    public void ShowAutoHideText(IEnumerable<string> toast, float time = 3) {
        gameObject.SetActive(true);
        Co.Start(AutoHideAnimation(toast, time));
    }

    // 用来将Toast隐藏
    public void HideToast() {
        if (toastBreaker != null) {
            toastBreaker.Break();
        }
        Co.Start(AnimationController.Fade.FadeOut(toastTip, 0.3f, true), out toastBreaker);
    }

    // 用来初始化隐藏所有的Toast提示
    public void InitHide() { 
        toastTip.SetActive(false);
        linesTip.SetActive(false);
        if (autoHideLabel != null) {
            autoHideLabel.gameObject.SetActiveEx(false);
        }
    }

    // 显示Key-Value提示
    public void ShowLinesTip(string title, IEnumerable<KeyValuePair<string, string>> tipContent) {
        gameObject.SetActive(true);
        linesTitleLabel.text = title;
        int index = 0;
        // Entries beyond an array's length are counted but not written. With 5 entries and 4
        // slots, slots 0 to 3 are filled and index ends at 5.
        foreach(var line in tipContent) {
            if (index < lineLabels.Length) {
                lineLabels[index].text = line.Key;
            }

            if (index < lineValues.Length) {
                lineValues[index].text = line.Value;
            }

            index++;
        }
        // The status is given the full entry count, not the number of slots that were filled.
        UIStatus.SetStatus(linesTip, index);

        if (linesBreaker != null) {
            linesBreaker.Break();
        }
        Co.Start(AnimationController.Fade.FadeIn(linesTip, 0.3f, true, 1), out linesBreaker);
        StartFollowTouch(linesTip);
    }

    // 用来将Tip隐藏
    public void HideLinesTip() {
        if (linesBreaker != null) {
            linesBreaker.Break();
        }
        Co.Start(AnimationController.Fade.FadeOut(linesTip, 0.3f, true), out linesBreaker);
        StopFollowTouch(linesTip);
    }

    /// <summary>
    /// The component is added on first use. Each follow distance is the panel's half-size plus 30.
    /// For bounds of 200 by 100, the extents are 100 and 50, giving distances of 130 and 80.
    /// </summary>
    private void StartFollowTouch(GameObject root) {
        var follow = root.GetComponent<UIFollowTouchPosition>();
        if (follow == null) follow = root.AddComponent<UIFollowTouchPosition>();
        follow.enabled = true;
        follow.allowDirections = UIFollowTouchPosition.Direction.All;
        var buts = NGUIMath.CalculateRelativeWidgetBounds(root.transform);

        // 预留30px
        follow.followDistanceX = 30 + buts.extents.x;
        follow.followDistanceY = 30 + buts.extents.y;
        // Update is called directly so the position is applied right away rather than on the next
        // frame.
        follow.Update();
    }

    private void StopFollowTouch(GameObject root) {
        var follow = root.GetComponent<UIFollowTouchPosition>();
        if (follow != null) {
            follow.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing if there is no label. Each line fades in for 1 second, waits for time, then
    /// fades out for 1 second. With 3 lines and time 3, the whole series takes 15 seconds.
    /// </summary>
    private IEnumerator AutoHideAnimation(IEnumerable<string> text, float time) {
        if (autoHideLabel == null) { yield break; }
        foreach (var t in text) {
            autoHideLabel.SetTextEx(t);
            yield return AnimationController.Fade.FadeIn(autoHideLabel.gameObject, 1, true, 1);
            yield return new WaitForSeconds(time);
            yield return AnimationController.Fade.FadeOut(autoHideLabel.gameObject, 1, true);
        }
    }
}
