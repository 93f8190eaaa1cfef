/*
 * Shows a loading overlay in one of two layouts: a scene-loading layout with a random tip, or a
 * normal layout. The message comes from a Func in the Cmd that Update calls every frame while the
 * overlay is active, so the text can change during loading.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogLoading : MonoBehaviour, IUIElem
{
    public class Cmd
    {
	    public Func<string> msg;
        public bool isLoadingScene;

        public Cmd(Func<string> msg, bool isLoadingScene)
		{
			this.msg = msg;
			this.isLoadingScene = isLoadingScene;
		}
	}

	public GameObject normalLoading;
    public GameObject sceneLoading;
    // common
	public UILabel txtContent;
    // scene loading
    public UILabel labelTip;

    private Cmd cmd;
    private GameObject mGo;

    public ICollection<Type> GetCommandTypes()
	{
		return new List<Type>() { typeof(Cmd) };
	}

	private GameObject cachedGo
	{
		get
		{
			if (mGo == null)
			{
				mGo = gameObject;
			}
			return mGo;
		}
	}

	public void Update()
	{
		if (cmd != null && cmd.msg != null)
		{
			this.txtContent.SetTextEx(cmd.msg());
		}
	}

	public bool IsVisible
	{
		get
		{
			return cachedGo.activeSelf;
		}
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
        cmd = (Cmd)command;

        cachedGo.SetActiveEx(true);

        sceneLoading.SetActiveEx(cmd.isLoadingScene);
        labelTip.SetActiveEx(cmd.isLoadingScene);
        normalLoading.SetActiveEx(!cmd.isLoadingScene);

        if (cmd.isLoadingScene)
        {
            this.labelTip.SetTextEx(Bean<GameTipMan>.Instance.GetRandomSceneTip());
        }

		// Fills the message immediately instead of waiting for the next frame.
		Update();
	}

	/// <summary>
	/// Leaves cmd set, so Command still returns it after hiding.
	/// </summary>
	public void Hide()
	{
		cachedGo.SetActive(false);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

	public object Command
	{
		get { return cmd; }
	}

	/// <summary>
	/// Toggles visibility without touching cmd, so the same message provider resumes when shown
	/// again.
	/// </summary>
	public void Show(bool show)
	{
		if (show)
		{
			cachedGo.SetActive(true);
		}
		else
		{
			cachedGo.SetActive(false);
		}
	}
}
