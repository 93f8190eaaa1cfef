/*
 * Lays out up to six fight cards in a horizontal row under this object and turns card clicks into
 * a skill-cast flow. Start clears the children and creates six empty slots, so it must run before
 * the other methods. InitWithCardList fills those slots with new card objects, and
 * ResetWithCardList only refreshes data in slots that are already filled. A click starts a
 * coroutine whose breaker is kept, so a new click cancels the one still running. That routine asks
 * the fight server whether the skill can be cast, shows a confirm dialog, waits for a board cell
 * if the skill needs one, and then queues the cast.
 */
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;

using System.Collections.Generic;


public class GUIFightCardList : MonoBehaviour
{
	public const float CARD_WIDTH = 106;
	public const float CARD_HEIGHT = 106;

	public GameObject prefabCard ;

	private Transform trans ;

	private List<GUIFightCard> cardList;
	private GUIFight guiFight;

	private Co.Breaker skillInputPosBreaker = null;
	private int selectedCardIndex = -1;
	public int SelectedCardIndex { get { return selectedCardIndex; } }

	public void ClearSelectedCard()
	{
		selectedCardIndex = -1;
	}

	public Vector3 CalcCardPos(int i)
	{
		// Slot centres are 106 apart, starting 320 left of the parent origin: slot 0 sits at x =
		// -267 and slot 5 at x = 263.
		return new Vector3(i * CARD_WIDTH + CARD_WIDTH / 2 - 320, 0, 0);
	}

	/// <summary>
	/// Returns the live position of an existing card, and the computed slot position for an empty
	/// slot or an index past the list; a negative index makes the list indexer throw.
	/// </summary>
	public Vector3 GetCardPos(int i)
	{
		GUIFightCard card = null;
		if (i < cardList.Count) {
			card = cardList [i];
		}
		if (card != null) {
			return card.trans.localPosition;
		} else {
			return CalcCardPos (i);
		}
	}

	public GUIFightCard GetCard(int i)
	{
		return i >= 0 && i < cardList.Count ? cardList [i] : null;
	}
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;

		gameObject.ClearAllChild();

