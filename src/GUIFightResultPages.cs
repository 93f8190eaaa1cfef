/*
 * Drives the result screens shown after a fight, each as a coroutine that a caller runs in
 * sequence. The rank-up page animates the player's old rank changing to the new one, next to the
 * displaced rival. The star page reveals earned stars one at a time. The team page animates each
 * member card's experience bar from its before-fight value to its after-fight value. GUIStartFilm
 * plays an intro animation and reports completion through a WaitResult, either when the user
 * clicks next or when the animator reaches its "end" state.
 */
using System.Collections;
using System.Linq;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// Rank-up page: shows the player's ranking reward and animates a place swap between the player and
/// the rival who was overtaken.
/// </summary>
public class GUIFightResultRankUp : MonoBehaviour
{
    /// <summary>
    /// Widget set for one ranking row, filled in by SetBasicRankInfo and SetRankItem.
    /// </summary>
    [System.Serializable]
    public class RankItem
    {
        public GameObject root;
        public GUICardItemNormal icon;
        public UILabel labelInfo;
        public UILabel labelRanking;
        public UISprite spriteRanking;
        public UILabel labelLevel;
        public UILabel labelName;
    }

    public UILabel labelMyRanking;
    public UILabel labelMyAward;
    public UISprite spriteMyAward;

    public GameObject up;

    public RankItem itemMe;
    public RankItem itemOther;

    /// <summary>
    /// Fills both rows with their starting ranks, waits 1.5s, then writes the final ranks, so the
    /// animator on this object can play the swap in between. Cash takes priority over money in the
    /// award label. If neither is above zero, the award widgets keep their previous contents.
    /// </summary>
    public IEnumerator Show(DataRankingItem mine, DataRankingItem other, ConfTopListBonus bonus)
    {
        this.SetActiveEx(true);
        labelMyRanking.SetTextEx(Locale.L("fightresult.rankup", mine.rank));
        if (bonus.cash > 0)
        {
            labelMyAward.SetTextEx(bonus.cash);
            spriteMyAward.SetSpriteNameEx(AtlasPath.GetSprite(Config.systemicons[SystemIconType.ICON_CASH]));
        }
        else if (bonus.money > 0)
        {
            labelMyAward.SetTextEx(bonus.money);
            spriteMyAward.SetSpriteNameEx(AtlasPath.GetSprite(Config.systemicons[SystemIconType.ICON_MONEY]));
        }
        
        // The rival row only appears for a real role (roleId above 0) ranked below first place.
        bool showOther = (other != null) && (other.roleId > 0) && (other.rank > 1);
        itemOther.root.SetActiveEx(showOther);
        if (!showOther)
        {
            // Without a rival row, animator layer 1 is set to full weight, presumably for a
            // single-row animation variant.
            var anim = this.GetComponentInChildren<Animator>();
            anim.SetLayerWeight(1, 1.0f);
        }

        SetBasicRankInfo(itemMe, mine);
        if (showOther)
        {
            SetBasicRankInfo(itemOther, other);
        }

        // First pass: the player shows old_rank and the rival shows the player's new rank, which
        // the rival held before. For example, a player moving from 8 to 5 shows 8 against a rival
        // at 5.
        SetRankItem(itemMe, mine.type, mine.value, mine.old_rank);
        if (showOther)
        {
            SetRankItem(itemOther, other.type, other.value, mine.rank);
        }
        yield return new WaitForSeconds(1.5f);

        // Second pass: the player takes the new rank and the rival drops one place, so 5 and 6 in
        // the example above.
        SetRankItem(itemMe, mine.type, mine.value, mine.rank);
        if (showOther)
        {
            SetRankItem(itemOther, other.type, other.value, mine.rank + 1);
        }
        yield return new WaitForSeconds(0.5f);
    }

    private void SetBasicRankInfo(RankItem item, DataRankingItem info)
    {
        item.icon.SetIcon(info.RankingRoleIconCard().ToDisplayIconEx());
        item.labelName.SetTextEx(info.roleName);
        item.labelLevel.SetTextEx(info.roleLevel);
    }

