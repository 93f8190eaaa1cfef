/*
 * Shows a popup for a newly obtained card, item or currency. The popup waits for a background
 * click or a 2s timeout, whichever comes first. For cards it then plays the card-acquire scene
 * animation, and for items it starts an icon flying toward the bag. Flying icons use a fixed pool
 * of slots, and each running flight is tracked by a breaker. When every slot is busy, a new flight
 * replaces the slot after the one chosen last.
 */
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

/// <summary>
/// Holds a plain array of objects with no behaviour of its own.
/// </summary>
public class GUIAnyThing : MonoBehaviour
{
    public GameObject[] any;
}

/// <summary>
/// The three ShowItemGot overloads share the same popup and wait logic; only their content and the
/// step after the wait differ.
/// </summary>
public class GUIItemShowFly : MonoBehaviour
{
    public enum FlyTargetType
    {
        FLY_TARGET_NULL = 0,
        FLY_TARGET_CARD_BAG = 1,
        FLY_TARGET_ITEM_BAG = 2,
        FLY_TARGET_CASH_NORMAL = 3,
        FLY_TARGET_CASH_LOTTERY = 4,
        FLY_TARGET_MONEY_NORMAL = 5,
        FLY_TARGET_MONEY_LOTTERY = 6
    }

    public GameObject goItemShow;
    public GameObject goItemFly;

    public Collider bg;
    public GUICardItemNormal showCard;

    public UILabel itemNumLabel;
    public UILabel itemNameLabel;
    public UILabel itemInfoLabel;

    /// <summary>
    /// Parallel arrays, indexed by fly slot, with at least maxParallelFlyNum entries.
    /// </summary>
    public GameObject[] flyCardsObjects = null;
    public GUICardItemNormal[] flyCards = null;
    public Transform flyCenter;
    public Transform flyTargetBagParent;
    public Transform flyTargetCardBag;
    public Transform flyTargetItemBag;
    public Transform flyTargetCashParent;
    public Transform flyTargetCashNormal;
    public Transform flyTargetMoneyNormal;
    public Transform flyTargetCashLottery;
    public Transform flyTargetMoneyLottery;

    // 动画并行播放序列的最大长度。更长的序列就会覆盖之前最久远的动画。
    private int maxParallelFlyNum = 5;
    /// <summary>
    /// Slot chosen by the last call to GetFreeIconIndex; -1 before any flight.
    /// </summary>
    private int fullTail = -1;
    /// <summary>
    /// Breaker per fly slot. Entries are never removed; a broken breaker marks its slot as free.
    /// </summary>
    private Dictionary<int, Co.Breaker> flyIconBreakers = new Dictionary<int, Co.Breaker>();

    /// <summary>
    /// Breaks every tracked flight and hides both popup roots.
    /// </summary>
    public void InitHide()
    {
        foreach (var kvp in flyIconBreakers)
        {
            kvp.Value.Break();
        }
        goItemShow.SetActiveEx(false);
        goItemFly.SetActiveEx(false);
    }

    /// <summary>
    /// Shows the card's level and a name string built with count 1. After the wait it hands the
    /// card to the card-acquire scene animation.
    /// </summary>
    public IEnumerator ShowItemGot(DataCard card, string info, bool autoHide = false)
    {
        this.SetActiveEx(true);
        goItemShow.SetActiveEx(true);

        showCard.SetIcon(card.ToDisplayIconEx());
        itemNumLabel.SetTextEx("Lv." + card.lv.ToString());
        itemNameLabel.SetTextEx(string.Format(
                        Locale.L("mainmenu.itemshowfly.name"), card.Name, 1));
        itemInfoLabel.SetTextEx(info);

        WaitResult wait = new WaitResult();

        Co.Breaker b;
        // The 2s timer finishes the wait by itself if the user does not click.
        Co.Start(WaitAnimAutoFinishRoutine(wait), out b);

        // Clears the handler from earlier popups before adding this one, so the same background
        // collider never holds more than one handler.
        bg.ResetOnClick();
        bg.OnClick(() =>
        {
            wait.SetFinish();
        });

        yield return wait.Wait();
        // Stops the timer if the click came first; its finally block then calls SetFinish on a
        // wait that is already done.
        b.Break();

        yield return Bean<SceneCardAcquire>.Instance.CardAcquiredAnim(card);

        goItemShow.SetActiveEx(false);
    }

