/*
 * Lets the player enter a gift code and checks it locally before sending it to ActivityMan for
 * verification: the code must have exactly the configured length and contain only ASCII digits.
 * Start wires the OK button once, and OnEnable calls it, sets the input limit and subscribes to
 * activity changes, which OnDisable removes. A valid code runs as a coroutine that holds
 * ActivityMan's shared ActivtyAwardGoing flag while the server answers and the award popups play.
 */
using UnityEngine;
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class GUIActivityGiftCode : MonoBehaviour
{
    public UIInput txtInput;
    public Collider btnOk;
    public UILabel txtTitle;

	/// <summary>
	/// Guards Start so the click handler is attached only once, whether Unity or OnEnable calls it
	/// first.
	/// </summary>
	private bool isStarted = false;

    public GUIActivityGiftCode()
    {
    }

    void Start()
    {
        if (isStarted) return;
        isStarted = true;

        btnOk.OnClick(() => OnSubmit());
    }

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
        Start();
        // Keeps typed input from going past the length that OnSubmit requires.
        txtInput.maxChars = Config.roleconst.gift_code_length;
        OnActivityChanged();
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange += OnActivityChanged;
    }

    protected void OnDisable()
    {
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange -= OnActivityChanged;
    }

    void OnSubmit()
    {
        if (isStarted)
        {
            string code = Dravonix.StringUtil.TrimSpace(txtInput.text);
            char[] cArray = code.ToCharArray();
            // Example with a configured length of 6: "12345" fails here, while "12a456" passes
            // this check but fails the digit loop; both show the same rule error.
            if (cArray.Length == Config.roleconst.gift_code_length)
            {
                bool allDigits = true;
                for(int i=0;i<Config.roleconst.gift_code_length;i++)
                {
                    // Compares the raw character code with '0' to '9', so only ASCII digits pass.
                    short s = (short)cArray[i];
                    if (s < '0' || s > '9')
                    {
                        allDigits = false;
                        break;
                    }
                }
                if (!allDigits)
                {
                    Bean<GameMan>.Instance.ShowMessageFail(Result.GiftCodeNotConformToRule);
                }
                else
                {
                    Co.Start(SubmitGiftCodeVerify(code), null);
                }
            }
            else
            {
                Bean<GameMan>.Instance.ShowMessageFail(Result.GiftCodeNotConformToRule);
            }
        }
    }

    IEnumerator SubmitGiftCodeVerify(string code)
    {
        Bean<ActivityMan>.Instance.ActivtyAwardGoing = true;
        Dravonix.TaskGiftCodeVerify.Result result = null;
        TransferCardPackTracker ct = new TransferCardPackTracker();
        TransferItemPackTracker it = new TransferItemPackTracker();
        AwardTracker at = new AwardTracker();
        // The callback stores the verify result, and the award path below needs both acceptance
        // and a non-null result.
        WaitResult<CommitResult> commitResult = Dravonix.Bean<ActivityMan>.Instance.CommitGiftCodeVerify(code,
            (Dravonix.TaskGiftCodeVerify.Result x) =>
            {
                result = x;
            });
        yield return commitResult.Wait();
        if (commitResult.Result.IsAccpeted && result != null)
        {
            txtInput.SetTextEx(string.Empty);
            yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
            yield return ct.ShowNewCardsGot(string.Empty);
            yield return it.ShowNewItemsGot(string.Empty);
            Dravonix.Bean<Dravonix.CardMan>.Instance.BroadCastChangeEvent();
        }
        // Cleared on both the accepted and the rejected path, so a rejected code does not leave
        // other panels' claims blocked.
        Dravonix.Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
        yield break;
    }

	private void OnActivityChanged()
    {
	}

    private string GetAwardIcon(TaskGiftCodeVerify.Result result)
    {
        if (result.card != null)
        {
            return result.card.Conf.icon;
        }
        else if (result.item != null)
        {
            return result.item.Conf.icon;
        }
        return null;
    }
}
