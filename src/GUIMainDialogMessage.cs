/*
 * Shows a one-button message dialog with the text from its Cmd; OK and escape both pop it with a
 * null result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogMessage : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
	public class Cmd
	{
	    public string info;

        public Cmd(string info)
		{
            this.info = info;
		}
	}

	public UILabel txtContent;
	public Collider btnOk;

	private bool started;
	private GameObject mGo;

    private Cmd cmd;
    private UIStack stack;

	public ICollection<Type> GetCommandTypes()
	{
		return new List<Type>() { typeof(Cmd) };
	}

	/// <summary>
	/// Start is run here because mGo is only assigned there, and Show can come before Unity's own
	/// Start.
	/// </summary>
	public void Show(object command, UIStack stack, object lastResult)
	{
		if (!started)
		{
			this.Start();
		}
		
        cmd = (Cmd)command;
        this.stack = stack;
        mGo.SetActive(true);
        this.RenderContent();

		Singleton<UIEscapeMan>.Instance.Push (this);
	}

	/// <summary>
	/// Uses the same lazy Start as Show, so Hide works even on a dialog never shown.
	/// </summary>
	public void Hide()
	{
		if (!started)
		{
			this.Start();
		}
       
		cmd = null;
		stack = null;
		mGo.SetActive(false);

		Singleton<UIEscapeMan>.Instance.Remove (this);
	}

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

	public object Command
	{
		get { return cmd; }
	}

	public bool OnEscape()
	{
        OnOkClick();
		return true;
	}

	/// <summary>
	/// Guarded so the OK handler is attached only once, however many times this is called.
	/// </summary>
	private void Start()
	{
		if (started)
		{
			return;
		}
		started = true;
		
		mGo = gameObject;
        UIEventUtils.OnClick(btnOk, OnOkClick);
	}

	private void RenderContent()
	{
		if (!started)
		{
			Start();
		}

		txtContent.SetTextEx(cmd.info);
	}

	private void OnOkClick()
	{
		stack.PopAndReturn(null);
	}
}
