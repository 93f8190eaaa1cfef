/*
 * Drives the card picker used to fill a battle team: every owned card is shown as an icon, styled
 * by whether it is already in the team or could still join, and tapping one toggles it out of its
 * slot or into the first free open slot. The data team, the per-slot open flags and a
 * serial-to-slot map are kept in step by UpdateTeamInfo after each change. Every toggle also saves
 * user data, broadcasts a card change and redraws the icons. The grid is padded with blank
 * placeholder icons up to ten entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class CmdSelectTeamMember : CmdIconListSelection
{
    GUIBattleTeam uiTeam;
    bool teamHasSlots;
    /// <summary>
    /// One flag per team slot, indexed 0 to MEMBER_COUNT - 1; an empty slot takes a card only when
    /// its flag is set.
    /// </summary>
    readonly bool[] isSlotOpen;
    DataRoleTeam dataTeam;

    /// <summary>
    /// Maps each current member's card serial to its team slot index; rebuilt from scratch by
    /// UpdateTeamInfo.
    /// </summary>
    readonly Dictionary<long, int> teamPositions = new Dictionary<long, int>();

    public CmdSelectTeamMember(GUIBattleTeam uiTeam, DataRoleTeam dataTeam, bool[] isSlotOpen)
    {
        this.uiTeam = uiTeam;
        this.dataTeam = dataTeam;
        this.isSlotOpen = isSlotOpen;
        UpdateTeamInfo();
    }

    void
    UpdateTeamInfo()
    {
        // Both derived values are reset first, so a card that left the team loses its entry and
        // teamHasSlots stays false unless some open slot is empty.
        teamHasSlots = false;
        teamPositions.Clear();

        for (int i = 0; i < DataRoleTeam.MEMBER_COUNT; ++i)
        {
            var card = dataTeam.Member(i);
            if (card != null)
            {
                teamPositions[card.serial] = i;
            }
            else if (isSlotOpen[i])
            {
                teamHasSlots = true;
            }
        }
    }

    /// <summary>
    /// Blank filler used to pad the grid: it shows the default null-card image and ignores clicks
    /// and holds.
    /// </summary>
    private class NullDisplayCard : Singleton<NullDisplayCard>, IDisplayIcon
    {
        #region IDisplayIcon implementation
        public string Icon
        {
            get { return Config.cardconst.default_card_null_icon; }
        }

        public DisplayIconStatus Status
        {
            get { return DisplayIconStatus.Normal; }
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

        public CellType CellType
        {
            get { return CellType.CELL_TYPE_NULL; }
        }

        public CardColor CardColor
        {
            get { return CardColor.CARD_COLOR_NULL; }
        }

        public int CardStar
        {
            get { return 0; }
        }
        #endregion

        #region IUIListDataItem implementation

        public void OnClick()
        {}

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

    /// <summary>
    /// Calls the base notification; OnToggleCard uses it to redraw the icons after each change.
    /// </summary>
    public void NotifyDataItemChange()
    {
        base.NotifyDataItemChange();
    }

    public override string Title
    {
        get
        {
            return Locale.L("mainmenu.cardlist.select");
        }
    }

    public DisplayIconStatus GetCardStatus(DataCard item)
    {
        // Team members are darkened; other cards look normal while an open slot is empty and turn
        // transparent once no open slot is free.
        if (dataTeam.Contains(item))
            return DisplayIconStatus.Darken;

        if (teamHasSlots)
            return DisplayIconStatus.Normal;

        return DisplayIconStatus.Transparent;
    }

    public Action OnClick(DataCard item)
    {
        return () =>
        {
            // Taps on non-members are ignored when no open slot is free, matching the transparent
            // look from GetCardStatus.
            if (dataTeam.Contains(item) || teamHasSlots)
            {
                OnToggleCard(item, UIList.lastHitObjectPosition);
            }
        };
    }

    public string GetOverlayText(DataCard card)
    {
        if (teamPositions.ContainsKey(card.serial))
        {
            var index = teamPositions[card.serial];
            // Slot numbers are shown one-based: a card in slot 0 shows 1.
            return (index + 1).ToString();
        }

        return null;
    }

    public void OnToggleCard(DataCard item, Vector3 pos)
    {
        if (dataTeam.Contains(item.serial))
        {
            // Removal clears the slot by writing 0 in place of a serial; SetTeamCard is passed
            // true here and false when adding.
            var index = teamPositions[item.serial];
            dataTeam.SetMember(index, 0);
            uiTeam.SetTeamCard(index, true, pos);
            UpdateTeamInfo();
        }
        else
        {
            // Addition fills the lowest-index slot that is both empty and open; if none is, the
            // team is unchanged but the save, broadcast and redraw below still run.
            for (int i = 0; i < DataRoleTeam.MEMBER_COUNT; ++i)
            {
                if (dataTeam.Member(i) == null && isSlotOpen[i])
                {
                    dataTeam.SetMember(i, item.serial);
                    uiTeam.SetTeamCard(i, false, pos);
                    UpdateTeamInfo();
                    break;
                }
            }
        }

        Bean<UserMan>.Instance.WriteData();
        Bean<CardMan>.Instance.BroadCastChangeEvent();

        NotifyDataItemChange();
    }

    public override IEnumerable<object> GetOrders()
    {
        // No sort choices are offered; GetData already yields cards in the level order from
        // GetCards.
        return null;
    }

    public override string GetOrderText(object order)
    {
        return string.Empty;
    }

    public override IEnumerable<IDisplayIcon> GetData()
    {
        SeparatorLocation = -1;
        var cardlist = GetCards();

        foreach (DataCard card in GetCards())
        {
            var flag = card.GetCardFlag(false);
            var color = card.Conf.GetCardColor();

            yield return card.ToDisplayIconEx(
                                       GetOverlayText(card),
                                       card != null ? Locale.L("mainmenu.team.card.lv", card.lv) : string.Empty,
                                       false,
                                       false,
                                       card.Conf.star,
                                       flag,
                                       color,
                                       this.GetCardStatus(card),
                                       this.OnClick(card),
                                       null,
                                       null);
        }

        // Pads with placeholders until at least ten icons exist: with 7 cards the check passes for
        // 7, 8 and 9, adding 3 blanks; with 10 or more cards none are added.
        var n = cardlist.Count();
        while (n++ < 10)
            yield return NullDisplayCard.Instance;
    }

    protected override IEnumerable<IDisplayIcon> GetDataUnordered()
    {
        return null;
    }

    public override IComparer<IDisplayIcon> GetOrderComparer(object order)
    {
        return null;
    }

    public IEnumerable<DataCard> GetCards()
    {
        // Debug and editor builds list every card in the raw card dictionary, sorted by the level
        // comparer; other builds ask CardList for the list using the same comparer.
        if (PlatformInfo.IsDebugBuild || PlatformInfo.IsEditor)
        {
            var allCards = new List<DataCard>();

            foreach (var pair in Bean<GameData>.Instance.net.card.cards)
            {
                allCards.Add(pair.Value);
            }

            allCards.Sort(CardOrder.OrderLevel.Comparer);

            return allCards;
        }
        else
        {
            return Bean<GameData>.Instance.net.card.CardList(CardOrder.OrderLevel.Comparer,
                                                             false);
        }
    }

    public int IndexOfCard(DataCard card)
    {
        if (card == null)
            return -1;

        // Matches by serial in GetCards order, the order GetData also uses, so the index lines up
        // with the grid; -1 for a null card or no match.
        var cards = GetCards().ToList();

        for (int i = 0; i < cards.Count; ++i)
        {
            if (cards[i] != null && cards[i].serial == card.serial)
                return i;
        }

        return -1;
    }
}
