/*
 * Shows a two-button question with caller-supplied text and button labels, and returns the choice
 * to the stack as a Result holding Yes or No. Buttons are wired once in a lazily run Start, since
 * mGo is assigned there and Show or Hide may come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogMessageYesNo : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
	public class Cmd
	{
	    public string info;
        public string labelYes;
        public string labelNo;

        public Cmd(string info, string labelYes, string labelNo)
		{
            this.info = info;
            this.labelYes = labelYes;
            this.labelNo = labelNo;
        }
    }

	public class Result
	{
		public enum Option
		{
			Yes,
			No
		}

		public Option option;

		public Result(Option option)
		{
			this.option = option;
		}
	}

	public UILabel txtContent;
    public Collider btnYes;
    public Collider btnNo;

    private bool started;
	private GameObject mGo;
    private Cmd cmd;
    private UIStack stack;

    public ICollection<Type> GetCommandTypes()
    {
        return new List<Type>() { typeof(Cmd) };
    }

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

	/// <summary>
	/// Escape counts as No, so backing out never confirms.
	/// </summary>
	public bool OnEscape()
	{
        OnNoClick();
		return true;
	}

	private void Start()
	{
		if (started)
		{
			return;
		}
		started = true;
		
		mGo = gameObject;
        // The Yes button goes to OnOkClick, which returns Option.Yes.
        UIEventUtils.OnClick(btnYes, OnOkClick);
        UIEventUtils.OnClick(btnNo, OnNoClick);
	}

	private void RenderContent()
	{
		if (!started)
		{
			Start();
		}

		// Button labels are set on every show, since each Cmd carries its own.
		txtContent.SetTextEx(cmd.info);
        btnYes.SetButtonLabelEx(cmd.labelYes);
        btnNo.SetButtonLabelEx(cmd.labelNo);
	}

	/// <summary>
	/// Each choice pops this dialog and hands a new Result to the stack.
	/// </summary>
	private void OnOkClick()
	{
		stack.PopAndReturn (new Result (Result.Option.Yes));
	}

    private void OnNoClick()
	{
		stack.PopAndReturn (new Result (Result.Option.No));
	}
}