    /// <summary>
    /// The info line shows the score as either a cook value or a damage value, depending on the
    /// list type.
    /// </summary>
    private void SetRankItem(RankItem item, ConfTopList.TopListType type, long value, int rank)
    {
        item.labelInfo.SetTextEx(type == ConfTopList.TopListType.TOP_LIST_COOK
            ? Locale.L("fightresult.rankup.achieve.cook", value)
            : Locale.L("fightresult.rankup.achieve.damage", value));

        // Ranks above 3 are shown as plain numbers, and ranks 1 to 3 use a medal sprite instead.
        if (rank > 3)
        {
            item.labelRanking.SetTextEx(rank);
            item.spriteRanking.SetActiveEx(false);
        }
        else
        {
            item.labelRanking.SetTextEx(string.Empty);
            item.spriteRanking.SetActiveEx(true);
            if (rank == 1)
            {
                item.spriteRanking.spriteName = "Ranking_sprite_a11";
            }
            else if (rank == 2)
            {
                item.spriteRanking.spriteName = "Ranking_sprite_a12";
            }
            else if (rank == 3)
            {
                item.spriteRanking.spriteName = "Ranking_sprite_a13";
            }
            else
            {
                // Zero or negative ranks also land in this branch; they hide the sprite and show
                // "-".
                item.spriteRanking.SetActiveEx(false);
                item.labelRanking.SetTextEx("-");
            }
        }
    }
}

/// <summary>
/// Star page: reveals each earned star in order.
/// </summary>
public class GUIFightResultStars : MonoBehaviour
{
    private const float WaitBeforeNextPage = 0.5f;

    public GameObject[] staticStars;
    public GameObject[] animStars;

    /// <summary>
    /// Hides every star in both arrays so that repeated calls start from a blank state.
    /// </summary>
    void Init()
    {
        foreach (var star in staticStars)
        {
            star.SetActive(false);
        }
        
        foreach (var star in animStars)
        {
            star.SetActive(false);
        }
    }

    /// <summary>
    /// Only the animated stars are switched on. Index i is shown when the dungeon status reports
    /// star i, with a 0.5s pause after each revealed star and no pause for missing ones.
    /// </summary>
    public IEnumerator Show(DungeonStatus dungeonStatus)
    {
        Init();
        this.SetActiveEx(true);
        for (int index = 0; index < animStars.Length; ++index)
        {
            var star = animStars[index];
            if (DungeonStatusHelper.HasStar(dungeonStatus, index))
            {
                star.SetActive(true);
                yield return new WaitForSeconds(WaitBeforeNextPage);
            }
        }
    }
}

/// <summary>
/// Team experience page: one slot per team member, showing the level-up bar animation.
/// </summary>
public class GUIFightResultTeamCards : MonoBehaviour
{
    private const float WaitBeforeNextPage = 0.5f;
    [System.Serializable]
    public class FightResultTeamCard
    {
        [HasComponent(typeof(GUICardItemBag))]
        public GameObject card;
        public UISlider barExp;
        public UILabel labelExp;
        public UILabel labelLevelUp;
        public UILabel labelExpEffect;
    }

    /// <summary>
    /// Indexed by team member position, so it needs at least as many entries as the team has
    /// members.
    /// </summary>
    public FightResultTeamCard[] teamCards;

    /// <summary>
    /// Multiplier shown as "X&lt;value&gt;" and only shown when it is above 1. It stays at 1.0
    /// until Init finds a VIP level.
    /// </summary>
    private float expEffect = 1.0f;

    /// <summary>
    /// Sets each slot's icon and resets its labels, then sets the bar to the current level
    /// progress. Empty member slots get an icon but no bar.
    /// </summary>
    void Init(DataRoleTeam team)
    {
        for (int i = 0; i < team.Members().Count(); ++i)
        {
            var card = team.Member(i);
            GUICardItemBag component = teamCards[i].card.GetComponentEx<GUICardItemBag>();
            component.SetIcon(card.ToDisplayIconEx());
            teamCards[i].labelExp.SetTextEx(string.Empty);
            teamCards[i].barExp.SetActiveEx(card != null);
            teamCards[i].labelLevelUp.SetActiveEx(false);
            teamCards[i].labelExpEffect.SetActiveEx(false);

            UISprite[] sprites = teamCards[i].barExp.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite s in sprites)
            {
                s.SetActiveEx(true);
            }

            if (card != null)
            {
                // A zero threshold gives an empty bar instead of a division by zero.
                teamCards[i].barExp.SetSliderValueEx(
                    card.CurrentLevelUpgradeExp > 0
                        ? (float)card.exp_in_current_lv / (float)card.CurrentLevelUpgradeExp
                        : 0.0f);
            }
        }

