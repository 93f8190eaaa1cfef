/*
 * Shows a modal text input dialog: Show takes a Cmd with a prompt, starting text and placeholder,
 * and renders them. OK trims the entered text and pops the UIStack with it, unless it is empty and
 * the Cmd forbids that. Cancel, the background collider and escape all pop with a null input. Hide
 * clears the command and stack so later cancels do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;



	public class GUIMainDialogInput : MonoBehaviour, IUIEscapeReceivor, IUIElem {
	public class Cmd {
		public string info;
		public string input;
		public string tip;
		public bool allowEmpty;

		/// <summary>
		/// allowEmpty decides whether OK accepts text that is empty after trimming.
		/// </summary>
		public Cmd(string info, string input, string tip, bool allowEmpty) {
            this.info = info;
            this.input = input;
            this.tip = tip;
            this.allowEmpty = allowEmpty;
		}
	}

	/// <summary>
	/// input is null when cancelled, which keeps a cancel apart from an accepted empty string.
	/// </summary>
	public class Result {
		public string input;

        public Result(string input) {
            this.input = input;
        }
	}

	public UILabel txtContent;
	public UIInput txtInput;
	public Collider btnOk;
	public Collider btnCancel;
	public Collider cancelCollider;
	
	public UILabel labelOk;
	public UILabel labelCancel;

	private bool started;

	private GameObject mGo;
	
	private Cmd cmd;
	private UIStack stack;

	public ICollection<Type> GetCommandTypes() {
        return new List<Type>(){ typeof(Cmd) };
    }

	/// <summary>
	/// Runs once; Show, Hide and RenderContent call it so the handlers and localized labels exist
	/// before first use.
	/// </summary>
	void Start() {
		if (started) {
			return;
		}
		started = true;

		mGo = this.gameObject;

		labelOk.text = Locale.L("boot.general.ok");
		labelCancel.text = Locale.L("boot.general.cancel");

		UIEventUtils.OnClick(btnOk, OnOkClick);
		UIEventUtils.OnClick(btnCancel, OnCancelClick);
	}
	
	public bool OnEscape()
	{
		OnCancelClick();
		return true;
	}

	protected void OnEnable() {
        RefreshCommonColliderClick();
    }

    protected void OnDisable() {
        Bean<UITipMan>.Instance.HideIconTip();
    }

    private void RefreshCommonColliderClick() {
        UIEventUtils.ResetOnClick(cancelCollider);
        UIEventUtils.OnClick(cancelCollider, OnCancelClick);
    }

	private void OnCancelClick() {
		// Hide nulls stack, so a cancel after the dialog closed is ignored.
		if (stack != null)
			stack.PopAndReturn(new Result(null));
	}
	
	public void Show(object command, UIStack stack, object lastResult) {
        if (!started) {
            Start();
        }
        // A direct cast, so a command of another type throws here instead of being ignored.
        cmd = (Cmd)command;
        this.stack = stack;

        mGo.SetActive(true);

        RenderContent();
        
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    public void Hide() {
        if (!started) {
            Start();
        }
        cmd = null;
        stack = null;

        mGo.SetActive(false);

        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim) {
        yield break;
    }

    public object Command {
        get {
            return cmd;
        }
    }

    private void RenderContent()
    {
        if (!started)
        {
            Start();
        }
        txtContent.SetTextEx(cmd.info);
        txtInput.SetTextEx(cmd.input);
        txtInput.SetDefaultTextEx(cmd.tip);
    }

    void OnOkClick() {
		// Writes the trimmed text back into cmd; if it is empty and allowEmpty is false, nothing
		// is returned and the dialog stays open.
		cmd.input = StringUtil.TrimSpace(txtInput.text);
        if (cmd.input.Length > 0 || cmd.allowEmpty) {
            stack.PopAndReturn(new Result(cmd.input));
        }
    }
}
