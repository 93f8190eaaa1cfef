/*
 * Builds and places a pop-up tip panel that describes one icon. ShowIconTip runs the one-time
 * Start, then SetTipContent picks a filler by tip type. Each filler sets a status index on
 * tip_panel and writes into the shared icon and labels. The panel is then placed once near the
 * touch point by a UIFollowTouchPosition component. In click mode a coroutine hides the panel
 * after 0.1 s and the collider's click hides it too. tipBreaker holds that coroutine so the next
 * show or hide can break it.
 */
using Dravonix;
using Dravonix.Unity;
using System.Collections;
using UnityEngine;

public class GUIMainIconTip : MonoBehaviour
{
    public GameObject                tip_panel;
    public GameObject                icon;
    public UILabel                   nameLabel;
    public GameObject                numGo;
    public UILabel                   numLabel;
    public UILabel                   descLabel;
    public UILabel                   extraDescLabel;
    public UILabel                   leftInfoLabel;
    public UILabel                   rightInfoLabel;
    public UISlider                  stars;
    public UISlider                  starsMax;
    public Collider                  tipCollider;

    /// <summary>
    /// Taken from icon in Start; every filler except the word tip draws its picture through it.
    /// </summary>
    private GUICardItemNormal        mainIcon;
    /// <summary>
    /// Handle to the pending ForClickShow coroutine, set by Co.Start and broken before each show
    /// and on every hide.
    /// </summary>
    private Dravonix.Unity.Co.Breaker   tipBreaker;
    /// <summary>
    /// Lets the public methods call Start themselves before Unity does without fetching mainIcon or
    /// adding the click handler twice.
    /// </summary>
    private bool                     started;

    public void Start()
    {
        if (!started)
        {
            started = true;
            mainIcon = icon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
            tipCollider.OnClick(OnTipColliderPress);
        }
    }

    public void InitHide()
    {
        // Start runs first so the collider handler exists even if the tip is hidden before Unity's
        // Start.
        Start();
        tip_panel.SetActiveEx(false);
    }

    public void ShowIconTip(UIIconTip tip, bool forClick = false, bool elsewhereClickToHide = false, 
        UIFollowTouchPosition.Direction direction = UIFollowTouchPosition.Direction.All)
    {
        Start();
        // A tip type with no filler returns false, so the panel is hidden while the component's
        // own GameObject keeps its current state.
        if (SetTipContent(tip))
        {
            this.gameObject.SetActiveEx(true);
            if (tipBreaker != null)
            {
                tipBreaker.Break();
            }
            if (forClick)
            {
                // The collider is on only when the caller wants a click elsewhere to hide the tip.
                tipCollider.enabled = elsewhereClickToHide;
                tip_panel.SetActiveEx(true);
                Co.Start(ForClickShow(), out tipBreaker);
                // With onlyUpdateOnce true the panel is placed at show time and then stays put
                // instead of tracking the touch.
                StartFollowTouch(tip_panel, true, direction);
            }
            else
            {
                tip_panel.SetActiveEx(true);
                StartFollowTouch(tip_panel, true, direction);
            }
        }
        else
        {
            tip_panel.SetActiveEx(false);
        }
    }

    public void HideIconTip()
    {
        Start();
        if (tipBreaker != null)
        {
            tipBreaker.Break();
        }
        // tipBreaker is broken even when the panel is already hidden, but the follower is only
        // stopped when there was a visible panel.
        if (tip_panel.activeSelf)
        {
            tip_panel.SetActiveEx(false);
            StopFollowTouch(tip_panel);
        }
    }

    private IEnumerator ForClickShow()
    {
        // The click-mode panel stays up for only this 0.1 s delay, unless a new show or hide
        // breaks the coroutine first.
        yield return new WaitForSeconds(0.1f);
        tip_panel.SetActiveEx(false);
    }

    private void OnTipColliderPress()
    {
        HideIconTip();
    }

