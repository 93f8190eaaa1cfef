/*
 * Fills one card's status widgets: skill cooldown label and timer, use count, and the icons for a
 * disabled skill and a disabled leader skill. A null card is treated as having no skills, with a
 * Failed cast result. A disabled skill hides the cooldown widgets; otherwise they show either
 * ready text or the remaining cooldown. The count shows a disabled notice, empty text, nothing for
 * unlimited skills, or "x" plus the uses left.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

/// <summary>
/// Gui fight card status.
/// </summary>
public class GUIFightCardStatus : MonoBehaviour
{
	/// CardSkill cooldown label.
	public UILabel labelSkillCd;
	/// CardSkill cooldown timer.
	public UILabel valueSkillCd;
	/// CardSkill use count.
	public UILabel valueSkillCount;
	/// CardSkill disabled icon.
	public GameObject disableSkillIcon;
	/// LeaderSkill disabled icon.
	public GameObject disableLeaderSkillIcon;

	private bool started;
	
    void Start()
	{
		// The flag only keeps Start from running twice; it sets no other state.
		if (started) 
		{
			return;
		}
		started = true;
	}

	/// Load data to card status panel for specific fighting card.
	public void SetCard(DataFightCard card, bool disableLeaderSkill)
	{
		ConfCardSkill skill = card == null ? null : card.Conf.CardSkill;
		ConfLeaderSkill leader = card == null ? null : card.Conf.LeaderSkill;
		var canCast = card == null ? Result.Failed :
			Bean<FightServer>.Instance.CanCastSkill(card.index);
		// Other failures, such as waiting on cooldown or an empty count, are not treated as
		// disabled, so the cooldown and count branches below still show them.
		bool disableSkill = canCast == Result.CastFail_SkillDiabled ||
			canCast == Result.CastFail_CdStopped || 
			canCast == Result.Failed;
		// Without a card skill every skill widget is hidden, and the cooldown and count texts are
		// reset to the empty placeholder.
		if (skill == null)
		{
			if (disableSkillIcon != null)
			{
				disableSkillIcon.SetActive(false);
			}
			labelSkillCd.SetActiveEx(false);
			valueSkillCd.SetActiveEx(false);
			valueSkillCount.SetActiveEx(false);
			valueSkillCd.SetTextEx("fight.info.empty".L());
			valueSkillCount.SetTextEx("fight.info.empty".L());
		}
		else
		{
			if (disableSkillIcon != null)
			{
				disableSkillIcon.SetActive(disableSkill);
			}
			if (disableSkill)
			{
				labelSkillCd.SetActiveEx(false);
				valueSkillCd.SetActiveEx(false);
			}
			else if (card.IsCardSkillReady())
			{
				labelSkillCd.SetActiveEx(true);
				valueSkillCd.SetActiveEx(false);
				labelSkillCd.SetTextEx("fight.skill.ready".L());
			}
			else
			{
				labelSkillCd.SetActiveEx(true);
				valueSkillCd.SetActiveEx(true);
				labelSkillCd.SetTextEx("fight.info.skillcd".L());
				valueSkillCd.SetTextEx(card.CardSkillCdRemain());
			}

			if (disableSkill)
			{
				valueSkillCount.SetActiveEx(true);
				valueSkillCount.SetTextEx("fight.skill.disable".L());
				
			}
			else if (skill.IsInfiniteUseCount)
			{
				valueSkillCount.SetActiveEx(false);
			}
			else if (card.SkillCountLeft() == 0)
			{
				valueSkillCount.SetActiveEx(true);
				valueSkillCount.SetTextEx("fight.skill.empty".L());
			}
			else
			{
				valueSkillCount.SetActiveEx(true);
				valueSkillCount.SetTextEx("x" + card.SkillCountLeft());
			}
		}
		
		// The leader icon follows the caller's flag only when the card has a leader skill;
		// otherwise it is hidden.
		if (leader != null)
		{
			if (disableLeaderSkillIcon != null)
			{
				disableLeaderSkillIcon.SetActive(disableLeaderSkill);
			}
		}
		else
		{
			if (disableLeaderSkillIcon != null)
			{
				disableLeaderSkillIcon.SetActive(false);
			}
		}
	}
}
