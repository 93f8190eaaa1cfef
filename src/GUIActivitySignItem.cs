/*
 * Renders one cell of the sign-in calendar and forwards claim clicks to the owning sign dialog.
 * SetData shows the award in one of two ways: as a real card or item icon, or as a closed box. It
 * adds a glow effect for unclaimed awards and a flag for claimed ones, or shows only the day
 * number when there is no data. TriggerAnimation plays the flag throw and darkens the cell after a
 * claim. The glow is a copy of the dialog's gfxSignFlag, made on demand and parented under
 * rootEffect. Hovering, or clicking an award that cannot be claimed, shows an icon tip.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GUIActivitySignItem : MonoBehaviour
{
	public GameObject signIcon;
	public GameObject signFlag;
    public GameObject rootEffect;
	public UILabel dayNum;

	public UILabel itemNum;

	public UISprite signBox;

    /// <summary>
    /// NonSerialized keeps Unity from serializing this public delegate.
    /// </summary>
    [NonSerialized]
    public Action ClickItem;

    private bool                    started = false;

    private GameData				data;

    private GUICardItemNormal		uiCard;
    private DataSignItem            signData;

    private GUIMainDialogSign       uiSign;

	private GameObject awardEffect;


	/// <summary>
	/// The day argument is used only when _signData is null, to print the plain day number.
	/// </summary>
	public void SetData(GUIMainDialogSign gui, int day, DataSignItem _signData)
	{
		Start();

        uiSign = gui;
        signData = _signData;

		if (_signData != null)
		{
            dayNum.SetTextEx("");
            signBox.SetActiveEx(!_signData.show_real_icon);
            signIcon.SetActiveEx(_signData.show_real_icon);
            ShowAwardEffect(_signData.type == DataSignItem.SignAwardType.AwardUnGot);
			signFlag.SetActiveEx(_signData.type == DataSignItem.SignAwardType.AwardGot);

            if (_signData.show_real_icon)
            {
                ConfCard card = null;
                ConfItem item = null;
                // Claimed awards are drawn darkened. The icon comes from the card config, else the
                // item config, else the generic award icon.
                bool Darken = _signData.type == DataSignItem.SignAwardType.AwardGot;
                if ((card = _signData.ConfSignCard) != null)
                {
                    uiCard.SetIcon(IconUtils.ToDisplayIconEx(card, null, null, Darken, false, 0, CardFlag.CARD_FLAG_NULL));
                }
                else if ((item = _signData.ConfSignItem) != null)
                {
                    uiCard.SetIcon(IconUtils.ToDisplayIconEx(item, null, null, Darken, false, 0, CardFlag.CARD_FLAG_NULL));
                }
                else
                {
                    uiCard.SetIcon(IconUtils.ToDisplayIconEx(_signData.GetAwardIcon(), null, null, Darken, false, 0, CellType.CELL_TYPE_NULL));
                }  
            }
            else
            {
                signBox.SetDarkenEx(_signData.type == DataSignItem.SignAwardType.AwardGot);
            }
            
            // The count label is set for every cell that has data, including box cells.
            int awardNum = _signData.GetAwardNum();
            itemNum.SetTextEx(awardNum.ToString());  
		}
		else
		{
			signBox.SetActiveEx(false);
            ShowAwardEffect(false);
			signFlag.SetActiveEx(false);
			signIcon.SetActiveEx(false);

            dayNum.SetTextEx(day.ToString());	
		}
	}

	public IEnumerator TriggerAnimation()
	{
		Start();

        ShowAwardEffect(false);
        signFlag.SetActiveEx(true);
        // The vector keeps the flag's current local z, with x and y at zero, and is passed as all
        // three positions of the curve.
        Vector3 vec = new Vector3();
        vec.z = signFlag.transform.localPosition.z;
		yield return AnimationController.Transform.ThrowCurve(signFlag, vec , 3.0f, vec, vec, 1.0f, 0.2f);

        // After the throw, the cell darkens the same way SetData shows an already claimed award.
        if (signData.show_real_icon)
        {
            uiCard.SetDarken(true);
        }
        else
        {
     		signBox.SetDarkenEx(true);       
        }
	}

    void Start()
    {
        if (started) return;
        started = true;

        data = Dravonix.Bean<GameData>.Instance;

        uiCard = signIcon.GetComponentEx<GUICardItemNormal>(ErrorBehaviour.LogError);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        if (awardEffect != null)
        {
            GameObject.Destroy(awardEffect);
        }
    }

    void ShowAwardEffect(bool beShow)
    {
        if (beShow)
        {
            // Reuses the existing copy, so repeated SetData calls for an unclaimed award do not
            // create extra effects.
            if (awardEffect == null)
            {
                awardEffect = GameObject.Instantiate(uiSign.gfxSignFlag) as GameObject;
            }
            if (awardEffect != null)
            {
                awardEffect.SetActiveEx(true);
                rootEffect.AddChild(awardEffect);

                // Scale is applied after AddChild, using the dialog's configured values with z
                // fixed at 1.
                awardEffect.transform.localScale = new Vector3(
                    uiSign.gfxSignFlagScaleX,
                    uiSign.gfxSignFlagScaleY,
                    1.0f
                );
            }   
        }
        else
        {
            GameObject.Destroy(awardEffect);
        }
    }

    protected void OnClick()
    {
        // A click claims only when the award is unclaimed and its day is signed but not yet
        // gained. Example: with signedDaysCount 5 and signedAndGainDaysCount 2, days 3 to 5
        // qualify. Any other click on a cell with data shows the tip.
        if (uiSign != null && signData != null && signData.type == DataSignItem.SignAwardType.AwardUnGot &&
            signData.day > 0 && signData.day <= data.net.signindays.signedDaysCount &&
            signData.day > data.net.signindays.signedAndGainDaysCount)
        {
            uiSign.TryClickToSign(signData.day);
        }
        else if (signData != null)
        {
            SetTipVisible(true, true);
        }
    }

    protected void OnHoldHover(bool isHover)
    {
        if (signData == null)
            return;

        SetTipVisible(isHover);
    }

    /// <summary>
    /// The tip shows the item first, then the card, then a common tip for cash, money and friend
    /// points; forClick is passed through to UITipMan.
    /// </summary>
    private void SetTipVisible(bool isVisible, bool forClick = false)
    {
        if (isVisible)
        {
            if (signData != null)
            {
                if (signData.itemId > 0)
                {
                    Bean<Dravonix.Unity.UITipMan>.Instance.ShowIconTip(UIIconTip.ItemIconTip(signData.ConfSignItem, signData.itemCount), forClick);
                }
                else if (signData.card_id > 0)
                {
                    Bean<Dravonix.Unity.UITipMan>.Instance.ShowIconTip(UIIconTip.CardIconTip(signData.ConfSignCard, signData.card_level), forClick);
                }
                else
                {
                    Bean<Dravonix.Unity.UITipMan>.Instance.ShowIconTip(UIIconTip.CommonAwardIconTip(signData.cash, signData.money, signData.friendpoint, 0, 0, 0), forClick);
                }
            }
        }
        else
        {
            Bean<Dravonix.Unity.UITipMan>.Instance.HideIconTip();
        }
    }
}
