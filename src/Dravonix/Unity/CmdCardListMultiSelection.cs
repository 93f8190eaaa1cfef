/*
 * Multi-selection over the player's cards from GameData, sortable by the CardOrder.Order objects
 * of CardOrder.OrderListDefault. The order of Selection drives the number overlaid on each picked
 * card, and UpdateSelectionInData re-resolves that selection by serial after the card data
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix.Unity
{
    public abstract class CmdCardListMultiSelection : CmdListMultiSelection<DataCard>
    {
        protected CmdCardListMultiSelection()
        {
        }

        protected CmdCardListMultiSelection(List<DataCard> selection) : base(selection)
        {
        }

        protected override IEnumerable<DataCard> GetDataUnordered() { return GetMyCards(); }
        protected virtual string SelectionOverlayText { get { return null; } }
        public virtual string CornerTip { get { return null; } }

        public virtual string GetOverlayText(DataCard card)
        {
            // @param  card  Raw card object.
            if (Selection.Contains(card))
            {
                // The overlay is the 1-based pick order: the third card selected shows "3";
                // unselected cards show nothing.
                return (Selection.IndexOf(card) + 1).ToString();
            }
            return null;
        }

        public virtual CardFlag GetCardFalg(DataCard card)
        {
            // A null card maps to the enum value 0, as do the color and star getters below.
            return (CardFlag)(card == null ? 0 : card.GetCardFlag());
        }

        public virtual CardColor GetCardColor(DataCard card)
        {
            return (CardColor)(card == null ? 0 : card.Conf.GetCardColor());
        }

        public virtual int GetCardStar(DataCard card)
        {
            return (card == null ? 0 : card.Conf.star);
        }

        protected IEnumerable<DataCard> GetMyCards()
        {
            return Bean<GameData>.Instance.net.card.CardList();
        }

        protected IEnumerable<DataCard> GetMyCardsWithSlots()
        {
            return Bean<GameData>.Instance.net.card.CardList(null, true);
        }

        public override IEnumerable<object> GetOrders()
        {
            return CardOrder.OrderListDefault();
        }

        public virtual Func<DataCard, string> GetOrderLabelFunc(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            // order is expected to be one of the CardOrder.Order values from GetOrders; the same
            // holds for the two methods below.
            Global.Assert(o != null);
            return o.GetCardLabel;
        }

        public override IComparer<DataCard> GetOrderComparer(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            Global.Assert(o != null);
            return o.Comparer;
        }

        public override string GetOrderText(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            Global.Assert(o != null);
            return o.Label;
        }

        public void UpdateSelectionInData()
        {
            var cards = Bean<GameData>.Instance.net.card;
            // Drops picks whose serial is gone and swaps the rest for the current objects, keeping
            // order: picks [A, B, C] with B removed become [A', C']. The field gets a new list, so
            // one passed to the constructor is no longer shared.
            Selection = Selection
                .Where(card => cards.HasCard(card.serial))
                .Select(card => cards.FindCard(card.serial))
                .ToList();
        }

        public virtual DisplayIconStatus GetCardStatus(DataCard item)
        {
            return DisplayIconStatus.Normal;
        }

        public int IndexOfCard(DataCard card)
        {
            if (card == null) return -1;
            // Matches by serial in the current GetData order, which is sorted when an order is
            // set; -1 when absent.
            var data = GetData().ToList();
            int index = -1;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].serial == card.serial)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
    }
}