    private void StartFollowTouch(GameObject root, bool onlyUpdateOnce, 
        UIFollowTouchPosition.Direction direction)
    {
        var follower = root.GetComponent<UIFollowTouchPosition>();
        // The follower is added on first use and reused after that.
        if (follower == null) follower = root.AddComponent<UIFollowTouchPosition>();
        follower.enabled = true;
        follower.allowDirections = direction;
        // Bounds extents are half sizes, so the offset is 100 plus half the panel in each axis; a
        // panel 300 wide and 160 tall gives 250 and 180.
        var bound = NGUIMath.CalculateRelativeWidgetBounds(root.transform);
        follower.followDistanceX = 100f + bound.extents.x;
        follower.followDistanceY = 100f + bound.extents.y;
        // Update is called directly so the position is applied now; the follower is then switched
        // off when one placement is wanted.
        follower.Update();
        if (onlyUpdateOnce)
        {
            follower.enabled = false;
        }
    }

    private void StopFollowTouch(GameObject root)
    {
        // The component is only disabled, not removed, so StartFollowTouch can reuse it.
        var follower = root.GetComponent<UIFollowTouchPosition>();
        if (follower != null)
        {
            follower.enabled = false;
        }
    }

    /// <summary>
    /// Each handled type sets its own status index: 0 for item, award and maze box, 1 card, 2 main
    /// role, 3 fight card, 4 monster, 5 lottery weight, 6 word, 7 buff.
    /// </summary>
    private bool SetTipContent(UIIconTip tip)
    {
        switch (tip.GetTipType())
        {
            case UIIconTip.ICON_TIP_TYPE.TYPE_COMMON_AWARD:
                SetCommonAwardIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_CARD:
                SetCardIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_ITEM:
                SetItemIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_MAIN_ROLE:
                SetMainRoleIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_FIGHT_CARD:
                SetFightCardIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_FIGHT_MONSTER:
                SetMonsterIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_MAZE_BOX:
                SetMazeBoxIconTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_LOTTERY_WEIGHT:
                SetLotteryWeightTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_WORD_TIP:
                SetWordTip(tip);
                return true;
            case UIIconTip.ICON_TIP_TYPE.TYPE_BUFF_ICON:
                SetBuffIconTip(tip);
                return true;
        }
        return false;
    }

