// Stand-in for the NGUI 2 toolkit (not the real library): real-time delta, tweens and SpringPanel. They run in
// Update over their duration and land exactly on their end values.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mRealTimeDelta = 0f;
	float mLastTime = 0f;
	bool mTimeStarted = false;

	public float realTimeDelta { get { return mRealTimeDelta; } }

	protected virtual void OnEnable() { mTimeStarted = false; }

	// Seconds of real time since the last call (0 on the first, at most 1).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		mRealTimeDelta = mTimeStarted ? Mathf.Clamp(now - mLastTime, 0f, 1f) : 0f;
		mTimeStarted = true;
		mLastTime = now;
		return mRealTimeDelta;
	}
}

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public bool steeperCurves = false;
	public OnFinished onFinished;

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted = false;
	float mStartTime = 0f;

	public float tweenFactor { get { return mFactor; } }

	protected void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = now + delay; }
		if (now < mStartTime) return;

		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
			mFactor = Mathf.Clamp01(mFactor);
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Disabled first, so that a Begin from onFinished starts the tween again.
			enabled = false;
			OnFinished done = onFinished;
			if (done != null) done(this);
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: v = steeperCurves ? v * v * v : v * v; break;
			case Method.EaseOut: { float r = 1f - v; v = 1f - (steeperCurves ? r * r * r : r * r); break; }
			case Method.EaseInOut: v = steeperCurves ? v * v * v * (v * (6f * v - 15f) + 10f) : v * v * (3f - 2f * v); break;
		}
		OnUpdate(v, isFinished);
	}

	// Goes back to the start (the end when playing backwards) and waits for the delay again.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Gets or adds the tween on go and starts it from the beginning, forward, once.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	protected static void Finish(UITweener comp)
	{
		if (comp.duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		Finish(comp);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		Finish(comp);
		return comp;
	}
}

// Tweens the alpha of the panel on the object, else of the first widget on it or under it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			UIWidget w = GetComponentInChildren<UIWidget>();
			return w != null ? w.alpha : 1f;
		}
		set
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) { p.alpha = value; return; }
			UIWidget w = GetComponentInChildren<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = from * (1f - factor) + to * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		Finish(comp);
		return comp;
	}

	// From a given alpha instead of the current one.
	public static TweenAlpha Begin(GameObject go, float duration, float from, float to)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.alpha = from;
		Finish(comp);
		return comp;
	}
}

// Moves a panel's object towards a target with a spring and shifts its clip area back, so what is shown scrolls.
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		Transform t = transform;
		Vector3 before = t.localPosition;
		float k = 1f - (float)System.Math.Exp(-strength * delta);
		Vector3 after = before + (target - before) * k;
		bool done = (target - after).magnitude < 0.01f;
		if (done) after = target;
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			panel.clipRange = new Vector4(cr.x - (after.x - before.x), cr.y - (after.y - before.y), cr.z, cr.w);
		}
		if (done)
		{
			enabled = false;
			OnFinished cb = onFinished;
			if (cb != null) cb();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
