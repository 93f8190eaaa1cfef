/*
 * Panel that shows a card's stats after an upgrade, with the gains beside them. SetCardInfo stores
 * the before and after cards and computes the differences. GoToEndState writes titles, names,
 * values and gains into label arrays indexed by the DATA_ constants. OnEnable calls GoToEndState,
 * so SetCardInfo must run before the panel is enabled; with no after card nothing is written.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIUpgradeProperty : MonoBehaviour
{
    /// <summary>
    /// Array slots: values needs at least seven labels, titles and addValues six, and names two.
    /// </summary>
    private const int DATA_SKILL1 = 0;
    private const int DATA_SKILL2 = 1;
    private const int DATA_FIGHT_POWER = 2;
    private const int DATA_ATK = 3;
    private const int DATA_HP = 4;
    private const int DATA_HEAL = 5;
    private const int DATA_LV = 6;
    public UILabel[] titles;
    public UILabel[] names;
    public UILabel[] values;
    public UILabel[] addValues;
    public UISprite iconAtk;
    public UISlider expProgressBar;
    public UILabel expProgressLabel;
    public GameObject clickOut;
    public UILabel clickOutTip;

    private DataCard beforeCard;
    private DataCard afterCard;
    private int powerChange;
    private long atkChange;
    private long hpChange;
    private long healChange;
    private bool hasSameSkill1 = false;
    int lvSkill1Change = 0;

    void OnEnable()
    {
        GoToEndState();
    }

    void OnDisable()
    {
    }

    public void SetCardInfo(DataCard before, DataCard after)
    {
        // Hidden until GoToEndState shows it with the after card's skill icon.
        iconAtk.SetActiveEx(false);

        beforeCard = before;
        afterCard = after;
        // Example: fight power 1200 before and 1350 after stores 150, shown as "+150"; a drop or
        // no change shows nothing.
        powerChange = afterCard.FightPower - beforeCard.FightPower;
        atkChange = afterCard.Atk - beforeCard.Atk;
        hpChange = afterCard.Hp - beforeCard.Hp;
        healChange = afterCard.Heal - beforeCard.Heal;
        // Both are reset here, and the skill-1 gain appears only when hasSameSkill1 is true and
        // lvSkill1Change is positive.
        hasSameSkill1 = false;
        lvSkill1Change = 0;   
    }

    public void GoToEndState()
    {
        if(afterCard != null)
        {
            iconAtk.SetActiveEx(true);
            titles[DATA_SKILL1].SetTextEx(Locale.L("mainmenu.card.skill.1"));
            titles[DATA_SKILL2].SetTextEx(Locale.L("mainmenu.card.skill.2"));
            titles[DATA_FIGHT_POWER].SetTextEx(Locale.L("mainmenu.card.fightpower"));
            titles[DATA_ATK].SetTextEx(Locale.L("mainmenu.cardview.atk"));
            titles[DATA_HP].SetTextEx(Locale.L("mainmenu.cardview.hp"));
            titles[DATA_HEAL].SetTextEx(Locale.L("mainmenu.cardview.rcv"));

            names[DATA_SKILL1].SetTextEx(afterCard.CardSkill != null ? afterCard.CardSkill.Name : Locale.L("mainmenu.cardview.emptyskill"));
            names[DATA_SKILL2].SetTextEx(afterCard.LeaderSkill != null ? afterCard.LeaderSkill.Name : Locale.L("mainmenu.cardview.emptyskill"));

            iconAtk.SetSpriteNameEx(afterCard.CardSkillIcon);

            // Skill 1 reads "Lv.MAX" whenever the card has a card skill; skill 2 never shows a
            // value or a gain.
            values[DATA_SKILL1].SetTextEx(afterCard.CardSkill != null ? "Lv.MAX" : string.Empty);
            values[DATA_SKILL2].SetTextEx(string.Empty);
            values[DATA_FIGHT_POWER].SetTextEx(afterCard.FightPower.ToString());
            values[DATA_ATK].SetTextEx(afterCard.Atk.ToString());
            values[DATA_HP].SetTextEx(afterCard.Hp.ToString());
            values[DATA_HEAL].SetTextEx(afterCard.Heal.ToString());
            values[DATA_LV].SetTextEx("Lv." + afterCard.lv.ToString());

            addValues[DATA_SKILL1].SetTextEx((hasSameSkill1 && lvSkill1Change > 0) ? "+" + lvSkill1Change.ToString() : string.Empty);
            addValues[DATA_SKILL2].SetTextEx(string.Empty);
            addValues[DATA_FIGHT_POWER].SetTextEx(powerChange > 0 ? "+" + powerChange.ToString() : string.Empty);
            addValues[DATA_ATK].SetTextEx(atkChange > 0 ? "+" + atkChange.ToString() : string.Empty);
            addValues[DATA_HP].SetTextEx(hpChange > 0 ? "+" + hpChange.ToString() : string.Empty);
            addValues[DATA_HEAL].SetTextEx(healChange > 0 ? "+" + healChange.ToString() : string.Empty);
        }
    }
}
