/*
 * Acts as the scene's dialog view: on awake it resolves the dialogs, icon-tip and hit components
 * from the assigned objects and registers itself with the SceneMiniUI instance. It then forwards
 * each show or hide request to one of those components. Message, yes/no and combo requests go to
 * the dialogs component, and the caller's callback is attached to the wait object it returns.
 * Icon-tip and float-message requests are dropped when their component was not found.
 */
using System;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

// Main UI.
public class GUIMini : MonoBehaviour, UiDialogView {	
	[HasComponent(typeof(GUIMiniDialogs))]
	public GameObject		dialogs;
	
	[HasComponent(typeof(GUIMainIconTip))]
	public GameObject		icon_tip;
	
	[HasComponent(typeof(GUIMainHit))]
	public GameObject 		hit;

	private GUIMiniDialogs uiDialogs;

	private GUIMainIconTip  uiIconTip;
	
	private GUIMainHit 		uiHit;
	
	private void Awake()
	{
		uiDialogs 	= dialogs.GetComponent<GUIMiniDialogs>();
		uiIconTip 	= icon_tip.GetComponentEx<GUIMainIconTip>();
		uiHit		= hit.GetComponentEx<GUIMainHit>();
		Bean<SceneMiniUI>.Instance.OnSceneAwake(this);
	}

	private void OnDestroy()
	{
		Bean<SceneMiniUI>.Instance.OnSceneDestroy();
	}
	
	public void ShowMessageBox(string msg, Action onOk)
	{
		uiDialogs.ShowDialogMessage(msg).OnFinish(onOk);
	}
	
	public void ShowDialogYesNo(string msg, string yes, string no, Action<bool> onOk)
	{
		uiDialogs.ShowDialogYesNo(msg, yes, no).OnFinish(onOk);
	}
	
	public void ShowDialogCombo(string msg, string yes, string tip, string[] options, int option, Action<int> onOk)
	{
		// The dialogs method takes the tip last, after the options and the selected option.
		uiDialogs.ShowDialogCombo(msg, yes, options, option, tip).OnFinish(onOk);
	}

	public void ShowLoading(Func<string> msg, bool isLoadingScene)
	{
		uiDialogs.ShowLoading(msg, isLoadingScene);
	}

	public void ShowIconTip(UIIconTip tip, bool forClick = false, bool elsewhereClickToHide = false, 
		UIFollowTouchPosition.Direction direction = UIFollowTouchPosition.Direction.All)
	{
		if (uiIconTip) {
			// A null tip hides the current tip instead of showing one.
			if (tip == null)
				uiIconTip.HideIconTip();
			else
				uiIconTip.ShowIconTip(tip, forClick, elsewhereClickToHide, direction);
		}
	}

	public void HideIconTip()
	{
		if (uiIconTip) {
			uiIconTip.HideIconTip();
		}
	}
	
	public void HideLoading()
	{
		uiDialogs.HideLoading();
	}	
		
	public void ShowFloatMessage(String msg)
	{
		if (uiHit) {
			uiHit.Show(msg);
		}
	}
	
	public void HideFloatMessage()
	{
		if (uiHit) {
			uiHit.Hide();
		}
	}
}