        // VIP 经验加成
        ConfVip confVip = Bean<GameData>.Instance.net.vip.CurrentVip;
        // When there is no current VIP level, the multiplier from any earlier call is kept.
        if (confVip != null)
        {
            expEffect = confVip.add_exp_ratio;
        }
    }

    /// <summary>
    /// Asserts that the dungeon's team exists. All slots are hidden first, and each member then
    /// pops in with a 0.1s scale animation.
    /// </summary>
    public IEnumerator Show(DataDungeon dungeon, CardPackTracker cardTracker)
    {
        DataRoleTeam team = Bean<TeamMan>.Instance.GetTeam(dungeon.ConfDungeon.team_id);
        Global.Assert(team != null);
        Init(team);
        this.SetActiveEx(true);
        foreach (FightResultTeamCard card in teamCards)
        {
            card.card.SetActiveEx(false);
        }
        for (int i = 0; i < team.Members().Count(); ++i)
        {
            DataCard card = team.Member(i);
            // An empty team position leaves its slot hidden.
            if (card == null)
            {
                continue;
            }
            DataCard before = cardTracker.GetCardBefore(card.serial);
            if (before != null)
            {
                // Folds any overflow experience in the recorded "before" card into levels, so the
                // bar's start value stays below 1.
                before = RecalculateExp(before);
            }
            DataCard after = cardTracker.GetCardAfter(card.serial);
            if (before != null && after != null)
            {
                teamCards[i].card.SetActiveEx(true);
                // Both thresholds must be positive because SingleCardExpUpAnim divides by them.
                if (before.CurrentLevelUpgradeExp > 0 && after.CurrentLevelUpgradeExp > 0)
                {
                    teamCards[i].barExp.SetSliderValueEx((float)before.exp_in_current_lv / (float)before.CurrentLevelUpgradeExp);
                    yield return AnimationController.Transform.ScaleShow(teamCards[i].card, 0.1f);
                    // Started without waiting, so the next card's scale-in begins while this bar
                    // still fills.
                    Co.Start(SingleCardExpUpAnim(teamCards[i], before, after), null);
                }
                else
                {
                    teamCards[i].barExp.SetSliderValueEx(0.0f);
                }
            }
        }
        // Waits 0.5s before the next page; this does not wait for the running bar animations to
        // finish.
        yield return new WaitForSeconds(WaitBeforeNextPage);

    }

    /// <summary>
    /// Modifies `before` in place. Example with one level gained: before is lv3 at 40/100 and after
    /// is lv4 at 30/200. The bar first fills from 0.4 to 1 while the label counts 0→60. The loop
    /// then sets expFrom=60, and expGain=60+30-0=90. The second phase moves the bar from 0 to 0.15
    /// while the label counts 60→90. With no level-up, expFrom stays 0 and the label counts up the
    /// plain difference.
    /// </summary>
    private IEnumerator SingleCardExpUpAnim(FightResultTeamCard icon, DataCard before, DataCard after)
    {
        float progressFrom = (float)before.exp_in_current_lv / (float)before.CurrentLevelUpgradeExp;
        float progressTo = (float)after.exp_in_current_lv / (float)after.CurrentLevelUpgradeExp;
        int expFrom = 0;
        bool levelup = false;
        if (before.lv < after.lv)
        {
            //计算到满级时总获取的经验
            int delta = before.CurrentLevelUpgradeExp - before.exp_in_current_lv;
            // Fills the rest of the current level over 0.3s, counting the label up to the
            // experience that was still needed.
            yield return Co.Parallel(
                AnimationController.WidgetProperty.Progress(
                            icon.barExp, progressFrom, 1.0f, 0.3f),
                AnimationController.WidgetProperty.NumberGrow(
                            icon.labelExp, 0L, delta, "EXP+{0}", 0.3f));
            levelup = true;
            progressFrom = 0.0f;
            // Adds what is left of each level to expFrom and then resets the level's experience to
            // 0. This leaves before.exp_in_current_lv at 0 whenever a level was gained.
            while (before.lv < after.lv)
            {
                //expFrom 表示增加到每一级所需的总经验
                expFrom += before.CurrentLevelUpgradeExp - before.exp_in_current_lv;
                before.lv++;
                before.exp_in_current_lv = 0;
            }
        }
        int expGain = expFrom + after.exp_in_current_lv - before.exp_in_current_lv;
        icon.labelExp.SetTextEx("EXP+" + expFrom);
        icon.labelExpEffect.SetTextEx("X" + expEffect);
        // The multiplier label is only visible when VIP increases experience.
        icon.labelExpEffect.SetActiveEx(expEffect > 1.0f); 
        yield return Co.Parallel(
            LevelUp(icon.labelLevelUp, levelup),
            AnimationController.WidgetProperty.Progress(
                icon.barExp, progressFrom, progressTo, 0.3f),
            AnimationController.WidgetProperty.NumberGrow(
                icon.labelExp, expFrom, expGain, "EXP+{0}", 0.3f));
    }

    /// <summary>
    /// Does nothing when no level was gained. Otherwise it fades the label in over 0.1s while
    /// moving it 50 units up over 1s, then fades it out over 0.1s and hides it.
    /// </summary>
    private IEnumerator LevelUp(UILabel labelLevelUp, bool levelup)
    {
        if (levelup)
        {
            labelLevelUp.SetActiveEx(true);
            yield return Co.Parallel(AnimationController.Fade.FadeIn(labelLevelUp.gameObject, 0.1f, false, 1.0f),
                AnimationController.Move.MoveOffset(labelLevelUp.gameObject, new Vector3(0, 50, 0), 1.0f));
            yield return AnimationController.Fade.FadeOut(labelLevelUp.gameObject, 0.1f, false);
            labelLevelUp.SetActiveEx(false);
        }
    }

    /// <summary>
    /// Modifies and returns the same card. Assuming a threshold of 100 at each level, 250
    /// experience at lv2 becomes lv4 with 50. The positive-threshold check stops an endless loop
    /// when the threshold is 0.
    /// </summary>
    private DataCard RecalculateExp(DataCard card)
    {
        while (card.CurrentLevelUpgradeExp > 0 && card.exp_in_current_lv >= card.CurrentLevelUpgradeExp)
        {
            card.exp_in_current_lv -= card.CurrentLevelUpgradeExp;
            card.lv++;
        }
        return card;
    }
}

