/*
 * Drives the fight screen's status bar. SetStatusData resets it from a dungeon config and uses the
 * dungeon's score target to pick which score panel is visible. Later calls update rounds, money,
 * damage, removed cook and drops as the fight goes on. Init must run first, because it registers
 * the drop button and builds the icon array the drop list needs. Each round change goes through
 * SetCountDown, which works out from the dungeon's round requirements how many star icons stay
 * lit. Short effects run as coroutines, and their breakers are kept so a newer effect can stop an
 * older one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using LitJson;
using System.Runtime.CompilerServices;

public class GUIFightStatus : MonoBehaviour
{
    public GameObject dropCountRoot;
    public GameObject roundRoot;
    public GameObject moneyRoot;
    public GameObject damageRoot;
    public GameObject cookRoot;
    public GameObject starRoot;
    public GameObject progressRoot;
    public GameObject dropListRoot;

    public UILabel labelDropCount;
    public UILabel labelRound;
    public UILabel labelMoney;
    public UILabel labelDamage;
    public UILabel labelCook;
    public UILabel labelStar;
    public UILabel labelProgress;
    public Animator starCountDown;

    public GameObject effectDamage;
    public GameObject effectCook;
    public GameObject[] stars;
    [HasComponent(typeof(GUICardItemBag))]
    public GameObject[] dropList;

    public Collider btnShowDrops;
    public GameObject dropGotEffect;
    public GameObject starVanishEffect;
    public GameObject countDownEffect;

    /// <summary>
    /// Icons for every drop so far, in arrival order. An entry is null when its drop has neither a
    /// card nor an item, and it still counts toward the drop label.
    /// </summary>
    private List<IDisplayIcon> dropIconList;
    private int currentRound;
    private int currentMoney;
    private long currentDamage;
    private ConfDungeon dungeon;

    private const float CardGotEffectTime = 2f;
    /// <summary>
    /// Breaker for the pending auto-hide of the drop list. It is replaced on each click, so the
    /// list hides four seconds after the latest click.
    /// </summary>
    private Co.Breaker dropListBreaker;
    /// <summary>
    /// Shared by the damage and cook effects, so starting either one breaks whichever score effect
    /// is still playing.
    /// </summary>
    private Co.Breaker effectAnimBreaker;
    /// <summary>
    /// Last cook value shown. SetCookRemoved plays its effect only when a new value differs from
    /// this one.
    /// </summary>
    private int lastCookRemoved;

    #region 初始化相关

    /// <summary>
    /// SetStatusData(null) runs first, so the drop list is empty and the dungeon-specific panels
    /// are set before the button can be clicked. The icons array is filled here, so
    /// OnClickShowDrops must not run before Init.
    /// </summary>
    public void Init()
    {
        SetStatusData(null);
        dropGotEffect.SetActiveEx(false);
        starVanishEffect.SetActiveEx(false);
        countDownEffect.SetActiveEx(false);
        progressRoot.SetActiveEx(false);
        dropListRoot.SetActiveEx(false);
        btnShowDrops.OnClick(OnClickShowDrops);
        icons = new GUICardItemBag[dropList.Length];
        for (int i = 0; i < dropList.Length; i++)
        {
            icons[i] = dropList[i].GetComponentEx<GUICardItemBag>();
        }
    }

    /// <summary>
    /// Rebuilds every counter from scratch. With a null dungeon the target falls back to the
    /// fewer-rounds mode, so only the drop count panel is shown and SetCountDown returns at once.
    /// Round 0 uses its own localized text instead of the numbered one.
    /// </summary>
    public void SetStatusData(ConfDungeon dungeon, IEnumerable<DataDungeon.Drop> drops = null, int round = 0,
        int money = 0, long damage = 0, int cook = 0)
    {
        var remove = dungeon == null ? ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_LESS_ROUND : dungeon.score_target;
        this.dungeon = dungeon;

        dropIconList = new List<IDisplayIcon>();
        if (drops != null)
        {
            dropIconList.AddRange(ToDisplayIcons(drops));
        }

        currentRound = round;
        currentMoney = money;
        currentDamage = damage;

        labelDropCount.SetTextEx(dropIconList.Count);
        labelRound.SetTextEx(round == 0 ? Locale.L("fight.round.tip.zero") : Locale.L("fight.round.tip", currentRound));
        labelMoney.SetTextEx(currentMoney);
        labelDamage.SetTextEx(damage);
        labelCook.SetTextEx(cook);

        // Baseline for SetCookRemoved: passing the same value later updates the label but plays no
        // effect.
        lastCookRemoved = cook;

        starRoot.SetActive(NeedToShowStarCount());
        dropCountRoot.SetActive(remove == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_LESS_ROUND);
        // In the income mode the money panel stays hidden while the start value is zero; ShowMoney
        // turns it on later.
        moneyRoot.SetActive(remove == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_INCOME && money > 0);
        damageRoot.SetActive(remove == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_TOTAL_DAMAGE);
        cookRoot.SetActive(remove == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK);

        effectCook.SetActiveEx(false);
        effectDamage.SetActiveEx(false);
        SetCountDown(true);
    }

    /// <summary>
    /// Stars show only when the dungeon is not null, is not WhereEverythingBegins, targets fewer
    /// rounds, and has exactly two star entries that are all round requirements.
    /// </summary>
    private bool NeedToShowStarCount()
    {
        if (dungeon == null || dungeon.WhereEverythingBegins)
            return false;
        if (dungeon.score_target != ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_LESS_ROUND)
            return false;
        if (dungeon.stars.Length != 2)
            return false;
        foreach (var star in dungeon.stars)
        {
            var conf = Config.Get<ConfDungeonStarRequirement>(star, true);
            if (!(conf is ConfDungeonStarRoundRequirement))
                return false;
        }
        return true;
    }

    #endregion

    public void ShowProgress(int current, int total)
    {
        progressRoot.SetActiveEx(true);
        var text = current == 0 ? Locale.L("fight.battle.progress.start") : Locale.L("fight.battle.progress", current, total);
        labelProgress.SetTextEx(text);
    }

    public void ShowMoney()
    {
        moneyRoot.SetActive(true);
    }

    /// <summary>
    /// The tweener is added to the label on first use. Each call tweens from the running total to
    /// the new total over 0.45 s. From 100, calls of +10 and then +5 tween 100→110 and then
    /// 110→115.
    /// </summary>
    public void AddMoney(int delta)
    {
        var tweener = labelMoney.gameObject.GetComponent<NumberTweener>();
        if (tweener == null)
        {
            tweener = labelMoney.gameObject.AddComponent<NumberTweener>();
        }
        tweener.Init(currentMoney, currentMoney + delta, 0.45f, false);
        currentMoney += delta;
    }

    /// <summary>
    /// Each drop starts its own CardGotAnim, with no breaker kept.
    /// </summary>
    public void AddDrop(DataDungeon.Drop drop)
    {
        dropIconList.Add(ToDisplayIcon(drop));
        labelDropCount.SetTextEx(dropIconList.Count);
        Co.Start(CardGotAnim());
    }

    /// <summary>
    /// The finally block hides the effect when the wait ends and also when the iterator is disposed
    /// early.
    /// </summary>
    private IEnumerator CardGotAnim()
    {
        try
        {
            dropGotEffect.SetActive(true);
            yield return new WaitForSeconds(CardGotEffectTime);
        }
        finally
        {
            if (dropGotEffect != null)
                dropGotEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Only a real change updates the label and recomputes the countdown. init is false here, so
    /// stars lost in this round play the vanish effect.
    /// </summary>
    public void SetRound(int round)
    {
        if (currentRound != round)
        {
            currentRound = round;
            labelRound.SetTextEx(Locale.L("fight.round.tip", currentRound));
            SetCountDown(false);
        }
    }

    public void AddRound()
    {
        SetRound(currentRound + 1);
    }

    /// <summary>
    /// Ignored unless the damage panel is shown, so damage is not added up outside the total-damage
    /// mode. A zero or negative amount still updates the total but plays no effect.
    /// </summary>
    public void AddTotalDamage(long damage)
    {
        if (!damageRoot.activeSelf) return;
        currentDamage += damage;
        labelDamage.SetTextEx(currentDamage);

        if (damage > 0)
        {
            if (effectAnimBreaker != null)
            {
                effectAnimBreaker.Break();
            }
            Co.Start(ShowScoreChangeEffect(effectDamage), out effectAnimBreaker);
        }
    }

    /// <summary>
    /// Ignored unless the cook panel is shown. The argument is an absolute count, not a delta.
    /// </summary>
    public void SetCookRemoved(int cook)
    {
        if (!cookRoot.activeSelf) return;
        labelCook.SetTextEx(cook);
        if (lastCookRemoved != cook)
        {
            if (effectAnimBreaker != null)
            {
                effectAnimBreaker.Break();
            }
            Co.Start(ShowScoreChangeEffect(effectCook), out effectAnimBreaker);
            lastCookRemoved = cook;
        }
    }

    /// <summary>
    /// Fades in over 0.3 s, holds for 1 s, then fades out over 0.3 s.
    /// </summary>
    private IEnumerator ShowScoreChangeEffect(GameObject effect)
    {
        yield return AnimationController.Fade.FadeIn(effect,
            0.3f, true, 1);
        yield return new WaitForSeconds(1);
        yield return AnimationController.Fade.FadeOut(effect,
            0.3f, true);
    }

    /// <summary>
    /// count is the number of lit stars. It starts at 1 and becomes i + 2 for each star entry whose
    /// round requirement passes for the current round. A later passing entry overrides earlier
    /// ones, and the label shows that entry's remaining rounds. Example: max_round 10 at round 8
    /// leaves 2, shown in red, with animator speed 1 + 0.5 * 1 = 1.5. With 3 rounds left the speed
    /// is 1, and with 0 left it is 2.5.
    /// </summary>
    private void SetCountDown(bool init)
    {
        if (dungeon == null)
            return;
        int count = 1;
        // Default text when no requirement passes; one star stays lit.
        string text = Locale.L("fight.round.unlimited");
        starCountDown.enabled = false;
        labelStar.transform.localScale = new Vector3(30, 30, 1);
        for (int i = 0; i < dungeon.stars.Length; i++)
        {
            var requirement = Config.Get<ConfDungeonStarRoundRequirement>(dungeon.stars[i], false);
            if (requirement != null && requirement.Test(currentRound))
            {
                count = i + 2;
                int remain = Math.Max(0, requirement.max_round - currentRound);
                text = remain.ToStringEx();
                if (remain <= 3)
                {
                    // NGUI color markup that renders the number in red.
                    text = string.Format("[ff0000]{0}[-]", text);
                    starCountDown.enabled = true;
                    starCountDown.speed = 1 + 0.5f * (3 - remain);
                }
            }
        }

        for (int i = 0; i < stars.Length; i++)
        {
            // On a round change, a star that was visible and now sits at or beyond count plays the
            // vanish effect at its x and y, keeping the effect's own z. Both effects hide again
            // after 2 s. When init is true this step is skipped.
            if (!init && stars[i].activeInHierarchy && i >= count)
            {
                countDownEffect.SetActiveEx(true);
                starVanishEffect.SetActiveEx(true);
                var star = stars[i].transform.localPosition;
                starVanishEffect.transform.localPosition = new Vector3(star.x, star.y,
                    starVanishEffect.transform.localPosition.z);
                Co.DeferredCall(() =>
                {
                    starVanishEffect.SetActiveEx(false);
                    countDownEffect.SetActiveEx(false);
                }, 2f);
            }

            stars[i].SetActiveEx(i < count);
        }
        labelStar.SetTextEx(text);
    }

    #region 掉落列表相关

    /// <summary>
    /// Does nothing while there are no drops.
    /// </summary>
    private void OnClickShowDrops()
    {
        if (dropIconList.Count > 0)
        {
            SetDropList();
            dropListRoot.SetActiveEx(true);
            if (dropListBreaker != null) dropListBreaker.Break();

            Co.Start(HideDropList(), out dropListBreaker);
        }
    }

    private IEnumerator HideDropList()
    {
        yield return new WaitForSeconds(4f);
        dropListRoot.SetActiveEx(false);
    }

    GUICardItemBag[] icons;

    /// <summary>
    /// The status index is the number of shown icons minus one, capped by the icon slots. For
    /// example, 5 drops with 3 slots give status 2 and fill only the first three icons.
    /// </summary>
    private void SetDropList()
    {
        UIStatus.SetStatus(dropListRoot, Math.Max(Math.Min(dropIconList.Count, icons.Length) - 1, 0), false);
        for (int i = 0; i < dropIconList.Count && i < icons.Length; i++)
        {
            icons[i].SetIcon(dropIconList[i]);
        }
    }

    /// <summary>
    /// Select is lazy; AddRange in SetStatusData enumerates it right away.
    /// </summary>
    private IEnumerable<IDisplayIcon> ToDisplayIcons(IEnumerable<DataDungeon.Drop> drops)
    {
        return drops.Select<DataDungeon.Drop, IDisplayIcon>(ToDisplayIcon);
    }

    /// <summary>
    /// A card id wins over an item id, and the card icon is labelled with its level. A null drop,
    /// or one with neither id, yields null.
    /// </summary>
    private IDisplayIcon ToDisplayIcon(DataDungeon.Drop drop)
    {
        if (drop == null)
            return null;
        if (drop.cardId > 0)
        {
            var card = new DataCard(0,
                drop.cardId, drop.cardLevel, 0, 0,
                0, 0, 0, 0);
            string secondLine = "lv." + card.lv;
            return card.ToDisplayIconEx(bottom: secondLine);
        }
        if (drop.itemId > 0)
        {
            var item = new DataItem(drop.itemId, drop.itemCount);
            DisplayIconStatus status = item.NeedShowOldFrame ? DisplayIconStatus.ShowOldFrame : 0;
            return item.ToDisplayIconEx(status: status);
        }
        return null;
    }

    #endregion
}