    public IEnumerator ShowItemGot(DataItem item, string info, bool autoHide = false)
    {
        this.SetActiveEx(true);
        goItemShow.SetActiveEx(true);

        showCard.SetIcon(item.ToDisplayIconEx());
        itemNumLabel.SetTextEx("X" + item.count.ToString());
        itemNameLabel.SetTextEx(string.Format(
                        Locale.L("mainmenu.itemshowfly.name"), item.Name, item.count));
        itemInfoLabel.SetTextEx(info);

        WaitResult wait = new WaitResult();

        Co.Breaker b;
        Co.Start(WaitAnimAutoFinishRoutine(wait), out b);

        bg.ResetOnClick();
        bg.OnClick(() =>
        {
            wait.SetFinish();
        });

        yield return wait.Wait();
        b.Break();

        // Only starts the flight and returns after one frame, so the popup is hidden while the
        // icon is still flying.
        yield return ShowIconFly(item.Conf.icon, FlyTargetType.FLY_TARGET_ITEM_BAG);

        goItemShow.SetActiveEx(false);
    }

    public IEnumerator ShowItemGot(SystemIconType iconType, AwardTracker.AwardTargetType targetType, string name, string info, int num, bool autoHide = false)
    {
        this.SetActiveEx(true);
        goItemShow.SetActiveEx(true);

        showCard.SetIcon(Config.systemicons[iconType].ToDisplayIconEx());
        itemNumLabel.SetTextEx("X" + num.ToString());
        itemNameLabel.SetTextEx(string.Format(
                        Locale.L("mainmenu.itemshowfly.name"), name, num));
        itemInfoLabel.SetTextEx(info);

        WaitResult wait = new WaitResult();

        Co.Breaker b;
        Co.Start(WaitAnimAutoFinishRoutine(wait), out b);

        bg.ResetOnClick();
        bg.OnClick(() =>
        {
            wait.SetFinish();
        });

        yield return wait.Wait();
        b.Break();

        // Money and cash are sent to the "normal" target for TARGET_TYPE_TOP awards and to the
        // lottery target for any other award type; other icon types keep FLY_TARGET_NULL.
        FlyTargetType tType = FlyTargetType.FLY_TARGET_NULL;
        if (iconType == SystemIconType.ICON_MONEY)
        {
            tType = (targetType == AwardTracker.AwardTargetType.TARGET_TYPE_TOP) ?
                            FlyTargetType.FLY_TARGET_MONEY_NORMAL :
                            FlyTargetType.FLY_TARGET_MONEY_LOTTERY;
        }
        else if (iconType == SystemIconType.ICON_CASH)
        {
            tType = (targetType == AwardTracker.AwardTargetType.TARGET_TYPE_TOP) ?
                            FlyTargetType.FLY_TARGET_CASH_NORMAL :
                            FlyTargetType.FLY_TARGET_CASH_LOTTERY;
        }

        goItemShow.SetActiveEx(false);
    }

    IEnumerator ShowIconFly(string icon, FlyTargetType targetType)
    {
        // 查找当前应该播放的动画的编号
        int index = GetFreeIconIndex();
        // 中断尚未播放完成的动画
        if (flyIconBreakers.ContainsKey(index))
        {
            // Reusing a busy slot cuts off its running flight before the new icon takes over the
            // same object.
            flyIconBreakers[index].Break();
        }
        // 并行播放新的动画
        Co.Breaker br;
        Co.Start(ShowOneIconFlyAnimation(index, icon, targetType), out br);
        flyIconBreakers[index] = br;

        // Returns after one frame and does not wait for the flight to finish.
        yield return null;
    }

