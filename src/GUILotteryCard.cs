/*
 * Plays the reveal of one lottery result on a single card slot. Init caches the transform and card
 * widget, and Reset hides the card, the label and every effect. Either PlayShowAnimation overload
 * then shows a card or an item: it turns on one random fly effect, fills the icon, and flies
 * animationRoot in from a point mirrored across the slot's x. It then lights the birth effect and,
 * after 0.1 s, one rareness effect. The card overload first waits for the acquisition animation,
 * and shows the soul stones instead when the card was discarded for a higher one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;


/// <summary>
/// 抽卡界面里的在抽卡动画结束以后执行的卡片动画
/// </summary>
public class GUILotteryCard : MonoBehaviour
{
	[HasComponent(typeof(GUICardItemNormal))]
	public GameObject card;
	public GameObject animationRoot;
    public UILabel infoLabel;
	public GameObject birthEffect;
	public GameObject showRedEffect;
	public GameObject showGreenEffect;
	public GameObject showBlueEffect;
	public GameObject showYellowEffect;
	public GameObject showPurpleEffect;
	public GameObject[] flyEffects;
	
	/// <summary>
	/// Set by Init. PlayShowAnimation reads its localPosition, so Init must run before any reveal.
	/// </summary>
	[NonSerialized]
	public Transform trans;
	
	/// <summary>
	/// The widget on card, cached by Init. Reset and both overloads dereference it.
	/// </summary>
	private GUICardItemNormal uiCard;
	
	public void Init()
	{
		trans = transform;
		uiCard = card.GetComponentEx<GUICardItemNormal>();
	}
	
	/// <summary>
	/// Returns the slot to its hidden state so it can be replayed. Effects switched on by an
	/// earlier reveal stay on until this runs.
	/// </summary>
	public void Reset()
	{
		animationRoot.SetActiveEx(false);
		uiCard.SetActiveEx(false);
        infoLabel.SetActiveEx(false);
		birthEffect.SetActiveEx(false);
		showRedEffect.SetActiveEx(false);
		showGreenEffect.SetActiveEx(false);
		showBlueEffect.SetActiveEx(false);
		showPurpleEffect.SetActiveEx(false);
		showYellowEffect.SetActiveEx(false);
		foreach (GameObject obj in flyEffects) {
			obj.SetActiveEx(false);
		}
	}
	
    public IEnumerator PlayShowAnimation(DataCard item, Vector3 startPos, string soundName)
	{
		if (item == null) {
			yield break;
		}
		
		// The card overload waits for the scene's acquisition animation before anything on this
		// slot becomes visible.
		yield return Bean<SceneCardAcquire>.Instance.CardAcquiredAnim(item);	
		// Picks one fly effect. flyEffects needs at least one entry for the index to be valid.
		int randEffectIndex = Rand.RandomInt(0, flyEffects.Length - 1);
		flyEffects[randEffectIndex].SetActiveEx(true);
		
		animationRoot.SetActiveEx(true);
        // A card discarded in favour of a higher one is shown as its suite's soul stone item,
        // using the count from the add result. It also gets an X count label.
        if (item.CardAddResult.type == CardAddResult.AddTye.THROWED_BY_HIGHER_CARD) {
            DataItem stoneItem = new DataItem(item.ConfSuite.soul_stone_item_id, item.CardAddResult.count);
            uiCard.SetIcon(stoneItem.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, null, (bool isLongPressOrCloseTip) => { Bean<UITipMan>.Instance.ShowIconTip(isLongPressOrCloseTip ? UIIconTip.ItemIconTip(stoneItem) : null); return true;}));
            infoLabel.SetTextEx(string.Format("X{0}", stoneItem.count));
            infoLabel.SetActiveEx(true);
        } else {
		    uiCard.SetIcon(item.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, ()=>{return true;}, (bool isLongPressOrCloseTip) => { Bean<UITipMan>.Instance.ShowIconTip(isLongPressOrCloseTip ? UIIconTip.CardIconTip(item) : null); return true;}));
        }
		uiCard.SetActiveEx(true);
		
		// 计算飞出去的方向
		startPos.x = -trans.localPosition.x;
		// The start x mirrors the slot's own x, so a slot at x = -200 starts at 200. The centre
		// slot would give 0, so its start x is forced to 1.
		if (Mathf.Abs(startPos.x) < 0.05f) {
			startPos.x = 1f;
		}
		
		// 播放base音效
		if (!string.IsNullOrEmpty(soundName)) {
			AudioTrackPlayer.Instance.Play(soundName);
		}
		
		// Everything after this waits until the flight coroutine has finished.
		yield return AnimationController.Transform.LineFly(animationRoot, startPos, 0, new Vector3(startPos.x / 2f, startPos.y / 2f, 0f), Vector3.zero, 1f, 0.2f);
				
        // base特效出来,引起白光四射
		birthEffect.SetActiveEx(true);
	    yield return new WaitForSeconds(0.1f);
		// 根据品质激活不同特效
		switch (item.Conf.lottery_rareness) {
		case 2:
		    showGreenEffect.SetActiveEx(true);
			break;
		case 3:
		    showBlueEffect.SetActiveEx(true);
			break;
		case 4:
		    showPurpleEffect.SetActiveEx(true);
			break;
		case 5:
		    showYellowEffect.SetActiveEx(true);
			break;
		default:
			break;
		}
    }

    /// <summary>
    /// The item overload follows the same sequence without the acquisition wait. The count label is
    /// always shown here, e.g. "X5" for five of an item.
    /// </summary>
    public IEnumerator PlayShowAnimation(DataItem item, Vector3 startPos, string soundName)
    {
		if (item == null) {
			yield break;
		}
		
		int randEffectIndex = Rand.RandomInt(0, flyEffects.Length - 1);
		flyEffects[randEffectIndex].SetActiveEx(true);
		
		animationRoot.SetActiveEx(true);
		uiCard.SetIcon(item.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null, null, (bool isLongPressOrCloseTip) => { Bean<UITipMan>.Instance.ShowIconTip(isLongPressOrCloseTip ? UIIconTip.ItemIconTip(item) : null); return true;}));
		infoLabel.SetTextEx(string.Format("X{0}", item.count));
		uiCard.SetActiveEx(true);
		infoLabel.SetActiveEx(true);
		
		// 计算飞出去的方向
		startPos.x = -trans.localPosition.x;
		if (Mathf.Abs(startPos.x) < 0.05f) {
			startPos.x = 1f;
		}
		
		// 播放base音效
		if (!string.IsNullOrEmpty(soundName)) {
			AudioTrackPlayer.Instance.Play(soundName);
		}
		
		yield return AnimationController.Transform.LineFly(animationRoot, startPos, 0, new Vector3(startPos.x / 2f, startPos.y / 2f, 0f), Vector3.zero, 1f, 0.2f);
				
        // base特效出来,引起白光四射
		birthEffect.SetActiveEx(true);
        // This pause lets the birth effect start before the rareness effect, which the switch
        // below selects with the same mapping as the card overload.
        yield return new WaitForSeconds(0.1f);
        // 根据品质激活不同特效
        switch(item.Conf.lottery_rareness) {
        case 2:
            showGreenEffect.SetActiveEx(true);
            break;
        case 3:
            showBlueEffect.SetActiveEx(true);
            break;
        case 4:
            showPurpleEffect.SetActiveEx(true);
            break;
        case 5:
            showYellowEffect.SetActiveEx(true);
            break;
        default:
            break;
        }
    }
}
