/*
 * Plays a chapter intro for a region. Show stores the command and starts TriggerConversation as a
 * coroutine, which plays the first chapter conversation whose trigger area matches the region id.
 * PlayConversation fills the labels, fades the dialog in and reveals the content. It then waits
 * for a two-second delay or a click on the next button, fades out and pops itself off the UI
 * stack. The next button and the wait routine share the wait field: a click finishes it with true,
 * and the delay ending finishes it with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

public class GUIMainDialogChapter : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public class Cmd
    {
        public Cmd(int region)
        {
            this.regionId = region;
        }

        public int regionId;
    }

    /// <summary>
    /// Per-character delay for the typewriter reveal in SingleLabelAnim.
    /// </summary>
    const float SingleCharTime = 0.03f;

    public UILabel chapterIndex;
    public UILabel chapterName;
    public UILabel chapterContent;
    public GameObject startEffect;

    public Collider nextButton;

    private static readonly Type[] COMMAND_TYPES = new Type[]{ typeof(Cmd) };

    private WaitResult<bool> wait;
    private bool started;
    private Cmd cmd;
    private UIStack stack;

    void Start()
    {
        if (started)
        {
            return;
        }
        
        started = true;
    }

    #region UI event
    public bool OnEscape()
    {
        // Consumes escape without closing; the dialog leaves only when the conversation finishes.
        return true;
    }
    #endregion

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();

        this.cmd = command as Cmd;
        this.stack = stack;
        
        this.gameObject.SetActiveEx(true);
        nextButton.ResetOnClick();
        // wait is null until the first WaitAnimFinishOrClick starts, so clicks before then have no
        // effect; the reset above keeps repeated Show calls from stacking handlers.
        nextButton.OnClick(() => { if (wait != null) wait.SetFinish(true); });
        Singleton<UIEscapeMan>.Instance.Push(this);

        Co.Start(this.TriggerConversation(cmd.regionId));
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    public void Hide()
    {
        nextButton.ResetOnClick();
        this.gameObject.SetActiveEx(false);
        stack = null;

        this.cmd = null;

        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get
        {
            return cmd;
        }
    }

    public IEnumerator TriggerConversation(int region)
    {
        Start();
        // Only the first matching conversation plays, and then the tutorial checkpoint is
        // notified. If none matches, the coroutine ends without popping the stack and the dialog
        // stays up.
        foreach (ConfChapterConversation conv in Config.chaptercoversations.Values)
        {
            if (conv.trigger_area_id == region)
            {
                yield return this.PlayConversation(conv);
                Bean<SceneMainMenu>.Instance.NotifyAnimationCheckpoint(TutorialPoint.ChapterUIFinish);
                break;
            }
        }
    }

    private IEnumerator PlayConversation(ConfChapterConversation conf)
    {
        var root = this.gameObject;
        chapterIndex.SetTextEx(Locale.L(conf.chapter_index));
        chapterName.SetTextEx(Locale.L(conf.chapter_name));
        chapterContent.SetTextEx(Locale.L(conf.chapter_content));
        // Content stays hidden through the fade-in and a one-second pause, then fades from 0 to 1
        // over 0.3 s.
        this.chapterContent.SetActiveEx(false);

        yield return AnimationController.Fade.FadeIn(root, 0.3f, false);

        yield return new WaitForSeconds(1);
        this.chapterContent.SetActiveEx(true);

        yield return AnimationController.Fade.Fade(this.chapterContent.gameObject, 0, 1f, 0.3f);

        yield return WaitAnimFinishOrClick(DelayToComplete());
        
        yield return AnimationController.Fade.FadeOut(root, 0.1f, false);

        // Relies on stack still being the one passed to Show; Hide sets it to null.
        stack.PopAndReturn(null);
    }

    /// <summary>
    /// Reveals the localized text one character every SingleCharTime seconds; the finally block
    /// sets the full string, so the label ends complete even if the iteration is disposed early.
    /// </summary>
    private IEnumerator SingleLabelAnim(UILabel labelItem, string localeTxt)
    {
        labelItem.SetActiveEx(true);
        string str = Locale.L(localeTxt);

        StringBuilder builder = new StringBuilder(str.Length);
        try
        {
            foreach (char ch in str)
            {
                builder.Append(ch);
                labelItem.SetTextEx(builder);
                yield return new WaitForSeconds(SingleCharTime);
            }
        }
        finally
        {
            labelItem.SetTextEx(str);
        }
    }

    private IEnumerator NeverFinish()
    {
        while (true)
        {
            yield return null;
        }
    }
    
    private IEnumerator DelayToComplete()
    {
        yield return new WaitForSeconds(2);
    }

    private IEnumerator WaitAnimFinishOrClick(IEnumerator anim, Action onClick = null)
    {
        // A new WaitResult on each call. The animation runs in its own coroutine while this one
        // waits on the result. The next button finishes it with true, and the routine's finally
        // block finishes it with false. The breaker then stops the animation routine, and onClick
        // runs only when the result read is true.
        wait = new WaitResult<bool>();
        Co.Breaker b;
        Co.Start(WaitAnimFinishRoutine(anim, wait), out b);
        yield return wait.Wait();
        b.Break();

        if (wait.Result && onClick != null)
        {
            onClick();
        }
    }

    private IEnumerator WaitAnimFinishRoutine(IEnumerator anim, WaitResult<bool> complete)
    {
        try
        {
            yield return anim;
        }
        finally
        {
            complete.SetFinish(false);
        }
    }
}
