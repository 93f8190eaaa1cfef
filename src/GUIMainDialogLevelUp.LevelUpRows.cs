using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public partial class GUIMainDialogLevelUp
{
	/// <summary>
	/// Fills the level, max friend and max SP rows from the tracker. A row whose value did not grow
	/// stays hidden; the shown rows are stacked at levelUpItemsPositionY in that order and fade in one
	/// after another. The routine breaks its own breaker at the end, which lets OnCancelClick close the
	/// dialog.
	/// </summary>
	private IEnumerator ShowLevelUpRoutine(LevelUpTracker tracker)
	{
		var rows = new List<GameObject>();
		SetLevelUpRow(levelRoot, levelOld, levelNew, levelInc, tracker.OldLevel, tracker.NewLevel, rows);
		SetLevelUpRow(maxFriendRoot, maxFriendOld, maxFriendNew, maxFriendInc, tracker.OldFriendMax, tracker.NewFriendMax, rows);
		SetLevelUpRow(maxSpRoot, maxSpOld, maxSpNew, maxSpInc, tracker.OldSpMax, tracker.NewSpMax, rows);

		for (int i = 0; i < rows.Count && levelUpItemsPositionY != null && i < levelUpItemsPositionY.Length; ++i)
		{
			var pos = rows[i].transform.localPosition;
			rows[i].transform.localPosition = new Vector3(pos.x, levelUpItemsPositionY[i], pos.z);
		}

		foreach (var row in rows)
		{
			yield return row.FadeIn(AnimationConst.DURAION_MODERATE, true, 1f);
		}

		if (levelUpBreaker != null)
		{
			levelUpBreaker.Break();
		}
	}

	private static void SetLevelUpRow(GameObject root, UILabel oldLabel, UILabel newLabel, UILabel incLabel,
		int oldValue, int newValue, List<GameObject> shownRows)
	{
		root.SetActiveEx(false);
		if (newValue <= oldValue)
		{
			return;
		}
		oldLabel.SetTextEx(oldValue);
		newLabel.SetTextEx(newValue);
		incLabel.SetTextEx("+" + (newValue - oldValue));
		shownRows.Add(root);
	}
}