/// <summary>
/// Intro film: the animator stays off until WatchFilm is called. After that, the film ends either
/// on a click of btnNext or when the animator reaches the "end" state.
/// </summary>
public class GUIStartFilm : MonoBehaviour 
{
	public Collider btnNext;
	public Animator anim;

    private bool started;
    private WaitResult<bool> wait;
    private Co.Breaker breaker;

	public void Awake()
	{
	    // Registers this component with the scene object, which is expected to call WatchFilm
	    // later.
	    Bean<SceneStartFilm>.Instance.OnSceneAwake(this);
	    // Stops the animator so the film does not play before WatchFilm is called.
	    anim.enabled = false;
	}

	public void OnDestroy()
	{
	    // Breaks the polling coroutine so it does not keep reading a destroyed animator.
	    Bean<SceneStartFilm>.Instance.OnSceneDestroy();
        if (breaker != null)
        {
            breaker.Break();
        }
	}

    public void Start()
    {
        // Guards against a second Start, which would register the click handler twice.
        if (started)
        {
            return;
        }
        started = true;
        btnNext.OnClick(OnBtnNext);

        // 处理动画播放超时问题
        if (breaker != null)
        {
            // Breaks a polling coroutine that may already have been started by a WatchFilm call
            // made before Start.
            breaker.Break();
        }
    }

    public WaitResult<bool> WatchFilm()
    {
        anim.enabled = true;
        // Restarts the current layer-0 state from normalized time 0, so the film always plays from
        // its beginning.
        anim.Play(anim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0.0f);
        MusicPlayer.Instance.PlayMusic(Config.music.start_film, false);
        wait = new WaitResult<bool>();
        // The breaker is stored so that a click or OnDestroy can stop the polling.
        Co.Start(WaitAutoComplete(wait), out breaker);
        return wait;
    }

    /// <summary>
    /// The wait is completed with true, then the poll is broken, which also runs its finally block.
    /// </summary>
    void OnBtnNext()
    {
        MusicPlayer.Instance.StopMusic();
        if (wait != null)
        {
            wait.SetFinish(true);
            if (breaker != null)
            {
                breaker.Break();
            }
        }
    }

    /// <summary>
    /// Checks the layer-0 state every 0.1s until it is named "end". With a null animator it exits
    /// without finishing the wait.
    /// </summary>
    IEnumerator WaitAutoComplete(WaitResult<bool> complete)
    {
        try
        {
            if (anim == null)
            {
                yield break;
            }
            AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
            while (!state.IsName("end"))
            {
                yield return new WaitForSeconds(0.1f);
                state = anim.GetCurrentAnimatorStateInfo(0);
            }
            complete.SetFinish(true);
        }
        finally
        {
            // Runs when the coroutine ends normally and also when it is broken, so the music stops
            // in both cases.
            MusicPlayer.Instance.StopMusic();
        }
    }
}
