/*
 * Keeps a per-color running total of stored attack, in hundredths, plus a stored cell count, and
 * draws them as five stacked sliders whose overall length is stored cells over the maximum. Init
 * copies the player's saved state and card colors and draws once. It must run first, because it
 * builds every array the other methods index. StoreAnim and ClearStoreAnim write the new totals
 * into the fields at once, then tween the sliders from the old values to the new ones through
 * ChangeSlidersAnim, which redraws with SetSliderValue each frame. Holding or clicking the toggle
 * collider shows a panel with the per-color numbers.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;

using KeyValue = System.Collections.Generic.KeyValuePair<Dravonix.CellType, long>;

public class GUIFightAttackThermometer : MonoBehaviour
{
	public UISlider sliderRed;
	public UISlider sliderGreen;
	public UISlider sliderBlue;
	public UISlider sliderYellow;
	public UISlider sliderPurple;

	public UILabel labelNow;
	public UILabel labelTotal;

	public GameObject detailPanel;
	public UILabel labelRed;
	public UILabel labelGreen;
	public UILabel labelBlue;
	public UILabel labelYellow;
	public UILabel labelPurple;
	public Collider toggleDetailPanel;

	/// <summary>
	/// typeOrder, typeSliders, typeLabels and storeNumbersx100 are parallel arrays: index i means
	/// the same color in all four.
	/// </summary>
	CellType[] typeOrder;
	UISlider[] typeSliders;
	UILabel[] typeLabels;

	int storeCells;
	int storeMaxCells;
	/// <summary>
	/// Values are scaled by 100, so 150 stands for 1.5.
	/// </summary>
	int[] storeNumbersx100;
	/// <summary>
	/// One entry per slot of the player's card list; an empty slot gets a default pair, so entry j
	/// still lines up with card slot j.
	/// </summary>
	KeyValue[] cardAtkProps;

	public void Init(DataFightPlayer player, GUIFightCardList cardList)
	{
		// 1. 设置 sliders, typeOrder 和 storeCells 的顺序
		typeSliders = new[] { sliderRed, sliderGreen, sliderBlue, sliderYellow, sliderPurple };
		typeLabels = new[] { labelRed, labelGreen, labelBlue, labelYellow, labelPurple };
		typeOrder = new[] {
			CellType.CELL_TYPE_RED, CellType.CELL_TYPE_GREEN, CellType.CELL_TYPE_BLUE, CellType.CELL_TYPE_YELLOW, CellType.CELL_TYPE_PURPLE,
		};
		storeNumbersx100 = new int[5];

		// 2. 各种保存状态
		if (player.storedAttack != null)
		{
			// Copies at most five values; a shorter saved array leaves the remaining colors at
			// zero, and a longer one is cut off.
			Array.Copy(player.storedAttack, storeNumbersx100, Math.Min(storeNumbersx100.Length, player.storedAttack.Length));
		}
		storeCells = player.storedCells;
		storeMaxCells = player.storedMaxCells;

		// 3. 获得 player 卡牌的属性
		cardAtkProps = player
			.cardList
			.Select(card => card != null ? new KeyValue(card.Conf.cell_type, card.Atk) : default(KeyValue))
			.ToArray();

		// 4. 更新 sliders
		SetSliderValue(storeCells, storeNumbersx100);

		// 5. 隐藏细节面板
		detailPanel.SetActive(false);

		toggleDetailPanel.OnHoldHover(ToggleDetailPanel);	// 长按显示
		toggleDetailPanel.OnClick(ShowDetailPanelAndAutoHide);	// 点击自动收回
	}

	public void ToggleDetailPanel(bool visible)
	{
		if (visible)
		{
			// 将储存的属性值显示上去
			for (int i = 0; i < typeOrder.Length; i++)
			{
				// Example: 1234 becomes 12.34 and prints as "12.3". Zero is handled apart because
				// "###.#" prints an empty string for it.
				typeLabels[i].SetTextEx(storeNumbersx100[i] == 0 ? "0" : string.Format("{0:###.#}", storeNumbersx100[i] / 100f));
			}
			detailPanel.SetActiveEx(true);
		}
		else
		{
			detailPanel.SetActiveEx(false);
		}
	}

	public void ShowDetailPanelAndAutoHide()
	{
		ToggleDetailPanel(true);
		// Schedules the hide through Co.DeferredCall with a delay of 2, so a click shows the panel
		// only briefly.
		Co.DeferredCall(() => ToggleDetailPanel(false), 2);
	}

	public Vector2 GetStorePos(CellType type)
	{
		for (var i = 0; i < typeOrder.Length; i++)
		{
			var t = typeOrder[i];
			if (type == t)
				return NGUIMath.CalculateRelativeWidgetBounds(transform, typeSliders[i].foreground.transform).center;
		}
		// A color that is not in typeOrder gives zero.
		return Vector2.zero;
	}

	public IEnumerator StoreAnim(StepStoreAttack attack)
	{
		// Keeps a reference to the old array; a new array is filled instead of changing this one,
		// so the animation still has the start values.
		var oldStoreNumbers = storeNumbersx100;
		var oldStoreCells = storeCells;
		var newNumbers = new int[typeOrder.Length];
		// Can exceed storeMaxCells; SetSliderValue caps the fill ratio at 1.
		var newStoreCells = storeCells + attack.CellCount;

		Array.Copy(oldStoreNumbers, newNumbers, typeOrder.Length);

		for (int i = 0; i < typeOrder.Length; i++)
		{
			var cellType = typeOrder[i];

			// Every effect of this color adds to the total, so several effects of one color are
			// summed.
			foreach (var effect in attack.GetCellAttacks())
			{
				if (effect.attackCellType == cellType)
					newNumbers[i] += effect.attackX100;
			}
		}

		// The fields hold the final values before the tween starts, so the detail panel and
		// GetStoreAttacks read the new totals while the sliders are still moving.
		storeNumbersx100 = newNumbers;
		storeCells = newStoreCells;

		yield return ChangeSlidersAnim(oldStoreCells, newStoreCells, oldStoreNumbers, newNumbers, 0.3f);
	}


	/// <summary>
	/// Builds per-card output: each card slot j whose color matches gets FightCalculator.CalcOutput
	/// of its attack and that color's stored value. Slots with no matching color are left unset.
	/// </summary>
	DataSimpleArray<long> GetStoreAttacks()
	{
		var ret = new DataSimpleArray<long>();

		for (var i = 0; i < typeOrder.Length; i++)
		{
			var type = typeOrder[i];
			for (var j = 0; j < cardAtkProps.Length; j++)
			{
				var atk = cardAtkProps[j];
				if (atk.Key == type)
					ret[j] = FightCalculator.CalcOutput(atk.Value, storeNumbersx100[i]);
			}
		}
		return ret;
	}

	void SetSliderValue(float storeCells, int[] storedNumbersx100)
	{
		// Example: 3 stored of 4 max gives 0.75; 6 of 4 gives 1.5, capped to 1.
		var ratio = (float)storeCells / storeMaxCells;
		if (ratio > 1)
			ratio = 1;
		var allsum = storedNumbersx100.Sum();
		var cursum = 0f;
		// Each slider shows the running share up to and including its color, so the sliders stack.
		// Example: ratio 0.5 and numbers {100,0,300,0,0} give allsum 400 and values 0.125, 0.125,
		// 0.5, 0.5, 0.5.
		for (int i = 0; i < typeOrder.Length; i++)
		{
			cursum += storedNumbersx100[i];
			typeSliders[i].sliderValue = 
				allsum == 0 ? 0 : ratio * cursum / allsum;
		}
		// A float cell count from the tween is truncated for display.
		labelNow.SetTextEx((int)storeCells);
		labelTotal.SetTextEx(storeMaxCells);
	}

	IEnumerator ChangeSlidersAnim(int oldStoredCells, int newStoresCells, int[] oldStoreNumbers, int[] newNumbers, float duration)
	{
		var midNumbers = new int[typeOrder.Length];
		var midCells = (float)oldStoredCells;

		// Timing uses Time.time; the loop ends once elapsed time reaches duration.
		var t = Time.time;
		while (Time.time < t + duration)
		{
			for (var i = 0; i < typeOrder.Length; i++)
			{
				// The int cast truncates the lerped value.
				midNumbers[i] = (int)Mathf.Lerp(oldStoreNumbers[i], newNumbers[i], (Time.time - t) / duration);
			}
			midCells = Mathf.Lerp(oldStoredCells, newStoresCells, (Time.time - t) / duration);
			SetSliderValue(midCells, midNumbers);
			yield return null;
		}

		// The last frame's lerp may stop short of 1, so the end values are drawn exactly once the
		// loop ends.
		SetSliderValue(newStoresCells, newNumbers);
	}

	public IEnumerator ClearStoreAnim(float duration)
	{
		var oldStoreNumbers = storeNumbersx100;
		var oldStoreCells = storeCells;
		// A fresh array, all zeros.
		var newNumbers = new int[5];

		storeNumbersx100 = newNumbers;
		storeCells = 0;

		yield return ChangeSlidersAnim(oldStoreCells, 0, oldStoreNumbers, newNumbers, 0.3f);
	}

	public void SetMaxSize(int cellStoreMax)
	{
		// The fill ratio depends on the maximum, so the sliders are redrawn with the current
		// totals.
		storeMaxCells = cellStoreMax;
		SetSliderValue(storeCells, storeNumbersx100);
	}
}
