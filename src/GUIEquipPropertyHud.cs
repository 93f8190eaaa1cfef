/*
 * Coroutine that shows one green tip after 0.3 s per index, slides it up 50 units over 0.6 s, and
 * hides it in finally, even when stopped early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;


public class GUIEquipPropertyHud : MonoBehaviour {
	public UILabel tip;

	public IEnumerator ShowCardProperyTipAnim(int index, string tipStr)
    {

		tip.SetActiveEx (false);
		tip.SetTextEx (tipStr, Color.green);

		Vector3 offset = new Vector3 (0, 50, 0);



		try {
			yield return new WaitForSeconds (0.3f*index);

			tip.SetActiveEx(true);
			yield return Dravonix.Unity.AnimationController.Move.MoveOffset (gameObject, offset , 0.6f);
		}finally{
			tip.SetActiveEx(false);
		}
    }
}
