/*
 * Argument types for the card link dialog, with static methods that turn them into
 * GUIMainDialogCardLink.Cmd. A card stone link is described either by a stone id alone or by a
 * card id with its current and needed stone counts.
 */
namespace Dravonix.Unity
{
	public class GUIDialogCardLinkShowCardStoneLink
	{
		public int stoneId;
		public int cardId;
		public int stoneNow;
		public int stoneNeed;

		public GUIDialogCardLinkShowCardStoneLink(int cardId, int stoneNow, int stoneNeed)
		{
			this.cardId = cardId;
			this.stoneNow = stoneNow;
			this.stoneNeed = stoneNeed;
		}

		public GUIDialogCardLinkShowCardStoneLink(int stoneId)
		{
			this.stoneId = stoneId;
		}
	}

	public class GUIDialogCardLinkShowEquipStoneLink
	{
		public int itemId;

		/// <summary>
		/// Only itemId is stored; the Cmd built from this type carries no counts.
		/// </summary>
		public GUIDialogCardLinkShowEquipStoneLink(int itemId, int stoneNow, int stoneNeed)
		{
			this.itemId = itemId;
		}
	}

	public class UIDialogCardLinkCmd
	{
		public static GUIMainDialogCardLink.Cmd FormatShowCardStoneLink(GUIDialogCardLinkShowCardStoneLink cmd)
		{
			// A positive stone id selects the stone-id state. Otherwise the card id and counts are
			// copied and the state keeps the Cmd type's default.
			if (cmd.stoneId > 0)
			{
				return new GUIMainDialogCardLink.Cmd()
				{
					state = GUIMainDialogCardLink.SHOW_STATE.STATE_CARD_STONE_LINK_BY_STONE_ID,
					stoneId = cmd.stoneId,
				};
			}
			return new GUIMainDialogCardLink.Cmd()
			{
				cardId = cmd.cardId,
				stoneNow = cmd.stoneNow,
				stoneNeed = cmd.stoneNeed,
			};
		}

		/// <summary>
		/// Always uses the equip stone state, with the item id.
		/// </summary>
		public static GUIMainDialogCardLink.Cmd FormatShowEquipStoneLink(GUIDialogCardLinkShowEquipStoneLink cmd)
		{
			return new GUIMainDialogCardLink.Cmd()
			{
				state = GUIMainDialogCardLink.SHOW_STATE.STATE_EQUIP_STONE_LINK,
				itemId = cmd.itemId,
			};
		}
	}
}
