/*
 * Fills a card detail panel from a DataCard. Captions come from Locale keys in Start, and SetCard
 * writes the values and decides which rows are visible. A null card hides every row and icon
 * through HideAll. For a card, the name, level and stat rows are always shown. The skill and
 * leader skill rows show real data when present; otherwise the autoHide flags decide whether they
 * are hidden or filled with an empty placeholder.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUICardStatus : MonoBehaviour 
{
    public UISprite iconAtk;
    public UISprite iconCardSkill;
    public UILabel labelLv;
    public UILabel labelName;
    public UILabel labelSkill;
    public UILabel labelSkillCd;
    public UILabel labelSkillCount;
    public UILabel labelLeaderSkill;
    public UILabel labelHp;
    public UILabel labelAtk;
    public UILabel labelRcv;
    public UILabel labelCost;
	public UILabel labelFightPower;

    public UILabel valueLv;
    public UILabel valueName;
    public UILabel valueSkill;
    public UILabel valueSkillCd;
    public UILabel valueSkillCount;
    public UILabel valueSkillDescr;
    public UILabel valueLeaderSkill;
    public UILabel valueLeaderSkillDescr;
    public UILabel valueHp;
    public UILabel valueAtk;
    public UILabel valueRcv;
    public UILabel valueCost;
	public UILabel valueFightPower;

	/// <summary>
	/// These flags act only when data is missing: no card skill or no leader skill.
	/// autoHideSkillCount also acts for a skill with an unlimited use count.
	/// </summary>
	public bool autoHideSkill, autoHideSkillCd, autoHideSkillCount, autoHideSkillDescr,
		autoHideLeaderSkill, autoHideLeaderSkillDescr;
	public bool showMaxLevel;

	/// <summary>
	/// Captions carrying a GUILocaleLabel are left as they are, and null label fields are skipped,
	/// so a panel may omit any caption.
	/// </summary>
	void SetTextNonOverride(UILabel label, string text)
    {
		if(label == null) return;
		if(label.GetComponent<GUILocaleLabel>() == null)
        {
			label.SetTextEx(text);
        }
    }

	/// <summary>
	/// This can also be called outside Start. Every caption goes through SetTextNonOverride, so
	/// missing or self-localized labels are untouched.
	/// </summary>
	public void SetStaticText()
	{
	    SetTextNonOverride(this.labelAtk, Locale.L("mainmenu.cardview.atk"));
	    SetTextNonOverride(this.labelHp, Locale.L("mainmenu.cardview.hp"));
	    SetTextNonOverride(this.labelLeaderSkill, Locale.L("mainmenu.cardview.lskill"));
	    SetTextNonOverride(this.labelLv, Locale.L("mainmenu.cardview.lv"));
	    SetTextNonOverride(this.labelName, Locale.L("mainmenu.cardview.name"));
	    SetTextNonOverride(this.labelRcv, Locale.L("mainmenu.cardview.rcv"));
	    SetTextNonOverride(this.labelSkill, Locale.L("mainmenu.cardview.skill"));
        SetTextNonOverride(this.labelCost, Locale.L("mainmenu.cardlist.order.cost"));
        SetTextNonOverride(this.labelSkillCd, Locale.L("mainmenu.cardstatus.skillcd"));
        SetTextNonOverride(this.labelSkillCount, Locale.L("mainmenu.cardstatus.skillcount"));
		SetTextNonOverride(this.labelFightPower, Locale.L("mainmenu.cardview.fightpower"));
	}

	void Start()
	{
		SetStaticText();
	}

    public  void SetCard(DataCard card)
    {
        if(card == null)
        {
            this.HideAll();
        }
        else
        {
            // Rows hidden by an earlier HideAll are switched back on here, whatever the autoHide
            // flags say.
            labelName.SetActiveEx(true);
            valueName.SetActiveEx(true);
            labelLv.SetActiveEx(true);
            valueLv.SetActiveEx(true);
            labelHp.SetActiveEx(true);
            valueHp.SetActiveEx(true);
            labelAtk.SetActiveEx(true);
            valueAtk.SetActiveEx(true);
            labelRcv.SetActiveEx(true);
            valueRcv.SetActiveEx(true);
            labelCost.SetActiveEx(true);
            valueCost.SetActiveEx(true);
            labelFightPower.SetActiveEx(true);
            valueFightPower.SetActiveEx(true);

            valueName.SetTextEx(card.Name);
            valueRcv.SetTextEx(card.Heal);
            valueAtk.SetTextEx(card.Atk);
            valueHp.SetTextEx(card.Hp);
            valueCost.SetTextEx(card.Cost);
			valueFightPower.SetTextEx(card.FightPower);

            iconAtk.SetActiveEx(true);
            iconCardSkill.SetActiveEx(true);
            // The skill icon sprite comes from the card even when it has no card skill.
            iconCardSkill.SetSpriteNameEx(card.CardSkillIcon);

            // leader skill name
            this.valueLeaderSkill.SetTextEx(card.LeaderSkill == null ? Locale.L("mainmenu.cardview.empty"): card.LeaderSkill.Name);
            
            // Level text is formatted through a locale key with card.lv as its argument.
            this.valueLv.SetTextEx(Locale.L("mainmenu.cardview.lv.value", card.lv));
                
            // The attack icon sprite depends on the card's type.
            this.iconAtk.SetSpriteNameEx(AtlasPath.GetAtkSprite(card.Type));

            // skill descr
            if(card.CardSkill != null)
            {
                // A present skill shows its name, description and normal cooldown, whatever the
                // autoHide flags say.
                this.labelSkill.SetActiveEx(true);
                this.labelSkillCd.SetActiveEx(true);

                this.valueSkillCd.SetActiveEx(true);
                this.valueSkill.SetActiveEx(true);
                this.valueSkillDescr.SetActiveEx(true);

                ConfCardSkill skill = card.CardSkill;
                this.valueSkill.SetTextEx(skill.Name);
                this.valueSkillDescr.SetTextEx(skill.Desc);

                this.valueSkillCd.SetTextEx(card.SkillNormalCd);
                // An unlimited skill shows the no-limit text and hides its count rows only when
                // autoHideSkillCount is set. A limited skill always shows card.SkillCount.
                if(skill.IsInfiniteUseCount)
                {
                    this.labelSkillCount.SetActiveEx(!this.autoHideSkillCount);
                    this.valueSkillCount.SetActiveEx(!this.autoHideSkillCount);

                    this.valueSkillCount.SetTextEx(Locale.L("mainmenu.cardstatus.skillcount.nolimit"));
                }
                else
                {
                    this.labelSkillCount.SetActiveEx(true);
                    this.valueSkillCount.SetActiveEx(true);
                    this.valueSkillCount.SetTextEx(card.SkillCount);
                }
                
            }
            else
            {
                // With no card skill, each row pair is hidden by its own flag; for example,
                // autoHideSkillCd alone hides only the cooldown pair.
                this.labelSkill.SetActiveEx(!this.autoHideSkill);
                this.valueSkill.SetActiveEx(!this.autoHideSkill);

                this.labelSkillCd.SetActiveEx(!this.autoHideSkillCd);
                this.valueSkillCd.SetActiveEx(!this.autoHideSkillCd);

                this.labelSkillCount.SetActiveEx(!this.autoHideSkillCount);
                this.valueSkillCount.SetActiveEx(!this.autoHideSkillCount);

                // valueSkillDescr is hidden here with autoHideSkillDescr and shown again in the
                // skill branch.
                this.valueSkillDescr.SetActiveEx(!this.autoHideSkillDescr);

                // Placeholders are written even into hidden rows, so no text from a previous card
                // remains if the rows are shown again.
                this.valueSkill.SetTextEx(Locale.L("mainmenu.cardview.emptyskill"));
                this.valueSkillCd.SetTextEx(Locale.L("mainmenu.cardview.empty"));
                this.valueSkillCount.SetTextEx(Locale.L("mainmenu.cardview.empty"));
                this.valueSkillDescr.SetTextEx(Locale.L("mainmenu.cardview.empty"));
            }


            // leader skill
            if(card.LeaderSkill != null)
            {
                // A leader skill replaces the placeholder name set earlier and fills in its
                // description.
                ConfLeaderSkill skill = card.LeaderSkill;
                this.labelLeaderSkill.SetActiveEx(true);
                this.valueLeaderSkill.SetActiveEx(true);
                this.valueLeaderSkillDescr.SetActiveEx(true);
                
                this.valueLeaderSkill.SetTextEx(skill.Name);
                this.valueLeaderSkillDescr.SetTextEx(skill.Desc);
            }
            else
            {
                // With no leader skill the name keeps the empty placeholder set above, and the
                // description gets the same placeholder unless hidden.
                this.labelLeaderSkill.SetActiveEx(!this.autoHideLeaderSkill);
                this.valueLeaderSkill.SetActiveEx(!this.autoHideLeaderSkill);
                this.valueLeaderSkillDescr.SetActiveEx(!this.autoHideLeaderSkillDescr);
                this.valueLeaderSkillDescr.SetTextEx(Locale.L("mainmenu.cardview.empty"));
            }
        }
    }

    /// <summary>
    /// Hides every caption, value and both icons. A later SetCard with a card turns the needed ones
    /// back on.
    /// </summary>
    private void HideAll()
    {
        this.labelLv.SetActiveEx(false);
        this.labelName.SetActiveEx(false);
        this.labelSkill.SetActiveEx(false);
        this.labelSkillCd.SetActiveEx(false);
        this.labelSkillCount.SetActiveEx(false);
        this.labelLeaderSkill.SetActiveEx(false);
        this.labelHp.SetActiveEx(false);
        this.labelAtk.SetActiveEx(false);
        this.labelRcv.SetActiveEx(false);
        this.labelCost.SetActiveEx(false);
        this.labelFightPower.SetActiveEx(false);

        this.valueLv.SetActiveEx(false);
        this.valueName.SetActiveEx(false);
        this.valueSkill.SetActiveEx(false);
        this.valueSkillCd.SetActiveEx(false);
        this.valueSkillCount.SetActiveEx(false);
        this.valueSkillDescr.SetActiveEx(false);
        this.valueLeaderSkill.SetActiveEx(false);
        this.valueLeaderSkillDescr.SetActiveEx(false);
        this.valueHp.SetActiveEx(false);
        this.valueAtk.SetActiveEx(false);
        this.valueRcv.SetActiveEx(false);
        this.valueCost.SetActiveEx(false);
        this.valueFightPower.SetActiveEx(false);

        this.iconAtk.SetActiveEx(false);
        this.iconCardSkill.SetActiveEx(false);
    }
}
