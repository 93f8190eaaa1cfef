/*
 * Builds display items for the card gallery. GetGroupData lazily yields one CardGalleryGroup per
 * gallery config, and each group carries an optional callback that receives its group id on click.
 * A group's award state, chosen state, counts and sort key stay at their defaults until Refresh is
 * called with the id of the chosen group. GetGalleryData then yields a CardGalleryItem for each
 * member card found in config. Each item reads its own collection state once, when it is built,
 * and uses the group's collected count to decide whether a hidden card still shows its art and
 * opens the card view.
 */
using System;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class CmdGallery
{
	/// <summary>
	/// Tracks only whether the group is the chosen one; it changes Status (darkened or not) and
	/// never changes the icon, cell type or click behaviour.
	/// </summary>
	public enum CardGroupState
	{
		Choose,
		NotChoose,
	}

	/// <summary>
	/// Each enumeration creates new group objects, so anything set by Refresh on earlier groups is
	/// not carried over.
	/// </summary>
	public IEnumerable<IDisplayIcon> GetGroupData(Action<int> action =null)
	{
		foreach (ConfGallery confGroup in Config.gallerys.Values)
		{
			yield return new CardGalleryGroup(confGroup,action);
		}
	}

	public class CardGalleryGroup : IUIListDataItem, IDisplayIcon
	{
		private readonly ConfGallery confGroup;
		private CardGroupState state;
		private DataCardGallery.CardGalleryAwardState awardState;
		/// <summary>
		/// Both this and gotNum are filled only by RefreshCapacityInfo.
		/// </summary>
		private int maxCapacity;
		private int gotNum;
		private Action<int> onClickGroup;
		/// <summary>
		/// 0, 1 or 2, set by RefreshSortNum.
		/// </summary>
		private int sortNum;

		public CardGalleryGroup(ConfGallery confGroup,Action<int> clickGroup =null)
		{
			this.confGroup = confGroup;
			onClickGroup = clickGroup;
		}

		public string GroupName()
		{
			return Locale.L(confGroup.name);
		}

		public string GroupDesc()
		{
			return Locale.L(confGroup.desc);
		}
		public string GroupCountInfo()
		{
			// With 3 of 10 members collected this gives "3/10"; before any Refresh it gives "0/0".
			return string.Format("{0}/{1}", gotNum, maxCapacity);
		}

		public int GroupMaxCount()
		{
			return maxCapacity;
		}

		public int GroupGotCount()
		{
			return gotNum;
		}

		public DataCardGallery.CardGalleryAwardState GetAwardState()
		{
			return awardState;
		}

		//non interface members
		public ConfGallery Conf
		{
			get { return confGroup; }
		}

		public int SortNum()
		{
			return sortNum;
		}

		public void Refresh(int curChooseId)
		{
			// The order matters: RefreshSortNum reads both awardState and the counts that the two
			// lines before it fill in.
			awardState = Bean<GameData>.Instance.net.cardgallery.GetAwardState(confGroup.id);
			state = confGroup.id == curChooseId ? CardGroupState.Choose : CardGroupState.NotChoose;
			RefreshCapacityInfo();
			RefreshSortNum();
		}

		#region UI mapping
		public string Icon
		{
			get
			{
				// The group art appears only after at least one member has been collected; until
				// then the shared placeholder sprite is shown, whichever state the group is in.
				switch (state)
				{
					case CardGroupState.Choose:
					case CardGroupState.NotChoose:
						return gotNum > 0 ? confGroup.icon : Config.cardconst.default_atlas_and_sprite;
					default:
						return Config.cardconst.default_atlas_and_sprite;
				}
			}
		}
		//For galleryGroup,place a awardCardLvIcon at icon's cell. for other cell ,fetch IDisplayIcon From ConfItem or ConfCard on the fly
		//also awardNumStr may not be "",firstly use the awardIcon num to decorate it,if it's "",then just get item or card
		public IDisplayIcon AwardIcon(out string awardNumStr)
		{
			awardNumStr = string.Empty;
			string iconName = string.Empty;
			ConfItem itemEx;
			ConfCard cardEx;
			string countStr;
			// Award kinds are checked in a fixed order (cash, money, friend points, item, card),
			// and only the first one with a positive value is shown. For example, with cash 0 and
			// money 500, awardNumStr is "500" and the icon text is "X500". Item awards show their
			// count without "X", card awards set "Lv.n" and pass no count, and with no award the
			// method returns null and awardNumStr stays empty.
			if (confGroup.cash > 0)
			{
				awardNumStr = confGroup.cash.ToString();
				countStr = "X"+confGroup.cash.ToString();
				return IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_LARGE_CASH], null, countStr);
			}
			if (confGroup.money > 0)
			{
				awardNumStr = confGroup.money.ToString();
				countStr = "X"+confGroup.money.ToString();
				return IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_LARGE_MONEY], null,countStr);

			}
			if (confGroup.friendpoint > 0)
			{
				awardNumStr = confGroup.friendpoint.ToString();
				countStr = "X"+confGroup.friendpoint.ToString();
				return IconUtils.ToDisplayIconEx(Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT], null,countStr);

			}
			if (confGroup.item_id > 0)
			{
				itemEx = Config.Get<ConfItem>(confGroup.item_id);
				awardNumStr = confGroup.item_count.ToString();
				iconName = itemEx !=null ? itemEx.icon : null;
				countStr = confGroup.item_count.ToString();
				// The item name is read only when the item config lookup succeeded.
				return IconUtils.ToDisplayIconEx(iconName,itemEx != null ? Locale.L(itemEx.name) : null,countStr);

			}
			if (confGroup.card_id > 0)
			{
				cardEx = Config.Get<ConfCard>(confGroup.card_id);
				awardNumStr = string.Format("Lv.{0}", confGroup.card_level.ToString());
				iconName = cardEx != null ? Config.Get<ConfCard>(confGroup.card_id).icon : null;
				return IconUtils.ToDisplayIconEx(iconName, cardEx != null ? cardEx.Name : null);

			}
			return null;
		}

		public virtual DisplayIconStatus Status
		{
			get
			{
				// The chosen group is drawn normally and every other group is darkened.
				switch (state)
				{
					case CardGroupState.Choose:
						return DisplayIconStatus.Normal;
					case CardGroupState.NotChoose:
						return DisplayIconStatus.Darken;
					default:
						return DisplayIconStatus.Normal;
				}
			}
		}

		public string CenterInfo
		{
			get { return null; }
		}

		public string BottomInfo
		{
			get { return null; }
		}

		public CardFlag CardFlag
		{
			get { return CardFlag.CARD_FLAG_NULL; }
		}

		public CardColor CardColor
		{
			get { return CardColor.CARD_COLOR_NULL; }
		}

		public int CardStar
		{
			get { return 0; }
		}

		public CellType CellType
		{
			get
			{
				switch (state)
				{
					case CardGroupState.Choose:
					case CardGroupState.NotChoose:
						return CellType.CELL_TYPE_ANY;
					default:
						return CellType.CELL_TYPE_ANY;
				}
			}
		}

		public void OnClick()
		{
			// Both states do the same thing here: pass the config id to the callback when one was
			// given.
			switch (state)
			{
				case CardGroupState.Choose:
				case CardGroupState.NotChoose:
					if (onClickGroup != null)
						onClickGroup(confGroup.id);
					break;
				default:
					break;
			}
		}
		#endregion

		#region Helper For InnerDetail page
		/// <summary>
		/// Member ids without a card config are skipped. Each item receives gotNum from the last
		/// Refresh, so without a Refresh every hidden card is treated as belonging to a group with
		/// nothing collected.
		/// </summary>
		public IEnumerable<CardGalleryItem> GetGalleryData()
		{
			if (confGroup != null)
				foreach (var confId in confGroup.members)
				{
					var card = Config.Get<ConfCard>(confId);
					if (card != null)
						yield return new CardGalleryItem(card, gotNum);
				}
		}

		public void RefreshCapacityInfo()
		{
			// Counts every member id, including ids that GetGalleryData skips for lack of a card
			// config.
			maxCapacity = confGroup.members.Length;
			gotNum = 0;
			foreach (var conf in confGroup.members)
			{
				if (Bean<GameData>.Instance.net.cardgallery.GetState(conf) == DataCardGallery.CardGalleryState.Got)
				{
					gotNum++;
				}
			}		
		}

		public void RefreshSortNum()
		{
			// The key is 0 once the award state is Got, 2 when every member is collected but the
			// award is not, and 1 otherwise. For example, 10/10 with the award not yet taken gives
			// 2, and a group with no members also gives 2 because 0 equals 0.
			if (awardState == DataCardGallery.CardGalleryAwardState.Got)
				sortNum = 0;
			else
				sortNum = gotNum == maxCapacity ? 2 : 1;
		}

		/// <summary>
		/// Holding a group does nothing and reports it as not handled.
		/// </summary>
		public bool OnHold()
		{
			return false;
		}

		public bool OnHoldHover(bool isHover)
		{
			return false;
		}
		#endregion
	}

	public class CardGalleryItem : IUIListDataItem, IDisplayIcon
	{
		private readonly ConfCard card;
		private readonly DataCardGallery.CardGalleryState state;
		private readonly int groupGotNum;

		public CardGalleryItem(ConfCard card,int gotNum)
		{
			this.card = card;
			groupGotNum = gotNum;
			// The state is read once here; a change in collection shows only in items created
			// afterwards.
			state = Bean<GameData>.Instance.net.cardgallery.GetState(card.id);
		}

		#region UI mapping
		public string Icon
		{
			get {
				// Visible and collected cards always show their art. A hidden card shows it only
				// when its group has at least one collected member, and shows the placeholder
				// otherwise.
				switch (state)
				{
					case DataCardGallery.CardGalleryState.Visible:
					case DataCardGallery.CardGalleryState.Got:
						return card.icon;
					case DataCardGallery.CardGalleryState.Invisible:
						return groupGotNum > 0 ? card.icon : Config.cardconst.default_atlas_and_sprite;
					default:
						return Config.cardconst.default_atlas_and_sprite;
				}
			}
		}

		public DisplayIconStatus Status
		{
			get {
				// A collected card is drawn normally and a visible but uncollected card is drawn
				// transparent. A hidden card is drawn transparent when its art is shown and
				// normally when the placeholder is shown.
				switch (state)
				{
					case DataCardGallery.CardGalleryState.Got:
						return DisplayIconStatus.Normal;
					case DataCardGallery.CardGalleryState.Invisible:
						return groupGotNum > 0 ? DisplayIconStatus.Transparent : DisplayIconStatus.Normal;
					case DataCardGallery.CardGalleryState.Visible:
						return DisplayIconStatus.Transparent;
					default:
						return DisplayIconStatus.Normal;
				}
			}
		}

		public string CenterInfo
		{
			get { return null; }
		}
		public string BottomInfo
		{
			// Localized corner text, formatted with the card's number.
			get { return Locale.L("mainmenu.cardgallery.corner",card.card_number); }
		}

		public CardFlag CardFlag
		{
			get { return CardFlag.CARD_FLAG_NULL; }
		}

		public CellType CellType
		{
			get {
				// A hidden card always uses the generic cell type, even when its art is shown.
				switch (state)
				{
					case DataCardGallery.CardGalleryState.Got:
					case DataCardGallery.CardGalleryState.Visible:
						return card.cell_type;
					default:
						return CellType.CELL_TYPE_ANY;
				}
			}
		}

		public CardColor CardColor
		{
			get { return card.GetCardColor(); }
		}

		public int CardStar
		{
			get { return card.star; }
		}

		public void OnClick()
		{
			// A click acts the same as a hold, and the result is discarded.
			OnHold();
		}

		#endregion

		public bool OnHold()
		{
			// Opens the card view with a level 1 display card built from the config, under the
			// same visibility rule as Icon; the method returns true whether or not anything
			// opened.
			switch (state)
			{
				case DataCardGallery.CardGalleryState.Visible:
				case DataCardGallery.CardGalleryState.Got:
					Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(Bean<CardMan>.Instance.MakeFakeCardForDisplay(card,1));
					break;
				case DataCardGallery.CardGalleryState.Invisible:
					if(groupGotNum > 0)
						Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(Bean<CardMan>.Instance.MakeFakeCardForDisplay(card,1));
					break;
			}
			return true;
		}

		public bool OnHoldHover(bool isHover)
		{
			return false;
		}
		
	}
}