    private void SetMainRoleIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 2);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("Lv." + tip.cardLv);
        nameLabel.SetTextEx(tip.name);
        //player userId here
        leftInfoLabel.SetTextEx(Dravonix.Locale.L("mainmenu.role.tip.id")
            + "\n" + Dravonix.Locale.L("mainmenu.role.tip.exp")
            + "\n" + Dravonix.Locale.L("mainmenu.role.tip.pal"));
        // The three lines line up row by row with the left column: user id, experience as now and
        // max, then friend points.
        rightInfoLabel.SetTextEx(
            tip.userId + "\n" +
            Dravonix.Locale.L("mainmenu.role.tip.exp.value", tip.expNow, tip.expMax) + "\n" +
            tip.friendPoint
        );
    }
    private void SetCardIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 1);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("Lv." + tip.cardLv);
        nameLabel.SetTextEx(tip.name);
        // Star counts are divided by 10, so 3 stars gives 0.3 and 10 stars fills the slider.
        starsMax.SetSliderValueEx(tip.starMax / 10f);
        stars.SetSliderValueEx(tip.starNow / 10f);
        descLabel.SetTextEx(tip.desc);
    }
    private void SetItemIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 0);
        // The frame and stars are drawn only when the item has a colour; a CARD_COLOR_NULL item
        // uses the normal status.
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color,
            status: tip.color != CardColor.CARD_COLOR_NULL ? DisplayIconStatus.ShowFrameAndStar : DisplayIconStatus.Normal));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("x" + tip.itemNum);
        nameLabel.SetTextEx(tip.name);
        descLabel.SetTextEx(tip.desc);
    }
    private void SetCommonAwardIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 0);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("x" + tip.itemNum);
        nameLabel.SetTextEx(tip.name);
        descLabel.SetTextEx(tip.desc);
    }
    private void SetMazeBoxIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 0);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("x" + tip.itemNum);
        nameLabel.SetTextEx(tip.name);
        descLabel.SetTextEx(tip.desc);
    }
    private void SetBuffIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 7);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon));
        nameLabel.SetTextEx(tip.name);
        descLabel.SetTextEx(tip.desc);
        extraDescLabel.SetTextEx(tip.extraDesc);
        // Buff tips carry no count, so the label is cleared and its holder hidden; the card, item,
        // award and maze fillers turn numGo back on.
        numLabel.SetTextEx(string.Empty);
        numGo.SetActiveEx(false);
    }
    private void SetLotteryWeightTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 5);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon));
        descLabel.SetTextEx(tip.desc);
    }

    private void SetFightCardIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 3);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        numGo.SetActiveEx(true);
        numLabel.SetTextEx("Lv." + tip.cardLv);
        nameLabel.SetTextEx(tip.name);
        starsMax.SetSliderValueEx(tip.starMax / 10f);
        stars.SetSliderValueEx(tip.starNow / 10f);

        string left = Dravonix.Locale.L("fight.atk");
        string right = tip.fightcard_atk.ToString();
        // The left and right texts build matching rows: attack first, then skill name with count
        // beside the skill state, then the description on the left only.
        if (tip.fightcard_skillName != string.Empty)
        {
            left += "\n";
            right += "\n";
            left += tip.fightcard_skillName + "  ";
            // A max of -1 or less skips the count; with 2 left of 5 the normal key gets (2, 5),
            // and with 0 left the empty key is used.
            if(tip.fightcard_count_max > -1)
            {
                if(tip.fightcard_count_left > 0)
                {
                    left += Dravonix.Locale.L("fight.skill.count.normal", tip.fightcard_count_left, tip.fightcard_count_max);
                }
                else
                {
                    left += Dravonix.Locale.L("fight.skill.count.empty", tip.fightcard_count_left, tip.fightcard_count_max);
                }
            }
            // A Result not listed here adds nothing after the right-hand newline.
            switch(tip.can_cast_skill)
            {
                case Result.CastFail_WaitCd:
                    right += Dravonix.Locale.L("fight.cooldown.x.rounds", tip.fightcard_coolRound);
                    break;
                case Result.CastFail_Ready_NoEffect:
                case Result.Success:
                    right += Dravonix.Locale.L("fight.skill.ready");
                    break;
                case Result.CastFail_SkillDiabled:
                case Result.CastFail_CdStopped:
                    right += Dravonix.Locale.L("fight.skill.disable");
                    break;
                case Result.CastFail_CountEmpty:
                    right += Dravonix.Locale.L("fight.skill.empty");
                    break;
            }
            left += string.Format("\n{0}", tip.fightcard_skillDesc);
        }

        leftInfoLabel.SetTextEx(left);
        rightInfoLabel.SetTextEx(right);
    }

    private void SetMonsterIconTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 4);
        mainIcon.SetIcon(IconUtils.ToDisplayIconEx(tip.icon, cardStar: tip.starNow, cardColor: tip.color));
        nameLabel.SetTextEx(tip.name);
        //hp - atk
        string left = Dravonix.Locale.L("fight.hp") + "\n" + Dravonix.Locale.L("fight.atk");
        string right = string.Format("{0}/{1}", tip.monster_life_now, tip.monster_life_max) + "\n" + tip.monster_atk;
        // The attack delta is written on the attack line itself, so it needs no new row.
        if (tip.monster_atk_delta != 0)
            right += FormatPropertyDelta(tip.monster_atk_delta);
        // The defence row appears when defence is above zero or has a delta, so a defence of 0
        // with a -2 delta still shows as "0 ([ff0000]-2[-])".
        if (tip.monster_defend > 0 || tip.monster_defend_delta != 0)
        {
            left += "\n" + Dravonix.Locale.L("fight.def");
            right += "\n" + tip.monster_defend + FormatPropertyDelta(tip.monster_defend_delta);
        }
            
        leftInfoLabel.SetTextEx(left);
        rightInfoLabel.SetTextEx(right);
    }

    private string FormatPropertyDelta(long delta)
    {
        // Gains read like " (+5)"; losses are wrapped in NGUI red colour tags, so -3 gives "
        // ([ff0000]-3[-])".
        if (delta == 0) return string.Empty;
        if (delta > 0) return string.Format(" (+{0})", delta);
        return string.Format(" ([ff0000]{0}[-])", delta);
    }

    private void SetWordTip(UIIconTip tip)
    {
        UIStatus.SetStatus(tip_panel, 6);
        // Only the description is set; the icon and other labels keep whatever the last tip wrote.
        descLabel.SetTextEx(tip.desc);
    }
}
