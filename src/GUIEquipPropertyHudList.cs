/*
 * Compares two snapshots of a card's equipment bonuses and plays a floating tip for each bonus
 * that rose. ShowCardProperiesChangeAnim builds localized strings from the positive differences
 * and clears the previous tips. It then clones the prototype under listContainer once per string
 * and starts each clone's animation with its index, so the tips appear staggered. The clones stay
 * in propertyHudList until the next call clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class GUIEquipPropertyHudList : MonoBehaviour
{
	[HasComponent(typeof(GUIEquipPropertyHud))]
	public GameObject protoPropertyTip;
	public GameObject listContainer;
	private List<GUIEquipPropertyHud> propertyHudList = new List<GUIEquipPropertyHud>();

	public IEnumerator ShowCardProperiesChangeAnim(DataCard backCard, DataCard nowCard, GUICardMonsterView uiMonsterView)
	{
		// Waits one frame before any work is done.
		yield return null;

		ClearPropertyHudList();

		List<string> tipList = new List<string>();
		// Only increases make a tip. Example: EquipHpInc 120 before and 150 after gives a tip
		// built from "30"; a drop or no change adds nothing.
		long propertyChangeValue = nowCard.EquipHpInc - backCard.EquipHpInc;

		if (propertyChangeValue > 0) {
			// The localization key is built from the enum's integer value, so renumbering
			// EquipPropertyType changes which text is looked up.
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_HP_INC), propertyChangeValue.ToString()));
		}

		propertyChangeValue = nowCard.EquipAtkInc - backCard.EquipAtkInc;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ATK_INC), propertyChangeValue.ToString()));

		}

		propertyChangeValue = nowCard.EquipHealInc - backCard.EquipHealInc;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_HEAL_INC), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipSkillCDInitDec - backCard.EquipSkillCDInitDec;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_INIT_DEC), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipSkillCDDec - backCard.EquipSkillCDDec;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_SKILL_CD_DEC), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipSkillCountInc - backCard.EquipSkillCountInc;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_SKILL_LIMIT_INC), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipEnergyStoreRedInit - backCard.EquipEnergyStoreRedInit;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_RED_INIT), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipEnergyStoreGreenInit - backCard.EquipEnergyStoreGreenInit;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_GREEN_INIT), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipEnergyStoreBlueInit - backCard.EquipEnergyStoreBlueInit;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_BLUE_INIT), propertyChangeValue.ToString()));
		}
		
		propertyChangeValue = nowCard.EquipEnergyStoreYellowInit - backCard.EquipEnergyStoreYellowInit;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_YELLOW_INIT), propertyChangeValue.ToString()));
			
		}
		
		propertyChangeValue = nowCard.EquipEnergyStorePurpleInit - backCard.EquipEnergyStorePurpleInit;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_ENERGY_STORE_PURPLE_INIT), propertyChangeValue.ToString()));
			
		}
		propertyChangeValue = nowCard.EquipBattleCompleteHeal - backCard.EquipBattleCompleteHeal;
		if (propertyChangeValue > 0) {
			tipList.Add (Locale.L("mainmenu.equip.property." + ((int)EquipPropertyType.EQUIP_PROPERTY_BATTLE_FINISH_HEAL), propertyChangeValue.ToString()));
		}



		int tipCount = tipList.Count;

		// The monster view plays its click animation once, and only when at least one tip will
		// appear.
		if (uiMonsterView != null && tipCount > 0) {
			uiMonsterView.PlayClickAnimation();
		}

		// Brings the list to tipCount entries before the indexed assignments in the loop.
		CollectionUtils.Resize (propertyHudList, tipCount);



		int index = 0;
		foreach( string propertyTip in tipList){
			GameObject go = Instantiate(protoPropertyTip, Vector3.zero, Quaternion.identity) as GameObject;
			// Scale, position and rotation are reset after parenting so each clone starts at the
			// container's origin whatever the prototype's transform.
			go.transform.parent = listContainer.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;

			GUIEquipPropertyHud tipHud = go.GetComponent<GUIEquipPropertyHud>();
			// The index sets the start delay. Example: the third tip (index 2) starts 0.6 s after
			// the first.
			Co.Start(tipHud.ShowCardProperyTipAnim(index, propertyTip));			
			propertyHudList [index] = tipHud;
			index++;
		}



	}

	/// <summary>
	/// Removes every child of listContainer, then starts a new empty list.
	/// </summary>
	void ClearPropertyHudList()
	{
		GameObjectUtil.ClearAllChild (listContainer);
		foreach (GUIEquipPropertyHud hud in propertyHudList) {
			Destroy(hud);
		}
		propertyHudList = new List<GUIEquipPropertyHud>();
	}

}
