using UnityEngine;
using System.Collections;
using Dravonix;
using System.Linq;
using Dravonix.Unity;

/// <summary>
/// Control Card status panel.
/// Trigger to show the cards.
/// </summary>
public class GUIFightCardStatusPanel : MonoBehaviour
{
	/// Trigger to show/hide the cards.
	public Collider trigger;

	/// Array of cards.
	public GameObject[] cards;

	/// Team total red atk.
	public UILabel redAtk;
	/// Team total green atk.
	public UILabel greenAtk;
	/// Team total blue atk.
	public UILabel blueAtk;
	/// Team total yellow atk.
	public UILabel yellowAtk;
	/// Team total purple atk.
	public UILabel purpleAtk;
	/// Team total recover.
	public UILabel rcv;

	// Is inited.
	private bool started = false;

	// Coroutine break handle.
	private Co.Breaker toggleVisibleBreaker = null;

	// Card status handles.
	private GUICardStatus[] uiCardStatus;
	// Fighting card status handles.
	private GUIFightCardStatus[] uiFightCardStatus;
	// Fight handle.
	private GUIFight fight;
	
	/// <summary>
	/// Guarded so InitHide can call it early without binding the click and hold handlers twice.
	/// </summary>
	void Start ()
	{
		if (started) 
		{
			return;
		}

		started = true;

		uiCardStatus = cards.Select(x => x.GetComponentEx<GUICardStatus>()).ToArray();
		uiFightCardStatus = cards.Select(x => x.GetComponentEx<GUIFightCardStatus>()).ToArray();

		// A tap flashes the panel briefly; holding shows it until release.
		trigger.gameObject.OnClick(() =>
		{
			// manual click
			StartAnim(ShowForClick());
		});

		trigger.gameObject.OnHoldTip(isHold =>
		{
			//long press
			if (isHold)
			{
				StartAnim(Show());
			}
			else
			{
				StartAnim(Hide());
			}
		});
	}

	public void InitHide()
	{
		Start();
		gameObject.SetActive(false);
	}

	/// Load specific fight to the panel.
	public void InitData(GUIFight uiFight)
	{
		fight = uiFight;
	}

	// Update team total atk and rcv, sync cards with fight.
	private void UpdateCards()
	{
		long totalAtkRed = 0;
		long totalAtkGreen = 0;
		long totalAtkBlue = 0;
		long totalAtkYellow = 0;
		long totalAtkPurple = 0;
		long totalHeal = 0;
		
		// Walks all six slots so empty ones are cleared in the status panels too.
		for (int i = 0; i < 6; i++)
		{
			var card = fight.uiCardList.GetCard(i);
			if (card != null)
			{
				DataFightCard dataCard = card.Data;
				switch (dataCard.Type)
				{
				case CellType.CELL_TYPE_RED:
					totalAtkRed += dataCard.Atk;
					break;
				case CellType.CELL_TYPE_GREEN:
					totalAtkGreen += dataCard.Atk;
					break;
				case CellType.CELL_TYPE_BLUE:
					totalAtkBlue += dataCard.Atk;
					break;
				case CellType.CELL_TYPE_YELLOW:
					totalAtkYellow += dataCard.Atk;
					break;
				case CellType.CELL_TYPE_PURPLE:
					totalAtkPurple += dataCard.Atk;
					break;
				}
				
				totalHeal += dataCard.Heal;
				// Indexed by the card's own index, which is expected to equal its slot i.
				uiCardStatus[dataCard.index].SetCard(dataCard);
				uiFightCardStatus[dataCard.index].SetCard(dataCard, fight.DisableLeaderSkill);
			}
			else
			{
				uiCardStatus[i].SetCard(null);
				uiFightCardStatus[i].SetCard(null, fight.DisableLeaderSkill);
			}
		}
		
		redAtk.SetTextEx(totalAtkRed);
		greenAtk.SetTextEx(totalAtkGreen);
		blueAtk.SetTextEx(totalAtkBlue);
		yellowAtk.SetTextEx(totalAtkYellow);
		purpleAtk.SetTextEx(totalAtkPurple);
		rcv.SetTextEx(totalHeal);
	}

	/// <summary>
	/// Breaks the running show or hide first so a new toggle never competes with an unfinished
	/// fade.
	/// </summary>
	private void StartAnim(IEnumerator action)
	{
		if (toggleVisibleBreaker != null)
		{
			toggleVisibleBreaker.Break();
		}
		
		Co.Start(action, out toggleVisibleBreaker);
	}

	// Animation to show panel.
	private IEnumerator Show(bool immediate = false)
	{	
		// Totals are recomputed on every show so they reflect the current fight state.
		UpdateCards();
		if (immediate)
		{
			gameObject.SetActive(true);
			AnimationController.Fade.Reset(gameObject, true);
		}
		else
		{
			yield return AnimationController.Fade.FadeIn(gameObject, 0.1f, true, 1f);
		}
	}

	// Animation to show for click.
	private IEnumerator ShowForClick()
	{
		yield return Show(true);
		yield return new WaitForSeconds(0.1f);
		yield return Hide(true);
	}

	// Animation to hide panel.
	private IEnumerator Hide(bool immediate = false)
	{
		if (immediate)
		{
			gameObject.SetActive(false);
		}
		else
		{
			yield return AnimationController.Fade.FadeOut(gameObject, 0.1f, true);
		}
	}

	/// Animation to begin dungeon.
	public void BeforeEnterDungeon()
	{
		trigger.gameObject.SetActive(false);
	}
	
	/// Animation to to begin dungeons.
	public IEnumerator EnterDungeonAnim()
	{
		trigger.gameObject.SetActive(true);
		yield return AnimationController.Fade.FadeIn(trigger.gameObject, 0.1f, false, 1f);
	}
}
