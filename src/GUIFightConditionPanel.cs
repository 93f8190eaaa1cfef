/*
 * Shows the dungeon win-condition panel. The first three items show a pass or fail icon from the
 * star bits in the fight server's dungeon status, with each star's tip text. Any further items
 * have all their parts hidden.
 */
using UnityEngine;


using Dravonix;
using Dravonix.Unity;


/// <summary>
/// Control Win condition panel.
/// </summary>
public class GUIFightConditionPanel : MonoBehaviour
{
	[System.Serializable]
	public class GUIFightConditionItem
	{
		public UISprite iconPass;
		public UISprite iconFail;
		public UILabel label;
	}
	
	public GUIFightConditionItem[] items;

	/// Show win condition panel.
	public void Show(StepDungeonWin win)
	{
		if (items == null)
		{
			return;
		}

		var status = Bean<FightServer>.Instance.GetDungeonStatus();

		gameObject.SetActiveEx(true);

		for (int i = 0; i < items.Length; i++)
		{
			if (i < 3)
			{
				var hasMask = DungeonStatusHelper.HasStar(status, i);
                // A missing tip is shown as empty text rather than null.
                var starTip = Bean<FightServer>.Instance.GetStarTip(i) ?? string.Empty;

                items[i].iconPass.SetActiveEx(hasMask);
				items[i].iconFail.SetActiveEx(!hasMask);
			    items[i].label.SetActiveEx(true);
			    items[i].label.SetTextEx(starTip);
			}
			else
			{
				items[i].iconPass.SetActiveEx(false);
				items[i].iconFail.SetActiveEx(false);
			    items[i].label.SetActiveEx(false);
			}
		}
	}

	/// Hide win condition panel.
	public void Hide()
	{
		gameObject.SetActiveEx(false);
	}
}
