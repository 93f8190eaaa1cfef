using System;
using Dravonix;
using UnityEngine;
using Dravonix.Unity;

public class NumberTweener : MonoBehaviour
{
    long numberStart;
    long numberEnd;
    float timeToShow;
    UILabel label;
    float startTime;
    bool isInited;
    Action callback;
    bool fadeOut;

    void Start()
    {
    }

    public void Init(long numberStart, long numberEnd, float timeToShow, bool fadeOut = false)
    {
        label = GetComponent<UILabel>();
        label.alpha = 1;
        this.numberStart = numberStart;
        this.numberEnd = numberEnd;
        this.timeToShow = timeToShow;
        startTime = Time.time;
        label.text = numberStart.ToString();
        isInited = true;
        this.fadeOut = fadeOut;
    }

    void Update()
    {
        if (!isInited)
        {
            return;
        }

        float passed = Time.time - startTime;
        // The value is computed as a long, and is set to numberEnd exactly once timeToShow
        // has passed.
        float t = passed / timeToShow;
        long num = t >= 1 ? numberEnd : numberStart + (long)((numberEnd - numberStart) * (double)Mathf.Clamp01(t));
        label.text = num.ToString();

        // num reaches numberEnd once timeToShow has passed, and the
        // component then removes itself.
        if (num == numberEnd)
        {
            if (fadeOut)
            {
                // The fade is started on the label's GameObject, so it keeps running after this
                // component is destroyed.
                TweenAlpha.Begin(label.gameObject, 0.35f, 0);
            }

            isInited = false;
            Destroy(this);
        }

    }
}
