/*
 * Drives one card slot in the fight UI: icon, colored border, an output number that pops when it
 * changes, skill cooldown display, and a 3D attack animation aimed at a monster. Init runs once,
 * guarded by a flag, and must come before SetData, which binds a DataFightCard. For an attack,
 * PlayAttackAnimation works out the target's offset and picks the left, middle or right clip.
 * Update then slides the attack base along that offset as the animated card moves toward
 * attackHitZ. Animation event 0 marks the hit: it finishes any pending WaitForAttackAnimationHit
 * and clears the number. Cooldown visuals follow FightServer.CanCastSkill for this card's index.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

using KeyValue = System.Collections.Generic.KeyValuePair<Dravonix.CellType, long>;

public class GUIFightCard : MonoBehaviour
{
	public UISprite iconSprite;
	public GameObject cdRoot;
	public GameObject cdNotReady;
	public GameObject cdReady;
	public UILabel labelCd;
	public GameObject skillWaitEffect;
	public UILabel labelNumber;
	public GameObject multiAttack;

	[NonSerialized]
	public Transform trans;

	public event Action<GUIFightCard> CardClicked;

	long currentNumber;
	int index;
	DataFightCard card;
	Vector3 scaleOrigianl;
	Vector3 scaleUp;
	Vector3 labelPosOriginal;
	Vector3 labelPosUp;
	Vector3 posUp;

	bool inited;

	public Animator attackAnimation;
	public string idleAnimationName;
	public string enterDungeonAnimationName;
	public string attackAnimationLeftName;
	public string attackAnimationMiddleName;
	public string attackAnimationRightName;
	public string attackAnimationAoeName;
	public float attackHitZ;
	public Transform attackBaseTransform;
	public Transform attackCardTransform;
	WaitResult waitForAttackAnimationHit;
	Vector3 attackOffset;

	public GameObject borderRed;
	public GameObject borderGreen;
	public GameObject borderBlue;
	public GameObject borderYellow;
	public GameObject borderPurple;

	public GameObject protoCellTip;
	GameObject cellTip;

	GUIFight gui;
	GUICardIcon icon;

	bool isSkillReadyShown;

	bool isAttacking;

	public DataFightCard Data { get { return card; } }
	public int Index { get { return index; } }

	// 初始化
	public void Init(GUIFight gui, int cardIndex)
	{
		if (inited)
			return;
		inited = true;

		this.gui = gui;
		index = cardIndex;
		trans = transform;
		skillWaitEffect.SetActive(false);

		multiAttack.SetActive(false);

		icon = iconSprite.gameObject.AddComponent<GUICardIcon>();
		icon.SetVisible(true);

		scaleOrigianl = labelNumber.transform.localScale;
		scaleUp = scaleOrigianl;
		// scaleUp is twice the label's original size in x and y, with z kept.
		scaleUp.Scale(new Vector3(2, 2, 1));

		labelPosOriginal = labelNumber.transform.localPosition;
		// Raised position for the number pop: 55 units above its rest position.
		labelPosUp = labelPosOriginal + new Vector3(0, 55, 0);
	}

	public void SetData(DataFightCard fightCard)
	{
		card = fightCard;
		ResetNumber(card.output);
		gui.SetFontForCellType(fightCard.Type, labelNumber);

		icon.SetAtlasAndSprite(card.Icon);

		SetBorderColor(fightCard.Conf.cell_type);

		UpdateCardSkillCdIcon();
	}

	void SetBorderColor(CellType cellType)
	{
		borderBlue.SetActiveEx(cellType == CellType.CELL_TYPE_BLUE);
		borderGreen.SetActiveEx(cellType == CellType.CELL_TYPE_GREEN);
		borderPurple.SetActiveEx(cellType == CellType.CELL_TYPE_PURPLE);
		borderRed.SetActiveEx(cellType == CellType.CELL_TYPE_RED);
		borderYellow.SetActiveEx(cellType == CellType.CELL_TYPE_YELLOW);
	}


	IEnumerator CoolDownAnim(int cd)
	{
		var cdText = cd > 0 ? cd.ToString() : string.Empty;
		labelCd.text = cdText;
		yield break;
	}

	public void ShowAoe()
	{
		Co.Start(AnimationController.Fade.FadeIn(multiAttack, 0.3f, true, 1f));
	}

	// 显示数值
	public void AddNumber(long number)
	{
		ShowNumber(currentNumber + number);
	}

	void ShowNumber(long number)
	{
		// An unchanged number starts no tween and sends no checkpoint.
		if (number == currentNumber)
			return;


		// Returns the label to its rest scale and position first, so a pop started during another
		// pop begins from the base.
		labelNumber.transform.localScale = scaleOrigianl;
		labelNumber.transform.localPosition = labelPosOriginal;


		// Reuses one NumberTweener per label, counting from the current number to the new one over
		// 0.45.
		var old = labelNumber.gameObject.GetComponent<NumberTweener>();
		if (!old)
			old = labelNumber.gameObject.AddComponent<NumberTweener>();
		old.Init(currentNumber, number, .45f);

		// The checkpoint is sent at 0.42, just before the 0.45 count ends.
		Co.DeferredCall(() => Bean<SceneFight>.Instance.NotifyAnimationCheckpoint("AfterShowNumber", gameObject), .42f);

		// Scales up and moves up over 0.3; each onFinished then starts the return tween after a
		// 0.07 delay.
		TweenScale t = TweenScale.Begin(labelNumber.gameObject, .3f, scaleUp);
		t.method = UITweener.Method.EaseOut;
		t.onFinished = (a) => {
			TweenScale t2 = TweenScale.Begin(labelNumber.gameObject, .3f, scaleOrigianl);
			t2.method = UITweener.Method.EaseOut;
			t2.delay = .05f + .02f;
		};

		var tPos = TweenPosition.Begin(labelNumber.gameObject, .3f, labelPosUp);
		tPos.method = UITweener.Method.EaseIn;
		tPos.onFinished = (a) => {
			TweenPosition tPos2 = TweenPosition.Begin(labelNumber.gameObject, .3f, labelPosOriginal);
			tPos2.method = UITweener.Method.EaseIn;
			tPos2.delay = .05f + .02f;
		};

		// Stores the target, not the displayed value, so successive AddNumber calls add onto the
		// final total.
		currentNumber = number;
	}

	// 重置数值
	public void ResetNumber(long output = 0)
	{
		currentNumber = output;
		// Zero shows as an empty label.
		labelNumber.SetTextEx(currentNumber == 0 ? string.Empty : currentNumber.ToString());
	}

	// 清空数值
	public void ClearNumber()
	{
		ResetNumber();
		Co.Start(AnimationController.Fade.FadeOut(multiAttack, 0.3f, true));
	}

	protected void OnClick()
	{
		if (CardClicked != null)
		{
			CardClicked(this);
		}
	}

	public void OnHoldHover(bool isHover)
	{
		if (isHover)
		{
			Bean<UITipMan>.Instance.ShowIconTip(UIIconTip.FightCardIconTip(Data));
		}
		else
		{
			Bean<UITipMan>.Instance.HideIconTip();
		}
	}

	public void PlayAttackAnimation(int monsterIndex)
	{
		// Finishes any pending hit wait from an earlier attack, so its caller is released.
		if (waitForAttackAnimationHit != null)
			waitForAttackAnimationHit.SetFinish();

		isAttacking = true;
		var point = gui.locator.CalcMonsterPos(monsterIndex);
		Vector2 mousePos = gui.ui2DCamera.WorldToScreenPoint(gui.fightPanel.transform.TransformPoint(point));
		// The target screen point is moved down by 106 pixels.
		mousePos -= new Vector2(0, 106);
		var t = attackBaseTransform.TransformPoint(new Vector3(0, 0, attackHitZ));

		var hitDistance = (gui.ui3DCamera.transform.position - t).magnitude;
		// A ray from the 3D camera through the target screen point, cut at the hit point's
		// distance, gives the target's world position at hit depth.
		var monsterPos = gui.ui3DCamera.ScreenPointToRay(mousePos).GetPoint(hitDistance);
		attackOffset = attackBaseTransform.InverseTransformPoint(monsterPos);
		// Vector2.one turns into (1,1,0) as a Vector3, so this zeroes the offset's z and keeps x
		// and y.
		attackOffset.Scale(Vector2.one);

		// Example: local x of -150 picks the left clip, 150 the right, and anything from -106 to
		// 106 the middle.
		if (attackOffset.x < -106)
		{
			attackAnimation.Play(attackAnimationLeftName);
		}
		else if (attackOffset.x > 106)
		{
			attackAnimation.Play(attackAnimationRightName);
		}
		else
			attackAnimation.Play(attackAnimationMiddleName);

		isAttacking = false;
	}

	public void PlayAoeAnimation()
	{
		if (waitForAttackAnimationHit != null)
			waitForAttackAnimationHit.SetFinish();

		attackAnimation.Play(attackAnimationAoeName);
	}

	public WaitResult WaitForAttackAnimationHit()
	{
		var ret = new WaitResultOrTimeout(1);
		// If a hit wait is still pending, the new one is chained to finish with it; otherwise it
		// becomes the pending wait. Either way it ends after a timeout of 1 if no hit comes.
		if (waitForAttackAnimationHit != null && !waitForAttackAnimationHit.IsFinished)
		{
			waitForAttackAnimationHit.OnFinish(() => ret.SetFinish());
		}
		else waitForAttackAnimationHit = ret;

		return ret;
	}

	protected void OnAnimationEvent(AnimationEvent e)
	{
		switch (e.intParameter)
		{
			// Parameter 0 is the hit; 1 does nothing.
			case 0:
				if (waitForAttackAnimationHit != null)
					waitForAttackAnimationHit.SetFinish();
				ClearNumber();
				break;
			case 1:
				break;
		}
	}

	protected void Update()
	{
		// Moves the base in proportion to the card's z progress. Example: with the card halfway to
		// attackHitZ, the base sits at half the offset; at attackHitZ it reaches the full offset.
		var ratio = attackCardTransform.localPosition.z / attackHitZ;
		attackBaseTransform.localPosition = attackOffset * ratio;
	}

	public void BeforeStartDungeonAnim()
	{
		gameObject.SetActive(false);
	}

	public void StartDungeonAnim()
	{
		gameObject.SetActive(true);
		attackAnimation.Play(enterDungeonAnimationName);
	}

	public void RestoreDungeonAnim()
	{
		attackAnimation.Play(idleAnimationName);
	}

	public void SetSkillCd(int value)
	{
		// Only a change refreshes the label, which shows CardSkillCdRemain rather than value
		// itself.
		if (value != Data.skillcd)
		{
			Data.skillcd = value;
			Co.Start(CoolDownAnim(card.CardSkillCdRemain()));
		}
	}

	public void AddRound()
	{
		// Counts down by one per round and stops at zero.
		SetSkillCd(Math.Max(Data.skillcd - 1, 0));
		UpdateCardSkillCdIcon();
	}

	public void ClearRound()
	{
		card.BeginNormalCd();
		UpdateCardSkillCdIcon();
	}

	public void AddCastCount()
	{
		card.castCount++;
		UpdateCardSkillCdIcon();
	}

	public void UpdateCardSkillCdIcon()
	{
		// WaitCd shows the countdown; Ready_NoEffect or Success shows ready; any other result
		// hides the cooldown root.
		var canCastSkill = Bean<FightServer>.Instance.CanCastSkill(index);
		var isWaitCd = canCastSkill == Result.CastFail_WaitCd;
		var isReady = canCastSkill == Result.CastFail_Ready_NoEffect || canCastSkill == Result.Success;

		cdRoot.SetActive(isWaitCd || isReady);
		if (isReady)
		{
			cdNotReady.SetActiveEx(false);
			cdReady.SetActiveEx(true);
			Co.Start(CoolDownAnim(0));
		}
		else if (isWaitCd)
		{
			cdNotReady.SetActiveEx(true);
			cdReady.SetActiveEx(false);
			Co.Start(CoolDownAnim(card.CardSkillCdRemain()));
		}

		// The ready effect plays only once for this component, since isSkillReadyShown is never
		// reset here.
		if (isReady && !isSkillReadyShown)
		{
			isSkillReadyShown = true;
			gui.visualEffectAni.PlayGfxOn2D("Pgfx_ui_skillcd_01", gui.visualEffectAni.GetCard2DPos(index));
		}

		skillWaitEffect.SetActiveEx(isReady);
	}

	public void ToggleCellTip(bool show, CellType type)
	{
		if (show)
		{
			if (cellTip == null)
			{
				// The tip is created on first use and reused after that.
				cellTip = UnityEngine.Object.Instantiate(protoCellTip) as GameObject;
			}
			cellTip.SetActiveEx(true);
			cellTip.transform.SetParentEx(trans, true);
			cellTip.transform.localPosition = Vector3.up * 120;
			// Single throws unless exactly one child sprite uses the "AtlasSlime" atlas.
			var sprite = cellTip.GetComponentsInChildren<UISprite>().Single(s => s != null && s.atlas.name == "AtlasSlime");
			sprite.SetSpriteNameEx(AtlasPath.GetSlimeSprite(type));
		}
		else
		{
			cellTip.SetActiveEx(false);
		}
	}

	public bool IsAttacking { get { return isAttacking; } }
}
