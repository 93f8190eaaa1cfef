/*
 * Argument types for the equip info dialog, each turned by a static formatter into a
 * GUIMainDialogEquipInfo.Cmd. The formula view copies the item id, card serial, slot index and
 * equipped flag, and leaves the state at the Cmd type's default. Each sale variant sets its own
 * state and copies a single id.
 */
namespace Dravonix.Unity
{
	public class GUIDialogEquipInfoShowEquipFormula
	{
		public int itemId;
		public bool hasEquiped;
		public long relatedCardSerial;
		public int equipIndex;

		public GUIDialogEquipInfoShowEquipFormula(int itemId, long relatedCardSerial, int equipIndex, bool hasEquiped)
		{
			this.itemId = itemId;
			this.hasEquiped = hasEquiped;
			this.relatedCardSerial = relatedCardSerial;
			this.equipIndex = equipIndex;
		}
	}

	public class GUIDialogEquipInfoShowSoulStoneSale
	{
		public int stoneId;

		public GUIDialogEquipInfoShowSoulStoneSale(int stoneId)
		{
			this.stoneId = stoneId;
		}
	}

	public class GUIDialogEquipInfoShowEquipStoneSale
	{
		public int itemId;

		public GUIDialogEquipInfoShowEquipStoneSale(int itemId)
		{
			this.itemId = itemId;
		}
	}

	public class GUIDialogEquipInfoShowSaleConfirm
	{
		public int itemId;

		public GUIDialogEquipInfoShowSaleConfirm(int itemId)
		{
			this.itemId = itemId;
		}
	}

	public class GUIDialogEquipInfoShowEquipSale
	{
		public int itemId;

		public GUIDialogEquipInfoShowEquipSale(int itemId)
		{
			this.itemId = itemId;
		}
	}

	public class UIDialogEquipInfoCmd
	{
		/// <summary>
		/// No state is set here, so the dialog receives the Cmd type's default state.
		/// </summary>
		public static GUIMainDialogEquipInfo.Cmd FormatShowEquipFormula(GUIDialogEquipInfoShowEquipFormula cmd)
		{
			return new GUIMainDialogEquipInfo.Cmd()
			{
				itemId = cmd.itemId,
				relatedCardSerial = cmd.relatedCardSerial,
				hasEquiped = cmd.hasEquiped,
				equipIndex = cmd.equipIndex
			};
		}

		public static GUIMainDialogEquipInfo.Cmd FormatShowSoulStoneSale(GUIDialogEquipInfoShowSoulStoneSale cmd)
		{
			// The soul stone id is passed on in the itemId field.
			return new GUIMainDialogEquipInfo.Cmd()
			{
				state = GUIMainDialogEquipInfo.STATUS_STATE.STATE_SOUL_STONE_SALE,
				itemId = cmd.stoneId,
			};
		}

		public static GUIMainDialogEquipInfo.Cmd FormatShowEquipStoneSale(GUIDialogEquipInfoShowEquipStoneSale cmd)
		{
			// Uses the equip stone sale state.
			return new GUIMainDialogEquipInfo.Cmd()
			{
				state = GUIMainDialogEquipInfo.STATUS_STATE.STATE_EQUIP_STONE_SALE,
				itemId = cmd.itemId,
			};
		}

		public static GUIMainDialogEquipInfo.Cmd FormatShowSaleConfirm(GUIDialogEquipInfoShowSaleConfirm cmd)
		{
			// Uses the sale confirm state.
			return new GUIMainDialogEquipInfo.Cmd()
			{
				state = GUIMainDialogEquipInfo.STATUS_STATE.STATE_SALE_CONFIRM,
				itemId = cmd.itemId,
			};
		}

		public static GUIMainDialogEquipInfo.Cmd FormatShowEquipSale(GUIDialogEquipInfoShowEquipSale cmd)
		{
			// Uses the equip sale state.
			return new GUIMainDialogEquipInfo.Cmd()
			{
				state = GUIMainDialogEquipInfo.STATUS_STATE.STATE_EQUIP_SALE,
				itemId = cmd.itemId,
			};
		}
	}
}
