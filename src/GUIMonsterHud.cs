/*
 * Shows one monster's overlay in the fight: its HP bar, the rounds until it acts, its debuffs, a
 * skill shout and floating HP-change numbers. InitMonster binds a DataMonster. PlayHpChangeAni
 * changes that data's hp and starts an HP bar tween, which Update advances every frame. Clicks and
 * hold-hover are passed on through the two events, and hover is released with false when the bar
 * hides or the object is disabled. Floating numbers are laid out from hurtNumberList, whose count
 * sets each new number's position and depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using LitJson;
using System.Runtime.CompilerServices;

public class GUIMonsterHud : MonoBehaviour
{
    public event Action OnMonsterClick;
    public event Action<bool> OnMonsterHoldHover;

    public UISlider slider;
    public UILabel round;
    public GameObject protoMonsterHurtNumber;
    public GameObject skillShout;
    public GameObject hpBar;
    public UILabel skillShoutLabel;
    public GameObject roundTab;
    [HasComponent(typeof(GUIDebuffList))]
    public GameObject debuffList;

    DataMonster data;

    /// <summary>
    /// Start and end HP of the running bar tween.
    /// </summary>
    long hpFrom, hpTo;
    bool isPlayHpChangeAni;
    float hpChangeAniStartTime;
    const float HpAniTime = 0.6f;

    /// <summary>
    /// Live floating numbers. Removed ones are set to null instead of being taken out, so the count
    /// keeps growing until all of them are gone.
    /// </summary>
    readonly List<GameObject> hurtNumberList = new List<GameObject>();

    const string SliderRedSprite = "common_progress_a07_foreground";
    const string SliderGreenSprite = "common_progress_a04_foreground";
    const string SliderBlueSprite = "common_progress_a03_foreground";
    const string SliderYellowSprite = "common_progress_a05_foreground";
    const string SliderPurpleSprite = "common_progress_a06_foreground";

    int index;
    public int Index { get { return index; } }
    public DataMonster Data { get { return data; } }

    GUIFight fight;
    GUIDebuffList uiDebuffList;

    private void Awake()
    {
        uiDebuffList = debuffList.GetComponentEx<GUIDebuffList>();
        LocateChildComponent.UpdateEmptyTags(this, transform);
        // Lets the slider take 1000 distinct positions.
        slider.numberOfSteps = 1000;
    }

    /// <summary>
    /// A monster with no HP hides the bar at once and clears its debuffs. Otherwise the bar fades
    /// in at hp / HpMax and the round, color and debuffs are set. index is updated only for a
    /// living monster.
    /// </summary>
    public void InitMonster(GUIFight fight, DataMonster monster)
    {
        this.fight = fight;
        data = monster;
        if (data.hp <= 0)
        {
            HideHpBar(true);
            uiDebuffList.ClearAllDebuff();
        }
        else
        {
            Co.Start(AnimationController.Fade.FadeIn(hpBar, 0.3f, true, 1));
            slider.sliderValue = (float)data.hp / data.HpMax;
            ChangeRound();
            index = monster.index;
            SetupSliderColor(monster.Conf.cell_type);
            uiDebuffList.SetDebuffList(monster.debuffList);
        }
        AnimationController.Fade.Reset(skillShout, false);
    }

    public void OnMonsterOver()
    {
        HideHpBar(false);
        uiDebuffList.ClearAllDebuff();
    }

    protected void OnClick()
    {
        if (OnMonsterClick != null)
        {
            OnMonsterClick();
        }
    }

    protected void OnHoldHover(bool isHover)
    {
        // Hover is passed on only while the monster has HP.
        if (data.hp > 0 && OnMonsterHoldHover != null)
        {
            OnMonsterHoldHover(isHover);
        }
    }

    /// <summary>
    /// Sends a release so listeners are not left in the hover state when this object is disabled.
    /// </summary>
    protected void OnDisable()
    {
        if (OnMonsterHoldHover != null)
        {
            OnMonsterHoldHover(false);
        }
    }

    void Update()
    {
        if (isPlayHpChangeAni)
        {
            // Mathf.Lerp clamps percent to 1, so after HpAniTime (0.6 s) the bar rests at hpTo.
            // The flag clears once the lerped value reaches hpTo.
            float t = Time.time - hpChangeAniStartTime;
            float percent = t / HpAniTime;
            float hpChange = Mathf.Lerp(hpFrom, hpTo, percent);

            slider.sliderValue = (hpChange / data.HpMax);
            if (Mathf.Abs(hpChange - hpTo) <= float.Epsilon)
            {
                isPlayHpChangeAni = false;
            }
        }
    }

    /// <summary>
    /// A negative round count hides the tab. Otherwise the label shows the count plus one, so 0
    /// reads as 1.
    /// </summary>
    public void ChangeRound()
    {
        int roundToAction = Data.GetRoundToAction();
        roundTab.SetActive(roundToAction >= 0);
        round.text = (roundToAction + 1).ToString();
    }

    /// <summary>
    /// Changes data.hp at once and animates only the bar. The result is capped at HpMax but has no
    /// lower bound. Example: hp 50, max 100 and change +70 give 100, and the bar tweens 50→100.
    /// </summary>
    public void PlayHpChangeAni(long change)
    {
        hpFrom = data.hp;
        data.hp += change;
        data.hp = data.hp > data.HpMax ? data.HpMax : data.hp;
        hpTo = data.hp;
        isPlayHpChangeAni = true;
        hpChangeAniStartTime = Time.time;
    }

    public void AddDebuff(int debuffId)
    {
        uiDebuffList.AddDebuff(debuffId);
    }

    public void RemoveDebuff(int debuffId)
    {
        uiDebuffList.RemoveDebuff(debuffId);
    }

    public void SetRound(int value)
    {
        if (Data.round != value)
        {
            Data.round = value;
            ChangeRound();
        }
    }

    public void AddRound()
    {
        SetRound(Data.round + 1);
    }

    /// <summary>
    /// Releases hover first. immediate hides the bar at once instead of fading it over 0.3 s.
    /// </summary>
    public void HideHpBar(bool immediate)
    {
        if (OnMonsterHoldHover != null)
        {
            OnMonsterHoldHover(false);
        }
        if (!immediate)
        {
            Co.Start(AnimationController.Fade.FadeOut(hpBar, 0.3f, true));
        }
        else
        {
            AnimationController.Fade.Reset(hpBar, false);
        }
    }

    public void ShowAttackAlert()
    {
        round.text = Locale.L("fight.about.to.attack");
    }

    /// <summary>
    /// Timeline: the number moves from a height of 50 to its slot in 0.15 s, then the
    /// AfterMonsterHit checkpoint is sent. The number holds for 1.8 s, fades over 0.2 s and is
    /// removed. Life-type changes get a leading plus sign.
    /// </summary>
    public IEnumerator PlayMonsterHpNumberAni(long change, CellType cellType)
    {
        GameObject number = protoMonsterHurtNumber.CloneAt(transform, false);
        Vector3 moveFrom = new Vector3(0f, 50f, 0f);
        Vector3 moveTo = moveFrom + GetNextHpNumberPos();
        number.transform.localPosition = moveFrom;
        number.transform.localRotation = Quaternion.identity;
        number.transform.localScale = Vector3.one;
        var label = number.GetComponentInChildrenEx<UILabel>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);
        fight.SetFontForCellType(cellType, label);
        label.text = cellType == CellType.CELL_TYPE_LIFE ? "+" + change : change.ToString();
        AddHpNumber(label, number);
        TweenPosition.Begin(number, 0.15f, moveTo);
        yield return new WaitForSeconds(0.15f);
        Bean<SceneFight>.Instance.NotifyAnimationCheckpoint("AfterMonsterHit", gameObject);
        yield return new WaitForSeconds(1.8f);
        TweenAlpha.Begin(number, 0.2f, 0f);
        yield return new WaitForSeconds(0.2f);
        RemoveHpNumber(number);
    }

    public IEnumerator ShoutAnim(string shout)
    {
        skillShoutLabel.SetTextEx(shout);
        yield return AnimationController.Fade.FadeIn(skillShout, 0.3f, true, 1);
        yield return new WaitForSeconds(2.2f);
        yield return AnimationController.Fade.FadeOut(skillShout, 0.3f, true);
    }

    /// <summary>
    /// Places numbers on arcs above the monster, six per arc, at angles from 135° down to 45°
    /// measured from +x. Odd slots sit 30 further out, and each later arc sits 60 further out.
    /// Example: count 0 gives 135° and r 80, about (-56.6, 56.6); count 1 gives 117° and r 110;
    /// count 7 is slot 1 of arc 1, with r 170.
    /// </summary>
    private Vector3 GetNextHpNumberPos()
    {
        int count = hurtNumberList.Count;
        const int NumberOfHpNumberInOneCircle = 6;
        const float HpNumberStartR = 80;
        const float HpNumberStartAngle = 45;
        const float HpNumberSwingR = 30;
        const float HpNumberAngleRange = 90;
        const float HpNumberRStep = 60;

        int indexInCircle = count % NumberOfHpNumberInOneCircle;
        int circleIndex = count / NumberOfHpNumberInOneCircle;
        float angleDegree = HpNumberStartAngle + HpNumberAngleRange * indexInCircle / (NumberOfHpNumberInOneCircle - 1);
        float angle = Mathf.PI - angleDegree * Mathf.Deg2Rad;
        float r = HpNumberStartR + HpNumberRStep * circleIndex + (indexInCircle % 2) * HpNumberSwingR;
        return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * r;
    }

    /// <summary>
    /// Later numbers get a higher depth, so they draw over earlier ones.
    /// </summary>
    private void AddHpNumber(UILabel label, GameObject number)
    {
        label.depth = hurtNumberList.Count;
        hurtNumberList.Add(number);
    }

    /// <summary>
    /// The list is cleared only once every slot is null, which resets positions and depths for the
    /// next burst.
    /// </summary>
    private void RemoveHpNumber(GameObject number)
    {
        int index = hurtNumberList.IndexOf(number);
        if (index != -1)
        {
            hurtNumberList[index] = null;
        }
        GameObject.Destroy(number);
        if (hurtNumberList.Count(o => o != null) == 0)
        {
            hurtNumberList.Clear();
        }
    }

    /// <summary>
    /// Any other cell type passes a null sprite name.
    /// </summary>
    private void SetupSliderColor(CellType cellType)
    {
        string spriteName = null;
        switch (cellType)
        {
        case CellType.CELL_TYPE_RED:
            spriteName = SliderRedSprite;
            break;
        case CellType.CELL_TYPE_GREEN:
            spriteName = SliderGreenSprite;
            break;
        case CellType.CELL_TYPE_BLUE:
            spriteName = SliderBlueSprite;
            break;
        case CellType.CELL_TYPE_YELLOW:
            spriteName = SliderYellowSprite;
            break;
        case CellType.CELL_TYPE_PURPLE:
            spriteName = SliderPurpleSprite;
            break;
        default:
            break;
        }
        slider.foreground.GetComponent<UISprite>().SetSpriteNameEx(spriteName, false);
    }
}
