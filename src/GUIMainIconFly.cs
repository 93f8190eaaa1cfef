/*
 * Animates an icon flying from a start position to flyTarget, using up to five pooled card items
 * started 0.3 seconds apart. InitHide must run first: it records the pool size and hides the
 * items. Until then maxParallelFlyNum is 0 and every flight exits at once. A new ShowIconFly
 * breaks the running animation before starting its own.
 */
using UnityEngine;
using System.Collections;

using Dravonix;
using Dravonix.Unity;

public class GUIMainIconFly : MonoBehaviour
{
	public GUICardListItem[] card;

	public Transform[] flyCenter;
	public Transform flyTargetParent;
	public Transform flyTarget;

	int maxParallelFlyNum = 0;

	Co.Breaker flyBreaker = null;

	public void ShowIconFly(string icon, int num, Vector3 startPos, bool toBagAtOnce = true)
	{
		if (num < 1)
			return;

		gameObject.SetActive(true);

		if (flyBreaker != null)
		{
			flyBreaker.Break();
		}
		// With toBagAtOnce set to false, each icon pauses at its own center point before flying on
		// to the target.
		Co.Start(ShowIconsFlyAnimation(icon, num, startPos, !toBagAtOnce), out flyBreaker);
	}

	public void InitHide()
	{
		maxParallelFlyNum = card.Length;
		foreach(var c in card)
		{
			c.SetActiveEx(false);
		}
	}

	IEnumerator ShowIconsFlyAnimation(string icon, int num, Vector3 startPos, bool passCenter = false)
	{
		if(num == 1)
		{
			yield return ShowOneIconFlyAnimation(0, 1, num, icon, startPos, passCenter);
		}
		else
		{
			// All five flights always start, and each one checks its index against num. For num 3,
			// items 1 to 3 fly and items 4 and 5 exit immediately.
			yield return Co.Parallel(
			ShowOneIconFlyAnimation(0, 1, num, icon, startPos, passCenter),
			ShowOneIconFlyAnimation(0.3f, 2, num, icon, startPos, passCenter),
			ShowOneIconFlyAnimation(0.6f, 3, num, icon, startPos, passCenter),
			ShowOneIconFlyAnimation(0.9f, 4, num, icon, startPos, passCenter),
			ShowOneIconFlyAnimation(1.2f, 5, num, icon, startPos, passCenter));
		}

		gameObject.SetActive(false);
	}

	IEnumerator ShowOneIconFlyAnimation(float timeDelay, int index, int maxNum, string icon, Vector3 startPos, bool passCenter = false)
	{
		// A flight is skipped when its index exceeds num, the pool size, or the number of centers,
		// or when its item, center or target is missing.
		if (index > maxNum
			|| flyTarget == null
			|| maxParallelFlyNum < index
			|| card[index - 1] == null
			|| flyCenter.Length < index
			|| flyCenter[index - 1] == null)
		{
			yield break;
		}
		yield return new WaitForSeconds(timeDelay);
		card[index - 1].SetActiveEx(true);
		card[index - 1].SetIcon(IconUtils.ToDisplayIconEx(icon));
		card[index - 1].transform.localPosition = new Vector3();
		var center = flyCenter[index - 1].localPosition;
		// The start keeps the caller's x and y but takes the center's z, so each icon stays on its
		// center's depth layer.
		var start = new Vector3(startPos.x, startPos.y, center.z);
		var target = flyTargetParent.localPosition + flyTarget.localPosition;
		target.z = center.z;
		if (passCenter == false)
		{
			// The direct arc bends through the midpoint between start and target.
			var midStart = new Vector3((start.x + target.x) / 2, (start.y + target.y) / 2, target.z);
			yield return AnimationController.Transform.ThrowCurve(card[index - 1].gameObject, start, 1, midStart, target, 0f, 1f);
		}
		else
		{
			yield return AnimationController.Transform.ThrowCurve(card[index - 1].gameObject, start, 0f, (start + center) / 2, center, 1f, 1f);
			yield return new WaitForSeconds(1f);
			// The second leg bends through half the target's coordinates, which is the midpoint
			// between the local origin and the target.
			var midCenter = new Vector3(target.x / 2, target.y / 2, target.z);
			yield return AnimationController.Transform.ThrowCurve(card[index - 1].gameObject, center, 1f, midCenter, target, 0f, 1f);
		}
		card[index - 1].SetActiveEx(false);
	}
}
