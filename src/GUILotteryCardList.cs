/*
 * Builds and drives the result cards of the lottery screen. Init clears the card area and clones
 * the prefab into one centred slot and ten slots in a five-by-two grid. Reset hides all of them,
 * and the two play coroutines run the reveals one slot after another. For a ten roll, cards and
 * items share one shuffled index range, and the sound depends on the lottery type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;


/// <summary>
/// 用于抽卡界面，管理最后抽到的卡牌动画效果的类
/// </summary>
public class GUILotteryCardList : MonoBehaviour
{
	public const float CARD_WIDTH = 100f;
	public const float CARD_HEIGHT = 100f;
	
	public GameObject prefabCard;
	public GameObject cardArea;
	public Transform flySrc;
	public Transform flyTargetCenter;
	
	private List<GUILotteryCard> tenRollCardList;
	private GUILotteryCard oneRollCard;
	
	public void Init()
	{
		cardArea.ClearAllChild();
		
		// Clones copy the prefab's active state. The prefab is switched on while cloning and off
		// afterwards, so only the clones show.
		prefabCard.SetActiveEx(true);
		InitOneRollCard();
		InitTenRollCardList();
		prefabCard.SetActiveEx(false);
	}

	public void Hide()
	{
		cardArea.ClearAllChild();
	}
	
	public void Reset()
	{
		ResetOneRollCard();
		ResetTenRollCardList();
	}
	
	private void InitOneRollCard()
	{
		GameObject obj = Instantiate(prefabCard, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.parent = cardArea.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		GUILotteryCard card = obj.GetComponentEx<GUILotteryCard>();
		oneRollCard = card;
		oneRollCard.Init();
	}
	
	private void InitTenRollCardList()
	{
		// Ten null slots let the loop assign by index. Reset and the ten-roll player skip null
		// entries.
		tenRollCardList = new List<GUILotteryCard>(){null, null, null, null, null, null, null, null, null, null};
		
		for (int i = 0; i < 10; i++) {
			GameObject obj = Instantiate(prefabCard, Vector3.zero, Quaternion.identity) as GameObject;
			Vector3 pos = CalcTenRollCardPos(i);
			obj.transform.parent = cardArea.transform;
			obj.transform.localPosition = pos;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;
			GUILotteryCard card = obj.GetComponentEx<GUILotteryCard>();
			tenRollCardList[i] = card;
			tenRollCardList[i].Init();
		}
		
	}
	
	private Vector3 CalcTenRollCardPos(int i)
	{	
		// Columns sit at i % 5 times the width, shifted left by two widths to centre them. For
		// example, i = 7 gives x = 2*100 - 200 = 0 and y = -60 (second row), and i = 0 gives
		// (-200, 60).
		return new Vector3(i % 5 * CARD_WIDTH - 2.0f * CARD_WIDTH, i < 5 ? 60f : -60f, 0f);
	}
	
	private void ResetOneRollCard()
	{
		if (oneRollCard != null) {
			oneRollCard.Reset();
		}
	}
	
	private void ResetTenRollCardList()
	{
		foreach (GUILotteryCard item in tenRollCardList) {
			if (item != null) {
				item.Reset();
			}
		}
	}

	/// <summary>
	/// Only the first result is shown, and a card is preferred over an item. With both lists empty
	/// nothing plays, and the null sound name means no sound is played.
	/// </summary>
	public IEnumerator PlayOneRollShowAnimation(List<DataCard> cardList, List<DataItem> itemList)
	{
		if (oneRollCard != null) {
			if (cardList.Count > 0)
				yield return oneRollCard.PlayShowAnimation(cardList[0], flySrc.localPosition, null);
			else if (itemList.Count > 0)
				yield return oneRollCard.PlayShowAnimation(itemList[0], flySrc.localPosition, null);
		}
	}
	
	public IEnumerator PlayTenRollShowAnimation(List<DataCard> cardList, List<DataItem> itemList, LotteryType lotteryType)
	{
		int countCardList = cardList.Count;
		int countItemList = itemList.Count;
		int totalCount = countCardList + countItemList;
		
		// Values below countCardList index cardList, and higher values index itemList after
		// subtracting countCardList. With 7 cards and 3 items, a value of 8 picks itemList[1].
		List<int> randList = MathUtil.GetRandList(totalCount);
		
		string soundName = string.Empty;
		if (lotteryType == LotteryType.LotteryType_Cash) {
			soundName = Config.sound.tenRollCashLottery;
		} else if (lotteryType == LotteryType.LotteryType_FriendShip) {
			soundName = Config.sound.tenRollFriendLottery;
		} else {
			soundName = Config.sound.tenRollVipLottery;
		}
		
		int i = 0;
		// Each slot waits for the previous reveal to finish. i only advances for slots that play,
		// so randList is read in order.
		foreach (GUILotteryCard card in tenRollCardList) {
			if (card == null) {
				continue;
			}
			
			if (randList[i] < countCardList) {
				yield return card.PlayShowAnimation(cardList[randList[i]], flySrc.localPosition, soundName);
			} else {
				yield return card.PlayShowAnimation(itemList[randList[i] - countCardList], flySrc.localPosition, soundName);
			}
			i++;
		}
	}
}
