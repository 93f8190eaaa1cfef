/*
 * Plays fight conversations as speech items, each with a card icon, speaker name, typed text and a
 * next prompt. Init must run before the other panel methods, which assert it; it wires every next
 * button to finish the current wait. PlayConversation looks up each sentence's config and types
 * its text into the item at that sentence's position. Each sentence waits for the typing to end or
 * a click, then for a click before moving on. Begin and End fade the panel in and out.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

using Dravonix;
using Dravonix.Unity;

using System.Text;

public class GUIFightDialogItem : MonoBehaviour
{
    [HasComponent(typeof(GUICardIcon))]
    public GameObject icon;
    public UILabel speaker;
    public UILabel content;
    public GameObject nextPrompt;

    private GUICardIcon uiCardIcon;

    private bool started = false;

    /// <summary>
    /// Public and guarded so SetIcon can call it to fetch the icon component before Unity has run
    /// Start.
    /// </summary>
    public void Start()
    {
        if (started)
        {
            return;
        }

        started = true;

        uiCardIcon = icon.GetComponentEx<GUICardIcon>();
    }

    public void SetIcon(string icon)
    {
        Start();
        uiCardIcon.SetAtlasAndSprite(icon, false);
    }
}

public class GUIFightDialogPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds per visible character: 100 visible characters take about 3 seconds to type out.
    /// </summary>
    private const float SingleCharTime = 0.03f;

    [HasComponent(typeof(GUIFightDialogItem))]
    public GameObject[] items;

    public Collider[] nextButtons;

    private GUIFightDialogItem[] uiItems;
    /// <summary>
    /// Replaced by each WaitAnimFinishOrClick; a button click finishes it with true, and the
    /// animation ending finishes it with false.
    /// </summary>
    private WaitResult<bool> wait;

    private bool started = false;

    public void Init()
    {
        started = true;

        uiItems = items.GetComponentEx<GUIFightDialogItem>();
        foreach (var collider in nextButtons)
        {
            collider.OnClick(() =>
            {
                if (wait != null)
                {
                    wait.SetFinish(true);
                }
            });
        }

        ClearConveration();
    }

    public void ClearConveration()
    {
        Global.Assert(started);

        AnimationController.Fade.Reset(gameObject, false);
        gameObject.SetActive(false);
    }

    public IEnumerator BeginConverstion()
    {
        Global.Assert(started);

        gameObject.SetActive(true);
        foreach (var item in items)
        {
            item.SetActive(false);
        }

        return AnimationController.Fade.FadeIn(gameObject, 0.1f, false, 1f);
    }

    public IEnumerator PlayConversation(ConfFightConversation conv, bool keepLastSentence)
    {
        Global.Assert(started);

        for (int i = 0; i < conv.sentences.Length; i++)
        {
            int sid = conv.sentences[i];
            bool isLastSentence = i == conv.sentences.Length - 1;

            var sent = Config.Get<ConfFightConversationSentence>(sid);
            var ditem = uiItems[(int)sent.position];

            ditem.nextPrompt.SetActiveEx(false);
            yield return WaitAnimFinishOrClick(SingleItemAnim(ditem, sent));
            ditem.nextPrompt.SetActiveEx(true);

            // A click is needed after each sentence; when keepLastSentence is set, the last one
            // keeps its prompt on and returns without waiting.
            if (!isLastSentence || !keepLastSentence)
            {
                yield return WaitAnimFinishOrClick(NeverFinish());
                ditem.nextPrompt.SetActiveEx(false);
            }
        }
    }

    public IEnumerator EndConverstion()
    {
        Global.Assert(started);
        yield return AnimationController.Fade.FadeOut(gameObject, 0.1f, false);

        gameObject.SetActive(false);
    }

    private IEnumerator SingleItemAnim(GUIFightDialogItem ditem, ConfFightConversationSentence conf)
    {
        ditem.nextPrompt.SetActiveEx(false);

        var team = Bean<FightServer>.Instance.GetFightPlayer().GetTeam();
        // The "Game/Player" icon key is replaced by the team leader's icon when there is a leader.
        ditem.SetIcon(conf.icon == "Game/Player" && team.Leader != null ? team.Leader.icon : conf.icon);
        ditem.gameObject.SetActiveEx(true);

        string speakerName = conf.name.L();
        ditem.speaker.SetTextEx(speakerName == "[Game/Player]"
            ? Bean<GameData>.Instance.net.role.name
            : speakerName);
        string content = conf.sentence.L();
        content = content.Replace("[Game/Player]", Bean<GameData>.Instance.net.role.name);
        var builder = new StringBuilder(content.Length);
        try
        {
            // Characters from '[' up to ']' are appended without a pause: "a[x]c" pauses after
            // 'a', ']' and 'c' only.
            bool isVisibleChar = true ;
            foreach (char ch in content)
            {
                if (ch == '[')
                {
                    isVisibleChar = false;
                }
                else if (ch == ']')
                {
                    isVisibleChar = true;
                }

                builder.Append(ch);
                if (isVisibleChar)
                {
                    ditem.content.SetTextEx(builder);
                    yield return new WaitForSeconds(SingleCharTime);
                }
            }
        }
        finally
        {
            // Runs even when a click cuts the typing short, so the sentence always ends fully
            // shown.
            ditem.content.SetTextEx(content);
        }
    }

    /// <summary>
    /// Yields every frame forever, so a wait on it can only end by a click.
    /// </summary>
    private IEnumerator NeverFinish()
    {
        while (true)
        {
            yield return null ;
        }
    }

    /// <summary>
    /// The animation runs on its own coroutine. A click (true) or the animation ending (false)
    /// resumes this wait, whichever comes first, and the animation routine is then broken; onClick
    /// runs only after a click.
    /// </summary>
    private IEnumerator WaitAnimFinishOrClick(IEnumerator anim, System.Action onClick = null)
    {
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
