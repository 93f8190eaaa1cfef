/*
 * Plays the post-fight result screen as one long coroutine that reveals sub-panels in a fixed
 * order and pages between them on player taps. ShowFightResult drives the sequence.
 * WaitGotoNextPage and WaitAnimFinishOrClick pause it on a shared WaitResult: the next button
 * completes it with true, and a finished animation completes it with false. HideAll clears every
 * sub-panel before each new page. The instance registers itself with SceneFightResult for its
 * lifetime, and Start must have cached the sub-panel components before any show or hide call.
 */
using System;
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using static Dravonix.Unity.AnimationController;

public class GUIFightResult : MonoBehaviour
{
    const float TimeBeforeEverything = 1.0f;
    [HasComponent(typeof(GUIFightResultStars))]
    public GameObject fightResultStars;
    [HasComponent(typeof(GUIFightResultTeamCards))]
    public GameObject fightResultTeamCards;
    [HasComponent(typeof(GUIFightResultMoneyAndExp))]
    public GameObject fightResultMoneyAndExp;
    [HasComponent(typeof(GUIFightResultLevelUp))]
    public GameObject fightResultLevelUp;
    [HasComponent(typeof(GUIFightResultItems))]
    public GameObject fightResultItems;
    [HasComponent(typeof(GUIFightResultFriend))]
    public GameObject fightResultFriend;
    [HasComponent(typeof(GUIFightResultEndless))]
    public GameObject fightResultEndless;
    [HasComponent(typeof(GUIFightResultRankUp))]
    public GameObject fightResultRankUp;

    public UILabel labelTitle;
    public GameObject nextPageTip;
    public Collider btnNext;

    /// <summary>
    /// Guards Start so the component lookups run once, whether Unity or ShowFightResult calls it
    /// first.
    /// </summary>
    bool started;

    /// <summary>
    /// The pending wait that the next button completes. Each CreateNextWait replaces it, so a tap
    /// only resumes the most recent wait.
    /// </summary>
    WaitResult<bool> wait;

    GUIFightResultStars uiFightResultStars;
    GUIFightResultTeamCards uiFightResultTeamCards;
    GUIFightResultMoneyAndExp uiFightResultMoneyAndExp;
    GUIFightResultLevelUp uiFightResultLevelUp;
    GUIFightResultItems uiFightResultItems;
    GUIFightResultFriend uiFightResultFriend;
    GUIFightResultEndless uiFightResultEndless;
    GUIFightResultRankUp uiFightResultRankUp;

    public void Awake()
    {
        // Registers with the scene singleton on creation; OnDestroy clears the same instance.
        SceneFightResult.Instance.SetUi(this);
    }

    public void OnDestroy()
    {
        SceneFightResult.Instance.ClearUi(this);
    }

    public void Start()
    {
        if (started)
        {
            return;
        }
        started = true;

        // A tap does nothing until a wait has been created. After that it finishes the current
        // wait with true, meaning the player clicked.
        btnNext.OnClick(() =>
        {
            if (wait != null)
            {
                wait.SetFinish(true);
            }
        });

        uiFightResultStars = fightResultStars.GetComponentEx<GUIFightResultStars>();
        uiFightResultTeamCards = fightResultTeamCards.GetComponentEx<GUIFightResultTeamCards>();
        uiFightResultMoneyAndExp = fightResultMoneyAndExp.GetComponentEx<GUIFightResultMoneyAndExp>();
        uiFightResultLevelUp = fightResultLevelUp.GetComponentEx<GUIFightResultLevelUp>();
        uiFightResultItems = fightResultItems.GetComponentEx<GUIFightResultItems>();
        uiFightResultFriend = fightResultFriend.GetComponentEx<GUIFightResultFriend>();
        uiFightResultEndless = fightResultEndless.GetComponentEx<GUIFightResultEndless>();
        uiFightResultRankUp = fightResultRankUp.GetComponentEx<GUIFightResultRankUp>();
    }

    public void Hide()
    {
        gameObject.SetActiveEx(false);
    }

