/*
 * Shows a level-up dialog for the LevelUpTracker passed in its Cmd. Show registers for escape and,
 * if the tracker reports a level-up, activates the dialog and runs ShowLevelUpRoutine under a
 * breaker; otherwise it closes straight away. OK, the cancel collider and escape all go through
 * OnCancelClick, which does nothing while the breaker exists and is not broken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public partial class GUIMainDialogLevelUp : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
	public class Cmd
	{
		public LevelUpTracker lvTracker;

		public Cmd(LevelUpTracker lvTracker)
		{
			this.lvTracker = lvTracker;
		}
	}

	public Collider okButton;
	public Collider cancelCollider;

	public GameObject levelRoot;
	public GameObject maxFriendRoot;
	public GameObject maxSpRoot;

	public UILabel levelOld;
	public UILabel levelNew;
	public UILabel levelInc;

	public UILabel maxFriendOld;
	public UILabel maxFriendNew;
	public UILabel maxFriendInc;

	public UILabel maxSpOld;
	public UILabel maxSpNew;
	public UILabel maxSpInc;

	public float[] levelUpItemsPositionY;

	private bool isStarted;
	private Cmd cmd;
	private UIStack stack;
	private Co.Breaker levelUpBreaker;

	private static readonly Type[] COMMAND_TYPES = new Type[] 
	{ 
		typeof(Cmd),
	};

	private void Start()
	{
		if (isStarted)
		{
			return;
		}
		
		isStarted = true;
		okButton.ResetOnClick();
		okButton.OnClick(OnOkClick);
	}

	private void OnOkClick()
	{
		OnCancelClick();
	}

	public bool OnEscape()
	{
		OnCancelClick();
		return true;
	}

	protected void OnEnable()
	{
		RefreshCommonColliderClick();
	}

	/// <summary>
	/// Breaking the routine on disable lets a later OnCancelClick close the dialog instead of being
	/// blocked.
	/// </summary>
	protected void OnDisable()
	{
		if (levelUpBreaker != null)
		{
			levelUpBreaker.Break();
		}
		Bean<UITipMan>.Instance.HideIconTip();
	}

	private void RefreshCommonColliderClick()
	{
		cancelCollider.ResetOnClick();
		cancelCollider.OnClick(OnCancelClick);
	}

	/// <summary>
	/// The stack is popped with null; without a stack nothing happens.
	/// </summary>
	private void OnCancelClick()
	{
		if (levelUpBreaker != null
			&& !levelUpBreaker.isBroken)
		{
			return;
		}
		if (this.stack != null)
		{
			this.stack.PopAndReturn(null);
		}
	}

	public void Show(object command, UIStack stack, object lastResult)
	{
		Start();
		cmd = command as Cmd;
		this.stack = stack;
		Singleton<UIEscapeMan>.Instance.Push(this);

		if (cmd.lvTracker != null
			&& cmd.lvTracker.IsLevelUp)
		{
			base.gameObject.SetActiveEx(true);
			Co.Start(ShowLevelUpRoutine(cmd.lvTracker), out levelUpBreaker);
		}
		else
		{
			// With no level-up, the dialog pops itself without ever being activated.
			this.OnCancelClick();

		}

	}

	public IEnumerator PlayAnimation(UIElemAnimation anim)
	{
		yield break;
	}

	public ICollection<Type> GetCommandTypes()
	{
		return COMMAND_TYPES;
	}

	public object Command
	{
		get { return cmd; }
	}

	/// <summary>
	/// stack and cmd are cleared, so OnCancelClick after hiding does nothing.
	/// </summary>
	public void Hide()
	{
		base.gameObject.SetActiveEx(false);
		stack = null;
		cmd = null;

		Singleton<UIEscapeMan>.Instance.Remove(this);
	}
}
