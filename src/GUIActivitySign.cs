/*
 * Drives the sign-in calendar. Start collects the GUIActivitySignItem of each assigned cell, and
 * TryClickToSign commits a sign-in for a day. If the sign-in is accepted, it animates the cells
 * from the previously claimed count up to that day, shows the award popups and broadcasts the card
 * change. All of this runs while it holds ActivityMan's shared ActivtyAwardGoing flag. Disabling
 * the panel hides any open icon tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIActivitySign : MonoBehaviour
{
    public GameObject[]				signCells;
    public GameObject				gfxSignFlag;
    public float					gfxSignFlagScaleX;
    public float					gfxSignFlagScaleY;


    private bool                    isStarted = false;
    private GameData				data;

    /// <summary>
    /// Null cells are skipped, so list indexes match cell indexes only when no cell is missing.
    /// </summary>
    private List<GUIActivitySignItem> uiSignItems = new List<GUIActivitySignItem>();

    public GUIActivitySign()
    {
    }

    void Start()
    {
        if (isStarted) return;
        isStarted = true;

        data = Dravonix.Bean<GameData>.Instance;

        for (int i = 0, n = signCells.Length; i < n; ++i )
        {
            if (signCells[i] != null)
            {
                GUIActivitySignItem activitySignItem = signCells[i].GetComponentEx<GUIActivitySignItem>(ErrorBehaviour.LogError);
                uiSignItems.Add(activitySignItem);
            }
        }
    }

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
        Start();
        InitContent();  
    }
    protected void OnDisable()
    {
        Dravonix.Bean<UITipMan>.Instance.HideIconTip();
    }

	void InitContent()
	{
	}

    public void TryClickToSign(int day)
    {
        if (!Bean<ActivityMan>.Instance.ActivtyAwardGoing)
        {
            Co.Start(SubmitSign(day), null);
        }
    }

    IEnumerator SubmitSign(int day)
    {
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;

        TransferCardPackTracker ct = new TransferCardPackTracker();
        TransferItemPackTracker it = new TransferItemPackTracker();
        AwardTracker at = new AwardTracker();

        // Read before the commit because the animation loop starts at this count. Example: with 2
        // days already claimed, signing day 5 animates items 2, 3 and 4, which are days 3 to 5.
        int backSignedAndGainedCount = data.net.signindays.signedAndGainDaysCount;

        WaitResult<CommitResult> commitResult = Bean<ActivityMan>.Instance.CommitSignAward(day, null);
        yield return commitResult.Wait();
        if (commitResult.Result.IsAccpeted)
        {
            data.net.signindays.RefreshAwardType();
            for (int i = backSignedAndGainedCount; i < day; ++i)
            {
                yield return uiSignItems[i].TriggerAnimation();
            }

            yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
            yield return ct.ShowNewCardsGot(string.Empty);
            yield return it.ShowNewItemsGot(string.Empty);
            Bean<CardMan>.Instance.BroadCastChangeEvent();

            InitContent();
        }

        Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;

        yield break;
    }

}