    public IEnumerator ShowFightResult(DataDungeon dungeon,
        DataFriend friend,
        DataFightResult result,
        int extraMoney,
        LevelUpTracker lvlup,
        CardPackTracker cardChange,
        DungeonStarsTracker starTracker,
        DungeonStatus dungeonStatus,
        DataRankingItem rank,
        DataRankingItem nextRank)
    {
        // Called explicitly because this coroutine can run before Unity has called Start, when the
        // cached sub-panel fields would still be null.
        Start();
        gameObject.SetActiveEx(true);
        MusicPlayer.Instance.PlayMusic(Config.music.fight_result, true);
        // Clears visibility left over from an earlier showing of the result screen.
        HideAll();

        labelTitle.SetTextEx(dungeon.ConfDungeon.Name);
        //wait result panel
        yield return new WaitForSeconds(TimeBeforeEverything);
        //show stars
        yield return uiFightResultStars.Show(dungeonStatus);
        //show items
        yield return uiFightResultItems.ShowFullClearAward(dungeon, starTracker);
        //show team cards
        yield return uiFightResultTeamCards.Show(dungeon, cardChange);
        //show money&exp
        yield return uiFightResultMoneyAndExp.Show(this, dungeon, lvlup, extraMoney);
        //show lvlup
        yield return uiFightResultLevelUp.Show(this, lvlup);
        // Comes after the level-up step, so the money and exp panel gets a second step once any
        // level-up display has finished.
        yield return uiFightResultMoneyAndExp.AfterShow();
        //show items
        yield return uiFightResultItems.Show(this, dungeon, cardChange);
        //show rank up
        if (dungeon.ConfDungeon.score_target != ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_NONE)
        {
            // only those dungeons need to show score definitions are those which have valid scores.
            if (!RankMan.Instance.IsDungeonAwardsIgnoredByTopList(dungeon.dungeonId))
            {
                // The endless panel takes the place of the items panel. If items are still
                // visible, the player must tap first, and the items panel is then hidden.
                if (uiFightResultItems.gameObject.activeInHierarchy)
                {
                    yield return WaitGotoNextPage();
                    uiFightResultItems.SetActiveEx(false);
                }
                // Counts up the dungeon score and the extra money earned.
                yield return uiFightResultEndless.Show(dungeon.ConfDungeon, result, extraMoney);
            }
            // Runs even when awards are ignored by the top list; ShowRankUp decides on its own
            // whether the rank changed.
            yield return ShowRankUp(dungeon.ConfDungeon, rank, nextRank);
        }

        //show friend info
        yield return WaitGotoNextPage();
        // The friend panel always gets a page of its own after one more tap.
        HideAll();
        yield return uiFightResultFriend.Show(dungeon, friend);
    }

    public IEnumerator WaitGotoNextPage()
    {
        try
        {
            // The tip prompts a tap. It is hidden in finally, so it also disappears if this
            // coroutine is stopped early.
            nextPageTip.SetActive(true);
            wait = CreateNextWait();
            yield return wait.Wait();
        }
        finally
        {
            // Unity's null check covers the tip object having been destroyed while waiting.
            if (nextPageTip != null)
            {
                nextPageTip.SetActive(false);
            }
        }
    }

    public WaitResult<bool> CreateNextWait()
    {
        wait = new WaitResult<bool>();
        return wait;
    }

    public IEnumerator WaitAnimFinishOrClick(IEnumerator anim, Action onClick = null)
    {
        // The next button and the animation runner both finish this same wait. Whichever comes
        // first decides Result: true for a tap, false for the animation ending.
        wait = CreateNextWait();
        Co.Breaker b;
        // The animation runs as its own coroutine, so this one can resume on a tap while the
        // animation is still playing.
        Co.Start(WaitAnimFinishRoutine(anim, wait), out b);
        yield return wait.Wait();
        // Stops the animation coroutine if a tap ended the wait before the animation finished.
        b.Break();
        // onClick runs only when a tap, not the end of the animation, resumed the wait.
        if (wait.Result && onClick != null)
        {
            onClick();
        }
    }

    IEnumerator WaitAnimFinishRoutine(IEnumerator anim, WaitResult<bool> complete)
    {
        try
        {
            yield return anim;
        }
        finally
        {
            // Sits in finally so the waiting coroutine also resumes when this runner is stopped
            // rather than run to the end.
            complete.SetFinish(false);
        }
    }

    IEnumerator ShowRankUp(ConfDungeon dungeon, DataRankingItem rank, DataRankingItem nextRank)
    {
        // Only two score targets map to a top list. Any other target leaves the type NONE, and
        // nothing is shown.
        ConfTopList.TopListType type = ConfTopList.TopListType.TOP_LIST_NONE;
        if (dungeon.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK)
        {
            type = ConfTopList.TopListType.TOP_LIST_COOK;
        }
        else if (dungeon.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_TOTAL_DAMAGE)
        {
            type = ConfTopList.TopListType.TOP_LIST_DAMAGE;
        }
        if (type != ConfTopList.TopListType.TOP_LIST_NONE)
        {
            var data = Bean<GameData>.Instance.net.ranking;
            if (rank != null)
            {
                // The bonus belongs to the new rank. Lower rank numbers are better, so the page
                // shows when the rank number drops or a first rank appears. For example, old_rank
                // 12 to rank 5 shows it, old_rank 0 to rank 40 shows it, and old_rank 5 to rank 8
                // does not.
                var bonus = data.GetRankingBonus(type, rank.rank);
                // rank is 0 means not ranked yet or never achieve any cooking or removing or damages.
                // so a rankup event with old rank of 0 means this dungeon first time obtained this kind of score.
                if (rank.rank < rank.old_rank ||
                    (rank.old_rank == 0 && rank.rank > 0))
                {
                    // Rank-up gets its own page: wait for a tap, clear every panel, then show it.
                    yield return WaitGotoNextPage();
                    HideAll();
                    yield return uiFightResultRankUp.Show(rank, nextRank, bonus);
                }
            }
        }
    }

    /// <summary>
    /// Also hides the next-page tip. Every sub-panel field must already be set by Start.
    /// </summary>
    void HideAll()
    {
        uiFightResultStars.SetActiveEx(false);
        uiFightResultTeamCards.SetActiveEx(false);
        uiFightResultMoneyAndExp.SetActiveEx(false);
        uiFightResultLevelUp.SetActiveEx(false);
        uiFightResultItems.SetActiveEx(false);
        uiFightResultFriend.SetActiveEx(false);
        uiFightResultEndless.SetActiveEx(false);
        uiFightResultRankUp.SetActiveEx(false);

        nextPageTip.SetActiveEx(false);
    }
}
