/*
 * A screen for writing a mail to one friend, pushed onto the main menu's UI stack with a Cmd that
 * names the recipient. Show runs the lazy Start setup, takes in the Cmd, and restores any draft
 * text before it activates the object. Submit starts a coroutine that checks the text, commits it
 * through MailMan and reports the result with alerts. The Command getter copies the current input
 * back into the Cmd, so a later Show with that Cmd refills the draft.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUISendMail : MonoBehaviour, IUIElem, IUITitle
{
	/// <summary>
	/// Carries the recipient and the draft text. The Command getter writes text back, and
	/// HandleCommand copies it into the input field.
	/// </summary>
	public class Cmd
	{
		public DataFriend Friend { get; private set; }
		public string text;
		
		public Cmd(DataFriend friend)
		{
			this.Friend = friend;
		}
	}

	public UILabel labelSendTo;
	public UILabel labelContent;
	public UILabel labelPlaceHolder;
	public UIInput text;

	public UILabel buttonSubmitText;
	public Collider buttonSubmit;

	public UILabel buttonCancelText;
	public Collider buttonCancel;	

	private Cmd cmd;
	/// <summary>
	/// Show and Hide call Start directly, possibly before Unity does, so this flag makes the label
	/// and click-handler setup run only once per instance.
	/// </summary>
	private bool started = false;

	protected void
	Start()
	{
		if (this.started) {
			return;
		}
		this.started = true;
		
		this.labelContent.text = Locale.L("mainmenu.social.sendmail.content");
		this.labelPlaceHolder.text = Locale.L("mainmenu.social.sendmail.placeholder");
		this.buttonSubmitText.text = Locale.L("mainmenu.social.sendmail.send");
		this.buttonCancelText.text = Locale.L("boot.general.cancel");
		this.Title = Locale.L("mainmenu.social.sendmail");

		this.buttonCancel.OnClick(() =>
		{
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		});

		this.buttonSubmit.OnClick(() =>
		{
			Co.Start(this.SubmitSendMail());
		});
	}
	
	/// <summary>
	/// An empty input shows an alert and returns without sending. On any result other than Accpet,
	/// only a failure alert is shown and the screen stays open with the text intact.
	/// </summary>
	private IEnumerator
	SubmitSendMail()
	{
		if (string.IsNullOrEmpty(this.text.text)) {
			yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.social.sendmail.contentempty")).Wait();
			yield break;
		}

		var r = Bean<MailMan>.Instance.CommitMailSend(this.cmd.Friend, this.text.text);
		yield return r.Wait();
		
		if (r.Result.type == CommitResult.Type.Accpet) {
			yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.social.sendmail.succ")).Wait();
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
		} else {
			yield return Bean<SceneMainMenu>.Instance.ShowAlert(Locale.L("mainmenu.social.sendmail.fail")).Wait();
		}
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
		// Start runs first so the labels are localized even when Show comes before Unity's own
		// Start.
		this.Start();

		// For an unsupported command, the screen navigates back and is never activated.
		if (!this.HandleCommand(command)) {
			LogMan.Warning("GUISendMail cannnot handle " + command);
			Bean<SceneMainMenu>.Instance.NavigatorReturn(null);
			return;
		}

		this.gameObject.SetActive(true);
	}

	private bool
	HandleCommand(object command)
	{
		// A null or foreign command fails the type test, so this returns false.
		if (command is Cmd) {
			this.cmd = command as Cmd;
			this.labelSendTo.text = Locale.L("mainmenu.social.sendmail.sendto", this.cmd.Friend.Rolename);
			this.text.text = this.cmd.text;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both show cases wait one frame before flying in and the hide cases do not. Every case then
	/// waits a frame and resets the animation state.
	/// </summary>
	public IEnumerator
	PlayAnimation(UIElemAnimation anim)
	{
		switch (anim) {
		case UIElemAnimation.ShowPushStack:
			yield return null;
			yield return AnimationController.Fly.FlyInFromRight(this.gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.ShowPopStack:
			yield return null;
			yield return AnimationController.Fly.FlyInFromLeft(this.gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.HidePushStack:
			yield return AnimationController.Fly.FlyOutToLeft(this.gameObject, 0.05f, 0.1f);
			break;
		case UIElemAnimation.HidePopStack:
			yield return AnimationController.Fly.FlyOutToRight(this.gameObject, 0.05f, 0.1f);
			break;
		}

		yield return null;
		GUIAnimationComponent.Reset(this.gameObject);
	}

	public ICollection<Type>
	GetCommandTypes()
	{
		return new List<Type> { typeof(Cmd) };
	}

	public void
	Hide()
	{
		this.Start();
		gameObject.SetActive(false);
	}
	
	public object Command
	{
		get {
			// Syncs the typed text into the Cmd before handing it out, so the draft survives
			// leaving and returning to this screen.
			this.cmd.text = this.text.text;
			return this.cmd;
		}
	}

	public string Title
	{
		get; private set;
	}
}