    /// <summary>
    /// Quits without showing anything if the slot objects or the needed target transforms are
    /// missing. Bag, money-normal and cash-normal targets add the parent's local position to the
    /// child's; lottery targets use their own local position. FLY_TARGET_NULL leaves the target at
    /// the origin.
    /// </summary>
    IEnumerator ShowOneIconFlyAnimation(int index, string icon, FlyTargetType targetType)
    {
        if (flyCardsObjects[index] == null || flyCards[index] == null)
        {
            yield break;
        }
        Vector3 target = Vector3.zero;
        // 计算目的地坐标
        if (targetType == FlyTargetType.FLY_TARGET_ITEM_BAG)
        {
            if (flyTargetBagParent == null || flyTargetItemBag == null)
            {
                yield break;
            }
            target = flyTargetBagParent.localPosition + flyTargetItemBag.localPosition;
        }
        else if (targetType == FlyTargetType.FLY_TARGET_CARD_BAG)
        {
            if (flyTargetBagParent == null || flyTargetCardBag == null)
            {
                yield break;
            }
            target = flyTargetBagParent.localPosition + flyTargetCardBag.localPosition;
        }
        else if (targetType == FlyTargetType.FLY_TARGET_MONEY_NORMAL)
        {
            if (flyTargetCashParent == null || flyTargetMoneyNormal == null)
            {
                yield break;
            }
            target = flyTargetCashParent.localPosition + flyTargetMoneyNormal.localPosition;
        }
        else if (targetType == FlyTargetType.FLY_TARGET_CASH_NORMAL)
        {
            if (flyTargetCashParent == null || flyTargetCashNormal == null)
            {
                yield break;
            }
            target = flyTargetCashParent.localPosition + flyTargetCashNormal.localPosition;
        }
        else if (targetType == FlyTargetType.FLY_TARGET_MONEY_LOTTERY)
        {
            if (flyTargetMoneyLottery == null)
            {
                yield break;
            }
            target = flyTargetMoneyLottery.localPosition;
        }
        else if (targetType == FlyTargetType.FLY_TARGET_CASH_LOTTERY)
        {
            if (flyTargetCashLottery == null)
            {
                yield break;
            }
            target = flyTargetCashLottery.localPosition;
        }

        // 设置显示
        flyCardsObjects[index].SetActiveEx(true);
        flyCards[index].SetIcon(icon.ToDisplayIconEx());
        flyCardsObjects[index].transform.localPosition = Vector3.zero;

        // 飞行动画
        Vector3 center = flyCenter.localPosition;
        // Keeps the flight in the flyCenter's depth plane.
        target.z = center.z;
        // Throws from the centre to the target over 0.4s with the midpoint as the curve's middle
        // point. For example, centre (0,0) and target (200,-100) give a midpoint of (100,-50).
        yield return AnimationController.Transform.ThrowCurve(flyCardsObjects[index],
                                center, 1.0f,
                                new Vector3((center.x + target.x) / 2, (center.y + target.y) / 2, target.z),
                                target, 0.0f, 0.4f);

        // 隐藏 Icon
        flyCardsObjects[index].SetActiveEx(false);
    }

    /// <summary>
    /// Returns the lowest slot with no breaker or a broken one.
    /// </summary>
    int GetFreeIconIndex()
    {
        int index = -1;
        for (int i = 0; i < maxParallelFlyNum; i++)
        {
            // 没有动画在播放
            if (!flyIconBreakers.ContainsKey(i) || flyIconBreakers[i].isBroken)
            {
                index = i;
                break;
            }
        }

        // 所有动画都在播放，就覆盖最久远的动画
        if (index == -1)
        {
            // When all five slots are busy, the slot after fullTail is chosen, wrapping from 4 to
            // 0. For example, fullTail 2 gives 3.
            if (fullTail >= (maxParallelFlyNum - 1))
            {
                index = 0;
            }
            else
            {
                index = fullTail + 1;
            }
        }

        // Also updated when a free slot is found, so the wrap-around starts from the last slot
        // actually used.
        fullTail = index;
        return index;
    }

    /// <summary>
    /// Finishes the popup wait after 2s. Because SetFinish sits in finally, it also runs when the
    /// routine is broken early.
    /// </summary>
    IEnumerator WaitAnimAutoFinishRoutine(WaitResult complete)
    {
        try
        {
            yield return new WaitForSeconds(2.0f);
        }
        finally
        {
            // 主动关闭协程之后，不会执行 yield return complete.SetFinish();
            // 所以需要主动退出
            // 在 break 时主动调用 SetFinish(); 无效。如果主动运行 SetFinish 那么会导致
            // wait.Wait() 会等待两次调用结果。
            complete.SetFinish();
        }
    }
}
