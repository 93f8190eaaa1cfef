/*
 * Animates the endless-dungeon score panel. It picks the score from the fight result and an icon
 * by the dungeon's score target, then reveals the info line, score, arrow and coin in sequence,
 * counting the score and the extra money up from zero over one second each. For any score target
 * other than cook removal or total damage, it returns at once without activating the panel.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;
using static Dravonix.Unity.AnimationController;

public class GUIFightResultEndless : MonoBehaviour
{

    public GameObject endlessInfo;
    public GameObject coin;
    public GameObject arrow;
    public UILabel labelEndless;
    public UILabel labelCoins;
    public UISprite infoIcon;
    public string damageInfoIcon;
    public string cookInfoIcon;

    public IEnumerator Show(ConfDungeon dungeon, DataFightResult result, int extraMoney)
    {
        long valfrom;
        if (dungeon.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK)
        {
            valfrom = result.cookRemoved;
            infoIcon.SetSpriteNameEx(cookInfoIcon);
        }
        else if(dungeon.score_target == ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_TOTAL_DAMAGE)
        {
            valfrom = result.totalDamage;
            infoIcon.SetSpriteNameEx(damageInfoIcon);
        }
        else
        {
            yield break;
        }
        this.SetActiveEx(true);
        GameObject[] objs = new[] { endlessInfo, arrow, coin };
        labelEndless.SetTextEx(0);
        labelCoins.SetTextEx(0);
        // Each piece starts hidden and both labels start at 0, so showing the panel again replays
        // the reveal from the start.
        foreach (var go in objs)
        {
            go.Reset(false);
            go.SetActiveEx(false);
        }
        yield return endlessInfo.FadeIn(0.3f, true, 1f);
        yield return labelEndless.NumberGrow(0, valfrom, "{0}", 1f);
        yield return arrow.FadeIn(0.1f, true, 1f);
        yield return coin.FadeIn(0.3f, true, 1f);
        yield return labelCoins.NumberGrow(0, extraMoney , "{0}", 1f);
    }
}
