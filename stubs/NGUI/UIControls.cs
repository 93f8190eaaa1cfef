// Stand-in for the NGUI 2 toolkit (not the real library): slider, scroll bar, input field, popup list and buttons.
// They hold their values and tell their listeners; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public int numberOfSteps = 0;
	float mValue = 1f;

	// 0..1; with steps, snapped to the nearest of numberOfSteps evenly spaced values.
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = (float)Mathf.RoundToInt(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			mValue = v;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public UISprite background;
	public UISprite foreground;
	public OnScrollBarChange onChange;
	float mScroll = 0f;
	float mSize = 1f;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public float scrollValue
	{
		get { return mScroll; }
		set { float v = Mathf.Clamp01(value); if (mScroll != v) { mScroll = v; if (onChange != null) onChange(this); } }
	}

	public float barSize
	{
		get { return mSize; }
		set { float v = Mathf.Clamp01(value); if (mSize != v) { mSize = v; if (onChange != null) onChange(this); } }
	}

	// The alpha of the bar's two sprites.
	public float alpha
	{
		get { return background != null ? background.alpha : (foreground != null ? foreground.alpha : 1f); }
		set { if (background != null) background.alpha = value; if (foreground != null) foreground.alpha = value; }
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars = 0;
	string mText = "";
	string mDefault = "";

	// What was typed. Shown on the label; the default text shows while it is empty.
	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (maxChars > 0 && v.Length > maxChars) v = v.Substring(0, maxChars);
			mText = v;
			if (label != null) label.text = v.Length == 0 ? mDefault : v;
		}
	}

	public string defaultText
	{
		get { return mDefault; }
		set { mDefault = value ?? ""; if (label != null && mText.Length == 0) label.text = mDefault; }
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string selection;
}

public class UIButton : MonoBehaviour
{
	// A button is enabled while its collider is.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string disabledSprite;

	// Enabled with its collider; the target sprite shows the normal or the disabled image.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c == null) return;
			c.enabled = value;
			string name = value ? normalSprite : disabledSprite;
			if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
		}
	}
}