		// Six fixed slots: InitWithCardList writes by data index, so it expects at most six
		// entries.
		cardList = new List<GUIFightCard>{ null, null, null, null, null, null };
	}

	/// <summary>
	/// Only unsubscribes the click handlers; the card objects and slot entries stay in place.
	/// </summary>
	public void Clear()
	{
		foreach (var card in cardList) {
			if (card != null) {
				card.CardClicked -= OnClickCard;
			}
		}
	}

	public void SetUIFight(GUIFight gui)
	{
		guiFight = gui;
	}

	public void InitWithCardList(List<DataFightCard> cardList)
	{
		// Null entries leave their slot empty, so the row can have gaps, and each card keeps its
		// slot number as its Index.
		for (int i = 0; i < cardList.Count; ++i)
		{
			DataFightCard card = cardList[i];
			if (card != null)
			{
				GameObject cardObject = (GameObject)Instantiate(prefabCard, Vector3.zero, Quaternion.identity) ;
				Vector3 pos = CalcCardPos(i) ;

				cardObject.transform.parent = trans;
				cardObject.transform.localPosition = pos;
				cardObject.transform.localScale = Vector3.one ;
				cardObject.transform.localRotation = Quaternion.identity;

				var uiCard = cardObject.GetComponentEx<GUIFightCard>();
				this.cardList[i] = uiCard;

				uiCard.Init(guiFight, i);
				uiCard.SetData(card);
				uiCard.CardClicked += OnClickCard;
			}
		}
	}

	/// <summary>
	/// Missing entries in cards count as null, so all six slots are checked; a slot filled on only
	/// one side logs an error and is left unchanged.
	/// </summary>
	public void ResetWithCardList(List<DataFightCard> cards)
	{
		for (int i = 0; i < cardList.Count; ++i)
		{
			DataFightCard card = i < cards.Count ? cards[i] : null;
			if (cardList[i] != null && card != null)
			{
				cardList[i].SetData(card);
			}
			else if (card != null || cardList[i] != null)
			{
				LogMan.Error("Cannot reset fight card list with different team");
			}
		}
	}

	public void ResetCardNumber()
	{
		foreach (var card in cardList)
		{
			if (card != null)
			{
				card.ClearNumber();
			}
		}
	}

	public void RestoreDungeonAnim()
	{
		foreach (var card in cardList)
		{
			if (card != null)
			{
				card.UpdateCardSkillCdIcon();
				card.RestoreDungeonAnim();
			}
		}
	}

	public void BeforeStartDungeonAnim()
	{
		foreach (var card in cardList) {
			if (card != null) {
				card.BeforeStartDungeonAnim ();
			}
		}
	}

	/// <summary>
	/// Cards start in slot order with 0.1 seconds after each, so six cards take 0.6 seconds; empty
	/// slots add no delay.
	/// </summary>
	public IEnumerator StartDungeonAnim()
	{
		foreach (var card in cardList)
		{
			if (card == null)
			{
				continue;
			}

			card.StartDungeonAnim();
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void SetCardListVisible(bool visible)
	{
		foreach (var card in cardList)
		{
			if (card == null)
			{
				continue;
			}

			card.SetActiveEx(visible);
		}
	}
	
	/// <summary>
	/// Any running click routine is broken first. Clicking the card whose board selection is in
	/// progress cancels it without starting a new one.
	/// </summary>
	public void OnClickCard(GUIFightCard card)
	{
		if (skillInputPosBreaker != null) {
			skillInputPosBreaker.Break();
			skillInputPosBreaker = null;
		}

		if (selectedCardIndex != card.Index) {
			Co.Start(OnClickCardRoutine (card), out skillInputPosBreaker);
		}
	}

    public IEnumerator OnClickCardRoutine(GUIFightCard card)
    {
        if (!Bean<FightServer>.Instance.IsInManualFight() || guiFight.IsOperationLockedOnDungeonWin())
		{
			yield break;
		}

		var skill = card.Data.CardSkill;
		var result = Bean<FightServer>.Instance.CanCastSkill(card.Index);
		// A server Success is turned into WaitCd while the skill is still cooling down, so the
		// cooldown message is shown instead of the prompt.
		if (result == Result.Success && !card.Data.IsCardSkillReady())
		{
			result = Result.CastFail_WaitCd;
		}

		if (result == Result.Success)
		{
			if (skill != null)
			{
				var prompt = ShowSkillCastPrompt(card.Data);
				yield return prompt.Wait();
				if (prompt.Result)
				{
					try
					{
						var conf = card.Data.SkillEffect;
						if (conf != null && conf.NeedSelectBoard)
						{
							// Marks this card as selected while the board waits for a target cell
							// within the skill's range and allowed positions.
							selectedCardIndex = card.Index;

							var wait = guiFight.uiBoardSelection.WaitForSelectPos(conf.SelectRange, 
								Bean<FightServer>.Instance.GetSkillPosSet(card.Index)) ;
							try
							{
								yield return wait.Wait();
								
								if (wait.Result.IsValid)
								{
									CastSkill(card, wait.Result);
								}
							}
							finally
							{
								guiFight.uiBoardSelection.Hide();
							}
						}
						else
						{
							CastSkill(card, DataCellPos.Invalid);
						}
					}
					finally
					{
						// Runs whenever the confirmed branch exits, clearing the breaker and the
						// selection so the next click starts fresh.
						skillInputPosBreaker = null;
						selectedCardIndex = -1 ;
					}
				}
			}
		}
		else
		{
			string reason = null ;
            bool showSkillDesc = true;
			// Disabled, empty-count and stopped-cooldown results show only their reason. Other
			// results show the skill name, use count, description and reason together; results
			// with no case leave the reason null.
			switch (result)
			{
				case Result.CastFail_SkillDiabled:
					reason = "fight.skill.msg.disabled".L() ;
                    showSkillDesc = false;
					break ;
				case Result.CastFail_CountEmpty:
					reason = "fight.skill.msg.empty".L() ;
                    showSkillDesc = false;
					break ;
				case Result.CastFail_CdStopped:
					reason = "fight.skill.msg.stopcd".L() ;
                    showSkillDesc = false;
					break ;
				case Result.CastFail_WaitCd:
					reason = "fight.skill.msg.nocd".L(card.Data.CardSkillCdRemain(), card.Data.SkillNormalCd);
					break ;
				case Result.CastFail_Ready_NoEffect:
					reason = skill.CannotCastTip ;
					break;
			}

		    if (showSkillDesc)
		    {
		        yield return Bean<UiDialogMan>.Instance.ShowMessage(string.Format("fight.skill.msg.cannot".L(),
		            skill.Name, SkillCountMessage(card.Data), skill.Desc, reason)).Wait();
		    }
		    else
		    {
		        yield return Bean<UiDialogMan>.Instance.ShowMessage(reason).Wait();
		    }
		}
	}

	void CastSkill(GUIFightCard card, DataCellPos dataCellPos)
	{
		guiFight.fightOpMan.QueueCastSkill(card.Index, dataCellPos);
	}

	/// <summary>
	/// The caller waits on the returned handle and casts only if its result is true.
	/// </summary>
	public static WaitResult<bool> ShowSkillCastPrompt(DataFightCard data)
	{
		var message = string.Format("fight.skill.msg.cast".L(), data.CardSkill.Name, SkillCountMessage(data),
			data.CardSkill.Desc);

		var futureYes = Bean<UiDialogMan>.Instance.ShowDialogYesNo(message);
		return futureYes;
	}

	public System.Collections.Generic.IEnumerator<GUIFightCard> GetEnumerator() 
	{
		foreach (var card in cardList)
		{
			if (card == null)
			{
				continue;
			}

			yield return card;
		}
	}

	/// <summary>
	/// Empty for unlimited skills or while cooldowns are stopped; otherwise a red "(left/total)"
	/// tag, for example "(2/3)" with 2 of 3 uses left.
	/// </summary>
	private static string SkillCountMessage(DataFightCard data)
	{
        if (data.CardSkill.IsInfiniteUseCount || Bean<FightServer>.Instance.IsSkillCdStopped())
        {
            return string.Empty;
        }

        // hardcode [] colors
        return string.Format("[ff0000]({0}/{1})[-]", data.SkillCountLeft(), data.SkillCount);
    }
}
