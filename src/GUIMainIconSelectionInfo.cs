/*
 * Drives an info bar with a cost label, an info label, and clear and submit buttons whose handlers
 * are supplied by callers. Start wires each button once to a dispatcher that invokes the currently
 * stored action, so SetButtonClear and SetButtonSubmit can swap handlers at any time. SetActive
 * runs Start first because mGo is null until then.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainIconSelectionInfo : MonoBehaviour
{
	public UILabel money;
	public UILabel info;
	public UILabel submitLabel;
	public UILabel clearLabel;
	public UIImageButton clear;
	public UIImageButton submit;

	bool started = false;
	GameObject mGo;

	System.Action OnClearClickAction;
	System.Action OnSumbitClickAction;

	void Start()
	{
		if (!this.started)
		{
			this.started = true;
			mGo = this.gameObject;

			// The lambdas read the stored action at click time, so handlers set later still take
			// effect.
			clear.OnClick(() => { this.OnClearClick(); });
			submit.OnClick(() => { this.OnSumbitClick(); });
		}
	}

	public void SetActive(bool active)
	{
		if (!started)
		{
			this.Start();
		}
		mGo.SetActive(active);
	}

	public void SetInfo(string strInfo)
	{
		info.SetTextEx(strInfo);
	}

	public void SetMoneyCost(int cost)
	{
		this.money.SetTextEx(cost);
	}

	public void SetButtonClear(bool enable, System.Action OnClick)
	{
		clear.SetEnabledEx(enable);
		OnClearClickAction = OnClick;
	}

	public void SetButtonClearLabel(string label)
	{
		this.clearLabel.text = label;
	}

	public void SetButtonSubmit(bool enable, System.Action OnClick)
	{
		submit.SetEnabledEx(enable);
		OnSumbitClickAction = OnClick;
	}

	public void SetButtonSubmitLabel(string label)
	{
		this.submitLabel.text = label;
	}

	/// <summary>
	/// When no action is set, a click does nothing.
	/// </summary>
	void OnClearClick()
	{
		if (OnClearClickAction != null)
			OnClearClickAction();
	}

	void OnSumbitClick()
	{
		if (OnSumbitClickAction != null)
			OnSumbitClickAction();
	}
}
