/*
 * Shows the player's invite code and offers generate, copy, share and message buttons. The view
 * depends only on GameData's inviteCodeStr and is refreshed on enable and whenever ActivityMan
 * raises a data change. Generating a code only commits a request and waits for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIActivityInviteCode : MonoBehaviour
{
    public UILabel              			txtTitle;

    public Collider             			btnGenerateCode;
    public Collider             			btnCopyCode;
    public Collider             			btnShareCode;
    public Collider             			btnMessageCode;

    public UILabel							inviteCodeLabel;
    public GameObject						inviteCodeBg;

    private bool                			isStarted = false;
    private GameData            			data;

    public GUIActivityInviteCode()
    {
    }

    void Start()
    {
        if (isStarted) return;
        isStarted = true;

        data = Dravonix.Bean<GameData>.Instance;

        btnGenerateCode.OnClick(OnGenerateCode);
		btnCopyCode.OnClick(OnCopyCode);
		btnShareCode.OnClick(OnShareCode);
		btnMessageCode.OnClick(OnMessageCode);
	}

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
        Start();
        OnActivityChanged();    
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange += OnActivityChanged;
    }

    protected void OnDisable()
    {
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange -= OnActivityChanged;
    }

    void OnGenerateCode()
    {
        Co.Start(SubmitGotCode(), null);
    }

    IEnumerator SubmitGotCode()
    {
        if (isStarted)
        {
            // Nothing here updates the label; the view changes only when OnActivityChanged runs
            // again.
            yield return Dravonix.Bean<ActivityMan>.Instance.CommitInviteCodeGenerate().Wait();
        }
        else
        {
            yield return null;
        }
    }

	void OnCopyCode()
	{
		NGUITools.clipboard = inviteCodeLabel.text;
	}

	void OnMessageCode()
	{
	}

	void OnShareCode()
	{
	}

    void OnActivityChanged()
    {
		string inviteCode	= data.net.inviteCode.inviteCodeStr;
		// An empty string means there is no code yet: the label and background are hidden, the
		// generate button is shown, and copy, message and share are disabled. Having a code flips
		// all of these.
		bool hasCode		= (inviteCode != string.Empty);

		inviteCodeLabel	.SetActiveEx(hasCode);
		inviteCodeBg	.SetActiveEx(hasCode);

		inviteCodeLabel	.SetTextEx(inviteCode);

		btnGenerateCode	.SetActiveEx(!hasCode);

		btnCopyCode		.SetButtonEnabledEx(hasCode, false);
		btnMessageCode	.SetButtonEnabledEx(hasCode, false);
		btnShareCode	.SetButtonEnabledEx(hasCode, false);
    }
}
