/*
 * Card picker for a debug fight partner. The list starts with a null entry, followed by a level 1
 * card for every configured card that CardMan does not mark as a test card. Choosing an entry
 * sends back a bot friend holding that card through the navigator.
 */
using System;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class CmdSelectDebugFightPartner : CmdCardListSelection
{
	public MapDungeon dungeon;
	
	public CmdSelectDebugFightPartner()
	{
	}

	public override IEnumerable<DataCard> GetData()
	{
		// This null entry is labelled "NoCard" by GetOverlayText; choosing it returns a bot whose
		// main card is null.
		yield return null;
		foreach (ConfCard conf in Config.cards.Values)
		{
			bool isTestCard = Bean<CardMan>.Instance.IsTestCard(conf.id);
			if (isTestCard)
				continue;
			// Serial 0 and level 1 for the card id, with every other value set to 0.
			DataCard card = new DataCard(0, conf.id, 1, 0, 0, 0, 0, 0, 0);
			
			yield return card;
		}
	}

	public override string GetOverlayText(DataCard card)
	{
		if (card == null)
			return "NoCard";
		return null;
	}

	public override IEnumerable<object> GetOrders()
	{
		return CardOrder.OrderListDebugFightPartner();
	}

	public override string Title
	{
		get { return Locale.L("mainmenu.friends.fightpartner"); }
	}

	public override void OnClick(DataCard item)
	{
		// The bot is given an empty role name and only the picked card.
		DataFriend partner = new DataFriend()
		{
			main_card = item,
			rolename = string.Empty,
			type = DataFriend.Type.Bot,
		};
		Bean<SceneMainMenu>.Instance.NavigatorReturn(partner);
	}
}
