/*
 * Shows one role card as lit or darkened in answer to broadcasts from GUISelectRoleCard, fading
 * between the two states and toggling its effect object.
 */
using System.Collections;
using System.Timers;

using UnityEngine;

using Dravonix;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

using S = System;

public class GUISelectRoleCardItem : MonoBehaviour
{
    public int myIndex;
    public GameObject effect;

    int backIndex;
    Co.Breaker breaker;
    UISprite card;

    void Start()
    {
        card = gameObject.GetComponentEx<UISprite>();
        backIndex = -1;
    }

    public void OnCardSelectChange(int index)
    {
        if (card != null)
        {
            // 选中和未选中的切换瞬间打断正在动画
            if (breaker != null && !breaker.isBroken) breaker.Break();

            // 一开始没有角色被选中， 所有角色都变暗
            if (backIndex == -1)
            {
                card.SetDarkenEx(myIndex != index);
            }
            // 当前的index变暗，index用新的亮
            else if (backIndex == myIndex && myIndex != index)
            {
                // Example: with old selection 1 and new selection 2, card 1 fades dark, card 2
                // fades lit and card 0 stays as it was.
                Co.Start(DarkenThisRoleCard(), out breaker);
            }
            // 当前的index亮，index用来变暗
            else if (myIndex == index)
            {
                Co.Start(UndarkenThisRoleCard(), out breaker);

            }
            // Remembered so the next change knows which card to fade out. The -1 set in Start
            // means no card was chosen yet and selects the instant branch.
            backIndex = index;
        }
    }

    public void OnStatusChangedOver(int index)
    {
        effect.SetActiveEx(myIndex == index);
    }

    IEnumerator DarkenThisRoleCard()
    {
        yield return card.ColorDarken(1, 0.3f, 0.3f);
        effect.SetActiveEx(false);
    }

    IEnumerator UndarkenThisRoleCard()
    {
        yield return card.ColorDarken(0.3f, 1, 0.3f);
        effect.SetActiveEx(true);
    }
}
