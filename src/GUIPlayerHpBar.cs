/*
 * Shows the player's HP as a slider and a number, and animates changes. PlayHpChangeAni updates
 * the tracked HP at once, and Update tweens the display from the old value to the new one over 0.3
 * seconds. Meanwhile a floating +/- number is spawned and, for large losses, the fight view is
 * shaken. SetHp and SetMaxHp set values directly and cancel any running tween.
 */
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIPlayerHpBar : MonoBehaviour
{
    public GameObject hpGainEffect;
    /// <summary>
    /// 掉血特效
    /// </summary>
    public GameObject protoHurtNumber;
    /// <summary>
    /// 掉血特效时间
    /// </summary>
    public float hurtEffectTime;

    /// <summary>
    /// 回血特效
    /// </summary>
    public GameObject protoHealNumber;
    /// <summary>
    /// 回血特效时间
    /// </summary>
    public float healEffectTime;

    public UIGradientLabel.GradientParams normalColor;
    public UIGradientLabel.GradientParams negativeColor;

    /// <summary>
    /// 血条比例
    /// </summary>
    public UISlider slider;
    /// <summary>
    /// 血条数值
    /// </summary>
    public UILabel label;

    long hpNow;
    long hpMax;

    const float HP_ANI_TIME = 0.3f;
    bool isPlayHpChangeAni;
    float hpChangeAniStartTime;
    long fromHp;
    long toHp;

    GUIFight gui;

    public void Start()
    {
        // 1000 steps give the bar a resolution of 0.1% of max HP.
        slider.numberOfSteps = 1000;
    }

    public void Update()
    {
        if (isPlayHpChangeAni)
        {
            float passed = Time.time - hpChangeAniStartTime;
            // Mathf.Lerp clamps f to 0..1, so once 0.3 s have passed hp equals toHp exactly and
            // the check below ends the tween. For example, going from 800 to 650, hp is 725 after
            // 0.15 s.
            float f = passed / HP_ANI_TIME;
            float hp = Mathf.Lerp(fromHp, toHp, f);
            slider.sliderValue = hp / hpMax;
            label.text = ((long)hp).ToString();
            // Zero or negative HP uses the negative gradient.
            label.SetGradientEx(hp > 0 ? normalColor : negativeColor);
            if (Mathf.Abs(hp - toHp) <= float.Epsilon)
            {
                isPlayHpChangeAni = false;
                hpGainEffect.SetActive(false);
            }
        }
    }

    public void Init(GUIFight gui)
    {
        this.gui = gui;
    }

    public void PlayHpChangeAni(long change)
    {
        if (change == 0)
        {
            return;
        }

        SceneFight.Instance.NotifyAnimationCheckpoint("BeforePlayerHpChange", gameObject);

        fromHp = hpNow;
        // hpNow takes the final value at once. A second change during a tween therefore starts
        // from the target, not from the value on screen.
        hpNow = toHp = hpNow + change;
        isPlayHpChangeAni = true;
        hpChangeAniStartTime = Time.time;

        Co.Start(HpGainOrLoseNumberAnim(change));
        // A gain lights the gain effect until the tween ends. A loss shakes the view only when it
        // exceeds the configured percent of max HP, computed in integer math: with max 1000, a
        // loss of 159 gives 15.
        if (change > 0)
        {
            hpGainEffect.SetActive(true);
        }
        else if (-change * 100 / hpMax > Config.fightani.shake_damage_percent)
        {
            Co.Start(Shake());
        }
    }

    System.Collections.IEnumerator Shake()
    {
        GUIShaker shaker = gui.uiShaker;
        shaker.amplitude = 0.5f;
        shaker.IsPlaying = true;
        // Shakes at full amplitude for 0.2 s, then eases to zero over the next 0.2 s.
        yield return new WaitForSeconds(0.2f);
        try
        {
            float st = Time.time;
            while (Time.time < st + 0.2f)
            {
                float amp = Mathf.SmoothStep(0.5f, 0, (Time.time - st) / 0.2f);
                shaker.amplitude = amp;
                yield return null;
            }
        }
        finally
        {
            if (shaker != null)
            {
                shaker.IsPlaying = false;
            }
        }
    }

    System.Collections.IEnumerator HpGainOrLoseNumberAnim(long gainOrLose)
    {
        // Zero picks the heal prefab, though PlayHpChangeAni never passes zero.
        GameObject go = GameObject.Instantiate(gainOrLose >= 0 ? protoHealNumber : protoHurtNumber) as GameObject;
        if (go == null)
        {
            yield break;
        }

        try
        {
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            UILabel text = go.GetComponentInChildrenEx<UILabel>();
            if (text != null)
            {
                // Negative values already carry their minus sign, so only gains get a prefix.
                if (gainOrLose > 0)
                {
                    text.text = "+" + gainOrLose;
                }
                else
                {
                    text.text = gainOrLose.ToString();
                }
            }

            yield return new WaitForSeconds(gainOrLose >= 0 ? healEffectTime : hurtEffectTime);
        }
        finally
        {
            // The number is destroyed after its effect time, or earlier if the coroutine is
            // stopped.
            Destroy(go);
        }
    }

    public void SetHp(long hp)
    {
        hpNow = hp;
        if (isPlayHpChangeAni)
        {
            isPlayHpChangeAni = false;
            hpGainEffect.SetActive(false);
        }
        // Clamped to max here, whereas PlayHpChangeAni applies the change without clamping.
        if (hpNow > hpMax)
        {
            hpNow = hpMax;
        }
        slider.sliderValue = (float)hpNow / hpMax;
        label.text = hpNow.ToString();
    }

    public void SetMaxHp(long maxHp)
    {
        hpMax = maxHp;
        if (hpNow > hpMax)
        {
            hpNow = hpMax;
        }
        // Re-clamps current HP so that lowering the max never leaves the bar above full.
        slider.sliderValue = (float)hpNow / hpMax;
        label.text = hpNow.ToString();
    }
}
