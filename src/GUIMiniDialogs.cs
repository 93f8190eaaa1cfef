/*
 * Shows modal dialogs: message, yes/no and combo dialogs are pushed onto a UIStack, while the
 * loading dialog is tracked by a flag and shown only when that stack is empty. Each public call
 * first runs Start through StartAndPrepareToShow, so it works even before Unity has called Start.
 * Every stack change and loading change ends in UpdateView, which shows or hides the loading
 * dialog and turns on the back-blocking collider while any dialog is up. Clicking that collider
 * closes the top dialog only if it is a plain message or a yes/no dialog.
 */
using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// Main UI's dialogs to notify users.
public class GUIMiniDialogs : MonoBehaviour {
	public GameObject dialogLoading;
	public GameObject dialogMessage;
	public GameObject dialogMessageYesNo;
	public GameObject dialogCombo;
	public Collider colldierLockBack;
	
	private GUIMainDialogLoading uiDialogLoading;
	private GUIMainDialogMessage uiDialogMessage;
	private GUIMainDialogMessageYesNo uiDialogMessageYesNo;
	private GUIMainDialogCombo uiDialogCombo;
	private GameObject mGo;
	private GameObject mGoColliderLockBack;
	private UIStack uiStack;
	/// <summary>
	/// Guards Start, which may run from a public call before Unity's own call.
	/// </summary>
	private bool started;

	 // Loading dialog				
	private bool inLoading;
	private Func<string> loadingMsg;
	private bool isLoadingScene;
	
	private void Start()
	{
		if (started) {
			return;
		}
		mGo = gameObject;
		mGo.SetActiveEx(true);	

		uiDialogLoading = dialogLoading.GetComponent<GUIMainDialogLoading>();
		
		uiDialogMessage = dialogMessage.GetComponent<GUIMainDialogMessage>();
		uiDialogMessageYesNo = dialogMessageYesNo.GetComponent<GUIMainDialogMessageYesNo>();
		uiDialogCombo = dialogCombo.GetComponent<GUIMainDialogCombo>();

		mGoColliderLockBack = colldierLockBack.gameObject;
		colldierLockBack.OnClick(OnCancel);
		
		started = true;
		// Only the three stacked dialog views go to the factory; the loading dialog stays outside
		// the stack.
		uiStack = new UIStack(new OnStateUIFactory(uiDialogMessage, uiDialogMessageYesNo, uiDialogCombo));
		uiStack.OnStackChange += UpdateView;
		UpdateView();
	}
	
	public void ShowLoading(Func<string> msg, bool isLoadingScene)
	{
		StartAndPrepareToShow();
		inLoading = true;
		loadingMsg = msg;
		this.isLoadingScene = isLoadingScene;
		UpdateView();
	}
	
	public void HideLoading()
	{
		StartAndPrepareToShow();
		inLoading = false;
		UpdateView();
	}
	
	public WaitResult ShowDialogMessage(string info)
	{
		StartAndPrepareToShow();
		WaitResult wait = new WaitResult();
		// The closing result is ignored, so the wait finishes on any close, including a pop from
		// the back collider.
		uiStack.PushAndShow(new GUIMainDialogMessage.Cmd(info), o => { wait.SetFinish(); }, null);
		return wait;
	}
	
	public WaitResult<bool> ShowDialogYesNo(string info, string yes, string no)
	{
		StartAndPrepareToShow();
		WaitResult<bool> wait = new WaitResult<bool>();
		uiStack.PushAndShow(
			new GUIMainDialogMessageYesNo.Cmd(info, yes, no), 
			o => { 
				var result = o as GUIMainDialogMessageYesNo.Result;
				// A missing result or any option other than Yes finishes the wait as false.
				wait.SetFinish(result != null && result.option == GUIMainDialogMessageYesNo.Result.Option.Yes); 
		}, null);
		return wait;
	}
			
	public WaitResult<int> ShowDialogCombo(string info, string yes, string[] options, int index, string tip)
	{
		StartAndPrepareToShow();
		WaitResult<int> wait = new WaitResult<int>();
		uiStack.PushAndShow(
			new GUIMainDialogCombo.Cmd(info, yes, options, index, tip), 
			o => { 
				var result = o as GUIMainDialogCombo.Result;
				Global.Assert(result != null);
				wait.SetFinish(result.optionIndex); 
		}, null);
		return wait;
	}
	
	private void StartAndPrepareToShow()
	{
		if (!started) {
			Start();
		}
	}
	
	private void UpdateView()
	{
		UpdateLoadingView();
		UpdateLockState();
	}
	
	private void UpdateLoadingView()
	{
		// Loading waits under stacked dialogs: with inLoading true and one message pushed, the
		// loading dialog stays hidden until the stack empties.
		SetDialogLoadingVisible(inLoading && uiStack.Count == 0);
	}
	
	private void UpdateLockState()
	{
		mGoColliderLockBack.SetActiveEx(IsAnyDialogVisible());
	}
	
	private bool IsAnyDialogVisible()
	{
		return uiStack.Count > 0 || uiDialogLoading.IsVisible;
	}
	
	private void SetDialogLoadingVisible(bool visible)
	{
		if (visible && !IsLoadingDialogVisible()) {
			StartAndPrepareToShow();
			uiDialogLoading.Show(new GUIMainDialogLoading.Cmd(loadingMsg, isLoadingScene), null, null);
		} else if (!visible && IsLoadingDialogVisible()) {
			uiDialogLoading.Hide();
		}
	}
	
	private bool IsLoadingDialogVisible()
	{
		return uiDialogLoading != null && uiDialogLoading.IsVisible;
	}
	
	private void OnCancel()
	{
		if (uiStack.Count > 0 && uiStack.Top != null) {
			if (uiStack.Top.Command is GUIMainDialogMessageYesNo.Cmd ||
			    uiStack.Top.Command is GUIMainDialogMessage.Cmd) {
				uiStack.PopAndReturn(null, false, null);
			}
		}
	}
}
